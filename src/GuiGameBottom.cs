/*
 * Builds and runs the bottom button bar of the game screen. Init finds the Anchor_Bottom node
 * under the manager, looks up the five buttons, the VIP button and the letterbox, and raises them
 * on tall screens. It then wires click listeners and creates five popups from prefabs under the
 * manager. Init also seeds the staff popup's first applicant and sets the VIP button and red dot.
 * Each button handler turns off the game camera before opening its popup. Other code reaches the
 * popups through the getters and toggles the VIP button, red dot and locked icons through the
 * public OnOff methods.
 */
using UnityEngine;

public class GuiGameBottom : MonoBehaviour
{
    Transform myTF = null;
    private Transform m_Btn01 = null;
    private Transform m_Btn02 = null;
    private Transform m_Btn03 = null;
    private Transform m_Btn04 = null;
    private Transform m_Btn05 = null;
    private Transform m_BtnVip = null;
    private Transform m_LetterBox = null;
    private Transform m_RedDot = null;

    // UI Manager Game.
    private GuiManager_Game m_GuiManager_Game = null;
    private GuiPopupHQ m_GuiPopupHQ = null;
    private GuiPopupStaff m_GuiPopupStaff = null;
    private GuiPopupAchieve m_GuiPopupAchieve = null;
    private GuiPopupMarketing m_GuiPopupMarketing = null;
    private GuiPopupShop m_GuiPopupShop = null;

	/// <summary>
	/// When true, InitUI measures the screen aspect once and then clears this flag, so the
	/// measurement runs only once for each time it is set.
	/// </summary>
	public bool ratioChk = false;
	/// <summary>
	/// Set either directly or by the aspect check in InitUI; when true, InitUI lifts the buttons
	/// and shows the letterbox.
	/// </summary>
	public bool isIphoneX = false;
  
	/// <summary>
	/// Local-space units added to each bottom button's y position on tall screens.
	/// </summary>
	public int ADD_IPHONEX_POS = 45;

    public void Init(GuiManager_Game guiGame)
    {
        m_GuiManager_Game = guiGame;
        // The icon toggles search from this node, and InitUI logs an error and returns early if it
        // is not found.
        myTF = guiGame.transform.Find("S_01_UIPanel/Anchor_Bottom");

        InitUI();
        InitButtonEvent();

        InitPopupHQ();
        InitPopupEmployee();
        InitPopupAchieve();
        InitPopupMarketing();
        InitPopupShop();

        InitFirstEmployee();

        // The VIP button starts hidden; passing false never plays the VIP sound.
        OnOffVipBtn(false);
        // Sets the mission red dot from stored achievement state and plays a sound if this turns
        // it on.
        OnOffCheckRedDot();
    }

    private void InitUI()
    {
        if (null == myTF)
        {
            Debug.LogError("Error: GuiGameBottom null == myTF");
            return;
        }

        // These paths are searched from the manager root and reach the same Anchor_Bottom children
        // that myTF points at.
        m_Btn01 = m_GuiManager_Game.transform.Find("S_01_UIPanel/Anchor_Bottom/Btn01");
        m_Btn02 = m_GuiManager_Game.transform.Find("S_01_UIPanel/Anchor_Bottom/Btn02");
        m_Btn03 = m_GuiManager_Game.transform.Find("S_01_UIPanel/Anchor_Bottom/Btn03");
        m_Btn04 = m_GuiManager_Game.transform.Find("S_01_UIPanel/Anchor_Bottom/Btn04");
        m_Btn05 = m_GuiManager_Game.transform.Find("S_01_UIPanel/Anchor_Bottom/Btn05");
        m_BtnVip = m_GuiManager_Game.transform.Find("S_01_UIPanel/Anchor_Bottom/VipButton");
        m_LetterBox = m_GuiManager_Game.transform.Find("S_01_UIPanel/Anchor_Bottom/LetterBox");
        // The red dot is a child of the mission button, Btn03.
        m_RedDot = m_Btn03.Find("RedDot");

        // The letterbox is hidden by default and shown only in the tall-screen branch below.
        m_LetterBox.gameObject.SetActive(false);

        var screenSize = NGUITools.screenSize;
        if (ratioChk)
        {
            ratioChk = false;
            // Width over height; 1125x2436 gives about 0.46, which is below 0.5 and counts as
            // tall, while 1080x1920 gives 0.5625 and does not.
            float ratio = screenSize.x / screenSize.y;
            if (ratio < 0.5f)
            {
                isIphoneX = true;
            }
        }
        if (isIphoneX)
        {
            // Each button's current y is raised by ADD_IPHONEX_POS; with the default 45, a button
            // at y = -50 moves to y = -5.
            m_Btn01.localPosition = new Vector3(m_Btn01.localPosition.x, m_Btn01.localPosition.y + ADD_IPHONEX_POS, m_Btn01.localPosition.z);
            m_Btn02.localPosition = new Vector3(m_Btn02.localPosition.x, m_Btn02.localPosition.y + ADD_IPHONEX_POS, m_Btn02.localPosition.z);
            m_Btn03.localPosition = new Vector3(m_Btn03.localPosition.x, m_Btn03.localPosition.y + ADD_IPHONEX_POS, m_Btn03.localPosition.z);
            m_Btn04.localPosition = new Vector3(m_Btn04.localPosition.x, m_Btn04.localPosition.y + ADD_IPHONEX_POS, m_Btn04.localPosition.z);
            m_Btn05.localPosition = new Vector3(m_Btn05.localPosition.x, m_Btn05.localPosition.y + ADD_IPHONEX_POS, m_Btn05.localPosition.z);
            m_BtnVip.localPosition = new Vector3(m_BtnVip.localPosition.x, m_BtnVip.localPosition.y + ADD_IPHONEX_POS, m_BtnVip.localPosition.z);

            m_LetterBox.gameObject.SetActive(true);
        }
    }

