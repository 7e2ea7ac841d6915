using UnityEngine;

/**
 * 씬 전환형 관련 타입
 * @param  extraNum - 씬전환의 용도에 따라 보여줄 값
 */
public enum SCREEN_OUT_TYPE
{
    /// <summary>
    /// SCREEN_NONE is -1, so the transitions run from 0 (SCREEN_BALCK_OUT) to 8
    /// (SCREEN_LIGHTTITLE). Inserting a member shifts every later value.
    /// </summary>
    SCREEN_NONE = -1,                       // SCREEN INIT
    SCREEN_BALCK_OUT,                       // BLACK SCREEN
    SCREEN_WHITE_OUT,                       // WHITE SCREEN
    SCREEN_BLACK_LOGO,                      // BLACK SCREEN LOGO
    SCREEN_WHITE_LOGO,                      // WHITE SCREEN LOGO
    SCREEN_BLACK_SLIDE_LEFT,                // 2D LIKE SCREEN MOVING TO LEFT
    SCREEN_WHITE_SLIDE_LEFT,                // 2D LIKE SCREEN MOVING TO LEFT
    SCREEN_CURTAIN,                         // 2D LIKE CURTAIN
    SCREEN_LOADIMAGE,                       // NEXT SCENE PREVIEW IMAGE
    SCREEN_LIGHTTITLE                       // TITLE SCENE PREVIEW

}
