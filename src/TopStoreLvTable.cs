/*
 * Loads per-level layout rows keyed by Level during construction, through Load and LoadFile with
 * ".csv" removed. Parse reads a store sprite position and name, plus seven object slots with
 * positions and names. GetTopStoreData returns one level's row, and GetMaxTopStoreLevel counts the
 * rows.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class TopStoreLvTable : CsvParser
{
	private string fileName = string.Empty;
	private Dictionary<int, TopStoreLvData> dicTopStoreTable = new Dictionary<int, TopStoreLvData>();
	
	public TopStoreLvTable(string filePath)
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

		TopStoreLvData data = new TopStoreLvData();

        data.Level = Convert.ToInt32(list["Level"]);
        data.SpriteStoreX = Convert.ToInt32(list["SpriteStoreX"]);
        data.SpriteStoreY = Convert.ToInt32(list["SpriteStoreY"]);
        data.SpriteStoreName = list["SpriteStoreName"];

        data.Object_XPos = new int[7];
        data.Object_YPos = new int[7];
        data.Object_Name = new string[7];

        // Column names use two-digit padding: i of 0 reads Object01_X, Object01_Y and Object01,
        // and i of 6 reads the Object07 columns. All 21 columns must exist, and the arrays are
        // fixed at seven slots.
        for(int i=0; i<7; i++)
        {
            data.Object_XPos[i] = Convert.ToInt32(list["Object" + (i+1).ToString("00")+"_X"]);
            data.Object_YPos[i] = Convert.ToInt32(list["Object" + (i+1).ToString("00")+"_Y"]);
            data.Object_Name[i] = list["Object" + (i+1).ToString("00")];
        }

        // A repeated Level makes Add throw ArgumentException.
        this.dicTopStoreTable.Add(data.Level, data);
    }

    public bool GetTopStoreData(int key, out TopStoreLvData info)
    {
        if(false == this.dicTopStoreTable.TryGetValue(key, out info))
        {
            Debug.LogError("Data Error=  " + key);
            return false;
        }
        return true;
    }

    public int GetMaxTopStoreLevel()
    {
        // Counts rows rather than finding the highest Level. Levels 1 to 5 give 5, and the count
        // equals the top level only when levels run from 1 without gaps.
        return this.dicTopStoreTable.Count;
    }
}
