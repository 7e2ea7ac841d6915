/*
 * Banner placement choices, numbered from 1 rather than 0.
 */
using UnityEngine;

public enum IronSourceBannerPosition
{
    TOP = 1,            // 상단
    BOTTOM = 2          // 하단
}
