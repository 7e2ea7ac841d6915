/*
 * Keeps the player's economy state (level, current money, lifetime positive earnings, gold tickets
 * and a cached SP total) along with the per-floor layout of section slots and staff slots and the
 * list of running marketing boosters, and derives income, capacity and SP figures from them. Init
 * must run first: it creates the lists, then loads floors, then floor timestamps, and then
 * marketing, because each step reads what the one before built. Most mutators change the in-memory
 * floor data, push refreshes to the current Game scene's managers and GUI when the game scene is
 * active, and then write back through PrefManager, either one floor entry or a full rebuild of the
 * saved lists. Rate formulas combine section level table values, staff bonuses chosen by staff
 * slot index, marketing multipliers and a CSI factor read from the top GUI. Checking a booster's
 * time deletes it once it has expired, so several read-style calls can also change and save state.
 */
using UnityEngine;
using System.Collections.Generic;
using PrefData;

//For computing game values
//Doesn't need a service since it doesn't require any MonoBehaviour
public class Player
{
    /*****************************
     *  GAME RELATED VARIABLES   *
     ******/
    int m_Level;
    /// <summary>
    /// Lifetime sum of positive money gains; it only grows through AddTotalGainMoney, SetTotalMoney
    /// with a positive saved amount, or a direct SetTotalGainMoney.
    /// </summary>
    double m_TotalGainMoney;
    /// <summary>
    /// Spendable money; SetTotalMoney adds to it, and ProcessNeedMoney passes a negative amount to
    /// deduct.
    /// </summary>
    double m_TotalMoney;
    double m_GoldTicket;
    /// <summary>
    /// Cached SP total: GetTotalSP recomputes and stores it, and SaveGameInit writes whatever value
    /// was stored last.
    /// </summary>
    int m_TotalSP;

    /// <summary>
    /// One entry per floor; each entry holds a DataShopInfo slot array and a DataStaff slot array,
    /// and the floor index in this list is the indexFloor used throughout.
    /// </summary>
    List<DataFloorShop> m_DataFloorShop; // Page shop data
    /// <summary>
    /// Active boosters, matched to sections by comparing marketingNumber with a section's
    /// section_numcode.
    /// </summary>
    List<PrefMarketingInfo> m_DataMarketing;

    /// <summary>
    /// Slot count given to a floor created by AddInitDataFloorShop.
    /// </summary>
    readonly int MAX_SHOP = 5;
    /// <summary>
    /// Staff slot count for a new floor and for a loaded floor with no saved staff; AddDataStaff
    /// fills slots 0 to 3 by employee duty.
    /// </summary>
    readonly int MAX_SALES = 4;

    /// <summary>
    /// Saved-form mirrors of the floor shop and staff data; the per-floor save overloads replace
    /// one entry in these and write the whole list, so they must stay index-aligned with
    /// m_DataFloorShop.
    /// </summary>
    List<PrefFloorShop> listSaveFloorShop;
    List<PrefFloorStaff> listSaveFloorStaff;

    /// <summary>
    /// Per-floor timestamps written by SaveFloorTime; on load, InitLoadFloorTime uses them to move
    /// active slot times forward.
    /// </summary>
    List<PrefFloorTime> m_DataFloorTime;
    /// <summary>
    /// A single snapshot object that SaveGameInit reuses each time, overwriting its fields before
    /// handing it to PrefManager.
    /// </summary>
    GameInit gameData;

    /*****************************
     *  BASIC SERVICE PATTERN   *
     ******/
    public Player() { }

    /// <summary>
    /// Order matters: InitLoadFloorData must fill m_DataFloorShop before InitLoadFloorTime indexes
    /// into it, and m_DataMarketing stays null until InitLoadMarketing, so the rate methods that
    /// search it need Init to have finished.
    /// </summary>
    public void Init()
    {
        m_DataFloorShop = new List<DataFloorShop>();
        m_DataFloorTime = new List<PrefFloorTime>();
        listSaveFloorShop = new List<PrefFloorShop>();
        listSaveFloorStaff = new List<PrefFloorStaff>();
        gameData = new GameInit();

        Debug.Log("Player Init");
        PrefManager.instance.LoadPrefGameInit();
        InitLoadFloorData();
        InitLoadFloorTime();
        InitLoadMarketing();
    }

    /*****************************
     *  ACCESSOR METHODS        *
     ******/

    public int GetPlayerLevel() { return this.m_Level; }
    /// <summary>
    /// Levels above the top store level table's maximum are ignored without any change or save;
    /// there is no lower-bound check, so zero or negative values are stored.
    /// </summary>
    public void SetPlayerLevel(int lv, bool isSave = true) {
        int Levelmax = WorldManager.instance.m_DataManager.m_TopStoreLvTable.GetMaxTopStoreLevel();

        if (lv > Levelmax)
        {
            return;
        }
        m_Level = lv;

        if (isSave)
        {
            SaveGameInit();
        }
    }

    /// <summary>
    /// Unlike SetTotalGainMoney, this persists the whole game snapshot at once.
    /// </summary>
    public void AddTotalGainMoney(double gainMoney)
    {
        m_TotalGainMoney += gainMoney;
        SaveGameInit();
    }

    /// <summary>
    /// Overwrites without saving; the value reaches prefs only on the next SaveGameInit triggered
    /// by another setter.
    /// </summary>
    public void SetTotalGainMoney(double gainMoney) { m_TotalGainMoney = gainMoney; }

    public double GetTotalGainMoney() { return this.m_TotalGainMoney; }

    public double GetTotalMoney() { return this.m_TotalMoney; }
    /// <summary>
    /// Despite the name, money is added to the current total, not assigned. A positive saved amount
    /// also counts toward lifetime gain, shows the add-money effect and increases the cash
    /// achievement; a negative amount, as ProcessNeedMoney passes, only lowers the total.
    /// </summary>
    public void SetTotalMoney(double money, bool isUIRefesh = false, bool isSave = true) {

        Game game = null;
        bool isGamP = false;

        if (WorldManager.instance.GetCurSceneType() == SCENE_TYPE.SCENE_GAME)
        {
            game = (Game)WorldManager.instance.GetCurScene();
            isGamP = true;
        }

        // Only positive amounts count as earnings, so spending through a negative amount never
        // reduces m_TotalGainMoney; with isSave false, even a positive amount skips gain tracking
        // and the achievement.
        if (isSave && (money > 0))
        {
            m_TotalGainMoney += money;

            if (isGamP)
            {
                // The popup receives the amount cast to int, so fractions are dropped and very
                // large doubles do not fit the int range.
                game.GetGuiManagerGame().m_GuiGameTop.ShowAddMoeny((int)money);

                WorldManager.instance.m_Player.SetAchieveCount(ACHIEVE_TYPE.CASH_COUNT, (long)money);
            }
        }

        // Applied in every case, including outside the game scene and when isSave is false; only
        // the UI and the persistence are conditional.
        m_TotalMoney += money;

        if (isUIRefesh && isGamP) {
            game.GetGuiManagerGame().m_GuiGameTop.SetMoney();
        }

        if (isSave)
        {
            SaveGameInit();
        }
    }

    public double GetGoldTicket() { return this.m_GoldTicket; }
    /// <summary>
    /// Adds gold (negative to spend). The add effect is shown only for positive amounts, but the
    /// gold label is refreshed whenever the game scene is active, regardless of sign.
    /// </summary>
    public void SetGoldTicket(double gold, bool isSave = true) {

        if (gold > 0)
        {
            if (WorldManager.instance.GetCurSceneType() == SCENE_TYPE.SCENE_GAME)
            {
                Game game = (Game)WorldManager.instance.GetCurScene();

                game.GetGuiManagerGame().m_GuiGameTop.ShowAddGold((int)gold);
            }
        }

        m_GoldTicket += gold;

        if (WorldManager.instance.GetCurSceneType() == SCENE_TYPE.SCENE_GAME)
        {
            Game game = (Game)WorldManager.instance.GetCurScene();

            game.GetGuiManagerGame().m_GuiGameTop.SetGold();
        }

        if (isSave)
        {
            SaveGameInit();
        }
    }

    /// <summary>
    /// Stamps the current time on every active, occupied slot of the floor so that elapsed-time
    /// income restarts from now, then records the same moment as that floor's timestamp. An
    /// out-of-range floor index does nothing.
    /// </summary>
    public void SetCurrentTimeShop(int indexFloor) {
        if (indexFloor < 0 || m_DataFloorShop.Count <= indexFloor) {
            return;
        }
        double time = Util.GetNowUnixTimeDouble();

        for (int i = 0; i < m_DataFloorShop[indexFloor].m_DataShopInfo.Length; i++)
        {
            if (m_DataFloorShop[indexFloor].m_DataShopInfo[i].section_numcode != -1 && m_DataFloorShop[indexFloor].m_DataShopInfo[i].isActive)
            {
                m_DataFloorShop[indexFloor].m_DataShopInfo[i].time = time;
            }
        }

        // Only the floor timestamp list is persisted here; the updated slot times are written when
        // the floor shop data is saved next.
        SaveFloorTime(indexFloor);
    }

    /// <summary>
    /// Read-add-write on the stored achievement counter; with the default of 1 it works as a plain
    /// increment.
    /// </summary>
    public void SetAchieveCount(ACHIEVE_TYPE type, long count = 1)
    {
        long value = PrefManager.instance.LoadPrefAchieveCount(type);

        value += count;

        PrefManager.instance.SavePrefAchieveCount(value, type);
    }

    /// <summary>
    /// Collects one entry per distinct section_numcode among active occupied slots on all floors,
    /// so a section spanning several slots, or appearing on several floors, is counted once; this
    /// keeps GetTotalSP and GetTotalSection from counting slots.
    /// </summary>
    List<DataShopInfo> NoSameInstalShop() {
        List<DataShopInfo> findList = new List<DataShopInfo>();

        for (int i = 0; i < m_DataFloorShop.Count; i++)
        {
            for (int ii = 0; ii < m_DataFloorShop[i].m_DataShopInfo.Length; ii++)
            {
                if (m_DataFloorShop[i].m_DataShopInfo[ii].section_numcode != -1 && m_DataFloorShop[i].m_DataShopInfo[ii].isActive)
                {
                    bool isContain = findList.Exists(data => data.section_numcode == m_DataFloorShop[i].m_DataShopInfo[ii].section_numcode);

                    if (!isContain)
                    {
                        findList.Add(m_DataFloorShop[i].m_DataShopInfo[ii]);
                    }
                }
            }
        }

        return findList;
    }




    /// <summary>
    /// SP contributed by inactive sections above level 1, each counted at the level below the one
    /// it stores. For example, an inactive level-3 section adds the section_sp of its level-2 row,
    /// while an inactive level-1 section adds nothing.
    /// </summary>
    int GetUpgradeShopSP() {
        int spTemp = 0;
        List<DataShopInfo> findList = new List<DataShopInfo>();

        for (int i = 0; i < m_DataFloorShop.Count; i++)
        {
            for (int ii = 0; ii < m_DataFloorShop[i].m_DataShopInfo.Length; ii++)
            {
                // Mirrors the active-section filter in NoSameInstalShop but picks the inactive
                // ones, so together the two cover every placed section exactly once by numcode.
                if (m_DataFloorShop[i].m_DataShopInfo[ii].section_numcode != -1 && !m_DataFloorShop[i].m_DataShopInfo[ii].isActive && m_DataFloorShop[i].m_DataShopInfo[ii].sectionLevel > 1)
                {
                    bool isContain = findList.Exists(data => data.section_numcode == m_DataFloorShop[i].m_DataShopInfo[ii].section_numcode);

                    if (!isContain)
                    {
                        findList.Add(m_DataFloorShop[i].m_DataShopInfo[ii]);
                    }
                }
            }
        }

        for (int i = 0; i < findList.Count; i++)
        {
            // sectionLevel - 1 is always at least 1 here because the filter required sectionLevel
            // > 1.
            SectionLevelData dataSectionLevel = WorldManager.instance.m_DataManager.m_SectionLevelTable.GetSectionType(findList[i].section_numcode, findList[i].sectionLevel - 1);
            spTemp += dataSectionLevel.section_sp;
        }

        return spTemp;
    }









