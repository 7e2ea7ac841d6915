/*
 * Shows a popup that lists one marketing item per key in the data manager's marketing table. Init
 * caches the grid and title, loads the item prefab and the key list once, wires the close handlers
 * and hides the popup. Each open first releases the existing items, then pairs key i with item i,
 * reusing that item or instantiating one under the grid, and asks the grid to lay out again.
 * Closing releases the items, resets the game camera and hides the popup, which pops the back
 * function pushed on open.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuiPopupMarketing : MonoBehaviour
{
    private GuiManager_Game m_GuiManager_Game = null;
    private Transform myTF = null;

    private UIGrid m_Grid;

    // bottom
    private UILabel m_Title;

    /// <summary>
    /// Loaded once by InitResourceLoad; each new item is instantiated from it.
    /// </summary>
    private GameObject m_ResItem = null;

    /// <summary>
    /// Kept across opens and matched to keys by index. Release does not remove items from this
    /// list.
    /// </summary>
    List<ItemMarketing> m_ListMarketingItem = null;
    List<int> listKey = null;

	// =================================================================
	// function
	// =================================================================
    public void Init( GuiManager_Game guiGame)
    {
        m_GuiManager_Game = guiGame;
		// UI set
		myTF								= GetComponent<Transform>();

        // ScrollView
        m_Grid              = myTF.Find("Anchor_Center/Window/ScrollVewAchieve/Grid").GetComponent<UIGrid>();

        // window
        m_Title             = myTF.Find("Anchor_Center/Window/LabelSection/L_Title").GetComponent<UILabel>();
        m_Title.text        = MonoSingleton<Str>.instance.GetString("MAKETING_popup_title");
        // 각종 LOAD
        InitResourceLoad();
        InitButtonEvent();
        InitMarketingLoad();

		OnOffGuiPopupMarketing( false);
	}

    void InitResourceLoad()
    {
        if (null == m_ResItem)
            m_ResItem = Resources.Load("[Prefabs]/[Gui]/ItemMarketing") as GameObject;
    }


    void InitButtonEvent()
    {
        if (null != myTF)
        {
            myTF.Find("Anchor_Center/Window/BtnSection/BtnClose")
                .gameObject.AddComponent<UIEventListener>().onClick = OnClickClosePopupMarketing;

            myTF.Find("Anchor_Center/Background")
                .gameObject.AddComponent<UIEventListener>().onClick = OnClickClosePopupMarketing;
        }
    }

    void InitMarketingLoad()
    {
        if (null == listKey)
        {
            listKey = new List<int>();
            // GetAllMarketingKey fills the list passed by ref. Because listKey is filled only
            // once, the key set is fixed after the first Init.
            MonoSingleton<WorldManager>.instance.m_DataManager.m_MarketingTable.GetAllMarketingKey(ref listKey);
        }
    }

    public void OnOffGuiPopupMarketing( bool b)
	{
		NGUITools.SetActiveChildren( gameObject, b);

        if (false == b)
        {
            MonoSingleton<WorldManager>.instance.PopBackFunc();
        }
	}

	public void OnClickClosePopupMarketing(GameObject obj)
	{
        // obj may be null when this is called without a clicked object; the click effect is then
        // skipped.
        if (null != obj)
        {
            Util.DirOnClickUI(obj);
        }
		MonoSingleton<SoundManager>.instance.Play( CLIP_NAME.TOUCH);

        ReleaseMarketingItem();
        m_GuiManager_Game.m_Game.ResetCamera();

		OnOffGuiPopupMarketing( false);
		
	}

	public void OpenGuiPopupMarketing( )
	{
		// set backfunc
		if( null != myTF)
		{
			MonoSingleton<WorldManager>.instance.PushBackFunc( OnClickClosePopupMarketing);
            ReleaseMarketingItem();

            if (null != listKey)
            {
                for (int i = 0; i < listKey.Count; ++i)
                {
                    UpdateMarketingItem(i, listKey[i]);
                }
            }

            // Makes the UIGrid lay out its children again after items were added or updated.
            m_Grid.repositionNow = true;
            OnOffGuiPopupMarketing(true);
		}
	}

    public void ReleaseMarketingItem()
    {
        if (null != m_ListMarketingItem)
        {
            for (int i = 0; i < m_ListMarketingItem.Count; ++i)
            {
                m_ListMarketingItem[i].Release();
            }
        }
    }

    public void UpdateMarketingItem(int index, int marketingKey)
    {
        if (null == m_ListMarketingItem)
        {
            m_ListMarketingItem = new List<ItemMarketing>();
        }

        // An existing item is refreshed only when its ISACITVE reads false; otherwise it keeps its
        // current key. For example, with 4 keys and 3 items, indexes 0 to 2 are reused and index 3
        // instantiates a new item.
        if (m_ListMarketingItem.Count > index)
        {
            if (m_ListMarketingItem[index].ISACITVE == false)
                m_ListMarketingItem[index].UpdateItem(marketingKey);
        }
        else
        {
            GameObject instItem = GameObject.Instantiate(m_ResItem);

            // Parenting under the grid with zero position and unit scale lets the grid place the
            // item on its next reposition.
            instItem.transform.parent = m_Grid.transform;
            instItem.transform.localPosition = Vector3.zero;
            instItem.transform.localScale = Vector3.one;

            ItemMarketing itemMarketing = instItem.AddComponent<ItemMarketing>();
            itemMarketing.Init(marketingKey);
            m_ListMarketingItem.Add(itemMarketing);
        }

    }
}
