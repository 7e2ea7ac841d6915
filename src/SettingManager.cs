/*
 * Holds BGM and sound flags and writes them to the PlayerPrefs keys "BGM" and "Sound" as 1 or 0.
 */
using UnityEngine;

public class SettingManager{
	bool m_onBGM;
	bool m_onSound;

	public SettingManager()
	{
	}

	// 초기화
	public void Init()
	{
		Debug.Log("SettingManager Init");
	}

	public bool GetOnBGM()
	{
		return m_onBGM;
	}

	public bool GetOnSound()
	{
		return m_onSound;
	}

	public void SaveOption()
	{
		PlayerPrefs.SetInt("BGM",m_onBGM?1:0);
		PlayerPrefs.SetInt("Sound",m_onSound?1:0);
	}
}