    private void InitButtonEvent()
    {
        // Each button gets a new UIEventListener whose onClick passes the clicked GameObject to
        // the handler.
        m_Btn01.gameObject.AddComponent<UIEventListener>().onClick = OnClickHQ;
        m_Btn02.gameObject.AddComponent<UIEventListener>().onClick = OnClickEmployee;
        m_Btn03.gameObject.AddComponent<UIEventListener>().onClick = OnClickMission;
        m_Btn04.gameObject.AddComponent<UIEventListener>().onClick = OnClickMarket;
        m_Btn05.gameObject.AddComponent<UIEventListener>().onClick = OnClickPayShop;
        m_BtnVip.gameObject.AddComponent<UIEventListener>().onClick = OnClickVipButton;
    }

    private void InitPopupHQ()
    {
        // Each popup follows the same pattern: load the prefab from Resources, instantiate it,
        // parent it to the manager, and reset its local scale to one.
        var popupHQ = Instantiate(Resources.Load("[Prefabs]/[Gui]/UIPopup_S10_HQ") as GameObject);
        popupHQ.transform.parent = m_GuiManager_Game.transform;
        // Setting transform.parent keeps the world scale, so the local scale is reset here to
        // match the prefab's scale.
        popupHQ.transform.localScale = Vector3.one;

        // The controller component is added at runtime and then given the manager through its
        // Init.
        m_GuiPopupHQ = popupHQ.AddComponent<GuiPopupHQ>();
        m_GuiPopupHQ.Init(m_GuiManager_Game);
    }

    private void InitPopupEmployee()
    {
        var popupEmployee = Instantiate(Resources.Load("[Prefabs]/[Gui]/UIPopup_S10_Staff") as GameObject);
        popupEmployee.transform.parent = m_GuiManager_Game.transform;
        popupEmployee.transform.localScale = Vector3.one;

        m_GuiPopupStaff = popupEmployee.AddComponent<GuiPopupStaff>();
        m_GuiPopupStaff.Init(m_GuiManager_Game);
    }

    private void InitPopupAchieve()
    {
        var popupAchieve = Instantiate(Resources.Load("[Prefabs]/[Gui]/UIPopup_S10_Achieve") as GameObject);
        popupAchieve.transform.parent = m_GuiManager_Game.transform;
        popupAchieve.transform.localScale = Vector3.one;

        m_GuiPopupAchieve = popupAchieve.AddComponent<GuiPopupAchieve>();
        m_GuiPopupAchieve.Init(m_GuiManager_Game);

        // tut//
        if(MonoSingleton<WorldManager>.instance.m_Player.GetPlayerLevel() < 2)
        {
            OnOffMissionIcon(false);
        }
        // tut//
    }

    private void InitPopupMarketing()
    {
        var popupMarketing = Instantiate(Resources.Load("[Prefabs]/[Gui]/UIPopup_S10_Marketing") as GameObject);
        popupMarketing.transform.parent = m_GuiManager_Game.transform;
        popupMarketing.transform.localScale = Vector3.one;

        m_GuiPopupMarketing = popupMarketing.AddComponent<GuiPopupMarketing>();
        m_GuiPopupMarketing.Init(m_GuiManager_Game);

        // tut//
        if (MonoSingleton<WorldManager>.instance.m_Player.GetPlayerLevel() < 3)
        {
            OnOffMarketingIcon(false);
        }
        // tut//
    }

