/*
 * Maps each game layer enum to a child panel of the game GUI. Init must run before GetLayer, which
 * otherwise finds no dictionary.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameLayerManager {


    private Transform myTF;
    private GuiManager_Game m_GuiGame;
    private Dictionary<GAME_LAYER, Transform> m_DIcGameLayer;

    public void Init(GuiManager_Game uiGame)
    {
        m_GuiGame = uiGame;
        InitGameLayer();
    }

    private void InitGameLayer()
    {
        m_DIcGameLayer = new Dictionary<GAME_LAYER, Transform>();
        // Find yields null for a missing child, so an entry may hold null.
        m_DIcGameLayer.Add(GAME_LAYER.LAYER_GAME,m_GuiGame.transform.Find("S_01_Panel"));
        m_DIcGameLayer.Add(GAME_LAYER.LAYER_UI, m_GuiGame.transform.Find("S_01_UIPanel"));
    }

    
    public Transform GetLayer(GAME_LAYER layerType)
    {
        // Layers that were never registered return null.
        return m_DIcGameLayer.ContainsKey(layerType) ? m_DIcGameLayer[layerType] : null;
    }
}
