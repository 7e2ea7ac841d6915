using UnityEngine;

/**
 * Tipbox 데이터 저장 구조체
 * 
 *@param index                    식별 번호
 *@param tipbox_img               팁박스 이미지
 *@param tipbox_desc_1_id         팁박스 설명 - LanguageData ID
 *@param tipbox_desc_2_id         팁박스 설명 - LanguageData ID
 *@param tipbox_desc_3_id         팁박스 설명 - LanguageData ID
 *@param tipbox_desc_4_id         팁박스 설명 - LanguageData ID
*/
public struct TipboxData
{
    /// <summary>
    /// Four description slots, each with its own text id, position, size and alignment under the
    /// same number suffix. A fifth slot needs all six fields added.
    /// </summary>
    public int index;
    public string tipbox_img;
    public string tipbox_desc_1_id;
    public string tipbox_desc_2_id;
    public string tipbox_desc_3_id;
    public string tipbox_desc_4_id;
    public int tipbox_desc_1_positionX;
    public int tipbox_desc_1_positionY;
    public int tipbox_desc_1_sizeX;
    public int tipbox_desc_1_sizeY;
    /// <summary>
    /// "aligment" is spelled as it stands in every slot's field name.
    /// </summary>
    public int tipbox_desc_1_aligment;
    public int tipbox_desc_2_positionX;
    public int tipbox_desc_2_positionY;
    public int tipbox_desc_2_sizeX;
    public int tipbox_desc_2_sizeY;
    public int tipbox_desc_2_aligment;
    public int tipbox_desc_3_positionX;
    public int tipbox_desc_3_positionY;
    public int tipbox_desc_3_sizeX;
    public int tipbox_desc_3_sizeY;
    public int tipbox_desc_3_aligment;
    public int tipbox_desc_4_positionX;
    public int tipbox_desc_4_positionY;
    public int tipbox_desc_4_sizeX;
    public int tipbox_desc_4_sizeY;
    public int tipbox_desc_4_aligment;
}