    /// <summary>
    /// Per-floor variant that deduplicates by startIndex instead of numcode: every slot of a placed
    /// section shares the startIndex of its first slot, so one entry comes back per placed section
    /// on this floor. The floor index is not range-checked here.
    /// </summary>
    List<DataShopInfo> NoSameInstalShop(int indexFloor) {
        List<DataShopInfo> findList = new List<DataShopInfo>();

        for (int i = 0; i < m_DataFloorShop[indexFloor].m_DataShopInfo.Length; i++) {
            if (m_DataFloorShop[indexFloor].m_DataShopInfo[i].section_numcode != -1 && m_DataFloorShop[indexFloor].m_DataShopInfo[i].isActive) {
                bool isContain = findList.Exists(data => data.startIndex == m_DataFloorShop[indexFloor].m_DataShopInfo[i].startIndex);

                if (!isContain)
                {
                    findList.Add(m_DataFloorShop[indexFloor].m_DataShopInfo[i]);
                }
            }
        }

        return findList;
    }


    /// <summary>
    /// Recomputes SP from scratch: each active section at its current level plus each inactive
    /// section above level 1 at the level below. It also refreshes the cached m_TotalSP.
    /// </summary>
    public int GetTotalSP() {
        int temp = 0;
        List<DataShopInfo> findList = NoSameInstalShop();

        for (int i = 0; i < findList.Count; i++) {
            SectionLevelData dataSectionLevel = WorldManager.instance.m_DataManager.m_SectionLevelTable.GetSectionType(findList[i].section_numcode, findList[i].sectionLevel);
            temp += dataSectionLevel.section_sp;
        }

        temp += GetUpgradeShopSP();

        // Cached here so that SaveGameInit persists the latest figure; the cache is stale until
        // this method runs again.
        m_TotalSP = temp;

        return m_TotalSP;
    }

    /// <summary>
    /// Only refreshes the displayed SP; the GUI is expected to read the value itself, since nothing
    /// is recomputed here.
    /// </summary>
    public void UpdateSP()
    {
        if (WorldManager.instance.GetCurSceneType() == SCENE_TYPE.SCENE_GAME)
        {
            Game game = (Game)WorldManager.instance.GetCurScene();

            game.GetGuiManagerGame().m_GuiGameTop.SetSP();
        }
    }

    /// <summary>
    /// Income accumulated since each placed section's stored time: elapsed process time × that
    /// section's current rate × Define.SEC_GAIN_MONEY, summed per section. For example, 60 elapsed
    /// with a rate of 10 and a constant of 1 gives 600. An out-of-range floor returns 0.
    /// </summary>
    public double GetTotalGainMoney(int indexFloor) {
        if (indexFloor < 0 || m_DataFloorShop.Count <= indexFloor)
        {
            return 0;
        }
        double gainMoneyTemp = 0;
        List<DataShopInfo> findList = NoSameInstalShop(indexFloor);

        for (int i = 0; i < findList.Count; i++) {
            float processTime = Util.GetProcessTime(findList[i].time);
            // The rate uses the booster state at the moment of the call, not the state across the
            // whole elapsed period.
            double gainMoney = processTime * GetTotalPPM(indexFloor, findList[i]) * Define.SEC_GAIN_MONEY;

            gainMoneyTemp += gainMoney;
        }

        return gainMoneyTemp;
    }

    /// <summary>
    /// Rate of one section: (level default PPM + staff PPM bonus) × (booster value × staff
    /// marketing bonus) × (100 − CSI max)%. For example, default 10, staff bonus 2, booster 2,
    /// marketing bonus 1.5 and CSI max 20 give 12 × 3 × 0.8 = 28.8. Without a running booster both
    /// multipliers stay 1.
    /// </summary>
    public double GetTotalPPM(int indexFloor, DataShopInfo shop) {
        double csi = 0;
        double CalTotalPPM = 0;
        double checkMarketVal = 1;
        double addPercent = 1;
        Game game = (Game)WorldManager.instance.GetCurScene();

        // Boosters are found by the section's numcode; the time check below deletes an expired
        // booster and its icon as a side effect, so the multiplier drops back to 1.
        int marketIndex = m_DataMarketing.FindIndex(info => info.marketingNumber.Equals(shop.section_numcode));
        if (marketIndex >= 0)
        {
            if (GetCheckMarketTime(m_DataMarketing[marketIndex])) {
                checkMarketVal = WorldManager.instance.m_DataManager.m_MarketingTable.GetMarketValue(m_DataMarketing[marketIndex].marketingIndex);

                GuiPopupStaff guiStaff = game.GetGuiManagerGame().m_GuiGameBottom.GetGuiPopupStaff();

                addPercent = guiStaff.GetAddTotalMarketing();
            }
        }

        // The CSI max from the top GUI lowers the rate linearly: 0 keeps 100%, and 100 gives zero
        // income.
        csi = 100 - game.GetGuiManagerGame().m_GuiGameTop.GetCsiMax();

        double staffPPM = GetAddTotalStaffPPM(indexFloor, shop.startIndex);
        CalTotalPPM = (WorldManager.instance.m_DataManager.m_SectionLevelTable.GetSectionType(shop.section_numcode, shop.sectionLevel).section_def_ppm + staffPPM) * (checkMarketVal * addPercent) * (csi * 0.01d);

        return CalTotalPPM;
    }


    /// <summary>
    /// Floor rate: sums GetTotalPPM once per placed section, using the slot where startIndex equals
    /// its own position (the first slot of the section), for active sections only. An out-of-range
    /// floor returns 0.
    /// </summary>
    public double GetAddTotalStaffPPM(int indexFloor) {
        if (indexFloor < 0 || m_DataFloorShop.Count <= indexFloor)
        {
            return 0;
        }
        double result = 0;

        for (int i = 0; i < m_DataFloorShop[indexFloor].m_DataShopInfo.Length; i++) {
            // The startIndex == i test stands in for deduplication: a three-slot section starting
            // at slot 1 is counted at slot 1 and skipped at slots 2 and 3.
            if (m_DataFloorShop[indexFloor].m_DataShopInfo[i].section_numcode != -1 && m_DataFloorShop[indexFloor].m_DataShopInfo[i].startIndex == i && m_DataFloorShop[indexFloor].m_DataShopInfo[i].isActive) {
                double ppm = GetTotalPPM(indexFloor, m_DataFloorShop[indexFloor].m_DataShopInfo[i]);
                result += ppm;
            }
        }
        return result;
    }



    //엔마 프라 용
    public double GetAddTotalStaffPPMnMK(int indexFloor)
    {
        // Same per-section walk as GetAddTotalStaffPPM(int), but without booster or marketing
        // multipliers. csi stays 0 unless the game scene is active, so outside it every term, and
        // the result, is 0.
        double csi = 0;
        double result = 0;
        for (int i = 0; i < m_DataFloorShop[indexFloor].m_DataShopInfo.Length; i++)
        {
            if (m_DataFloorShop[indexFloor].m_DataShopInfo[i].section_numcode != -1 && m_DataFloorShop[indexFloor].m_DataShopInfo[i].startIndex == i && m_DataFloorShop[indexFloor].m_DataShopInfo[i].isActive)
            {
                int section_numcode = m_DataFloorShop[indexFloor].m_DataShopInfo[i].section_numcode;
                int sectionLevel = m_DataFloorShop[indexFloor].m_DataShopInfo[i].sectionLevel;
                SectionLevelData dataSectionLevel = WorldManager.instance.m_DataManager.m_SectionLevelTable.GetSectionType(section_numcode, sectionLevel);

                Game game = (Game)WorldManager.instance.GetCurScene();
                if (WorldManager.instance.GetCurSceneType() == SCENE_TYPE.SCENE_GAME)
                {
                    csi = 100 - game.GetGuiManagerGame().m_GuiGameTop.GetCsiMax();
                }
                // Here the CSI percentage uses 0.01f, a float factor, while GetTotalPPM uses
                // 0.01d, so the two rates can differ in the last digits.
                result += (dataSectionLevel.section_def_ppm + GetAddTotalStaffPPM(indexFloor, m_DataFloorShop[indexFloor].m_DataShopInfo[i].startIndex)) * (csi * 0.01f);
            }
        }
        return result;
    }

    /// <summary>
    /// Extra PPM for one section from its floor's staff: each active staff in slots 0 and 2 adds
    /// default PPM × employee_value%, and in the game scene a department ratio from the staff popup
    /// adds default PPM × ratio. For example, default 10 with one slot-0 employee of value 20 and a
    /// ratio of 0.5 gives 2 + 5 = 7. shopIndex is not range-checked.
    /// </summary>
    public double GetAddTotalStaffPPM(int indexFloor, int shopIndex) {
        double staffResult = 0;

        if (indexFloor < 0 || m_DataFloorShop.Count <= indexFloor) {
            return 0;
        }

        int section_numcode = m_DataFloorShop[indexFloor].m_DataShopInfo[shopIndex].section_numcode;
        int sectionLevel = m_DataFloorShop[indexFloor].m_DataShopInfo[shopIndex].sectionLevel;
        SectionLevelData dataSectionLevel = WorldManager.instance.m_DataManager.m_SectionLevelTable.GetSectionType(section_numcode, sectionLevel);

        for (int i = 0; i < m_DataFloorShop[indexFloor].m_DataStaffs.Length; i++) {
            if (m_DataFloorShop[indexFloor].m_DataStaffs[i].GetStaffCode() != -1 && m_DataFloorShop[indexFloor].m_DataStaffs[i].GetActive()) {
                // Slots 0 and 2 hold sales staff and sales managers (see AddDataStaff); they raise
                // the rate, while slots 1 and 3 raise capacity in GetTotalMax.
                if (i == 0 || i == 2)
                {
                    EmployeeData staffData;
                    WorldManager.instance.m_DataManager.m_EmployeeTable.GetData(m_DataFloorShop[indexFloor].m_DataStaffs[i].GetStaffCode(), out staffData);
                    staffResult += dataSectionLevel.section_def_ppm * staffData.employee_value * 0.01f;  //double (i, j, k, l형 직원)
                }
            }
        }

        //x20 etc data
        if (WorldManager.instance.GetCurSceneType() == SCENE_TYPE.SCENE_GAME)
        {
            Game game = (Game)WorldManager.instance.GetCurScene();
            // The ratio is looked up by the section's type, derived from its numcode, so every
            // section of that type on any floor receives the same bonus.
            float ratio = game.GetGuiManagerGame().m_GuiGameBottom.GetGuiPopupStaff().GetAddTotalDDPPM((int)Util.ParseSectionType(m_DataFloorShop[indexFloor].m_DataShopInfo[shopIndex].section_numcode));
            staffResult += dataSectionLevel.section_def_ppm * ratio;
        }

        return staffResult;
    }

