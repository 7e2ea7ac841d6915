using UnityEngine;

public enum ACHIEVE_TYPE
{
    /// <summary>
    /// NONE is -1, so the real kinds run from 0 (SECTION_COUNT) to 7 (STAR_SECTION_COUNT).
    /// Inserting a member shifts every later number.
    /// </summary>
    NONE = -1,                                      // 아이템 없음
    SECTION_COUNT,                                  // 섹션 숫자 계산
    CUSTOMER_COUNT,                                 // 손님 숫자 계산
    SPACE_COUNT,                                    // 스페이스 숫자 카운트
    CASH_COUNT,                                     // 돈
    EMPLOYEE_COUNT,                                 // 국장 인원 숫자 카운트
    SECTION_UPGRADE_COUNT,                          // 섹션 업그레이드
    MARKET_COUNT,                                   // 마켓 숫자 카운트
    STAR_SECTION_COUNT                              // 스타 섹션 카운트
}

/**
 * 업적 데이터 저장 구조체
 * 
 * @param  achievement_code
 * @param  achievement_name_id
 * @param  achievement_des_id
 * @param  achievement_condition
 * @param  achievement_need_num
 * @param  achievement_gold
 * @param  achievement_isNext
 * @param  achievement_next_code
 * @param  achievement_bar_img
*/
public struct AchieveData
{
    public int achievement_code;                    // 업적 숫자코드
    public string achievement_name_id;              // 업적 이름
    public string achievement_des_id;               // 업적 설명
    public int achievement_condition;
    /// <summary>
    /// A long allows thresholds beyond int range, such as large cash targets.
    /// </summary>
    public long achievement_need_num;
    public int achievement_gold;
    public int achievement_isNext;
    public int achievement_next_code;
    public string achievement_bar_img;
}
