/*
 * Builds a lookup of marketing records keyed by marketing_code from a CSV file and answers queries
 * against it. The constructor stores the path and calls Load at once, which strips ".csv" and
 * passes the trimmed name to LoadFile. Parse turns one column-keyed row into a MarketingData and
 * resolves the name and description ids through Str.instance. The getters then read that shared
 * dictionary and fall back to fixed values for unknown codes.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class MarketingTable : CsvParser
{
	private string fileName = string.Empty;
	private Dictionary<int, MarketingData> dicTable = new Dictionary<int, MarketingData>();
	public MarketingTable(string filePath)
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

		MarketingData data = new MarketingData();

		// A missing column throws KeyNotFoundException, and text that is not numeric throws
		// FormatException.
		data.marketing_code = Convert.ToInt32(list["marketing_code"]);
		data.marketing_name_id = Str.instance.Get(Convert.ToString(list["marketing_name_id"]));
		data.marketing_des_id = Str.instance.Get(Convert.ToString(list["marketing_des_id"]));
		data.marketing_type = (MARKETING_TYPE)Convert.ToInt32(list["marketing_type"]);
		data.marketing_icon = list["marketing_icon"];
		data.marketing_scticon = list["marketing_scticon"];
		data.marketing_btnimg = list["marketing_btnimg"];
		data.marketing_second = Convert.ToInt32(list["marketing_second"]);
		data.marketing_value = Convert.ToInt32(list["marketing_value"]);
		data.marketing_purchase = Convert.ToInt32(list["marketing_purchase"]);

		// Each marketing_code may appear once; a repeated code makes Add throw ArgumentException.
		this.dicTable.Add(data.marketing_code, data);
	}
	
	public bool GetData(int key, out MarketingData info)
	{
		if(false == this.dicTable.TryGetValue(key, out info))
		{
			Debug.LogError("Data Error=  " + key);
			return false;
		}
		return true;
	}

	/// <summary>
	/// Appends only keys not yet in allKey, so existing entries are kept and duplicates are
	/// skipped. allKey must be non-null.
	/// </summary>
	public void GetAllMarketingKey(ref List<int> allKey)
	{
		Dictionary<int, MarketingData>.Enumerator data = dicTable.GetEnumerator();
		while(data.MoveNext())
		{
			if(allKey.Contains(data.Current.Key) == false) allKey.Add(data.Current.Key);
		}
	}

	public double GetMarketValue(int index)
	{
		// The stored value is in hundredths, so 150 gives 1.5. An unknown code gives 1, the same
		// as a stored 100.
		if(this.dicTable.ContainsKey(index)) return this.dicTable[index].marketing_value * 0.01;
		return 1;
	}

	public MARKETING_TYPE GetMarketType(int index)
	{
		if(this.dicTable.ContainsKey(index)) return this.dicTable[index].marketing_type;
		return MARKETING_TYPE.TYPE_NONE;
	}

	public string GetMarketingIcon(int index)
	{
		// Returns the scticon column, not marketing_icon. An unknown code gives a single space
		// rather than null or empty.
		return this.dicTable.ContainsKey(index)? this.dicTable[index].marketing_scticon : " ";
	}
}