    private void InitPopupShop()
    {
        var popupShop = Instantiate(Resources.Load("[Prefabs]/[Gui]/UIPopup_S10_Shop") as GameObject);
        popupShop.transform.parent = m_GuiManager_Game.transform;
        popupShop.transform.localScale = Vector3.one;

        m_GuiPopupShop = popupShop.AddComponent<GuiPopupShop>();
        m_GuiPopupShop.Init(m_GuiManager_Game);
    }

    private void InitFirstEmployee()
    {
        // GetPoolBase returns the base pool type, so the applicant tab's pool is cast to
        // PoolApplicant. This needs InitPopupEmployee to have run first.
        var poolApplicant = (PoolApplicant)m_GuiPopupStaff.GetPoolBase(GuiPopupStaff.TAB_TYPE.APPLICANT);

        EmployeeData employeeData;
        // Reads the employee row for a fixed table key into employeeData through the out parameter
        // and hands it to the pool as the first applicant.
        MonoSingleton<WorldManager>.instance.m_DataManager.m_EmployeeTable.GetData(10000000, out employeeData);
        poolApplicant.EmployeeFirstApplicant(employeeData);
    }

    /// <summary>
    /// Kept apart from Init and must be called after it, because m_GuiPopupHQ is created in Init;
    /// it makes the HQ popup load its upgrade time.
    /// </summary>
    public void InitLoad()
    {
        m_GuiPopupHQ.LoadUpgradeTime();
    }

    public GuiPopupStaff GetGuiPopupStaff()
    {
        return m_GuiPopupStaff;
    }

    public GuiPopupHQ GetGuiPopupHQ()
    {
        return m_GuiPopupHQ;
    }

    public GuiPopupAchieve GetGuiPopupAchieve()
    {
        return m_GuiPopupAchieve;
    }

    public GuiPopupMarketing GetGuiPopupMarketing()
    {
        return m_GuiPopupMarketing;
    }

    /// <summary>
    /// True opens the marketing popup and false closes it through its close handler with a null
    /// sender. The popup sound plays only on opening, even if the popup is missing.
    /// </summary>
    public void OnOffGuiPopupMarketing(bool b)
    {
        if (null != m_GuiPopupMarketing)
        {
            if (b)
            {
                m_GuiPopupMarketing.OpenGuiPopupMarketing();
            }
            else
            {
                m_GuiPopupMarketing.OnClickClosePopupMarketing(null);
            }
        }

        if (b)
        {
            MonoSingleton<SoundManager>.instance.Play(CLIP_NAME.POPUP);
        }
    }

    /// <summary>
    /// Works the same way as the marketing toggle, for the shop popup.
    /// </summary>
    public void OnOffGuiPopupShop(bool b)
    {
        if (null != m_GuiPopupShop)
        {
            if (b)
            {
                m_GuiPopupShop.OpenGuiPopupShop();
            }
            else
            {
                m_GuiPopupShop.OnClickClosePopupShop(null);
            }
        }

        if (b)
        {
            MonoSingleton<SoundManager>.instance.Play(CLIP_NAME.POPUP);
        }
    }

    /// <summary>
    /// The VIP sound plays only when the button goes from not active in the hierarchy to shown, so
    /// calling this again with true is silent.
    /// </summary>
    public void OnOffVipBtn(bool b)
    {
        if (b && !m_BtnVip.gameObject.activeInHierarchy)
        {
            MonoSingleton<SoundManager>.instance.Play(CLIP_NAME.VIP);
        }
        m_BtnVip.gameObject.SetActive(b);
    }

    public void OnOffCheckRedDot()
    {
        // The earlier state is saved so the sound plays only on an off-to-on change, not when the
        // dot was already showing.
        var wasActive = m_RedDot.gameObject.activeSelf;
        m_RedDot.gameObject.SetActive(MonoSingleton<PrefData.PrefManager>.instance.CheckRedDotAchieve());

        if (!wasActive && m_RedDot.gameObject.activeSelf)
        {
            MonoSingleton<SoundManager>.instance.Play(CLIP_NAME.ADD);
        }
    }

    /// <summary>
    /// Swaps Btn03 and its child sprite between the normal and "_b" sprite names and turns the
    /// collider on or off; with the collider off, clicks no longer reach OnClickMission.
    /// </summary>
    public void OnOffMissionIcon(bool b)
    {
        if(b)
        {
            myTF.Find("Btn03").GetComponent<UISprite>().spriteName = "02_low_03";
            myTF.Find("Btn03/Sprite").GetComponent<UISprite>().spriteName = "03_Low_03";
            myTF.Find("Btn03").GetComponent<BoxCollider>().enabled = true;
        }
        else
        {
            myTF.Find("Btn03").GetComponent<UISprite>().spriteName = "02_low_03_b";
            myTF.Find("Btn03/Sprite").GetComponent<UISprite>().spriteName = "03_Low_03_b";
            myTF.Find("Btn03").GetComponent<BoxCollider>().enabled = false;
        }
    }

