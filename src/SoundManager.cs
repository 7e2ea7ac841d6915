/*
 * Owns one AudioSource per clip, found as named children of this persistent object, and switches
 * music and effects on or off from flags stored through PrefManager. Index 0 of the list is the
 * background music and every later entry is an effect, so the BGM and effect toggles address
 * separate ranges. Awake builds the list and applies the saved effect flag, and InitSoundManager
 * applies the saved music flag. StartAds and EndAds silence everything, then restore the stored
 * state.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManager : MonoSingleton<SoundManager> {

	Transform myTF;
	/// <summary>
	/// Filled once by InitData in a fixed order; Play and OnOffBGM index it by the integer value of
	/// CLIP_NAME, so that enum must follow the same order.
	/// </summary>
	List<AudioSource> m_ListSound;
	private bool b_BGM = true;			// bgm
	private bool b_SE = true;			// se

	void Awake() {
		DontDestroyOnLoad(gameObject);
		myTF = this.transform;
		InitData();

		// Reapplying with isSave true writes the just-loaded effect flag straight back to
		// PrefManager.
		LoadOnoff ();
		OnOffSE (b_SE, true);
	}

	public void InitSoundManager() {
		LoadOnoff ();
		OnOffBGM (b_BGM, true);
	}

	void InitData() {
		// The null check makes repeated calls keep the first list.
		if (m_ListSound == null)
		{
			m_ListSound = new List<AudioSource>();
			//0
			m_ListSound.Add(myTF.Find("BGM").gameObject.GetComponent<AudioSource>());
			//1
			m_ListSound.Add(myTF.Find("SE_ADD").gameObject.GetComponent<AudioSource>());
			//2
			m_ListSound.Add(myTF.Find("SE_BUBBLE").gameObject.GetComponent<AudioSource>());
			//3
			m_ListSound.Add(myTF.Find("SE_CASH_0").gameObject.GetComponent<AudioSource>());
			//4
			m_ListSound.Add(myTF.Find("SE_CASH_1").gameObject.GetComponent<AudioSource>());
			//5
			m_ListSound.Add(myTF.Find("SE_CASH_2").gameObject.GetComponent<AudioSource>());
			//6
			m_ListSound.Add(myTF.Find("SE_CASH_3").gameObject.GetComponent<AudioSource>());
			//7
			m_ListSound.Add(myTF.Find("SE_CASH_4").gameObject.GetComponent<AudioSource>());
			//8
			m_ListSound.Add(myTF.Find("SE_CASH_5").gameObject.GetComponent<AudioSource>());
			//9
			m_ListSound.Add(myTF.Find("SE_COIN_0").gameObject.GetComponent<AudioSource>());
			//10
			m_ListSound.Add(myTF.Find("SE_COIN_1").gameObject.GetComponent<AudioSource>());
			//11
			m_ListSound.Add(myTF.Find("SE_COIN_2").gameObject.GetComponent<AudioSource>());
			//12
			m_ListSound.Add(myTF.Find("SE_COIN_3").gameObject.GetComponent<AudioSource>());
			//13
			m_ListSound.Add(myTF.Find("SE_COIN_4").gameObject.GetComponent<AudioSource>());
			//14
			m_ListSound.Add(myTF.Find("SE_COIN_5").gameObject.GetComponent<AudioSource>());
			//15
			m_ListSound.Add(myTF.Find("SE_CUSTOMER").gameObject.GetComponent<AudioSource>());
			//16
			m_ListSound.Add(myTF.Find("SE_GOLD").gameObject.GetComponent<AudioSource>());
			//17
			m_ListSound.Add(myTF.Find("SE_INSTALL_COMPLETE").gameObject.GetComponent<AudioSource>());
			//18
			m_ListSound.Add(myTF.Find("SE_LEVELUP").gameObject.GetComponent<AudioSource>());
			//19
			m_ListSound.Add(myTF.Find("SE_MARKETING").gameObject.GetComponent<AudioSource>());
			//20
			m_ListSound.Add(myTF.Find("SE_POPUP").gameObject.GetComponent<AudioSource>());
			//21
			m_ListSound.Add(myTF.Find("SE_SECTION_UPGRADE").gameObject.GetComponent<AudioSource>());
			//22
			m_ListSound.Add(myTF.Find("SE_STAR").gameObject.GetComponent<AudioSource>());
			//23
			m_ListSound.Add(myTF.Find("SE_TAP").gameObject.GetComponent<AudioSource>());
			//24
			m_ListSound.Add(myTF.Find("SE_TOUCH").gameObject.GetComponent<AudioSource>());
			//25
			m_ListSound.Add(myTF.Find("SE_VIP").gameObject.GetComponent<AudioSource>());

		}
	}

	/// <summary>
	/// 사운드 세팅 값을 불러옴
	/// </summary>
	public void LoadOnoff() {
		b_BGM = MonoSingleton<PrefData.PrefManager>.instance.LoadPrefOnOffBGM ();

		b_SE = MonoSingleton<PrefData.PrefManager>.instance.LoadPrefOnOffSE ();
	}

	public void SetSound()
	{
		OnOffBGM (b_BGM, true);
		OnOffSE (b_SE, true);
	}

	public void OnOffBGM(bool b, bool isSave =true) {
		b_BGM = b;
		m_ListSound[(int)CLIP_NAME.BGM].enabled = b;

		// Enabling calls Play, which starts the music from its beginning each time the flag is set
		// true.
		if (b)
		{
			m_ListSound[(int)CLIP_NAME.BGM].Play();
		}

		if (isSave) {
			MonoSingleton<PrefData.PrefManager>.instance.SavePrefOnOffBGM (b_BGM);
		}
	}

	public void OnOffSE(bool b, bool isSave =true) {
		b_SE = b;

		// Runs Count - 1 times and offsets by one, so it covers indices 1 through Count - 1 and
		// leaves the music at 0 alone; with 26 sources that is indices 1 to 25.
		for (int i = 0; i < m_ListSound.Count - 1; ++i)
		{
			m_ListSound[i+1].enabled = b;
		}

		if (isSave) {
			MonoSingleton<PrefData.PrefManager>.instance.SavePrefOnOffSE (b_SE);
		}
	}

	public void StartAds()
	{
		// isSave false keeps the stored preferences intact, so EndAds can reload and reapply them.
		OnOffBGM (false, false);

		OnOffSE (false, false);
	}

	public void EndAds()
	{
		LoadOnoff ();
		SetSound();
	}


	public void Play(CLIP_NAME clipName) {
		m_ListSound[(int)clipName].Play();
	}

	public bool GetOnOffBGM() {
		return b_BGM;
	}

	public bool GetOnOffSE() {
		return b_SE;
	} 
}
