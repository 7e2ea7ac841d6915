/*
 * Shows one purchasable booster card and applies the booster when it is clicked. Init looks up the
 * child labels and sprites once and loads a MarketingData row by key, and UpdateItem writes that
 * row onto the card. A click first requires the player to own at least one section, then spends
 * the card's price through ProcessNeedGoldTicket. It then saves one PrefMarketingInfo per targeted
 * section, chosen by marketing_type, each ending marketing_second seconds from now. Last, it
 * counts the purchase for achievements, closes the marketing popup and swaps an active boost
 * indicator for the bonus one.
 */
using UnityEngine;

public class ItemMarketing : MonoBehaviour
{
    private enum LABEL_TYPE
    {
        L_ItemGemCount = 0
       ,L_Name
       ,L_SubType
    }
    private enum SPRITE_TYPE
    {
        S_ItemBtnBack = 0
       ,S_Logo
    }

    /// <summary>
    /// Also serves as the first-Init flag: it stays null until Init has run once, and the one-time
    /// setup depends on that.
    /// </summary>
    private Transform myTF = null;
    private bool m_IsActive = false;
    
    private System.Collections.Generic.Dictionary<LABEL_TYPE, UILabel> m_DicLables;
    private System.Collections.Generic.Dictionary<SPRITE_TYPE, UISprite> m_DicSprites;

    /// <summary>
    /// Replaced through GetData's out parameter on every Init and UpdateItem(key); the refresh and
    /// click code always read the row loaded last.
    /// </summary>
    private MarketingData m_MarketingData = new MarketingData();

    /// <summary>
    /// Clears and drops both lookups; InitLabel and InitSprite rebuild them only when they are
    /// null.
    /// </summary>
    public void OnDestroy()
    {
        if (null != m_DicLables)
        {
            m_DicLables.Clear();
            m_DicLables = null;
        }

        if (null != m_DicSprites)
        {
            m_DicSprites.Clear();
            m_DicSprites = null;
        }
    }

    /// <summary>
    /// The child lookups and the click listener are wired only on the first call, so a pooled card
    /// can be re-initialised with another key without adding a second UIEventListener.
    /// </summary>
    public void Init(int key)
    {
        if (null == myTF)
        {
            myTF = GetComponent<Transform>();
            InitLabel();
            InitSprite();
            InitButton();
        }

        MonoSingleton<WorldManager>.instance.m_DataManager.m_MarketingTable.GetData(key, out m_MarketingData);

        UpdateItem();
    }

    private void InitLabel()
    {
        if (null == m_DicLables)
        {
            m_DicLables = new System.Collections.Generic.Dictionary<LABEL_TYPE, UILabel>();
            // The gem count label sits under BtnSection, so its path is written out, while the
            // other two labels use their enum member names as child paths, so renaming a member
            // changes the child found.
            m_DicLables.Add(LABEL_TYPE.L_ItemGemCount, myTF.Find("BtnSection/L_ItemGemCount").GetComponent<UILabel>());
            m_DicLables.Add(LABEL_TYPE.L_Name, myTF.Find(LABEL_TYPE.L_Name.ToString()).GetComponent<UILabel>());
            m_DicLables.Add(LABEL_TYPE.L_SubType, myTF.Find(LABEL_TYPE.L_SubType.ToString()).GetComponent<UILabel>());
        }
    }

    private void InitSprite()
    {
        if (null == m_DicSprites)
        {
            m_DicSprites = new System.Collections.Generic.Dictionary<SPRITE_TYPE, UISprite>();
            // Same scheme as the labels: the button background sits under BtnSection and the logo
            // is found by its enum name.
            m_DicSprites.Add(SPRITE_TYPE.S_ItemBtnBack, myTF.Find("BtnSection/S_ItemBtnBack").GetComponent<UISprite>());
            m_DicSprites.Add(SPRITE_TYPE.S_Logo, myTF.Find(SPRITE_TYPE.S_Logo.ToString()).GetComponent<UISprite>());
        }
    }

    private void InitButton()
    {
        // Reads the sprite cached by InitSprite, so it must run after it; the listener goes on
        // that sprite's GameObject, making it the clickable area.
        UIEventListener eventListener = m_DicSprites[SPRITE_TYPE.S_ItemBtnBack].gameObject.AddComponent<UIEventListener>();
        eventListener.onClick = OnClickItem;
    }

    public void UpdateItem()
    {
        SetActive(true);
        // The GameObject is renamed to the row's code, e.g. code 3 gives the name "3".
        gameObject.name = m_MarketingData.marketing_code.ToString();

        m_DicSprites[SPRITE_TYPE.S_ItemBtnBack].spriteName = m_MarketingData.marketing_btnimg;
        m_DicSprites[SPRITE_TYPE.S_Logo].spriteName = m_MarketingData.marketing_icon;
        m_DicLables[LABEL_TYPE.L_ItemGemCount].text = m_MarketingData.marketing_purchase.ToString();
        m_DicLables[LABEL_TYPE.L_Name].text = m_MarketingData.marketing_name_id;
        m_DicLables[LABEL_TYPE.L_SubType].text = m_MarketingData.marketing_des_id;
    }

    public void UpdateItem(int key)
    {
        MonoSingleton<WorldManager>.instance.m_DataManager.m_MarketingTable.GetData(key, out m_MarketingData);

        // 정보를 받아와서 UpdateItem 갱신
        UpdateItem();
    }

