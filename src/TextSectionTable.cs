/*
 * Builds the localized text dictionary. Parse takes one row, copies the eleven language columns
 * into a TextData, unescapes each one with ReplaceElements, and files the result under the row's
 * id. Loading runs in the constructor. GetTextData exposes the live dictionary, and Clear empties
 * it.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class TextSectionTable : CsvParser
{
	private string fileName = string.Empty;
	private Dictionary<string, TextData> dicTextSectionTable = new Dictionary<string, TextData>();
	public TextSectionTable(string filePath)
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

		TextData data = new TextData();

		data.eng = list["en"];
		data.kor = list["ko"];
		data.ja = list["ja"];
		data.tw = list["tw"];
		data.zh = list["zh"];
        data.fr = list["fr"];
        data.de = list["de"];
        data.ru = list["ru"];
        data.pt = list["pt"];
        data.es = list["es"];
        data.it = list["it"];

        ReplaceElements(ref data.eng);
        ReplaceElements(ref data.kor);
        ReplaceElements(ref data.ja);
        ReplaceElements(ref data.tw);
        ReplaceElements(ref data.zh);
        ReplaceElements(ref data.fr);
        ReplaceElements(ref data.de);
        ReplaceElements(ref data.ru);
        ReplaceElements(ref data.pt);
        ReplaceElements(ref data.es);
        ReplaceElements(ref data.it);

        // The escapes are processed before this check. On a repeated id the first row is kept, the
        // error is logged and the later row is dropped.
        if(this.dicTextSectionTable.ContainsKey(list["id"]))
        {
            Debug.LogError("dicTextSectionTable ContainsKey=  " + list["id"]);
            return;
        }

		this.dicTextSectionTable.Add(list["id"], data);
	}

	public Dictionary<string, TextData> GetTextData()
	{
		return this.dicTextSectionTable;
	}

    /// <summary>
    /// Turns the two characters backslash and n into a real newline, and backslash and t into a
    /// comma rather than a tab, so "A\tB" becomes "A,B". A null string would throw on Contains.
    /// </summary>
    private void ReplaceElements(ref string temp)
    {
        if(temp.Contains(@"\n"))
            temp = temp.Replace(@"\n", "\n");
        if(temp.Contains(@"\t"))
            temp = temp.Replace(@"\t", ",");
    }

    public void Clear()
    {
        this.dicTextSectionTable.Clear();
    }
}
