/*
 * Manages a staff popup with two rosters: HQ employees built from employee-table entries, and
 * sales staff. Each roster change is mirrored into its tab's scroll pool and saved through
 * PrefManager. Init must run first, because it builds the label, tab, pool and background
 * dictionaries, loads both saved rosters, and starts a polling coroutine for the applicant pool.
 * Tab clicks pick the one visible pool and background. Query methods turn the HQ roster into bonus
 * values and flags. Coroutines check sales time limits and applicant challenges, and keep running
 * while the popup is hidden.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PrefData;

public class GuiPopupStaff : MonoBehaviour
{
    /// <summary>
    /// Prefix for Find paths inside the window. InitTabButton and InitButtonEvent spell this prefix
    /// out literally, so renaming ROOT alone does not move those lookups.
    /// </summary>
    private readonly string ROOT = "Anchor_Center/Window/";

    /// <summary>
    /// Values must stay contiguous from 0 and parallel to TAB_TYPE, because SetBackSprite loops
    /// 0..MAX and casts each index.
    /// </summary>
    public enum BACK_OBJECT
    {
        APPLICANT = 0,
        HQ,
        SALES,
        MAX
    }

    /// <summary>
    /// Each value i selects the TabButton at list index i and the child "Tap0{i+1}". TabButton
    /// renames that child to the enum name, and SetCurTapType matches that name back to the value.
    /// MAX is only a count and the "no tab yet" value.
    /// </summary>
    public enum TAB_TYPE
    {
        APPLICANT = 0,
        HQ,
        SALES,
        MAX
    }

    Transform myTF;
    /// <summary>
    /// While this is MAX, SetBackSprite hides every background, and UpateTap must not run because
    /// it would index past m_TabButton.
    /// </summary>
    TAB_TYPE m_CurTabType = TAB_TYPE.MAX;
    GuiManager_Game m_GuiManager_Game;
    GuiPopupStaffDesc m_GuiPopupStaffDesc;

    List<TabButton> m_TabButton;
    /// <summary>
    /// AllOffDicPool walks this by casting 0..Count-1 to TAB_TYPE, so keys must be exactly the
    /// contiguous tab values.
    /// </summary>
    Dictionary<TAB_TYPE, PoolBase> m_DicPool;

    public List<EmployeeData> m_ListHQ;
    public List<DataStaff> m_ListSales;

    public Transform m_BtnFresh;

    public enum LABEL_NAME
    {
        GOLD,
        BTN_DESC,
        TITLE
    }
    public Dictionary<LABEL_NAME, UILabel> m_DicLabel;
    public Dictionary<BACK_OBJECT, Transform> m_DicObjectTF;

    /// <summary>
    /// Order matters: the pools must exist before the saved rosters are loaded, because
    /// UpdateLoadAddHQ and UpdateLoadAddSales push each loaded entry into m_DicPool.
    /// </summary>
    public void Init(GuiManager_Game guiGame)
    {
        m_GuiManager_Game = guiGame;
        myTF = GetComponent<Transform>();

        InitUI();
        InitData();
        InitTabButton();
        InitButtonEvent();
        InitObjectTF();
        InitPoolScroll();
        InitGuiPopupStaffDesc();
        OnOffGuiPopupStaff(false);

        // The HQ roster is saved as numcodes only. UpdateLoadAddHQ turns each code back into a
        // full table entry, and each step re-saves and refreshes the HQ pool.
        List<int> getStaffData = new List<int>();
        MonoSingleton<PrefManager>.instance.LoadPrefDataHQ(ref getStaffData);
        UpdateLoadAddHQ(getStaffData);

        // Fills m_ListSales by ref, so it can replace the empty list that InitData created.
        MonoSingleton<PrefManager>.instance.LoadPrefDataStaff(ref m_ListSales);
        UpdateLoadAddSales();

        PoolApplicant pool = (PoolApplicant)m_DicPool[TAB_TYPE.APPLICANT];
        pool.InitPoolItemApplicant();

        // Started by name, so StopCoroutine with the same string would be able to stop it.
        StartCoroutine("UpdateCheckChallenge");
    }

    void InitUI()
    {
        m_BtnFresh = myTF.Find(ROOT + "BtnSection/BtnFresh");
        
        m_DicLabel = new Dictionary<LABEL_NAME, UILabel>();
        m_DicLabel.Add(LABEL_NAME.TITLE, myTF.Find(ROOT + "LabelSection/L_Title").GetComponent<UILabel>());
        m_DicLabel.Add(LABEL_NAME.GOLD, myTF.Find(ROOT + "App/BtnFresh/L_Gold").GetComponent<UILabel>());
        m_DicLabel.Add(LABEL_NAME.BTN_DESC, myTF.Find(ROOT + "App/BtnFresh/L_BtnDesc").GetComponent<UILabel>());

        // Shows the refresh price. OnClickRefresh charges the same constant.
        m_DicLabel[LABEL_NAME.GOLD].text = Define.REFRESH_GOLD_TICKET.ToString();
    }

    /// <summary>
    /// Lists already set through the public fields are kept; only null ones get a new empty list.
    /// </summary>
    void InitData()
    {
        if (null == m_ListHQ)
        {
            m_ListHQ = new List<EmployeeData>();
        }
        if (null == m_ListSales)
        {
            m_ListSales = new List<DataStaff>();
        }
    }

    void InitTabButton()
    {
        m_TabButton = new List<TabButton>();
        for (int i = 0; i < (int)TAB_TYPE.MAX; ++i)
        {
            // i = 0 finds "Tap01", i = 2 finds "Tap03".
            m_TabButton.Add(new TabButton(myTF.Find("Anchor_Center/Window/TapSection/Tap" + (i + 1).ToString("00")), (TAB_TYPE)i, OnClickTab));
        }
    }

    void InitPoolScroll()
    {
        m_DicPool = new Dictionary<TAB_TYPE, PoolBase>();

        // Pool components are added at runtime, and each Init receives this popup so the pool can
        // call back into it.
        m_DicPool.Add(TAB_TYPE.APPLICANT, myTF.Find(ROOT + "ScrollSection/ScrollAppView").gameObject.AddComponent<PoolApplicant>());
        m_DicPool[TAB_TYPE.APPLICANT].Init(this); 

        m_DicPool.Add(TAB_TYPE.HQ, myTF.Find(ROOT + "ScrollSection/ScrollHQView").gameObject.AddComponent<PoolHQ>());
        m_DicPool[TAB_TYPE.HQ].Init(this);

        m_DicPool.Add(TAB_TYPE.SALES, myTF.Find(ROOT + "ScrollSection/Sales").gameObject.AddComponent<PoolSales>());
        m_DicPool[TAB_TYPE.SALES].Init(this);

        // Every pool starts hidden until a tab is opened.
        AllOffDicPool();
    }

    void InitButtonEvent()
    {
        myTF.Find("Anchor_Center/Window/BtnSection/BtnClose").gameObject.AddComponent<UIEventListener>().onClick = OnClickClose;
        // Clicking the background closes the popup the same way as the close button.
        myTF.Find("Anchor_Center/Background").gameObject.AddComponent<UIEventListener>().onClick = OnClickClose;
        myTF.Find("Anchor_Center/Window/App/BtnFresh").gameObject.AddComponent<UIEventListener>().onClick = OnClickRefresh;
    }

    void InitGuiPopupStaffDesc()
    {
        // The null guard makes sure repeated calls instantiate the description prefab only once.
        if (null == m_GuiPopupStaffDesc)
        {
            GameObject prefab = Resources.Load<GameObject>("[Prefabs]/[Gui]/UIPopup_S60_StaffDesc");
            GameObject goStaffDesc = Instantiate(prefab);
            m_GuiPopupStaffDesc = goStaffDesc.AddComponent<GuiPopupStaffDesc>();
            m_GuiPopupStaffDesc.Init(this);
        }
    }

    void InitObjectTF()
    {
        m_DicObjectTF = new Dictionary<BACK_OBJECT, Transform>();
        m_DicObjectTF.Add(BACK_OBJECT.APPLICANT, myTF.Find(ROOT + "App"));
        m_DicObjectTF.Add(BACK_OBJECT.HQ, myTF.Find(ROOT + "HQ"));
        m_DicObjectTF.Add(BACK_OBJECT.SALES, myTF.Find(ROOT + "Sales"));
        // Runs while m_CurTabType is still MAX, so all three backgrounds end up hidden.
        SetBackSprite();
    }

    public GuiManager_Game GetGuiManager_Game()
    {
        return m_GuiManager_Game;
    }

    public List<DataStaff> GetListSales()
    {
        return m_ListSales;
    }

    public PoolBase GetPoolBase(TAB_TYPE type)
    {
        // Returns null for MAX or any other key that has no pool.
        if (true == m_DicPool.ContainsKey(type)) { return m_DicPool[type]; }
        return null;
    }

    /// <summary>
    /// Counts every roster entry, including sales staff that are inactive or not placed.
    /// </summary>
    public int GetTotalStaff()
    {
        int total = 0;

        total += m_ListHQ.Count;   //! HQ 추가
        total += m_ListSales.Count;   //! Sales 추가

        return total;
    }
    
    public int GetTotalDepartMent()
    {
        int total = 0;
        for(int i = 0; i < m_ListHQ.Count; ++i)
        {
            // Counts by duty only; the department and the value are ignored.
            if (EMPLOYEE_TYPE.DEPARTMENT_MANAGER == m_ListHQ[i].employee_duty) total++;
        }
        return total;
    }

    /// <summary>
    /// Distinct departments in first-seen order. Example: departments A, B, A give [A, B]; an empty
    /// roster gives an empty array.
    /// </summary>
    public DEPARTMENT_TYPE[] GetAllDepartMentType()
    {
        List<DEPARTMENT_TYPE> departType = new List<DEPARTMENT_TYPE>();

        for(int i = 0; i < m_ListHQ.Count; ++i)
        {
            if (false == departType.Contains(m_ListHQ[i].employee_department))
            {
                departType.Add(m_ListHQ[i].employee_department);
            }
        }

        return departType.ToArray();
    }
    
    public int GetAddTotalCustomCsi()
    {
        int total = 0;
        for(int i = 0; i < m_ListHQ.Count; ++i)
        {
            if ((EMPLOYEE_TYPE.CUSTOMER_SERVICE_DIRECTOR == m_ListHQ[i].employee_duty) ||
                (EMPLOYEE_TYPE.CUSTOMER_SERVICE_MANAGER == m_ListHQ[i].employee_duty))
            {
                // Each value is cast to int before it is added, so any fraction is dropped per
                // entry rather than once on the total.
                total += (int)m_ListHQ[i].employee_value;
            }
        }

        return total;
    }

    /// <summary>
    /// Returns a multiplier. Example: marketing values 10 and 5 give 1 + 15 × 0.01 = 1.15; with no
    /// marketing staff the result is 1.0.
    /// </summary>
    public float GetAddTotalMarketing()
    {
        float total = 0;
        for(int i = 0; i < m_ListHQ.Count; ++i)
        {
            if ((EMPLOYEE_TYPE.MARKETING_DIRECTOR == m_ListHQ[i].employee_duty) ||
                (EMPLOYEE_TYPE.MARKETING_MANAGER == m_ListHQ[i].employee_duty))
            {
                total += m_ListHQ[i].employee_value;
            }
        }

        total *= 0.01f; //! %로 바꾼다.
        total = 1.0f + total;

        return total;
    }
    
    /// <summary>
    /// Returns a bare fraction with no base of 1. Example: finance values 20 and 5 give 0.25; none
    /// gives 0.
    /// </summary>
    public float GetAddTotalIdleCash()
    {
        float total = 0;
        for (int i = 0; i < m_ListHQ.Count; ++i)
        {
            if (EMPLOYEE_TYPE.FINANCE_MANAGER == m_ListHQ[i].employee_duty)
            {
                total += m_ListHQ[i].employee_value;
            }
        }

        total *= 0.01f; //! %로 바꾼다.

        return total;
    }

    /// <summary>
    /// dp is compared with the department cast to int, and only DEPARTMENT_DIRECTOR entries count.
    /// Example: one director valued 30 in that department gives 0.3.
    /// </summary>
    public float GetAddTotalDDPPM(int dp)
    {
        float total = 0;
        for(int i = 0; i < m_ListHQ.Count; ++i)
        {
            if ((int)m_ListHQ[i].employee_department == dp)
            {
                if (EMPLOYEE_TYPE.DEPARTMENT_DIRECTOR == m_ListHQ[i].employee_duty)
                {
                    total += m_ListHQ[i].employee_value;
                }
            }
        }

        total *= 0.01f;

        return total;
    }

    /// <summary>
    /// True as soon as any HQ entry holds the duty; the count and the value do not matter.
    /// </summary>
    public bool CheckAutoAngryTouch()
    {
        for (int i = 0; i < m_ListHQ.Count; ++i)
        {
            if (EMPLOYEE_TYPE.CUSTOMER_SERVICE_SENIOR_DIRECTOR == m_ListHQ[i].employee_duty) return true;
        }
        return false;
    }

    public bool CheckAutoVipTouch()
    {
        for (int i = 0; i < m_ListHQ.Count; ++i)
        {
            if (EMPLOYEE_TYPE.VIP_MANAGER == m_ListHQ[i].employee_duty) return true;
        }
        return false;
    }

    /// <summary>
    /// Hides every background first, so exactly one stays visible for a real tab and none for MAX.
    /// </summary>
    void SetBackSprite()
    {
        for (int i = 0; i < (int)BACK_OBJECT.MAX; ++i)
        {
            m_DicObjectTF[(BACK_OBJECT)i].gameObject.SetActive(false);
        }

        if (TAB_TYPE.APPLICANT == m_CurTabType)
        {
            m_DicObjectTF[BACK_OBJECT.APPLICANT].gameObject.SetActive(true);
        }
        else if (TAB_TYPE.HQ == m_CurTabType)
        {
            m_DicObjectTF[BACK_OBJECT.HQ].gameObject.SetActive(true);
        }
        else if (TAB_TYPE.SALES == m_CurTabType)
        {
            m_DicObjectTF[BACK_OBJECT.SALES].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Matches obj.name against the enum names that the TabButton constructor assigned. A name with
    /// no match falls back to APPLICANT. Returns false when the tab does not change, so OnClickTab
    /// skips the redraw.
    /// </summary>
    bool SetCurTapType(GameObject obj)
    {
        TAB_TYPE getType = TAB_TYPE.APPLICANT;
        for (int i = 0; i < (int)TAB_TYPE.MAX; ++i)
        {
            if (((TAB_TYPE)i).ToString().Equals(obj.name))
            {
                getType = (TAB_TYPE)i;
            }
        }

        if (m_CurTabType == getType) { return false; }

        m_CurTabType = getType;
        return true;
    }
    
    /// <summary>
    /// For each used floor slot, marks the first unused sales entry with the same staff code as
    /// used. Two floor slots with one code therefore claim two separate entries. Codes not on the
    /// roster are ignored, and entries are never set back to unused here.
    /// </summary>
    public void SetListSales(DataFloorShop dataFloor)
    {
        for (int i = 0; i < dataFloor.m_DataStaffs.Length; ++i)
        {
            if (false == dataFloor.m_DataStaffs[i].GetUsed()) {
                continue;
            }

            List<DataStaff> findList = m_ListSales.FindAll(delegate (DataStaff temp)
            {
                return temp.GetStaffCode() == dataFloor.m_DataStaffs[i].GetStaffCode();
            });

            if (0 < findList.Count)
            {
                DataStaff getData = findList.Find(delegate (DataStaff temp)
                {
                    return false == temp.GetUsed();
                });

                if (null != getData)
                {
                    getData.SetIsUsed(dataFloor.m_DataStaffs[i].GetUsed());
                }
            }
        }

        // The pool is refreshed and the roster saved once, after all slots are processed.
        m_DicPool[TAB_TYPE.SALES].UpdateItem();
        SavePrefDataStaff();
    }

    public void UpdateAddHQ(EmployeeData data)
    {
        // EmployeeData is a struct, so Contains compares every field. A second copy of the same
        // table row counts as already present and is not added again.
        if (false == m_ListHQ.Contains(data))
        {
            m_ListHQ.Add(data);
        }

        // The pool refresh and the save happen even when the entry was already present.
        m_DicPool[TAB_TYPE.HQ].UpdateItem();
        SavePrefDataHQ();
    }

    public void UpdateAddSales(DataStaff data)
    {
        //! List에 추가
        if (false == m_ListSales.Contains(data))
        {
            m_ListSales.Add(data);
        }

        // The pool receives the entry whether or not it was newly added to the list.
        m_DicPool[TAB_TYPE.SALES].Employee(data);
        SavePrefDataStaff();
    }

    public void UpdateLoadAddHQ(List<int> getData)
    {
        List<int> list = getData;
        for (int i = 0; i < list.Count; ++i)
        {
            EmployeeData data;
            // The table lookup's result is not checked before use.
            MonoSingleton<WorldManager>.instance.m_DataManager.m_EmployeeTable.GetData(list[i], out data);
            UpdateAddHQ(data);
        }
    }

    /// <summary>
    /// Only registers loaded entries with the sales pool; nothing is saved, because the list came
    /// from the saved data.
    /// </summary>
    public void UpdateLoadAddSales()
    {
        for (int i = 0; i < m_ListSales.Count; ++i)
        {
            m_DicPool[TAB_TYPE.SALES].Employee(m_ListSales[i]);
        }
    }

    /// <summary>
    /// A time of -1 marks an entry as permanent and active. Otherwise the entry is active while its
    /// one-day window has time left. Player.ExpireSales is then called for every entry, whichever
    /// state it got.
    /// </summary>
    public void UpdateActiveSales()
    {
        for (int i = 0; i < m_ListSales.Count; ++i)
        {
            int remainTime = Util.GetRemainTime(Define.ONEDAY_SECOND, m_ListSales[i].GetTime());
    
            if (-1 == m_ListSales[i].GetTime() ||
                0 < remainTime)
            { 
                m_ListSales[i].SetIsActive(true); 
            }
            else
            {
                m_ListSales[i].SetIsActive(false);
            }

            MonoSingleton<WorldManager>.instance.m_Player.ExpireSales(m_ListSales[i]);
        }
    }

    /// <summary>
    /// Only HQ-position entries are removed. Fire runs before Remove, so the pool still sees the
    /// entry in the roster. The save and refresh happen even when nothing changed.
    /// </summary>
    public void UpdateRemoveStaff(EmployeeData data)
    {
        if(EMPLOYEE_POSITION.HQ == data.employee_position)
        {
            if (true == m_ListHQ.Contains(data))
            {
                m_DicPool[TAB_TYPE.HQ].Fire(data);
                m_ListHQ.Remove(data);
            }
        }

        SavePrefDataHQ();
        m_DicPool[TAB_TYPE.HQ].UpdateItem();
    }
    
    public void UpdateRemoveSales(DataStaff dataStaff)
    {
        EmployeeData data;
        // The position comes from the employee table keyed by staff code, not from the DataStaff
        // itself. A code that is not a sales position leaves the roster untouched, but it is still
        // saved.
        MonoSingleton<WorldManager>.instance.m_DataManager.m_EmployeeTable.GetData(dataStaff.GetStaffCode(), out data);

        if (EMPLOYEE_POSITION.SALES == data.employee_position)
        {
            // After a removal i steps back, so the element that moves into slot i is checked too
            // and adjacent entries with the same code are all removed in one pass.
            for (int i = 0; i < m_ListSales.Count; ++i)
            {
                if (m_ListSales[i].GetStaffCode() == dataStaff.GetStaffCode())
                {
                    m_DicPool[TAB_TYPE.SALES].Fire(m_ListSales[i]);
                    m_ListSales.Remove(m_ListSales[i]);
                    --i;
                }

                // Runs once per loop pass, not once per removal.
                m_DicPool[TAB_TYPE.SALES].UpdateScroll();
            }

        }

        SavePrefDataStaff();
    }

    /// <summary>
    /// Marks every entry with the code inactive without removing it or refreshing the pool.
    /// StaffTimeCheck then skips these entries because GetActive is false.
    /// </summary>
    public void UpdateExpireSales(DataStaff dataStaff)
    {
        EmployeeData data;
        MonoSingleton<WorldManager>.instance.m_DataManager.m_EmployeeTable.GetData(dataStaff.GetStaffCode(), out data);

        if (EMPLOYEE_POSITION.SALES == data.employee_position)
        {
            for (int i = 0; i < m_ListSales.Count; ++i)
            {
                if (m_ListSales[i].GetStaffCode() == dataStaff.GetStaffCode())
                {
                    m_ListSales[i].SetIsActive(false);
                }
            }
        }

        SavePrefDataStaff();
    }

    /// <summary>
    /// Reverse of SetListSales: every entry with the code is freed to be placed again.
    /// </summary>
    public void UpdateBackSales(DataStaff dataStaff)
    {
        EmployeeData data;
        MonoSingleton<WorldManager>.instance.m_DataManager.m_EmployeeTable.GetData(dataStaff.GetStaffCode(), out data);

        if (EMPLOYEE_POSITION.SALES == data.employee_position)
        {
            for (int i = 0; i < m_ListSales.Count; ++i)
            {
                if (m_ListSales[i].GetStaffCode() == dataStaff.GetStaffCode())
                {
                    m_ListSales[i].SetIsUsed(false);
                    m_DicPool[TAB_TYPE.SALES].UpdateItem();
                }

                m_DicPool[TAB_TYPE.SALES].UpdateScroll();
            }

        }

        SavePrefDataStaff();
    }
    
    /// <summary>
    /// Time -1 is the permanent marker that StaffTimeCheck skips and that UpdateActiveSales treats
    /// as active.
    /// </summary>
    public void UpdateLifeTimeSales(DataStaff dataStaff)
    {
        EmployeeData data;
        MonoSingleton<WorldManager>.instance.m_DataManager.m_EmployeeTable.GetData(dataStaff.GetStaffCode(), out data);

        if (EMPLOYEE_POSITION.SALES == data.employee_position)
        {
            for (int i = 0; i < m_ListSales.Count; ++i)
            {
                if (m_ListSales[i].GetStaffCode() == dataStaff.GetStaffCode())
                {
                    m_ListSales[i].SetDataStaffTime(-1);
                    m_ListSales[i].SetIsActive(true);
                    m_DicPool[TAB_TYPE.SALES].UpdateItem();
                }

                m_DicPool[TAB_TYPE.SALES].UpdateScroll();
            }
        }

        SavePrefDataStaff();
    }

    public void UpdateExtendSales(DataStaff dataStaff)
    {
        EmployeeData data;
        MonoSingleton<WorldManager>.instance.m_DataManager.m_EmployeeTable.GetData(dataStaff.GetStaffCode(), out data);

        if (EMPLOYEE_POSITION.SALES == data.employee_position)
        {
            for (int i = 0; i < m_ListSales.Count; ++i)
            {
                if (m_ListSales[i].GetStaffCode() == dataStaff.GetStaffCode())
                {
                    // The new time is copied from the argument onto every roster entry with the
                    // same code.
                    m_ListSales[i].SetDataStaffTime(dataStaff.GetTime());
                    if (0 < Define.ONEDAY_SECOND)
                    {
                        m_ListSales[i].SetIsActive(true);
                    }
                    m_DicPool[TAB_TYPE.SALES].UpdateItem();
                }

                m_DicPool[TAB_TYPE.SALES].UpdateScroll();
            }
        }

        SavePrefDataStaff();
    }

    /// <summary>
    /// m_CurTabType must be a real tab here; MAX would index past m_TabButton. Afterwards exactly
    /// one tab sprite, one pool and one background are shown.
    /// </summary>
    void UpateTap()
    {
        for (int i = 0; i < (int)TAB_TYPE.MAX; ++i)
        {
            m_TabButton[i].OnOffTabButton(false);
        }
        m_TabButton[(int)m_CurTabType].OnOffTabButton(true);

        AllOffDicPool();
        OnOffDicPool(m_CurTabType, true);
        SetBackSprite();
    }

    public void OpenGuiPopupStaff()
    {
        // Registers OnClickClose as the back handler. OnOffGuiPopupStaff(false) pops it again.
        MonoSingleton<WorldManager>.instance.PushBackFunc(OnClickClose);
        
        AllOffDicPool();
        OnOffGuiPopupStaff(true);
        OnOffDicPool(TAB_TYPE.APPLICANT, true);
        // The null argument forces the APPLICANT tab and a redraw, even if that tab was already
        // current.
        OnClickTab(null);
    }

    public void OnOffGuiPopupStaff(bool b)
    {
        // Only the children are toggled. This object stays active, so its coroutines keep running
        // while the popup is hidden.
        NGUITools.SetActiveChildren(this.gameObject, b);

        if (true == b)
        {
            MonoSingleton<SoundManager>.instance.Play(CLIP_NAME.POPUP);
        }

        if (false == b)
        {
            MonoSingleton<WorldManager>.instance.PopBackFunc();
        }
    }

    public void AllOffDicPool()
    {
        for (int i = 0; i < m_DicPool.Count; ++i)
        {
            m_DicPool[(TAB_TYPE)i].OnOffPool(false);
        }
    }

    public void OnOffDicPool(TAB_TYPE type, bool b)
    {
        if (true == m_DicPool.ContainsKey(type))
        {
            m_DicPool[type].OnOffPool(b);
            if (true == b)
            {
                // Scroll contents are refreshed only when a pool is shown.
                m_DicPool[type].UpdateScroll();
            }
        }
    }
    
    void OnOffRefresh(bool b)
    {
        m_BtnFresh.gameObject.SetActive(b);
    }

    public void OpenGuiPopupStaffDesc(DataStaff dataStaff)
    {
        m_GuiPopupStaffDesc.SetData(dataStaff);
    }

    public void OpenGuiPopupStaffDesc(EmployeeData data)
    {
        m_GuiPopupStaffDesc.SetData(data);
    }

    /// <summary>
    /// Removes a sales entry from both this roster and the player.
    /// </summary>
    public void AutoFireCheck(DataStaff dataStaff)
    {
        EmployeeData data;
        MonoSingleton<WorldManager>.instance.m_DataManager.m_EmployeeTable.GetData(dataStaff.GetStaffCode(), out data);

        if (EMPLOYEE_POSITION.SALES == data.employee_position)
        {
            UpdateRemoveSales(dataStaff);
            MonoSingleton<WorldManager>.instance.m_Player.RemoveSales(dataStaff);
        }
    }

    /// <summary>
    /// Called by StaffTimeCheck when an entry's time runs out. It marks the entry inactive here and
    /// also expires it on the player.
    /// </summary>
    public void AutoExpireCheck(DataStaff dataStaff)
    {
        EmployeeData data;
        MonoSingleton<WorldManager>.instance.m_DataManager.m_EmployeeTable.GetData(dataStaff.GetStaffCode(), out data);

        if (EMPLOYEE_POSITION.SALES == data.employee_position)
        {
            UpdateExpireSales(dataStaff);
            MonoSingleton<WorldManager>.instance.m_Player.ExpireSales(dataStaff);
        }
    }

    public void OnClickClose (GameObject obj)
    {
        Util.DirOnClickUI(obj, 0.3f);
        MonoSingleton<SoundManager>.instance.Play(CLIP_NAME.TOUCH);
        m_GuiManager_Game.m_Game.ResetCamera();
        AllOffDicPool();
        OnOffGuiPopupStaff(false);
    }

    /// <summary>
    /// OpenGuiPopupStaff passes null to force the APPLICANT tab without the click effect.
    /// </summary>
    public void OnClickTab(GameObject obj)
    {
        MonoSingleton<SoundManager>.instance.Play(CLIP_NAME.TOUCH);
        
        if (null == obj)
        {
            m_CurTabType = TAB_TYPE.APPLICANT;
            UpateTap();
            return;
        }

        if (true == SetCurTapType(obj))
        {
            Util.DirOnClickUI(obj, 0.3f);
            UpateTap();
        }
    }
    
    public void OnClickRefresh(GameObject obj)
    {
        // Both checks run before any sound or effect, so a refused click has no feedback. The
        // refresh needs at least one section and a successful ticket charge.
        if (0 >= MonoSingleton<WorldManager>.instance.m_Player.GetTotalSection()) return;
        if (false == MonoSingleton<WorldManager>.instance.m_Player.ProcessNeedGoldTicket(Define.REFRESH_GOLD_TICKET)) return;
        
        MonoSingleton<SoundManager>.instance.Play(CLIP_NAME.TOUCH);
        Util.DirOnClickUI(obj, 0.3f);

        PoolApplicant pool = (PoolApplicant)m_DicPool[TAB_TYPE.APPLICANT];
        pool.RefreshPoolItemApplicant();
        
    }
    
    /// <summary>
    /// Orders HQ entries by ascending numcode.
    /// </summary>
    int SortHQ(EmployeeData a, EmployeeData b)
    {
        if (a.employee_numcode > b.employee_numcode)
        {
            return 1;
        }
        else if(a.employee_numcode < b.employee_numcode)
        {
            return -1;
        }

        return 0;
    }

    /// <summary>
    /// Matches on department plus duty, not on the whole entry, so any holder of the same post
    /// counts.
    /// </summary>
    public bool GetSameHQ(EmployeeData data)
    {
        int index = m_ListHQ.FindIndex(delegate (EmployeeData temp)
        {
            return temp.employee_department == data.employee_department &&
                        temp.employee_duty == data.employee_duty;
        });

        if (0 <= index) return true;
        return false;
    }

    /// <summary>
    /// Removes only the first entry for that department and duty. The pool and the saved data are
    /// not updated here.
    /// </summary>
    public bool RemoveSameHQ(EmployeeData data)
    {
        int index = m_ListHQ.FindIndex(delegate (EmployeeData temp)
        {
            return temp.employee_department == data.employee_department &&
                        temp.employee_duty == data.employee_duty;
        });

        if (0 <= index) {
            m_ListHQ.Remove(m_ListHQ[index]);
        }
        else
        {
            return false;
        }

        return true;
    }

    public void StartStaffTimeCheck()
    {
        // Stopping first keeps repeated calls from stacking several timer loops.
        StopCoroutine("StaffTimeCheck");
        StartCoroutine("StaffTimeCheck");
    }

    /// <summary>
    /// Adds one per customer-service director or manager, whatever their value. Example: two
    /// managers and one director give 3.
    /// </summary>
    public int GetSubTractDropCsi()
    {
        int total = 0;
        for(int i = 0; i < m_ListHQ.Count; ++i)
        {
            if (EMPLOYEE_TYPE.CUSTOMER_SERVICE_DIRECTOR == m_ListHQ[i].employee_duty)
            {
                total += 1;
            }

            if (EMPLOYEE_TYPE.CUSTOMER_SERVICE_MANAGER == m_ListHQ[i].employee_duty)
            {
                total += 1;
            }
        }
        return total;
    }
    
    /// <summary>
    /// Runs every frame and skips permanent entries. An active entry with no time left is expired
    /// once; after that GetActive is false, so it is not picked again.
    /// </summary>
    IEnumerator StaffTimeCheck()
    {
        while (true)
        {
            if (null != m_ListSales &&
                0 < m_ListSales.Count)
            {
                for (int i = 0; i < m_ListSales.Count; ++i)
                {
                    if (-1 == m_ListSales[i].GetTime()) continue;

                    int check = Util.GetRemainTime(Define.ONEDAY_SECOND, m_ListSales[i].GetTime());
                    if (0 >= check && 
                        m_ListSales[i].GetActive())
                    {
                        AutoExpireCheck(m_ListSales[i]);
                    }
                }
            }

            yield return null;
        }
    }
    
    void SavePrefDataStaff()
    {
        // Writes a full snapshot of the sales roster on every save.
        List<PrefStaff> Items = new List<PrefStaff>();
        for (int i = 0; i < m_ListSales.Count; ++i)
        {
            PrefStaff New = new PrefStaff();
            New.staffCodes = m_ListSales[i].GetStaffCode();
            New.time = m_ListSales[i].GetTime();
            New.isUsed = m_ListSales[i].GetUsed();
            New.isActive = m_ListSales[i].GetActive();

            Items.Add(New);
        }

        MonoSingleton<PrefManager>.instance.SavePrefDataStaff(Items);
    }

    void SavePrefDataHQ()
    {
        List<PrefEmployeeData> Items = new List<PrefEmployeeData>();
        for (int i = 0; i < m_ListHQ.Count; ++i)
        {
            PrefEmployeeData New = new PrefEmployeeData();
            // Only the numcode is kept; the other fields are rebuilt from the employee table on
            // load.
            New.employee_numcode = m_ListHQ[i].employee_numcode;

            Items.Add(New);
        }

        MonoSingleton<PrefManager>.instance.SavePrefDataHQ(Items);
    }

    IEnumerator UpdateCheckChallenge()
    {
        PoolApplicant pa = (PoolApplicant)(m_DicPool[TAB_TYPE.APPLICANT]);
        // delayTime marks when the current challenge period began, measured in unscaled real time.
        float delayTime = Time.realtimeSinceStartup;

        while (true)
        {
            if (0 < MonoSingleton<WorldManager>.instance.m_Player.GetTotalSection())
            {
                pa.CheckActiveItem();

                // Without a challenge the timer keeps resetting, so the elapsed time counts only
                // an unbroken challenge period.
                if (false == pa.GetIsChallenge())
                {
                    delayTime = Time.realtimeSinceStartup;
                }

                float offsetTime = Time.realtimeSinceStartup - delayTime;

                // With the challenge flag held, UpdateChallenge fires about once per
                // OFFSET_EMPLOYEE_TIME seconds, checked every 0.2 s of scaled wait, and the timer
                // then restarts.
                if (Define.OFFSET_EMPLOYEE_TIME < offsetTime)
                {
                    if (true == pa.GetIsChallenge())
                    {
                        pa.UpdateChallenge();
                    }
                    delayTime = Time.realtimeSinceStartup;
                }
            }

            yield return new WaitForSeconds(0.2f);
        }
    }

    //! Tab 버튼 구조체
    public class TabButton
    {
        TAB_TYPE m_TabType;
        UISprite backSprite;

        /// <summary>
        /// Renames the tab object to the enum name so SetCurTapType can map a click back to its
        /// tab.
        /// </summary>
        public TabButton(Transform myTF, TAB_TYPE type, UIEventListener.VoidDelegate func)
        {
            m_TabType = type;
            backSprite = myTF.GetComponent<UISprite>();
            backSprite.gameObject.AddComponent<UIEventListener>().onClick = func;
            backSprite.gameObject.name = type.ToString();
        }

        public void OnOffTabButton(bool b)
        {
            // "pop_tab02" marks the selected tab and "pop_tab01" the others.
            backSprite.spriteName = b == true ? "pop_tab02" : "pop_tab01";
        }
    }
}
