using UnityEngine;

public enum GAME_LAYER
{
    /// <summary>
    /// The values are explicit, so reordering members keeps their numbers.
    /// </summary>
    LAYER_00 = 0,           // 처음 실행되는 레이어 / 씬의 정보를 가장 많이 가짐
    LAYER_GAME = 1,         // 게임 레이어 / 게임에서 실제 플레잉되는 레이어
    LAYER_UI = 2            // UI 레이어 / 팝업창이 뜨는 공간
}
