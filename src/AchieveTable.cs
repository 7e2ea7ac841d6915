/*
 * Holds achievement records read from a CSV table, keyed by achievement code, and answers queries
 * about them. The constructor stores the path and loads at once, Parse builds one record from a
 * map of column names to values, and the lookup methods read the resulting dictionary. Codes
 * encode type and level as 1000000 + type * 1000 + level, so several queries work out type and
 * level with arithmetic instead of reading stored fields.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class AchieveTable : CsvParser
{
    string fileName = string.Empty;
    Dictionary<int, AchieveData> dicAchieveTable = new Dictionary<int, AchieveData>();

    public AchieveTable(string filePath)
    {
        fileName = filePath;
        Load();
    }

    public override void Load()
    {
        // Replace removes ".csv" wherever it appears in the path, not only at the end.
        fileName = fileName.Replace(".csv", string.Empty);

        LoadFile(fileName.Trim(), 0);
    }
    public override void Parse(Dictionary<string, string> list)
    {
        // A null or empty map is skipped without adding a record.
        if (list == null || list.Count <= 0)
            return;

        AchieveData _tableinfo = new AchieveData();

        // Each listed column must be present, and converted columns must hold valid numbers; a
        // missing key or a bad number throws.
        _tableinfo.achievement_code = System.Convert.ToInt32(list["achievement_code"]);
        _tableinfo.achievement_name_id = Str.instance.Get(Convert.ToString(list["achievement_name_id"]));
        _tableinfo.achievement_des_id = Str.instance.Get(System.Convert.ToString(list["achievement_des_id"]));
        _tableinfo.achievement_condition = System.Convert.ToInt32(list["achievement_condition"]);
        _tableinfo.achievement_need_num = System.Convert.ToInt64(list["achievement_need_num"]);        
        _tableinfo.achievement_isNext = System.Convert.ToInt32(list["achievement_isNext"]);
        _tableinfo.achievement_next_code = System.Convert.ToInt32(list["achievement_next_code"]);
        _tableinfo.achievement_gold = System.Convert.ToInt32(list["achievement_gold"]);
        _tableinfo.achievement_bar_img = list["achievement_bar_img"];

        // Add throws on a duplicate achievement code, so each code may appear only once in the
        // table.
        dicAchieveTable.Add(_tableinfo.achievement_code, _tableinfo);
    }

    public bool GetData(int key, out AchieveData info)
    {
        // Logs and returns false when the key is absent, leaving info at its default.
        if (!dicAchieveTable.TryGetValue(key, out info))
        {
            Debug.LogError("Data Error=  " + key);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Appends, without clearing the list, each code whose level is 1, which is the first level of
    /// its type; the order follows the dictionary's enumeration.
    /// </summary>
    public void GetInitAchiveKey(ref List<int> listAchieve)
    {
        var e = dicAchieveTable.GetEnumerator();
        while(e.MoveNext())
        {
            if(GetAchiveLevel(e.Current.Key).Equals(1))
            {
                listAchieve.Add(e.Current.Key);
            }
        }
    }

    public int GetAchiveLevel(int achieveKey)
    {
        if (dicAchieveTable.ContainsKey(achieveKey))
        {
            int level = 0;
            // Example: 1003002 gives 3002, then 3002 % 1000 = 2. An unknown key returns 0.
            level = achieveKey - 1000000;
            level %= 1000; 
            return level;
        }
        return 0;
    }

    public int GetAchiveKey(int level, ACHIEVE_TYPE type)
    {
        // Reverses the level and type split: level 2 of type 3 gives 1003002.
        return 1000000 + (int)type * 1000 + level;
    }
    public long GetAchieveNeedNum(int achieveKey)
    {
        if (dicAchieveTable.ContainsKey(achieveKey))
        {
            return dicAchieveTable[achieveKey].achievement_need_num;
        }
        return 0L;
    }
    /// <summary>
    /// Sums the needed amounts of all lower levels of the same type; for level 3 it adds levels 1
    /// and 2, and a missing level adds 0. Level 1 or an unknown key gives 0.
    /// </summary>
    public long GetTotalNeedValue(int achieveKey)
    {
        long totalValue = 0;

        int level = GetAchiveLevel(achieveKey);
        ACHIEVE_TYPE ac_type = GetAchieveType(achieveKey);

        if (level > 1)
        {
            for(int i = 1; i < level; i++)
            {
                int key = GetAchiveKey(i, ac_type);
                totalValue += GetAchieveNeedNum(key);
            }
        }

        return totalValue;

    }
    public ACHIEVE_TYPE GetAchieveType(int achieveKey)
    {
        if (dicAchieveTable.ContainsKey(achieveKey))
        {
            // Integer division drops the level: 1003002 gives 3002 / 1000 = 3.
            return (ACHIEVE_TYPE)((achieveKey - 1000000) / 1000);
        }
        return ACHIEVE_TYPE.NONE;
    }


    public int GetNextAchieveKey(int achieveKey)
    {
        if (dicAchieveTable.ContainsKey(achieveKey))
        {
            // An unknown key returns 0.
            return dicAchieveTable[achieveKey].achievement_next_code;
        }
        return 0;
    }

    public int GetGoldTicket(int achieveKey)
    {
        if(dicAchieveTable.ContainsKey(achieveKey))
        {
            return dicAchieveTable[achieveKey].achievement_gold;
        }

        return 0;
    }

    public bool CheckIsNext(int achieveKey)
    {
        if(dicAchieveTable.ContainsKey(achieveKey))
        {
            AchieveData data = dicAchieveTable[achieveKey];
            // Only the value 1 counts as having a next level.
            return data.achievement_isNext.Equals(1);
        }

        return false;
    }
}
