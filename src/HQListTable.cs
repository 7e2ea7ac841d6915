/*
 * Reads HQ list rows from a CSV resource into a dictionary keyed by id and can return all ids
 * ordered by each row's sort value. The constructor loads at once, and Parse builds one HQListData
 * per column dictionary. GetAllHQListID collects the rows and orders them with SortID as its
 * comparer.
 */
using System;
using System.Collections.Generic;

public class HQListTable : CsvParser
{
    private string fileName = string.Empty;

    private Dictionary<int, HQListData> dicDataTable = new Dictionary<int, HQListData>();

    public HQListTable(string filePath)
    {
        fileName = filePath;
        Load();
    }

    public override void Load()
    {
        fileName = fileName.Replace(".csv", string.Empty);
        LoadFile(fileName.Trim());
    }

    public override void Parse(Dictionary<string, string> list)
    {
        if (list == null || list.Count <= 0)
            return;

        HQListData tempData = new HQListData();

        tempData.id = Convert.ToInt32(list["id"]);
        tempData.sort = Convert.ToInt32(list["sort"]);
        tempData.str_name_id_1 = MonoSingleton<Str>.instance.GetString(list["str_name_id_1"]);
        tempData.str_name_id_2 = MonoSingleton<Str>.instance.GetString(list["str_name_id_2"]);
        tempData.color = list["color"];
        tempData.employee_type = (EMPLOYEE_TYPE)Convert.ToInt32(list["employee_type"]);
        tempData.employee_department = (DEPARTMENT_TYPE)Convert.ToInt32(list["employee_department"]);
        // hide is true only when the cell is exactly "1". Values such as "0", "true" or " 1" all
        // give false.
        tempData.hide = list["hide"].Equals("1");
        tempData.hqlist_unlock_dept_code = (DEPARTMENT_TYPE)Convert.ToInt32(list["hqlist_unlock_dept_code"]);
        tempData.hqlist_unlock_store_level = Convert.ToInt32(list["hqlist_unlock_store_level"]);

        // A repeated id makes Add throw ArgumentException.
        this.dicDataTable.Add(tempData.id, tempData);
    }

    public bool GetTableData(int key, out HQListData info)
    {
        if (!this.dicDataTable.TryGetValue(key, out info))
        {
            UnityEngine.Debug.LogError("Data Error=  " + key);
            return false;
        }
        return true;
    }

    public int[] GetAllHQListID()
    {
        var tempDicData = new List<HQListData>();

        var enumerator = dicDataTable.GetEnumerator();
        while (enumerator.MoveNext())
        {
            // Skips a row whose id is already in the list, comparing ids rather than object
            // references.
            var findIndex = tempDicData.FindIndex(data => data.id.Equals(enumerator.Current.Key));
            if(findIndex < 0)
            {
                tempDicData.Add(enumerator.Current.Value);
            }
        }

        // Orders rows ascending by sort value. List.Sort is not stable, so rows with equal sort
        // values may come out in any order. For example, rows with sort 3, 1, 2 and ids 10, 20, 30
        // give [20, 30, 10].
        tempDicData.Sort(SortID);

        var arrID = new int[tempDicData.Count];
        for(int i = 0; i < tempDicData.Count; i++)
        {
            arrID[i] = tempDicData[i].id;
        }
        
        return arrID;
    }

    public int SortID(HQListData A, HQListData B)
    {

        // Ascending comparer: a negative result puts A before B, and equal sort values return 0.
        if (A.sort > B.sort) return 1;
        if (A.sort < B.sort) return -1;
        return 0;
    }
}
