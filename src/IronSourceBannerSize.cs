using UnityEngine;

public enum IronSourceBannerSize
{
    BANNER = 1,             // 배너
    LARGE_BANNER = 2,       // 태블릿용 배너
    RECTANGLE_BANNER = 3,   // 큰 사각형
    /// <summary>
    /// Any use of TABLET_BANNER now raises a build warning, and its value 4 stays taken.
    /// </summary>
    [System.Obsolete]
    TABLET_BANNER = 4,      // 테블릿용 큰 배너
    SMART_BANNER = 5        // 화면에 자동 맞춤 표시
}
