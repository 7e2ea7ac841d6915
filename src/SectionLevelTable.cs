/*
 * Groups section level rows by section_numcode, so each numcode maps to a list of its rows in the
 * order Parse received them. Loading happens in the constructor: the path loses ".csv", is trimmed
 * and is passed to LoadFile. Parse converts one column-keyed row into a SectionLevelData and
 * appends it to its numcode's list, creating the list the first time that numcode appears. Lookups
 * then select by numcode, by level, or by the section type that Util.ParseSectionType derives from
 * a numcode.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class SectionLevelTable : CsvParser
{	
	private string fileName = string.Empty;
	/// <summary>
	/// Keyed by section_numcode; each list holds one entry per row read for that numcode, one per
	/// level when the file lists each level once.
	/// </summary>
	private Dictionary<int, List<SectionLevelData>> dicSectionLVTable = new Dictionary<int, List<SectionLevelData>>();

    public SectionLevelTable(string filePath)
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

		SectionLevelData data = new SectionLevelData();

        data.section_numcode = Convert.ToInt32(list["section_numcode"]);
        data.section_level = Convert.ToInt32(list["section_level"]);
        data.section_attribute = Convert.ToInt32(list["section_attribute"]);
        data.section_purchase_cash = Convert.ToDouble(list["section_purchase_cash"]);
        data.section_purchase_goldticket = Convert.ToDouble(list["section_purchase_goldticket"]);
        data.section_purchase_type = Convert.ToInt32(list["section_purchase_type"]);
        data.section_install_second = Convert.ToInt32(list["section_install_second"]);
        data.section_def_ppm = Convert.ToDouble(list["section_def_ppm"]);
        data.section_def_max = Convert.ToDouble(list["section_def_max"]);
        data.section_sp = Convert.ToInt32(list["section_sp"]);
        data.section_upgradable = Convert.ToInt32(list["section_upgradable"]);
        data.section_usc = Convert.ToString(list["section_usc"]);
        data.section_upgrade_ppm = Convert.ToDouble(list["section_upgrade_ppm"]);
        data.section_upgrade_max  = Convert.ToDouble(list["section_upgrade_max"]);
        data.section_upgrade_cash  = Convert.ToDouble(list["section_upgrade_cash"]);
        data.section_upgrade_second  = Convert.ToInt32(list["section_upgrade_second"]);
        data.section_period_begin  = Convert.ToInt32(list["section_period_begin"]);
        data.section_period_end = Convert.ToInt32(list["section_period_end"]);
        data.section_expire_ppm = Convert.ToDouble(list["section_expire_ppm"]);
        data.section_expire_max = Convert.ToDouble(list["section_expire_max"]);
        data.section_skill_code = Convert.ToInt32(list["section_skill_code"]);
        data.section_lock_def = Convert.ToInt32(list["section_lock_def"]);
        data.section_lock_general = Convert.ToInt32(list["section_lock_general"]);
        data.section_lock_expire  = Convert.ToInt32(list["section_lock_expire"]);
        data.section_lock_dept = Convert.ToInt32(list["section_lock_dept"]);
        data.section_unlock_dept_code = Convert.ToInt32(list["section_unlock_dept_code"]);
        data.section_lock_store_level = Convert.ToInt32(list["section_lock_store_level"]);
        data.section_unlock_store_level = Convert.ToInt32(list["section_unlock_store_level"]);

        // A repeated numcode is expected here: rows with the same numcode but different levels
        // accumulate in one list instead of throwing.
        if (this.dicSectionLVTable.ContainsKey(data.section_numcode))
        {
            this.dicSectionLVTable[data.section_numcode].Add(data);
        }
        else
        {
            List<SectionLevelData> listData = new List<SectionLevelData>();
            listData.Add(data);
            this.dicSectionLVTable.Add(data.section_numcode, listData);
        }
	}

	/// <summary>
	/// On a miss, info holds the default value, an error with the key is logged and false is
	/// returned.
	/// </summary>
	public bool GetStoreData(int key, out List<SectionLevelData> info)
	{
        if (false == this.dicSectionLVTable.TryGetValue(key, out info))
		{
			Debug.LogError("Data Error=  " + key);
			return false;
		}
		return true;
	}

    public Dictionary<int, List<SectionLevelData>> GetAllSectionLevel()
	{
        if(this.dicSectionLVTable == null) return null;
        // Returns the live dictionary, so any change the caller makes alters the table itself.
        return this.dicSectionLVTable;
	}

    /// <summary>
    /// Scans every numcode and keeps those for which Util.ParseSectionType reports the given type.
    /// From their lists it takes each entry at the given level, which defaults to 1. Returns a new
    /// list, empty when nothing matches.
    /// </summary>
    public List<SectionLevelData> GetListSectionType(SECTION_TYPE type, int level = 1)
    {
        Dictionary<int, List<SectionLevelData>>.Enumerator dataList = this.dicSectionLVTable.GetEnumerator();
        List<SectionLevelData> getListSelectLvt = new List<SectionLevelData>();

        while(dataList.MoveNext())
        {
            if(type == Util.ParseSectionType(dataList.Current.Key))
            {
                for(int i = 0; i < dataList.Current.Value.Count; i++)
                    if(dataList.Current.Value[i].section_level == level) getListSelectLvt.Add(dataList.Current.Value[i]);
            }
        }

        return getListSelectLvt;
    }

    /// <summary>
    /// Returns the stored list itself, not a copy, so edits reach the table. An unknown numcode
    /// gives null.
    /// </summary>
    public List<SectionLevelData> GetListSectionType(int numCode)
    {
        if(this.dicSectionLVTable.ContainsKey(numCode)) return this.dicSectionLVTable[numCode];
        return null;
    }

    /// <summary>
    /// An unknown numcode, or a known numcode without that level (List.Find then returns the
    /// default), gives a default SectionLevelData.
    /// </summary>
    public SectionLevelData GetSectionType(int numCode, int level = 1)
    {
        // Only returned when numCode is unknown.
        SectionLevelData selectData = new SectionLevelData();

        if(this.dicSectionLVTable.ContainsKey(numCode))
        {
            List<SectionLevelData> listData = this.dicSectionLVTable[numCode];
            // Find returns the first entry in file order whose level matches.
            SectionLevelData findData = listData.Find(sd =>
            {
                return sd.section_level == level;
            });
            return findData;
        }

        return selectData;
    }
}
