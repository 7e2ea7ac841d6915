using UnityEngine;

/**
 * 섹션 데이터 저장 구조체
 * 
 *@param section_numcode
 *@param section_code            
 *@param section_type            
 *@param section_dept_code
 *@param section_img_spc         
 *@param section_img_thumbnail   
 *@param section_name_id         
 *@param section_des_id          
 *@param section_size            
 *@param section_bsc             
*/
public struct SectionData
{
    /// <summary>
    /// section_numcode also appears in SectionLevelData, whose rows add a section_level to it.
    /// </summary>
    public int section_numcode;
    public string section_code;             // 섹션 코드
    public int section_type;                // 섹션 특화 여부
    public int section_dept_code;           // 부서 코드 
    public string section_img_spc;          // 3d 이미지 이름 링크
    public string section_img_thumbnail;    // 썸네일 이미지 이름 링크
    public string section_name_id;          // 섹션 이름
    public string section_des_id;           // 섹션 설명
    public int section_size;                // 섹션 크기
    public string section_bsc;              // 인건비
}
