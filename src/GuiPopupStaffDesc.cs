/*
 * Drives a detail popup for one staff member: Init attaches it under the game GUI manager, caches
 * its labels, buttons and icon sprite, and hides it, after which SetData stores the employee
 * record and opens it. Opening chooses the visible action buttons from the employee's position,
 * duty and staff timer and used flag, then fills the texts and icon and, for sales staff, starts a
 * per-frame countdown. The fire, back, lifetime and extend actions charge the player where needed,
 * report to the owning GuiPopupStaff and the player, then hide the popup. Each show pushes
 * OnClickClose as the world manager's back handler and each hide pops one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GuiPopupStaffDesc : MonoBehaviour
{
    private enum BTN_TYPE
    {
        BTN_FIRE, BTN_BACK, BTN_LIFE_TIME, BTN_EXTEND
    }
    private enum LABEL_NAME
    {
        L_DESC, L_TITLE, L_NAME, L_TYPE,
        BTN_FIRE, BTN_BACK, BTN_LIFETIME, BTN_TICKET, BTN_EXTEND, BTN_GOLD, BTN_TIME
    }
    private enum SPRITE_NAME
    {
        SPRITE_ICON
    }

    /// <summary>
    /// Null until Init runs, so it doubles as the flag that limits setup to the first Init call.
    /// </summary>
    private Transform myTF;
    /// <summary>
    /// Set by both SetData overloads and read by every display and action method.
    /// </summary>
    private EmployeeData m_EmployeeData;
    /// <summary>
    /// Only the DataStaff overload of SetData assigns this, yet the sales branches of SetUISetting,
    /// SetLabel and the click handlers all read it.
    /// </summary>
    private DataStaff m_DataStaff;
    private GuiPopupStaff m_GuiPopupStaff;

    /// <summary>
    /// Filled once in InitUI. A child path that Find cannot resolve returns null, and the chained
    /// GetComponent then throws during Init.
    /// </summary>
    private Dictionary<LABEL_NAME, UILabel> m_DicLabel;
    private Dictionary<SPRITE_NAME, UISprite> m_DicSprite;
    private Dictionary<BTN_TYPE, Transform> m_DicBtn;

    /// <summary>
    /// Prefixes joined to child names in the Find calls: buttons and the icon sit under root, the
    /// text labels under labelSection.
    /// </summary>
    private readonly string root = "Anchor_Center/Window/";
    private readonly string labelSection = "Anchor_Center/LabelSection/";

    /// <summary>
    /// The order matters: the dictionaries must exist before OpenGuiPopupStaffDesc runs, because
    /// SetUISetting reads m_DicBtn before any null check.
    /// </summary>
    public void Init(GuiPopupStaff popupStaff)
    {
        if (null == myTF)
        {
            myTF = GetComponent<Transform>();
            myTF.parent = popupStaff.GetGuiManager_Game().transform;
            myTF.localScale = Vector3.one;
            myTF.localPosition = Vector3.zero;

            InitUI();
            InitButtonEvent();
            m_GuiPopupStaff = popupStaff;
            // Starts hidden; as with every hide, this also calls PopBackFunc.
            OnOffGuiPopupStaffDesc(false);
        }
    }

    public void SetData(EmployeeData employeeData)
    {
        m_EmployeeData = employeeData;
        OpenGuiPopupStaffDesc();
    }
    public void SetData(DataStaff dataStaff)
    {
        m_DataStaff = dataStaff;
        // The employee record is looked up by the staff code and written directly into
        // m_EmployeeData through the out parameter.
        MonoSingleton<WorldManager>.instance.m_DataManager.m_EmployeeTable.GetData(dataStaff.GetStaffCode(), out m_EmployeeData);
        OpenGuiPopupStaffDesc();
    }

    private void InitUI()
    {
        InitLabelSection();
        InitBtnSection();
        InitSpriteSection();
    }
    private void InitLabelSection()
    {
        m_DicLabel = new Dictionary<LABEL_NAME, UILabel>();
        m_DicLabel.Add(LABEL_NAME.L_DESC, myTF.Find(labelSection + "L_Desc").GetComponent<UILabel>());
        m_DicLabel.Add(LABEL_NAME.L_TITLE, myTF.Find(labelSection + "L_Title").GetComponent<UILabel>());
        m_DicLabel.Add(LABEL_NAME.L_NAME, myTF.Find(labelSection + "L_Name").GetComponent<UILabel>());
        m_DicLabel.Add(LABEL_NAME.L_TYPE, myTF.Find(labelSection + "L_Type").GetComponent<UILabel>());
        m_DicLabel.Add(LABEL_NAME.BTN_FIRE, myTF.Find(root + "BtnFire/L_Fire").GetComponent<UILabel>());
        m_DicLabel.Add(LABEL_NAME.BTN_BACK, myTF.Find(root + "BtnBack/L_BtnBack").GetComponent<UILabel>());
        m_DicLabel.Add(LABEL_NAME.BTN_LIFETIME, myTF.Find(root + "BtnLifeTime/L_BtnLifeTime").GetComponent<UILabel>());
        m_DicLabel.Add(LABEL_NAME.BTN_TICKET, myTF.Find(root + "BtnLifeTime/L_Ticket").GetComponent<UILabel>());
        m_DicLabel.Add(LABEL_NAME.BTN_EXTEND, myTF.Find(root + "BtnExtend/L_BtnExtend").GetComponent<UILabel>());
        m_DicLabel.Add(LABEL_NAME.BTN_GOLD, myTF.Find(root + "BtnExtend/L_Gold").GetComponent<UILabel>());
        m_DicLabel.Add(LABEL_NAME.BTN_TIME, myTF.Find(root + "BtnExtend/L_Time").GetComponent<UILabel>());
    }
    private void InitBtnSection()
    {
        m_DicBtn = new Dictionary<BTN_TYPE, Transform>();
        m_DicBtn.Add(BTN_TYPE.BTN_FIRE, myTF.Find(root + "BtnFire"));
        m_DicBtn.Add(BTN_TYPE.BTN_BACK, myTF.Find(root + "BtnBack"));
        m_DicBtn.Add(BTN_TYPE.BTN_LIFE_TIME, myTF.Find(root + "BtnLifeTime"));
        m_DicBtn.Add(BTN_TYPE.BTN_EXTEND, myTF.Find(root + "BtnExtend"));

        // Each button gets a new UIEventListener whose onClick routes to the matching handler; the
        // background and close button are wired separately in InitButtonEvent.
        m_DicBtn[BTN_TYPE.BTN_FIRE].gameObject.AddComponent<UIEventListener>().onClick = OnClickFire;
        m_DicBtn[BTN_TYPE.BTN_BACK].gameObject.AddComponent<UIEventListener>().onClick = OnClickBack;
        m_DicBtn[BTN_TYPE.BTN_LIFE_TIME].gameObject.AddComponent<UIEventListener>().onClick = OnClickLifeTime;
        m_DicBtn[BTN_TYPE.BTN_EXTEND].gameObject.AddComponent<UIEventListener>().onClick = OnClickExtend;
    }
    private void InitSliceSection()
    {

    }
    private void InitSpriteSection()
    {
        m_DicSprite = new Dictionary<SPRITE_NAME, UISprite>();
        m_DicSprite.Add(SPRITE_NAME.SPRITE_ICON, myTF.Find(root + "SpriteIcon").GetComponent<UISprite>());
    }
    private void InitButtonEvent()
    {
        // Clicking the background outside the window closes the popup just like the close button
        // does.
        myTF.Find("Anchor_Center/Background").gameObject.AddComponent<UIEventListener>().onClick = OnClickClose;
        myTF.Find(root + "BtnClose").gameObject.AddComponent<UIEventListener>().onClick = OnClickClose;
    }

    public void SetUISetting()
    {
        // Every button is hidden first, so only those switched back on below remain visible.
        OffAllButton();
        // HQ staff can be fired only when their duty is one of the four sales duties; a
        // sales-position employee always gets the fire button.
        if (m_EmployeeData.employee_position == EMPLOYEE_POSITION.HQ)
        {
			bool canFire = false;

			if (
				m_EmployeeData.employee_duty == EMPLOYEE_TYPE.SALES_MANAGER || 
				m_EmployeeData.employee_duty == EMPLOYEE_TYPE.SALES_STAFF || 
				m_EmployeeData.employee_duty == EMPLOYEE_TYPE.SENIOR_SALES_STAFF || 
				m_EmployeeData.employee_duty == EMPLOYEE_TYPE.SENIOR_SALES_MANAGER
			)
			{
				canFire = true;
			}
			
			OnOffButton(BTN_TYPE.BTN_FIRE, canFire);
        }
        else if (m_EmployeeData.employee_position == EMPLOYEE_POSITION.SALES)
        {
            OnOffButton(BTN_TYPE.BTN_FIRE, true);

            // A time of -1 hides the lifetime and extend buttons; RemainTiming also stops when it
            // reads -1.
            if (m_DataStaff.GetTime() != -1)
            {
                OnOffButton(BTN_TYPE.BTN_LIFE_TIME, true);
                OnOffButton(BTN_TYPE.BTN_EXTEND, true);
            }

            // The back button appears only when the staff entry reports itself as used.
            if (m_DataStaff.GetUsed())
            {
                OnOffButton(BTN_TYPE.BTN_BACK, true);
            }
        }

        SetLabel();
        SetSprite();
    }

    public void SetLabel()
    {
        // A positive auto-gain interval appends a red auto-cash suffix, for example "... + <auto
        // cash text> / 5 SEC" for an interval of 5, using the NGUI [ff0000] colour tag.
        if(0.0f < m_EmployeeData.employee_autogain_time)
        {
            m_DicLabel[LABEL_NAME.L_DESC].text = MonoSingleton<WorldManager>.instance.GetEmployeeDesc(m_EmployeeData) + "[ff0000] + " + MonoSingleton<Str>.instance.GetString("SYSTEM_AUTOCASH") + " / " + m_EmployeeData.employee_autogain_time.ToString() + " SEC";
        }
        else
        {
            m_DicLabel[LABEL_NAME.L_DESC].text = MonoSingleton<WorldManager>.instance.GetEmployeeDesc(m_EmployeeData);
        }
        m_DicLabel[LABEL_NAME.L_TYPE].text = m_EmployeeData.employee_str_duty;
        m_DicLabel[LABEL_NAME.L_NAME].text = m_EmployeeData.employee_str_firstname + " " + m_EmployeeData.employee_str_lastname;

        m_DicLabel[LABEL_NAME.BTN_FIRE].text = MonoSingleton<Str>.instance.Get("STAFF_card_popup_1");

        if (m_EmployeeData.employee_position == EMPLOYEE_POSITION.SALES)
        {
            m_DicLabel[LABEL_NAME.BTN_BACK].text = MonoSingleton<Str>.instance.Get("STAFF_card_popup_2");
            m_DicLabel[LABEL_NAME.BTN_LIFETIME].text = MonoSingleton<Str>.instance.Get("STAFF_card_popup_3");
            m_DicLabel[LABEL_NAME.BTN_EXTEND].text = MonoSingleton<Str>.instance.Get("STAFF_card_popup_4");
            // The ticket label shows the gold price, and the gold label shows the cash price with
            // thousands separators, so 1234567 becomes "1,234,567".
            m_DicLabel[LABEL_NAME.BTN_TICKET].text = string.Empty +m_EmployeeData.employee_price_gold;
            m_DicLabel[LABEL_NAME.BTN_GOLD].text = m_EmployeeData.employee_price_cash.ToString("#,##0");
            int time = Util.GetRemainTime(Define.ONEDAY_SECOND, m_DataStaff.GetTime());
            m_DicLabel[LABEL_NAME.BTN_TIME].text = Util.GetTimeStringHHMMSS(time);

            // Stopping by name before starting keeps only one countdown running when the popup is
            // reopened.
            StopCoroutine("RemainTiming");
            StartCoroutine("RemainTiming");
        }
    }
    /// <summary>
    /// Refreshes the remaining-time label each frame until the staff time becomes -1 or
    /// OnClickClose stops it. A result of zero or below shows fixed text in place of a clock.
    /// </summary>
    IEnumerator RemainTiming()
    {
        while (true)
        {
            if (m_DataStaff.GetTime() == -1)
            {
                break;
            }

            int remainTime = Util.GetRemainTime(Define.ONEDAY_SECOND, m_DataStaff.GetTime());
            if (remainTime <= 0)
            {
                m_DicLabel[LABEL_NAME.BTN_TIME].text = "+8H";
            }
            else
            {
                m_DicLabel[LABEL_NAME.BTN_TIME].text = Util.GetTimeStringHHMMSS(remainTime);
            }
            yield return null;
        }
    }
    public void SetSprite()
    {
        // The atlas is chosen by duty, and the sprite within it is named after the employee's
        // image file value.
        UIAtlas atlas = MonoSingleton<WorldManager>.instance.GetEmployeeAtlas(m_EmployeeData.employee_duty);       
        m_DicSprite[SPRITE_NAME.SPRITE_ICON].atlas = atlas;
        m_DicSprite[SPRITE_NAME.SPRITE_ICON].spriteName = m_EmployeeData.employee_image_file.ToString();
    }

    public void OnClickClose(GameObject obj)
    {
        MonoSingleton<SoundManager>.instance.Play(CLIP_NAME.TOUCH);
        StopCoroutine("RemainTiming");
        OnOffGuiPopupStaffDesc(false);
    }
    public void OnClickFire(GameObject obj)
    {
        // Firing does nothing right away; the YES/NO box reports the choice to CallBackFire.
        MonoSingleton<MessageBox>.instance.CreateMgsBox(MonoSingleton<Str>.instance.Get("STAFF_card_popup_1_check_title"), MonoSingleton<Str>.instance.Get("STAFF_card_popup_1_check"), MSGBOX_TYPE.YESNO, CallBackFire);
    }
    public void OnClickBack(GameObject obj)
    {
        if (m_EmployeeData.employee_position == EMPLOYEE_POSITION.SALES)
        {
            MonoSingleton<SoundManager>.instance.Play(CLIP_NAME.TOUCH);
            // The owning popup is updated before the player data removes the back sales entry. The
            // popup hides even when the employee is not sales.
            m_GuiPopupStaff.UpdateBackSales(m_DataStaff);
            MonoSingleton<WorldManager>.instance.m_Player.RemoveBackSales(m_DataStaff);
        }
        OnOffGuiPopupStaffDesc(false);
    }
    public void OnClickLifeTime(GameObject obj)
    {
        if (m_EmployeeData.employee_position == EMPLOYEE_POSITION.SALES)
        {
            // When the gold-ticket charge fails, the method returns early and the popup stays
            // open.
            if (!MonoSingleton<WorldManager>.instance.m_Player.ProcessNeedGoldTicket(m_EmployeeData.employee_price_gold))
            {
                return;
            }
            MonoSingleton<SoundManager>.instance.Play(CLIP_NAME.ADD);
            m_GuiPopupStaff.UpdateLifeTimeSales(m_DataStaff);
            MonoSingleton<WorldManager>.instance.m_Player.LifeTimeSales(m_DataStaff);
            // Credits the player's total gain with the cash price scaled by
            // LIFETIME_VALUE_PERCENT.
            MonoSingleton<WorldManager>.instance.m_Player.AddTotalGainMoney(m_EmployeeData.employee_price_cash * Define.LIFETIME_VALUE_PERCENT); 
        }
        OnOffGuiPopupStaffDesc(false);
    }
    public void OnClickExtend(GameObject obj)
    {
        if (m_EmployeeData.employee_position == EMPLOYEE_POSITION.SALES)
        {
            if (!MonoSingleton<WorldManager>.instance.m_Player.ProcessNeedMoney(m_EmployeeData.employee_price_cash))
            {
                return;
            }
            MonoSingleton<SoundManager>.instance.Play(CLIP_NAME.ADD);
            // An inactive entry is first reset to now minus one day, so the one-day addition that
            // follows leaves its time at now (now − ONEDAY_SECOND + ONEDAY_SECOND). An active
            // entry simply gains one more day on its current time.
            if (!m_DataStaff.GetActive())
            {
                m_DataStaff.SetDataStaffTime(Util.GetNowUnixTimeInt() - Define.ONEDAY_SECOND);
            }
            m_DataStaff.SetDataStaffTime(m_DataStaff.GetTime() + Define.ONEDAY_SECOND);
            m_GuiPopupStaff.UpdateExtendSales(m_DataStaff);
            MonoSingleton<WorldManager>.instance.m_Player.AddTimeSales(m_DataStaff);
            int time = Util.GetRemainTime(Define.ONEDAY_SECOND, m_DataStaff.GetTime());
            m_DicLabel[LABEL_NAME.BTN_TIME].text = Util.GetTimeStringHHMMSS(time);

            OnOffGuiPopupStaffDesc(false);
        }
    }
    public void OnOffGuiPopupStaffDesc(bool b)
    {
        if (b)
        {
            MonoSingleton<SoundManager>.instance.Play(CLIP_NAME.POPUP);
        }

        // Only the children are toggled; the root object stays active, so this component can still
        // run its coroutine.
        NGUITools.SetActiveChildren(myTF.gameObject, b);

        if (!b)
        {
            // Pairs with the PushBackFunc in OpenGuiPopupStaffDesc.
            MonoSingleton<WorldManager>.instance.PopBackFunc();
        }
    }
    private void OnOffButton(BTN_TYPE type, bool b)
    {
        if (m_DicBtn.ContainsKey(type))
        {
            m_DicBtn[type].gameObject.SetActive(b);
        }
    }
    private void OffAllButton()
    {
        // Casting the index to BTN_TYPE depends on the four enum values being 0 to 3 and all four
        // being keys in m_DicBtn.
        for (int i = 0; i < m_DicBtn.Count; ++i)
        {
            m_DicBtn[(BTN_TYPE)i].gameObject.SetActive(false);
        }
    }

    public void OpenGuiPopupStaffDesc()
    {
        // Buttons, labels and icon are set before the popup is shown, so it never opens displaying
        // stale data.
        SetUISetting();

        if (null != myTF)
        {
            MonoSingleton<WorldManager>.instance.PushBackFunc(OnClickClose);
            OnOffGuiPopupStaffDesc(true);
        }
    }
    public void CallBackFire(MSGBOX_TYPE type, bool isYes)
    {
        // A No answer does nothing and leaves the popup open. A Yes removes HQ staff through the
        // employee record, and sales staff through the DataStaff entry on both the popup and the
        // player.
        if (isYes)
        {
            if (m_EmployeeData.employee_position == EMPLOYEE_POSITION.HQ)
            {
                m_GuiPopupStaff.UpdateRemoveStaff(m_EmployeeData);
            }
            else if (m_EmployeeData.employee_position == EMPLOYEE_POSITION.SALES)
            {
                m_GuiPopupStaff.UpdateRemoveSales(m_DataStaff);
                MonoSingleton<WorldManager>.instance.m_Player.RemoveSales(m_DataStaff);
            }

            OnOffGuiPopupStaffDesc(false);
        }
    }
}
