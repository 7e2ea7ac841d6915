using UnityEngine;

public enum GEMS_TYPE
{
    /// <summary>
    /// Starts at 1, so a default value of 0 names no currency.
    /// </summary>
    GOLD = 1,           // 골드 / 게임내 아이템 구매시 사용
    CASH = 2,           // 캐시 / 게임내 현금 / 소비하는 화폐
    SOCIAL = 3          // 소셜 캐시 / 구글을 제외한 다른 SNS
}
