/*
 * Loads section definitions into a dictionary keyed by section_numcode and fills it during
 * construction: Load removes ".csv" from the path and passes the trimmed name to LoadFile. Parse
 * maps one column-keyed row to a SectionData. The query methods read that dictionary to return a
 * record, the set of distinct section types, or a department.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class SectionTable : CsvParser
{
	private string fileName = string.Empty;
	private Dictionary<int, SectionData> dicSectionTable = new Dictionary<int, SectionData>();

    public SectionTable(string filePath)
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

        SectionData data = new SectionData();

        data.section_numcode = Convert.ToInt32(list["section_numcode"]);
        data.section_code = Convert.ToString(list["section_code"]);
        data.section_type = Convert.ToInt32(list["section_type"]);
        data.section_dept_code = Convert.ToInt32(list["section_dept_code"]);
        data.section_img_spc = Convert.ToString(list["section_img_spc"]);
        data.section_img_thumbnail = Convert.ToString(list["section_img_thumbnail"]);
        data.section_name_id = Convert.ToString(list["section_name_id"]);
        data.section_des_id = Convert.ToString(list["section_des_id"]);
        data.section_size = Convert.ToInt32(list["section_size"]);
        data.section_bsc = Convert.ToString(list["section_bsc"]);

        // Each numcode may appear once; a repeat makes Add throw ArgumentException.
        this.dicSectionTable.Add(data.section_numcode, data);
	}
	
	public bool GetSectionData(int key, out SectionData info)
	{
		if(false == this.dicSectionTable.TryGetValue(key, out info))
		{
			Debug.LogError("Data Error=  " + key);
			return false;
		}
		return true;
	}

    /// <summary>
    /// Collects each distinct type that Util.ParseSectionType gives for the keys, in the
    /// dictionary's enumeration order. An empty table gives an empty array. The List.Contains check
    /// grows linearly with the types found so far.
    /// </summary>
    public SECTION_TYPE[] GetAllSectionType()
    {
        List<SECTION_TYPE> listSectionType = new List<SECTION_TYPE>();
        Dictionary<int, SectionData>.Enumerator dataList = this.dicSectionTable.GetEnumerator();
        while(dataList.MoveNext())
        {
            if(false == listSectionType.Contains(Util.ParseSectionType(dataList.Current.Key)))
            {
                listSectionType.Add(Util.ParseSectionType(dataList.Current.Key));
            }
        }
        return listSectionType.ToArray();
    }

    public DEPARTMENT_TYPE GetDepartmentType(int section_numcode)
    {
        if(this.dicSectionTable.ContainsKey(section_numcode))
        {
            // The cast does not check that section_dept_code is a defined DEPARTMENT_TYPE member;
            // any integer passes through as is.
            return (DEPARTMENT_TYPE)this.dicSectionTable[section_numcode].section_dept_code;
        }

        // Unknown numcodes give DP_NONE and log nothing, unlike GetSectionData.
        return DEPARTMENT_TYPE.DP_NONE;
    }
}
