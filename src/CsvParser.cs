/*
 * Base class for table loaders. LoadFile reads a CSV TextAsset from Resources, splits it into
 * lines and comma-separated fields, and hands each line to ParseData. ParseData keeps the header
 * line, then maps each later row to a dictionary keyed by header name and passes it to the virtual
 * Parse, which subclasses override.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class CsvParser
{
	string[] headerLineString;
	int		 headerNumber;

	virtual public void Load(){
		/* This Function Create Template */
	}

	virtual public void Parse( Dictionary<string, string> list ){
		/* And Load Parse Code Add and Modify */
	}

	public void LoadFile(string filePath)
	{
		var dataSource = Resources.Load(filePath, typeof(TextAsset)) as TextAsset;

		Debug.Log( "Log: filePath= "+ filePath );
		
		if (null == dataSource)
		{
			Debug.LogError(filePath +"   filePath NULL");
			return;
		}
		
		var lines = dataSource.text.Split('\n');

		for (var i = 0; i < lines.Length; i++)
		{
			// CSV우선 구분해서 나눈다.
			var row = lines[i].Split(',');

			if (0 == row.Length) continue;

			if(!ParseData( row , i ))
			{
				Debug.Log("ParseData Error");
			}
			
		}
	}

	/// <summary>
	/// Rows before startLine are skipped, and row startLine becomes the header row.
	/// </summary>
	public void LoadFile(string filePath , int startLine )
	{
		headerLineString = null;
		headerNumber = startLine;

		var dataSource = Resources.Load(filePath, typeof(TextAsset)) as TextAsset;

		Debug.Log( "Log: filePath= "+ filePath );

		if (null == dataSource)
		{
			Debug.LogError(filePath +"   filePath NULL");
			return;
		}

		var lines = dataSource.text.Split('\n');

		for (var i = startLine; i < lines.Length; i++)
		{
			// CSV우선 구분해서 나눈다.
			var row = lines[i].Split(',');
			
			if (0 == row.Length) continue;
			
			if(!ParseData( row , i ))
			{
				Debug.Log("ParseData Error");
			}
			
		}
	}


	public bool ParseData( string[] inputData , int lineCount )
	{
		// 줄바꿈 개행문자 제거
		for(int i = 0 ; i < inputData.Length ; ++ i ){
			// Strips the carriage return left by CRLF line endings, so "name\r" becomes "name".
			inputData[i] = inputData[i].Replace("\r", string.Empty );
		}

		if( lineCount <= headerNumber ){
			headerLineString = inputData;
			return true;
		}

		// Rows whose field count differs from the header's are skipped without calling Parse, for
		// example a trailing blank line that gives a single empty field.
		if( inputData.Length != headerLineString.Length ){
			return true;
		}

		Dictionary<string, string> tempDic = new Dictionary<string, string>();

		for (int index = 0; index < headerLineString.Length; ++index)
		{
			if( tempDic.ContainsKey( headerLineString[index] ) 
			   || headerLineString[index].Equals( string.Empty ) ){
				Debug.LogError( "ParseData=  " + headerLineString[index] );
			}

			// A duplicate header name, or a second empty one, is logged above and then makes Add
			// throw.
			tempDic.Add( headerLineString[index] , inputData[index] );
		}

		Parse( tempDic );

		return true;
	}
}
