using UnityEngine;

/**
 * 섹션 enum
 * 
*/
public enum DEPARTMENT_TYPE
{
    DP_NONE = -1,               // 해당 없음
    DP_ADVISOR,                 // 센터 관리실
    /// <summary>
    /// This jumps to 10, leaving 1–9 unused. DP_GROCERY is 11 and DP_BEAUTY is 21, the same numbers
    /// SECTION_TYPE uses for the same names. Casts between the two hold only while both lists stay
    /// in step.
    /// </summary>
    DP_CONVENIENT_FACILITY = 10,// 편의시설
    DP_GROCERY,                 // 식품관
    DP_HOUSEHOLD,               // 생활용품관
    DP_ELECTRONIC,              // 전자제품관
    DP_FASHION,                 // 패션잡화관
    DP_SPORTS,                  // 스포츠레저
    DP_AUTOMOTIVE,              // 가전/자동차
    DP_TOY,                     // 토이/완구
    DP_DINING,                  // 외식가
    DP_ENTERTAINMENT,           // 엔터테인먼트
    DP_PET,                     // 펫
    DP_BEAUTY                   // 뷰티
}

/**
 * 부서 데이터 저장 구조체
 * 
 * @param  department_numcode
 * @param  department_unlock_duty
 * @param  department_name_id
*/
public struct DepartmentData
{
    public int department_numcode;
    public int department_unlock_duty;
    public string department_name_id;
}
