/*
 * Drives the top strip of the game screen. It finds the money, gold, SP, satisfaction, option, tip
 * box and boost widgets, wires their clicks, and keeps their labels current from the player and
 * system table singletons. Init must run first: it builds the nested TopStoreUI, which holds the
 * label, sprite and tween lookups that most setters write through. Enabling the component starts
 * timed coroutines that decay and grade satisfaction and raise the customer and event counters,
 * which other code reads through the getters and QSC properties. Tutorial checks in SetMoney,
 * SetSP and the tip box click show guide arrows and advance the tutorial step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 게임 화면 UI중 Top Anchor 에 있는 UI들을 관리한다.
/// </summary>
public class GuiGameTop : MonoBehaviour
{
    //아이폰X 뒤로가기버튼 이동 거리
    private const int ADD_IPHONEX_POS = -60;

    /// <summary>
    /// Cached transform of this object. Every hierarchy path below is searched from it, so Init
    /// must assign it before the other setup calls.
    /// </summary>
    private Transform myTF;
    private GuiManager_Game m_GuiManager_Game;
    private TopStoreUI m_TopStoreUI;
    /// <summary>
    /// The current scene is cast to Game. Game code reaches it only to refresh the cash bar when
    /// the satisfaction grade changes.
    /// </summary>
    private Game m_game;

    /// <summary>
    /// Option popup built from a prefab in InitPopupOption and opened by OnClickOption.
    /// </summary>
    private GuiPopupOption m_GuiPopupOption;

    //TopAnchor 에서 컨트롤 할 구조체 변수
    private Transform moneyTF;
    private Transform goldTF;
    private Transform spTF;
    private Transform optionTF;
    private Transform satisfactionTF;
    private Transform cashArrowTF;
    private Transform addArrowTF;
    private Transform ExpansionArrowTF;
    private Transform tipBoxTF;
    private Transform tipBoxArrowTF;
    private Transform btnBoost;

    /// <summary>
    /// Raw satisfaction value. It is clamped to the table's min and max in SetCsiNum, floored at
    /// the min when it decays, and saved to prefs on each change.
    /// </summary>
    private int m_CsiNum;   //만족도 계산 수치
    private CSI_GRADE m_Csi_Grade;  //만족도 수치에 따른 등급
    /// <summary>
    /// Grade seen on the previous CheckCsiGrade pass. When it differs from m_Csi_Grade, the cash
    /// bar is refreshed once.
    /// </summary>
    private CSI_GRADE cur_Csi_Grade;

    /// <summary>
    /// Counter raised by CheckUscNum up to Define.TRANS_PEOPLE_MAX. SetDecreaseUscNum lowers it.
    /// </summary>
    private int m_UscNum;   //증가된 손님수

    private int m_QscCash;  //캐시 이벤트에 따른 손님수
    private int m_QscGold;  //골드 이벤트에 따른 손님수
    private int m_QscCsi;   //만족도 이벤트에 따른 손님수
    private int m_QscDog;   //강아지 이벤트 수
    private int m_QscBoost; //부스트 이벤트 수

    /// <summary>
    /// Time.time of the last bonus reset. CheckQscBonus measures the bonus delay from it.
    /// </summary>
    private float m_BonusTime;  //보너스 체크 시간
    private bool m_activeDog;   //강아지 이벤트 활성화 체크
    private bool m_activeBoost; //부스트 이벤트 활성화 체크

    /// <summary>
    /// Public, so it can be set on the component. When true, InitUI checks the screen ratio once
    /// and then clears the flag.
    /// </summary>
    public bool ratioChk;
    public bool isIphoneX;

    /// <summary>
    /// Both ad components are looked up on the same "AdsManager" object in Init.
    /// </summary>
    private UnityAdsManager m_UnityAdsManager;
    private IronSourceManager m_IronSourceManager;

    // 화면안에 만들어진 게임 UI 컨트롤 및 초기화
    public void Init(GuiManager_Game guiGame)
    {
        // Init order matters. The lookups in InitUI must exist before InitButtonEvent attaches
        // listeners to btnBoost and tipBoxTF. TopStoreUI must exist before InitLoadCsiNum and the
        // Set calls, which write through it.
        myTF = GetComponent<Transform>();

        m_GuiManager_Game = guiGame;
        m_game = (Game)MonoSingleton<WorldManager>.instance.GetCurScene();

        // GameObject.Find returns null when no object has this name, and calling GetComponent on
        // that null would throw.
        m_UnityAdsManager = GameObject.Find("AdsManager").GetComponent<UnityAdsManager>();
        m_IronSourceManager = GameObject.Find("AdsManager").GetComponent<IronSourceManager>();

        InitUI();
        InitPopupOption();
        InitButtonEvent();

        // Built after InitUI, so the positions it stores already include any tall-screen shift.
        m_TopStoreUI = new TopStoreUI(myTF);

        // InitLoadCsiNum can call SetCsiNum, which shows the floating +CSI label through
        // m_TopStoreUI, so this call must come after that object is built.
        InitLoadCsiNum();

        SetGold();
        SetMoney();
        SetSP();
    }

    private void InitPopupOption()
    {
        // Resources.Load returns null if the prefab path is missing, and Instantiate then fails.
        // This popup exists once per Init.
        GameObject objOption = Instantiate(Resources.Load("[Prefabs]/[Gui]/UIPopup_S10_Option") as GameObject);
        // Setting parent this way keeps the world transform, which changes the local scale. The
        // next line resets the scale to one.
        objOption.transform.parent = m_GuiManager_Game.transform;
        objOption.transform.localScale = Vector3.one;
        m_GuiPopupOption = objOption.AddComponent<GuiPopupOption>();
        m_GuiPopupOption.Init(m_GuiManager_Game);
    }

    //UI 참조
    private void InitUI()
    {
        //기획자, 디자이너가 원하는 UI가 아니면 찾아서 밑에 추가 해주어야함.
        //UI(레이아웃) 수정시 이런 루틴 방식을 없애고 더욱 손쉽게 유연하게 하기 위해 쓰이는 함수.
        moneyTF = myTF.Find("S_01_UIPanel/Anchor_Top/Money");
        goldTF = myTF.Find("S_01_UIPanel/Anchor_Top/Gold");
        spTF = myTF.Find("S_01_UIPanel/Anchor_Top/SP");
        optionTF = myTF.Find("S_01_UIPanel/Anchor_Top/Option");
        satisfactionTF = myTF.Find("S_01_UIPanel/Anchor_Top/Satisfaction");
        cashArrowTF = myTF.Find("S_01_UIPanel/Anchor_Top/TutSeq7");
        addArrowTF = myTF.Find("S_01_UIPanel/Anchor_Top/TutSeq8");
        ExpansionArrowTF = myTF.Find("S_01_UIPanel/Anchor_Top/TutSeq10");
        tipBoxTF = myTF.Find("S_01_UIPanel/Anchor_Top/TipBox");
        tipBoxArrowTF = myTF.Find("S_01_UIPanel/Anchor_Top/TutSeq9");
        btnBoost = myTF.Find("S_01_UIPanel/Anchor_Top/Boost");

        // NGUI screen size in pixels, used for the width/height ratio.
        Vector2 size = NGUITools.screenSize;

        if(ratioChk)
        {
            ratioChk = false;
            // The ratio is width divided by height. For example, a 1125 by 2436 screen gives about
            // 0.46, which is below 0.5, so the device counts as tall.
            float rationScaleFactor = size.x / size.y;
            if (rationScaleFactor < 0.5f)
            {
                // Because ratioChk is cleared first, the ratio is tested at most once per
                // instance. isIphoneX stays set for later InitUI calls.
                isIphoneX = true;
            }
        }

        if (isIphoneX)
        {
            // Eight widgets move down by 60 local units. The cash, add and expansion tutorial
            // arrows are not moved.
            moneyTF.localPosition = new Vector3(moneyTF.localPosition.x, moneyTF.localPosition.y + ADD_IPHONEX_POS, moneyTF.localPosition.z);
            goldTF.localPosition = new Vector3(goldTF.localPosition.x, goldTF.localPosition.y + ADD_IPHONEX_POS, goldTF.localPosition.z);
            spTF.localPosition = new Vector3(spTF.localPosition.x, spTF.localPosition.y + ADD_IPHONEX_POS, spTF.localPosition.z);
            optionTF.localPosition = new Vector3(optionTF.localPosition.x, optionTF.localPosition.y + ADD_IPHONEX_POS, optionTF.localPosition.z);
            satisfactionTF.localPosition = new Vector3(satisfactionTF.localPosition.x, satisfactionTF.localPosition.y + ADD_IPHONEX_POS, satisfactionTF.localPosition.z);
            tipBoxTF.localPosition = new Vector3(tipBoxTF.localPosition.x, tipBoxTF.localPosition.y + ADD_IPHONEX_POS, tipBoxTF.localPosition.z);
            tipBoxArrowTF.localPosition = new Vector3(tipBoxArrowTF.localPosition.x, tipBoxArrowTF.localPosition.y + ADD_IPHONEX_POS, tipBoxArrowTF.localPosition.z);
            btnBoost.localPosition = new Vector3(btnBoost.localPosition.x, btnBoost.localPosition.y + ADD_IPHONEX_POS, btnBoost.localPosition.z);

            // On tall screens the status bar is shown with style 2 after the widgets are moved.
            StatusBarManager.BarStyle(2);
            StatusBarManager.Show(true);
        }
    }

    private void InitButtonEvent()
    {
        // NGUI click listeners are added as new components on each call. The gold handler is on
        // the plus sprite under Gold, not on the Gold root.
        myTF.Find("S_01_UIPanel/Anchor_Top/Gold/SpriteBtnPlus").gameObject.AddComponent<UIEventListener>().onClick = OnClickGold;
        myTF.Find("S_01_UIPanel/Anchor_Top/Satisfaction").gameObject.AddComponent<UIEventListener>().onClick = OnClickSatisfaction;
        myTF.Find("S_01_UIPanel/Anchor_Top/Option").gameObject.AddComponent<UIEventListener>().onClick = OnClickOption;
        btnBoost.gameObject.AddComponent<UIEventListener>().onClick = OnClickBonusBoost;
        tipBoxTF.gameObject.AddComponent<UIEventListener>().onClick = OnClickTipBox;
    }

    /// <summary>
    /// Sets the starting satisfaction value and grade. A saved value is graded against the table
    /// thresholds. With no saved key, the table default is added through SetCsiNum.
    /// </summary>
    private void InitLoadCsiNum()
    {
        // This key is checked in PlayerPrefs directly, although the value itself is read through
        // PrefManager.
        if (PlayerPrefs.HasKey("csi/csidata"))
        {
            // Grade thresholds from the system table, highest bound first. Index 0 is not read
            // here.
            List<int> listCsiRage = new List<int>();
            MonoSingleton<WorldManager>.instance.m_DataManager.m_SystemTable.GetCsiGrade(ref listCsiRage);

            m_CsiNum = MonoSingleton<PrefData.PrefManager>.instance.LoadPrefCsiData();

            // This startup grading uses 0 and indexes 3, 2 and 1. For example, with table values
            // 80, 60, 40 at indexes 1 to 3, a saved value of 70 is above 60 and not above 80, so
            // it is A. A value of 30 is C. CheckCsiGrade regrades later with its own cut points.
            if (m_CsiNum <= 0)
            {
                m_Csi_Grade = CSI_GRADE.F_GRADE;
            }
            else if (m_CsiNum > 0 && m_CsiNum <= listCsiRage[3])
            {
                m_Csi_Grade = CSI_GRADE.C_GRADE;
            }
            else if (m_CsiNum > listCsiRage[3] && m_CsiNum <= listCsiRage[2])
            {
                m_Csi_Grade = CSI_GRADE.B_GRADE;
            }
            else if (m_CsiNum > listCsiRage[2] && m_CsiNum <= listCsiRage[1])
            {
                m_Csi_Grade = CSI_GRADE.A_GRADE;
            }
            else if (m_CsiNum > listCsiRage[1])
            {
                m_Csi_Grade = CSI_GRADE.S_GRADE;
            }
        }
        else
        {
            //DB로 부터 Csi Num을 로드해옴.
            SetCsiNum(MonoSingleton<WorldManager>.instance.m_DataManager.m_SystemTable.GetDefCsi());

            Debug.Log("Csi Num Up == " + GetCsiNum());
        }

        // On the no-save path m_Csi_Grade was never assigned, so both fields hold the enum default
        // S_GRADE until the first CheckCsiGrade pass.
        cur_Csi_Grade = m_Csi_Grade;
    }

    /// <summary>
    /// The money position is local and captured when TopStoreUI was built.
    /// </summary>
    public Vector3 GetTopMoneyPos()
    {
        return m_TopStoreUI.GetMoneyPos();
    }

    public Vector3 GetTopGoldTicketPos()
    {
        return m_TopStoreUI.GetGoldTicketPos();
    }

    public Vector3 GetTopGetSatisfactionPos()
    {
        return m_TopStoreUI.GetSatisfaction();
    }

    //2017.09.12 csi box obj
    public GameObject GetTopGetSatisfactionObj()
    {
        return m_TopStoreUI.GetSatisfactionBox();
    }

    public GameObject GetTopGetSatisfactionVipObj()
    {
        return m_TopStoreUI.GetSatisfactionVipBox();
    }

    /// <summary>
    /// The returned grade is refreshed every 0.2 seconds by CheckCsiGrade while the component is
    /// enabled.
    /// </summary>
    public CSI_GRADE GetCsiGrage()
    {
        return m_Csi_Grade;
    }

    public int GetUscNum()
    {
        return m_UscNum;
    }

    /// <summary>
    /// The QSC properties are plain counters. Coroutines and bonus code raise them here, and other
    /// code lowers them through the setters.
    /// </summary>
    public int QSC_CASH
    {
        set
        {
            m_QscCash = value;
        }

        get
        {
            return m_QscCash;
        }
    }

    public int QSC_GOLD
    {
        set
        {
            m_QscGold = value;
        }

        get
        {
            return m_QscGold;
        }
    }

    public int QSC_CSI
    {
        set
        {
            m_QscCsi = value;
        }

        get
        {
            return m_QscCsi;
        }
    }

    public int QSC_DOG
    {
        set
        {
            m_QscDog = value;
        }

        get
        {
            return m_QscDog;
        }
    }

    public int QSC_BOOST
    {
        set
        {
            m_QscBoost = value;
        }

        get
        {
            return m_QscBoost;
        }
    }

    //현재 만족도 상태 이미지 파일 이름
    public string GetCsiGrageSpriteName()
    {
        // Maps each grade to a sprite name in the atlas. The default branch covers values outside
        // the five declared grades.
        string spriteName = string.Empty;

        switch (m_Csi_Grade)
        {
            case CSI_GRADE.S_GRADE:
                spriteName = "VeryGood";
                break;
            case CSI_GRADE.A_GRADE:
                spriteName = "Good";
                break;
            case CSI_GRADE.B_GRADE:
                spriteName = "Normal";
                break;
            case CSI_GRADE.C_GRADE:
                spriteName = "Bad";
                break;
            case CSI_GRADE.F_GRADE:
                spriteName = "VeryBad";
                break;
            default:
                spriteName = "Normal";
                break;
        }


        return spriteName;
    }

    //현재 만족도가 최대치
    public int GetCsiMax()
    {
        // Returns 0 before Init has built TopStoreUI. Otherwise the grade's enum value, S as 0
        // through F as 4, is the table index.
        if (m_TopStoreUI == null)
            return 0;

        return MonoSingleton<WorldManager>.instance.m_DataManager.m_SystemTable.
                      GetCsiMax((int)m_Csi_Grade); ;

    }

    public int GetCsiNum()
    {
        return m_CsiNum;
    }

    public bool GetVipCreate()
    {
        // True once the raw value reaches the table's VIP threshold, whatever the current grade
        // is.
        return m_CsiNum >= MonoSingleton<WorldManager>.instance.m_DataManager.m_SystemTable.GetCsiVipNum();
    }

    public bool GetDogCreate()
    {
        // True while an unused dog event is queued and none is active. SetActiveDog(true) turns
        // this off.
        return m_QscDog >= 1 && m_activeDog == false;
    }

    public bool GetBoostCreate()
    {
        return m_QscBoost >= 1 && m_activeBoost == false;
    }

    public bool GetActiveDog()
    {
        return m_activeDog;
    }

    public bool GetActiveBoost()
    {
        return m_activeBoost;
    }

    public void SetGold()
    {
        // The gold ticket count is a double and is formatted with thousands separators and no
        // decimals.
        double gold = MonoSingleton<WorldManager>.instance.m_Player.GetGoldTicket();
        m_TopStoreUI.SetText(TopStoreUI.TOP_LABEL_NAME.GOLD, gold.ToString("N0"));
    }

    public void SetMoney()
    {
        // Shows the full money total. The HQ popup label is mirrored only while that popup is
        // open.
        double money = MonoSingleton<WorldManager>.instance.m_Player.GetTotalMoney();
        m_TopStoreUI.SetText(TopStoreUI.TOP_LABEL_NAME.MONEY, money.ToString("N0"));

        if (m_GuiManager_Game.m_GuiGameBottom.GetGuiPopupHQ().GetIsActive())
        {
            m_GuiManager_Game.m_GuiGameBottom.GetGuiPopupHQ().SetLabel(GuiPopupHQ.LABEL_NAME.Gold, money.ToString("N0"));
        }

        // Tutorial expansion hint. It shows at level 1 with at least 1000 money and 5 SP while the
        // HQ is not being constructed, and it is driven through both the top bar and the HQ popup.
        if (Define.IS_TUT && MonoSingleton<WorldManager>.instance.m_Player.GetPlayerLevel() == 1 &&
            money >= 1000 && MonoSingleton<WorldManager>.instance.m_Player.GetTotalSP() >= 5 &&
            m_GuiManager_Game.m_GuiGameBottom.GetGuiPopupHQ().GetIsContruct() == false)
        {
            m_GuiManager_Game.m_GuiGameTop.OnOffExpansionArrow(true);
            m_GuiManager_Game.m_GuiGameBottom.GetGuiPopupHQ().OnOffExpansionArrow(true);
        }
    }

    /// <summary>
    /// Adds to the figure on the label instead of reading the player. GetMoney parses the current
    /// text, so with "12,345" showing, adding 100 gives 12,445.
    /// </summary>
    public void SetMoney(int money)
    {
        int total_money = m_TopStoreUI.GetMoney() + money;
        m_TopStoreUI.SetText(TopStoreUI.TOP_LABEL_NAME.MONEY, total_money.ToString("N0"));

        if (m_GuiManager_Game.m_GuiGameBottom.GetGuiPopupHQ().GetIsActive())
        {
            m_GuiManager_Game.m_GuiGameBottom.GetGuiPopupHQ().SetLabel(GuiPopupHQ.LABEL_NAME.Gold, total_money.ToString("N0"));
        }
    }

    public void SetSP()
    {
        // Besides updating the label, this checks the tutorial's SP-based rules on each call.
        // Calling it after the tutorial step changes lets the next hint show at once if the SP is
        // already enough.
        int sp = MonoSingleton<WorldManager>.instance.m_Player.GetTotalSP();
        m_TopStoreUI.SetText(TopStoreUI.TOP_LABEL_NAME.SP, sp.ToString());

        if (Define.IS_TUT)
        {
            // During steps 6 and 7, any SP shows the cash arrow. Each call that reaches this
            // starts another CheckTut7 loop.
            if (MonoSingleton<WorldManager>.instance.GetTutSeq() == 6 || MonoSingleton<WorldManager>.instance.GetTutSeq() == 7)
            {
                if (sp >= 1)
                {
                    OnOffCashArrow(true);
                }
            }
        }

        // 팁박스 튜토리얼 ( 3sp )

        if (Define.IS_TUT && MonoSingleton<WorldManager>.instance.GetTutSeq() == 9 && sp >= 3)
        {
            OnOffTipBoxArrow(true);
            OnOffTipBox(true);
        }

        // 팁박스 튜토리얼 ( 5sp )

        if (Define.IS_TUT && MonoSingleton<WorldManager>.instance.GetTutSeq() == 10 && sp >= 5)
        {
            OnOffTipBox(true);
        }

        // 팁박스 튜토리얼 ( 5sp , level 2 )

        if (Define.IS_TUT && MonoSingleton<WorldManager>.instance.GetTutSeq() == 11 &&
        sp >= 5 && MonoSingleton<WorldManager>.instance.m_Player.GetPlayerLevel() > 1)
        {
            OnOffTipBox(true);
        }

        // 팁박스 튜토리얼 ( 10sp , level 2 )

        if (Define.IS_TUT && MonoSingleton<WorldManager>.instance.GetTutSeq() == 12 &&
        sp >= 10 && MonoSingleton<WorldManager>.instance.m_Player.GetPlayerLevel() > 1)
        {
            OnOffTipBox(true);
        }

        // 팁박스 튜토리얼 ( 15sp , level 2 )

        if (Define.IS_TUT && MonoSingleton<WorldManager>.instance.GetTutSeq() == 13 &&
        sp >= 15 && MonoSingleton<WorldManager>.instance.m_Player.GetPlayerLevel() > 1)
        {
            OnOffTipBox(true);
        }

        // 팁박스 튜토리얼 ( 15sp , level 3 )

        if (Define.IS_TUT && MonoSingleton<WorldManager>.instance.GetTutSeq() == 14 &&
        sp >= 15 && MonoSingleton<WorldManager>.instance.m_Player.GetPlayerLevel() > 2)
        {
            OnOffTipBox(true);
        }

        // 팁박스 튜토리얼 ( 30sp , level 3 )

        if (Define.IS_TUT && MonoSingleton<WorldManager>.instance.GetTutSeq() == 15 &&
        sp >= 30 && MonoSingleton<WorldManager>.instance.m_Player.GetPlayerLevel() > 2)
        {
            OnOffTipBox(true);
        }

        // 팁박스 튜토리얼 ( 50sp , level 4 )

        if (Define.IS_TUT && MonoSingleton<WorldManager>.instance.GetTutSeq() == 16 &&
        sp >= 50 && MonoSingleton<WorldManager>.instance.m_Player.GetPlayerLevel() > 3)
        {
            OnOffTipBox(true);
        }

        // 팁박스 튜토리얼 ( 75sp , level 4 )

        if (Define.IS_TUT && MonoSingleton<WorldManager>.instance.GetTutSeq() == 17 &&
        sp >= 75 && MonoSingleton<WorldManager>.instance.m_Player.GetPlayerLevel() > 3)
        {
            OnOffTipBox(true);
        }

        // 팁박스 튜토리얼 ( 90sp , level 4 )

        if (Define.IS_TUT && MonoSingleton<WorldManager>.instance.GetTutSeq() == 18 &&
        sp >= 90 && MonoSingleton<WorldManager>.instance.m_Player.GetPlayerLevel() > 3)
        {
            // This last step goes through the manager's top reference instead of calling
            // OnOffTipBox on this instance directly.
            m_GuiManager_Game.m_GuiGameTop.OnOffTipBox(true);
        }
    }

    /// <summary>
    /// Guarded so CheckCsiGrade can call it before Init. CheckCsiGrade passes the raw m_CsiNum, and
    /// the sprite follows the current grade.
    /// </summary>
    public void SetSatisfactionText(int csi_Percent)
    {
        if (m_TopStoreUI == null)
        {
            return;
        }


        m_TopStoreUI.SetText(TopStoreUI.TOP_LABEL_NAME.SATISFACTION, csi_Percent.ToString());
        m_TopStoreUI.SetSprite(TopStoreUI.TOP_SPRITE_NAME.SATISFACTION, GetCsiGrageSpriteName());

        // The plus badge invites the player to buy satisfaction. It shows while the value is under
        // Define.CSI_PLUS_ON.
        if (csi_Percent < Define.CSI_PLUS_ON)
        {
            m_TopStoreUI.OnOffPlus(true);
        }
        else
        {
            m_TopStoreUI.OnOffPlus(false);
        }
    }

    public void SetCsiNum(int addNum)
    {
        // The float shows addNum as given. For example, at 95 with +10 and a max of 100, it shows
        // "+10" while the stored value becomes 100.
        if (addNum > 0)
        {
            ShowAddCsi(addNum);
        }
        else if (addNum < 0)
        {
            ShowSubCsi(addNum);
        }

        // Clamps the value to max first and then to min, so the result stays inside the table
        // range. The clamped value is saved.
        m_CsiNum = Mathf.Min(MonoSingleton<WorldManager>.instance.m_DataManager.m_SystemTable.GetMaxCsi(),
                             m_CsiNum + addNum);

        m_CsiNum = Mathf.Max(MonoSingleton<WorldManager>.instance.m_DataManager.m_SystemTable.GetMinCsi(), m_CsiNum);

        MonoSingleton<PrefData.PrefManager>.instance.SavePrefCsiData(m_CsiNum);
    }

    public void SetIncreseUscNum()
    {
        m_UscNum++;
    }

    public void SetDecreaseUscNum()
    {
        m_UscNum--;
    }

    public void SetBonusTime()
    {
        // Resets the bonus timer. It is called when the bonus loop starts and when a dog or boost
        // event ends.
        m_BonusTime = Time.time;
    }

    public void SetActiveBonus()
    {
        // No new bonus is rolled while either event is active.
        if (m_activeDog || m_activeBoost)
            return;

        // The int overload of Random.Range excludes its max, so n runs from 0 to BONUS_KINDS
        // inclusive. Only 0 and 1 do anything. Other rolls leave the timer alone, so CheckQscBonus
        // rolls again on the next frame.
        int n = Random.Range(0, Define.BONUS_KINDS + 1);

        switch (n)
        {
            case 0:
                QSC_DOG++;
                break;

            case 1:
                // The list starts as null and its Count is read right after, so GetMarketingData
                // must assign it.
                List<PrefMarketingInfo> listMarketingData = null;
                MonoSingleton<WorldManager>.instance.m_Player.GetMarketingData(ref listMarketingData);

                // When marketing data exists, this roll also becomes a dog event. A boost is
                // queued only when the list is empty, and its button is shown at once.
                if (listMarketingData.Count > 0)
                {
                    QSC_DOG++;
                }
                else
                {
                    QSC_BOOST++;
                    SetActiveBoost(true);
                }
                break;

            default:
                break;
        }
    }

    public void SetActiveDog(bool b)
    {
        if (b)
        {
            // Activating only marks the event. The queued count is lowered when it ends.
            m_activeDog = true;
        }
        else
        {
            // Ending the event restarts the bonus delay and uses up one queued dog.
            m_activeDog = false;
            SetBonusTime();
            QSC_DOG--;
        }
    }

    public void SetActiveBoost(bool b)
    {
        if (b)
        {
            // The boost button is shown before the flag is set. OnOffBtnBoost restarts the label's
            // scale tween each time it is shown.
            OnOffBtnBoost(true);
            m_activeBoost = true;
        }
        else
        {
            // Ending a boost hides its button, restarts the bonus delay and lowers the queued
            // count.
            OnOffBtnBoost(false);
            m_activeBoost = false;
            SetBonusTime();
            QSC_BOOST--;
        }
    }

    public void ShowAddMoeny(int money)
    {
        m_TopStoreUI.ShowAddMoney(money);
    }

    public void ShowAddGold(int gold)
    {
        m_TopStoreUI.ShowAddGold(gold);
    }

    public void ShowAddCsi(int csi)
    {
        m_TopStoreUI.ShowAddCsi(csi);
    }

    public void ShowSubCsi(int csi)
    {
        m_TopStoreUI.ShowSubCsi(csi);
    }

    void OnEnable()
    {
        // Each loop is stopped by name before it is started, so enabling the component again
        // leaves one copy of each running.
        StopCoroutine("CheckCsiGrade");
        StartCoroutine("CheckCsiGrade");

        StopCoroutine("CheckUscNum");
        StartCoroutine("CheckUscNum");

        StopCoroutine("CheckQscCash");
        StartCoroutine("CheckQscCash");

        StopCoroutine("CheckQscGold");
        StartCoroutine("CheckQscGold");

        StopCoroutine("CheckQscCsi");
        StartCoroutine("CheckQscCsi");

        StopCoroutine("CheckQscBonus");
        StartCoroutine("CheckQscBonus");
    }

    void OnDisable()
    {

    }

    public void OnOffBtnBoost(bool b)
    {
        if (b)
        {
            btnBoost.gameObject.SetActive(true);
            // Restarting the tween replays the label's pop each time the button appears.
            TweenScale ts = btnBoost.Find("S_label").GetComponent<TweenScale>();
            ts.ResetToBeginning();
        }
        else
        {
            btnBoost.gameObject.SetActive(false);
        }
    }

    public void OnOffTipBox(bool b)
    {
        if (b)
        {
            tipBoxTF.gameObject.SetActive(true);
            TweenScale ts = tipBoxTF.Find("SpriteQst").GetComponent<TweenScale>();
            ts.ResetToBeginning();
        }
        else
        {
            tipBoxTF.gameObject.SetActive(false);
        }
    }

    public void OnOffCashArrow(bool b)
    {
        // Showing the arrow also starts a CheckTut7 loop. Hiding it does not stop any loop already
        // running.
        cashArrowTF.gameObject.SetActive(b);

        if (b)
        {
            StartCoroutine(CheckTut7());
        }
    }

    public void OnOffAddArrow(bool b)
    {
        addArrowTF.gameObject.SetActive(b);
    }

    public void OnOffExpansionArrow(bool b)
    {
        ExpansionArrowTF.gameObject.SetActive(b);
    }

    public void OnOffTipBoxArrow(bool b)
    {
        tipBoxArrowTF.gameObject.SetActive(b);
    }

    //캐시박스 튜토리얼 체크

    IEnumerator CheckTut7()
    {
        // Runs each frame while the tutorial is on step 6 or 7. NextTut is called whenever the
        // player passes level 1 or holds at least 150 money, and the loop ends once the step moves
        // on or the tutorial flag clears.
        while (Define.IS_TUT && (MonoSingleton<WorldManager>.instance.GetTutSeq() == 7 || MonoSingleton<WorldManager>.instance.GetTutSeq() == 6))
        {
            if (MonoSingleton<WorldManager>.instance.m_Player.GetPlayerLevel() > 1 ||
                MonoSingleton<WorldManager>.instance.m_Player.GetTotalMoney() >= 150)
            {
                MonoSingleton<TutWindowManager>.instance.NextTut(false);
            }

            yield return null;
        }
    }

    IEnumerator CheckCsiGrade()
    {
        // The delay, the drop amount and the staff reduction are read once when the loop starts.
        // Changes take effect only after the coroutine restarts through OnEnable.
        int drop_Csi_Delay = MonoSingleton<WorldManager>.instance.m_DataManager.m_SystemTable.GetDropCsiDelay();
        int drop_Csi = MonoSingleton<WorldManager>.instance.m_DataManager.m_SystemTable.GetDropCsi();

        // This guard lets the loop start before Init has set the manager. In that case no staff
        // reduction is applied.
        if (null != m_GuiManager_Game)
        {
            GuiPopupStaff guiPopup = m_GuiManager_Game.m_GuiGameBottom.GetGuiPopupStaff();
            drop_Csi = drop_Csi - guiPopup.GetSubTractDropCsi();
        }

        List<int> listCsiGrade = new List<int>();
        MonoSingleton<WorldManager>.instance.m_DataManager.m_SystemTable.GetCsiGrade(ref listCsiGrade);

        float startTime = Time.time;
        while (true)
        {
            // CheckCsiGrade reads four thresholds, indexes 1 to 4, so with fewer than five entries
            // it stops for good and satisfaction neither drops nor gets graded.
            if (listCsiGrade.Count < 5)
            {
                yield break;
            }

            // A drop happens on the first 0.2 second pass after the delay has elapsed. For
            // example, with a delay of 5 and a drop of 2, the value goes from 50 to 48 about every
            // 5 seconds, and it never goes below the table min.
            if ((Time.time - startTime) >= drop_Csi_Delay)
            {
                startTime = Time.time;

                int newCsiNum = m_CsiNum;
                newCsiNum -= drop_Csi;
                newCsiNum = Mathf.Max(MonoSingleton<WorldManager>.instance.m_DataManager.m_SystemTable.GetMinCsi(),
                                      newCsiNum);

                // The decayed value is saved before the field is updated, so prefs follow every
                // drop.
                MonoSingleton<PrefData.PrefManager>.instance.SavePrefCsiData(newCsiNum);

                m_CsiNum = newCsiNum;
            }

            // This grading uses indexes 4 to 1. With table values 80, 60, 40, 20 at indexes 1 to
            // 4, a value of 20 or less is F, 21 to 40 is C, 41 to 60 is B, 61 to 80 is A, and
            // anything above 80 is S.
            if (m_CsiNum <= listCsiGrade[4])
            {
                m_Csi_Grade = CSI_GRADE.F_GRADE;
            }
            else if (m_CsiNum > listCsiGrade[4] && m_CsiNum <= listCsiGrade[3])
            {
                m_Csi_Grade = CSI_GRADE.C_GRADE;
            }
            else if (m_CsiNum > listCsiGrade[3] && m_CsiNum <= listCsiGrade[2])
            {
                m_Csi_Grade = CSI_GRADE.B_GRADE;
            }
            else if (m_CsiNum > listCsiGrade[2] && m_CsiNum <= listCsiGrade[1])
            {
                m_Csi_Grade = CSI_GRADE.A_GRADE;
            }
            else if (m_CsiNum > listCsiGrade[1])
            {
                m_Csi_Grade = CSI_GRADE.S_GRADE;
            }

            // The cash bar is refreshed only on a grade change, not on every pass.
            if ((cur_Csi_Grade != m_Csi_Grade) && null != m_game)
            {
                m_game.GetSectionManager().UpdateCashBar();
            }

            cur_Csi_Grade = m_Csi_Grade;

            SetSatisfactionText(m_CsiNum);

            // The HQ popup's satisfaction display is refreshed only while it is open. Every link
            // is null-checked because the loop can run before Init.
            if (null != m_GuiManager_Game && null != m_GuiManager_Game.m_GuiGameBottom &&
                null != m_GuiManager_Game.m_GuiGameBottom.GetGuiPopupHQ() &&
                m_GuiManager_Game.m_GuiGameBottom.GetGuiPopupHQ().GetIsActive())
            {
                m_GuiManager_Game.m_GuiGameBottom.GetGuiPopupHQ().UpdateCsi();
            }

            // Grading and the label refresh run five times per second. The decay has its own timer
            // above.
            yield return new WaitForSeconds(0.2f);
        }
    }

    IEnumerator CheckUscNum()
    {
        float startTime = Time.time;
        float usc_delay = 0.0f;

        while (true)
        {
            // The customer delay is read from the table on each frame for the current grade. C and
            // F share the C delay.
            switch (m_Csi_Grade)
            {
                case CSI_GRADE.S_GRADE:
                    usc_delay = MonoSingleton<WorldManager>.instance.m_DataManager.m_SystemTable.GetUscDelay((int)CSI_GRADE.S_GRADE);
                    break;
                case CSI_GRADE.A_GRADE:
                    usc_delay = MonoSingleton<WorldManager>.instance.m_DataManager.m_SystemTable.GetUscDelay((int)CSI_GRADE.A_GRADE);
                    break;
                case CSI_GRADE.B_GRADE:
                    usc_delay = MonoSingleton<WorldManager>.instance.m_DataManager.m_SystemTable.GetUscDelay((int)CSI_GRADE.B_GRADE);
                    break;
                case CSI_GRADE.C_GRADE:
                case CSI_GRADE.F_GRADE:
                default:
                    usc_delay = MonoSingleton<WorldManager>.instance.m_DataManager.m_SystemTable.GetUscDelay((int)CSI_GRADE.C_GRADE);
                    break;
            }

            // The timer resets even when the level or the cap blocks the increase. For example,
            // with a 3 second delay at level 3, m_UscNum rises by one about every 3 seconds until
            // it reaches Define.TRANS_PEOPLE_MAX.
            if ((Time.time - startTime) >= usc_delay)
            {
                startTime = Time.time;

                if (MonoSingleton<WorldManager>.instance.m_Player.GetPlayerLevel() >= 3 && m_UscNum < Define.TRANS_PEOPLE_MAX)
                {
                    SetIncreseUscNum();
                }
            }

            yield return null;
        }
    }

    IEnumerator CheckQscCash()
    {
        float startTime = Time.time;

        while (true)
        {
            // The cash event delay is read each frame. From level 2, QSC_CASH rises by one per
            // delay up to Define.TRANS_PEOPLE_MAX.
            if ((Time.time - startTime) >= MonoSingleton<WorldManager>.instance.m_DataManager.m_SystemTable.GetQscCashDealy())
            {
                startTime = Time.time;

                if (MonoSingleton<WorldManager>.instance.m_Player.GetPlayerLevel() >= 2 && m_QscCash < Define.TRANS_PEOPLE_MAX)
                {
                    QSC_CASH++;
                }
            }

            yield return null;
        }
    }

    IEnumerator CheckQscGold()
    {
        float startTime = Time.time;

        while (true)
        {
            // This works like the cash loop with its own table delay. The gold count also starts
            // at level 2.
            if ((Time.time - startTime) >= MonoSingleton<WorldManager>.instance.m_DataManager.m_SystemTable.GetQscGoldDealy())
            {
                startTime = Time.time;

                if (MonoSingleton<WorldManager>.instance.m_Player.GetPlayerLevel() >= 2 && m_QscGold < Define.TRANS_PEOPLE_MAX)
                {
                    QSC_GOLD++;
                }
            }

            yield return null;
        }
    }


    IEnumerator CheckQscCsi()
    {
        float startTime = Time.time;

        while (true)
        {
            // This works like the cash loop, but the satisfaction event count waits for level 3.
            if ((Time.time - startTime) >= MonoSingleton<WorldManager>.instance.m_DataManager.m_SystemTable.GetQscCsiDealy())
            {
                startTime = Time.time;

                if (MonoSingleton<WorldManager>.instance.m_Player.GetPlayerLevel() >= 3 && m_QscCsi < Define.TRANS_PEOPLE_MAX)
                {
                    QSC_CSI++;
                }
            }

            yield return null;
        }
    }

    IEnumerator CheckQscBonus()
    {
        // The first bonus can come only one full bonus delay after the loop starts.
        SetBonusTime();

        while (true)
        {
            // A roll happens only when nothing is active or queued, the delay has passed and the
            // player is at least level 3. Once a roll queues a dog or boost, the count checks stop
            // further rolls.
            if (m_activeDog == false &&
                m_activeBoost == false &&
                (Time.time - m_BonusTime) >= MonoSingleton<WorldManager>.instance.m_DataManager.m_SystemTable.GetQscBonusDealy() &&
                MonoSingleton<WorldManager>.instance.m_Player.GetPlayerLevel() >= 3 &&
                m_QscDog < 1 &&
                m_QscBoost < 1)
            {
                SetActiveBonus();
            }

            yield return null;
        }
    }

    #region popup button func
    public void OnClickSatisfaction(GameObject obj)
    {
        // The offer is made only below 100. The gold ticket price is taken in the callback.
        if (m_CsiNum < 100)
        {
            MonoSingleton<MessageBox>.instance.CreateMgsBox(MonoSingleton<Str>.instance.Get("HQ_popup_upgrade_check_title"),
                                                            MonoSingleton<Str>.instance.GetString("HQ_popup_csiup"),
                                                            MSGBOX_TYPE.GOLD,
                                                            MsgCallBackCsiUp);
        }
    }

    public void MsgCallBackCsiUp(MSGBOX_TYPE type, bool isYes)
    {
        if (isYes)
        {
            int ticket = MonoSingleton<WorldManager>.instance.m_DataManager.m_SystemTable.GetCsiUpGold();
            // If the ticket payment fails, nothing changes.
            if (!MonoSingleton<WorldManager>.instance.m_Player.ProcessNeedGoldTicket(ticket))
            {
                return;
            }

            MonoSingleton<SoundManager>.instance.Play(CLIP_NAME.ADD);
            // Adds the gap up to 100. For example, 63 gets +37. SetCsiNum still clamps the result
            // to the table max.
            SetCsiNum(100 - GetCsiNum());
        }
    }

    public void OnClickGold(GameObject obj)
    {
        Util.DirOnClickUI(obj, 0.3f);
        Util.DirOnClickUI(obj, 0.3f);

        // The game camera's control is turned off before the shop opens.
        ControlCameraGame tempControl = (ControlCameraGame)m_GuiManager_Game.m_Game.GetCameraManager().GetCameraType(CAMERATYPE.TYPE_GAME);
        tempControl.SetIsActiveCamera(false);

        m_GuiManager_Game.m_GuiGameBottom.OnOffGuiPopupShop(true);
    }

    public void OnClickOption(GameObject obj)
    {
        Util.DirOnClickUI(obj, 0.3f);

        // The game camera's control is turned off here too, before the option popup opens.
        ControlCameraGame tempControl = (ControlCameraGame)m_GuiManager_Game.m_Game.GetCameraManager().GetCameraType(CAMERATYPE.TYPE_GAME);
        tempControl.SetIsActiveCamera(false);

        m_GuiPopupOption.OpenGuiPopupOption();
    }

    public void OnClickTipBox(GameObject obj)
    {
        Util.DirOnClickUI(obj, 0.3f);

        // The box hides as soon as it is tapped, before the tip is created.
        OnOffTipBox(false);

        TipBox.TIPBOX_KIND tipKind = TipBox.TIPBOX_KIND.SEAT_SET;

        // Tutorial steps 9 to 18 each map to one tip. Any other step falls back to the seat tip.
        switch (MonoSingleton<WorldManager>.instance.GetTutSeq())
        {
            case 9:
                tipKind = TipBox.TIPBOX_KIND.SEAT_SET;
                break;
            case 10:
                tipKind = TipBox.TIPBOX_KIND.MENU_SET;
                break;
            case 11:
                tipKind = TipBox.TIPBOX_KIND.EMPLOYEE_BASIC;
                break;
            case 12:
                tipKind = TipBox.TIPBOX_KIND.EMPLOYEE_RANDOM;
                break;
            case 13:
                tipKind = TipBox.TIPBOX_KIND.LSC_SERVICE;
                break;
            case 14:
                tipKind = TipBox.TIPBOX_KIND.SEATING_CHART;
                break;
            case 15:
                tipKind = TipBox.TIPBOX_KIND.CSI_MANAGEMENT;
                break;
            case 16:
                tipKind = TipBox.TIPBOX_KIND.VIP_CUSTOMER;
                break;
            case 17:
                tipKind = TipBox.TIPBOX_KIND.CASH_ADVERTISEMENT;
                break;
            case 18:
                tipKind = TipBox.TIPBOX_KIND.COMBO_MEUNU;
                break;
            default:
                tipKind = TipBox.TIPBOX_KIND.SEAT_SET;
                break;
        }

        MonoSingleton<TipBox>.instance.CreateTipBox((int)tipKind, false);

        OnOffTipBoxArrow(false);
        // The tutorial advances after the tip is shown. The SetSP call below then tests the next
        // step's SP bar, so its box can appear right away.
        MonoSingleton<TutWindowManager>.instance.NextTut(false);

        SetSP();
    }

    public void OnClickBonusBoost(GameObject obj)
    {
        if (QSC_BOOST > 0)
        {
            // The boost is ended, which hides its button and lowers its count, before the prompt
            // opens. Declining the ad still uses it up.
            SetActiveBoost(false);
            MonoSingleton<MessageBox>.instance.CreateMgsBox(MonoSingleton<Str>.instance.Get("HQ_popup_upgrade_check_title"),
                            MonoSingleton<Str>.instance.GetString("HQ_popup_adsboost"), MSGBOX_TYPE.ADS,
                            MsgCallBackAdsBoost);
        }
    }

    public void MsgCallBackAdsBoost(MSGBOX_TYPE type, bool isYes)
    {
        if (isYes)
        {
            // IronSource is tried first and Unity Ads second. If neither has a reward ad ready, an
            // OK box joins the two strings with a blank line.
            if (m_IronSourceManager.CheckReady())
            {
                m_IronSourceManager.ShowRewardAd(REWARD_TYPE.BOOST);
            }
            else if (m_UnityAdsManager.CheckReady(REWARD_TYPE.BOOST))
            {
                m_UnityAdsManager.ShowRewardAd(REWARD_TYPE.BOOST);
            }
            else
            {
                MonoSingleton<MessageBox>.instance.CreateMgsBox(MonoSingleton<Str>.instance.Get("HQ_popup_upgrade_check_title"),
                                MonoSingleton<Str>.instance.GetString("REWARD_READY_ADS_1") + "\n\n" + MonoSingleton<Str>.instance.GetString("REWARD_READY_ADS_2"),
                                MSGBOX_TYPE.OK, null);
            }
        }
    }

    #endregion

    //TopAnchor에 있는 돈, 골드, 만족도 UI 데이터 관리 구조체
    public class TopStoreUI
    {
        public enum TOP_LABEL_NAME
        {
            MONEY,
            GOLD,
            SP,
            SATISFACTION,
            ADD_MONEY,
            ADD_GOLD,
            ADD_CSI,
            SUB_CSI,
        }

        public enum TOP_SPRITE_NAME
        {
            CONDITION,
            SATISFACTION,
            PLUS,
        }

        /// <summary>
        /// Filled once in the constructor. An enum key not added there would throw on lookup.
        /// </summary>
        private Dictionary<TOP_LABEL_NAME, UILabel> m_DicTopLabel;
        private Dictionary<TOP_SPRITE_NAME, UISprite> m_DicTopSprite;

        /// <summary>
        /// Both positions are local values captured at construction. Later moves of those widgets
        /// are not reflected.
        /// </summary>
        private Vector3 m_TopMoneyPos;
        private Vector3 m_TopGoldTicketPos;

        private TweenAlpha TA_addMoney;
        private TweenAlpha TA_addGold;
        private TweenAlpha TA_addCsi;
        private TweenAlpha TA_subCsi;
        //=====================================================================

        public TopStoreUI(Transform parent)
        {
            m_DicTopSprite = new Dictionary<TOP_SPRITE_NAME, UISprite>();
            m_DicTopSprite.Add(TOP_SPRITE_NAME.CONDITION, parent.Find("S_01_UIPanel/Anchor_Top/Condition").GetComponent<UISprite>());
            m_DicTopSprite.Add(TOP_SPRITE_NAME.SATISFACTION, parent.Find("S_01_UIPanel/Anchor_Top/Satisfaction").GetComponent<UISprite>());
            m_DicTopSprite.Add(TOP_SPRITE_NAME.PLUS, parent.Find("S_01_UIPanel/Anchor_Top/Satisfaction/S_plus").GetComponent<UISprite>());

            m_DicTopLabel = new Dictionary<TOP_LABEL_NAME, UILabel>();
            m_DicTopLabel.Add(TOP_LABEL_NAME.MONEY, parent.Find("S_01_UIPanel/Anchor_Top/Money/Label").GetComponent<UILabel>());
            m_DicTopLabel.Add(TOP_LABEL_NAME.GOLD, parent.Find("S_01_UIPanel/Anchor_Top/Gold/Label").GetComponent<UILabel>());
            m_DicTopLabel.Add(TOP_LABEL_NAME.SP, parent.Find("S_01_UIPanel/Anchor_Top/SP/Label").GetComponent<UILabel>());
            m_DicTopLabel.Add(TOP_LABEL_NAME.SATISFACTION, parent.Find("S_01_UIPanel/Anchor_Top/Satisfaction/Label").GetComponent<UILabel>());
            m_DicTopLabel.Add(TOP_LABEL_NAME.ADD_MONEY, parent.Find("S_01_UIPanel/Anchor_Top/Money/L_addMoney").GetComponent<UILabel>());
            m_DicTopLabel.Add(TOP_LABEL_NAME.ADD_GOLD, parent.Find("S_01_UIPanel/Anchor_Top/Gold/L_addGold").GetComponent<UILabel>());
            m_DicTopLabel.Add(TOP_LABEL_NAME.ADD_CSI, parent.Find("S_01_UIPanel/Anchor_Top/Satisfaction/L_addCsi").GetComponent<UILabel>());
            m_DicTopLabel.Add(TOP_LABEL_NAME.SUB_CSI, parent.Find("S_01_UIPanel/Anchor_Top/Satisfaction/L_subCsi").GetComponent<UILabel>());
            //=====================================================================

            m_TopMoneyPos = parent.Find("S_01_UIPanel/Anchor_Top/Money").localPosition;
            // The gold position is taken from the icon sprite under Gold, not from the Gold root.
            m_TopGoldTicketPos = parent.Find("S_01_UIPanel/Anchor_Top/Gold/Sprite").localPosition;
            TA_addMoney = parent.Find("S_01_UIPanel/Anchor_Top/Money/L_addMoney").GetComponent<TweenAlpha>();
            TA_addGold = parent.Find("S_01_UIPanel/Anchor_Top/Gold/L_addGold").GetComponent<TweenAlpha>();
            TA_addCsi = parent.Find("S_01_UIPanel/Anchor_Top/Satisfaction/L_addCsi").GetComponent<TweenAlpha>();
            TA_subCsi = parent.Find("S_01_UIPanel/Anchor_Top/Satisfaction/L_subCsi").GetComponent<TweenAlpha>();
        }

        public void SetText(TOP_LABEL_NAME type, string text)
        {
            m_DicTopLabel[type].text = text;
        }

        public void SetSprite(TOP_SPRITE_NAME s_Name, string name)
        {
            // After a new sprite name is set, the satisfaction sprite is set to 40 by 40 whatever
            // image is used.
            m_DicTopSprite[s_Name].spriteName = name;
            if (s_Name == TOP_SPRITE_NAME.SATISFACTION)
            {
                // 2017.09.12 csi box scale
                m_DicTopSprite[s_Name].SetDimensions(40, 40);
            }
        }

        public int GetMoney()
        {
            // Commas are removed before parsing. This relies on the label holding a comma-grouped
            // whole number, as SetMoney writes it.
            string money = m_DicTopLabel[TOP_LABEL_NAME.MONEY].text.Replace(",", string.Empty);
            return int.Parse(money);
        }

        public Vector3 GetMoneyPos()
        {
            return m_TopMoneyPos;
        }

        public Vector3 GetGoldTicketPos()
        {
            return m_TopGoldTicketPos;
        }

        public Vector3 GetSatisfaction()
        {
            // This reads the sprite's live local position, unlike the money and gold positions
            // stored at construction.
            return m_DicTopSprite[TOP_SPRITE_NAME.SATISFACTION].transform.localPosition;
        }

        // 2017.09.12 csi box obj
        public GameObject GetSatisfactionBox()
        {
            // Returns the child named "Back" of the satisfaction sprite. Transform.Find returns
            // null if it is missing, and reading gameObject then throws.
            return m_DicTopSprite[TOP_SPRITE_NAME.SATISFACTION].transform.Find("Back").gameObject;
        }

        public GameObject GetSatisfactionVipBox()
        {
            return m_DicTopSprite[TOP_SPRITE_NAME.SATISFACTION].transform.Find("Vip").gameObject;
        }

        public void ShowAddMoney(int money)
        {
            m_DicTopLabel[TOP_LABEL_NAME.ADD_MONEY].text = "+" + Util.NumToCommaStr(money);
            // Restarting the alpha tween lets repeated gains replay the fade instead of being
            // skipped.
            TA_addMoney.ResetToBeginning();
            TA_addMoney.PlayForward();
        }

        public void ShowAddGold(int gold)
        {
            m_DicTopLabel[TOP_LABEL_NAME.ADD_GOLD].text = "+" + Util.NumToCommaStr(gold);
            TA_addGold.ResetToBeginning();
            TA_addGold.PlayForward();
        }

        public void ShowAddCsi(int csi)
        {
            m_DicTopLabel[TOP_LABEL_NAME.ADD_CSI].text = "+" + Util.NumToCommaStr(csi);
            TA_addCsi.ResetToBeginning();
            TA_addCsi.PlayForward();
        }

        public void ShowSubCsi(int csi)
        {
            // No prefix is added, so the sign comes from the number passed in.
            m_DicTopLabel[TOP_LABEL_NAME.SUB_CSI].text = Util.NumToCommaStr(csi);
            TA_subCsi.ResetToBeginning();
            TA_subCsi.PlayForward();
        }
        //=====================================================================

        #region visible func area
        public void OnOffPlus(bool b)
        {
            // Toggles the plus badge under the satisfaction widget. SetSatisfactionText drives it.
            m_DicTopSprite[TOP_SPRITE_NAME.PLUS].gameObject.SetActive(b);
        }
        #endregion
    }

    /// <summary>
    /// The declared order gives S the value 0 through F the value 4. These values are used as table
    /// indexes in GetCsiMax and CheckUscNum, and S is the default for an unset field.
    /// </summary>
    public enum CSI_GRADE
    {
        S_GRADE,
        A_GRADE,
        B_GRADE,
        C_GRADE,
        F_GRADE,
    }
}
