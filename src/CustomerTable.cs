/*
 * Holds customer records read from a CSV resource, keyed by customer code, and answers lookups on
 * them. The constructor stores the path and loads it at once. Parse turns one column-name
 * dictionary into a CustomerData and adds it. Callers then ask for a single record, the whole
 * dictionary, the codes open at a store level, or the department a customer needs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CustomerTable : CsvParser
{
    private string fileName = string.Empty;

    /// <summary>
    /// Created by the field initializer, which runs before the constructor body, so the dictionary
    /// already exists when Load runs.
    /// </summary>
    private Dictionary<int, CustomerData> dicCustomerTable = new Dictionary<int, CustomerData>();

    public CustomerTable(string filePath)
    {
        fileName = filePath;
        Load();
    }

    public override void Load()
    {
        // Removes ".csv" wherever it appears, so "[Csv]/t_data_customer" and
        // "[Csv]/t_data_customer.csv" load the same resource.
        fileName = fileName.Replace(".csv", string.Empty);
        LoadFile(fileName.Trim());
    }

    public override void Parse(Dictionary<string, string> list)
    {
        // A null or empty row adds nothing. Otherwise a missing column throws
        // KeyNotFoundException, a non-numeric cell throws FormatException, and a repeated
        // customer_numcode makes Add throw ArgumentException.
        if (list == null || list.Count <= 0)
            return;

        CustomerData tempData = new CustomerData();

        tempData.customer_numcode = Convert.ToInt32(list["customer_numcode"]);
        tempData.customer_prefab = MonoSingleton<Str>.instance.Get(Convert.ToString(list["customer_prefab"]));
        tempData.customer_lock_def = Convert.ToInt32(list["customer_lock_def"]);
        tempData.customer_lock_general = Convert.ToInt32(list["customer_lock_general"]);
        tempData.customer_lock_dept = (DEPARTMENT_TYPE)Convert.ToInt32(list["customer_lock_dept"]);
        tempData.customer_unlock_dept_code = (DEPARTMENT_TYPE)Convert.ToInt32(list["customer_unlock_dept_code"]);
        tempData.customer_lock_store_level = Convert.ToInt32(list["customer_lock_store_level"]);
        tempData.customer_unlock_store_level = Convert.ToInt32(list["customer_unlock_store_level"]);

        dicCustomerTable.Add(tempData.customer_numcode, tempData);
    }

    public bool GetData(int key, out CustomerData info)
    {
        if (!dicCustomerTable.TryGetValue(key, out info))
        {
            Debug.LogError("Data Error=  " + key);
            return false;
        }
        return true;
    }

    // 전체 데이터
    public Dictionary<int, CustomerData> GetAllCustomerData()
    {
        // Hands back the live dictionary itself, so edits made by a caller change this table.
        return dicCustomerTable == null ? null : dicCustomerTable;
    }

    /// <summary>
    /// Appends to the caller's list without clearing it. A code is added when its unlock level is
    /// at or below storeLevel and both lock flags are 0. With storeLevel 3, a row with unlock level
    /// 2 and locks 0 and 0 is added, while a row with unlock level 4 is not.
    /// </summary>
    public List<int> GetAllCustomerCode(int storeLevel, ref List<int> tempAllCode)
    {
        var enumerator = dicCustomerTable.GetEnumerator();
        
        while (enumerator.MoveNext())
        {
            if (enumerator.Current.Value.customer_unlock_store_level <= storeLevel)
            {
                if (enumerator.Current.Value.customer_lock_def == 0)
                {
                    if (enumerator.Current.Value.customer_lock_general == 0)
                    {
                        tempAllCode.Add(enumerator.Current.Key);
                    }
                }
            }
        }

        return tempAllCode;
    }

    public DEPARTMENT_TYPE GetNeedDepartMentType(int key)
    {
        if (dicCustomerTable.ContainsKey(key))
            return dicCustomerTable[key].customer_unlock_dept_code;

        // DP_NONE is returned for an unknown key. It is also returned for a row whose unlock code
        // is DP_NONE, so the two cases look the same.
        return DEPARTMENT_TYPE.DP_NONE;
    }
}
