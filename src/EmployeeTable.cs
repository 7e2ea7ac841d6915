/*
 * Reads employee rows from a CSV resource into a dictionary keyed by employee code and offers
 * queries over them. The constructor loads at once, and Parse turns each column dictionary into an
 * EmployeeData. Single-field getters look up a code and fall back to a fixed default when it is
 * missing. List queries walk every record and append matching codes to a list the caller passes
 * in.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EmployeeTable : CsvParser
{
    private string fileName = string.Empty;

    private Dictionary<int, EmployeeData> dicEmployeeTable = new Dictionary<int, EmployeeData>();

    public EmployeeTable(string filePath)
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

        EmployeeData tempData = new EmployeeData();

        tempData.employee_numcode = Convert.ToInt32(list["employee_numcode"]);
        tempData.employee_position = (EMPLOYEE_POSITION)Convert.ToInt32(list["employee_position"]);
        // The CSV column is named employee_type but fills employee_duty, which GetEmployeeType and
        // GetApplyEmployeeCode read.
        tempData.employee_duty = (EMPLOYEE_TYPE)Convert.ToInt32(list["employee_type"]);
        tempData.employee_department = (DEPARTMENT_TYPE)Convert.ToInt32(list["employee_department"]);
        tempData.employee_str_firstname = MonoSingleton<Str>.instance.Get(Convert.ToString(list["employee_str_firstname"]));
        tempData.employee_str_lastname = MonoSingleton<Str>.instance.Get(Convert.ToString(list["employee_str_lastname"]));
        tempData.employee_str_duty = MonoSingleton<Str>.instance.Get(Convert.ToString(list["employee_str_duty"]));
        tempData.employee_image_file = Convert.ToInt32(list["employee_image_file"]);
        tempData.employee_gender = Convert.ToInt32(list["employee_gender"]);
        tempData.employee_fire_enable = Convert.ToInt32(list["employee_fire_enable"]);
        // Stored as raw text, unlike the name fields, which go through Str's Get.
        tempData.employee_ability_type = list["employee_ability_type"];
        tempData.employee_value = Convert.ToSingle(list["employee_value"]);
        tempData.employee_price_cash = Convert.ToDouble(list["employee_price_cash"]);
        tempData.employee_price_gold = Convert.ToInt32(list["employee_price_gold"]);
        tempData.employee_apply_chance = Convert.ToInt32(list["employee_apply_chance"]);
        tempData.employee_apply_time = Convert.ToInt32(list["employee_apply_time"]);
        tempData.employee_autogain_time = Convert.ToSingle(list["employee_autogain_time"]);
        tempData.employee_lock_def = Convert.ToInt32(list["employee_lock_def"]);
        tempData.employee_lock_general = Convert.ToInt32(list["employee_lock_general"]);
        tempData.employee_lock_dept = (DEPARTMENT_TYPE)Convert.ToInt32(list["employee_lock_dept"]);
        tempData.employee_unlock_dept_code = (DEPARTMENT_TYPE)Convert.ToInt32(list["employee_unlock_dept_code"]);
        tempData.employee_lock_store_level = Convert.ToInt32(list["employee_lock_store_level"]);
        tempData.employee_unlock_store_level = Convert.ToInt32(list["employee_unlock_store_level"]);

        // A repeated employee_numcode makes Add throw ArgumentException. A missing column or
        // non-numeric cell throws earlier, before anything is added.
        dicEmployeeTable.Add(tempData.employee_numcode, tempData);
    }

    public bool GetData(int key, out EmployeeData info)
    {
        if (!dicEmployeeTable.TryGetValue(key, out info))
        {
            Debug.LogError("Data Error=  " + key);
            return false;
        }
        return true;
    }

    // 전체 데이터
    public Dictionary<int, EmployeeData> GetAllEmplyeeData()
    {
        // Returns the live dictionary, not a copy.
        return dicEmployeeTable == null ? null : dicEmployeeTable;
    }

    /// <summary>
    /// Applies the same filter as the customer query: a code is appended when its unlock level is
    /// at or below storeLevel and both lock flags are 0. The list is not cleared first, so reusing
    /// it keeps codes from earlier calls.
    /// </summary>
    public List<int> GetAllEmployeeCode(int storeLevel, ref List<int> tempAllCode)
    {
        var enumerator = dicEmployeeTable.GetEnumerator();
        while (enumerator.MoveNext())
        {
            if (enumerator.Current.Value.employee_unlock_store_level <= storeLevel)
            {
                if (enumerator.Current.Value.employee_lock_def == 0)
                {
                    if (enumerator.Current.Value.employee_lock_general == 0)
                    {
                        tempAllCode.Add(enumerator.Current.Key);
                    }
                }
            }
        }

        return tempAllCode;
    }

    /// <summary>
    /// Appends every code whose duty equals type, with no level or lock check. For example, two
    /// SALES_MANAGER rows add both of their codes.
    /// </summary>
    public List<int> GetApplyEmployeeCode(EMPLOYEE_TYPE type, ref List<int> tempAllCode)
    {
        var enumerator = dicEmployeeTable.GetEnumerator();
        while (enumerator.MoveNext())
        {
            if (enumerator.Current.Value.employee_duty == type)
            {
                tempAllCode.Add(enumerator.Current.Key);
            }
        }

        return tempAllCode;
    }

    public EMPLOYEE_POSITION GetPosition(int key)
    {
        if (dicEmployeeTable.ContainsKey(key))
            return dicEmployeeTable[key].employee_position;

        // HQ doubles as the not-found result, so an unknown code looks like an HQ employee.
        return EMPLOYEE_POSITION.HQ;
    }

    public EMPLOYEE_TYPE GetEmployeeType(int key)
    {
        if (dicEmployeeTable.ContainsKey(key))
            return dicEmployeeTable[key].employee_duty;

        // An unknown code reports SALES_STAFF, which looks the same as a real sales staff row.
        return EMPLOYEE_TYPE.SALES_STAFF;
    }

    // 현 employeeData employee_department
    public DEPARTMENT_TYPE GetDepartMentType(int key)
    {
        if (dicEmployeeTable.ContainsKey(key))
            return dicEmployeeTable[key].employee_department;

        return DEPARTMENT_TYPE.DP_NONE;
    }

    // 상시 오픈시 필요한 기본 Department
    public DEPARTMENT_TYPE GetNeedDepartMentType(int key)
    {
        if (dicEmployeeTable.ContainsKey(key))
            return dicEmployeeTable[key].employee_unlock_dept_code;

        return DEPARTMENT_TYPE.DP_NONE;
    }

    // 신규 Department가 필요할 때,
    public string GetStrDuty(DEPARTMENT_TYPE unlockdeptcode)
    {
        // Scans every row and keeps overwriting, so when several rows share the unlock code the
        // last one enumerated wins. If nothing matches, the result is the empty string.
        string str = string.Empty;

        var enumerator = dicEmployeeTable.GetEnumerator();
        while (enumerator.MoveNext())
        {
            if (enumerator.Current.Value.employee_unlock_dept_code == unlockdeptcode)
            {
                str = enumerator.Current.Value.employee_str_duty;
            }
        }

        return str;
    }

    public float GetEmployeeValue(int key)
    {
        if (dicEmployeeTable.ContainsKey(key))
            return dicEmployeeTable[key].employee_value;

        // A missing code gives 0, as it does in GetEmployeeAutoGainTime and GetApplyChange below.
        return 0;
    }

    public float GetEmployeeAutoGainTime(int key)
    {
        if (dicEmployeeTable.ContainsKey(key))
            return dicEmployeeTable[key].employee_autogain_time;

        return 0;
    }

    public int GetApplyChange(int employee_numcode)
    {
        if (dicEmployeeTable.ContainsKey(employee_numcode))
            return dicEmployeeTable[employee_numcode].employee_apply_chance;

        return 0;
    }
}
