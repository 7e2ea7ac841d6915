/*
 * Holds store level rows keyed by the str_lv column, loaded in the constructor through Load, which
 * strips ".csv" and passes the trimmed path to LoadFile. Parse fills one StoreData per row. The
 * GetNeed methods read the upgrade costs stored for the current level.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class StoreTable : CsvParser
{
	private string fileName = string.Empty;
	private Dictionary<int, StoreData> dicStoreTable = new Dictionary<int, StoreData>();

    public StoreTable(string filePath)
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

		StoreData data = new StoreData();

		data.storeLv = Convert.ToInt32(list["str_lv"]);
		// Kept as the raw str_name_id text and not resolved through Str here.
		data.storeName = list["str_name_id"];
        data.str_img_day = list["str_img_day"];
        data.str_img_night = list["str_img_night"];
        data.str_up = Convert.ToInt32(list["str_up"]);
        data.str_exp_spc = Convert.ToInt32(list["str_exp_spc"]);
        data.str_up_sp = Convert.ToInt32(list["str_up_sp"]);
        data.str_up_csh = Convert.ToDouble(list["str_up_csh"]);
        data.str_up_gd = Convert.ToInt32(list["str_up_gd"]);
        data.str_up_time = Convert.ToInt32(list["str_up_time"]);

        // Each level may appear once; a repeated str_lv throws ArgumentException.
        this.dicStoreTable.Add(data.storeLv, data);
	}

	public bool GetStoreData(int key, out StoreData info)
	{
		if(false == this.dicStoreTable.TryGetValue(key, out info))
		{
			Debug.LogError("Data Error=  " + key);
			return false;
		}
		return true;
	}

    public int GetNeedSP(int curLevel)
    {
        // The cost is read from curLevel's own row. A level that has no row yields 0.
        if(this.dicStoreTable.ContainsKey(curLevel))
            return this.dicStoreTable[curLevel].str_up_sp;
        return 0;
    }

    public int GetNeedGold(int curLevel)
    {
        if(this.dicStoreTable.ContainsKey(curLevel))
            return this.dicStoreTable[curLevel].str_up_gd;
        return 0;
    }

    public double GetNeedMoney(int curLevel)
    {
        if(this.dicStoreTable.ContainsKey(curLevel))
            return this.dicStoreTable[curLevel].str_up_csh;
        // Same rule as GetNeedSP and GetNeedGold: an unknown level yields 0.
        return 0;
    }
}
