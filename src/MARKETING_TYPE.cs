using UnityEngine;

public enum MARKETING_TYPE
{
    /// <summary>
    /// TYPE_NONE is -1, which leaves the real types at 0–3.
    /// </summary>
    TYPE_NONE = -1,             // 마케팅 아이템 없음
    SECTION_BOOSTER = 0,        // 섹션 수입 부스트
    SPACE_BOOSTER,              // 인원 최대수 증가
    DEPARTMENT_BOOSTER,         // 부서별 수입 부스터
    MEGA_BOOSTER                // 메가 수입 부스터
}
