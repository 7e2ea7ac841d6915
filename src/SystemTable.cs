/*
 * Holds global game settings. Parse converts a settings row into a SystemTableData and stores it
 * under the fixed key 0, and every getter reads fields of that single record. Loading runs in the
 * constructor through Load, which removes ".csv" from the path and passes the trimmed name to
 * LoadFile. Several getters map a grade number onto the S, A, B, C or F columns. The getters index
 * the dictionary directly, so calling one before a row has been stored throws
 * KeyNotFoundException.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class SystemTable : CsvParser
{
	private string fileName = string.Empty;
	/// <summary>
	/// Only key 0 is ever written.
	/// </summary>
	private Dictionary<int, SystemTableData> dicSystemTable = new Dictionary<int, SystemTableData>();

    public SystemTable(string filePath)
	{
        fileName = filePath;
		Load ();
	}

	public override void Load()
	{
        fileName = fileName.Replace(".csv", string.Empty);
		LoadFile(fileName.Trim(),0);
	}

	public override void Parse(Dictionary<string, string> list)
	{
		if(list == null || list.Count <= 0) return;

		SystemTableData data = new SystemTableData();

        data.language = Convert.ToString(list["language"]);
        data.max_store_level = Convert.ToInt32(list["max_store_level"]);
        data.def_store_level = Convert.ToInt32(list["def_store_level"]);
        data.day_time = Convert.ToSingle(list["day_time"]);
        data.night_time = Convert.ToSingle(list["night_time"]);
        data.str_exp = Convert.ToInt32(list["str_exp"]);
        data.str_exp_spc = Convert.ToInt32(list["str_exp_spc"]);
        data.str_exp_gd = Convert.ToInt32(list["str_exp_gd"]);
        data.max_spc = Convert.ToInt32(list["max_spc"]);
        data.def_spc = Convert.ToInt32(list["def_spc"]);
        data.max_csh = Convert.ToDouble(list["max_csh"]);
        data.def_csh = Convert.ToDouble(list["def_csh"]);
        data.max_gd = Convert.ToDouble(list["max_gd"]);
        data.def_gd = Convert.ToDouble(list["def_gd"]);
        data.sp_gd_pm = Convert.ToSingle(list["sp_gd_pm"]);
        data.max_emp = Convert.ToInt32(list["max_emp"]);
        data.max_emp_slot = Convert.ToInt32(list["max_emp_slot"]);
        data.def_emp_slot = Convert.ToInt32(list["def_emp_slot"]);
        data.bs_emp_apl_time = Convert.ToInt32(list["bs_emp_apl_time"]);
        data.bs_ptemp_time = Convert.ToInt32(list["bs_ptemp_time"]);
        data.bs_ptemp_re_time = Convert.ToInt32(list["bs_ptemp_re_time"]);
        data.sct_con_td_min = Convert.ToInt32(list["sct_con_td_min"]);
        data.sct_con_td_max = Convert.ToInt32(list["sct_con_td_max"]);
        data.str_con_td_min = Convert.ToInt32(list["str_con_td_min"]);
        data.str_con_td_max = Convert.ToInt32(list["str_con_td_max"]);

        data.def_csi = Convert.ToInt32(list["def_csi"]);
        data.max_csi = Convert.ToInt32(list["max_csi"]);
        data.max_drop_csi = Convert.ToInt32(list["max_drop_csi"]);
        data.csi_c = Convert.ToInt32(list["csi_c"]);
        data.csi_b = Convert.ToInt32(list["csi_b"]);
        data.csi_a = Convert.ToInt32(list["csi_a"]);
        data.csi_s = Convert.ToInt32(list["csi_s"]);
        data.csr_f_rv = Convert.ToInt32(list["csr_f_rv"]);
        data.csr_c_rv = Convert.ToInt32(list["csr_c_rv"]);
        data.csr_b_rv = Convert.ToInt32(list["csr_b_rv"]);
        data.csr_a_rv = Convert.ToInt32(list["csr_a_rv"]);
        data.csr_s_rv = Convert.ToInt32(list["csr_s_rv"]);
        data.csr_c_usc_delay = Convert.ToInt32(list["csr_c_usc_delay"]);
        data.csr_b_usc_delay = Convert.ToInt32(list["csr_b_usc_delay"]);
        data.csr_a_usc_delay = Convert.ToInt32(list["csr_a_usc_delay"]);
        data.csr_s_usc_delay = Convert.ToInt32(list["csr_s_usc_delay"]);
        data.csr_c_mainicon = Convert.ToString(list["csr_c_mainicon"]);
        data.csr_b_mainicon = Convert.ToString(list["csr_b_mainicon"]);
        data.csr_a_mainicon = Convert.ToString(list["csr_a_mainicon"]);
        data.csr_s_mainicon = Convert.ToString(list["csr_s_mainicon"]);
        data.csr_c_hqicon = Convert.ToString(list["csr_c_hqicon"]);
        data.csr_b_hqicon = Convert.ToString(list["csr_b_hqicon"]);
        data.csr_a_hqicon = Convert.ToString(list["csr_a_hqicon"]);
        data.csr_s_hqicon = Convert.ToString(list["csr_s_hqicon"]);
        data.def_add_csi = Convert.ToInt32(list["def_add_csi"]);
        data.drop_csi_delay = Convert.ToInt32(list["drop_csi_delay"]);
        data.drop_csi = Convert.ToInt32(list["drop_csi"]);
        data.csi_up_gold = Convert.ToInt32(list["csi_up_gold"]);
        data.def_demolish_gold = Convert.ToInt32(list["def_demolish_gold"]);
        data.def_refresh_gold = Convert.ToInt32(list["def_refresh_gold"]);
        data.qsc_cash_dealy = Convert.ToInt32(list["qsc_cash_dealy"]);
        data.qsc_cash_value = Convert.ToSingle(list["qsc_cash_value"]);
        data.qsc_gold_dealy = Convert.ToInt32(list["qsc_gold_dealy"]);
        data.qsc_gold_value = Convert.ToInt32(list["qsc_gold_value"]);
        data.qsc_csi_dealy = Convert.ToInt32(list["qsc_csi_dealy"]);
        data.qsc_csi_value = Convert.ToInt32(list["qsc_csi_value"]);
        data.qsc_bonus_dealy = Convert.ToInt32(list["qsc_bonus_dealy"]);
        data.qsc_dog_value = Convert.ToInt32(list["qsc_dog_value"]);
        data.vip_duration_second = Convert.ToInt32(list["vip_duration_second"]);
        data.vip_tab_drop_second = Convert.ToInt32(list["vip_tab_drop_second"]);
        data.vip_tab_gain_cash = Convert.ToSingle(list["vip_tab_gain_cash"]);
        data.max_section_level = Convert.ToInt32(list["max_section_level"]);
        data.csr_drop_csi = Convert.ToInt32(list["csr_drop_csi"]);
        data.min_csi = Convert.ToInt32(list["min_csi"]);

		// Every row uses key 0, so the file must hold a single data row; a second one makes Add
		// throw ArgumentException.
		this.dicSystemTable.Add(0, data);
	}

	/// <summary>
	/// Only key 0 can succeed. Any other key logs an error and returns false, with info holding the
	/// default value.
	/// </summary>
	public bool GetLoadData(int key, out SystemTableData info)
	{
		if(false == this.dicSystemTable.TryGetValue(key, out info))
		{
			Debug.LogError("Data Error=  " + key);
			return false;
		}
		return true;
	}

	public int GetExpandGoldTicket()
	{
		return this.dicSystemTable[0].str_exp_gd;
	}

    public double GetFitstMoney()
    {
        return this.dicSystemTable[0].def_csh;
    }

    public double GetFirstGold()
    {
        return this.dicSystemTable[0].def_gd;
    }

    public int GetDemolishGold()
    {
        return this.dicSystemTable[0].def_demolish_gold;
    }

    /// <summary>
    /// Returns the constant 1 and reads nothing from the table.
    /// </summary>
    public int GetInstantGold()
    {
        return 1;
    }

    /// <summary>
    /// Returns max_csi, while GetMaxCsi below returns csi_s; these are different columns.
    /// </summary>
    public int GetCsiVipNum()
    {
        return this.dicSystemTable[0].max_csi;
    }

    public int GetCsiVipDropNum()
    {
        return this.dicSystemTable[0].max_drop_csi;
    }

    /// <summary>
    /// Reads the csi_s column rather than max_csi.
    /// </summary>
    public int GetMaxCsi()
    {
        return this.dicSystemTable[0].csi_s;
    }

    /// <summary>
    /// Appends five values after anything already in the list: csi_s, csi_a, csi_b, csi_c, then 0
    /// as the last entry. The list is not cleared first and must be non-null.
    /// </summary>
    public void GetCsiGrade(ref List<int> listCsiGrade)
    {
        listCsiGrade.Add(this.dicSystemTable[0].csi_s);
        listCsiGrade.Add(this.dicSystemTable[0].csi_a);
        listCsiGrade.Add(this.dicSystemTable[0].csi_b);
        listCsiGrade.Add(this.dicSystemTable[0].csi_c);
        listCsiGrade.Add(0);
    }

    public int GetDefCsi()
    {
        return this.dicSystemTable[0].def_csi;
    }

    public int GetDropCsiDelay()
    {
        return this.dicSystemTable[0].drop_csi_delay;
    }

    public int GetDropCsi()
    {
        return this.dicSystemTable[0].drop_csi;
    }

    public int GetDefAddCsi()
    {
        return this.dicSystemTable[0].def_add_csi;
    }

    public int GetCsiUpGold()
    {
        return this.dicSystemTable[0].csi_up_gold;
    }

    /// <summary>
    /// Grades 0 to 3 select S, A, B and C, and every other grade, including negatives, falls
    /// through to F. The result is 100 minus that column, so a csr_a_rv of 20 gives 80 for grade 1.
    /// </summary>
    public int GetCsiMax(int grade)
    {
        if(grade == 0) return 100-this.dicSystemTable[0].csr_s_rv;
        else if(grade == 1) return 100-this.dicSystemTable[0].csr_a_rv;
        else if(grade == 2) return 100-this.dicSystemTable[0].csr_b_rv;
        else if(grade == 3) return 100-this.dicSystemTable[0].csr_c_rv;
        else return 100-this.dicSystemTable[0].csr_f_rv;
    }

    /// <summary>
    /// Grades 0 to 2 map to S, A and B, and any other grade, not only 3, returns the C delay. No F
    /// column is read here.
    /// </summary>
    public int GetUscDelay(int grade)
    {
        if(grade == 0) return this.dicSystemTable[0].csr_s_usc_delay;
        else if(grade == 1) return this.dicSystemTable[0].csr_a_usc_delay;
        else if(grade == 2) return this.dicSystemTable[0].csr_b_usc_delay;
        else return this.dicSystemTable[0].csr_c_usc_delay;
    }

    public int GetMaxSectionLevel()
    {
        return this.dicSystemTable[0].max_section_level;
    }

    public int GetDefSpc()
    {
        return this.dicSystemTable[0].def_spc;
    }

    public int GetDefEmpSlot()
    {
        return this.dicSystemTable[0].def_emp_slot;
    }

    public int GetCsrDropCsi()
    {
        return this.dicSystemTable[0].csr_drop_csi;
    }

    public int GetMinCsi()
    {
        return this.dicSystemTable[0].min_csi;
    }

    /// <summary>
    /// A property rather than a method, but it reads the record at key 0 the same way the getters
    /// do.
    /// </summary>
    public int MAX_STORE_LEVEL
    {
        get { return this.dicSystemTable[0].max_store_level; }
    }

    /// <summary>
    /// The Dealy spelling matches the qsc_cash_dealy column read in Parse.
    /// </summary>
    public int GetQscCashDealy()
    {
        return this.dicSystemTable[0].qsc_cash_dealy;
    }

    public int GetQscGoldDealy()
    {
        return this.dicSystemTable[0].qsc_gold_dealy;
    }

    public int GetQscCsiDealy()
    {
        return this.dicSystemTable[0].qsc_csi_dealy;
    }

    public int GetQscBonusDealy()
    {
        return this.dicSystemTable[0].qsc_bonus_dealy;
    }

    /// <summary>
    /// qsc_cash_value is parsed as a float, while the other qsc values are parsed as ints.
    /// </summary>
    public float GetQscCashValue()
    {
        return this.dicSystemTable[0].qsc_cash_value;
    }

    public int GetQscGoldVAlue()
    {
        return this.dicSystemTable[0].qsc_gold_value;   
    }

    public int GetQscCsiValue()
    {
        return this.dicSystemTable[0].qsc_csi_value;
    }

    public int GetQscDogValue()
    {
        return this.dicSystemTable[0].qsc_dog_value;    
    }
}