    /// <summary>
    /// Smallest positive auto-gain time among the floor's active staff, or 0 when none have one.
    /// The minData == 0 test lets the first value seed the minimum and lets a later positive value
    /// replace a seeded 0. For example, times 0, 30 and 20 give 20.
    /// </summary>
    public float GetAutoGainStaff(int indexFloor)
    {
        float minData = 0;
        float tempData = 0;
        for (int i = 0; i < m_DataFloorShop[indexFloor].m_DataStaffs.Length; i++)
        {
            if (m_DataFloorShop[indexFloor].m_DataStaffs[i].GetStaffCode() != -1 && m_DataFloorShop[indexFloor].m_DataStaffs[i].GetActive())
            {
                tempData = WorldManager.instance.m_DataManager.m_EmployeeTable.GetEmployeeAutoGainTime(m_DataFloorShop[indexFloor].m_DataStaffs[i].GetStaffCode());
                // A later 0 never replaces a positive minimum because of the tempData > 0 guard.
                if (minData == 0 || (tempData > 0 && tempData < minData))
                {
                    minData = tempData;
                }
            }
        }

        return minData;
    }

    /// <summary>
    /// Floor capacity: the sum of section_def_max over placed sections, each increased by the
    /// active slot-1 and slot-3 staff percentages and, in the game scene, by HQ senior directors
    /// whose department matches a section. The total is rounded up to a whole number. A floor with
    /// no capacity skips all bonuses and returns 0.
    /// </summary>
    public double GetTotalMax(int indexFloor) {
        if (indexFloor < 0 || m_DataFloorShop.Count <= indexFloor)
        {
            return 0;
        }

        double totalResult = 0;
        double addTotalPassion = 0;
        double goPower = 0;
        double adminPower = 0;
        List<DataShopInfo> findList = NoSameInstalShop(indexFloor);

        for (int i = 0; i < findList.Count; i++)
        {
            SectionLevelData dataSectionLevel = WorldManager.instance.m_DataManager.m_SectionLevelTable.GetSectionType(findList[i].section_numcode, findList[i].sectionLevel);
            totalResult += dataSectionLevel.section_def_max;
        }

        // Staff bonuses apply to every section alike; for example, a base of 100 with slot-1 value
        // 10 and slot-3 value 5 adds 15, giving 115.
        if (totalResult > 0)
        {
            for (int i = 0; i < m_DataFloorShop[indexFloor].m_DataStaffs.Length; i++)
            {
                if (m_DataFloorShop[indexFloor].m_DataStaffs[i].GetStaffCode() != -1 && m_DataFloorShop[indexFloor].m_DataStaffs[i].GetActive())
                {
                    // Slot 1 (senior sales staff) and slot 3 (senior sales manager) raise
                    // capacity, matching the duty-to-slot mapping in AddDataStaff.
                    if (i == 1)
                    {
                        EmployeeData staffData;
                        WorldManager.instance.m_DataManager.m_EmployeeTable.GetData(m_DataFloorShop[indexFloor].m_DataStaffs[i].GetStaffCode(), out staffData);
                        goPower += staffData.employee_value * 0.01f;
                    }
                    if (i == 3)
                    {
                        EmployeeData staffData;
                        WorldManager.instance.m_DataManager.m_EmployeeTable.GetData(m_DataFloorShop[indexFloor].m_DataStaffs[i].GetStaffCode(), out staffData);
                        adminPower += staffData.employee_value * 0.01f;
                    }
                }
            }


            // The percentages are summed first and then applied per section, so this is equivalent
            // to (goPower + adminPower) × the total base.
            for (int i = 0; i < findList.Count; i++)
            {
                SectionLevelData dataSectionLevel = WorldManager.instance.m_DataManager.m_SectionLevelTable.GetSectionType(findList[i].section_numcode, findList[i].sectionLevel);
                addTotalPassion += goPower * dataSectionLevel.section_def_max;
                addTotalPassion += adminPower * dataSectionLevel.section_def_max;
            }

            if (WorldManager.instance.GetCurSceneType() == SCENE_TYPE.SCENE_GAME)
            {
                Game game = (Game)WorldManager.instance.GetCurScene();

                List<EmployeeData> listDpPresident = game.GetGuiManagerGame().m_GuiGameBottom.GetGuiPopupStaff().m_ListHQ;
                // Only HQ employees whose duty is DEPARTMENT_SENIOR_DIRECTOR give a
                // department-specific capacity bonus.
                List<EmployeeData> listPresident = listDpPresident.FindAll(data => data.employee_duty == EMPLOYEE_TYPE.DEPARTMENT_SENIOR_DIRECTOR);
                List<int> listOverlap = new List<int>();

                for (int i = 0; i < listPresident.Count; i++)
                {
                    for (int j = 0; j < m_DataFloorShop[indexFloor].m_DataShopInfo.Length; j++)
                    {
                        if (m_DataFloorShop[indexFloor].m_DataShopInfo[j].section_numcode > 0 && m_DataFloorShop[indexFloor].m_DataShopInfo[j].isActive)
                        {
                            // listOverlap is shared by all directors, so each section numcode
                            // receives at most one director bonus even when several directors
                            // share its department, and multi-slot sections are not counted per
                            // slot.
                            if (listPresident[i].employee_department == (DEPARTMENT_TYPE)Util.ParseSectionType(m_DataFloorShop[indexFloor].m_DataShopInfo[j].section_numcode) &&
                                !listOverlap.Contains(m_DataFloorShop[indexFloor].m_DataShopInfo[j].section_numcode))
                            {
                                int section_numcode = m_DataFloorShop[indexFloor].m_DataShopInfo[j].section_numcode;
                                int sectionLevel = m_DataFloorShop[indexFloor].m_DataShopInfo[j].sectionLevel;
                                SectionLevelData dataSectionLevel = WorldManager.instance.m_DataManager.m_SectionLevelTable.GetSectionType(section_numcode, sectionLevel);

                                addTotalPassion += dataSectionLevel.section_def_max * listPresident[i].employee_value * 0.01f;

                                listOverlap.Add(m_DataFloorShop[indexFloor].m_DataShopInfo[j].section_numcode);
                            }
                            else
                            {
                                continue;
                            }
                        }
                    }
                }
            }
        }

        // Rounded up through float: 115.2 becomes 116. Very large totals lose precision in the
        // float cast before rounding.
        return Mathf.CeilToInt((float)(totalResult + addTotalPassion));
    }

    public int GetTotalSpace() {
        return m_DataFloorShop.Count;
    }

    /// <summary>
    /// Counts placed sections across all floors by distinct numcode, active ones only.
    /// </summary>
    public int GetTotalSection() {
        List<DataShopInfo> findList = NoSameInstalShop();
        return findList.Count;
    }

    /// <summary>
    /// Rate of the whole building, summed over floors and truncated to int, so 57.9 becomes 57.
    /// </summary>
    public int GetAllIndexPPM() {
        double spacePPM = 0;
        for (int i = 0; i < m_DataFloorShop.Count; i++) {
            spacePPM += GetAddTotalStaffPPM(i);
        }

        return (int)spacePPM;
    }

    //엔마 프라 용
    public int GetAllIndexPPMnMK() {
        // Building-wide rate without marketing multipliers; it is 0 when the game scene is not
        // active, because of the CSI handling in GetAddTotalStaffPPMnMK.
        double spacePPM = 0;
        for (int i = 0; i < m_DataFloorShop.Count; i++) {
            spacePPM += GetAddTotalStaffPPMnMK(i);
        }

        return (int)spacePPM;
    }

    /// <summary>
    /// Sums each floor's rounded-up capacity; every term is already whole, so the int cast loses
    /// nothing unless the sum exceeds the int range.
    /// </summary>
    public int GetAllIndexMax() {
        double spaceMax = 0;
        for (int i = 0; i < m_DataFloorShop.Count; i++) {
            spaceMax += GetTotalMax(i);
        }

        return (int)spaceMax;
    }

    /// <summary>
    /// Hands out the live list, so callers can change floors and slots directly; such changes are
    /// persisted only when one of the save methods runs.
    /// </summary>
    public List<DataFloorShop> GetAllDataFloorShop() {
        return m_DataFloorShop;
    }

    /*****************************
     *  PREF METHODS  *BY PLAYER
     ******/
    void SaveGameInit()
    {
        // Copies the five scalar values into the reused snapshot; m_TotalSP is written as last
        // cached, and no recomputation happens here.
        gameData.level = m_Level;
        gameData.gainMoney = m_TotalGainMoney;
        gameData.money = m_TotalMoney;
        gameData.goldTicket = m_GoldTicket;
        gameData.totalSP = m_TotalSP;

        PrefManager.instance.SavePrefGameInit(gameData);
    }

    /// <summary>
    /// Rebuilds the saved-form shop cache for every floor from runtime data, field by field, so the
    /// cache ends up with exactly one entry per floor.
    /// </summary>
    public void InitListSaveFloorShop() {
        listSaveFloorShop.Clear();

        for (int i = 0; i < m_DataFloorShop.Count; i++) {
            PrefFloorShop floorShop = new PrefFloorShop();
            floorShop.m_DataShopInfo = new PrefShopInfo[m_DataFloorShop[i].m_DataShopInfo.Length];
            for (int ii = 0; ii < m_DataFloorShop[i].m_DataShopInfo.Length; ii++)
            {
                floorShop.m_DataShopInfo[ii].section_numcode = m_DataFloorShop[i].m_DataShopInfo[ii].section_numcode;
                floorShop.m_DataShopInfo[ii].sectionLevel = m_DataFloorShop[i].m_DataShopInfo[ii].sectionLevel;
                floorShop.m_DataShopInfo[ii].startIndex = m_DataFloorShop[i].m_DataShopInfo[ii].startIndex;
                floorShop.m_DataShopInfo[ii].time = m_DataFloorShop[i].m_DataShopInfo[ii].time;
                floorShop.m_DataShopInfo[ii].isActive = m_DataFloorShop[i].m_DataShopInfo[ii].isActive;
            }

            listSaveFloorShop.Add(floorShop);
        }
    }

    /// <summary>
    /// Staff counterpart of InitListSaveFloorShop; the staff arrays keep the runtime length of each
    /// floor.
    /// </summary>
    public void InitListSaveFloorStff() {
        listSaveFloorStaff.Clear();

        for (int i = 0; i < m_DataFloorShop.Count; i++) {
            PrefFloorStaff floorStaff = new PrefFloorStaff();
            floorStaff.m_DataStaffs = new PrefStaff[m_DataFloorShop[i].m_DataStaffs.Length];
            for (int ii = 0; ii < m_DataFloorShop[i].m_DataStaffs.Length; ii++) {
                floorStaff.m_DataStaffs[ii].isUsed = m_DataFloorShop[i].m_DataStaffs[ii].GetUsed();
                floorStaff.m_DataStaffs[ii].staffCodes = m_DataFloorShop[i].m_DataStaffs[ii].GetStaffCode();
                floorStaff.m_DataStaffs[ii].time = m_DataFloorShop[i].m_DataStaffs[ii].GetTime();
                floorStaff.m_DataStaffs[ii].isActive = m_DataFloorShop[i].m_DataStaffs[ii].GetActive();
            }

            listSaveFloorStaff.Add(floorStaff);
        }
    }

    /// <summary>
    /// Full rewrite: rebuilds the cache and saves every floor.
    /// </summary>
    public void SaveFloorShopData() {
        InitListSaveFloorShop();
        PrefManager.instance.SavePrefFloorShop(listSaveFloorShop);
    }

