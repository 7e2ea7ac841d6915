using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Shared helpers: Unix time, time and number strings, prefab creation, the click effect,
/// section numcode parsing and the list of singleton objects that ResetRelease destroys.
/// </summary>
public static class Util
{
	private static readonly DateTime UNIX_EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
	private static List<GameObject> m_DontDestroyObjects = new List<GameObject>();

	public static TimeSpan GetNowTimeSpan()
	{
		return DateTime.UtcNow - UNIX_EPOCH;
	}

	public static int GetNowUnixTimeInt()
	{
		return (int)GetNowTimeSpan().TotalSeconds;
	}

	public static double GetNowUnixTimeDouble()
	{
		return GetNowTimeSpan().TotalSeconds;
	}

	// Seconds since start (a Unix time).
	public static float GetProcessTime(double start)
	{
		return (float)(GetNowUnixTimeDouble() - start);
	}

	// Seconds left of a total that began at start (a Unix time); 0 or less once it has passed.
	public static int GetRemainTime(int total, int start)
	{
		return start + total - GetNowUnixTimeInt();
	}

	// Whole minutes left, rounded up: 61 s gives 2, 0 s or less gives 0.
	public static int GetInstantTime(int remainSeconds)
	{
		return remainSeconds <= 0 ? 0 : (remainSeconds + 59) / 60;
	}

	// "HH:MM:SS"; hours go past 24 (e.g. "26:03:09"), and 0 or less gives "00:00:00".
	public static string GetTimeStringHHMMSS(int seconds)
	{
		if (seconds < 0) seconds = 0;
		return string.Format("{0:00}:{1:00}:{2:00}", seconds / 3600, seconds / 60 % 60, seconds % 60);
	}

	// Whole hours, e.g. 86400 gives "24h".
	public static string GetTimeStringHHH(int seconds)
	{
		return string.Format("{0}h", Math.Max(seconds, 0) / 3600);
	}

	// Whole seconds rounded up, e.g. "60s"; an infinite or undefined time (zero PPM) gives "-".
	public static string GetTimeStringSS(float seconds)
	{
		if (float.IsInfinity(seconds) || float.IsNaN(seconds)) return "-";
		return string.Format("{0}s", NumToCommaStr(Math.Ceiling((double)Math.Max(seconds, 0f))));
	}

	public static string NumToCommaStr(int num)
	{
		return num.ToString("#,##0", CultureInfo.InvariantCulture);
	}

	public static string NumToCommaStr(long num)
	{
		return num.ToString("#,##0", CultureInfo.InvariantCulture);
	}

	public static string NumToCommaStr(double num)
	{
		return num.ToString("#,##0", CultureInfo.InvariantCulture);
	}

	public static string MakeString(params string[] strs)
	{
		return string.Concat(strs);
	}

	// Loads the prefab at path (under Resources), instantiates it under parent and places it.
	public static Transform CreateObject(string path, Transform parent, Vector3 localPos = default(Vector3), float scale = 1f)
	{
		GameObject obj = UnityEngine.Object.Instantiate(Resources.Load(path) as GameObject);
		Transform tf = obj.transform;
		tf.parent = parent;
		tf.localPosition = localPos;
		tf.localScale = Vector3.one * scale;
		return tf;
	}

	// Press effect: the widget jumps to 90% of its scale and grows back over time.
	// The back key calls its handlers with null, which is ignored.
	public static void DirOnClickUI(GameObject obj, float time = 0.3f)
	{
		if (obj == null) return;
		// A tap during a running effect keeps its target scale, so rapid taps do not shrink the widget.
		TweenScale[] running = obj.GetComponents<TweenScale>();
		Vector3 scale = running.Length > 0 && running[0].enabled ? running[0].to : obj.transform.localScale;
		TweenScale tween = TweenScale.Begin(obj, time, scale);
		tween.from = scale * 0.9f;
		tween.ResetToBeginning();
		tween.PlayForward();
	}

	// True with the given chance in percent (0 never, 100 always).
	public static bool GetRandomResult(int percent)
	{
		return UnityEngine.Random.Range(0, 100) < percent;
	}

	// A numcode is type * 1000 + serial, e.g. 11001 is the first GROCERY section.
	public static SECTION_TYPE ParseSectionType(int section_numcode)
	{
		return (SECTION_TYPE)(section_numcode / 1000);
	}

	public static void AddDontDestroyObjects(GameObject obj)
	{
		m_DontDestroyObjects.Add(obj);
	}

	public static void ReleaseDontDestroyOnLoad()
	{
		for (int i = 0; i < m_DontDestroyObjects.Count; i++)
		{
			if (m_DontDestroyObjects[i] != null) UnityEngine.Object.Destroy(m_DontDestroyObjects[i]);
		}
		m_DontDestroyObjects.Clear();
	}
}
