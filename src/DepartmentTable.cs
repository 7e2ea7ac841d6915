/*
 * Loads department rows from a CSV resource into a dictionary keyed by department code and serves
 * lookups, including a department's display name by DEPARTMENT_TYPE. The constructor loads
 * immediately, and Parse adds one record per column dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DepartmentTable : CsvParser
{
    private string fileName = string.Empty;

    private Dictionary<int, DepartmentData> dicDepartmentTable = new Dictionary<int, DepartmentData>();

    public DepartmentTable(string filePath)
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

        DepartmentData tempData = new DepartmentData();

        tempData.department_numcode = Convert.ToInt32(list["department_numcode"]);
        tempData.department_unlock_duty = Convert.ToInt32(list["department_unlock_duty"]);
        // The stored name is the result of Str's Get on the CSV value, not the raw text from the
        // cell.
        tempData.department_name_id = MonoSingleton<Str>.instance.Get(Convert.ToString(list["department_name_id"]));

        dicDepartmentTable.Add(tempData.department_numcode, tempData);
    }

    public bool GetData(int key, out DepartmentData info)
    {
        if (!dicDepartmentTable.TryGetValue(key, out info))
        {
            Debug.LogError("Data Error=  " + key);
            return false;
        }
        return true;
    }

    public string GetDepartmentName(DEPARTMENT_TYPE type)
    {
        string department_name_id = string.Empty;

        // The enum is cast to int to match the department_numcode keys, so a type works only if
        // its numeric value equals a code in the CSV. An unknown type gives an empty string.
        if (dicDepartmentTable.ContainsKey((int)type))
        {
            department_name_id = dicDepartmentTable[(int)type].department_name_id;
        }

        return department_name_id;
    }
}