    /// <summary>
    /// Does the same as OnOffMissionIcon for Btn04, the marketing button, gating OnClickMarket.
    /// </summary>
    public void OnOffMarketingIcon(bool b)
    {
        if(b)
        {
            myTF.Find("Btn04").GetComponent<UISprite>().spriteName = "02_low_04";
            myTF.Find("Btn04/Sprite").GetComponent<UISprite>().spriteName = "03_Low_04";
            myTF.Find("Btn04").GetComponent<BoxCollider>().enabled = true;
        }
        else
        {
            myTF.Find("Btn04").GetComponent<UISprite>().spriteName = "02_low_04_b";
            myTF.Find("Btn04/Sprite").GetComponent<UISprite>().spriteName = "03_Low_04_b";
            myTF.Find("Btn04").GetComponent<BoxCollider>().enabled = false;
        }
    }

    // EventListener
    public void OnClickHQ(GameObject obj)
    {
        // A null sender means a call from code rather than a click, so the press effect is skipped.
        if (null != obj)
        {
            Util.DirOnClickUI(obj, 0.3f);
        }

        // The game camera is fetched and deactivated before any popup opens, so camera input is
        // off while the popup shows.
        var camera = (ControlCameraGame)m_GuiManager_Game.m_Game.GetCameraManager().GetCameraType(CAMERATYPE.TYPE_GAME);
        camera.SetIsActiveCamera(false);
        m_GuiPopupHQ.OpenGuiPopupHQ();
    }

    public void OnClickEmployee(GameObject obj)
    {
        // During the tutorial, if the sequence step is 3, the tutorial manager is told about the
        // staff click before the popup opens.
        if (Define.IS_TUT && MonoSingleton<WorldManager>.instance.GetTutSeq() == 3)
        {
            MonoSingleton<TutWindowManager>.instance.TutClickEmployee();
        }
        Util.DirOnClickUI(obj, 0.3f);

        var camera = (ControlCameraGame)m_GuiManager_Game.m_Game.GetCameraManager().GetCameraType(CAMERATYPE.TYPE_GAME);
        camera.SetIsActiveCamera(false);
        m_GuiPopupStaff.OpenGuiPopupStaff();
    }

    public void OnClickMission(GameObject obj)
    {
        Util.DirOnClickUI(obj, 0.3f);

        var camera = (ControlCameraGame)m_GuiManager_Game.m_Game.GetCameraManager().GetCameraType(CAMERATYPE.TYPE_GAME);
        camera.SetIsActiveCamera(false);
        m_GuiPopupAchieve.OpenGuiPopupAchieve();
    }

    public void OnClickMarket(GameObject obj)
    {
        Util.DirOnClickUI(obj, 0.3f);

        var camera = (ControlCameraGame)m_GuiManager_Game.m_Game.GetCameraManager().GetCameraType(CAMERATYPE.TYPE_GAME);
        camera.SetIsActiveCamera(false);
        // Goes through OnOffGuiPopupMarketing so the popup sound plays; HQ, staff and achievement
        // open their popups directly without it.
        OnOffGuiPopupMarketing(true);
    }

    public void OnClickPayShop(GameObject obj)
    {
        Util.DirOnClickUI(obj, 0.3f);

        var camera = (ControlCameraGame)m_GuiManager_Game.m_Game.GetCameraManager().GetCameraType(CAMERATYPE.TYPE_GAME);
        camera.SetIsActiveCamera(false);
        // Goes through OnOffGuiPopupShop so the popup sound plays as the shop opens.
        OnOffGuiPopupShop(true);
    }

    /// <summary>
    /// Plays the touch sound and asks PeopleManager to focus the VIP; unlike the other handlers, it
    /// leaves the camera as it is.
    /// </summary>
    public void OnClickVipButton(GameObject obj)
    {
        MonoSingleton<SoundManager>.instance.Play(CLIP_NAME.TOUCH);
        MonoSingleton<PeopleManager>.instance.SetVipFocus();
    }

    /// <summary>
    /// A message box callback that ignores the box type; a yes answer deletes every PlayerPrefs
    /// key.
    /// </summary>
    public void CallBackMsgBox(MSGBOX_TYPE type, bool isYes)
    {
        if (isYes)
        {
            PlayerPrefs.DeleteAll();
        }
    }
}