    public void SaveFloorShopData(int floorIndex) {
        // If the cache does not yet hold this floor (for example, a cache of 2 floors and
        // floorIndex 2 after a new floor was added), the whole cache is rebuilt instead of one
        // entry being replaced.
        if ((listSaveFloorShop.Count-1) < floorIndex) {
            SaveFloorShopData();
            return;
        }
        PrefFloorShop floorShop = new PrefFloorShop();
        floorShop.m_DataShopInfo = new PrefShopInfo[m_DataFloorShop[floorIndex].m_DataShopInfo.Length];
        for (int i = 0; i < m_DataFloorShop[floorIndex].m_DataShopInfo.Length; i++) {
            floorShop.m_DataShopInfo[i].section_numcode = m_DataFloorShop[floorIndex].m_DataShopInfo[i].section_numcode;
            floorShop.m_DataShopInfo[i].sectionLevel = m_DataFloorShop[floorIndex].m_DataShopInfo[i].sectionLevel;
            floorShop.m_DataShopInfo[i].startIndex = m_DataFloorShop[floorIndex].m_DataShopInfo[i].startIndex;
            floorShop.m_DataShopInfo[i].time = m_DataFloorShop[floorIndex].m_DataShopInfo[i].time;
            floorShop.m_DataShopInfo[i].isActive = m_DataFloorShop[floorIndex].m_DataShopInfo[i].isActive;
        }

        // RemoveAt followed by Insert at the same index replaces the entry in place while keeping
        // the order of the other floors.
        listSaveFloorShop.RemoveAt(floorIndex);
        listSaveFloorShop.Insert(floorIndex, floorShop);
        PrefManager.instance.SavePrefFloorShop(listSaveFloorShop);
    }

    /// <summary>
    /// Full rewrite of the staff cache and its pref entry.
    /// </summary>
    public void SaveFloorStaffData() {
        InitListSaveFloorStff();
        PrefManager.instance.SavePrefFloorStaff(listSaveFloorStaff);
    }

    /// <summary>
    /// Same cache-length fallback as SaveFloorShopData(int): an index past the cache end triggers a
    /// full rebuild.
    /// </summary>
    public void SaveFloorStaffData(int floorIndex) {
        if ((listSaveFloorStaff.Count - 1) < floorIndex) {
            SaveFloorStaffData();
            return;
        }
        PrefFloorStaff floorStaff = new PrefFloorStaff();
        floorStaff.m_DataStaffs = new PrefStaff[m_DataFloorShop[floorIndex].m_DataStaffs.Length];
        for (int i = 0; i < m_DataFloorShop[floorIndex].m_DataStaffs.Length; i++) {
            floorStaff.m_DataStaffs[i].isUsed = m_DataFloorShop[floorIndex].m_DataStaffs[i].GetUsed();
            floorStaff.m_DataStaffs[i].staffCodes = m_DataFloorShop[floorIndex].m_DataStaffs[i].GetStaffCode();
            floorStaff.m_DataStaffs[i].time = m_DataFloorShop[floorIndex].m_DataStaffs[i].GetTime();
            floorStaff.m_DataStaffs[i].isActive = m_DataFloorShop[floorIndex].m_DataStaffs[i].GetActive();
        }
        listSaveFloorStaff.RemoveAt(floorIndex);
        listSaveFloorStaff.Insert(floorIndex, floorStaff);
        PrefManager.instance.SavePrefFloorStaff(listSaveFloorStaff);
    }

    /// <summary>
    /// Records now as the floor's timestamp, first padding the list so the index exists. For
    /// example, with 2 entries (dataCount 1) and indexFloor 3, the loop adds two entries to reach
    /// 4, and then entry 3 is replaced.
    /// </summary>
    public void SaveFloorTime(int indexFloor) {
        int dataCount = m_DataFloorTime.Count - 1;
        PrefFloorTime floorTime = new PrefFloorTime();
        floorTime.time = -1;

        // The padding adds one entry more than strictly needed; the RemoveAt/Insert pair below
        // replaces the extra entry, so the final count is indexFloor + 1.
        if (dataCount < indexFloor) {
            for (int i = dataCount; i < indexFloor; i++) {
                m_DataFloorTime.Add(floorTime);
            }
        }

        // Assigned after the padding so that only the entry inserted at indexFloor is meant to
        // hold the current time; padded entries were added while time was -1.
        floorTime.time = Util.GetNowUnixTimeDouble();

        m_DataFloorTime.RemoveAt(indexFloor);
        m_DataFloorTime.Insert(indexFloor, floorTime);

        PrefManager.instance.SavePrefFloorTime(m_DataFloorTime);
    }

    /// <summary>
    /// Rebuilds runtime floors from the saved lists; the number of saved shop floors decides how
    /// many floors exist, and the saved staff list fills staff where it has an entry for the same
    /// index.
    /// </summary>
    public void InitLoadFloorData() {
        PrefManager.instance.LoadPrefFloorShop(ref listSaveFloorShop);
        PrefManager.instance.LoadPrefFloorStaff(ref listSaveFloorStaff);

        for (int i = 0; i < listSaveFloorShop.Count; i++) {
            DataShopInfo[] dataShopInfo = new DataShopInfo[listSaveFloorShop[i].m_DataShopInfo.Length];

            for (int ii = 0; ii < listSaveFloorShop[i].m_DataShopInfo.Length; ii++) {
                dataShopInfo[ii] = new DataShopInfo(listSaveFloorShop[i].m_DataShopInfo[ii].section_numcode, listSaveFloorShop[i].m_DataShopInfo[ii].sectionLevel, listSaveFloorShop[i].m_DataShopInfo[ii].startIndex, listSaveFloorShop[i].m_DataShopInfo[ii].time, listSaveFloorShop[i].m_DataShopInfo[ii].isActive);
            }

            // Default of four empty staff slots (code -1, inactive) for floors saved before any
            // staff data existed for them.
            DataStaff[] dataStaff = new DataStaff[MAX_SALES];
            for (int ii = 0; ii < dataStaff.Length; ii++) {
                dataStaff[ii] = new DataStaff(-1, 0, false, false);
            }

            // When saved staff exist for this floor they replace the defaults, keeping the saved
            // array length even if it differs from MAX_SALES.
            if (listSaveFloorStaff.Count > i) {
                dataStaff = new DataStaff[listSaveFloorStaff[i].m_DataStaffs.Length];
                for (int ii = 0; ii < listSaveFloorStaff[i].m_DataStaffs.Length; ii++) {
                    dataStaff[ii] = new DataStaff(listSaveFloorStaff[i].m_DataStaffs[ii].staffCodes, listSaveFloorStaff[i].m_DataStaffs[ii].time, listSaveFloorStaff[i].m_DataStaffs[ii].isUsed, listSaveFloorStaff[i].m_DataStaffs[ii].isActive);
                }
            }

            DataFloorShop floorShop = new DataFloorShop(dataShopInfo, dataStaff);
            m_DataFloorShop.Add(floorShop);
        }
    }

