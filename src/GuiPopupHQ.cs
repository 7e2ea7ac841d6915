/*
 * Drives the headquarters popup: it finds NGUI labels, buttons, sprites and a time slider under a
 * fixed window path, fills them from the player and the data tables, and runs the timed store
 * upgrade. An upgrade starts in OnClickBtnUpgrade, which records a Unix start time in
 * m_UpgrageTime and saves it through PrefManager. The RemainTiming coroutine then refreshes the
 * countdown and the instant-finish price every frame until the time runs out. Completion always
 * goes through MsgCallBackInstance, after either a confirm box or the timer's expiry, and it
 * raises the level, adds sections and plays the DirLevelUp banner. Init must run once before any
 * other call, and LoadUpgradeTime resumes a build saved in an earlier session.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using PrefData;

public class GuiPopupHQ : MonoBehaviour {
    /// <summary>
    /// Holds the last value passed to OnOffGuiPopupHQ; GetIsActive reports it.
    /// </summary>
    private bool m_IsActive;

    /// <summary>
    /// Keys for m_BtnSection; InitBtnSection maps each name to the child of the same name under
    /// BtnSection.
    /// </summary>
    public enum BTN_NAME : int {
        BtnUpgrade,
        BtnComplete,
        BtnInstance,
        BtnExpand,
        BtnLevelMax,
        BtnCsi,
        BtnSection,
        BtnLB,
    }

    /// <summary>
    /// Each name gets one UILabel in InitLabelSection; SetLabel and GetLabel skip, without error,
    /// any name that has no entry.
    /// </summary>
    public enum LABEL_NAME  : int {
		Gold,
		SpaceCount,
		EmployeeCount,
		SectionCount,
		DepartMentCount,
		StoreLevel,
		Required,
		SPCount,
		Upgrade,
        L_ValueCount,
        L_GoldTicketCount,
        L_PPMCount,
        L_MAXCount,
        L_AreaCount,
        L_CsiCount,
    }

	public enum SPRITE_NAME : int {
		SP,
		Icon,
	}    

    private Transform myTF;
    /// <summary>
    /// Tutorial arrow object inside the window, shown or hidden only through OnOffExpansionArrow.
    /// </summary>
    private Transform ExpansionArrowTF;
    private GuiManager_Game m_GuiManager_Game;
    /// <summary>
    /// Unix time in seconds at which the current build started, from Util.GetNowUnixTimeInt. Zero
    /// means no build is running, and the coroutine, the slider toggle and the time-reduce tap all
    /// test for a positive value.
    /// </summary>
    private int m_UpgrageTime = 0;

    private Dictionary<LABEL_NAME, UILabel> 	m_LabelSection;
    private Dictionary<BTN_NAME, BtnData> 	    m_BtnSection;
    private Dictionary<SPRITE_NAME, UISprite> 	m_SpriteSection;

    private UISlider     m_TimeSlider;
    private UILabel  m_TimeLabel;
	/// <summary>
	/// Prefix for the window children found through myTF.Find; if the prefab hierarchy changes,
	/// this and every relative path below must change with it.
	/// </summary>
	private readonly string root = "Anchor_Center/Window/";
	/// <summary>
	/// Two corner transforms passed to the top preview camera so that its viewport follows the
	/// window.
	/// </summary>
	private Transform[] m_PreviewTF;

    /// <summary>
    /// Order matters here: myTF must be set before InitUI searches for children, and
    /// InitPreviewObject must fill m_PreviewTF before the preview camera receives it. The popup
    /// ends hidden.
    /// </summary>
    public void Init (GuiManager_Game guiGame) {
        m_GuiManager_Game = guiGame;

        myTF = GetComponent<Transform> ();
        ExpansionArrowTF = myTF.Find(root + "TutSeq10");
        m_UpgrageTime = 0;

        InitUI();

        InitButtonEvent ();

        InitPreviewObject();

        InitTimeReduce();

        OnOffGuiPopupHQ(false);

        // The cast assumes the camera manager returns a ControlCameraPreview for TYPE_TOP_PREVIEW.
        ControlCameraPreview cam = (ControlCameraPreview)m_GuiManager_Game.m_Game.GetCameraManager().GetCameraType(CAMERATYPE.TYPE_TOP_PREVIEW);
        cam.InitUIViewport(m_PreviewTF);

    }

    /// <summary>
    /// BtnUpdate runs last because it indexes m_BtnSection, which InitBtnSection fills.
    /// </summary>
    private void InitUI () {
        InitLabelSection();       

        InitBtnSection();

        InitSliceSection();

		InitSpriteSection ();

        BtnUpdate();
    }

    //Label
    private void InitLabelSection() {
		// Lookups use exact child names: if a child is missing, Find returns null and the
		// GetComponent call on it throws.
		m_LabelSection = new Dictionary<LABEL_NAME, UILabel> ();
		m_LabelSection.Add (LABEL_NAME.Gold, myTF.Find(root + "LabelSection/L_Gold").GetComponent<UILabel> () );

		m_LabelSection.Add (LABEL_NAME.SpaceCount, myTF.Find(root + "LabelSection/L_SpaceCount").GetComponent<UILabel> () );
		m_LabelSection.Add (LABEL_NAME.EmployeeCount, myTF.Find(root + "LabelSection/L_EmployeeCount").GetComponent<UILabel> () );
		m_LabelSection.Add (LABEL_NAME.SectionCount, myTF.Find(root + "LabelSection/L_SectionCount").GetComponent<UILabel> () );
		m_LabelSection.Add (LABEL_NAME.DepartMentCount, myTF.Find(root + "LabelSection/L_DepartMentCount").GetComponent<UILabel> () );
		m_LabelSection.Add (LABEL_NAME.StoreLevel, myTF.Find(root + "LabelSection/L_StoreLevel").GetComponent<UILabel> () );
		m_LabelSection.Add (LABEL_NAME.Required, myTF.Find(root + "LabelSection/L_Required").GetComponent<UILabel> () );
		m_LabelSection.Add (LABEL_NAME.SPCount, myTF.Find(root + "LabelSection/L_SPCount").GetComponent<UILabel> () );
        m_LabelSection.Add(LABEL_NAME.Upgrade, myTF.Find(root + "LabelSection/L_Upgrade").GetComponent<UILabel>());

        m_LabelSection.Add(LABEL_NAME.L_ValueCount, myTF.Find(root + "LabelSection/L_ValueCount").GetComponent<UILabel>() );
        m_LabelSection.Add(LABEL_NAME.L_GoldTicketCount, myTF.Find(root + "LabelSection/L_GoldTicketCount").GetComponent<UILabel>() );
        m_LabelSection.Add(LABEL_NAME.L_PPMCount, myTF.Find(root + "LabelSection/L_PPMCount").GetComponent<UILabel>());
        m_LabelSection.Add(LABEL_NAME.L_MAXCount, myTF.Find(root + "LabelSection/L_MAXCount").GetComponent<UILabel>() );
        m_LabelSection.Add(LABEL_NAME.L_AreaCount, myTF.Find(root + "LabelSection/L_AreaCount").GetComponent<UILabel>() );
        m_LabelSection.Add(LABEL_NAME.L_CsiCount, myTF.Find(root + "LabelSection/L_CsiCount").GetComponent<UILabel>() );
		SetLabel (LABEL_NAME.Gold, 0);
		SetLabel (LABEL_NAME.SpaceCount, 0);
		SetLabel (LABEL_NAME.SPCount, 0);

		// The store name comes from the store table row for the player's current level, so the
		// player must already be loaded when Init runs.
		string strUnitName = MonoSingleton<Str>.instance.GetString (GetStoreData (MonoSingleton<WorldManager>.instance.m_Player.GetPlayerLevel ()).storeName);
		SetLabel (LABEL_NAME.StoreLevel, strUnitName);
		SetLabel (LABEL_NAME.Upgrade, MonoSingleton<Str>.instance.Get( "HQ_popup_upgrade_1" ));
		SetLabel (LABEL_NAME.Required, "500" + MonoSingleton<Str>.instance.Get( "HQ_popup_upgrade_2" ));
    }

    //Btn
    private void InitBtnSection() {
        m_BtnSection = new Dictionary<BTN_NAME, BtnData> ();

        // Only the four buttons that show a price get an L_Point label; the other buttons pass
        // null, so their BtnData has no label for a price.
        BtnData temp = new BtnData (myTF.Find (root+"BtnSection/BtnUpgrade"), myTF.Find (root+"BtnSection/BtnUpgrade/L_Point").GetComponent<UILabel> ());
		m_BtnSection.Add (BTN_NAME.BtnUpgrade, temp);
        temp = new BtnData(myTF.Find(root + "BtnSection/BtnComplete"), myTF.Find(root + "BtnSection/BtnComplete/L_Point").GetComponent<UILabel>());
		m_BtnSection.Add (BTN_NAME.BtnComplete, temp);
        temp = new BtnData(myTF.Find(root + "BtnSection/BtnInstance"), myTF.Find(root + "BtnSection/BtnInstance/L_Point").GetComponent<UILabel>());
		m_BtnSection.Add (BTN_NAME.BtnInstance, temp);
        temp = new BtnData(myTF.Find(root + "BtnSection/BtnExpand"), myTF.Find(root + "BtnSection/BtnExpand/L_Point").GetComponent<UILabel>());
		m_BtnSection.Add (BTN_NAME.BtnExpand, temp);
        temp = new BtnData(myTF.Find(root + "BtnSection/BtnLevelMax"), null);
        m_BtnSection.Add(BTN_NAME.BtnLevelMax, temp);
        temp = new BtnData(myTF.Find(root + "BtnSection/BtnCsi"), null);
        m_BtnSection.Add(BTN_NAME.BtnCsi, temp);
        temp = new BtnData(myTF.Find(root + "BtnSection/BtnSection"), null);
        m_BtnSection.Add(BTN_NAME.BtnSection, temp);
        temp = new BtnData(myTF.Find(root + "BtnSection/BtnLB"), null);
        m_BtnSection.Add(BTN_NAME.BtnLB, temp);

		// BtnLevelMax gets no click handler; it only signals that the top level has been reached.
		m_BtnSection [BTN_NAME.BtnUpgrade].SetBtnOnclickEvent (OnClickBtnUpgrade);
		m_BtnSection [BTN_NAME.BtnComplete].SetBtnOnclickEvent (OnClickBtnComplete);
		m_BtnSection [BTN_NAME.BtnInstance].SetBtnOnclickEvent (OnClickBtnInstance);
		m_BtnSection [BTN_NAME.BtnExpand].SetBtnOnclickEvent (OnClickBtnExpand);
        m_BtnSection [BTN_NAME.BtnCsi].SetBtnOnclickEvent(OnClickBtnCsi);
        m_BtnSection[BTN_NAME.BtnSection].SetBtnOnclickEvent(OnClickBtnSection);
        m_BtnSection[BTN_NAME.BtnLB].SetBtnOnclickEvent(OnClickBtnLB);
		// The construction-related buttons start hidden, and BtnUpdate then chooses between
		// Upgrade and LevelMax.
		m_BtnSection [BTN_NAME.BtnInstance].OnOffBtn (false);
		m_BtnSection [BTN_NAME.BtnComplete].OnOffBtn (false);
		m_BtnSection [BTN_NAME.BtnExpand].OnOffBtn (false);
        m_BtnSection [BTN_NAME.BtnLevelMax].OnOffBtn (false);
    }

    //Slider
    private void InitSliceSection() {
        // The null check limits the slider and label lookup to the first call.
        if (null == m_TimeSlider) {
            m_TimeSlider = myTF.Find(root + "SliceSection").GetComponent<UISlider>();
            m_TimeLabel = myTF.Find (root+"SliceSection/L_Time").GetComponent<UILabel> ();
        }
        SetTimeLable(0);
        // Passing isSave as false hides the slider and stops RemainTiming without touching the
        // saved start time.
        OnOffSlider(false, false);
    }

    //Sprite
    private void InitSpriteSection() {
		m_SpriteSection = new Dictionary<SPRITE_NAME, UISprite> ();
        m_SpriteSection.Add(SPRITE_NAME.SP, myTF.Find(root+"SpriteSection/S_SP").GetComponent<UISprite> ());
        m_SpriteSection.Add(SPRITE_NAME.Icon, myTF.Find(root+"SpriteSection/S_Icon").GetComponent<UISprite> ());
    }

    //Event
    private void InitButtonEvent () {
        // Both the close button and the background call OnClickClose. AddComponent adds a fresh
        // listener, so a second run would put a second listener on each object.
        myTF.Find (root+"BtnSection/BtnClose").gameObject.AddComponent<UIEventListener>().onClick = OnClickClose; 
        myTF.Find ("Anchor_Center/Background").gameObject.AddComponent<UIEventListener>().onClick = OnClickClose; 
    }

	private void InitPreviewObject() {
		m_PreviewTF = new Transform[2];
		m_PreviewTF [0] = myTF.Find ("Anchor_Center/Window/TopLeft");
		m_PreviewTF [1] = myTF.Find ("Anchor_Center/Window/BottomRight");

	}

    private void InitTimeReduce() {
        // UIEventListener.Get reuses an existing listener or adds one; tapping the preview image
        // shortens a running build.
        UIEventListener.Get(myTF.Find(root + "TopCameraImg").gameObject).onClick = OnClickTimeReduce;
    }

    /// <summary>
    /// Restores the saved start time and lets CheckUpgrade either finish a build that ran out while
    /// the game was closed or resume its countdown.
    /// </summary>
    public void LoadUpgradeTime () {
        m_UpgrageTime = MonoSingleton<PrefManager>.instance.LoadPrefHQStartTime();
        CheckUpgrade();
    }

    /// <summary>
    /// At or above MAX_STORE_LEVEL, Upgrade is replaced by LevelMax. Below it, only Upgrade is
    /// turned on and LevelMax keeps its state. While a build runs, RemainTiming turns Upgrade off
    /// again on its next frame.
    /// </summary>
    private void BtnUpdate() {
        int levelMax = MonoSingleton<WorldManager>.instance.m_DataManager.m_SystemTable.MAX_STORE_LEVEL;
        int current = MonoSingleton<WorldManager>.instance.m_Player.GetPlayerLevel();
        if (levelMax <= current) {
            m_BtnSection[BTN_NAME.BtnUpgrade].OnOffBtn(false);
            m_BtnSection[BTN_NAME.BtnLevelMax].OnOffBtn(true);
        } else {
            m_BtnSection[BTN_NAME.BtnUpgrade].OnOffBtn(true);
        }
    }

    public bool GetIsActive () {
        return m_IsActive;
    }

	/// <summary>
	/// Parses the label text as an int, so it works only on labels that hold a plain digit string,
	/// such as those set by the int overload of SetLabel. Text with N0 group separators would make
	/// int.Parse throw.
	/// </summary>
	public int GetLabel (LABEL_NAME labelName ) {
		if (false == m_LabelSection.ContainsKey (labelName)) {
			return 0;
		}
		return int.Parse(m_LabelSection [labelName].text);
	}

	public Transform[] PreviewObject() {
		return m_PreviewTF;
	}

    /// <summary>
    /// Returns whatever the store table writes to the out value for level lv; callers read
    /// storeName, str_up_time and str_exp_spc from it.
    /// </summary>
    public StoreData GetStoreData (int lv) {
        StoreData storeData;
        MonoSingleton<WorldManager>.instance.m_DataManager.m_StoreTable.GetStoreData(lv, out storeData);
        return storeData;
    }

    /// <summary>
    /// Reports a build in progress whenever the instant-finish button is on.
    /// </summary>
    public bool GetIsContruct () {
        return m_BtnSection[BTN_NAME.BtnInstance].BTN_ACTIVE;
    }

    /// <summary>
    /// The int overload uses plain ToString without separators; names that have no label are
    /// ignored.
    /// </summary>
    public void SetLabel (LABEL_NAME labelName, int val) {
        if (false == m_LabelSection.ContainsKey (labelName)) {
            return;
        }
        m_LabelSection [labelName].text = val.ToString ();
    }

    public void SetLabel (LABEL_NAME labelName, string valTostring) {
        if (false == m_LabelSection.ContainsKey (labelName)) {
            return;
        }
        m_LabelSection [labelName].text = valTostring;
    }

    public void SetTimeLable (int time) {
        m_TimeLabel.text = "99H 99M 99S";
    }
		
    public void SetSprite (SPRITE_NAME spriteEnum, string sName) {
		if (false == m_SpriteSection.ContainsKey (spriteEnum)) {
			return;
		}
		m_SpriteSection [spriteEnum].spriteName = sName;
    }

	/// <summary>
	/// Refreshes every stat label from the player, the staff popup and the top GUI, then prices the
	/// Upgrade and Expand buttons. For example, a total gain of 12340 gives 1234 for L_ValueCount,
	/// shown as "1,234" through N0, with the separator taken from the current culture.
	/// </summary>
	public void SetAllLabel() {
        SetLabel(LABEL_NAME.L_ValueCount, ((MonoSingleton<WorldManager>.instance.m_Player.GetTotalGainMoney() * 0.1).ToString("N0")));

        SetLabel(LABEL_NAME.L_GoldTicketCount, MonoSingleton<WorldManager>.instance.m_Player.GetGoldTicket().ToString("N0"));

        SetLabel(LABEL_NAME.L_PPMCount, MonoSingleton<WorldManager>.instance.m_Player.GetAllIndexPPM().ToString("N0"));

        SetLabel(LABEL_NAME.L_MAXCount, MonoSingleton<WorldManager>.instance.m_Player.GetAllIndexMax().ToString("N0"));

        // L_AreaCount is always shown as 1.
        SetLabel(LABEL_NAME.L_AreaCount, 1);

        SetLabel(LABEL_NAME.L_CsiCount, m_GuiManager_Game.m_GuiGameTop.GetCsiNum());

        SetLabel(LABEL_NAME.Gold, MonoSingleton<WorldManager>.instance.m_Player.GetTotalMoney().ToString("N0") );

		SetLabel (LABEL_NAME.SpaceCount, MonoSingleton<WorldManager>.instance.m_Player.GetTotalSpace().ToString("N0"));

		SetLabel (LABEL_NAME.SectionCount, MonoSingleton<WorldManager>.instance.m_Player.GetTotalSection().ToString("N0") );

        // Staff and department totals come from the staff popup, so m_GuiGameBottom must already
        // hold it.
        GuiPopupStaff staffGui = m_GuiManager_Game.m_GuiGameBottom.GetGuiPopupStaff();
		SetLabel (LABEL_NAME.EmployeeCount, staffGui.GetTotalStaff().ToString("N0") );

		SetLabel (LABEL_NAME.DepartMentCount, staffGui.GetTotalDepartMent().ToString("N0") );

		SetLabel (LABEL_NAME.SPCount, MonoSingleton<WorldManager>.instance.m_Player.GetTotalSP().ToString("N0") );

		SetLabel (LABEL_NAME.Upgrade, MonoSingleton<Str>.instance.Get( "HQ_popup_upgrade_1" ));

		string strNeedSP = MonoSingleton<WorldManager>.instance.m_DataManager.m_StoreTable.GetNeedSP (MonoSingleton<WorldManager>.instance.m_Player.GetPlayerLevel () ).ToString("N0");
		SetLabel (LABEL_NAME.Required, "[5f5f5f]" + MonoSingleton<WorldManager>.instance.m_Player.GetTotalSP().ToString("N0") + " / [-][b][80d017]"+ strNeedSP +"[-][-]" );
		// Required uses NGUI colour and [b] bold tags. With a need of 500 and 320 SP, "320 / "
		// carries the first colour tag and only "500" is bold in the second colour. At 500 SP or
		// more, the whole "500 / 500" text is bold in the second colour.
		if (MonoSingleton<WorldManager>.instance.m_DataManager.m_StoreTable.GetNeedSP (MonoSingleton<WorldManager>.instance.m_Player.GetPlayerLevel ()) <= MonoSingleton<WorldManager>.instance.m_Player.GetTotalSP ()) {
			SetLabel (LABEL_NAME.Required, "[b][80d017]"+ MonoSingleton<WorldManager>.instance.m_Player.GetTotalSP().ToString("N0") + " / " + strNeedSP + "[-][-]" );
		} else {
			SetLabel (LABEL_NAME.Required, "[5f5f5f]"+ MonoSingleton<WorldManager>.instance.m_Player.GetTotalSP().ToString("N0") + " / [-][b][80d017]" + strNeedSP + "[-][-]" );
		}

		// The Upgrade price is the money cost for the player's current level; Expand shows the
		// gold ticket cost from the system table, the same value that MsgCallBackAdd charges.
		double needMoney = MonoSingleton<WorldManager>.instance.m_DataManager.m_StoreTable.GetNeedMoney (MonoSingleton<WorldManager>.instance.m_Player.GetPlayerLevel());
		m_BtnSection [BTN_NAME.BtnUpgrade].SetPoint( needMoney );

        int needGold = MonoSingleton<WorldManager>.instance.m_DataManager.m_SystemTable.GetExpandGoldTicket();
        m_BtnSection [BTN_NAME.BtnExpand].SetPoint( needGold );

	}

	/// <summary>
	/// The Icon sprite follows the top GUI's CSI grade, and the CSI shortcut button is shown only
	/// while the CSI number is below Define.CSI_PLUS_ON.
	/// </summary>
	public void SetAllSprite() {
        SetSprite (SPRITE_NAME.Icon, m_GuiManager_Game.m_GuiGameTop.GetCsiGrageSpriteName() );

        if (m_GuiManager_Game.m_GuiGameTop.GetCsiNum() < Define.CSI_PLUS_ON) {
            m_BtnSection[BTN_NAME.BtnCsi].OnOffBtn(true);
        } else {
            m_BtnSection[BTN_NAME.BtnCsi].OnOffBtn(false);
        }
    }

    /// <summary>
    /// Pushes OnClickClose as the back action, and the hide path of OnOffGuiPopupHQ pops it, so
    /// each open should be matched by one close. Labels, sprites and buttons are refreshed after
    /// the children become visible.
    /// </summary>
    public void OpenGuiPopupHQ () {
        MonoSingleton<WorldManager>.instance.PushBackFunc(OnClickClose);

        // The preview camera is switched on only if the camera manager has one; OnClickClose
        // resets the cameras through ResetCamera.
        if (null != m_GuiManager_Game.m_Game.GetCameraManager().GetCameraType(CAMERATYPE.TYPE_TOP_PREVIEW)) {
			ControlCameraPreview cam = (ControlCameraPreview)m_GuiManager_Game.m_Game.GetCameraManager().GetCameraType (CAMERATYPE.TYPE_TOP_PREVIEW);
            cam.SetIsActiveCamera(true);
        }

        OnOffGuiPopupHQ (true);
		SetAllLabel ();
		SetAllSprite ();
		BtnUpdate ();
    }

	/// <summary>
	/// Toggles only the children, so this MonoBehaviour's own object stays active, and RemainTiming
	/// keeps running while the popup is hidden.
	/// </summary>
	public void OnOffGuiPopupHQ(bool b) {
        m_IsActive = b;
		NGUITools.SetActiveChildren (myTF.gameObject, b);

        // Reopening during a build restarts the coroutine; stopping it by name first keeps two
        // copies from updating at the same time.
        if (m_UpgrageTime > 0 && m_TimeSlider.gameObject.activeSelf && b) {
			StopCoroutine("RemainTiming");
            StartCoroutine("RemainTiming");
        }

        if (b) {
            MonoSingleton<SoundManager>.instance.Play(CLIP_NAME.POPUP);
        }

        // Each hide pops one back action from WorldManager.
        if (false == b) {
			MonoSingleton<WorldManager>.instance.PopBackFunc ();
        }
    }

    //Slider
    public void OnOffSlider(bool b, bool isSave = true) {
        if (isSave && m_UpgrageTime == 0) {

            m_UpgrageTime = b ? Util.GetNowUnixTimeInt() : 0;
            MonoSingleton<PrefManager>.instance.SavePrefHQStartTime(m_UpgrageTime);
        }
        
        m_TimeSlider.gameObject.SetActive(b);
        
        if ( b ) {
        	// Stopping by name before starting keeps only one RemainTiming running.
        	StopCoroutine ("RemainTiming");
            StartCoroutine("RemainTiming");
        }
        else {
            StopCoroutine("RemainTiming");
        }
    }

    /// <summary>
    /// Shows or hides the tutorial arrow found in Init.
    /// </summary>
    public void OnOffExpansionArrow(bool b) {
        ExpansionArrowTF.gameObject.SetActive(b);
    }

    //Event
    public void OnClickClose(GameObject obj) {
        MonoSingleton<SoundManager>.instance.Play(CLIP_NAME.TOUCH);

        Util.DirOnClickUI(obj, 0.3f);

        m_GuiManager_Game.m_Game.ResetCamera();
		OnOffGuiPopupHQ(false);
	
    }

	/// <summary>
	/// The SP check runs first, and money is checked only if it passes. Once both pass, the build
	/// starts: Upgrade is swapped for the instant-finish button, OnOffSlider(true) records and
	/// saves the start time and launches RemainTiming, and the construction marker appears on the
	/// section top.
	/// </summary>
	public void OnClickBtnUpgrade(GameObject obj) {
        MonoSingleton<SoundManager>.instance.Play(CLIP_NAME.TOUCH);

        int needSp = MonoSingleton<WorldManager>.instance.m_DataManager.m_StoreTable.GetNeedSP(MonoSingleton<WorldManager>.instance.m_Player.GetPlayerLevel());
        if (!MonoSingleton<WorldManager>.instance.m_Player.ProcessNeedSP(needSp)) {
            return;
        }

        double needMoney = MonoSingleton<WorldManager>.instance.m_DataManager.m_StoreTable.GetNeedMoney(MonoSingleton<WorldManager>.instance.m_Player.GetPlayerLevel());
        if (!MonoSingleton<WorldManager>.instance.m_Player.ProcessNeedMoney(needMoney)) {
			return;
		}
		m_BtnSection [BTN_NAME.BtnUpgrade].OnOffBtn (false);
		m_BtnSection [BTN_NAME.BtnInstance].OnOffBtn (true);
        MonoSingleton<SoundManager>.instance.Play(CLIP_NAME.ADD);
        OnOffSlider(true);
        m_GuiManager_Game.m_Game.GetSectionTop().OnOffConsructionTF(true);

        // Starting a build hides the expansion tutorial arrows in both the top GUI and this popup.
        m_GuiManager_Game.m_GuiGameTop.OnOffExpansionArrow(false);
        m_GuiManager_Game.m_GuiGameBottom.GetGuiPopupHQ().OnOffExpansionArrow(false);
    }

	/// <summary>
	/// The Complete button starts hidden, and this handler only gives click feedback.
	/// </summary>
	public void OnClickBtnComplete(GameObject obj) {
        MonoSingleton<SoundManager>.instance.Play(CLIP_NAME.TOUCH);

        Util.DirOnClickUI(obj, 0.3f);
        
    }

	/// <summary>
	/// A null obj comes from the timer path in CheckUpgrade or RemainTiming and completes at once,
	/// as if Yes had been chosen; a real tap asks for confirmation first.
	/// </summary>
	public void OnClickBtnInstance(GameObject obj) {
        MonoSingleton<SoundManager>.instance.Play(CLIP_NAME.TOUCH);

        if (null == obj) {
            MsgCallBackInstance(MSGBOX_TYPE.YESNO, true);
        } else {
            MonoSingleton<MessageBox>.instance.CreateMgsBox(MonoSingleton<Str>.instance.Get("HQ_popup_upgrade_check_title"), MonoSingleton<Str>.instance.Get("HQ_popup_upgrade_check"), MSGBOX_TYPE.YESNO, MsgCallBackInstance);
        }
    }

    /// <summary>
    /// The gold ticket cost is the instant-finish button's current point, which RemainTiming
    /// updates every frame and the timer path sets to 0 before calling in. After the level rises,
    /// the new level's row decides how many sections are added.
    /// </summary>
    public void MsgCallBackInstance(MSGBOX_TYPE type, bool isYes) {
        // An upgrade that the timer finished while the box was open has cleared m_UpgrageTime.
        if (isYes && m_UpgrageTime > 0) {
            int needGt = m_BtnSection[BTN_NAME.BtnInstance].GetPoint();
            if (!MonoSingleton<WorldManager>.instance.m_Player.ProcessNeedGoldTicket(needGt)) {
                return;
            }

            LevelUPProcess();
            BtnUpdate();
            m_BtnSection[BTN_NAME.BtnInstance].OnOffBtn(false);
            // Clearing m_UpgrageTime before OnOffSlider(false, true) makes that call save 0, so
            // the next LoadUpgradeTime finds no build; it also ends the loop in RemainTiming.
            m_UpgrageTime = 0;
            OnOffSlider(false, true);
			m_GuiManager_Game.m_Game.GetSectionTop().OnOffConsructionTF(false);
            // Read after LevelUPProcess, so data is the row for the new level: if its str_exp_spc
            // is 3, AddSection runs three times and the SPACE_COUNT achievement counts 3.
            StoreData data = GetStoreData(MonoSingleton<WorldManager>.instance.m_Player.GetPlayerLevel());

            for (int i = 0; i < data.str_exp_spc; i++) {
                m_GuiManager_Game.m_Game.AddSection();
            }

            SetAllLabel();
            SetAllSprite();

            // The section list is rebuilt after every added section so that it includes all of
            // them.
            m_GuiManager_Game.m_Game.GetSectionManager().UpdateSectionList();

            // Reaching level 2 turns on the mission icon; level 3 or higher also turns on the
            // marketing icon.
            int level = MonoSingleton<WorldManager>.instance.m_Player.GetPlayerLevel();
            if (level > 1) {
                m_GuiManager_Game.m_GuiGameBottom.OnOffMissionIcon(true);
            }

            if (level > 2) {
                m_GuiManager_Game.m_GuiGameBottom.OnOffMarketingIcon(true);
            }

            m_GuiManager_Game.m_GuiGameTop.SetSP();

            MonoSingleton<WorldManager>.instance.m_Player.SetAchieveCount(ACHIEVE_TYPE.SPACE_COUNT, data.str_exp_spc);

            // Started by name; the banner animation runs on its own and does not block the rest of
            // this method.
            StartCoroutine("DirLevelUp");
            m_GuiManager_Game.m_GuiGameTop.OnOffExpansionArrow(false);
            m_GuiManager_Game.m_GuiGameBottom.GetGuiPopupHQ().OnOffExpansionArrow(false);
        }
    }

    public void OnClickBtnExpand(GameObject obj) {
        MonoSingleton<SoundManager>.instance.Play(CLIP_NAME.TOUCH);

        Util.DirOnClickUI(obj, 0.3f);
        // Gold tickets are processed only once the player confirms, in MsgCallBackAdd.
        MonoSingleton<MessageBox>.instance.CreateMgsBox(MonoSingleton<Str>.instance.Get("HQ_popup_upgrade_check_title"), MonoSingleton<Str>.instance.Get("HQ_popup_addspace_check"), MSGBOX_TYPE.YESNO, MsgCallBackAdd);
    }

    /// <summary>
    /// On Yes, charges the expansion gold ticket cost, adds one section, refreshes the labels and
    /// counts one toward SPACE_COUNT. If the charge fails or the answer is No, nothing changes.
    /// </summary>
    public void MsgCallBackAdd(MSGBOX_TYPE type, bool isYes) {
        if (isYes) {
            int needGoldTicket = MonoSingleton<WorldManager>.instance.m_DataManager.m_SystemTable.GetExpandGoldTicket();
            if (!MonoSingleton<WorldManager>.instance.m_Player.ProcessNeedGoldTicket(needGoldTicket)) {
                return;
            }

            m_GuiManager_Game.m_Game.AddSection();
            SetAllLabel();
            SetAllSprite();
            MonoSingleton<WorldManager>.instance.m_Player.SetAchieveCount(ACHIEVE_TYPE.SPACE_COUNT, 1);
        }
    }

    /// <summary>
    /// Acts only while the slider is shown and a build is recorded. It moves the stored start time
    /// earlier by a random number of seconds between the two Define bounds and saves it, and
    /// RemainTiming recomputes from m_UpgrageTime on its next frame.
    /// </summary>
    public void OnClickTimeReduce(GameObject obj) {
        if (m_TimeSlider.gameObject.activeSelf
            && m_UpgrageTime > 0) {
            MonoSingleton<SoundManager>.instance.Play(CLIP_NAME.TAP);
            m_UpgrageTime -= UnityEngine.Random.Range(Define.UPGRADE_HQ_TOUCH_SECONT_MIN, Define.UPGRADE_HQ_TOUCH_SECONT_MAX);
            MonoSingleton<PrefManager>.instance.SavePrefHQStartTime(m_UpgrageTime);
		}
	}

    /// <summary>
    /// Forwards the tap to the satisfaction handler in the top GUI.
    /// </summary>
    public void OnClickBtnCsi(GameObject obj) {
        m_GuiManager_Game.m_GuiGameTop.OnClickSatisfaction(obj);
    }

    /// <summary>
    /// Closing first pops this popup's back action and resets the camera, and only then does the
    /// section popup open.
    /// </summary>
    public void OnClickBtnSection(GameObject obj) {
        OnClickClose(obj);
        m_GuiManager_Game.m_GuiPopupSection.OnOffGuiPopupSection(true);
    }

    /// <summary>
    /// Sends the score and then opens the leaderboard through GPGSManager.
    /// </summary>
    public void OnClickBtnLB(GameObject obj) {
        MonoSingleton<SoundManager>.instance.Play(CLIP_NAME.TOUCH);

        MonoSingleton<GPGSManager>.instance.SendBoardScore();
        MonoSingleton<GPGSManager>.instance.SpecialShowLeaderBoard();
    }

    /// <summary>
    /// Compares the saved start time with the current level's str_up_time. If no time remains, the
    /// build finishes through OnClickBtnInstance(null) at zero gold tickets. Otherwise the buttons
    /// and the construction marker are restored, and the countdown resumes with isSave false so
    /// that the saved start time is kept.
    /// </summary>
    private void CheckUpgrade() {
        if (m_UpgrageTime == 0) {
            return;
        }

        StoreData storeData = GetStoreData(MonoSingleton<WorldManager>.instance.m_Player.GetPlayerLevel());
        int levelBasicTime = storeData.str_up_time;
        int remainTime = Util.GetRemainTime(levelBasicTime, m_UpgrageTime);
        if (remainTime <= 0) {
            m_BtnSection[BTN_NAME.BtnInstance].OnOffBtn(false);
            m_BtnSection[BTN_NAME.BtnUpgrade].OnOffBtn(true);
            m_BtnSection[BTN_NAME.BtnInstance].SetPoint(0d);
            OnClickBtnInstance(null);
        } else {
            m_BtnSection[BTN_NAME.BtnInstance].OnOffBtn(true);
            m_BtnSection[BTN_NAME.BtnUpgrade].OnOffBtn(false);
            OnOffSlider(true, false);
			m_GuiManager_Game.m_Game.GetSectionTop().OnOffConsructionTF(true);
        }
    }

    /// <summary>
    /// Raises the player level by one, then updates the store level on the section top and the
    /// StoreLevel label with the new level's store name.
    /// </summary>
    private void LevelUPProcess () {
        MonoSingleton<SoundManager>.instance.Play(CLIP_NAME.LEVELUP);

        MonoSingleton<WorldManager>.instance.m_Player.SetPlayerLevel(MonoSingleton<WorldManager>.instance.m_Player.GetPlayerLevel() + 1, true);
        m_GuiManager_Game.m_Game.GetSectionTop().UpdateTopStoreLevel(MonoSingleton<WorldManager>.instance.m_Player.GetPlayerLevel());

        string strUnitName = MonoSingleton<Str>.instance.GetString(GetStoreData(MonoSingleton<WorldManager>.instance.m_Player.GetPlayerLevel()).storeName);
		SetLabel (LABEL_NAME.StoreLevel, strUnitName);

    }

    /// <summary>
    /// Captures the store row once at the start. Each frame it forces Upgrade off and
    /// instant-finish on, writes the HH:MM:SS countdown to the slider label and the section top,
    /// and reprices instant finish. It ends when m_UpgrageTime becomes 0 or the time runs out.
    /// </summary>
    private IEnumerator RemainTiming() {
        StoreData data = GetStoreData (MonoSingleton<WorldManager>.instance.m_Player.GetPlayerLevel ());
        while (m_UpgrageTime > 0) {
            m_BtnSection[BTN_NAME.BtnUpgrade].OnOffBtn(false);
            m_BtnSection[BTN_NAME.BtnInstance].OnOffBtn(true);
            int levelBasicTime = data.str_up_time;
            int remainTime = Util.GetRemainTime(levelBasicTime, m_UpgrageTime);
            m_TimeLabel.text = Util.GetTimeStringHHMMSS(remainTime);
			m_GuiManager_Game.m_Game.GetSectionTop().UpdateRemainTime( m_TimeLabel.text );
            int instantTime = Util.GetInstantTime(remainTime);
            // The price rounds up: if GetInstantTime returned 7 and INSTANT_GOLD were 1.5, then
            // 10.5 would become 11.
            m_BtnSection[BTN_NAME.BtnInstance].SetPoint(Mathf.CeilToInt(instantTime * Define.INSTANT_GOLD));
            // On expiry the buttons revert and the point is set to zero before the null-object
            // call, so MsgCallBackInstance charges 0 gold tickets. The break stops the loop from
            // running again after completion has cleared m_UpgrageTime.
            if (remainTime <= 0) {
                m_BtnSection[BTN_NAME.BtnUpgrade].OnOffBtn(true);
                m_BtnSection[BTN_NAME.BtnInstance].OnOffBtn(false);
                m_BtnSection[BTN_NAME.BtnInstance].SetPoint(0d);
                OnClickBtnInstance(null);
                break;
            }
            yield return null;
        }
        yield return null;
    }

    /// <summary>
    /// Refreshes only the CSI label, from the top GUI's current CSI number.
    /// </summary>
    public void UpdateCsi () {
        SetLabel(LABEL_NAME.L_CsiCount, m_GuiManager_Game.m_GuiGameTop.GetCsiNum());
    }

    /// <summary>
    /// Spawns the LevelUp prefab under the UI root, 640 units below the centre. Each tween is
    /// created with Begin, then has its from, to, delay and duration replaced, and ResetToBeginning
    /// starts it from the from value.
    /// </summary>
    private IEnumerator DirLevelUp () {
        Transform popupLevelUpTF = Util.CreateObject("[Prefabs]/LevelUp", m_GuiManager_Game.m_Game.GetGuiManagerGame().GetGuiManager_UITF(), new Vector3(0f, -640f, 0f), 1);
		GameObject sp_bar = popupLevelUpTF.Find ("sp_bar").gameObject;
		GameObject sp_cloud = popupLevelUpTF.Find ("sp_cloud").gameObject;
		GameObject sp_level = popupLevelUpTF.Find ("sp_level").gameObject;
		GameObject sp_up = popupLevelUpTF.Find ("sp_up").gameObject;
		// Entry: the bar's width grows from 0 to 720 in 0.5 s and it fades in over 0.7 s, while
		// its height goes from 16 to 70 after a 0.5 s delay. The level sprite slides in from x
		// -350 at 0.8 s, the up sprite from x 350 at 1 s, and the cloud pops in at 2 s.
		TweenHeight th_bar = TweenHeight.Begin(sp_bar.GetComponent<UIWidget>(), 6f, 70 );
		th_bar.from = 16;
		th_bar.to = 70;
		th_bar.delay = 0.5f;
		th_bar.duration = 0.2f;
		th_bar.ResetToBeginning ();

		TweenAlpha ta_bar = TweenAlpha.Begin(sp_bar, 6f, 1f );
		ta_bar.from = 0f;
		ta_bar.to = 1f;
		ta_bar.delay = 0f;
		ta_bar.duration = 0.7f;
		ta_bar.ResetToBeginning ();

		TweenWidth tw_bar = TweenWidth.Begin(sp_bar.GetComponent<UIWidget>(), 6f, 720 );
		tw_bar.method = UITweener.Method.EaseOut;
        tw_bar.from = 0;
        tw_bar.to = 720;
        tw_bar.delay = 0f;
        tw_bar.duration = 0.5f;
        tw_bar.ResetToBeginning ();

		TweenAlpha ta_cloud = TweenAlpha.Begin(sp_cloud, 6f, 1f );
		ta_cloud.from = 0f;
		ta_cloud.to = 1f;
		ta_cloud.delay = 2f;
		ta_cloud.duration = 0.01f;
		ta_cloud.ResetToBeginning ();

		TweenScale ts_cloud = TweenScale.Begin(sp_cloud, 6f, new Vector3(1f, 1f, 1f) );
		ts_cloud.method = UITweener.Method.EaseOut;
		ts_cloud.from = new Vector3(0f, 0f, 0f);
		ts_cloud.to = new Vector3(1f, 1f, 1f);
		ts_cloud.delay = 2f;
		ts_cloud.duration = 0.2f;
		ts_cloud.ResetToBeginning ();

		TweenPosition tp_level = TweenPosition.Begin(sp_level, 6f, new Vector3(0f, 0f, 0f) );
		tp_level.method = UITweener.Method.EaseOut;
		tp_level.from = new Vector3(-350f, 0f, 0f);
		tp_level.to = new Vector3(0f, 0f, 0f);
		tp_level.delay = 0.8f;
		tp_level.duration = 0.5f;
		tp_level.ResetToBeginning ();

		TweenAlpha ta_level = TweenAlpha.Begin(sp_level, 6f, 1f );
		ta_level.method = UITweener.Method.EaseOut;
		ta_level.from = 0f;
		ta_level.to = 1f;
		ta_level.delay = 0.8f;
		ta_level.duration = 0.5f;
		ta_level.ResetToBeginning ();

		TweenPosition tp_up = TweenPosition.Begin(sp_up, 6f, new Vector3(0f, -54f, 0f) );
		tp_up.method = UITweener.Method.EaseOut;
		tp_up.from = new Vector3(350f, -54f, 0f);
		tp_up.to = new Vector3(0f, -54f, 0f);
		tp_up.delay = 1f;
		tp_up.duration = 0.5f;
		tp_up.ResetToBeginning ();

		TweenAlpha ta_up = TweenAlpha.Begin(sp_up, 6f, 1f );
		ta_up.method = UITweener.Method.EaseOut;
		ta_up.from = 0f;
		ta_up.to = 1f;
		ta_up.delay = 1f;
		ta_up.duration = 0.5f;
		ta_up.ResetToBeginning ();

		// The banner holds for 5 s from the start. Then everything leaves within 0.5 s: the bar
		// shrinks to height 0, the level sprite exits to x 350, the up sprite to x -350, and the
		// cloud vanishes.
		yield return new WaitForSeconds(5f);

		TweenHeight th_bar_2 = TweenHeight.Begin(sp_bar.GetComponent<UIWidget>(), 6f, 0 );
		th_bar_2.from = 70;
		th_bar_2.to = 0;
		th_bar_2.delay = 0f;
		th_bar_2.duration = 0.5f;
		th_bar_2.ResetToBeginning ();

		TweenAlpha ta_bar_2 = TweenAlpha.Begin(sp_bar, 6f, 0f );
		ta_bar_2.from = 1f;
		ta_bar_2.to = 0f;
		ta_bar_2.delay = 0f;
		ta_bar_2.duration = 0.5f;
		ta_bar_2.ResetToBeginning ();

		TweenAlpha ta_cloud_2 = TweenAlpha.Begin(sp_cloud, 6f, 0f );
		ta_cloud_2.from = 1f;
		ta_cloud_2.to = 0f;
		ta_cloud_2.delay = 0f;
		ta_cloud_2.duration = 0.01f;
		ta_cloud_2.ResetToBeginning ();

		TweenPosition tp_level_2 = TweenPosition.Begin(sp_level, 6f, new Vector3(0f, 0f, 0f) );
		tp_level_2.method = UITweener.Method.EaseOut;
		tp_level_2.from = new Vector3(0f, 0f, 0f);
		tp_level_2.to = new Vector3(350f, 0f, 0f);
		tp_level_2.delay = 0f;
		tp_level_2.duration = 0.5f;
		tp_level_2.ResetToBeginning ();

		TweenAlpha ta_level_2 = TweenAlpha.Begin(sp_level, 6f, 0f );
		ta_level_2.method = UITweener.Method.EaseOut;
		ta_level_2.from = 1f;
		ta_level_2.to = 0f;
		ta_level_2.delay = 0f;
		ta_level_2.duration = 0.5f;
		ta_level_2.ResetToBeginning ();

		TweenPosition tp_up_2 = TweenPosition.Begin(sp_up, 6f, new Vector3(-350f, -54f, 0f) );
		tp_up_2.method = UITweener.Method.EaseOut;
		tp_up_2.from = new Vector3(0f, -54f, 0f);
		tp_up_2.to = new Vector3(-350f, -54f, 0f);
		tp_up_2.delay = 0f;
		tp_up_2.duration = 0.5f;
		tp_up_2.ResetToBeginning ();

		TweenAlpha ta_up_2 = TweenAlpha.Begin(sp_up, 6f, 0f );
		ta_up_2.method = UITweener.Method.EaseOut;
		ta_up_2.from = 1f;
		ta_up_2.to = 0f;
		ta_up_2.delay = 0f;
		ta_up_2.duration = 0.5f;
		ta_up_2.ResetToBeginning ();

		// The prefab is destroyed 2 s after the exit starts, about 7 s after it spawned.
		yield return new WaitForSeconds(2f);
        Destroy (popupLevelUpTF.gameObject);
		popupLevelUpTF = null;
    }

}
