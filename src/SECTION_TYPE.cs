using UnityEngine;

/**
 * 섹션 enum
 * 
*/
public enum SECTION_TYPE
{
    /// <summary>
    /// Starts at 10, like DEPARTMENT_TYPE, so BEAUTY is 21 in both lists.
    /// </summary>
    CONVENIENT_FACILITY = 10,     // 편의시설
    GROCERY,                 // 식품관
    HOUSEHOLD,               // 생활용품관
    ELECTRONIC,              // 전자제품관
    FASHION,                 // 패션잡화관
    SPORTS,                  // 스포츠레저
    AUTOMOTIVE,              // 가전/자동차
    TOY,                     // 토이/완구
    DINING,                  // 외식가
    ENTERTAINMENT,           // 엔터테인먼트
    PET,                     // 펫
    BEAUTY                   // 뷰티
}
