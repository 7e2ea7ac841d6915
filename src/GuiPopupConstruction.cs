/*
 * A Unity popup that shows a building's construction countdown and offers two ways to shorten it:
 * paying gold to finish at once, or watching a rewarded ad. Init must run first. It caches the
 * child widgets by path, wires the click listeners and leaves the window hidden.
 * OpenGuiPopupConstruction stores the Construction, shows the window, fills the title and time
 * labels and starts the RemainTiming coroutine. That coroutine polls the Construction every frame
 * to refresh the time, the gold price and the ad button, and it closes the popup when time runs
 * out. Each close pops a back-button handler from WorldManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GuiPopupConstruction : MonoBehaviour {

    public delegate void CallBackFunc();

    enum SPRITE_NAME
    {
        SPRITE_TITLE = 0,
        SPRITE_BTN = 1,
    }

    enum LABEL_NAME
    {
        TITLE = 0,
        SUB_TITLE = 1,
        TIME = 2,
        BTN_NAME = 3,
        BTN_GOLD = 4,
        BTN_TIME = 5,
    }

    /// <summary>
    /// str_Instant is a string-table key read through Str.GetString, while str_15m is put on the ad
    /// button as literal text.
    /// </summary>
    private const string str_Instant = "SECTION_under_instant";
    private const string str_15m = "-15M";

    private Transform myTF;
    private GuiManager_Game m_GuiManager_Game;
    private UnityAdsManager m_UnityAdsManager;
    private IronSourceManager m_IronSourceManager;
    private Construction m_Construction;
    /// <summary>
    /// Holds the time passed to SetLabel, which uses it with the level's install seconds to work
    /// out the first countdown text.
    /// </summary>
    private int m_UpgrageTime;

    private GameObject btn_Ads;

    private Dictionary<LABEL_NAME, UILabel> m_LabelConstruction;
    private Dictionary<SPRITE_NAME, UISprite> m_SpriteConstruction;

    private CallBackFunc m_CallBackFunc;

    /// <summary>
    /// Path prefix for every window child looked up under this transform; if the hierarchy no
    /// longer matches, Find returns null and the GetComponent or gameObject access that follows
    /// throws.
    /// </summary>
    private readonly string root = "Anchor_Center/Window/";

    /// <summary>
    /// Must run before any other method, because every other method uses myTF, the label and sprite
    /// dictionaries and m_GuiManager_Game. Both ad managers are taken from one scene object named
    /// AdsManager.
    /// </summary>
    public void Init(GuiManager_Game guiGame)
    {
        this.myTF = GetComponent<Transform>();
        m_GuiManager_Game = guiGame;

        m_UnityAdsManager = GameObject.Find("AdsManager").GetComponent<UnityAdsManager>();
        m_IronSourceManager = GameObject.Find("AdsManager").GetComponent<IronSourceManager>();

        btn_Ads = myTF.Find(root + "BtnAds").gameObject;

        InitUI();
        InitButtonEvent();

        // Starts hidden through the same path used for closing.
        OnOffGuiPopupConstruction(false);
    }

    private void InitUI()
    {
        InitLabelSection();
        InitSpriteSection();
    }

    private void InitLabelSection()
    {
        m_LabelConstruction = new Dictionary<LABEL_NAME, UILabel>();

        m_LabelConstruction.Add(LABEL_NAME.TITLE, myTF.Find(root + "L_Title").GetComponent<UILabel>());
        m_LabelConstruction.Add(LABEL_NAME.SUB_TITLE, myTF.Find(root + "L_SubTitle").GetComponent<UILabel>());
        m_LabelConstruction.Add(LABEL_NAME.TIME, myTF.Find(root + "Panel/L_Time").GetComponent<UILabel>());
        m_LabelConstruction.Add(LABEL_NAME.BTN_NAME, myTF.Find(root + "BtnInstant/L_BtnName").GetComponent<UILabel>());
        m_LabelConstruction.Add(LABEL_NAME.BTN_GOLD, myTF.Find(root + "BtnInstant/L_Gold").GetComponent<UILabel>());
        // BTN_TIME is the label on the ad button; RemainTiming writes either the -15M text or the
        // instant text into it.
        m_LabelConstruction.Add(LABEL_NAME.BTN_TIME, myTF.Find(root + "BtnAds/L_BtnName").GetComponent<UILabel>());
    }

    private void InitSpriteSection()
    {
        m_SpriteConstruction = new Dictionary<SPRITE_NAME, UISprite>();

        m_SpriteConstruction.Add(SPRITE_NAME.SPRITE_TITLE, myTF.Find(root + "SpriteTitle").GetComponent<UISprite>());
        m_SpriteConstruction.Add(SPRITE_NAME.SPRITE_BTN, myTF.Find(root + "BtnInstant/SpriteBtn").GetComponent<UISprite>());
    }

    private void InitButtonEvent()
    {
        // Tapping the background and tapping the close button both go to OnClickClose.
        myTF.Find("Anchor_Center/Background").gameObject.AddComponent<UIEventListener>().onClick = OnClickClose;
        myTF.Find(root + "BtnClose").gameObject.AddComponent<UIEventListener>().onClick = OnClickClose;
        myTF.Find(root + "BtnInstant").gameObject.AddComponent<UIEventListener>().onClick = OnClickInstant;
        btn_Ads.AddComponent<UIEventListener>().onClick = OnClickAds;

        // Tapping the time panel sprite asks the Construction to reduce its own time; the handler
        // ignores taps while the popup is hidden or no construction is set.
        myTF.Find(root + "Panel/Sprite").gameObject.AddComponent<UIEventListener>().onClick = OnClickTimeReduce;
    }

    private void SetSprite(int sectionNumCode)
    {
        // The section code is turned into a section type with Util.ParseSectionType, and
        // WorldManager maps that type to a sprite name.
        string sprite = MonoSingleton<WorldManager>.instance.GetSpriteName(Util.ParseSectionType(sectionNumCode));
        m_SpriteConstruction[SPRITE_NAME.SPRITE_TITLE].spriteName = sprite;
    }

    private void SetLabel(int sectionNumCode, int sectionLV, int time)
    {
        SectionData sectionData;
        MonoSingleton<WorldManager>.instance.m_DataManager.m_SectionTable.GetSectionData(sectionNumCode, out sectionData);

        List<SectionLevelData> data = MonoSingleton<WorldManager>.instance.m_DataManager.m_SectionLevelTable.GetListSectionType(sectionNumCode);

        // The level row is found by section_level. If no row matches, the labels and the coroutine
        // are left alone, so the popup keeps its previous texts and no countdown runs.
        int dataIndex = data.FindIndex(temp => temp.section_level == sectionLV);

        if(dataIndex >= 0)
        {
            // Level 11 shows a star in place of a number, for example "LV.★ name", while level 3
            // shows "LV.3 name".
            if (sectionLV == 11)
            {
                m_LabelConstruction[LABEL_NAME.TITLE].text = "LV.★ " + MonoSingleton<Str>.instance.Get(sectionData.section_name_id);
            }
            else
            {
                m_LabelConstruction[LABEL_NAME.TITLE].text = string.Format("LV.{0} {1}", sectionLV.ToString(), MonoSingleton<Str>.instance.Get(sectionData.section_name_id));
            }
            m_LabelConstruction[LABEL_NAME.SUB_TITLE].text = string.Format("{0} {1}", MonoSingleton<WorldManager>.instance.GetDepartMentString(Util.ParseSectionType(sectionNumCode)), MonoSingleton<Str>.instance.Get("SYSTEM_DEPARTMENT"));

            m_UpgrageTime = time;

            // This text only fills the first frame; after that RemainTiming replaces it with
            // Construction.GetRemainTime.
            int diffTime = Util.GetRemainTime(data[dataIndex].section_install_second, m_UpgrageTime);

            m_LabelConstruction[LABEL_NAME.TIME].text = Util.GetTimeStringHHMMSS(diffTime);
            // Stopping by name before starting keeps a reopened popup from running two
            // RemainTiming loops; it works because the coroutine is started by the same string.
            StopCoroutine("RemainTiming");
            StartCoroutine("RemainTiming",data[dataIndex].section_install_second);
        }
    }

    private void OnClickClose(GameObject obj)
    {
        MonoSingleton<SoundManager>.instance.Play(CLIP_NAME.TOUCH);
        StopCoroutine("RemainTiming");
        OnOffGuiPopupConstruction(false);
    }

    private void OnClickInstant(GameObject obj)
    {
        MonoSingleton<SoundManager>.instance.Play(CLIP_NAME.TOUCH);

        // The price is computed again from the live remaining time, with the same formula
        // RemainTiming uses for the gold label.
        int reaminTime = m_Construction.GetRemainTime();
        int instantTime = Util.GetInstantTime(reaminTime); //분으로 강제 변환
        int needGold = Mathf.CeilToInt(instantTime * Define.INSTANT_GOLD);

        // If the player cannot pay, nothing else happens and the popup stays open.
        if (!MonoSingleton<WorldManager>.instance.m_Player.ProcessNeedGoldTicket(needGold)) return;

        // The popup is hidden before the opener's callback is called; if no callback was given,
        // the gold is still taken but the popup stays open.
        if (m_CallBackFunc != null)
        {
            OnOffGuiPopupConstruction(false);
            m_CallBackFunc();
        }
    }

    private void OnClickAds(GameObject obj)
    {
        // IronSource is checked first, and Unity Ads only when IronSource is not ready. When
        // neither is ready, a message box tells the player that no ad is available.
        if (m_IronSourceManager.CheckReady())
        {
            if (m_Construction != null)
            {
                m_IronSourceManager.SetConstruction(m_Construction);
            }
            // Setting SawAds makes RemainTiming hide the ad button on the next frame, so the
            // button is offered once per construction.
            m_Construction.SetSawAds(true);
            m_IronSourceManager.ShowRewardAd(REWARD_TYPE.CONSTRUCTION_TIME);
        }
        else if (m_UnityAdsManager.CheckReady(REWARD_TYPE.CONSTRUCTION_TIME))
        {
            if (m_Construction != null)
            {
                m_UnityAdsManager.SetConstruction(m_Construction);
            }
            m_Construction.SetSawAds(true);
            m_UnityAdsManager.ShowRewardAd(REWARD_TYPE.CONSTRUCTION_TIME);
        }
        else
        {
            MonoSingleton<MessageBox>.instance.CreateMgsBox(MonoSingleton<Str>.instance.Get("HQ_popup_upgrade_check_title"), MonoSingleton<Str>.instance.GetString("REWARD_READY_ADS_1") + "\n\n" + MonoSingleton<Str>.instance.GetString("REWARD_READY_ADS_2"), MSGBOX_TYPE.OK, null);
        }
    }

    private void OnClickTimeReduce(GameObject obj)
    {
        if (gameObject.activeSelf && m_Construction != null)
        {
            m_Construction.ClickReduceTime();
        }
    }

    /// <summary>
    /// The same flag both sets the window's visibility and goes to StopGameCamera. Showing plays
    /// the popup sound, and hiding pops a back handler from WorldManager.
    /// </summary>
    public void OnOffGuiPopupConstruction(bool b)
    {
        myTF.gameObject.SetActive(b);
        m_GuiManager_Game.m_Game.StopGameCamera(b);
        if(b == true)
        {
            MonoSingleton<SoundManager>.instance.Play(CLIP_NAME.POPUP);
        }
        else
        {
            MonoSingleton<WorldManager>.instance.PopBackFunc();
        }
    }

    /// <summary>
    /// The back key is routed to OnClickClose before anything is shown. The callback is assigned
    /// last, after the labels are set.
    /// </summary>
    public void OpenGuiPopupConstruction(Construction con, CallBackFunc func, int sectionNumCode, int sectionLV, int time)
    {
        MonoSingleton<WorldManager>.instance.PushBackFunc(OnClickClose);

        m_Construction = con;
        OnOffGuiPopupConstruction(true);
        SetSprite(sectionNumCode);
        SetLabel(sectionNumCode, sectionLV, time);
        m_CallBackFunc = func;
    }

    private IEnumerator RemainTiming(int totalTime)
    {
        while (true)
        {
            if (m_Construction != null)
            {
                int reaminTime = m_Construction.GetRemainTime();

                m_LabelConstruction[LABEL_NAME.TIME].text = Util.GetTimeStringHHMMSS(reaminTime);

                int instantTime = Util.GetInstantTime(reaminTime); //분으로 강제 변환 

                m_LabelConstruction[LABEL_NAME.BTN_GOLD].text = Mathf.CeilToInt(instantTime * Define.INSTANT_GOLD).ToString();

                // At or above Define.ADS_REWARD_INSTALLTIME the ad reward is labelled as a time
                // cut; below it, it is labelled as instant completion.
                if (reaminTime >= Define.ADS_REWARD_INSTALLTIME)
                {
                    m_LabelConstruction[LABEL_NAME.BTN_TIME].text = str_15m;
                }
                else
                {
                    m_LabelConstruction[LABEL_NAME.BTN_TIME].text = MonoSingleton<Str>.instance.GetString(str_Instant);
                }

                // The ad button shows only when more than 60 seconds remain, at least one provider
                // is ready and no ad has been watched for this construction. For example, with 45
                // seconds left it is hidden whatever the providers report.
                btn_Ads.SetActive((reaminTime > 60) && (m_UnityAdsManager.CheckReady(REWARD_TYPE.CONSTRUCTION_TIME) || m_IronSourceManager.CheckReady()) && !m_Construction.GetSawAds());

                // Reaching zero closes the popup and ends the loop; a null construction does the
                // same below.
                if (reaminTime <= 0)
                {
                    OnOffGuiPopupConstruction(false);
                    break;
                }
            }
            else
            {
                OnOffGuiPopupConstruction(false);
                break;
            }

            // Yielding null repeats the loop once per frame.
            yield return null;
        }
    }

}