    public void Release()
    {
        SetActive(false);
    }

    /// <summary>
    /// Keeps ISACITVE in step with the GameObject's active state; UpdateItem and Release both go
    /// through here.
    /// </summary>
    private void SetActive(bool b)
    {
        ISACITVE = b;
        gameObject.SetActive(b);
    }

    public bool ISACITVE
    {
        get { return m_IsActive; }
        set { m_IsActive = value; }
    }

    public void OnClickItem(GameObject obj)
    {
        // Checked before paying, so no gems are taken when the player has no section to boost.
        if (MonoSingleton<WorldManager>.instance.m_Player.GetTotalSection() <= 0)
        {
            return;
        }

        int needGemCount = m_MarketingData.marketing_purchase;

        // A false result ends the click with no sound, booster, achievement count or popup change.
        if (false == MonoSingleton<WorldManager>.instance.m_Player.ProcessNeedGoldTicket(needGemCount))
        {
            return;
        }

        MonoSingleton<SoundManager>.instance.Play(CLIP_NAME.MARKETING);

        // Any other type saves no entries, but the steps after the switch still run.
        switch (m_MarketingData.marketing_type)
        {
            case MARKETING_TYPE.SECTION_BOOSTER:
                SectionBooster();
                break;
            case MARKETING_TYPE.SPACE_BOOSTER:
                SpaceBooster();
                break;
            case MARKETING_TYPE.DEPARTMENT_BOOSTER:
                DepartmentBooster();
                break;
            case MARKETING_TYPE.MEGA_BOOSTER:
                MegaBooster();
                break;
            default:
                break;
        }

        // Adds 1 to MARKET_COUNT per purchase, whatever the booster type.
        MonoSingleton<WorldManager>.instance.m_Player.SetAchieveCount(ACHIEVE_TYPE.MARKET_COUNT, 1);
        
        // The current scene is cast to Game, so a click while another scene type is current throws
        // InvalidCastException.
        Game game = (Game)MonoSingleton<WorldManager>.instance.GetCurScene();
        game.GetGuiManagerGame().m_GuiGameBottom.OnOffGuiPopupMarketing(false);
        // When the top bar shows the boost indicator, it is switched off and the bonus display
        // shown in its place.
        if (game.GetGuiManagerGame().m_GuiGameTop.GetActiveBoost())
        {
            game.GetGuiManagerGame().m_GuiGameTop.SetActiveBoost(false);
            game.GetGuiManagerGame().m_GuiGameTop.SetActiveBonus();
        }
    }

    private void SectionBooster()
    {
        // -1 means no section was picked, and then nothing is saved.
        int number = MonoSingleton<WorldManager>.instance.m_Player.GetRandomSection();

        if (-1 != number)
        {
            PrefMarketingInfo marketingInfo;
            marketingInfo.marketingIndex = m_MarketingData.marketing_code;
            marketingInfo.marketingNumber = number;
            // End time is now plus the row's duration, e.g. now 1000 and marketing_second 600 give
            // 1600.
            marketingInfo.endTime = Util.GetNowUnixTimeInt() + m_MarketingData.marketing_second;

            MonoSingleton<WorldManager>.instance.m_Player.SaveMarketing(marketingInfo);
        }
    }

    private void SpaceBooster()
    {
        // Saves one entry per returned floor section; an empty array saves nothing.
        int[] arrFloorSections =  MonoSingleton<WorldManager>.instance.m_Player.GetRandomFloorSections();

        if (0 < arrFloorSections.Length)
        {
            PrefMarketingInfo marketingInfo;

            for (int i = 0; i < arrFloorSections.Length; i++)
            {
                marketingInfo.marketingIndex = m_MarketingData.marketing_code;
                marketingInfo.marketingNumber = arrFloorSections[i];
                marketingInfo.endTime = Util.GetNowUnixTimeInt() + m_MarketingData.marketing_second;

                MonoSingleton<WorldManager>.instance.m_Player.SaveMarketing(marketingInfo);
            }
        }
    }
    
    private void DepartmentBooster()
    {
        // Department boosts the selected sections and Mega boosts all sections; both hand their
        // array to AddMarketingData.
        int[] arrSelects = MonoSingleton<WorldManager>.instance.m_Player.GetSelectSections();

        AddMarketingData(arrSelects);
    }

    private void MegaBooster()
    {
        int[] arrSelects = MonoSingleton<WorldManager>.instance.m_Player.GetAllSections();

        AddMarketingData(arrSelects);
    }

    /// <summary>
    /// Writes one entry per section number, each tagged with this card's code and ending
    /// marketing_second seconds after the clock read for it; an empty array saves nothing.
    /// </summary>
    private void AddMarketingData(int[] arrSelects)
    {
        if (0 < arrSelects.Length)
        {
            PrefMarketingInfo marketingInfo;

            for (int i = 0; i < arrSelects.Length; i++)
            {
                marketingInfo.marketingIndex = m_MarketingData.marketing_code;
                marketingInfo.marketingNumber = arrSelects[i];
                marketingInfo.endTime = Util.GetNowUnixTimeInt() + m_MarketingData.marketing_second;

                MonoSingleton<WorldManager>.instance.m_Player.SaveMarketing(marketingInfo);
            }
        }
    }
}
