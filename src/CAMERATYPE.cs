using UnityEngine;

public enum CAMERATYPE
{
    /// <summary>
    /// The values are explicit, so reordering members keeps their numbers.
    /// </summary>
    TYPE_GAME = 0,                  // 게임용 카메라
    TYPE_TOP_PREVIEW = 1,           // 매니저 카메라
    TYPE_UI = 2                     // UI 카메라
}
