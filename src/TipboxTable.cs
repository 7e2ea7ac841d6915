/*
 * Reads tip box layout rows into a dictionary keyed by the index column during construction; Load
 * strips ".csv" and calls LoadFile. Each row carries one image name and four description slots,
 * and each slot has a text id, a position, a size and an alignment. GetData returns the whole
 * record for an index, or logs an error and returns false.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class TipboxTable : CsvParser
{
	private string fileName = string.Empty;
	private Dictionary<int, TipboxData> dicTable = new Dictionary<int, TipboxData>();

	public TipboxTable(string filePath)
	{
		fileName = filePath;
		Load ();
	}

	public override void Load()
	{
		fileName = fileName.Replace(".csv", string.Empty);
		LoadFile(fileName.Trim(), 0);
	}

	public override void Parse(Dictionary<string, string> list)
	{
		if(list == null || list.Count <= 0) return;
		
		TipboxData data = new TipboxData();

        data.index = Convert.ToInt32(list["index"]);
        data.tipbox_img = list["tipbox_img"];
        // The four description ids are kept as raw text and are not looked up through Str here.
        data.tipbox_desc_1_id = list["tipbox_desc_1_id"];
        data.tipbox_desc_2_id = list["tipbox_desc_2_id"];
        data.tipbox_desc_3_id = list["tipbox_desc_3_id"];
        data.tipbox_desc_4_id = list["tipbox_desc_4_id"];
        // Each of the four slots reads the same five columns, with the slot number in the name:
        // positionX, positionY, sizeX, sizeY and aligment. The aligment spelling must match the
        // CSV header, or the lookup throws KeyNotFoundException.
        data.tipbox_desc_1_positionX = Convert.ToInt32(list["tipbox_desc_1_positionX"]);
        data.tipbox_desc_1_positionY = Convert.ToInt32(list["tipbox_desc_1_positionY"]);
        data.tipbox_desc_1_sizeX = Convert.ToInt32(list["tipbox_desc_1_sizeX"]);
        data.tipbox_desc_1_sizeY = Convert.ToInt32(list["tipbox_desc_1_sizeY"]);
        data.tipbox_desc_1_aligment = Convert.ToInt32(list["tipbox_desc_1_aligment"]);
        data.tipbox_desc_2_positionX = Convert.ToInt32(list["tipbox_desc_2_positionX"]);
        data.tipbox_desc_2_positionY = Convert.ToInt32(list["tipbox_desc_2_positionY"]);
        data.tipbox_desc_2_sizeX = Convert.ToInt32(list["tipbox_desc_2_sizeX"]);
        data.tipbox_desc_2_sizeY = Convert.ToInt32(list["tipbox_desc_2_sizeY"]);
        data.tipbox_desc_2_aligment = Convert.ToInt32(list["tipbox_desc_2_aligment"]);
        data.tipbox_desc_3_positionX = Convert.ToInt32(list["tipbox_desc_3_positionX"]);
        data.tipbox_desc_3_positionY = Convert.ToInt32(list["tipbox_desc_3_positionY"]);
        data.tipbox_desc_3_sizeX = Convert.ToInt32(list["tipbox_desc_3_sizeX"]);
        data.tipbox_desc_3_sizeY = Convert.ToInt32(list["tipbox_desc_3_sizeY"]);
        data.tipbox_desc_3_aligment = Convert.ToInt32(list["tipbox_desc_3_aligment"]);
        data.tipbox_desc_4_positionX = Convert.ToInt32(list["tipbox_desc_4_positionX"]);
        data.tipbox_desc_4_positionY = Convert.ToInt32(list["tipbox_desc_4_positionY"]);
        data.tipbox_desc_4_sizeX = Convert.ToInt32(list["tipbox_desc_4_sizeX"]);
        data.tipbox_desc_4_sizeY = Convert.ToInt32(list["tipbox_desc_4_sizeY"]);
        data.tipbox_desc_4_aligment = Convert.ToInt32(list["tipbox_desc_4_aligment"]);

		// A repeated index makes Add throw ArgumentException.
		this.dicTable.Add(data.index, data);
	}

    /// <summary>
    /// On a miss, info holds the default value, an error with the key is logged and false is
    /// returned.
    /// </summary>
    public bool GetData(int key, out TipboxData info)
    {
        if(false == this.dicTable.TryGetValue(key, out info))
        {
            Debug.LogError("Data Error=  " + key);
            return false;
        }
        return true;
    }
}
