using UnityEngine;

public enum SCENE_TYPE
{
    SCENE_NONE = 0,                         // 씬이 없을 때
    SCENE_TITLE = 1,                        // 타이틀씬 사용 될 때
    SCENE_GAME = 2,                         // 게임 사용 될 때
    /// <summary>
    /// STATE_MAX is 3, one past SCENE_GAME, so it must stay last.
    /// </summary>
    STATE_MAX                               // 씬의 마지막 인덱스 번호
}
