using UnityEngine;

/**
 * 탑 매니저 창의 각 레벨별 데이터 저장 구조체
 * 
 * @param Level            
 * @param SpriteStoreName
 * @param SpriteStoreX   
 * @param SpriteStoreY   
 * @param Object_XPos    
 * @param Object_YPos    
 * @param Object_Name     
*/
public struct TopStoreLvData
{
    public int Level;
    public int SpriteStoreX;        // 섹션들을 묶어놓은 베이스 이미지의 x축 값
    public int SpriteStoreY;        // 섹션들을 묶어놓은 베이스 이미지의 y축 값
    public string SpriteStoreName;
    /// <summary>
    /// Object_XPos, Object_YPos and Object_Name are separate arrays, so keep their lengths equal.
    /// </summary>
    public int[] Object_XPos;
    public int[] Object_YPos;
    public string[] Object_Name;   
}
