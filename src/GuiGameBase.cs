/*
 * A MonoBehaviour that stores the game UI manager given to Init so the component can reach it
 * later.
 */
using UnityEngine;

public class GuiGameBase : MonoBehaviour
{
    Transform myTF = null;

    // UI Manager Game.
    private GuiManager_Game m_GuiManager_Game = null;

    public void Init(GuiManager_Game guiGame)
    {
        m_GuiManager_Game = guiGame;
    }

    private void InitUI()
    {
    }

    private void InitButtonEvent()
    {

    }
}
