/*
 * Reads duty rows from a CSV resource into a dictionary keyed by EMPLOYEE_TYPE, so there is one
 * duty record per employee type. It answers lookups for a type's description id and apply chance.
 * Loading happens in the constructor.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DutyTable : CsvParser
{
    private string fileName = string.Empty;

    private Dictionary<EMPLOYEE_TYPE, DutyData> dicDutyTable = new Dictionary<EMPLOYEE_TYPE, DutyData>();

    public DutyTable(string filePath)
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

        DutyData tempData = new DutyData();

        // The numeric code is cast straight to EMPLOYEE_TYPE. A second row with the same code
        // makes Add throw ArgumentException.
        tempData.duty_numcode = (EMPLOYEE_TYPE)Convert.ToInt32(list["duty_numcode"]);
        tempData.duty_name_id = MonoSingleton<Str>.instance.Get(Convert.ToString(list["duty_name_id"]));
        // Kept as the raw CSV text, unlike duty_name_id, which passes through Str's Get.
        tempData.duty_des_id = list["duty_des_id"];
        tempData.duty_position = Convert.ToInt32(list["duty_position"]);
        tempData.duty_apply_chance = Convert.ToInt32(list["duty_apply_chance"]);

        dicDutyTable.Add(tempData.duty_numcode, tempData);
    }

    public bool GetData(EMPLOYEE_TYPE key, out DutyData info)
    {
        if (!dicDutyTable.TryGetValue(key, out info))
        {
            Debug.LogError("Data Error=  " + key);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Returns an empty string for a type with no row.
    /// </summary>
    public string GetDescID(EMPLOYEE_TYPE type)
    {
        if (dicDutyTable.ContainsKey(type))
            return dicDutyTable[type].duty_des_id;

        return string.Empty;
    }

    /// <summary>
    /// Returns 0 for a type with no row, so a missing duty reads as no chance.
    /// </summary>
    public int GetApplyChange(EMPLOYEE_TYPE type)
    {
        if (dicDutyTable.ContainsKey(type))
            return dicDutyTable[type].duty_apply_chance;

        return 0;
    }
}
