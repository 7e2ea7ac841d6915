/*
 * Shows a popup for one shop section: its current level, what the next level adds, and the cash or
 * gold-ticket price to upgrade. It can also remove the section for a gold-ticket cost. Init must
 * run first: it finds child widgets under the window path, caches them in dictionaries, wires the
 * click handlers and hides the popup. OpenUpgrade then stores the floor shop, index and callback,
 * looks up the current and next level rows, and calls SelAllUI to fill every widget. Sprite setup
 * runs before label setup because SetLabelOthers reads the bonus percentages that SetSpritePPM and
 * SetSpriteMax store in the AddData slots. A successful upgrade invokes the stored callback once
 * and then clears it.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuiPopupUpgrade : MonoBehaviour
{
    /// <summary>
    /// Keys for m_DicLabel; each value is the UILabel that InitLabelSection finds under root.
    /// </summary>
    private enum LABEL_NAME
    {
        TITLE,
        SUB_TITLE,
        SP,

        INFO_UPGRADE_LEVEL,
        INFO_UPGRADE_SP,
        INFO_UPGRADE_PPM,
        INFO_UPGRADE_MAX,
        INFO_UPGRADE_CT,

        BTN_UPGRADE_CASH,
        BTN_UPGRADE_GOLD,

        MAX_UP,
        MAX_DOWN,
        PPM_UP,
        PPM_DOWN,
    }

    /// <summary>
    /// Keys for m_DicSprite and m_DicAddData. The eight PPM_ and MAX_ bonus keys appear in both
    /// dictionaries, and both dictionaries point at the same UISprite components.
    /// </summary>
    public enum SPRITE_NAME
    {
        SPRITE_TITLE,
        SPRITE_ICON,

        PPM_SALES_STAFF,
        PPM_SALES_MANAGER,
        PPM_DP_DIRECT,
        PPM_SC_CONVENIENT,
        PPM_S_03,

        MAX_SALES_SENIOR,
        MAX_SALES_MANAGER,
        SENIOR,

        MAX_DP_SENIOR,
        MAX_SC_CONVENIENT,

        INFO_UPGRADE_S_BtnBack,
        BTN_UPGRADE_CASH,
    }

    /// <summary>
    /// Prefix joined to every child name passed to Transform.Find, so each widget must sit under
    /// this path in the hierarchy.
    /// </summary>
    private readonly string root = "Anchor_Center/Window/";
    /// <summary>
    /// Back sprite names for the upgrade info panel: index 1 is used when the current level is at
    /// or above max minus one, index 0 otherwise.
    /// </summary>
    private string[] Btn_Back_Names = new string[] { "Info Upgrade01", "Info Upgrade02" };

    /// <summary>
    /// Supplied by OpenUpgrade and invoked after a paid upgrade; it is set to null after invoking,
    /// so it runs at most once per OpenUpgrade.
    /// </summary>
    public delegate void CallBackUpgrage();
    private CallBackUpgrage m_CallBackUpgrage;

    private Transform myTF;
    private GuiManager_Game m_GuiManager_Game;

    /// <summary>
    /// The upgrade info panel and both price buttons; SetBtnUpgrade shows or hides them according
    /// to the level data.
    /// </summary>
    private Transform m_BtnUpgradeCash;
    private Transform m_BtnUpgradeGold;
    private Transform m_InfoUpgrade;

    /// <summary>
    /// Built once by the Init helpers; the null checks there turn a repeated build into a no-op.
    /// </summary>
    private Dictionary<LABEL_NAME, UILabel> m_DicLabel;
    private Dictionary<SPRITE_NAME, UISprite> m_DicSprite;

    /// <summary>
    /// Set by OpenUpgrade; m_DataShopInfo[m_ShopIndex] is the section this popup describes.
    /// </summary>
    private DataFloorShop m_DataFloorShop;
    private int m_ShopIndex;

    /// <summary>
    /// Current level row and next level row from the section level table; code that uses the next
    /// row treats section_numcode &gt; 0 as "a next level exists".
    /// </summary>
    private SectionLevelData m_SectionLevelData;
    private SectionLevelData m_SectionUpgrade_LevelData;
    private SectionData m_SectionData;

    /// <summary>
    /// Eight bonus slots, each pairing an icon with a percentage that SetLabelOthers adds to the
    /// base MAX or PPM.
    /// </summary>
    private Dictionary<SPRITE_NAME, AddData> m_DicAddData;

    /// <summary>
    /// Wraps one bonus icon sprite and its percentage; the value is stored as a float and returned
    /// as a double by GetData.
    /// </summary>
    public class AddData
    {
        public UISprite sprite;
        public float data;

        public AddData(UISprite sprite)
        {
            this.sprite = sprite;
            this.data = 0;
        }

        public void SetSpriteName(string name)
        {
            sprite.spriteName = name;
        }

        public void SetData(float data)
        {
            this.data = data;
        }

        public double GetData()
        {
            return data;
        }

        /// <summary>
        /// Shows or hides the icon by activating or deactivating the sprite's GameObject.
        /// </summary>
        public void OnOffAddData(bool b)
        {
            sprite.gameObject.SetActive(b);
        }

        /// <summary>
        /// Sets the percentage back to 0 and hides the icon, so a slot that is not filled again
        /// adds nothing in SetLabelOthers.
        /// </summary>
        public void ReleaseAddData()
        {
            data = 0;
            OnOffAddData(false);
        }
    }

    /// <summary>
    /// Must be called before OpenUpgrade. The final hide also runs StopGameCamera(false) and
    /// PopBackFunc, the same as a normal close.
    /// </summary>
    public void Init( GuiManager_Game guiGame )
    {
        myTF = GetComponent<Transform>();
        m_GuiManager_Game = guiGame;

        // Transform.Find returns null for a missing path; these three transforms are used later
        // without a null check.
        m_BtnUpgradeCash = myTF.Find( root + "BtnUpgradeCash" );
        m_BtnUpgradeGold = myTF.Find( root + "BtnUpgradeGold" );
        m_InfoUpgrade = myTF.Find( root + "InfoUpgrade" );

        // Caches the labels, sprites and bonus slots, then attaches the click listeners.
        InitUI();
        InitButtonEvent();

        OnOffGuiPopupUpgrade( false );
    }

    private void InitUI()
    {
        InitLabelSection();
        InitBtnSection();
        InitSpriteSection();
        InitAddData();
    }

    /// <summary>
    /// Each Find is chained straight into GetComponent, so a missing child path throws here instead
    /// of producing a null entry.
    /// </summary>
    private void InitLabelSection()
    {
        if ( null == m_DicLabel )
        {
            m_DicLabel = new Dictionary<LABEL_NAME, UILabel>();
            m_DicLabel.Add( LABEL_NAME.TITLE, myTF.Find( root + "L_Title" ).GetComponent<UILabel>());
            m_DicLabel.Add(LABEL_NAME.SUB_TITLE, myTF.Find(root + "L_SubTitle").GetComponent<UILabel>());
            m_DicLabel.Add(LABEL_NAME.SP, myTF.Find(root + "L_SP").GetComponent<UILabel>());

            // INFO_ labels sit inside the InfoUpgrade panel and show the next level's gains; the
            // child names are kept as they appear in the scene.
            m_DicLabel.Add(LABEL_NAME.INFO_UPGRADE_LEVEL, myTF.Find(root + "InfoUpgrade/L_BtnName").GetComponent<UILabel>());
            m_DicLabel.Add(LABEL_NAME.INFO_UPGRADE_SP, myTF.Find(root + "InfoUpgrade/L_BtnSp").GetComponent<UILabel>());
            m_DicLabel.Add(LABEL_NAME.INFO_UPGRADE_PPM, myTF.Find(root + "InfoUpgrade/L_PPM").GetComponent<UILabel>());
            m_DicLabel.Add(LABEL_NAME.INFO_UPGRADE_MAX, myTF.Find(root + "InfoUpgrade/L_Max").GetComponent<UILabel>());
            m_DicLabel.Add(LABEL_NAME.INFO_UPGRADE_CT, myTF.Find(root + "InfoUpgrade/L_CT").GetComponent<UILabel>());

            // Price texts on the two upgrade buttons; SetLabelUpGrade writes them directly through
            // the indexer.
            m_DicLabel.Add(LABEL_NAME.BTN_UPGRADE_CASH, myTF.Find(root + "BtnUpgradeCash/L_Cash").GetComponent<UILabel>());
            m_DicLabel.Add(LABEL_NAME.BTN_UPGRADE_GOLD, myTF.Find(root + "BtnUpgradeGold/L_Gold").GetComponent<UILabel>());

            // The UP labels show the base value and the DOWN labels show the value after bonuses,
            // both computed in SetLabelOthers.
            m_DicLabel.Add(LABEL_NAME.MAX_UP, myTF.Find(root + "MaxSection/L_MaxCurrent").GetComponent<UILabel>());
            m_DicLabel.Add(LABEL_NAME.MAX_DOWN, myTF.Find(root + "MaxSection/L_MaxDown").GetComponent<UILabel>());

            m_DicLabel.Add(LABEL_NAME.PPM_UP, myTF.Find(root + "PPMSection/L_PPMCurrent").GetComponent<UILabel>());
            m_DicLabel.Add(LABEL_NAME.PPM_DOWN, myTF.Find(root + "PPMSection/L_PPMDown").GetComponent<UILabel>());
        }
    }

    private void InitBtnSection()
    {
    }

    /// <summary>
    /// Caches title, icon, bonus and button-back sprites; PPM_S_03 is cached here but has no
    /// AddData slot.
    /// </summary>
    private void InitSpriteSection()
    {
        if ( null == m_DicSprite )
        {
            m_DicSprite = new Dictionary<SPRITE_NAME, UISprite>();
            m_DicSprite.Add(SPRITE_NAME.SPRITE_TITLE, myTF.Find(root + "SpriteTitle").GetComponent<UISprite>());
            m_DicSprite.Add(SPRITE_NAME.SPRITE_ICON, myTF.Find(root + "SpriteIcon").GetComponent<UISprite>());

            m_DicSprite.Add(SPRITE_NAME.PPM_SALES_STAFF, myTF.Find(root + "PPMSection/S_SalesStaff").GetComponent<UISprite>());
            m_DicSprite.Add(SPRITE_NAME.PPM_SALES_MANAGER, myTF.Find(root + "PPMSection/S_SalesManager").GetComponent<UISprite>());
            m_DicSprite.Add(SPRITE_NAME.PPM_DP_DIRECT, myTF.Find(root + "PPMSection/S_DP_Direct").GetComponent<UISprite>());
            m_DicSprite.Add(SPRITE_NAME.PPM_SC_CONVENIENT, myTF.Find(root + "PPMSection/S_SC_Convenient").GetComponent<UISprite>());
            m_DicSprite.Add(SPRITE_NAME.PPM_S_03, myTF.Find(root + "PPMSection/S_03").GetComponent<UISprite>());

            m_DicSprite.Add(SPRITE_NAME.MAX_SALES_SENIOR, myTF.Find(root + "MaxSection/S_SalesSenior").GetComponent<UISprite>());
            m_DicSprite.Add(SPRITE_NAME.MAX_SALES_MANAGER, myTF.Find(root + "MaxSection/S_SalesManagerSenior").GetComponent<UISprite>());
            m_DicSprite.Add(SPRITE_NAME.MAX_DP_SENIOR, myTF.Find(root + "MaxSection/S_DP_Senior").GetComponent<UISprite>());
            m_DicSprite.Add(SPRITE_NAME.MAX_SC_CONVENIENT, myTF.Find(root + "MaxSection/S_SC_Convenient").GetComponent<UISprite>());

            m_DicSprite.Add(SPRITE_NAME.INFO_UPGRADE_S_BtnBack, myTF.Find(root + "InfoUpgrade/S_BtnBack").GetComponent<UISprite>());
            m_DicSprite.Add(SPRITE_NAME.BTN_UPGRADE_CASH, myTF.Find(root + "BtnUpgradeCash/S_BtnBack").GetComponent<UISprite>());
        }
    }

    /// <summary>
    /// Re-finds the same children as InitSpriteSection, so each AddData wraps the same sprite
    /// component as the matching m_DicSprite entry.
    /// </summary>
    private void InitAddData()
    {
        if ( null == m_DicAddData )
        {
            m_DicAddData = new Dictionary<SPRITE_NAME, AddData>();

            AddData add = new AddData(myTF.Find(root + "PPMSection/S_SalesStaff").GetComponent<UISprite>());
            m_DicAddData.Add(SPRITE_NAME.PPM_SALES_STAFF, add);

            add = new AddData(myTF.Find(root + "PPMSection/S_SalesManager").GetComponent<UISprite>());
            m_DicAddData.Add(SPRITE_NAME.PPM_SALES_MANAGER, add);

            add = new AddData(myTF.Find(root + "PPMSection/S_DP_Direct").GetComponent<UISprite>());
            m_DicAddData.Add(SPRITE_NAME.PPM_DP_DIRECT, add);

            add = new AddData(myTF.Find(root + "PPMSection/S_SC_Convenient").GetComponent<UISprite>());
            m_DicAddData.Add(SPRITE_NAME.PPM_SC_CONVENIENT, add);

            add = new AddData(myTF.Find(root + "MaxSection/S_SalesSenior").GetComponent<UISprite>());
            m_DicAddData.Add(SPRITE_NAME.MAX_SALES_SENIOR, add);

            add = new AddData(myTF.Find(root + "MaxSection/S_SalesManagerSenior").GetComponent<UISprite>());
            m_DicAddData.Add(SPRITE_NAME.MAX_SALES_MANAGER, add);

            add = new AddData(myTF.Find(root + "MaxSection/S_DP_Senior").GetComponent<UISprite>());
            m_DicAddData.Add(SPRITE_NAME.MAX_DP_SENIOR, add);

            add = new AddData(myTF.Find(root + "MaxSection/S_SC_Convenient").GetComponent<UISprite>());
            m_DicAddData.Add(SPRITE_NAME.MAX_SC_CONVENIENT, add);
        }
    }

    /// <summary>
    /// AddComponent attaches a fresh UIEventListener on every call. Clicking the background or the
    /// close button closes the popup, and the demolish button starts OnClickRemove.
    /// </summary>
    private void InitButtonEvent()
    {
        myTF.Find("Anchor_Center/Background").gameObject.AddComponent<UIEventListener>().onClick = OnClickClose;
        myTF.Find( root + "BtnClose").gameObject.AddComponent<UIEventListener>().onClick = OnClickClose;
        myTF.Find(root + "BtnUpgradeCash").gameObject.AddComponent<UIEventListener>().onClick = OnClickUpgradeCash;
        myTF.Find(root + "BtnUpgradeGold").gameObject.AddComponent<UIEventListener>().onClick = OnClickUpgradeGold;
        myTF.Find(root + "BtnDemolish").gameObject.AddComponent<UIEventListener>().onClick = OnClickRemove;
    }

    /// <summary>
    /// The sprite methods must run first because they reset and fill the AddData percentages that
    /// SetLabelOthers reads; SetBtnUpgrade runs last to decide which panels stay visible.
    /// </summary>
    private void SelAllUI()
    {
        SetSprite();
        SetSpritePPM();
        SetSpriteMax();

        SetLabelTitle();
        SetLabelRemove();
        SetLabelUpGrade();
        SetLabelOthers();

        SetBtnUpgrade();
    }

    /// <summary>
    /// Writes only when the key is registered. Code that indexes m_DicLabel directly skips this
    /// check and relies on every key being added in InitLabelSection.
    /// </summary>
    private void SetLable( LABEL_NAME labelName, string text )
    {
        if ( m_DicLabel.ContainsKey(labelName) )
        {
            m_DicLabel[labelName].text = text;
        }
    }

    /// <summary>
    /// At or above the system max level the title is a star plus the localized section name; below
    /// it the title is "LV.n name". For example, level 3 with max 10 gives "LV.3 " plus the name.
    /// </summary>
    private void SetLabelTitle()
    {
        if ( m_DataFloorShop.m_DataShopInfo[m_ShopIndex].sectionLevel >= MonoSingleton<WorldManager>.instance.m_DataManager.m_SystemTable.GetMaxSectionLevel() )
        {
            SetLable(LABEL_NAME.TITLE, "★" + MonoSingleton<Str>.instance.Get(m_SectionData.section_name_id) );
        }
        else
        {
            SetLable(LABEL_NAME.TITLE, string.Format("LV.{0} {1}", m_DataFloorShop.m_DataShopInfo[m_ShopIndex].sectionLevel.ToString(), MonoSingleton<Str>.instance.Get( m_SectionData.section_name_id ) ) );
        }

        // Subtitle is the department string for the section type parsed from the numcode, followed
        // by the localized "SYSTEM_DEPARTMENT" text.
        SetLable(LABEL_NAME.SUB_TITLE, string.Format("{0} {1}", MonoSingleton<WorldManager>.instance.GetDepartMentString(Util.ParseSectionType( m_SectionLevelData.section_numcode )), MonoSingleton<Str>.instance.Get("SYSTEM_DEPARTMENT")));
        SetLable(LABEL_NAME.SP, m_SectionLevelData.section_sp.ToString() );
    }

    private void SetLabelRemove()
    {
    }

    /// <summary>
    /// The threshold is max minus one, because from that level the next step is the star level.
    /// With max 10, level 9 shows a 45-point star, while level 5 shows "LV" plus the next row's
    /// level at 22 points.
    /// </summary>
    private void SetLabelUpGrade()
    {
        if ( m_SectionLevelData.section_level >= MonoSingleton<WorldManager>.instance.m_DataManager.m_SystemTable.GetMaxSectionLevel()-1 )
        {
            m_DicLabel[LABEL_NAME.INFO_UPGRADE_LEVEL].fontSize = 45;
            SetLable( LABEL_NAME.INFO_UPGRADE_LEVEL, " ★ " );
        }
        else
        {
            m_DicLabel[LABEL_NAME.INFO_UPGRADE_LEVEL].fontSize = 22;
            SetLable( LABEL_NAME.INFO_UPGRADE_LEVEL, "LV" + m_SectionUpgrade_LevelData.section_level.ToString() );
        }

        // A next level exists, so each line shows next minus current. For example, section_sp of
        // 120 now and 150 next shows "30 ▲"; "N0" adds group separators and no decimals.
        if ( m_SectionUpgrade_LevelData.section_numcode > 0 )
        {
            int sp = m_SectionUpgrade_LevelData.section_sp - m_SectionLevelData.section_sp;
            SetLable(LABEL_NAME.INFO_UPGRADE_SP, string.Format("{0} {1} ▲", MonoSingleton<Str>.instance.Get("SECTION_info_popup_upgrade_info"), sp.ToString("N0")));
            SetLable(LABEL_NAME.INFO_UPGRADE_PPM, string.Format("{0} {1} ▲", MonoSingleton<Str>.instance.Get("SECTION_info_popup_1"), (m_SectionUpgrade_LevelData.section_def_ppm - m_SectionLevelData.section_def_ppm).ToString("N0")));
            SetLable(LABEL_NAME.INFO_UPGRADE_MAX, string.Format("{0} {1} ▲", MonoSingleton<Str>.instance.Get("SECTION_info_popup_2"), (m_SectionUpgrade_LevelData.section_def_max - m_SectionLevelData.section_def_max).ToString("N0")));

            // A positive install time is shown as hours, minutes and seconds through Util; zero or
            // less shows "-".
            if ( m_SectionUpgrade_LevelData.section_install_second > 0 )
            {
                SetLable(LABEL_NAME.INFO_UPGRADE_CT, string.Format("{0} {1}", MonoSingleton<Str>.instance.Get("SECTION_info_popup_3"), Util.GetTimeStringHHMMSS(m_SectionUpgrade_LevelData.section_install_second)));
            } else
            {
                SetLable(LABEL_NAME.INFO_UPGRADE_CT, string.Format("{0} {1}", MonoSingleton<Str>.instance.Get("SECTION_info_popup_3"), "-"));
            }

            m_DicLabel[LABEL_NAME.BTN_UPGRADE_CASH].text = m_SectionUpgrade_LevelData.section_purchase_cash.ToString("N0");
            m_DicLabel[LABEL_NAME.BTN_UPGRADE_GOLD].text = m_SectionUpgrade_LevelData.section_purchase_goldticket.ToString("N0");
        }
        else
        {
            SetLable(LABEL_NAME.INFO_UPGRADE_SP, string.Format("{0} {1}", MonoSingleton<Str>.instance.Get("SECTION_info_popup_upgrade_info"), "-" ));
            SetLable(LABEL_NAME.INFO_UPGRADE_PPM, string.Format("{0} {1}", MonoSingleton<Str>.instance.Get("SECTION_info_popup_1"), "-"));
            SetLable(LABEL_NAME.INFO_UPGRADE_MAX, string.Format("{0} {1}", MonoSingleton<Str>.instance.Get("SECTION_info_popup_2"), "-"));
            SetLable(LABEL_NAME.INFO_UPGRADE_CT, string.Format("{0} {1}", MonoSingleton<Str>.instance.Get("SECTION_info_popup_3"), "-"));

            SetLable(LABEL_NAME.BTN_UPGRADE_CASH, "-");
        }
    }

    /// <summary>
    /// MAX bonuses are applied to the unreduced base. Each slot adds (int)(base × percent × 0.01),
    /// so base 1000 with 10% and 5% slots gives 1000 + 100 + 50 = 1150.
    /// </summary>
    private void SetLabelOthers()
    {
        double up_max = m_SectionLevelData.section_def_max;
        SetLable(LABEL_NAME.MAX_UP, string.Format( "MAX: {0: #,###0}", up_max));

        double down_max = up_max;
        down_max += (int)(up_max * m_DicAddData[SPRITE_NAME.MAX_SALES_SENIOR].GetData() * 0.01);
        down_max += (int)(up_max * m_DicAddData[SPRITE_NAME.MAX_SALES_MANAGER].GetData() * 0.01);
        down_max += (int)(up_max * m_DicAddData[SPRITE_NAME.MAX_DP_SENIOR].GetData() * 0.01);
        down_max += (int)(up_max * m_DicAddData[SPRITE_NAME.MAX_SC_CONVENIENT].GetData() * 0.01);
        SetLable(LABEL_NAME.MAX_DOWN, string.Format("MAX: {0: #,###0}", down_max));

        // PPM_UP shows the raw base; the CSI reduction below only affects the value shown in
        // PPM_DOWN.
        double up_ppm = m_SectionLevelData.section_def_ppm;
        SetLable(LABEL_NAME.PPM_UP, string.Format("PPM: {0: #,###0}", up_ppm));

        // The base is first cut by the CSI max percent from the top GUI: base 200 with CSI 20
        // gives 200 × 80 × 0.01 = 160. Each PPM bonus is then truncated against that reduced
        // value, so a 10% slot adds 16, making 176.
        int csiMax = m_GuiManager_Game.m_GuiGameTop.GetCsiMax();
        up_ppm = (up_ppm * (100 - csiMax)) * 0.01;

        double down_ppm = up_ppm;
        down_ppm += (int)(up_ppm * m_DicAddData[SPRITE_NAME.PPM_SALES_STAFF].GetData() * 0.01);
        down_ppm += (int)(up_ppm * m_DicAddData[SPRITE_NAME.PPM_SALES_MANAGER].GetData() * 0.01);
        down_ppm += (int)(up_ppm * m_DicAddData[SPRITE_NAME.PPM_DP_DIRECT].GetData() * 0.01);
        down_ppm += (int)(up_ppm * m_DicAddData[SPRITE_NAME.PPM_SC_CONVENIENT].GetData() * 0.01);

        // When the player's market value for this section is above 1, the total is multiplied by
        // that value and by the staff popup's total marketing factor, then truncated. For example,
        // 176 × 2 × 1.5 = 528.
        if ( MonoSingleton<WorldManager>.instance.m_Player.GetCheckMarketValue( m_DataFloorShop.m_DataShopInfo[m_ShopIndex].section_numcode) > 1)
        {
            Game game = MonoSingleton<WorldManager>.instance.GetCurScene() as Game;
            GuiPopupStaff guiPopupStaff = game.GetGuiManagerGame().m_GuiGameBottom.GetGuiPopupStaff();
            float addTotalMarketing = 1.0f;
            addTotalMarketing = guiPopupStaff.GetAddTotalMarketing();

            down_ppm = (int)(down_ppm * MonoSingleton<WorldManager>.instance.m_Player.GetCheckMarketValue(m_DataFloorShop.m_DataShopInfo[m_ShopIndex].section_numcode) * addTotalMarketing);
        }

        SetLable(LABEL_NAME.PPM_DOWN, string.Format("PPM: {0: #,###0}", down_ppm));
    }

    /// <summary>
    /// The title sprite and icon atlas come from the section type parsed from the shop's numcode;
    /// the icon sprite is the section's thumbnail name.
    /// </summary>
    private void SetSprite()
    {
        string spriteName = MonoSingleton<WorldManager>.instance.GetSpriteName(Util.ParseSectionType(m_DataFloorShop.m_DataShopInfo[m_ShopIndex].section_numcode));
        m_DicSprite[SPRITE_NAME.SPRITE_TITLE].spriteName = spriteName;

        UIAtlas atlas = MonoSingleton<WorldManager>.instance.GetSectionAtlas(Util.ParseSectionType(m_DataFloorShop.m_DataShopInfo[m_ShopIndex].section_numcode));
        m_DicSprite[SPRITE_NAME.SPRITE_ICON].atlas = atlas;
        m_DicSprite[SPRITE_NAME.SPRITE_ICON].spriteName = m_SectionData.section_img_thumbnail;

        // Uses the same max-minus-one threshold as SetLabelUpGrade, so the back sprite changes
        // together with the star label.
        if ( m_SectionLevelData.section_level >= MonoSingleton<WorldManager>.instance.m_DataManager.m_SystemTable.GetMaxSectionLevel()-1 )
        {
            m_DicSprite[SPRITE_NAME.INFO_UPGRADE_S_BtnBack].spriteName = Btn_Back_Names[1];
        }
        else
        {
            m_DicSprite[SPRITE_NAME.INFO_UPGRADE_S_BtnBack].spriteName = Btn_Back_Names[0];
        }


        // The unlock department code picks the cash button background: codes 11 to 21 each map to
        // a department sprite, and any other code uses "section_button_off".
        switch (m_SectionLevelData.section_unlock_dept_code)
        {
            case 11:
                m_DicSprite[SPRITE_NAME.BTN_UPGRADE_CASH].spriteName = "section_button_Grocery";
                break;

            case 12:
                m_DicSprite[SPRITE_NAME.BTN_UPGRADE_CASH].spriteName = "section_button_Household";
                break;

            case 13:
                m_DicSprite[SPRITE_NAME.BTN_UPGRADE_CASH].spriteName = "section_button_Electronic";
                break;

            case 14:
                m_DicSprite[SPRITE_NAME.BTN_UPGRADE_CASH].spriteName = "section_button_Fashion";
                break;

            case 15:
                m_DicSprite[SPRITE_NAME.BTN_UPGRADE_CASH].spriteName = "section_button_Sports";
                break;

            case 16:
                m_DicSprite[SPRITE_NAME.BTN_UPGRADE_CASH].spriteName = "section_button_Automovie";
                break;

            case 17:
                m_DicSprite[SPRITE_NAME.BTN_UPGRADE_CASH].spriteName = "section_button_Toy";
                break;

            case 18:
                m_DicSprite[SPRITE_NAME.BTN_UPGRADE_CASH].spriteName = "section_button_Dining";
                break;

            case 19:
                m_DicSprite[SPRITE_NAME.BTN_UPGRADE_CASH].spriteName = "section_button_Entertainment";
                break;

            case 20:
                m_DicSprite[SPRITE_NAME.BTN_UPGRADE_CASH].spriteName = "section_button_Pet";
                break;

            case 21:
                m_DicSprite[SPRITE_NAME.BTN_UPGRADE_CASH].spriteName = "section_button_Beauty";
                break;

            default:
                m_DicSprite[SPRITE_NAME.BTN_UPGRADE_CASH].spriteName = "section_button_off";
                break;
        }
    }

    /// <summary>
    /// Clears all four PPM slots first, so bonuses from a previously opened section do not carry
    /// over. Staff entries whose code is -1 are skipped.
    /// </summary>
    private void SetSpritePPM()
    {
        AllOffPPMSprite();

        for ( int i=0; i<m_DataFloorShop.m_DataStaffs.Length; ++i )
        {
            if ( -1 != m_DataFloorShop.m_DataStaffs[i].GetStaffCode() )
            {
                EmployeeData emp;
                MonoSingleton<WorldManager>.instance.m_DataManager.m_EmployeeTable.GetData( m_DataFloorShop.m_DataStaffs[i].GetStaffCode(), out emp );

                // Sales staff and sales managers use the staff code as the icon name. The icon is
                // visible only when the entry is active, and the percentage is stored only when
                // active. If two entries share a duty, the later one sets the icon and visibility,
                // but only an active one replaces the percentage.
                switch( emp.employee_duty )
                {
                    case EMPLOYEE_TYPE.SALES_STAFF:
                        m_DicAddData[SPRITE_NAME.PPM_SALES_STAFF].OnOffAddData( m_DataFloorShop.m_DataStaffs[i].GetActive() );
                        m_DicAddData[SPRITE_NAME.PPM_SALES_STAFF].SetSpriteName(m_DataFloorShop.m_DataStaffs[i].GetStaffCode().ToString() );
                        if ( true == m_DataFloorShop.m_DataStaffs[i].GetActive() )
                        {
                            m_DicAddData[SPRITE_NAME.PPM_SALES_STAFF].SetData(emp.employee_value);
                        }
                        break;

                    case EMPLOYEE_TYPE.SALES_MANAGER:
                        m_DicAddData[SPRITE_NAME.PPM_SALES_MANAGER].OnOffAddData( m_DataFloorShop.m_DataStaffs[i].GetActive() );
                        m_DicAddData[SPRITE_NAME.PPM_SALES_MANAGER].SetSpriteName(m_DataFloorShop.m_DataStaffs[i].GetStaffCode().ToString());
                        if (true == m_DataFloorShop.m_DataStaffs[i].GetActive())
                        {
                            m_DicAddData[SPRITE_NAME.PPM_SALES_MANAGER].SetData(emp.employee_value);
                        }
                        break;
                }
            }
        }

        // From the HQ list, the first department director whose department matches this section's
        // parsed type fills the PPM_DP_DIRECT slot; its image file name becomes the sprite name.
        List<EmployeeData> listData = m_GuiManager_Game.m_GuiGameBottom.GetGuiPopupStaff().m_ListHQ;
        List<EmployeeData> tempData = listData.FindAll(data => data.employee_duty == EMPLOYEE_TYPE.DEPARTMENT_DIRECTOR);
        if (tempData.Count >= 0)
        {
            for (int i = 0; i < tempData.Count; ++i)
            {
                if (tempData[i].employee_department == (DEPARTMENT_TYPE)Util.ParseSectionType(m_DataFloorShop.m_DataShopInfo[m_ShopIndex].section_numcode))
                {
                    m_DicAddData[SPRITE_NAME.PPM_DP_DIRECT].OnOffAddData(true );
                    m_DicAddData[SPRITE_NAME.PPM_DP_DIRECT].SetSpriteName(tempData[i].employee_image_file.ToString() );
                    m_DicAddData[SPRITE_NAME.PPM_DP_DIRECT].SetData(tempData[i].employee_value);
                    break;
                }
            }
        }

        // The icon shows whether marketing is active for the section; this slot's percentage is
        // not set here, so it stays at the 0 left by AllOffPPMSprite.
        bool isMarketing = MonoSingleton<WorldManager>.instance.m_Player.GetCheckMarketing(m_DataFloorShop.m_DataShopInfo[m_ShopIndex].section_numcode);
        m_DicAddData[SPRITE_NAME.PPM_SC_CONVENIENT].OnOffAddData( isMarketing );
        m_DicAddData[SPRITE_NAME.PPM_SC_CONVENIENT].SetSpriteName( "Icon_pop_05" );

        // Shows the top GUI's CSI grade sprite, matching the CSI percent that SetLabelOthers
        // subtracts from PPM.
        m_DicSprite[SPRITE_NAME.PPM_S_03].spriteName = m_GuiManager_Game.m_GuiGameTop.GetCsiGrageSpriteName();
    }

    /// <summary>
    /// Same pattern as SetSpritePPM, but for the MAX bonuses: senior sales staff and senior
    /// managers come from the floor's staff entries, and a senior director comes from the HQ list,
    /// matched by department.
    /// </summary>
    private void SetSpriteMax()
    {
        AllOffMaxSprite();

        for (int i = 0; i < m_DataFloorShop.m_DataStaffs.Length; ++i)
        {
            if (-1 != m_DataFloorShop.m_DataStaffs[i].GetStaffCode())
            {
                EmployeeData emp;
                MonoSingleton<WorldManager>.instance.m_DataManager.m_EmployeeTable.GetData(m_DataFloorShop.m_DataStaffs[i].GetStaffCode(), out emp);
                switch (emp.employee_duty)
                {
                    case EMPLOYEE_TYPE.SENIOR_SALES_STAFF:
                        m_DicAddData[SPRITE_NAME.MAX_SALES_SENIOR].OnOffAddData(m_DataFloorShop.m_DataStaffs[i].GetActive());
                        m_DicAddData[SPRITE_NAME.MAX_SALES_SENIOR].SetSpriteName(m_DataFloorShop.m_DataStaffs[i].GetStaffCode().ToString());
                        if (true == m_DataFloorShop.m_DataStaffs[i].GetActive())
                        {
                            m_DicAddData[SPRITE_NAME.MAX_SALES_SENIOR].SetData(emp.employee_value);
                        }
                        break;

                    case EMPLOYEE_TYPE.SENIOR_SALES_MANAGER:
                        m_DicAddData[SPRITE_NAME.MAX_SALES_MANAGER].OnOffAddData(m_DataFloorShop.m_DataStaffs[i].GetActive());
                        m_DicAddData[SPRITE_NAME.MAX_SALES_MANAGER].SetSpriteName(m_DataFloorShop.m_DataStaffs[i].GetStaffCode().ToString());
                        if (true == m_DataFloorShop.m_DataStaffs[i].GetActive())
                        {
                            m_DicAddData[SPRITE_NAME.MAX_SALES_MANAGER].SetData(emp.employee_value);
                        }
                        break;
                }
            }
        }

        List<EmployeeData> listData = m_GuiManager_Game.m_GuiGameBottom.GetGuiPopupStaff().m_ListHQ;
        List<EmployeeData> tempData = listData.FindAll(data => data.employee_duty == EMPLOYEE_TYPE.DEPARTMENT_SENIOR_DIRECTOR );
        if (tempData.Count >= 0)
        {
            for (int i = 0; i < tempData.Count; ++i)
            {
                if (tempData[i].employee_department == (DEPARTMENT_TYPE)Util.ParseSectionType(m_DataFloorShop.m_DataShopInfo[m_ShopIndex].section_numcode))
                {
                    m_DicAddData[SPRITE_NAME.MAX_DP_SENIOR].OnOffAddData(true);
                    m_DicAddData[SPRITE_NAME.MAX_DP_SENIOR].SetSpriteName(tempData[i].employee_image_file.ToString());
                    m_DicAddData[SPRITE_NAME.MAX_DP_SENIOR].SetData(tempData[i].employee_value);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Section_upgradable of 0 hides the info panel and both buttons. Otherwise the next level's
    /// purchase type decides: 0 shows cash only, 1 shows both, and 2 shows gold only; any other
    /// value leaves the buttons as they were.
    /// </summary>
    private void SetBtnUpgrade()
    {
        if ( 0 == m_SectionLevelData.section_upgradable )
        {
            m_InfoUpgrade.gameObject.SetActive(false);
            m_BtnUpgradeCash.gameObject.SetActive(false);
            m_BtnUpgradeGold.gameObject.SetActive(false);
        }
        else
        {
            if ( 0 == m_SectionUpgrade_LevelData.section_purchase_type )
            {
                m_InfoUpgrade.gameObject.SetActive(true);
                m_BtnUpgradeCash.gameObject.SetActive(true);
                m_BtnUpgradeGold.gameObject.SetActive(false);
            }
            else if ( 1 == m_SectionUpgrade_LevelData.section_purchase_type )
            {
                m_InfoUpgrade.gameObject.SetActive(true);
                m_BtnUpgradeCash.gameObject.SetActive(true);
                m_BtnUpgradeGold.gameObject.SetActive(true);
            }
            else if ( 2 == m_SectionUpgrade_LevelData.section_purchase_type )
            {
                m_InfoUpgrade.gameObject.SetActive(true);
                m_BtnUpgradeCash.gameObject.SetActive(false);
                m_BtnUpgradeGold.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Opening also stops the game camera and plays the popup sound. Closing restarts the camera
    /// and pops the back function pushed in OpenUpgrade.
    /// </summary>
    public void OnOffGuiPopupUpgrade(bool b)
    {
        myTF.gameObject.SetActive(b);
        m_GuiManager_Game.m_Game.StopGameCamera( b );
        if ( true == b )
        {
            MonoSingleton<SoundManager>.instance.Play(CLIP_NAME.POPUP);
        }

        if ( false == b )
        {
            MonoSingleton<WorldManager>.instance.PopBackFunc();
        }
    }

    //=============================================================
    // Logic
    //=============================================================
    public void OpenUpgrade(DataFloorShop dataFloorShop, int selShopIndex, CallBackUpgrage callBackUpgrade )
    {
        // Registers OnClickClose as the back action; every close path reaches the PopBackFunc call
        // that removes it.
        MonoSingleton<WorldManager>.instance.PushBackFunc(OnClickClose);

        m_DataFloorShop = dataFloorShop;
        m_ShopIndex = selShopIndex;
        m_CallBackUpgrage = callBackUpgrade;
        
        // Fresh rows stop a failed lookup from reusing the previous section's data.
        m_SectionLevelData = new SectionLevelData();
        m_SectionUpgrade_LevelData = new SectionLevelData();

        int sectionNum = m_DataFloorShop.m_DataShopInfo[selShopIndex].section_numcode;
        int sectionLV = m_DataFloorShop.m_DataShopInfo[selShopIndex].sectionLevel;

        // Fills m_SectionData and loads all level rows for this section, then takes the rows for
        // sectionLV and sectionLV + 1. For example, level 4 selects rows 4 and 5, and a missing
        // row keeps its fresh default.
        MonoSingleton<WorldManager>.instance.m_DataManager.m_SectionTable.GetSectionData(sectionNum, out m_SectionData);
        List<SectionLevelData> tempList = MonoSingleton<WorldManager>.instance.m_DataManager.m_SectionLevelTable.GetListSectionType(sectionNum);

        int idx = tempList.FindIndex(temp => temp.section_level == sectionLV);
        if (idx >= 0)
        {
            m_SectionLevelData = tempList[idx];
        }

        int nextIdx = tempList.FindIndex(temp => temp.section_level == (sectionLV + 1));
        if (nextIdx >= 0)
        {
            m_SectionUpgrade_LevelData = tempList[nextIdx];
        }

        // Fills every widget from the rows just found, then shows the popup.
        SelAllUI();
        OnOffGuiPopupUpgrade(true);
    }

    /// <summary>
    /// Resets the four PPM bonus slots to 0 and hides their icons.
    /// </summary>
    public void AllOffPPMSprite()
    {
        m_DicAddData[SPRITE_NAME.PPM_SALES_STAFF].ReleaseAddData();
        m_DicAddData[SPRITE_NAME.PPM_SALES_MANAGER].ReleaseAddData();
        m_DicAddData[SPRITE_NAME.PPM_DP_DIRECT].ReleaseAddData();
        m_DicAddData[SPRITE_NAME.PPM_SC_CONVENIENT].ReleaseAddData();
    }

    /// <summary>
    /// Resets the four MAX bonus slots to 0 and hides their icons.
    /// </summary>
    public void AllOffMaxSprite()
    {
        m_DicAddData[SPRITE_NAME.MAX_SALES_SENIOR].ReleaseAddData();
        m_DicAddData[SPRITE_NAME.MAX_SALES_MANAGER].ReleaseAddData();
        m_DicAddData[SPRITE_NAME.MAX_DP_SENIOR].ReleaseAddData();
        m_DicAddData[SPRITE_NAME.MAX_SC_CONVENIENT].ReleaseAddData();
    }

    //=============================================================
    // Event
    //=============================================================
    public void OnClickClose(GameObject obj)
    {
        // Also used as the back-function action, so a back press plays the touch sound and closes
        // the popup the same way.
        MonoSingleton<SoundManager>.instance.Play(CLIP_NAME.TOUCH);
        OnOffGuiPopupUpgrade( false );
    }

    public void OnClickUpgradeCash(GameObject obj)
    {
        // Payment comes first: if ProcessNeedMoney returns false, the handler returns with the
        // popup still open.
        double needCash = m_SectionUpgrade_LevelData.section_purchase_cash;
        if (false == MonoSingleton<WorldManager>.instance.m_Player.ProcessNeedMoney(needCash))
        {
            return;
        }

        // The upgrade goes ahead only when a callback is still stored and a next level exists;
        // otherwise the "Upgrade Full" message box is shown.
        if (null != m_CallBackUpgrage && 0 < m_SectionUpgrade_LevelData.section_numcode)
        {
            MonoSingleton<SoundManager>.instance.Play(CLIP_NAME.ADD);
            OnOffGuiPopupUpgrade( false );

            if ( null != m_CallBackUpgrage )
            {
                m_CallBackUpgrage.Invoke();
                m_CallBackUpgrage = null;
            }

            MonoSingleton<WorldManager>.instance.m_Player.SetAchieveCount( ACHIEVE_TYPE.SECTION_UPGRADE_COUNT, 1 );
            // This check runs after the callback, so it sees whatever level the callback left on
            // the shop info. The star achievement counts only once the level is above max minus
            // one.
            if ( m_DataFloorShop.m_DataShopInfo[m_ShopIndex].sectionLevel > MonoSingleton<WorldManager>.instance.m_DataManager.m_SystemTable.GetMaxSectionLevel() - 1 )
            {
                MonoSingleton<WorldManager>.instance.m_Player.SetAchieveCount( ACHIEVE_TYPE.STAR_SECTION_COUNT, 1 );
            }
        }
        else
        {
            MonoSingleton<MessageBox>.instance.CreateMgsBox(MonoSingleton<Str>.instance.GetString("HQ_popup_upgrade_check_title"), "Upgrade Full", MSGBOX_TYPE.OK, null);
        }
    }

    public void OnClickUpgradeGold(GameObject obj)
    {
        // Same flow as the cash handler, but it charges gold tickets through
        // ProcessNeedGoldTicket.
        double needGoldTicket = m_SectionUpgrade_LevelData.section_purchase_goldticket;
        if (false == MonoSingleton<WorldManager>.instance.m_Player.ProcessNeedGoldTicket(needGoldTicket))
        {
            return;
        }


        if (null != m_CallBackUpgrage && 0 < m_SectionUpgrade_LevelData.section_numcode)
        {
            MonoSingleton<SoundManager>.instance.Play(CLIP_NAME.ADD);
            OnOffGuiPopupUpgrade(false);

            if (null != m_CallBackUpgrage)
            {
                m_CallBackUpgrage.Invoke();
                m_CallBackUpgrage = null;
            }

            // After a gold upgrade, the next level's cash price is added to the player's total
            // gained money.
            MonoSingleton<WorldManager>.instance.m_Player.AddTotalGainMoney(m_SectionUpgrade_LevelData.section_purchase_cash);
            MonoSingleton<WorldManager>.instance.m_Player.SetAchieveCount(ACHIEVE_TYPE.SECTION_UPGRADE_COUNT, 1);
            if (m_DataFloorShop.m_DataShopInfo[m_ShopIndex].sectionLevel > MonoSingleton<WorldManager>.instance.m_DataManager.m_SystemTable.GetMaxSectionLevel() - 1)
            {
                MonoSingleton<WorldManager>.instance.m_Player.SetAchieveCount(ACHIEVE_TYPE.STAR_SECTION_COUNT, 1);
            }
        }
        else
        {
            MonoSingleton<MessageBox>.instance.CreateMgsBox(MonoSingleton<Str>.instance.GetString("HQ_popup_upgrade_check_title"), "Upgrade Full", MSGBOX_TYPE.OK, null);
        }
    }

    public void OnClickRemove(GameObject obj)
    {
        // Removal is offered only when the current level row was found; the confirm box routes the
        // answer to CallBackRemove.
        if ( m_SectionLevelData.section_numcode > 0 )
        {
            MonoSingleton<SoundManager>.instance.Play(CLIP_NAME.TOUCH);
            MonoSingleton<MessageBox>.instance.CreateMgsBox(
                MonoSingleton<Str>.instance.GetString("HQ_popup_upgrade_check_title"), "Remove Section",
                MSGBOX_TYPE.YESNO, CallBackRemove);
        }

    }

    /// <summary>
    /// Acts only on the Yes answer of a YESNO box. The system demolish cost is charged in gold
    /// tickets first, and if that fails the popup stays open and the section is kept.
    /// </summary>
    public void CallBackRemove(MSGBOX_TYPE type, bool isYes)
    {
        if ( type == MSGBOX_TYPE.YESNO )
        {
            if ( isYes )
            {
                int dem_gold = MonoSingleton<WorldManager>.instance.m_DataManager.m_SystemTable.GetDemolishGold();
                if (false == MonoSingleton<WorldManager>.instance.m_Player.ProcessNeedGoldTicket(dem_gold))
                {
                    return;
                }

                // Closes before removing, then passes the shop info entry for this index to
                // RemoveSection.
                OnOffGuiPopupUpgrade( false );
                MonoSingleton<WorldManager>.instance.m_Player.RemoveSection(m_DataFloorShop.m_DataShopInfo[m_ShopIndex]);
            }
        }
    }
}
