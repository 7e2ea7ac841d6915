/*
 * Reads shop rows into a dictionary keyed by the no column during construction, and GetShopData
 * returns the row for a given no.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class ShopTable : CsvParser
{
	private string fileName = string.Empty;
	private Dictionary<int, ShopData> dicTable = new Dictionary<int, ShopData>();
	public ShopTable(string filePath)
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

		ShopData data = new ShopData();

		data.no = Convert.ToInt32(list["no"]);
		data.id = Convert.ToInt32(list["id"]);
		data.shop_quantity = Convert.ToInt32(list["shop_quantity"]);
		
		// A repeated no makes Add throw ArgumentException.
		this.dicTable.Add(data.no, data);
	}

	public ShopData GetShopData(int no)
	{
		if(this.dicTable.ContainsKey(no)) return this.dicTable[no];
		// An unknown no gives a fresh default ShopData, and no error is logged.
		return new ShopData();
	}
}
