using UnityEngine;

public enum REWARD_TYPE
{
    /// <summary>
    /// The values are explicit, 0 to 4, so reordering members keeps their numbers.
    /// </summary>
    GOLD_TICKET = 0,            // 골드 티켓
    DOUBLE_IDLE_CASH = 1,       // 아이들 보상 2배로
    CONSTRUCTION_TIME = 2,      // 대기시간 단축
    DOG = 3,                    // 강아지
    BOOST = 4                   // 부스트
}
