/*
 * Shows one section level that can be bought as a card in the section popup, and turns a click on
 * it into a purchase. Init stores the level data and the owning pool, resolves the section type,
 * caches the child labels and sprites, wires the add button and fills them from the section table.
 * The pool then decides whether the card is visible and available through CheckSectionType,
 * CheckHQStaff and CheckIndexShopSize. These share the m_IsDisable flag: once a card is disabled,
 * both checks skip it and clicks are ignored until SetDisableItem(false) clears it. A paid click
 * hands the level data back to the pool, which drops the card from its list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ItemSection : MonoBehaviour
{
    /// <summary>
    /// Owning pool: it supplies the free size and the HQ staff list, and receives the purchase in
    /// OnClickAdd.
    /// </summary>
    private ItemSectionPool m_ItemSectionPool;
    private SectionLevelData m_SectionLevelData;
    private SECTION_TYPE m_SectionType;
	private Dictionary<LABELTYPE, UILabel> m_DicLabel;
    private Dictionary<SPRITETYPE, UISprite> m_DicSprite;
    /// <summary>
    /// Sprite names for the price icon, indexed by section_purchase_type: type 0 picks the first,
    /// type 1 the second.
    /// </summary>
    private string[] CASH_NAME = new string[2] {
		"03_money",
		"03_goldticket_00"
	};
    /// <summary>
    /// Set by SetDisableItem. While true, OnClickAdd does nothing, and CheckIndexShopSize and
    /// CheckHQStaff return without changes.
    /// </summary>
    private bool m_IsDisable = false;
    
    /// <summary>
    /// Keys for the cached child components, so updates don't repeat transform.Find.
    /// </summary>
    private enum LABELTYPE { TITLE, SUB_TITLE, LIMITED, PPM, MAX, CT, SIZE, SP, BTN_ADD, BTN_MONEY }
    private enum SPRITETYPE { SPRITE_ITEM, BTN_CASH, SPRITE_STAFF01, SPRITE_STAFF02, SPRITE_STAFF03, SPRTIE_TOP, BTN_ADD_SPRITE, SPRITE_DEPT }

    /// <summary>
    /// Must be called once after AddComponent and before any other member, since every other method
    /// reads the dictionaries or the level data set here.
    /// </summary>
    public void Init(SectionLevelData levelData, ItemSectionPool itemSectionPool)
    {
        m_SectionLevelData = levelData;
        m_ItemSectionPool = itemSectionPool;
        // Resolved before InitSprite and UpdateItemSection, which use the section type for the
        // atlas and the title.
        m_SectionType = Util.ParseSectionType(m_SectionLevelData.section_numcode);
        InitLabel();
        InitSprite();
        InitButton();

        // Names the object "numcode__level"; for example, numcode 12 at level 1 gives "12__1".
        this.gameObject.name = string.Format("{0}__{1}", m_SectionLevelData.section_numcode, m_SectionLevelData.section_level);
        UpdateItemSection();
        // Starts enabled; the pool applies the disable checks later.
        m_IsDisable = false;
    }

    private void InitLabel()
    {
        m_DicLabel = new Dictionary<LABELTYPE, UILabel>();
        // transform.Find returns null for a missing child path, so a prefab without one of these
        // children throws here.
        m_DicLabel[LABELTYPE.TITLE] = transform.Find("L_TitleItem").GetComponent<UILabel>();
        m_DicLabel[LABELTYPE.SUB_TITLE] = transform.Find("L_SubTitleItem").GetComponent<UILabel>();
        m_DicLabel[LABELTYPE.LIMITED] = transform.Find("L_Limited").GetComponent<UILabel>();
        m_DicLabel[LABELTYPE.PPM] = transform.Find("L_Desc01").GetComponent<UILabel>();
        m_DicLabel[LABELTYPE.MAX] = transform.Find("L_Desc02").GetComponent<UILabel>();
        m_DicLabel[LABELTYPE.CT] = transform.Find("L_Desc03").GetComponent<UILabel>();
        m_DicLabel[LABELTYPE.SIZE] = transform.Find("L_Desc04").GetComponent<UILabel>();
        m_DicLabel[LABELTYPE.SP] = transform.Find("L_SP").GetComponent<UILabel>();
        m_DicLabel[LABELTYPE.BTN_ADD] = transform.Find("BtnAdd/L_Add").GetComponent<UILabel>();
        m_DicLabel[LABELTYPE.BTN_MONEY] = transform.Find("BtnAdd/L_Money").GetComponent<UILabel>();
    }

    private void InitSprite()
    {
        m_DicSprite = new Dictionary<SPRITETYPE, UISprite>();
        m_DicSprite[SPRITETYPE.SPRITE_ITEM] = transform.Find("SpriteItem").GetComponent<UISprite>();
        m_DicSprite[SPRITETYPE.BTN_CASH] = transform.Find("BtnAdd/S_Cash").GetComponent<UISprite>();
		m_DicSprite[SPRITETYPE.SPRITE_STAFF01] = transform.Find("SpriteStaff01").GetComponent<UISprite>();
        m_DicSprite[SPRITETYPE.SPRITE_STAFF02] = transform.Find("SpriteStaff02").GetComponent<UISprite>();
		m_DicSprite[SPRITETYPE.SPRITE_STAFF03] = transform.Find("SpriteStaff03").GetComponent<UISprite>();
		m_DicSprite[SPRITETYPE.SPRTIE_TOP] = transform.Find("SpriteTop").GetComponent<UISprite>();
		m_DicSprite[SPRITETYPE.BTN_ADD_SPRITE] = transform.Find("BtnAdd/Sprite").GetComponent<UISprite>();
        m_DicSprite[SPRITETYPE.SPRITE_DEPT] = transform.Find("SpriteDept").GetComponent<UISprite>();

        // The thumbnail atlas depends on the section type, so it is set once here and UpdateSprite
        // only changes the sprite name.
        m_DicSprite[SPRITETYPE.SPRITE_ITEM].atlas = MonoSingleton<WorldManager>.instance.GetSectionAtlas(m_SectionType);
    }

    private void InitButton()
    {
        UIEventListener.Get(transform.Find("BtnAdd").gameObject).onClick = OnClickAdd;
    }

    private void UpdateItemSection()
    {
        SectionData tempData;
        // The section table holds values shared by every level of a section (name, size,
        // thumbnail); level-specific values come from m_SectionLevelData.
        MonoSingleton<WorldManager>.instance.m_DataManager.m_SectionTable.GetSectionData(m_SectionLevelData.section_numcode, out tempData);
        UpdateLabel(tempData);
        UpdateSprite(tempData);
    }

    private void UpdateLabel(SectionData tempData)
    {
        // Main
        m_DicLabel[LABELTYPE.TITLE].text = MonoSingleton<WorldManager>.instance.GetDepartMentString(m_SectionType);
        m_DicLabel[LABELTYPE.SUB_TITLE].text = MonoSingleton<Str>.instance.Get(tempData.section_name_id);
        
        // Size, PPM, MAX, 
        m_DicLabel[LABELTYPE.SIZE].text = string.Format("{0} {1}", MonoSingleton<Str>.instance.Get("SECTION_info_popup_4"), tempData.section_size);
        // "N0" prints the number with group separators and no decimals, e.g. 12500 as "12,500"
        // under an English culture.
        m_DicLabel[LABELTYPE.PPM].text = string.Format("{0} {1}", MonoSingleton<Str>.instance.Get("SECTION_info_popup_1"), m_SectionLevelData.section_def_ppm.ToString("N0"));
        m_DicLabel[LABELTYPE.MAX].text = string.Format("{0} {1}", MonoSingleton<Str>.instance.Get("SECTION_info_popup_2"), m_SectionLevelData.section_def_max.ToString("N0"));
        m_DicLabel[LABELTYPE.CT].text = string.Format("{0} {1}", MonoSingleton<Str>.instance.Get("SECTION_info_popup_3"), Util.GetTimeStringHHMMSS(m_SectionLevelData.section_install_second));
        
        m_DicLabel[LABELTYPE.SP].text = m_SectionLevelData.section_sp.ToString("N0");
        // Purchase type 0 shows the cash price and type 1 the gold ticket price; any other value
        // leaves the button text as the prefab had it.
        if (0 == m_SectionLevelData.section_purchase_type)
        {
            m_DicLabel[LABELTYPE.BTN_MONEY].text = m_SectionLevelData.section_purchase_cash.ToString("N0");
        }
        if (1 == m_SectionLevelData.section_purchase_type)
        {
            m_DicLabel[LABELTYPE.BTN_MONEY].text = m_SectionLevelData.section_purchase_goldticket.ToString("N0");
        }
		// The limited tag is always hidden.
		m_DicLabel[LABELTYPE.LIMITED].gameObject.SetActive(false);
    }

    private void UpdateSprite(SectionData tempData)
    {
        m_DicSprite[SPRITETYPE.SPRITE_ITEM].spriteName = tempData.section_img_thumbnail;
        if (0 == m_SectionLevelData.section_purchase_type)
        {
            m_DicSprite[SPRITETYPE.BTN_CASH].spriteName = CASH_NAME[0];
        }
        if (1 == m_SectionLevelData.section_purchase_type)
        {
            m_DicSprite[SPRITETYPE.BTN_CASH].spriteName = CASH_NAME[1];
        }
		// Resizes the price icon to its sprite's native size, since the currency icon is chosen at
		// runtime.
		m_DicSprite[SPRITETYPE.BTN_CASH].MakePixelPerfect();
    }

	/// <summary>
	/// Fills up to three staff portraits by duty: manager, director and senior director each own
	/// one slot.
	/// </summary>
	private void UpdateSpriteStaff(List<EmployeeData> data)
    {
		// Null resets every slot to the placeholder. CheckHQStaff calls this first so that slots
		// with no matching employee don't keep an earlier portrait.
		if(null == data)
		{
			m_DicSprite[SPRITETYPE.SPRITE_STAFF01].spriteName = "00_char_random";
			m_DicSprite[SPRITETYPE.SPRITE_STAFF02].spriteName = "00_char_random";
			m_DicSprite[SPRITETYPE.SPRITE_STAFF03].spriteName = "00_char_random";
			return;
		}

		// If several employees share a duty, the last one in the list sets the slot; employees
		// with other duties are ignored.
		for(int i=0; i<data.Count; i++)
		{
			if(data[i].employee_duty == EMPLOYEE_TYPE.DEPARTMENT_MANAGER)
			{
				m_DicSprite[SPRITETYPE.SPRITE_STAFF01].atlas = MonoSingleton<WorldManager>.instance.GetEmployeeAtlas(EMPLOYEE_TYPE.DEPARTMENT_MANAGER);
				m_DicSprite[SPRITETYPE.SPRITE_STAFF01].spriteName = data[i].employee_numcode.ToString();
			}
			else if(data[i].employee_duty == EMPLOYEE_TYPE.DEPARTMENT_DIRECTOR)
			{
				m_DicSprite[SPRITETYPE.SPRITE_STAFF02].atlas = MonoSingleton<WorldManager>.instance.GetEmployeeAtlas(EMPLOYEE_TYPE.DEPARTMENT_DIRECTOR);
				m_DicSprite[SPRITETYPE.SPRITE_STAFF02].spriteName = data[i].employee_numcode.ToString();
			}
			else if(data[i].employee_duty == EMPLOYEE_TYPE.DEPARTMENT_SENIOR_DIRECTOR)
			{
				m_DicSprite[SPRITETYPE.SPRITE_STAFF03].atlas = MonoSingleton<WorldManager>.instance.GetEmployeeAtlas(EMPLOYEE_TYPE.DEPARTMENT_SENIOR_DIRECTOR);
				m_DicSprite[SPRITETYPE.SPRITE_STAFF03].spriteName = data[i].employee_numcode.ToString();
			}
		}
    }
	// match
	public bool CheckSectionType(SECTION_TYPE type)
	{
        // Shows the card only when its section type matches the selected tab, and reports the
        // match so the pool can collect it.
        if (m_SectionType == type)
        {
			SetActiveItem(true);
			return true;
		}
		else
		{
			SetActiveItem(false);
			return false;
		}
	}

    // section size
	public void CheckIndexShopSize()
	{
        // Hidden or already disabled cards are left untouched.
        if (false == this.gameObject.activeSelf || true == m_IsDisable)
            return;

		SectionData tempData;
		MonoSingleton<WorldManager>.instance.m_DataManager.m_SectionTable.GetSectionData(m_SectionLevelData.section_numcode, out tempData);
		// Disables the card when the section needs more size than the pool reports free. For
		// example, size 3 with 2 free disables it, while size 2 with 2 free enables it.
		if(tempData.section_size > m_ItemSectionPool.GetCanSize())
		{	
			SetDisableItem(true);
		}
		else
		{	
			SetDisableItem(false);
		}
	}

	// staff
	public void CheckHQStaff(bool isDisable=false)
	{
        if (false == this.gameObject.activeSelf || true == m_IsDisable)
            return;

		SectionData tempData;
		MonoSingleton<WorldManager>.instance.m_DataManager.m_SectionTable.GetSectionData(m_SectionLevelData.section_numcode, out tempData);
        List<EmployeeData> tempList = m_ItemSectionPool.GetHQList();
        // Keeps only the HQ employees whose department, compared as an int, equals this section's
        // type.
        List<EmployeeData> sameTempList = tempList.FindAll((EmployeeData temp) =>
        {
            return (int)temp.employee_department == (int)m_SectionType;
        });

        UpdateSpriteStaff(null);
		if(sameTempList.Count > 0)
		{
			UpdateSpriteStaff(sameTempList);
		}

		// With isDisable, the card stays visible but is disabled when no staff match. Otherwise it
		// is hidden instead, and its disabled state is left unchanged.
		if(isDisable)
		{ 
			SetDisableItem(0 >= sameTempList.Count);
		}
		else
		{
			SetActiveItem(0 < sameTempList.Count);
		}
	}

	public void SetActiveItem(bool b)
    {
		this.gameObject.SetActive(b);
	}

	public void SetDisableItem(bool b)
    {
        m_IsDisable = b;
		// A disabled card uses fixed sprite names for the top, tab and button; an enabled one asks
		// WorldManager for the names that belong to its section type.
		string topName = m_IsDisable ? "00_Pop_Tag_Back_01" : MonoSingleton<WorldManager>.instance.GetSpriteName(m_SectionType);
		string spriteName = m_IsDisable ? "tab_Diable" : MonoSingleton<WorldManager>.instance.GetTabSpriteName(m_SectionType);
        string btnImgSprite = m_IsDisable ? "section_button_off" : MonoSingleton<WorldManager>.instance.GetBtnSpriteName(m_SectionType);
		m_DicSprite[SPRITETYPE.SPRTIE_TOP].spriteName = topName;
        m_DicSprite[SPRITETYPE.BTN_ADD_SPRITE].spriteName = btnImgSprite;
        m_DicSprite[SPRITETYPE.SPRITE_DEPT].spriteName = spriteName;
    }
    
    /// <summary>
    /// Activates first because both checks skip inactive cards. CheckHQStaff can then hide the
    /// card, in which case CheckIndexShopSize skips it.
    /// </summary>
    public void CanSectionIcon()
    {
        SetActiveItem(true);
        CheckHQStaff();
        CheckIndexShopSize();
    }

	//  buttonAdd
	public void OnClickAdd(GameObject obj)
    {
		// Disabled cards ignore clicks. obj may be null when the method is called from code, which
		// skips the click effect.
		if(m_IsDisable)
			return;

		if(null != obj)
		{
			Util.DirOnClickUI(obj, 0.3f);
		}
		// Type 0 is paid in cash and type 1 in gold tickets. A false result from the player
		// refuses the purchase and stops here; other types skip payment.
		if(0 == m_SectionLevelData.section_purchase_type)
		{
			double cash = m_SectionLevelData.section_purchase_cash;
			if(false == MonoSingleton<WorldManager>.instance.m_Player.ProcessNeedMoney(cash))
			{
				return;
			}
		}
		if(1 == m_SectionLevelData.section_purchase_type)
		{
			double goldticket = m_SectionLevelData.section_purchase_goldticket;
			if(false == MonoSingleton<WorldManager>.instance.m_Player.ProcessNeedGoldTicket(goldticket))
			{
				return;
			}
		}
		if(null != m_ItemSectionPool)
		{
			MonoSingleton<SoundManager>.instance.Play(CLIP_NAME.ADD);
			// The pool forwards the level data to the popup and removes this card from its list.
			m_ItemSectionPool.SetCreateSection(m_SectionLevelData, this);
            // During tutorial step 5, the purchase also closes the section popup and advances the
            // tutorial.
            if (true == Define.IS_TUT && 5 == MonoSingleton<WorldManager>.instance.GetTutSeq())
            {
                Game tempGame = (Game) MonoSingleton<WorldManager>.instance.GetCurScene();
                tempGame.GetGuiManagerGame().m_GuiPopupSection.OnClickClose(null);
                MonoSingleton<TutWindowManager>.instance.NextTut(true);
            }
		}
	}

	public double GetMoney()
	{
		// Returns the price in the card's own currency, or 0 for other purchase types; the pool
		// sorts cards by this value.
		if(0 == m_SectionLevelData.section_purchase_type)
		{
			return m_SectionLevelData.section_purchase_cash;
		}
		else if(1 == m_SectionLevelData.section_purchase_type)
		{
			return m_SectionLevelData.section_purchase_goldticket;
		}

		return 0;
	}
    
       public bool GetActive()
    {
        return this.gameObject.activeSelf;
    }

    public void RePosition(int index)
    {
        // Lays cards out in two columns; for example, index 3 gives column 1, row 1, so position
        // (308, -304).
        int tempY = index / 2;
        this.transform.localPosition = new Vector2((index % 2) * 308, tempY * -304);
    }
	
}