    /// <summary>
    /// Moves each active slot's time forward to its floor's saved timestamp when that timestamp is
    /// later, so the elapsed-income period is measured from the later of the two. Requires at least
    /// as many floors as timestamps, because each timestamp index is used on m_DataFloorShop.
    /// </summary>
    public void InitLoadFloorTime() {
        PrefManager.instance.LoadPrefFloorTime(ref m_DataFloorTime);

        // A timestamp of -1 (padding from SaveFloorTime) is never later than a slot time, so those
        // floors keep their slot times.
        for (int i = 0; i < m_DataFloorTime.Count; i++) {
            for (int ii = 0; ii < m_DataFloorShop[i].m_DataShopInfo.Length; ii++) {
                if (m_DataFloorShop[i].m_DataShopInfo[ii].isActive) {
                    if (m_DataFloorTime[i].time > m_DataFloorShop[i].m_DataShopInfo[ii].time) {
                        m_DataFloorShop[i].m_DataShopInfo[ii].time = m_DataFloorTime[i].time;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Picks a random active section numcode, preferring sections with no marketing entry and
    /// falling back to any active section. It returns -1 when there are no floors or no active
    /// sections. Multi-slot sections appear once per slot, so larger sections are proportionally
    /// more likely to be chosen.
    /// </summary>
    public int GetRandomSection() {
        if (m_DataFloorShop.Count > 0) {
            int resultCode = -1;
            List<int> listSections = new List<int>();

            for (int i = 0; i < m_DataFloorShop.Count; i++)
            {
                for (int ii = 0; ii < m_DataFloorShop[i].m_DataShopInfo.Length; ii++)
                {
                    if (m_DataFloorShop[i].m_DataShopInfo[ii].section_numcode != -1 && m_DataFloorShop[i].m_DataShopInfo[ii].isActive)
                    {
                        listSections.Add(m_DataFloorShop[i].m_DataShopInfo[ii].section_numcode);
                    }
                }
            }

            // Any marketing entry for the numcode excludes it here, whatever the booster type and
            // whether or not it has expired yet.
            List<int> findList = listSections.FindAll(shopIndex => !GetCheckMarketing(shopIndex));

            if (findList.Count > 0)
            {
                int index = Random.Range(0, findList.Count);
                resultCode = findList[index];
            }
            else if (listSections.Count > 0)
            {
                int index = Random.Range(0, listSections.Count);
                resultCode = listSections[index];
            }

            return resultCode;
        }
        return -1;
    }

    /// <summary>
    /// Chooses a floor at random among floors with at least one active occupied slot not under a
    /// space booster, or any floor if none qualify, and returns every occupied slot numcode on that
    /// floor. Active and inactive slots are both returned, repeated per slot. With no floors, an
    /// empty array comes back.
    /// </summary>
    public int[] GetRandomFloorSections()
    {
        int resultCodeIndex = -1;
        List<int> listSectionsCount = new List<int>();
        List<int> listSections = new List<int>();

        //각층의 섹션갯수 랜덤 부스터 적용안된 것들
        if (m_DataFloorShop.Count > 0)
        {
            for (int i = 0; i < m_DataFloorShop.Count; i++)
            {
                int count = 0;
                for (int ii = 0; ii < m_DataFloorShop[i].m_DataShopInfo.Length; ii++)
                {
                    // Only SPACE_BOOSTER entries exclude a slot from this count; other booster
                    // types leave it eligible.
                    if (!GetCheckMarketingFloor(m_DataFloorShop[i].m_DataShopInfo[ii].section_numcode) &&
                        m_DataFloorShop[i].m_DataShopInfo[ii].section_numcode != -1 &&
                        m_DataFloorShop[i].m_DataShopInfo[ii].isActive)
                    {
                        count++;
                    }
                }

                if (count > 0)
                {
                    listSectionsCount.Add(i);
                }
            }

            // The fallback can choose a floor with no occupied slots at all, in which case the
            // result is an empty array.
            if (listSectionsCount.Count > 0)
            {
                int index = Random.Range(0, listSectionsCount.Count);
                resultCodeIndex = listSectionsCount[index];
            }
            else
            {
                resultCodeIndex = Random.Range(0, m_DataFloorShop.Count);
            }

            // Unlike the counting pass, this collection pass ignores isActive and booster state.
            DataShopInfo[] floorShopInfos = m_DataFloorShop[resultCodeIndex].m_DataShopInfo;
            for (int j = 0; j < floorShopInfos.Length; j++)
            {
                if (floorShopInfos[j].section_numcode != -1)
                {
                    listSections.Add(floorShopInfos[j].section_numcode);
                }
            }
        }
        return listSections.ToArray();
    }

    /// <summary>
    /// Picks a department at random among active sections not under a department booster (or, if
    /// none, from every department type the staff popup lists), then returns the numcodes of all
    /// active slots in that department, repeated per slot. It needs the current scene to be a Game.
    /// </summary>
    public int[] GetSelectSections() {
        DEPARTMENT_TYPE result = DEPARTMENT_TYPE.DP_NONE;
        List<int> listSections = new List<int>();
        List<DEPARTMENT_TYPE> getMarketingType = new List<DEPARTMENT_TYPE>();

        Game game = (Game)WorldManager.instance.GetCurScene();
        DEPARTMENT_TYPE[] getAllTypes = game.GetGuiManagerGame().m_GuiGameBottom.GetGuiPopupStaff().GetAllDepartMentType();

        if (m_DataFloorShop.Count > 0) {
            for (int i = 0; i < m_DataFloorShop.Count; i++) {
                for (int ii = 0; ii < m_DataFloorShop[i].m_DataShopInfo.Length; ii++) {
                    // Only DEPARTMENT_BOOSTER entries exclude a section here; other booster types
                    // still let its department be chosen.
                    if (!GetCheckDepartMaketing(m_DataFloorShop[i].m_DataShopInfo[ii].section_numcode)) {
                        if (m_DataFloorShop[i].m_DataShopInfo[ii].section_numcode != -1) {
                            if (m_DataFloorShop[i].m_DataShopInfo[ii].isActive)
                            {

                                DEPARTMENT_TYPE correntType = WorldManager.instance.m_DataManager.m_SectionTable.GetDepartmentType(m_DataFloorShop[i].m_DataShopInfo[ii].section_numcode);

                                if (!getMarketingType.Contains(correntType))
                                {
                                    getMarketingType.Add(correntType);
                                }
                            }
                        }
                    }
                }
            }
        }

        // The fallback pool comes from the staff popup, so a department with no placed sections
        // can be chosen, which yields an empty result.
        if (getMarketingType.Count > 0) {
            result = getMarketingType[Random.Range(0, getMarketingType.Count)];
        } else {
            result = getAllTypes[Random.Range(0, getAllTypes.Length)];
        }
        
        // DP_NONE is never expanded into sections; an empty floor list also yields an empty array.
        if (result != DEPARTMENT_TYPE.DP_NONE && m_DataFloorShop.Count > 0) {
            for (int i = 0; i < m_DataFloorShop.Count; i++) {
                for (int ii = 0; ii < m_DataFloorShop[i].m_DataShopInfo.Length; ii++) {
                    if (m_DataFloorShop[i].m_DataShopInfo[ii].isActive)
                    {
                        DEPARTMENT_TYPE correntType = WorldManager.instance.m_DataManager.m_SectionTable.GetDepartmentType(m_DataFloorShop[i].m_DataShopInfo[ii].section_numcode);
                        if (result == correntType)
                        {
                            listSections.Add(m_DataFloorShop[i].m_DataShopInfo[ii].section_numcode);
                        }
                    }
                }
            }
        }
        return listSections.ToArray();
    }

    /// <summary>
    /// Numcode of every active occupied slot on every floor, one per slot, so a section spanning
    /// three slots appears three times.
    /// </summary>
    public int[] GetAllSections()
    {
        List<int> listSections = new List<int>();

        if (m_DataFloorShop.Count > 0)
        {
            for (int i = 0; i < m_DataFloorShop.Count; i++)
            {
                for (int ii = 0; ii < m_DataFloorShop[i].m_DataShopInfo.Length; ii++)
                {
                    if (m_DataFloorShop[i].m_DataShopInfo[ii].section_numcode != -1)
                    {
                        if (m_DataFloorShop[i].m_DataShopInfo[ii].isActive)
                        {
                            listSections.Add(m_DataFloorShop[i].m_DataShopInfo[ii].section_numcode);
                        }
                    }
                }
            }
        }
        return listSections.ToArray();
    }

    /// <summary>
    /// Assigns the live list to the caller's variable (no copy is made), so later changes on either
    /// side are shared.
    /// </summary>
    public void GetMarketingData(ref List<PrefMarketingInfo> marketingInfo)
    {
        marketingInfo = m_DataMarketing;
    }

    #region Check Function

    /// <summary>
    /// Returns true while the booster's end time is still in the future. Otherwise it deletes the
    /// booster: the list entry, its saved copy and its icon, then recomputes income for the floor
    /// holding that section and refreshes the cash bar. The current scene must be a Game.
    /// </summary>
    private bool GetCheckMarketTime(PrefMarketingInfo maketInfo)
    {
        if (maketInfo.endTime > Util.GetNowUnixTimeInt())
        {
            return true;
        }
        else
        {
            // Removal happens during the check itself, so callers that test and then index into
            // m_DataMarketing must not reuse an index obtained before this call.
            m_DataMarketing.Remove(maketInfo);
            PrefManager.instance.SavePrefMarketing(m_DataMarketing);

            Game game = (Game)WorldManager.instance.GetCurScene();
            game.GetMarketingIconManager().RemoveMarketingIcon(maketInfo.marketingIndex, maketInfo.marketingNumber);

            if (WorldManager.instance.GetCurSceneType() == SCENE_TYPE.SCENE_GAME)
            {
                Game game2 = (Game)WorldManager.instance.GetCurScene();

                game2.GetSectionManager().UpgradeGainMoney(WorldManager.instance.m_Player.GetIndexFloor(maketInfo.marketingNumber));
            }

            game.GetSectionManager().UpdateCashBar();

            return false;
        }
    }

    /// <summary>
    /// Booster multiplier for a section numcode, or 1 without an entry; the end time is not
    /// checked, so an expired entry still reports its value until something removes it.
    /// </summary>
    public double GetCheckMarketValue(int shopIndex) {
        int marketIndex = m_DataMarketing.FindIndex(info => info.marketingNumber.Equals(shopIndex));
        return (marketIndex >= 0) ? WorldManager.instance.m_DataManager.m_MarketingTable.GetMarketValue(m_DataMarketing[marketIndex].marketingIndex) : 1;
    }

    /// <summary>
    /// True when any marketing entry exists for the numcode, whatever its type or end time.
    /// </summary>
    public bool GetCheckMarketing(int checkNum) {
        bool result = false;
        int marketIndex = m_DataMarketing.FindIndex(info => info.marketingNumber.Equals(checkNum));
        if (marketIndex >= 0)
        {
            result = true;
        }
        return result;
    }

    /// <summary>
    /// True only for an entry whose marketing type is SPACE_BOOSTER; a missing entry or any other
    /// type gives false.
    /// </summary>
    public bool GetCheckMarketingFloor(int checkNum) {
        bool result = false;
        int marketIndex = m_DataMarketing.FindIndex(info => info.marketingNumber.Equals(checkNum));
        if (marketIndex >= 0)
        {
            MARKETING_TYPE marketType = WorldManager.instance.m_DataManager.m_MarketingTable.GetMarketType(m_DataMarketing[marketIndex].marketingIndex);

            result = (marketType == MARKETING_TYPE.SPACE_BOOSTER) ? true : false;
        }
        return result;
    }

    /// <summary>
    /// True only for an entry whose marketing type is DEPARTMENT_BOOSTER; a missing entry or any
    /// other type gives false.
    /// </summary>
    public bool GetCheckDepartMaketing(int sectionNum) {
        bool result = false;
        int marketIndex = m_DataMarketing.FindIndex(info => info.marketingNumber.Equals(sectionNum));
        if (marketIndex >= 0)
        {
            MARKETING_TYPE marketType = WorldManager.instance.m_DataManager.m_MarketingTable.GetMarketType(m_DataMarketing[marketIndex].marketingIndex);

            result = (marketType == MARKETING_TYPE.DEPARTMENT_BOOSTER) ? true : false;
        }
        return result;
    }

    /// <summary>
    /// True if any placed section on the floor has an unexpired booster while the game scene is
    /// active; outside it, this always returns false. Checking also deletes any expired booster it
    /// meets.
    /// </summary>
    public bool GetMarketing(int indexFloor) {
        List<DataShopInfo> findList = NoSameInstalShop(indexFloor);
        for (int i = 0; i < findList.Count; i++) {
            int numCode = findList[i].section_numcode;
            int level = findList[i].sectionLevel;
            SectionLevelData dataSectionLevel = WorldManager.instance.m_DataManager.m_SectionLevelTable.GetSectionType(numCode, level);

            Game game = (Game)WorldManager.instance.GetCurScene();

            // The section level lookup above does not affect the result; only the booster check
            // decides it.
            if (WorldManager.instance.GetCurSceneType() == SCENE_TYPE.SCENE_GAME)
            {
                int marketIndex = m_DataMarketing.FindIndex(info => info.marketingNumber.Equals(numCode));
                if (marketIndex >= 0)
                {
                    if (GetCheckMarketTime(m_DataMarketing[marketIndex]))
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    #endregion
    /***********************************
     *  DATA PROCESSING METHODS  
     ******/

    public void AddInitDataFloorShop() {
        // Appends a new, empty floor (five default slots and four default staff slots) and saves
        // all floors, so the shop cache gains the new index.
        DataShopInfo[] dataInfos = new DataShopInfo[MAX_SHOP];
        for (int i = 0; i < MAX_SHOP; i++) {
            dataInfos[i] = new DataShopInfo();
        }

        DataStaff[] dataStaffs = new DataStaff[MAX_SALES];
        for (int i = 0; i < MAX_SALES; i++)
        {
            dataStaffs[i] = new DataStaff();
        }

        DataFloorShop dataFloor = new DataFloorShop(dataInfos, dataStaffs);
        m_DataFloorShop.Add(dataFloor);

        SaveFloorShopData();
    }

    /// <summary>
    /// Stores the given slot object if both indices are in range. The section objects, SP display
    /// and save are refreshed even when the indices are out of range.
    /// </summary>
    public void AddDataFloorShop(int indexFloor, int indexShop, DataShopInfo dataFloorShop) {
        if (indexFloor >= 0 && m_DataFloorShop.Count > indexFloor) {
            if (indexShop >= 0 && m_DataFloorShop[indexFloor].m_DataShopInfo.Length > indexShop) {
                m_DataFloorShop[indexFloor].m_DataShopInfo[indexShop] = dataFloorShop;
            }
        }

        // The section manager is rebuilt from the whole floor list, not just the changed slot.
        Game game = (Game)WorldManager.instance.GetCurScene();
        game.GetSectionManager().UpdateSectionObject(m_DataFloorShop);
        UpdateSP();
        SaveFloorShopData(indexFloor);
    }

    /// <summary>
    /// Refreshes section objects and SP display from already loaded data without saving anything.
    /// </summary>
    public void AddLoadDataFloorShop() {
        Game game = (Game)WorldManager.instance.GetCurScene();
        game.GetSectionManager().UpdateSectionObject(m_DataFloorShop);
        UpdateSP();
    }

    /// <summary>
    /// Raises a placed section by one level on every slot it occupies, restarts its install time,
    /// and removes its booster first. Then it refreshes income, cash bar and SP. The floor data is
    /// changed in memory; this method itself does not call a save.
    /// </summary>
    public void UpgradeSection(int indexFloor, int indexShop) {
        List<int> getList = new List<int>();
        // GetDataShopInfoByShopCode can return null, so DataShopInfo is a reference type: this
        // variable is the slot object itself, and getLevel is read before the loop because
        // incrementing that slot also changes upgradeshopInfo.
        DataShopInfo upgradeshopInfo = GetDataShopInfo(indexFloor, indexShop);
        RemoveSaveMarketing(upgradeshopInfo.section_numcode);

        DataShopInfo[] floorShopInfos = m_DataFloorShop[indexFloor].m_DataShopInfo;
        for (int i = 0; i < floorShopInfos.Length; i++) {
            // Numcode, level and startIndex together identify every slot belonging to this placed
            // section; the slot passed in always matches itself, so getList is never empty for a
            // valid index.
            if (floorShopInfos[i].section_numcode == upgradeshopInfo.section_numcode && floorShopInfos[i].sectionLevel == upgradeshopInfo.sectionLevel && floorShopInfos[i].startIndex == upgradeshopInfo.startIndex) {
                getList.Add(i);
            }
        }

        if (getList.Count > 0) {
            int getLevel = upgradeshopInfo.sectionLevel;
            for (int i = 0; i < getList.Count; i++) {
                // Every slot is set from the captured level, not incremented in turn, so all slots
                // end one above the original level.
                m_DataFloorShop[indexFloor].m_DataShopInfo[getList[i]].sectionLevel = getLevel + 1;
                m_DataFloorShop[indexFloor].m_DataShopInfo[getList[i]].SetInstallTime(Util.GetNowTimeSpan());
            }

            if (WorldManager.instance.GetCurSceneType() == SCENE_TYPE.SCENE_GAME) {
                Game game = (Game)WorldManager.instance.GetCurScene();
                // The first matching slot and the shared slot object, which now carries the new
                // level, are passed on.
                game.GetSectionManager().UpgradeSection(indexFloor, getList[0], upgradeshopInfo);
            }
        }

        if (WorldManager.instance.GetCurSceneType() == SCENE_TYPE.SCENE_GAME)
        {
            Game game = (Game)WorldManager.instance.GetCurScene();

            game.GetSectionManager().UpgradeGainMoney(indexFloor);
        }

        Game game2 = (Game)WorldManager.instance.GetCurScene();
        game2.GetSectionManager().UpdateCashBar(indexFloor);
        UpdateSP();
    }

    /// <summary>
    /// Maps a section type, derived from the numcode, to a prefab name. Entertainment, pet and
    /// beauty share the automotive prefab; any type not listed gets "ItemSectionAutomotive".
    /// </summary>
    public string GetPrefabName(int section_numcode) {
        string path = "SC_Grocery";

        switch(Util.ParseSectionType(section_numcode))
        {
            case SECTION_TYPE.CONVENIENT_FACILITY:
                path = "SC_Convenient";
                break;
            case SECTION_TYPE.GROCERY:
                path = "SC_Grocery";
                break;
            case SECTION_TYPE.HOUSEHOLD:
                path = "SC_HouseHold";
                break;
            case SECTION_TYPE.ELECTRONIC:
                path = "SC_Electronic";
                break;
            case SECTION_TYPE.FASHION:
                path = "SC_Fashion";
                break;
            case SECTION_TYPE.SPORTS:
                path = "SC_Sports";
                break;
            case SECTION_TYPE.AUTOMOTIVE:
                path = "SC_Automotive";
                break;
            case SECTION_TYPE.TOY:
                path = "SC_Toy";
                break;
            case SECTION_TYPE.DINING:
                path = "SC_Dining";
                break;
            case SECTION_TYPE.ENTERTAINMENT:
                path = "SC_Automotive";
                break;
            case SECTION_TYPE.PET:
                path = "SC_Automotive";
                break;
            case SECTION_TYPE.BEAUTY:
                path = "SC_Automotive";
                break;
            default:
                path = "ItemSectionAutomotive";
                break;
        }

        return path;
    }

    /// <summary>
    /// A slot counts as empty only when all three empty markers hold: numcode -1, level 0 and
    /// startIndex -1. Out-of-range indices report false, meaning not empty.
    /// </summary>
    public bool CheckSection(int indexFloor, int indexShop) {
        bool CheckSectionData = false;

        if (indexFloor >= 0 && m_DataFloorShop.Count > indexFloor) {
            if (indexShop >= 0 && m_DataFloorShop[indexFloor].m_DataShopInfo.Length > indexShop) {
                if (m_DataFloorShop[indexFloor].m_DataShopInfo[indexShop].section_numcode == -1 &&
                    m_DataFloorShop[indexFloor].m_DataShopInfo[indexShop].sectionLevel == 0 &&
                    m_DataFloorShop[indexFloor].m_DataShopInfo[indexShop].startIndex == -1) {
                    CheckSectionData = true;
                }
            }
        }

        return CheckSectionData;
    }

    /// <summary>
    /// Counts active occupied slots on the floor, per slot, so one three-slot section counts 3; an
    /// out-of-range floor gives 0.
    /// </summary>
    public int GetPeople(int indexFloor) {
        if (indexFloor >= 0 && m_DataFloorShop.Count > indexFloor) {
            int totalPeopleCount = 0;

            for (int i = 0; i < m_DataFloorShop[indexFloor].m_DataShopInfo.Length; i++)
            {
                // Here a positive numcode marks occupancy, stricter than the != -1 test used
                // elsewhere, so numcode 0 is not counted.
                if (m_DataFloorShop[indexFloor].m_DataShopInfo[i].section_numcode > 0 && m_DataFloorShop[indexFloor].m_DataShopInfo[i].startIndex != -1 && m_DataFloorShop[indexFloor].m_DataShopInfo[i].isActive)
                {
                    totalPeopleCount++;
                }
            }

            return totalPeopleCount;
        }
        return 0;
    }

    /// <summary>
    /// Random floor index among floors with at least one counted slot, or -1 if no floor has any.
    /// </summary>
    public int GetRandomVipPeople() {
        List<int> vipValue = new List<int>();
        for (int i = 0; i < m_DataFloorShop.Count; i++)
        {
            if (GetPeople(i) > 0)
            {
                vipValue.Add(i);
            }
        }

        return (vipValue.Count > 0) ? vipValue[Random.Range(0, vipValue.Count)] : -1;
    }

    //자신부터 4~5칸 비었는지 확인
    public int CalCanSectionSize(int indexFloor, int indexShop) {
        // Length of the run of empty slots starting at indexShop and going right, stopping at the
        // first occupied one. For slots [-1, -1, 5, -1] from index 0, the result is 2; for invalid
        // indices, it is 0.
        if (indexFloor >= 0 && m_DataFloorShop.Count > indexFloor) {
            if (indexShop >= 0 && m_DataFloorShop[indexFloor].m_DataShopInfo.Length > indexShop) {
                int emptyCount = 0;
                // Only the numcode is checked here, not level or startIndex as CheckSection does.
                for (int i = indexShop; i < m_DataFloorShop[indexFloor].m_DataShopInfo.Length; i++) {
                    if (m_DataFloorShop[indexFloor].m_DataShopInfo[i].section_numcode == -1)
                    {
                        emptyCount++;
                    }
                    else
                    {
                        break;
                    }
                }

                return emptyCount;
            }
        }

        return 0;
    }

    /// <summary>
    /// Returns the live slot array of the floor, or a new empty array for an out-of-range floor, so
    /// callers never receive null.
    /// </summary>
    public DataShopInfo[] GetIndexShop(int indexFloor) {

        if (indexFloor >= 0 && m_DataFloorShop.Count > indexFloor)
        {
            return m_DataFloorShop[indexFloor].m_DataShopInfo;
        }

        return new DataShopInfo[0];
    }

    /// <summary>
    /// No range check: invalid indices throw from the list or array indexer.
    /// </summary>
    public DataShopInfo GetDataShopInfo(int indexFloor, int indexShop) {
        return m_DataFloorShop[indexFloor].m_DataShopInfo[indexShop];
    }

    /// <summary>
    /// First slot on the floor holding the numcode, or null when none does; the floor index is not
    /// range-checked.
    /// </summary>
    public DataShopInfo GetDataShopInfoByShopCode(int indexFloor ,int shopCode)
    {
        for (int i = 0; i < m_DataFloorShop[indexFloor].m_DataShopInfo.Length; i++)
        {
            if (m_DataFloorShop[indexFloor].m_DataShopInfo[i].section_numcode == shopCode)
            {
                return m_DataFloorShop[indexFloor].m_DataShopInfo[i];
            }
        }
        return null;
    }

    /// <summary>
    /// True when any slot on the floor holds the numcode.
    /// </summary>
    public bool GetIsContain(int indexFloor, int shopCode)
    {
        for (int i = 0; i < m_DataFloorShop[indexFloor].m_DataShopInfo.Length; i++)
        {
            if (m_DataFloorShop[indexFloor].m_DataShopInfo[i].section_numcode == shopCode)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// In the game scene, removes the section's objects, returns its level-1 entry to the section
    /// popup pool, empties every slot holding its numcode on every floor, and pays out the floor's
    /// money if that floor became completely empty. SP refresh and the full save run in every
    /// scene.
    /// </summary>
    public void RemoveSection(DataShopInfo dataShopInfo) {
        int floorIndex = -1;
        if (WorldManager.instance.GetCurSceneType() == SCENE_TYPE.SCENE_GAME) {
            Game game = (Game)WorldManager.instance.GetCurScene();
            game.GetSectionManager().RemoveSection(dataShopInfo);

            SectionLevelData dataSectionLevel = WorldManager.instance.m_DataManager.m_SectionLevelTable.GetSectionType(dataShopInfo.section_numcode , 1);
            game.GetGuiManagerGame().m_GuiPopupSection.UpdatePoolItemSection(dataSectionLevel);

            // Every floor is searched, and floorIndex ends as the last floor where a matching slot
            // was released.
            for (int i = 0; i < m_DataFloorShop.Count; i++) {
                for (int ii = 0; ii < m_DataFloorShop[i].m_DataShopInfo.Length; ii++) {
                    if (m_DataFloorShop[i].m_DataShopInfo[ii].section_numcode == dataShopInfo.section_numcode) {
                        floorIndex = i;
                        m_DataFloorShop[i].ReleaseShopInfo(ii);
                    }
                }
            }
            game.GetSectionManager().UpdateSectionList();

            // The payout happens only when no slot on that floor still holds a section.
            if (floorIndex >= 0) {
                bool chargeToReleaseMoney = true;
                for (int ii = 0; ii < m_DataFloorShop[floorIndex].m_DataShopInfo.Length; ii++) {
                    if (m_DataFloorShop[floorIndex].m_DataShopInfo[ii].section_numcode != -1) {
                        chargeToReleaseMoney = false;
                        break;
                    }
                }
                if (chargeToReleaseMoney) {
                    game.GetSectionManager().ReleaseMoney(floorIndex);
                }
            }
        }


        // Run outside the scene check as well, so a call outside the game scene still saves the
        // unchanged floors.
        UpdateSP();
        SaveFloorShopData();
    }

    public int GetSectionLevel(int indexFloor, int indexShop) {
        return m_DataFloorShop[indexFloor].m_DataShopInfo[indexShop].sectionLevel;
    }

    /// <summary>
    /// Safe before Init: returns 0 while the floor list is still null.
    /// </summary>
    public int GetDataFloorCount() {
        return m_DataFloorShop == null ? 0 : m_DataFloorShop.Count;
    }

    /// <summary>
    /// Returns null for an index at or past the end of the list.
    /// </summary>
    public DataFloorShop GetDataFloorShop(int indexFloor) {
        return m_DataFloorShop.Count > indexFloor ? m_DataFloorShop[indexFloor] : null;
    }

    /// <summary>
    /// Floor holding the numcode, or -1. The break leaves only the inner loop, so when the code is
    /// on floors 0 and 2 the result is 2.
    /// </summary>
    public int GetIndexFloor(int m_Section_numcode) {
        int result = -1;
        for (int i = 0; i < m_DataFloorShop.Count; i++) {
            for (int ii = 0; ii < m_DataFloorShop[i].m_DataShopInfo.Length; ii++) {
                if (m_DataFloorShop[i].m_DataShopInfo[ii].section_numcode == m_Section_numcode) {
                    result = i;
                    break;
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Sets the active flag on every slot of the section on its floor, restarts the install time
    /// when activating, and refreshes the star display per slot. It then saves that floor and
    /// refreshes SP. An unknown numcode only refreshes SP.
    /// </summary>
    public void SetDataShopInfoActive(int m_Section_numcode, int m_SectionLevel, bool isActive) {
        int indexFloor = GetIndexFloor(m_Section_numcode);
        if (indexFloor >= 0) {
            for (int i = 0; i < m_DataFloorShop[indexFloor].m_DataShopInfo.Length; i++) {
                if (m_DataFloorShop[indexFloor].m_DataShopInfo[i].section_numcode == m_Section_numcode) {
                    m_DataFloorShop[indexFloor].m_DataShopInfo[i].SetActive(isActive);
                    if (isActive)
                    {
                        m_DataFloorShop[indexFloor].m_DataShopInfo[i].SetInstallTime(Util.GetNowTimeSpan());
                    }

                    Game game = (Game)WorldManager.instance.GetCurScene();
                    game.GetSectionManager().UpdateStar(indexFloor, m_Section_numcode);
                }
            }
            SaveFloorShopData(indexFloor);
        }

        UpdateSP();
    }

    /// <summary>
    /// Returns the number of slots the section occupies on its floor, which is its size; for
    /// example, a section filling slots 1 to 3 gives 3. An unknown numcode gives 0.
    /// </summary>
    public int SetSizeShopInfo(int section_numcode) {
        int resultSize = 0;

        int indexFloor = GetIndexFloor(section_numcode);
        if (indexFloor >= 0)
        {
            for (int i = 0; i < m_DataFloorShop[indexFloor].m_DataShopInfo.Length; i++)
            {
                if (m_DataFloorShop[indexFloor].m_DataShopInfo[i].section_numcode == section_numcode)
                {
                    resultSize++;
                }
            }
        }

        return resultSize;
    }

    /// <summary>
    /// Activates every slot of the section and sets its install time to the given value instead of
    /// now, then saves the floor and refreshes SP.
    /// </summary>
    public void SetDataShopInfoActive(int m_Section_numcode, int m_SectionLevel, double time) {
        int indexFloor = GetIndexFloor(m_Section_numcode);
        if (indexFloor >= 0) {
            for (int i = 0; i < m_DataFloorShop[indexFloor].m_DataShopInfo.Length; i++) {
                if (m_DataFloorShop[indexFloor].m_DataShopInfo[i].section_numcode == m_Section_numcode)
                {
                    m_DataFloorShop[indexFloor].m_DataShopInfo[i].SetActive(true);
                    m_DataFloorShop[indexFloor].m_DataShopInfo[i].SetInstallTime(time);
                }
            }
            SaveFloorShopData(indexFloor);
        }
        UpdateSP();
    }

    /// <summary>
    /// Overwrites the install time of every slot of the section, leaving its active state as it is,
    /// and saves the floor; SP is not refreshed.
    /// </summary>
    public void SetDataShopReduceTime(int m_Section_numcode, double time)
    {
        int indexFloor = GetIndexFloor(m_Section_numcode);
        if (indexFloor >= 0)
        {
            for (int i = 0; i < m_DataFloorShop[indexFloor].m_DataShopInfo.Length; i++)
            {
                if (m_DataFloorShop[indexFloor].m_DataShopInfo[i].section_numcode == m_Section_numcode)
                {
                    m_DataFloorShop[indexFloor].m_DataShopInfo[i].SetInstallTime(time);
                }
            }
            SaveFloorShopData(indexFloor);
        }
    }

    /// <summary>
    /// Places a staff member into the floor's slot chosen by duty: sales staff goes to 0, senior
    /// sales staff to 1, sales manager to 2 and senior sales manager to 3. Other duties are
    /// ignored. The UI refresh and floor save run even when nothing was placed.
    /// </summary>
    public void AddDataStaff(int indexFloor, DataStaff dataStaff) {
        EmployeeData staffData;
        WorldManager.instance.m_DataManager.m_EmployeeTable.GetData(dataStaff.GetStaffCode(), out staffData);

        if (indexFloor >= 0 && m_DataFloorShop.Count > indexFloor) {
            // Slot position carries meaning for the formulas: slots 0 and 2 feed the PPM bonus and
            // slots 1 and 3 feed the capacity bonus.
            switch (staffData.employee_duty) {
                case EMPLOYEE_TYPE.SALES_STAFF:
                    m_DataFloorShop[indexFloor].m_DataStaffs[0].UsedDataStaff(dataStaff);
                    break;
                case EMPLOYEE_TYPE.SENIOR_SALES_STAFF:
                    m_DataFloorShop[indexFloor].m_DataStaffs[1].UsedDataStaff(dataStaff);
                    break;
                case EMPLOYEE_TYPE.SALES_MANAGER:
                    m_DataFloorShop[indexFloor].m_DataStaffs[2].UsedDataStaff(dataStaff);
                    break;
                case EMPLOYEE_TYPE.SENIOR_SALES_MANAGER:
                    m_DataFloorShop[indexFloor].m_DataStaffs[3].UsedDataStaff(dataStaff);
                    break;
                default:
                    break;
            }
        }

        // These calls use indexFloor without the earlier range check, so the caller must pass a
        // valid floor.
        Game game = (Game)WorldManager.instance.GetCurScene();
        game.GetSectionManager().UpdateSalesButton(m_DataFloorShop);
        game.GetGuiManagerGame().m_GuiGameBottom.GetGuiPopupStaff().SetListSales(m_DataFloorShop[indexFloor]);
        game.GetSectionManager().UpdateCashBar(indexFloor);
        SaveFloorStaffData(indexFloor);
    }

    /// <summary>
    /// For each staff member, in the game scene, finds the matching staff slot (the last match
    /// across floors), releases it, refreshes that floor's cash bar and saves that floor.
    /// </summary>
    public void RemoveSaleDatas(List<DataStaff> dataStaff)
    {
        if (WorldManager.instance.GetCurSceneType() == SCENE_TYPE.SCENE_GAME)
        {
            int floorIndex = -1;
            int saleIndex = -1;

            // floorIndex and saleIndex are declared outside this loop and keep their values from
            // the previous staff member.
            for (int k = 0; k < dataStaff.Count; k++)
            {
                for (int i = 0; i < m_DataFloorShop.Count; i++)
                {
                    for (int ii = 0; ii < m_DataFloorShop[i].m_DataStaffs.Length; ii++)
                    {
                        if (m_DataFloorShop[i].m_DataStaffs[ii].GetStaffCode() == dataStaff[k].GetStaffCode())
                        {
                            floorIndex = i;
                            saleIndex = ii;
                        }
                    }
                }

                if (floorIndex >= 0 && saleIndex >= 0)
                {
                    m_DataFloorShop[floorIndex].ReleaseSales(saleIndex);
                    Game game = (Game)WorldManager.instance.GetCurScene();
                    game.GetSectionManager().UpdateCashBar(floorIndex);
                    SaveFloorStaffData(floorIndex);
                }
            }
        }
    }

    /// <summary>
    /// Finds the first staff slot holding this staff code, tells the section manager to remove the
    /// staff, releases the slot, refreshes the cash bar and saves that floor's staff. This happens
    /// only in the game scene.
    /// </summary>
    public void RemoveSales(DataStaff dataStaff)
    {
        if (WorldManager.instance.GetCurSceneType() == SCENE_TYPE.SCENE_GAME)
        {
            int floorIndex = -1;
            int saleIndex = -1;

            for (int i = 0; i < m_DataFloorShop.Count; i++)
            {
                if (floorIndex == -1)
                {
                    for (int ii = 0; ii < m_DataFloorShop[i].m_DataStaffs.Length; ii++)
                    {
                        if (m_DataFloorShop[i].m_DataStaffs[ii].GetStaffCode() == dataStaff.GetStaffCode())
                        {
                            floorIndex = i;
                            saleIndex = ii;
                            break;
                        }
                    }
                }
                else
                {
                    break;
                }
            }

            // The section manager is notified before ReleaseSales, while the slot still holds the
            // staff data.
            if (floorIndex >= 0 && saleIndex >= 0)
            {
                Game game = (Game)WorldManager.instance.GetCurScene();
                game.GetSectionManager().RemoveSales(floorIndex , dataStaff);
                m_DataFloorShop[floorIndex].ReleaseSales(saleIndex);
                game.GetSectionManager().UpdateCashBar(floorIndex);
                SaveFloorStaffData(floorIndex);
            }
        }
    }

    /// <summary>
    /// Copies the given staff member's active flag onto the matching slot without releasing it,
    /// then refreshes sales buttons and the cash bar and saves that floor's staff.
    /// </summary>
    public void ExpireSales(DataStaff dataStaff) {
        if (WorldManager.instance.GetCurSceneType() == SCENE_TYPE.SCENE_GAME) {
            int floorIndex = -1;
            int saleIndex = -1;
            for (int i = 0; i < m_DataFloorShop.Count; i++) {
                if (floorIndex == -1) {
                    for (int ii = 0; ii < m_DataFloorShop[i].m_DataStaffs.Length; ii++) {
                        if (m_DataFloorShop[i].m_DataStaffs[ii].GetStaffCode() == dataStaff.GetStaffCode()) {
                            floorIndex = i;
                            saleIndex = ii;
                            break;
                        }
                    }
                } else {
                    break;
                }
            }

            if (floorIndex >= 0 && saleIndex >= 0) {
                Game game = (Game)WorldManager.instance.GetCurScene();
   
                // Only the flag changes; staff code and time stay, so the staff member can be
                // reactivated later.
                m_DataFloorShop[floorIndex].m_DataStaffs[saleIndex].SetIsActive(dataStaff.GetActive());
                game.GetSectionManager().UpdateSalesButton(m_DataFloorShop);
                game.GetSectionManager().UpdateCashBar(floorIndex);
                SaveFloorStaffData(floorIndex);
            }
        }
    }

    /// <summary>
    /// Same search and release as RemoveSales, but the section manager receives RemoveBackSales
    /// instead.
    /// </summary>
    public void RemoveBackSales(DataStaff dataStaff)
    {
        if (WorldManager.instance.GetCurSceneType() == SCENE_TYPE.SCENE_GAME)
        {
            int floorIndex = -1;
            int saleIndex = -1;
            for (int i = 0; i < m_DataFloorShop.Count; i++)
            {
                if (floorIndex == -1)
                {
                    for (int ii = 0; ii < m_DataFloorShop[i].m_DataStaffs.Length; ii++)
                    {
                        if (m_DataFloorShop[i].m_DataStaffs[ii].GetStaffCode() == dataStaff.GetStaffCode())
                        {
                            floorIndex = i;
                            saleIndex = ii;
                            break;
                        }
                    }
                }
                else
                {
                    break;
                }
            }

            if (floorIndex >= 0 && saleIndex >= 0)
            {
                Game game = (Game)WorldManager.instance.GetCurScene();
                game.GetSectionManager().RemoveBackSales(floorIndex, dataStaff);
                m_DataFloorShop[floorIndex].ReleaseSales(saleIndex);
                game.GetSectionManager().UpdateCashBar(floorIndex);
                SaveFloorStaffData(floorIndex);
            }
        }
    }

    /// <summary>
    /// Makes a staff member permanent: time -1 and active, then refreshes the label and cash bar
    /// and saves the floor's staff.
    /// </summary>
    public void LifeTimeSales(DataStaff dataStaff) {
        if (WorldManager.instance.GetCurSceneType() == SCENE_TYPE.SCENE_GAME) {
            int floorIndex = -1;
            int saleIndex = -1;
            for (int i = 0; i < m_DataFloorShop.Count; i++) {
                if (floorIndex == -1) {
                    for (int ii = 0; ii < m_DataFloorShop[i].m_DataStaffs.Length; ii++) {
                        if (m_DataFloorShop[i].m_DataStaffs[ii].GetStaffCode() == dataStaff.GetStaffCode()) {
                            floorIndex = i;
                            saleIndex = ii;
                            break;
                        }
                    }
                } else {
                    break;
                }
            }

            if (floorIndex >= 0 && saleIndex >= 0) {
                // A time of -1 is the value this method uses to mark permanent staff.
                m_DataFloorShop[floorIndex].m_DataStaffs[saleIndex].SetDataStaffTime(-1);
                m_DataFloorShop[floorIndex].m_DataStaffs[saleIndex].SetIsActive(true);
                Game game = (Game)WorldManager.instance.GetCurScene();
                game.GetSectionManager().ExpireSales(floorIndex, dataStaff);
                game.GetSectionManager().DirLifeTimeLabel(floorIndex, dataStaff);
                game.GetSectionManager().UpdateCashBar(floorIndex);
                SaveFloorStaffData(floorIndex);
            }
        }
    }

    /// <summary>
    /// Copies the new time from the given staff object onto the matching slot, reactivates the
    /// slot, refreshes the extend label and cash bar, and saves the floor's staff.
    /// </summary>
    public void AddTimeSales(DataStaff dataStaff)
    {
        if (WorldManager.instance.GetCurSceneType() == SCENE_TYPE.SCENE_GAME)
        {
            int floorIndex = -1;
            int saleIndex = -1;
            for (int i = 0; i < m_DataFloorShop.Count; i++)
            {
                if (floorIndex == -1)
                {
                    for (int ii = 0; ii < m_DataFloorShop[i].m_DataStaffs.Length; ii++)
                    {
                        if (m_DataFloorShop[i].m_DataStaffs[ii].GetStaffCode() == dataStaff.GetStaffCode())
                        {
                            floorIndex = i;
                            saleIndex = ii;
                            break;
                        }
                    }
                }
                else
                {
                    break;
                }
            }

            if (floorIndex >= 0 && saleIndex >= 0)
            {
                m_DataFloorShop[floorIndex].m_DataStaffs[saleIndex].SetDataStaffTime(dataStaff.GetTime());
                if (0 < Define.ONEDAY_SECOND)
                {
                    m_DataFloorShop[floorIndex].m_DataStaffs[saleIndex].SetIsActive(true);
                }
                Game game = (Game)WorldManager.instance.GetCurScene();
                game.GetSectionManager().ExpireSales(floorIndex, dataStaff);
                game.GetSectionManager().DirExtendLabel(floorIndex, dataStaff);
                game.GetSectionManager().UpdateCashBar(floorIndex);
                SaveFloorStaffData(floorIndex);
            }
        }
    }

    /// <summary>
    /// Sets the money held by the floor itself (not the player total); out-of-range floors are
    /// ignored.
    /// </summary>
    public void SetMoney(int indexFloor, double money) {
        if (indexFloor >= 0 && m_DataFloorShop.Count > indexFloor) {
            m_DataFloorShop[indexFloor].SetMoney(money);
        }
    }

    /// <summary>
    /// Recomputes SP and compares it with the requirement without deducting anything; if SP is
    /// short, it shows an OK-only message and returns false.
    /// </summary>
    public bool ProcessNeedSP(int needSP)
    {
        bool result = true;

        if (GetTotalSP() < needSP)
        {
            MonoSingleton<MessageBox>.instance.CreateMgsBox(
                MonoSingleton<Str>.instance.GetString("HQ_popup_upgrade_check_title"),         //OFFICE UPGRADE
                MonoSingleton<Str>.instance.GetString("SYSTEM_NEEDSP"),
                MSGBOX_TYPE.OK);

            result = false;
        }

        return result;
    }

    /// <summary>
    /// On enough money, deducts it and returns true; otherwise it returns false and offers the
    /// market through MsgCallBackMarketing. Equal amounts pass, so money can reach exactly 0.
    /// </summary>
    public bool ProcessNeedMoney(double needMoney) {
        bool result = true;
        if (m_TotalMoney < needMoney)
        {
            MonoSingleton<MessageBox>.instance.CreateMgsBox(
                MonoSingleton<Str>.instance.GetString("HQ_popup_upgrade_check_title"),         //OFFICE UPGRADE
                MonoSingleton<Str>.instance.GetString("SYSTEM_NEEDCASH"),
                MSGBOX_TYPE.MARKETING,
                MsgCallBackMarketing);
            result = false;
        }
        else
        {
            // Passed as a negative amount so that SetTotalMoney lowers the total without adding to
            // lifetime gain, and refreshes the UI and saves.
            SetTotalMoney(-needMoney , true, true);
        }

        return result;
    }

    /// <summary>
    /// Gold counterpart of ProcessNeedMoney; the shortfall message offers the payment shop through
    /// MsgCallBackShop.
    /// </summary>
    public bool ProcessNeedGoldTicket(double needGoldTicket) {
        bool result = true;
        if (m_GoldTicket < needGoldTicket)
        {
            MonoSingleton<MessageBox>.instance.CreateMgsBox(
                MonoSingleton<Str>.instance.GetString("HQ_popup_upgrade_check_title"),
                MonoSingleton<Str>.instance.GetString("SYSTEM_NEEDGOLD"),
                MSGBOX_TYPE.SHOP,
                MsgCallBackShop);

            result = false;
        }
        else
        {
            // The negative amount skips the add effect but still refreshes the gold label and
            // saves.
            SetGoldTicket(-needGoldTicket);
        }

        return result;
    }

    /// <summary>
    /// On yes, closes the current popup before opening the market, so the two do not stack; no does
    /// nothing.
    /// </summary>
    public void MsgCallBackMarketing(MSGBOX_TYPE type, bool isYes)
    {
        if (isYes)
        {
            Game game = (Game)WorldManager.instance.GetCurScene();
            game.ClosePopup();
            game.GetGuiManagerGame().m_GuiGameBottom.OnClickMarket(null);
        }
        else
        {
        }
    }

    /// <summary>
    /// On yes, closes the current popup and opens the payment shop; no does nothing.
    /// </summary>
    public void MsgCallBackShop(MSGBOX_TYPE type, bool isYes)
    {
        if (isYes)
        {
            Game game = (Game)WorldManager.instance.GetCurScene();
            game.ClosePopup();
            game.GetGuiManagerGame().m_GuiGameBottom.OnClickPayShop(null);
        }
        else
        {
        }
    }

    /// <summary>
    /// Loads saved boosters when any exist, drops those whose end time has passed, and saves the
    /// pruned list back, so later code starts with running boosters only.
    /// </summary>
    void InitLoadMarketing()
    {
        m_DataMarketing = new List<PrefMarketingInfo>();

        if (PrefManager.instance.CheckPrefMarketing())
        {
            PrefManager.instance.LoadPrefMarketing(ref m_DataMarketing);
        }

        // Walking from the end keeps the indices of entries not yet checked valid while entries
        // are removed.
        for (int i = m_DataMarketing.Count - 1; i >= 0; i--)
        {
            if (m_DataMarketing[i].endTime <= Util.GetNowUnixTimeInt())
            {
                m_DataMarketing.Remove(m_DataMarketing[i]);
            }
        }

        // Saved even when nothing was loaded, writing an empty list.
        PrefManager.instance.SavePrefMarketing(m_DataMarketing);
    }

    /// <summary>
    /// Removes the first booster for this section numcode, along with its icon and its saved copy;
    /// no entry means nothing happens.
    /// </summary>
    public void RemoveSaveMarketing(int section_numcode)
    {
        if (m_DataMarketing != null)
        {
            int getIndex = -1;
            for (int i = 0; i < m_DataMarketing.Count; i++)
            {
                if (m_DataMarketing[i].marketingNumber.Equals(section_numcode))
                {
                    Game game = (Game)WorldManager.instance.GetCurScene();
                    game.GetMarketingIconManager().RemoveMarketingIcon(m_DataMarketing[i].marketingIndex, m_DataMarketing[i].marketingNumber);

                    getIndex = i;
                    break;
                }
            }

            if (getIndex >= 0)
            {
                m_DataMarketing.RemoveAt(getIndex);
                PrefManager.instance.SavePrefMarketing(m_DataMarketing);
            }
        }
    }

    /// <summary>
    /// Keeps at most one booster per section numcode: an existing entry is replaced (its old icon
    /// removed first), otherwise the new one is added. Then it saves, adds the new icon and
    /// recomputes income for the section's floor.
    /// </summary>
    public void SaveMarketing(PrefMarketingInfo info)
    {
        bool isInit = false;

        Game game = (Game)WorldManager.instance.GetCurScene();

        if (m_DataMarketing != null)
        {
            for (int i = 0; i < m_DataMarketing.Count; i++)
            {
                if (m_DataMarketing[i].marketingNumber.Equals(info.marketingNumber))
                {
                    isInit = true;
                    game.GetMarketingIconManager().RemoveMarketingIcon(m_DataMarketing[i].marketingIndex, m_DataMarketing[i].marketingNumber);
                    m_DataMarketing[i] = info;
                    break;
                }
            }

            if (!isInit)
            {
                m_DataMarketing.Add(info);
            }
        }

        PrefManager.instance.SavePrefMarketing(m_DataMarketing);

        // The icon is added in both the replace and the add case, right after the old icon was
        // removed.
        game.GetMarketingIconManager().AddMarketingIcon(info.marketingIndex, info.marketingNumber);

        if (WorldManager.instance.GetCurSceneType() == SCENE_TYPE.SCENE_GAME)
        {
            Game game1 = (Game)WorldManager.instance.GetCurScene();

            game1.GetSectionManager().UpgradeGainMoney(WorldManager.instance.m_Player.GetIndexFloor(info.marketingNumber));
        }
    }

    /// <summary>
    /// Removes the booster only when its index, section number and end time all match, so a booster
    /// that has since been replaced by a newer one for the same section is left alone.
    /// </summary>
    public void RemoveEndTimeMarketing(PrefMarketingInfo info)
    {
        int getIndex = -1;

        for (int i = 0; i < m_DataMarketing.Count; i++)
        {
            // The floor income is recomputed as soon as the exact match is found, while the entry
            // is still in the list; the removal and save follow after the loop.
            if (m_DataMarketing[i].marketingIndex.Equals(info.marketingIndex))
            {
                if (m_DataMarketing[i].marketingNumber.Equals(info.marketingNumber))
                {
                    if (m_DataMarketing[i].endTime.Equals(info.endTime))
                    {
                        getIndex = i;

                        if (WorldManager.instance.GetCurSceneType() == SCENE_TYPE.SCENE_GAME)
                        {
                            Game game = (Game)WorldManager.instance.GetCurScene();

                            game.GetSectionManager().UpgradeGainMoney(WorldManager.instance.m_Player.GetIndexFloor(info.marketingNumber));
                        }
                        
                        break;
                    }
                }
            }
        }

        if (getIndex >= 0)
        {
            m_DataMarketing.RemoveAt(getIndex);
            PrefManager.instance.SavePrefMarketing(m_DataMarketing);
        }
    }
}
