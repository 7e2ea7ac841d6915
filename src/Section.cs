/*
 * Drives one floor section of the shop screen: a row of up to five shop slots, four staff sales
 * buttons and a money button with a fill bar. Setup runs in order: Init finds the widgets under
 * the given transform, then InitSectionButton stores the floor index, wires the slot clicks and
 * builds the SalesButton dictionary that the button methods need. UpdateCashBar copies marketing
 * and auto-gain state from the player into flags that the UpdateMoney coroutine, started by
 * EnableCoroutine, reads each tick to recompute money, move the bar, red dot and particles, and
 * collect automatically. OnClickMoney and UpgradeGainGold credit the player, launch pooled coin
 * animations and zero the section through ReleaseMoney.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System;
using UnityEngine;
using RTLTMPro;
public class Section : MonoBehaviour
{
    /// <summary>
    /// Display state of a sales button; SetBtnSprite picks the icon from it and OnClickSales uses
    /// it to decide which popup opens.
    /// </summary>
    public enum BTN_TYPE
    {
        /// <summary>
        /// Starting state set by the SalesButton constructor; OnClickSales ignores clicks in this
        /// state.
        /// </summary>
        LOCK = 0,
        PLUS,
        EMPLOYEE
    };

    /// <summary>
    /// The four staff values must stay 0 to 3 in this order, because UpdateCheckSalesButton,
    /// OnClickSales and the four-entry lookup loops cast plain ints to this enum; MONEY at 4 falls
    /// outside those loops.
    /// </summary>
    public enum BTN_NAME
    {
        SALE_STAFF = 0,
        SN_SALE_STAFF,
        SALE_MANAGER,
        SN_SALE_MANAGER,
        MONEY
    };

    /// <summary>
    /// Wraps one button under the section: its click hook, icon, label, expire and infinity
    /// sprites, and the DataStaff shown on it. The money button also keeps its transform as the
    /// start point for coin animations.
    /// </summary>
    public class SalesButton
    {
        BTN_NAME       btnName;
        BTN_TYPE       btnType;
        UILabel        btnLabel;
        UISprite       btnSprite;
        UISprite       expireSprite;
        UISprite       infinitySprite;
        Transform      pathGold;
        /// <summary>
        /// Staff bound to this button; replaced by every SetBtnSprite, SetExpireSprite and Dir
        /// call, and read back by GetDataStaff for the lookup loops.
        /// </summary>
        DataStaff         m_DataStaff;  
        /// <summary>
        /// Alpha tween on the label, restarted from its first frame by both Dir methods so each
        /// label change fades in again.
        /// </summary>
        TweenAlpha       TA_btnLabel;    

        /// <summary>
        /// The child under path must hold btnLabel, SpriteIcon, SpriteExpire and SpriteInfinity,
        /// because Find and GetComponent run with no null checks. sectionCount is bound into the
        /// click as the first argument.
        /// </summary>
        public SalesButton(Transform root, BTN_NAME btnName, string path, int sectionCount)
        {
            this.btnName = btnName;

            UIEventTrigger UIEvent = null;
            EventDelegate  Event = null;
            if (btnName == BTN_NAME.MONEY)
            {
                // Kept only for the money button, so GetPathGold returns null for the four staff
                // buttons.
                pathGold = root.Find(path);

                //클릭 이벤트
                UIEvent = root.Find(path).gameObject.AddComponent<UIEventTrigger>();
                // NGUI EventDelegate calls the named method on the first MonoBehaviour found on
                // root, so that component needs an OnClickMoney taking an int and a GameObject.
                Event = new EventDelegate(root.GetComponent<MonoBehaviour>(), "OnClickMoney");
                Event.parameters[0] = new EventDelegate.Parameter(sectionCount);
                Event.parameters[1] = new EventDelegate.Parameter(root.Find(path).gameObject);
                // Clearing first keeps one delegate even if the trigger already held entries.
                UIEvent.onClick.Clear();
                UIEvent.onClick.Add(Event);
            }
            else
            {
                //클릭 이벤트
                UIEvent = root.Find(path).gameObject.AddComponent<UIEventTrigger>();
                // Staff buttons send the floor and the button's own enum value as an int;
                // OnClickSales casts the int back to look the button up again.
                Event = new EventDelegate(root.GetComponent<MonoBehaviour>(), "OnClickSales");
                Event.parameters[0] = new EventDelegate.Parameter(sectionCount);
                Event.parameters[1] = new EventDelegate.Parameter((int)this.btnName);
                UIEvent.onClick.Clear();
                UIEvent.onClick.Add(Event);
            }

            btnLabel = root.Find(path + "/btnLabel").GetComponent<UILabel>();
            btnSprite = root.Find(path + "/SpriteIcon").GetComponent<UISprite>();
            expireSprite = root.Find(path + "/SpriteExpire").GetComponent<UISprite>();
            infinitySprite = root.Find(path + "/SpriteInfinity").GetComponent<UISprite>();

            // Every button starts locked with both overlay sprites hidden; UpdateCheckSalesButton
            // later promotes the ones the player level allows.
            btnType = BTN_TYPE.LOCK;

            TA_btnLabel = root.Find(path + "/btnLabel").GetComponent<TweenAlpha>();

            SetBtnSprite(btnType, null);
            SetExpireSprite(null);
        }
        /// <summary>
        /// Stores the type and staff, then sets the icon: staff buttons show a lock for LOCK and a
        /// pixel-perfect plus for PLUS, and EMPLOYEE shows the sprite named by the staff code.
        /// EMPLOYEE with null staff leaves the old icon. The money button always ends on the cash
        /// sprite whatever type is passed.
        /// </summary>
        public void SetBtnSprite(BTN_TYPE type, DataStaff dataStaff)
        {
            btnType = type;
            m_DataStaff = dataStaff;

            string spriteName = string.Empty;

            if (btnType != BTN_TYPE.EMPLOYEE)
            {
                switch (btnName)
                {
                    case BTN_NAME.SALE_STAFF:
                    case BTN_NAME.SN_SALE_STAFF:
                    case BTN_NAME.SALE_MANAGER:
                    case BTN_NAME.SN_SALE_MANAGER:
                        if (btnType == BTN_TYPE.LOCK)
                        {
                            spriteName = "03_Icon_lock";
                            btnSprite.spriteName = spriteName;
                        }
                        else
                        {
                            spriteName = "03_Plus";
                            btnSprite.spriteName = spriteName;
                            btnSprite.MakePixelPerfect();
                        }
                        break;
                }
            }
            else if (m_DataStaff != null)
            {
                // Sprite name is the staff code in decimal, for example code 1203 selects the
                // sprite "1203", so the atlas needs a sprite with that name for each code.
                spriteName = m_DataStaff.GetStaffCode().ToString();
                btnSprite.spriteName = spriteName;
            }

            // Checked after the branches above, so for MONEY it overrides any earlier choice; the
            // switch has no MONEY case.
            if (btnName == BTN_NAME.MONEY)
            {
                spriteName = "03_cash01" ;
                btnSprite.spriteName = spriteName;
                btnSprite.MakePixelPerfect();
            }
        }

        /// <summary>
        /// Null staff hides both overlays; otherwise the expire mark follows GetActive and the
        /// infinity mark shows only when GetTime returns -1.
        /// </summary>
        public void SetExpireSprite(DataStaff dataStaff)
        {
            m_DataStaff = dataStaff;

			if (dataStaff == null)
			{
				expireSprite.enabled   = false;
				infinitySprite.enabled = false;
			}
			else
			{
				//만료된 것 표시
				expireSprite.enabled = !(dataStaff.GetActive());

                infinitySprite.enabled = (dataStaff.GetTime() == -1) ? true : false;
            }
        }

		/// <summary>
		/// Shows a plus sign and one day of time in the large-number format at font size 22, then
		/// replays the fade.
		/// </summary>
		public void DirExtendLabel(DataStaff dataStaff)
		{
            m_DataStaff = dataStaff;
            btnLabel.fontSize = 22;
            btnLabel.text = "+" + Util.GetTimeStringHHH(Define.ONEDAY_SECOND);
            TA_btnLabel.ResetToBeginning();
            TA_btnLabel.PlayForward();
        }

        /// <summary>
        /// Same fade as DirExtendLabel but with an infinity sign at the larger size 56.
        /// </summary>
        public void DirLifeTimeLabel(DataStaff dataStaff)
        {
            m_DataStaff = dataStaff;
            btnLabel.fontSize = 56;
            btnLabel.text = "∞";
            TA_btnLabel.ResetToBeginning();
            TA_btnLabel.PlayForward();
        }

        public BTN_TYPE GetBtnType()
        {          
            return btnType;
        }

		public DataStaff GetDataStaff()
		{
			return m_DataStaff;
		}

		/// <summary>
		/// Null for every button but MONEY; UpgradeGainGold checks this before animating coins.
		/// </summary>
		public GameObject GetPathGold()
        {
            return (null == pathGold) ? null : pathGold.gameObject;
        }
    };

    //----------------------------------------------------------------------------------------------------------------------------
    SectionManager   m_SectionManager;
    /// <summary>
    /// Root transform passed to Init; every Find in the Init methods is relative to it.
    /// </summary>
    Transform      myTF;

    //INFO BOX
    GameObject       btnInfo;
    /// <summary>
    /// Box holding the cooldown fill sprite; shown only while auto-gain runs without marketing and
    /// the section max is above zero.
    /// </summary>
    GameObject       CoolTimeBox;

    Transform      infoBoxTF;

    //Time
    int            m_IndexFloor;

    /// <summary>
    /// Time of the last UpdateMoney tick, from the unscaled realtime clock so pausing timeScale
    /// does not delay ticks.
    /// </summary>
    float          m_StartCheckTime = 0.0f;

    /// <summary>
    /// Time of the last collection, reset by ReleaseMoney; the red dot formula measures from the
    /// cooldown start to this moment.
    /// </summary>
    float          m_StartCashbarTime = 0.0f;
    /// <summary>
    /// Start of the current auto-gain cooldown; reset after each auto collect, on every marketing
    /// tick, when max is zero and when auto-gain turns on.
    /// </summary>
    float          m_StartCoolTime  = 0.0f;

    /// <summary>
    /// Time of the last customer spawn that GoPeople accepted.
    /// </summary>
    float          m_StartPeopleTime = 0.0f;

    //Money
    double         m_SectionMoney = 0.0;

    /// <summary>
    /// Offset from CASH_0 for the collect sound, cycling 0 to 5 so six clips take turns.
    /// </summary>
    int            clipNum = 0;

    Transform      RedDotTF;
    /// <summary>
    /// Set by UpdateCashBar while the player's auto-gain value for this floor is above zero.
    /// </summary>
    bool           b_autoGain = false;
    /// <summary>
    /// Seconds between automatic collections, copied from that value; the cooldown and red dot math
    /// divide by it.
    /// </summary>
    float          m_AutoGainTime = 0.0f;

    /// <summary>
    /// Starts true and is cleared after the first auto-gain tick collects at once; no shown code
    /// sets it back.
    /// </summary>
    bool           b_Restart = true;

    /// <summary>
    /// Marketing flag from UpdateCashBar; it lengthens the tick, keeps the cooldown from running,
    /// fills the bar and plays the particles.
    /// </summary>
    bool           b_isMarketing = false;

    /// <summary>
    /// The three Emit flags record which particle systems are playing, so Play and the burst Emit
    /// run once per marketing period and Stop runs once after it.
    /// </summary>
    bool           EmitLocal = false;
    bool           EmitWorld = false;
    bool           EmitLocal_2 = false;

    /// <summary>
    /// True while the info box is open; UpdateMoney refreshes its numbers only then and
    /// DelayCloseInfoBox loops on it.
    /// </summary>
    bool b_InfoBox = false;

    //UI
    UILabel        m_LabelMoney;
    UILabel        m_LabelInfo;
    UILabel        m_LabelInfoNum;

    UISprite       m_SpritInfoBox;

    UISprite       m_SpriteBack;

    UISprite       m_SpriteCoolTIme;

    UISlider       m_CashBarSlider;

    GameObject     m_autoIcon;

    /// <summary>
    /// Effect holder moved along the bar to the fill point; the bar is treated as 360 units wide.
    /// </summary>
    Transform      m_barEffect;

    ParticleSystem m_localBarEffect;
    ParticleSystem m_worldBarEffect;
    ParticleSystem m_localBarEffect_2;

    /// <summary>
    /// Emission modules cached once in InitEffect; UpdateMoney sets their rates from the bonus
    /// factor during marketing.
    /// </summary>
    ParticleSystem.EmissionModule m_localBarEffectEmissionModule;
    ParticleSystem.EmissionModule m_worldBarEffectEmissionModule;
    ParticleSystem.EmissionModule m_localBarEffectEmissionModule_2;

    String nameCashbarDefault = "02_Section_Button(Char02)";
    String nameCashbarBoost = "02_Section_Button3(Char02)";
    /// <summary>
    /// RGBA in the 0 to 1 range, turned into the sprite color through Unity's implicit Vector4 to
    /// Color conversion.
    /// </summary>
    Vector4 colorCashbarNormal = new Vector4(1.0f, 0.78f, 0.0f, 1.0f);
    Vector4 colorCashbarBad = new Vector4(1.0f, 0.35f, 0.39f, 1.0f);
    Vector4 colorCashbarVeryBad = new Vector4(1.0f, 0.0f, 0.0f, 1.0f);

    //----------------------------------------------------------------------------------------------------------------------------
    //[SalesButton]
    Transform[]    m_BtnShops;

    //[SalesButton]
    readonly int   MAX_INDEX_SHOP = 5;
    /// <summary>
    /// Holds all five buttons by name; null until InitSectionButton, so every method that reads it
    /// needs that call first.
    /// </summary>
    Dictionary<BTN_NAME, SalesButton> m_DicButtons;

    //[Const]
    protected readonly string str_Normal = "Normal";

    protected readonly string str_Bad = "Bad";

    protected readonly string str_VeryBad = "VeryBad";

    protected readonly string str_Slash = " / ";

    protected readonly string str_BtnMoney = "BtnSection/BtnMoney";

    protected readonly string str_N0 = "N0";

    protected readonly string str_X = "X ";

    /// <summary>
    /// NGUI color tag placed before the info numbers.
    /// </summary>
    protected readonly string str_Color = "[323232FF]";

    protected readonly string str_Wn = "\n";

    /// <summary>
    /// Pool keys for the four coin sizes, chosen by the type passed to DesyroyDirGold.
    /// </summary>
    protected readonly string             coin100 = "Coin100";
    protected readonly string             coin1000 = "Coin1000";
    protected readonly string             coin10000 = "Coin10000";
    protected readonly string             coin100000 = "Coin100000";
    
    /// <summary>
    /// Keys of the iTween argument tables built in DesyroyDirGold.
    /// </summary>
    protected readonly string             str_scale = "scale";
    protected readonly string             str_delay = "delay";
    protected readonly string             str_time = "time";
    protected readonly string             str_easetype = "easetype";
    protected readonly string             str_islocal = "islocal";
    protected readonly string             str_ignoretimescale = "ignoretimescale";
    protected readonly string             str_position = "position";

    //[Func]
    //--[RegisterController]---------------------------------------------------------------------------------------------
    public void Init( Transform section, SectionManager sectionManager )
    {
        myTF = section;
        m_SectionManager = sectionManager;

        // Kept at -1 until InitSectionButton, so the UpdateInstantLabel call inside InitMoney runs
        // with -1 as the floor.
        m_IndexFloor     = -1;
        m_SectionMoney   = 0.0;
        
        //[Init]
        InitInfoBox();

        InitEffect();

        InitMoney();        
                        
        InitButtonShop();
    }

    /// <summary>
    /// Caches the info box widgets, makes a click on BtnInfo toggle the box, and starts it closed
    /// by scaling it to zero.
    /// </summary>
    void InitInfoBox()
    {
        btnInfo = myTF.Find("BtnSection/BtnInfo").gameObject;

        infoBoxTF = btnInfo.transform.Find("InfoBox");

        m_SpritInfoBox = infoBoxTF.Find("S_InfoBox").GetComponent<UISprite>();
        
        m_LabelInfo = infoBoxTF.Find("L_Info").GetComponent<UILabel>();

        m_LabelInfoNum = infoBoxTF.Find("L_InfoNum").GetComponent<UILabel>();                       

        //클릭시
        UIEventListener UIEvent;
        UIEvent = btnInfo.AddComponent<UIEventListener>();

        UIEvent.onClick = OnClickInfo;

        OnOffInfoBox(false);
    }

    /// <summary>
    /// Caches the red dot, cooldown box and three particle systems that UpdateMoney drives.
    /// </summary>
    void InitEffect()
    {
        RedDotTF = myTF.Find("BtnSection/BarRedDot");
        CoolTimeBox = myTF.Find("BtnSection/BarCoolTime").gameObject;
        m_SpriteCoolTIme = CoolTimeBox.transform.Find("S_CoolTime").GetComponent<UISprite>();
        m_barEffect = myTF.Find("BtnSection/BarEffect");

        m_localBarEffect = m_barEffect.Find("Effect_Local").GetComponent<ParticleSystem>();
        m_worldBarEffect = m_barEffect.Find("Effect_World").GetComponent<ParticleSystem>();
        m_localBarEffect_2 = m_barEffect.Find("Effect_Local_2").GetComponent<ParticleSystem>();

        // ParticleSystem.emission returns a module struct that edits the live system, so rates set
        // on these cached copies still take effect.
        m_localBarEffectEmissionModule = m_localBarEffect.emission;
        m_worldBarEffectEmissionModule = m_worldBarEffect.emission;
        m_localBarEffectEmissionModule_2 = m_localBarEffect_2.emission;
    }

    /// <summary>
    /// Builds the five slot references. Searches from transform rather than myTF, so it relies on
    /// the slots being children of this component's own object.
    /// </summary>
    void InitButtonShop()
    {
        m_BtnShops   = new Transform[MAX_INDEX_SHOP];

        for (int indexShop = 0; indexShop < m_BtnShops.Length; indexShop++)
        {
            // "00" pads the number to two digits, so slot 0 looks for "Index01/Sprite" and slot 4
            // for "Index05/Sprite".
            m_BtnShops[indexShop] = transform.Find("Index" + (indexShop + 1).ToString("00") + "/Sprite");
        }
    }

    /// <summary>
    /// Creates a fresh dictionary with all five buttons; each constructor adds a new click trigger
    /// to its object.
    /// </summary>
    void InitSalesButton(int indexFloor)
    {
        m_DicButtons = new Dictionary<BTN_NAME, SalesButton>();

        SalesButton btn = new SalesButton(transform, BTN_NAME.SALE_STAFF, "BtnSection/BtnSaleStaff", indexFloor);
        m_DicButtons.Add(BTN_NAME.SALE_STAFF, btn);

        btn = new SalesButton(transform, BTN_NAME.SN_SALE_STAFF, "BtnSection/BtnSNSaleStaff", indexFloor);
        m_DicButtons.Add(BTN_NAME.SN_SALE_STAFF, btn);

        btn = new SalesButton(transform, BTN_NAME.SALE_MANAGER, "BtnSection/BtnSaleManager", indexFloor);
        m_DicButtons.Add(BTN_NAME.SALE_MANAGER, btn);

        btn = new SalesButton(transform, BTN_NAME.SN_SALE_MANAGER, "BtnSection/BtnSNSaleManager", indexFloor);
        m_DicButtons.Add(BTN_NAME.SN_SALE_MANAGER, btn);

        btn = new SalesButton(transform, BTN_NAME.MONEY, "BtnSection/BtnMoney", indexFloor);
        m_DicButtons.Add(BTN_NAME.MONEY, btn);        
    }

    void InitMoney()
    {
        m_autoIcon = myTF.Find("BtnSection/BtnMoney/autoIcon").gameObject;

        m_LabelMoney = myTF.Find("BtnSection/BtnMoney/LabelMoney").GetComponent<UILabel>();
        m_SpriteBack = myTF.Find("BtnSection/BtnMoney/SpriteBack").GetComponent<UISprite>();

        m_CashBarSlider = myTF.Find("BtnSection/BtnMoney/SpriteBack").GetComponent<UISlider>();
        m_CashBarSlider.value = 0f;

        UpdateInstantLabel();
    }    

    //----------------------------------------------------------------------------------------------------------------------------
    public void UpdateSectionButton()
    {
        int countShopOn = 0;

        AllOffSectionButton();

        DataShopInfo[] saveShops = MonoSingleton<WorldManager>.instance.m_Player.GetIndexShop(m_IndexFloor);

        for (int indexShop = 0; indexShop < saveShops.Length; indexShop++)
        {
            // -1 marks an empty slot; any other code counts toward countShopOn.
            if (saveShops[indexShop].section_numcode != -1)
            {
                 OnOffSectionButton(indexShop, true);

                countShopOn++;
            }
            else
            {
                if (indexShop == 0)
                {
                    OnOffSectionButton(indexShop, true);
                }
                else if (indexShop > 0)
                {
                    if (saveShops[indexShop - 1].section_numcode != -1)
                    {
                        OnOffSectionButton(indexShop, true);
                    }
                }
            }            
        }

        // Only a count above zero can unlock SALE_STAFF through the first check in
        // UpdateCheckSalesButton.
        UpdateCheckSalesButton(countShopOn);
    }

    /// <summary>
    /// Turns LOCK buttons into PLUS by player level. Level minus 3 clamped to 0 to 3 is the highest
    /// staff index unlocked: level 5 gives 2, unlocking SALE_STAFF, SN_SALE_STAFF and SALE_MANAGER;
    /// level 3 or lower gives 0. Since the loop starts at index 0, SALE_STAFF is promoted on every
    /// call.
    /// </summary>
    public void UpdateCheckSalesButton( int count = 1)
    {
        int level = MonoSingleton<WorldManager>.instance.m_Player.GetPlayerLevel() - 3;
        level = Mathf.Clamp(level, 0, 3);
        
        if (count > 0 && m_DicButtons[BTN_NAME.SALE_STAFF].GetBtnType() == BTN_TYPE.LOCK)
            UpdateSalesButton(BTN_NAME.SALE_STAFF, BTN_TYPE.PLUS);

        for (int index = 0; index <= level; index++)
        {
            // Only LOCK buttons change, so hired staff stay; UpdateSalesButton calls back here
            // with 0, and the recursion ends because the button is already PLUS by then.
            if (m_DicButtons[(BTN_NAME)index].GetBtnType() == BTN_TYPE.LOCK)
            {
                UpdateSalesButton((BTN_NAME)index, BTN_TYPE.PLUS);
            }           
        }
    }

    //[ONOFF]
    public void OnOffSectionButton(int index , bool b)
    {
       if (index > (m_BtnShops.Length - 1))
		{
			Debug.LogError("OnOffSectionButton Index Over" );
			return;
		}

		m_BtnShops[index].gameObject.SetActive(b);
    }

    /// <summary>
    /// Opens with a 0.2 second iTween scale to one and restarts the three second close timer;
    /// closing scales to zero.
    /// </summary>
    public void OnOffInfoBox( bool b)
    {
            
        b_InfoBox = b;

        if (b == true)
        {
            iTween.ScaleTo(infoBoxTF.gameObject, Vector3.one, 0.2f);
            // String-based StopCoroutine only stops coroutines started by the string overload,
            // which is why both calls use the name.
            StopCoroutine("DelayCloseInfoBox");
            StartCoroutine("DelayCloseInfoBox");
        }
        else
        {
            iTween.ScaleTo(infoBoxTF.gameObject, Vector3.zero, 0.2f);
        }
    }

    //[ALLOFF]
    public void AllOffSectionButton()
    {
        for (int index = 0; index < m_BtnShops.Length; index++)
        {
            OnOffSectionButton(index , false);
        }
    }
    /// <summary>
    /// Second setup step: stores the floor, binds each slot click to OnClickSectionInIdex with
    /// floor and slot index, shows only the first slot, then builds the sales buttons.
    /// </summary>
    public void InitSectionButton(int sectionCount)
    {
        m_IndexFloor = sectionCount;

        //버튼 이벤트
        for (int index = 0; index < MAX_INDEX_SHOP; index++)
        {
            // A new UIEventTrigger is added on each call, so calling this twice leaves two
            // triggers per slot.
            UIEventTrigger uiEvent = myTF.Find("Index" + (index + 1).ToString("00")).gameObject.AddComponent<UIEventTrigger>();
        
            EventDelegate Event = new EventDelegate(this, "OnClickSectionInIdex");
            Event.parameters[0] = new EventDelegate.Parameter(m_IndexFloor);
            Event.parameters[1] = new EventDelegate.Parameter(index);

            uiEvent.onClick.Clear();
            uiEvent.onClick.Add(Event);
        }

        AllOffSectionButton();
        OnOffSectionButton(0, true);

        InitSalesButton(m_IndexFloor);
    }

    /// <summary>
    /// Sets one button's icon and overlays, then reruns the level unlock so passing PLUS with no
    /// staff also clears its staff and hides both overlays.
    /// </summary>
    public void UpdateSalesButton(BTN_NAME name, BTN_TYPE type, DataStaff dataStaff = null)
    {
       if (m_DicButtons.ContainsKey(name))
       {
            SalesButton salesButton = m_DicButtons[name];

            salesButton.SetBtnSprite(type, dataStaff);

            UpdateExpire(name, dataStaff);

            UpdateCheckSalesButton(0);
        }
	}

    public void UpdateExpire(BTN_NAME name, DataStaff dataStaff = null)
    {
        if (m_DicButtons.ContainsKey(name))
        {
            SalesButton salesButton = m_DicButtons[name];

            salesButton.SetExpireSprite(dataStaff);
        }
    }

    public void DirExtendLabel(BTN_NAME name, DataStaff dataStaff = null)
    {
        if (m_DicButtons.ContainsKey(name))
        {
            SalesButton salesButton = m_DicButtons[name];

            salesButton.DirExtendLabel(dataStaff);
        }
    }

    public void DirLifeTimeLabel(BTN_NAME name, DataStaff dataStaff = null)
    {
        if (m_DicButtons.ContainsKey(name))
        {
            SalesButton salesButton = m_DicButtons[name];

            salesButton.DirLifeTimeLabel(dataStaff);
        }
    }

    /// <summary>
    /// Same as UpdateSalesButton without the level unlock afterwards.
    /// </summary>
    public void UpdateBackSalesButton(BTN_NAME name, BTN_TYPE type, DataStaff dataStaff = null)
    {
        if (m_DicButtons.ContainsKey(name))
        {
            SalesButton salesButton = m_DicButtons[name];

            salesButton.SetBtnSprite(type, dataStaff);

            UpdateExpire(name, dataStaff);
        }
    }

    /// <summary>
    /// Picks the button from the employee table's duty for this staff code and marks it EMPLOYEE. A
    /// duty outside the four cases falls back to SALE_STAFF. The GetData result is not checked, so
    /// the staff code must be in the table.
    /// </summary>
    public void UpdateSalesButton(DataStaff dataStaff)
    {
        //알바 , 정직원 , 팀장 , 실장
        EmployeeData empData;
        MonoSingleton<WorldManager>.instance.m_DataManager.m_EmployeeTable.GetData(dataStaff.GetStaffCode(), out empData);

        SalesButton salesButton = m_DicButtons[BTN_NAME.SALE_STAFF];

        switch (empData.employee_duty)
        {
            case EMPLOYEE_TYPE.SALES_STAFF:
                salesButton = m_DicButtons[BTN_NAME.SALE_STAFF];
                break;
            case EMPLOYEE_TYPE.SENIOR_SALES_STAFF:
                salesButton = m_DicButtons[BTN_NAME.SN_SALE_STAFF];
                break;
            case EMPLOYEE_TYPE.SALES_MANAGER:
                salesButton = m_DicButtons[BTN_NAME.SALE_MANAGER];
                break;
            case EMPLOYEE_TYPE.SENIOR_SALES_MANAGER:
                salesButton = m_DicButtons[BTN_NAME.SN_SALE_MANAGER];
                break;
            default:
                break;
        }
               
        salesButton.SetBtnSprite(BTN_TYPE.EMPLOYEE, dataStaff);

        salesButton.SetExpireSprite(dataStaff);

        UpdateCheckSalesButton(0);
    }

    /// <summary>
    /// Writes the money label as section money over the rounded-up floor max, both in N0 format
    /// with culture group separators and no decimals, for example "1,234 / 1,500".
    /// </summary>
    public void UpdateInstantLabel()
    {
        int totalMax = Mathf.CeilToInt((float)MonoSingleton<WorldManager>.instance.m_Player.GetTotalMax(m_IndexFloor));

        StringBuilder sb = new StringBuilder();
        sb.Remove(0, sb.Length);
        sb.Append(m_SectionMoney.ToString(str_N0));
        sb.Append(str_Slash);
        sb.Append(totalMax.ToString(str_N0));

        if (null != m_LabelMoney)
        {
            m_LabelMoney.text = sb.ToString();
        }
    }

    /// <summary>
    /// Runs as long as the object is active: every frame it yields, and once more than checkTime
    /// has passed it recomputes money, drives the bar, dot, cooldown and particles, stores money,
    /// spawns customers and collects automatically. All timing uses realtimeSinceStartup.
    /// </summary>
    IEnumerator UpdateMoney()
    {        
        // string에 append로 계속 쌓지말고 sb.Remove(0, sb.Length)로 초기화 후 사용하는 버릇을 들입시다!!
        // string 병합 대신 string.concat, string builder가 훨씬 속도가 빠름
        StringBuilder sb = new StringBuilder();
        StringBuilder sbBonus = new StringBuilder();

        m_StartCheckTime = Time.realtimeSinceStartup;

        m_StartCashbarTime = m_StartCheckTime;
        m_StartCoolTime = m_StartCheckTime;

        GameObject btnMoney = transform.Find(str_BtnMoney).gameObject;

        float checkTime = Define.CHECK_MONEY_TIME;

        float curTime = Time.realtimeSinceStartup;

        while (true)
        {
            // The tick interval is re-read each frame: twice CHECK_MONEY_TIME normally, five times
            // during marketing.
            if (b_isMarketing == false)
            {
                checkTime = Define.CHECK_MONEY_TIME * 2;
            }
            else
            {
                checkTime = Define.CHECK_MONEY_TIME * 5;
            }

            curTime = Time.realtimeSinceStartup;

            if ((curTime - m_StartCheckTime) > checkTime)
            {
                double totalGainMoney = MonoSingleton<WorldManager>.instance.m_Player.GetTotalGainMoney(m_IndexFloor);
                double totalPpm = MonoSingleton<WorldManager>.instance.m_Player.GetAddTotalStaffPPM(m_IndexFloor);
                double totalMax = MonoSingleton<WorldManager>.instance.m_Player.GetTotalMax(m_IndexFloor);

                // Clamping gain to the range 0 to max keeps the bonus factor below between 1 and
                // 2.
                if (totalGainMoney > totalMax)
                    totalGainMoney = totalMax;
                else if (totalGainMoney < 0)
                    totalGainMoney = 0f;

                // Bonus factor is 1 + (empty share)^2. Example: max 1000, gain 250 -> empty share
                // 0.75, factor 1.5625, shown money 390. A full gauge gives factor 1 and an empty
                // one gives 2 with zero money, so the boost peaks early in the fill.
                double bonusMoney = totalMax - totalGainMoney;
                // With a zero max the gain was clamped to 0, so bonusMoney is already 0; skipping
                // the divide avoids 0 / 0 and the factor becomes 1.
                if (bonusMoney != 0)
                    bonusMoney /= totalMax;
                bonusMoney = bonusMoney * bonusMoney + 1;
                totalGainMoney = bonusMoney * totalGainMoney;

                float time = 0.0f;
                // Seconds to fill the gauge from empty. Example: max 600, ppm 60 -> 600 / (60 *
                // 0.0167), about 599. It stays 0 when max is 0; a zero ppm with a positive max
                // gives infinity.
                if (totalMax > 0f)
                    time = Convert.ToSingle(totalMax / (totalPpm * Define.SEC_GAIN_MONEY));

                // g(1 + (1 - g/M)^2) never exceeds M for g from 0 to M, since g(1 - g/M) is at
                // most M, so the stored money never passes totalMax.
                m_SectionMoney = Math.Floor(totalGainMoney);

                if (b_autoGain && !b_isMarketing)
				{
                    if(b_Restart == true)
					{
                        // Collects once at once when auto-gain is first seen on a tick.
                        OnClickMoney(m_IndexFloor, btnMoney);
                        b_Restart = false;
                    }

                    float pos = 0.0f;
                    // Red dot progress is the auto-gain interval minus the gap from the cooldown
                    // start to the last collect, over the fill time. The (1-pos)^2+1 factor below
                    // pushes small values up to at most double, then it is capped at 1.
                    if (time > 0)
                        pos = (m_AutoGainTime - (m_StartCashbarTime - m_StartCoolTime)) / time;

                    // Example: interval 10, collect 4 seconds after cooldown start, fill time 60
                    // gives pos 6 / 60 = 0.1, factor 0.81 + 1 = 1.81, pos 0.181 and dot x 65.16.
                    float autoGainPlusTime = ((1f - pos) * (1f - pos)) + 1f;
                    pos *= autoGainPlusTime;

                    pos = pos > 1 ? 1 : pos;

                    Vector3 allStartPosition = new Vector3(pos * 360, -223, 0);

                    // The 0.1 second tween restarts only when the target differs from the current
                    // spot, so a still dot is not re-tweened.
                    if (RedDotTF.localPosition != allStartPosition )
                    {
                        var tween = TweenPosition.Begin(RedDotTF.gameObject, 0.1f, Vector3.zero);
                        tween.method = UITweener.Method.EaseOut;
                        tween.from = RedDotTF.localPosition;
                        tween.to = new Vector3(pos * 360, -223, 0);
                        tween.delay = 0;
                        tween.duration = 0.1f;
                        tween.ResetToBeginning();
                    }

                    // Counts down from full: 3 seconds into a 10 second interval gives 0.7.
                    m_SpriteCoolTIme.fillAmount = 1.0f - ((curTime - m_StartCoolTime) / m_AutoGainTime);

                    if (totalMax > 0f)
                    {
                        RedDotTF.gameObject.SetActive(true);
                        CoolTimeBox.SetActive(true);
                    }
                    else
                    {
                        RedDotTF.gameObject.SetActive(false);
                        CoolTimeBox.SetActive(false);
                        // Holding the cooldown start at now stops the interval from running while
                        // the floor has no capacity.
                        m_StartCoolTime = curTime;
                    }
                }
                else if (b_autoGain == false || b_isMarketing == true)
                {
                    RedDotTF.gameObject.SetActive(false);
                    CoolTimeBox.SetActive(false);
                }

                if (b_InfoBox == true)
                {                    
                    // Three lines, in order per-minute gain, max and fill time, with comma
                    // grouping; time is 0 when max is 0.
                    m_LabelInfoNum.text = str_Color + string.Format("{0}{1}{2}{3}{4}", Util.NumToCommaStr(totalPpm), str_Wn, Util.NumToCommaStr(totalMax), str_Wn, Util.GetTimeStringSS(time) );
                }


                sb.Remove(0, sb.Length);
                sb.Append(m_SectionMoney.ToString(str_N0));
                sb.Append(str_Slash);
                sb.Append(totalMax.ToString(str_N0));

                if (null != m_LabelMoney)
                {
                    m_LabelMoney.text = sb.ToString();
                }

                if (null != m_CashBarSlider && totalMax > 0)
                {
                    // Example: boosted money 390 of max 1000 gives 0.39; the bar and effect then
                    // sit at 0.39 × 360 = 140.4.
                    float fillAmout = Convert.ToSingle(totalGainMoney / totalMax);
                    fillAmout = totalGainMoney > 0 ? fillAmout : 0f;

                    if ( b_autoGain || b_isMarketing)
                        fillAmout = totalPpm * Define.SEC_GAIN_MONEY < totalMax ? fillAmout : 1f;
                        
                    m_CashBarSlider.value = fillAmout;

                    if (m_barEffect != null)
                    {
                        m_barEffect.localPosition = new Vector3(fillAmout * 360f, -253f, 0);
                    }                   

                    if (b_isMarketing)
                    {
                        // Holding the cooldown start at now keeps auto collection from firing
                        // during marketing.
                        m_StartCoolTime = curTime;

                        // Rates grow with the empty share: factor 1.5625 gives 122.5 over time for
                        // the local system and 112.5 over distance for the world system; a full
                        // gauge gives 10 and 0.
                        m_localBarEffectEmissionModule.rateOverTime = Convert.ToSingle((bonusMoney - 1) * 200) + 10f;
                        m_worldBarEffectEmissionModule.rateOverDistance = Convert.ToSingle((bonusMoney - 1) * 200);

                        if (EmitLocal == false)
                        {
                            // The Emit calls add one-time bursts of 100 and 50 particles on top of
                            // normal emission when each system starts.
                            m_localBarEffect.Play();
                            m_localBarEffect.Emit(100);
                            EmitLocal = true;
                        }

                        if (EmitWorld == false)
                        {
                            m_worldBarEffect.Play();
                            EmitWorld = true;
                        }

                        if(EmitLocal_2 == false)
                        {
                            m_localBarEffect_2.Play();
                            m_localBarEffect_2.Emit(50);
                            EmitLocal_2 = true;
                        }
                    }
                    else
                    {
                        if (EmitLocal == true)
                        {
                            m_localBarEffect.Stop();
                            EmitLocal = false;
                        }

                        if (EmitWorld == true)
                        {
                            m_worldBarEffect.Stop();
                            EmitWorld = false;
                        }

                        if (EmitLocal_2 == true)
                        {
                            m_localBarEffect_2.Stop();
                            EmitLocal_2 = false;
                        }
                    }
                }
                else
                {
                    // Reached when there is no slider or the max is zero: the bar and effect reset
                    // to the left end and any playing systems stop.
                    m_CashBarSlider.value = 0.0f;

                    m_barEffect.localPosition = new Vector3(0f, -253f, 0f);

                    if (EmitLocal)
                    {
                        m_localBarEffect.Stop();
                        EmitLocal = false;
                    }

                    if (EmitWorld)
                    {
                        m_worldBarEffect.Stop();
                        EmitWorld = false;
                    }

                    if(EmitLocal_2)
                    {
                        m_localBarEffect_2.Stop();
                        EmitLocal_2 = false;
                    }
                }

                // Stores the floored boosted money, so the player record holds what the label
                // shows.
                MonoSingleton<WorldManager>.instance.m_Player.SetMoney(m_IndexFloor, m_SectionMoney);

                if (MonoSingleton<WorldManager>.instance.m_Player.GetPeople(m_IndexFloor) > 0
                    && Time.realtimeSinceStartup - m_StartPeopleTime > Define.CHECK_PEOPLE_TIME)
                {
                    // The timer resets only when GoPeople reports success, so a refused spawn is
                    // tried again next tick.
                    if (MonoSingleton<PeopleManager>.instance.GoPeople(m_IndexFloor) == true)
                    {
                        m_StartPeopleTime = Time.realtimeSinceStartup;
                    }
                }

                MonoSingleton<PeopleManager>.instance.GoPeople(true);
                MonoSingleton<PeopleManager>.instance.GoDog(true);

                //마케팅 , 광고보고 게이지 바 꽉찼을때 자동수거
                if (m_SectionMoney >= (int)totalMax && b_isMarketing)
                {
                    OnClickMoney(m_IndexFloor, btnMoney);
                }

                //알바생 자동수거                
                if (m_SectionMoney >= 1 && b_autoGain && !b_isMarketing && (curTime - m_StartCoolTime) >= m_AutoGainTime && m_AutoGainTime > 0)
                {                    
                    OnClickMoney( m_IndexFloor, btnMoney );
                    m_StartCoolTime = curTime;
                }                

                // Updated only when a tick ran, so the next tick waits a full interval from now.
                m_StartCheckTime = curTime;                
            }

            yield return null;
        }
    }

    /// <summary>
    /// Syncs bar look and flags from the player: sprite by marketing, color by the satisfaction
    /// grade, marketing forcing white, and auto-gain state and interval from the staff value. It is
    /// separate from UpdateMoney, so changes show only after it is called.
    /// </summary>
    public void UpdateCashBar()
    {       
        Game curScene = (Game)MonoSingleton<WorldManager>.instance.GetCurScene();

        bool marketing = MonoSingleton<WorldManager>.instance.m_Player.GetMarketing(m_IndexFloor) ? true : false;
        float boostTime = MonoSingleton<WorldManager>.instance.m_Player.GetAutoGainStaff(m_IndexFloor);

        m_SpriteBack.spriteName = marketing ? nameCashbarBoost: nameCashbarDefault;

        string gageGrade = curScene.GetGuiManagerGame().m_GuiGameTop.GetCsiGrageSpriteName();

        if (gageGrade == str_Normal)
        {
            m_SpriteBack.color = colorCashbarNormal;
        }
        else if (gageGrade == str_Bad)
		{
            m_SpriteBack.color = colorCashbarBad;

        }
        else if (gageGrade == str_VeryBad)
		{
            m_SpriteBack.color = colorCashbarVeryBad;
        }
		else
		{
            m_SpriteBack.color = Vector4.one;
        }

        // Both marketing branches set white, so marketing always overrides the grade color; the
        // first branch also raises the flag.
        if (marketing && !b_isMarketing)
        {
            b_isMarketing = true;
            m_SpriteBack.color = Vector4.one;
        }
        else if (marketing)
        {
            m_SpriteBack.color = Vector4.one;
        }
        else if (!marketing)
        {
            b_isMarketing = false;
        }

        if (boostTime > 0)
        {
            // The cooldown start resets only when auto-gain turns on, so repeat calls while it
            // runs do not restart the interval.
            if(b_autoGain == false)
            { 
                m_StartCoolTime = Time.realtimeSinceStartup;
            }

            b_autoGain = true;
            m_AutoGainTime = boostTime;
        }
        else
        {
            b_autoGain = false;
        }

        if (b_autoGain == true && b_isMarketing == false)
            m_autoIcon.SetActive(true);
        else
            m_autoIcon.SetActive(false);
    }

    /// <summary>
    /// Closes the box after three realtime seconds and then ends, since closing clears b_InfoBox; a
    /// manual close also ends it on the next frame.
    /// </summary>
    IEnumerator DelayCloseInfoBox()
    {
        float StartTime = Time.realtimeSinceStartup;

        while (b_InfoBox)
        {
            if( (Time.realtimeSinceStartup - StartTime) > 3.0f)
            {
                OnOffInfoBox(false);
            }

            yield return null;
        }
    }
        
    /// <summary>
    /// Collects like OnClickMoney but takes the coin origin from the money button and does nothing
    /// when that object is missing. Money is credited first, coins are animated with the
    /// pre-release amount, and then the section is zeroed and relabelled.
    /// </summary>
    public void UpgradeGainGold(int indexFloor)
    {        
        //돈이 있을때만
        if (m_SectionMoney > 0 && m_DicButtons[BTN_NAME.MONEY].GetPathGold() != null)
        {
            //코인 수집 소리
            MonoSingleton<SoundManager>.instance.Play(CLIP_NAME.CASH_0 + clipNum);

            clipNum++;
            if (clipNum > 5)
            {
                clipNum = 0;
            }

            //GetMoney
            MonoSingleton<WorldManager>.instance.m_Player.SetCurrentTimeShop(indexFloor);
            MonoSingleton<WorldManager>.instance.m_Player.SetTotalMoney(m_SectionMoney , true , true);

			{
                // Capping at int.MaxValue keeps the int casts below in range.
                double remainMoney = Math.Min(m_SectionMoney, int.MaxValue);

                // The cast binds before the division, so the whole amount is split into tiers;
                // each tier count is then shrunk by 3.34 and rounded up. Example 345,600: raw
                // counts 3, 4, 5, 6 become 1, 2, 2, 2 coins.
                int cnt100000 = (int)remainMoney / 100000;
                remainMoney -= (100000 * cnt100000);
                cnt100000 = Mathf.CeilToInt(cnt100000 / 3.34f) ;

                int cnt10000 = (int)remainMoney / 10000;
                remainMoney -= (10000 * cnt10000);
                cnt10000 = Mathf.CeilToInt(cnt10000 / 3.34f);
                 
                int cnt1000 = (int)remainMoney / 1000;
                remainMoney -= (1000 * cnt1000);
                cnt1000 = Mathf.CeilToInt(cnt1000 / 3.34f);

                int cnt100 = (int)remainMoney / 100;
                remainMoney -= (100 * cnt100);
                // Fewer than 100 left still gives one small coin, so every collection animates at
                // least one.
                cnt100 = cnt100 >= 1 ? Mathf.CeilToInt(cnt100 / 3.34f) : 1;

                // Auto collections use a short fixed set: one small coin, plus one per tier the
                // money passes; above 100,000 the 1000 coin is dropped. Example 50,000 gives the
                // 100, 1000 and 10000 coins.
                if(b_autoGain == true)
				{
                    cnt100000 = 0;
                    cnt10000 = 0;
                    cnt1000 = 0;
                    cnt100 = 1;
                    
					if (m_SectionMoney > 1000)
					{
                        cnt1000 = 1;
                    }

					if (m_SectionMoney > 10000)
					{
                        cnt10000 = 1;
                    }
                    
                    

                    if (m_SectionMoney > 100000)
					{
                        cnt100000 = 1;
                        cnt1000 = 0;
                    }
				}

                // Integer here but float in OnClickMoney; coinCount is at least 1 because cnt100
                // is never 0, so the step division is defined.
                int coinCount = (cnt100000 + cnt10000 + cnt1000 + cnt100);

                float minTime = 0.8f;
                // Coins are spaced over at most 0.6 seconds after a 0.8 second base. Seven coins
                // give 0.7, capped to 0.6, so delays climb by about 0.086 from about 0.886 to 1.4.
                float maxTime = 0.1f * coinCount;
                float curTime = minTime;

                if (maxTime > 0.6f)
                    maxTime = 0.6f;

                // Big coins launch first, so they get the shortest flight times.
                for (int count = 0; count < cnt100000; count++)
                {
                    curTime += (maxTime / coinCount);
                    StartCoroutine(DesyroyDirGold(m_DicButtons[BTN_NAME.MONEY].GetPathGold(), (int)m_SectionMoney, curTime , 3));
                }

                for (int count = 0; count < cnt10000; count++)
                {
                    curTime += (maxTime / coinCount);
                    StartCoroutine(DesyroyDirGold(m_DicButtons[BTN_NAME.MONEY].GetPathGold(), (int)m_SectionMoney, curTime , 2) );
                }

                for (int count = 0; count < cnt1000; count++)
                {
                    curTime += (maxTime / coinCount);
                    StartCoroutine(DesyroyDirGold(m_DicButtons[BTN_NAME.MONEY].GetPathGold(), (int)m_SectionMoney, curTime , 1) );
                }

                for (int count = 0; count < cnt100; count++)
                {
                    curTime += (maxTime / coinCount);
                    StartCoroutine(DesyroyDirGold(m_DicButtons[BTN_NAME.MONEY].GetPathGold(), (int)m_SectionMoney, curTime , 0) );
                }
            }

            // Runs after the coroutines start so they receive the amount before it is zeroed.
            ReleaseMoney();
            UpdateInstantLabel();
        }
    }   

    //----------------------------------------------------------------------------------------------------------------------------
    public void OnClickSectionInIdex( int indexFloor , int indexShop )
    {
        // Hidden slots ignore the click; the tutorial check below runs either way.
        if (m_BtnShops[indexShop].gameObject.activeSelf)
            m_SectionManager.OpenGuiPopupSection(indexFloor , indexShop);

        if ( Define.IS_TUT && MonoSingleton<WorldManager>.instance.GetTutSeq() == 5 )
        {
            MonoSingleton<TutWindowManager>.instance.TutSection();
        }
    }

    /// <summary>
    /// PLUS opens the sales popup for that slot, EMPLOYEE opens the description of the bound staff,
    /// and LOCK does nothing.
    /// </summary>
    public void OnClickSales(int indexFloor , int saleIndex)
    {                
        if (m_DicButtons[(BTN_NAME)saleIndex].GetBtnType() == BTN_TYPE.PLUS)
        { 
            m_SectionManager.OpenGuiPopupSales(indexFloor , saleIndex);            
        }
        else if (m_DicButtons[(BTN_NAME)saleIndex].GetBtnType() == BTN_TYPE.EMPLOYEE)
        {            
            GuiPopupStaff popupStaff = m_SectionManager.m_Game.GetGuiManagerGame().m_GuiGameBottom.GetGuiPopupStaff();
            popupStaff.OpenGuiPopupStaffDesc(m_DicButtons[(BTN_NAME)saleIndex].GetDataStaff());            
        }       
    }

    /// <summary>
    /// Collects the section money: cycles the collect sound, marks the shop time, adds the money to
    /// the player total, launches coin animations from moneyObj, then zeroes and relabels. With no
    /// money it does nothing.
    /// </summary>
    public void OnClickMoney(int indexFloor , GameObject moneyObj)
    {
        //돈이 있을때만
        if ( m_SectionMoney > 0 )
        {
            //코인 수집 소리
            MonoSingleton<SoundManager>.instance.Play(CLIP_NAME.CASH_0 + clipNum);

            clipNum++;
            if (clipNum > 5)
            {
                clipNum = 0;
            }

            //GetMoney
            MonoSingleton<WorldManager>.instance.m_Player.SetCurrentTimeShop(indexFloor);
            MonoSingleton<WorldManager>.instance.m_Player.SetTotalMoney(m_SectionMoney , true , true);
            
            {
                double remainMoney = Math.Min(m_SectionMoney, int.MaxValue);

                int cnt100000 = (int)remainMoney / 100000;
                remainMoney -= (100000 * cnt100000);
                cnt100000 = Mathf.CeilToInt(cnt100000 / 3.34f);

                int cnt10000 = (int)remainMoney / 10000;
                remainMoney -= (10000 * cnt10000);
                cnt10000 = Mathf.CeilToInt(cnt10000 / 3.34f);

                int cnt1000 = (int)remainMoney / 1000;
                remainMoney -= (1000 * cnt1000);
                cnt1000 = Mathf.CeilToInt(cnt1000 / 3.34f);

                int cnt100 = (int)remainMoney / 100;
                remainMoney -= (100 * cnt100);
                cnt100 = cnt100 >= 1 ? Mathf.CeilToInt(cnt100 / 3.34f) : 1;

                if (b_autoGain == true)
                {
                    cnt100000 = 0;
                    cnt10000 = 0;
                    cnt1000 = 0;
                    cnt100 = 1;

                    if (m_SectionMoney > 1000)
                    {
                        cnt1000 = 1;
                    }

                    if (m_SectionMoney > 10000)
                    {
                        cnt10000 = 1;
                    }

                    if (m_SectionMoney > 100000)
                    {
                        cnt100000 = 1;
                        cnt1000 = 0;
                    }
                }

                // Float here, so the step division below is float division; the coin split matches
                // UpgradeGainGold line for line.
                float coinCount = (cnt100000 + cnt10000 + cnt1000 + cnt100);

                float minTime = 0.8f;
                float maxTime = 0.1f * coinCount;
                float curTime = minTime;

                if (maxTime > 0.6f)
                    maxTime = 0.6f;

                for (int count = 0; count < cnt100000; count++)
                {
                    curTime += (maxTime / coinCount);
                    StartCoroutine(DesyroyDirGold(moneyObj, (int)m_SectionMoney, curTime , 3) );
                }

                for (int count = 0; count < cnt10000; count++)
                {
                    curTime += (maxTime / coinCount);
                    StartCoroutine(DesyroyDirGold(moneyObj, (int)m_SectionMoney, curTime , 2) );
                }

                for (int count = 0; count < cnt1000; count++)
                {
                    curTime += (maxTime / coinCount);
                    StartCoroutine(DesyroyDirGold(moneyObj, (int)m_SectionMoney, curTime , 1) );
                }

                for (int count = 0; count < cnt100; count++)
                {
                    curTime += (maxTime / coinCount);
                    StartCoroutine(DesyroyDirGold(moneyObj, (int)m_SectionMoney, curTime , 0) );
                }
            }
            
            ReleaseMoney();
            UpdateInstantLabel();
        }
    }

    public void OnClickInfo(GameObject obj)
    {        
        OnOffInfoBox(!b_InfoBox);
    }

    /// <summary>
    /// Stop before start keeps a single UpdateMoney loop running even if this is called repeatedly.
    /// </summary>
    public void EnableCoroutine()
    {
        StopCoroutine("UpdateMoney");
        StartCoroutine("UpdateMoney");
    }

    /// <summary>
    /// The loop must be started again through EnableCoroutine after the object is re-enabled.
    /// </summary>
    void OnDisable()
    {
        StopCoroutine("UpdateMoney");
    }

    /// <summary>
    /// Scans the four staff buttons and resets the first one bound to this staff code to PLUS,
    /// rerunning the level unlock. Returns false when no button holds that code.
    /// </summary>
    public bool RemoveSalesButton(DataStaff dataStaff)
    {
        for (int index = 0; index < 4; index++)
        {
            if (m_DicButtons[(BTN_NAME)index].GetDataStaff() == null)
                continue;

            if (m_DicButtons[(BTN_NAME)index].GetDataStaff().GetStaffCode() == dataStaff.GetStaffCode())
            {
                UpdateSalesButton((BTN_NAME)index, BTN_TYPE.PLUS);
                return true;
            }
        }

        return false;        
    }

    /// <summary>
    /// Finds the button by staff code and refreshes only its expire and infinity marks.
    /// </summary>
    public bool ExpireSales(DataStaff dataStaff)
    {
        for (int index = 0; index < 4; index++)
        {
            if (m_DicButtons[(BTN_NAME)index].GetDataStaff() == null)
                continue;

            if (m_DicButtons[(BTN_NAME)index].GetDataStaff().GetStaffCode() == dataStaff.GetStaffCode())
            {
                UpdateExpire((BTN_NAME)index, dataStaff);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Matches by staff code and plays the extend label on that button.
    /// </summary>
    public bool DirExtendLabel(DataStaff dataStaff)
    {
        for (int index = 0; index < 4; index++)
        {
            if (m_DicButtons[(BTN_NAME)index].GetDataStaff() == null)
                continue;

            if (m_DicButtons[(BTN_NAME)index].GetDataStaff().GetStaffCode() == dataStaff.GetStaffCode())
            {
                DirExtendLabel((BTN_NAME)index, dataStaff);
                return true;
            }
        }

        return false;
    }

    public bool DirLifeTimeLabel(DataStaff dataStaff)
    {
        for (int index = 0; index < 4; index++)
        {
            if (m_DicButtons[(BTN_NAME)index].GetDataStaff() == null)
                continue;

            if (m_DicButtons[(BTN_NAME)index].GetDataStaff().GetStaffCode() == dataStaff.GetStaffCode())
            {
                DirLifeTimeLabel((BTN_NAME)index, dataStaff);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Also requires equal GetTime, so a button only resets when both code and time match; it skips
    /// the level unlock.
    /// </summary>
    public bool RemoveBackSalesButton(DataStaff dataStaff)
    {
        for (int index = 0; index < 4; index++)
        {
            if (m_DicButtons[(BTN_NAME)index].GetDataStaff() == null)
                continue;

            if (m_DicButtons[(BTN_NAME)index].GetDataStaff().GetStaffCode() == dataStaff.GetStaffCode() &&
                m_DicButtons[(BTN_NAME)index].GetDataStaff().GetTime() == dataStaff.GetTime() )
            {
                UpdateBackSalesButton((BTN_NAME)index, BTN_TYPE.PLUS);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Maps a game-world point to the UI: game camera world to viewport, then UI camera viewport to
    /// world, with z set to 0 so the point lies on the UI plane.
    /// </summary>
    public Vector3 WoroldToGui(Vector3 target)
	{
        Vector3 viewportPoint = m_SectionManager.m_Game.GetCameraManager().GetCamera(CAMERATYPE.TYPE_GAME).WorldToViewportPoint(target);

        Vector3 screenPoint = m_SectionManager.m_Game.GetCameraManager().GetUICamera().ViewportToWorldPoint(viewportPoint);
        screenPoint.z = 0;

        return screenPoint;
    }

    /// <summary>
    /// Animates one pooled coin from the money button to the top money display and returns it to
    /// the pool. Example with dirtime 1: pop and hop for 0.3 seconds, fly until 1.0, click effect
    /// at 1.04, back in the pool at 1.24. Types 0 to 3 pick larger coins; others fall back to type
    /// 0.
    /// </summary>
    IEnumerator DesyroyDirGold( GameObject moneyObj, int money , float dirtime , int type )
    {
        // While time is frozen the coin is skipped, since the WaitForSeconds calls below use
        // scaled time.
        if (Time.timeScale == 0f)
            yield break;

        float dirTime = dirtime;

        Transform temp;
        float scale;

        //Type
        switch (type)
        {
            case 0:
                temp = MonoSingleton<ObjectPool>.instance.PopFromPool(coin100).transform;
                scale = 1f;
                break;
            case 1:
                temp = MonoSingleton<ObjectPool>.instance.PopFromPool(coin1000).transform;
                scale = 1.2f;
                break;
            case 2:
                temp = MonoSingleton<ObjectPool>.instance.PopFromPool(coin10000).transform;
                scale = 1.4f;
                break;
            case 3:
                temp = MonoSingleton<ObjectPool>.instance.PopFromPool(coin100000).transform;
                scale = 1.6f;
                break;
            default:
                temp = MonoSingleton<ObjectPool>.instance.PopFromPool(coin100).transform;
                scale = 1f;
                break;
        }
        
        // Parenting under the UI root lets the local-space tweens below move inside UI
        // coordinates.
        temp.parent = m_SectionManager.m_Game.GetGuiManagerGame().GetGuiManager_UITF();

        temp.localPosition = WoroldToGui(moneyObj.transform.position);
        // This world-space assignment replaces the local one above, and the coin then gets a
        // random 0.1 to 0.5 horizontal nudge.
        temp.position = WoroldToGui(moneyObj.transform.position);

        temp.position = temp.position + new Vector3(UnityEngine.Random.Range(0.1f, 0.5f), 0f ,0f);

        temp.localScale = Vector3.one;
        temp.gameObject.SetActive(true);

        Hashtable hash = new Hashtable();
        hash.Add(str_scale, Vector3.one * scale);
        hash.Add(str_time, (dirTime * 0.3f));
        hash.Add(str_easetype, iTween.EaseType.easeOutBack);
        hash.Add(str_islocal, true);
        
        iTween.ScaleTo(temp.gameObject, hash);

        //위로 튕겨
        hash = new Hashtable();

        Vector3 upPos = temp.localPosition;

        // The hop rises a random 70 to 110 local units above the start.
        upPos.y += UnityEngine.Random.Range(70, 110);

        hash.Add(str_position, upPos);
        hash.Add(str_time, (dirTime * 0.3f));
        hash.Add(str_easetype, iTween.EaseType.easeInOutCubic);
        hash.Add(str_islocal, true);

        iTween.MoveTo(temp.gameObject, hash);

        //-------
        hash = new Hashtable();
        hash.Add(str_scale, Vector3.one);
        // Scale-back and fly-off both wait for the hop's 30 percent, then use the other 70
        // percent, so together they fill dirTime.
        hash.Add(str_delay, (dirTime * 0.3f) );
        hash.Add(str_time, (dirTime * 0.7f));
        hash.Add(str_easetype, iTween.EaseType.easeInCubic);
        hash.Add(str_islocal, true);

        iTween.ScaleTo(temp.gameObject, hash);

        //슝 하고 날아감
        hash = new Hashtable();
        hash.Add(str_position, m_SectionManager.m_Game.GetGuiManagerGame().GetTopMoneyPos() );
        hash.Add(str_delay, (dirTime * 0.3f));
        hash.Add(str_time, (dirTime * 0.7f) );
        hash.Add(str_easetype, iTween.EaseType.easeInCubic);
        hash.Add(str_islocal, true);

        iTween.MoveTo(temp.gameObject, hash);

        // Waits slightly past the flight before the click effect so the coin has arrived.
        yield return new WaitForSeconds(dirTime + 0.04f);

        Util.DirOnClickUI(temp.gameObject, 0.3f);

        yield return new WaitForSeconds((dirTime * 0.2f));

        //멤버 초기화
        MonoSingleton<ObjectPool>.instance.PushToPool(temp.name, temp.gameObject);
        temp = null;        
    }

    /// <summary>
    /// Zeroes the section, marks the collect time for the red dot formula, and stores zero for the
    /// floor in the player record.
    /// </summary>
    public void ReleaseMoney()
    {
        //GetMoney
        m_SectionMoney = 0;

        m_StartCashbarTime = Time.realtimeSinceStartup;

        MonoSingleton<WorldManager>.instance.m_Player.SetMoney(m_IndexFloor, m_SectionMoney);
    }
}
