/*
 * Builds and drives the in-game options pop-up, which toggles music and sound effects, shows the
 * current language, opens a language picker, and links out to a leaderboard, the store page,
 * social pages and a tutorial tip box. Init must run first: it caches the root transform, which
 * every child lookup depends on. It then wires each button to a handler, fills the labels and
 * creates the language pop-up once, and starts hidden. Opening pushes OnClickClose onto the
 * WorldManager back stack and closing pops it, so the back key and the close buttons share one
 * path. The Facebook link uses a coroutine together with OnApplicationPause to decide whether the
 * app link worked or the web page is needed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GuiPopupOption : MonoBehaviour 
{
	public enum BTN_NAME
	{
		BtnBGM,
		BtnSE,
		BtnLanguage,
		BtnLeaderboard,
		BtnFacebook,
		BtnInstagram,
		BtnTwitter,
		BtnUpdate,
		BtnTutorial,
	}
	
	public enum LABEL_NAME
	{
		L_OnOffBGM,
		L_OnOffSE,
		L_Language,
		L_Gpg,
	}
	
	public enum SPRITE_NAME
	{
		S_BGM,
		S_SE,
	}
	
	private Transform myTF;
	private GuiManager_Game m_GuiManager_Game;
	private GuiPopupLanguage m_GuiPopupLanguage;
	/// <summary>
	/// Labels looked up once by child path in InitLabelOption; SetLabel writes only to keys present
	/// here.
	/// </summary>
	private Dictionary<LABEL_NAME, UILabel> m_LabelOption;
	private Dictionary<SPRITE_NAME, UISprite> m_SpriteOption;
	private LANGUAGE_TYPE m_language;
	
	/// <summary>
	/// Facebook link state: set on click and cleared on the next resume; while it is set, a pause
	/// marks leftApp.
	/// </summary>
	private bool b_clickFacebook;
	/// <summary>
	/// Set when the coroutine falls back to the web page, so that the following resume also clears
	/// leftApp.
	/// </summary>
	private bool b_openWeb;
	/// <summary>
	/// True when the app paused during the Facebook attempt; OpenFacebookPage reads it after its
	/// short wait.
	/// </summary>
	private bool leftApp;

	
	public void Init(GuiManager_Game guiGame)
	{
		m_GuiManager_Game = guiGame;
		
		// Must be set before InitUI and InitButtonEvent, which resolve every child by a path under
		// this transform.
		myTF = GetComponent<Transform>();
		
		InitUI();
		InitButtonEvent();
		InitData();
		InitLanguage();
		InitGuiPopupLanguage();
		
		OnOffGuiPopupOption(false);
	}
	
	/// <summary>
	/// Labels must exist before sprites, because InitSpriteOption also writes the on/off labels
	/// through SetLabel.
	/// </summary>
	private void InitUI()
	{
		InitLabelOption();
		InitSpriteOption();
	}
	
	private void InitLabelOption()
	{
		m_LabelOption = new Dictionary<LABEL_NAME, UILabel>();
		m_LabelOption.Add(LABEL_NAME.L_OnOffBGM, myTF.Find("Anchor_Center/Window/BtnOption/BtnBGM/L_BtnBGM").GetComponent<UILabel>());
		m_LabelOption.Add(LABEL_NAME.L_OnOffSE, myTF.Find("Anchor_Center/Window/BtnOption/BtnSE/L_BtnSE").GetComponent<UILabel>());
		m_LabelOption.Add(LABEL_NAME.L_Language, myTF.Find("Anchor_Center/Window/BtnOption/BtnLanguage/L_BtnLanguage").GetComponent<UILabel>());
		m_LabelOption.Add(LABEL_NAME.L_Gpg, myTF.Find("Anchor_Center/Window/LabelOption/L_TItle_GPG").GetComponent<UILabel>());
	}
	
	private void InitSpriteOption()
	{
		m_SpriteOption = new Dictionary<SPRITE_NAME, UISprite>();
		m_SpriteOption.Add(SPRITE_NAME.S_BGM, myTF.Find("Anchor_Center/Window/BtnOption/BtnBGM/S_BtnBGM").GetComponent<UISprite>());
		m_SpriteOption.Add(SPRITE_NAME.S_SE, myTF.Find("Anchor_Center/Window/BtnOption/BtnSE/S_BtnSE").GetComponent<UISprite>());
		
		// Shows the state SoundManager already holds: an enabled channel gets the ON text and the
		// basic sprite, and a disabled one gets OFF and the off sprite.
		if(MonoSingleton<SoundManager>.instance.GetOnOffBGM())
		{
			SetLabel(LABEL_NAME.L_OnOffBGM, MonoSingleton<Str>.instance.GetString("SETTING_ON"));
			SetSprite(SPRITE_NAME.S_BGM, "Set_button_basic");
		}
		else
		{
			SetLabel(LABEL_NAME.L_OnOffBGM, MonoSingleton<Str>.instance.GetString("SETTING_OFF"));
			SetSprite(SPRITE_NAME.S_BGM, "Set_button_off");
		}
		
		if(MonoSingleton<SoundManager>.instance.GetOnOffSE())
		{
			SetLabel(LABEL_NAME.L_OnOffSE, MonoSingleton<Str>.instance.GetString("SETTING_ON"));
			SetSprite(SPRITE_NAME.S_SE, "Set_button_basic");
		}
		else
		{
			SetLabel(LABEL_NAME.L_OnOffSE, MonoSingleton<Str>.instance.GetString("SETTING_OFF"));
			SetSprite(SPRITE_NAME.S_SE, "Set_button_off");
		}
	}
		
	private void InitButtonEvent()
	{
		// The close button and the background share OnClickClose, so tapping outside the window
		// also closes it.
		myTF.Find("Anchor_Center/Window/BtnOption/BtnClose").gameObject.AddComponent<UIEventListener>().onClick = OnClickClose;
		myTF.Find("Anchor_Center/Background").gameObject.AddComponent<UIEventListener>().onClick = OnClickClose;
		myTF.Find("Anchor_Center/Window/BtnOption/BtnBGM").gameObject.AddComponent<UIEventListener>().onClick = OnClickBGM;
		myTF.Find("Anchor_Center/Window/BtnOption/BtnSE").gameObject.AddComponent<UIEventListener>().onClick = OnClickSE;
		myTF.Find("Anchor_Center/Window/BtnOption/BtnLB").gameObject.AddComponent<UIEventListener>().onClick = OnClickLB;
		myTF.Find("Anchor_Center/Window/BtnOption/BtnUpdate").gameObject.AddComponent<UIEventListener>().onClick = OnClickUpdate;
		myTF.Find("Anchor_Center/Window/BtnOption/BtnLanguage").gameObject.AddComponent<UIEventListener>().onClick = OnClickLanguage;
		myTF.Find("Anchor_Center/Window/BtnOption/BtnFacebook").gameObject.AddComponent<UIEventListener>().onClick = OnClickFacebook;
		myTF.Find("Anchor_Center/Window/BtnOption/BtnInstagram").gameObject.AddComponent<UIEventListener>().onClick = OnClickInstagram;
		myTF.Find("Anchor_Center/Window/BtnOption/BtnTwitter").gameObject.AddComponent<UIEventListener>().onClick = OnClickTwitter;
		myTF.Find("Anchor_Center/Window/BtnOption/BtnTutorial").gameObject.AddComponent<UIEventListener>().onClick = OnClickTutorial;
		myTF.Find("Anchor_Center/Window/BtnOption/BtnQuit").gameObject.AddComponent<UIEventListener>().onClick = OnClickQuit;
	}
	
	private void InitData()
	{
		m_language = MonoSingleton<PrefData.PrefManager>.instance.LoadPrefLanguage();
	}
	
	public void InitLanguage()
	{
		// The language read from Str replaces the value InitData loaded, and it is what
		// GetLanguageType returns. A language type with no case here leaves the label unchanged.
		m_language = MonoSingleton<Str>.instance.GetLanguageType();
		
		switch(m_language)
		{
		case LANGUAGE_TYPE.ENGLISH:
			SetLabel (LABEL_NAME.L_Language, MonoSingleton<Str>.instance.GetString("SETTING_EN"));
			break;
		case LANGUAGE_TYPE.KOREAN:
			SetLabel (LABEL_NAME.L_Language, MonoSingleton<Str>.instance.GetString("SETTING_KO"));
			break;
		case LANGUAGE_TYPE.JAPAN:
			SetLabel (LABEL_NAME.L_Language, MonoSingleton<Str>.instance.GetString("SETTING_JA"));
			break;
		case LANGUAGE_TYPE.CHINA01:
			SetLabel (LABEL_NAME.L_Language, MonoSingleton<Str>.instance.GetString("SETTING_TW"));
			break;
		case LANGUAGE_TYPE.CHINA02:
			SetLabel (LABEL_NAME.L_Language, MonoSingleton<Str>.instance.GetString("SETTING_ZH"));
			break;
		case LANGUAGE_TYPE.FRANCE:
			SetLabel (LABEL_NAME.L_Language, MonoSingleton<Str>.instance.GetString("SETTING_FR"));
			break;
		case LANGUAGE_TYPE.GERMANY:
			SetLabel (LABEL_NAME.L_Language, MonoSingleton<Str>.instance.GetString("SETTING_DE"));
			break;
		case LANGUAGE_TYPE.RUSSIA:
			SetLabel (LABEL_NAME.L_Language, MonoSingleton<Str>.instance.GetString("SETTING_RU"));
			break;
		case LANGUAGE_TYPE.PORTUGAL:
			SetLabel (LABEL_NAME.L_Language, MonoSingleton<Str>.instance.GetString("SETTING_PT"));
			break;
		case LANGUAGE_TYPE.SPAIN:
			SetLabel (LABEL_NAME.L_Language, MonoSingleton<Str>.instance.GetString("SETTING_ES"));
			break;
		case LANGUAGE_TYPE.ITALY:
			SetLabel (LABEL_NAME.L_Language, MonoSingleton<Str>.instance.GetString("SETTING_IT"));
			break;
			
		}
	}
	
	private void InitGuiPopupLanguage()
	{
		// The null check means the language prefab is instantiated only once per options pop-up;
		// OnClickLanguage depends on this instance existing.
		if(null == m_GuiPopupLanguage)
		{
			GameObject res = Resources.Load<GameObject>("[Prefabs]/[Gui]/UIPopup_S60_Language");
			GameObject go = Instantiate(res);
			m_GuiPopupLanguage = go.AddComponent<GuiPopupLanguage>();
			m_GuiPopupLanguage.Init(this);
		}
	}
	
	public GuiManager_Game GetGuiManager_Game()
	{
		return m_GuiManager_Game;
	}
	
	public LANGUAGE_TYPE GetLanguageType()
	{
		return m_language;
	}
#region Public Method
	
	/// <summary>
	/// Both overloads ignore names that were never registered in m_LabelOption instead of throwing.
	/// </summary>
	public void SetLabel(LABEL_NAME labelName, int val)
	{
		if(!m_LabelOption.ContainsKey(labelName))
			return;
		
		m_LabelOption[labelName].text = val.ToString();
	}
	
	public void SetLabel(LABEL_NAME labelName, string valTostring)
	{
		if(!m_LabelOption.ContainsKey(labelName))
			return;
		
		m_LabelOption[labelName].text = valTostring;
	}
	
	public void SetSprite(SPRITE_NAME spriteEnum, string sName)
	{
		if(!m_SpriteOption.ContainsKey(spriteEnum))
			return;
		
		m_SpriteOption[spriteEnum].spriteName = sName;
	}
	
	/// <summary>
	/// Does nothing until Init has cached myTF. Pushing the close handler before showing lets the
	/// back stack close the pop-up.
	/// </summary>
	public void OpenGuiPopupOption()
	{
		if(null != myTF)
		{
			
			MonoSingleton<WorldManager>.instance.PushBackFunc(OnClickClose);
			OnOffGuiPopupOption(true);
		}
	}
	
	/// <summary>
	/// Opening plays the pop-up sound. Closing pops the back handler pushed on open and restores
	/// Time.timeScale to 1.
	/// </summary>
	public void OnOffGuiPopupOption(bool b)	
	{
		if(b)
		{
			MonoSingleton<SoundManager>.instance.Play(CLIP_NAME.POPUP);
		}
		
		NGUITools.SetActiveChildren(gameObject, b);
		
		if(!b)
		{
			MonoSingleton<WorldManager>.instance.PopBackFunc();
			Time.timeScale = 1;
		}
	}
	
	/// <summary>
	/// Updates the label and sprite first, then passes the new state to SoundManager with a second
	/// argument of true.
	/// </summary>
	public void OnOffBGM(bool b)
	{
		if(b)
		{
			SetLabel(LABEL_NAME.L_OnOffBGM, MonoSingleton<Str>.instance.GetString("SETTING_ON"));
			SetSprite(SPRITE_NAME.S_BGM, "Set_button_basic");
		}
		else
		{
			SetLabel(LABEL_NAME.L_OnOffBGM, MonoSingleton<Str>.instance.GetString("SETTING_OFF"));
			SetSprite(SPRITE_NAME.S_BGM, "Set_button_off");
		}
		
		MonoSingleton<SoundManager>.instance.OnOffBGM(b, true);
	}
	
	public void OnOffSE(bool b)
	{
		if(b)
		{
			SetLabel(LABEL_NAME.L_OnOffSE, MonoSingleton<Str>.instance.GetString("SETTING_ON"));
			SetSprite(SPRITE_NAME.S_SE, "Set_button_basic");
		}
		else
		{
			SetLabel(LABEL_NAME.L_OnOffSE, MonoSingleton<Str>.instance.GetString("SETTING_OFF"));
			SetSprite(SPRITE_NAME.S_SE, "Set_button_off");
		}
		
		MonoSingleton<SoundManager>.instance.OnOffSE(b, true);
	}
	
#endregion Public Method
	
#region ButtonMethod
	public void OnClickClose(GameObject obj)	
	{
		MonoSingleton<SoundManager>.instance.Play(CLIP_NAME.TOUCH);
		Util.DirOnClickUI(obj, 0.3f);
		m_GuiManager_Game.m_Game.ResetCamera();
		OnOffGuiPopupOption(false);
	}
	
	public void OnClickBGM(GameObject obj)
	{
		// Toggles by negating the state SoundManager reports, so the button always flips the real
		// setting. For example, if music is on, OnOffBGM(false) shows OFF and turns music off.
		OnOffBGM(!MonoSingleton<SoundManager>.instance.GetOnOffBGM());
		MonoSingleton<SoundManager>.instance.Play(CLIP_NAME.TOUCH);
	}
	
	public void OnClickSE(GameObject obj)
	{
		OnOffSE(!MonoSingleton<SoundManager>.instance.GetOnOffSE());
		MonoSingleton<SoundManager>.instance.Play(CLIP_NAME.TOUCH);
	}
	
	public void OnClickLB(GameObject obj)
	{
		MonoSingleton<SoundManager>.instance.Play(CLIP_NAME.TOUCH);
		// Submits the score before opening the leaderboard view.
		MonoSingleton<GPGSManager>.instance.SendBoardScore();
		MonoSingleton<GPGSManager>.instance.SpecialShowLeaderBoard();
	}
	
	public void OnClickUpdate(GameObject obj)
	{
		MonoSingleton<SoundManager>.instance.Play(CLIP_NAME.TOUCH);
		// Opens the game's store page through the platform URL handler.
		Application.OpenURL("market://details?id=com.example.shopgame");
	}
	
	public void OnClickLanguage(GameObject obj)
	{
		// Uses the instance created in InitGuiPopupLanguage during Init.
		m_GuiPopupLanguage.OpenGuiPopupLanguage();
	}
	
	public void OnClickFacebook(GameObject obj)
	{
		b_clickFacebook = true;
		
		MonoSingleton<SoundManager>.instance.Play(CLIP_NAME.TOUCH);
		
		// The fallback decision is left to the coroutine, because whether the app opened is only
		// known after a pause event.
		StartCoroutine(OpenFacebookPage());
		
	}
	
	public void OnClickInstagram(GameObject obj)
	{
		MonoSingleton<SoundManager>.instance.Play(CLIP_NAME.TOUCH);
		
		// Records the time, opens the app link, and opens the web page too when
		// Time.timeSinceLevelLoad has advanced by no more than 1 second across that call.
		float time = Time.timeSinceLevelLoad;
		
		Application.OpenURL("instagram://user?username=sample_shop_game");
		
		if(Time.timeSinceLevelLoad - time <= 1f)
		{
			Application.OpenURL("https://www.instagram.com/sample_shop_game/");
		}
	}
	
	public void OnClickTwitter(GameObject obj)
	{
		MonoSingleton<SoundManager>.instance.Play(CLIP_NAME.TOUCH);
		
		float time = Time.timeSinceLevelLoad;
		
		Application.OpenURL("twitter://user?screen_name=sample_shop_game");
		
		if(Time.timeSinceLevelLoad - time <= 1f)
		{
			Application.OpenURL("https://twitter.com/sample_shop_game");
		}
	}
	
	public void OnClickTutorial(GameObject obj)
	{
		MonoSingleton<SoundManager>.instance.Play(CLIP_NAME.TOUCH);
		MonoSingleton<TipBox>.instance.CreateTipBox(WHERE__TIP_BOX.COMMON, true);
	}
	
	public void OnClickQuit(GameObject obj)
	{
		// Closes the pop-up first so the camera, back stack and time scale are restored. It then
		// calls the Android activity's moveTaskToBack(true), which sends the app to the background
		// instead of ending the process.
		OnClickClose(gameObject);
		
		AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject curActivity = ajc.GetStatic<AndroidJavaObject>("currentActivity");

		curActivity.Call<bool>("moveTaskToBack", true);
	}
#endregion ButtonMethod

	private IEnumerator OpenFacebookPage()
	{
		Application.OpenURL("fb://page/000000000000000");
		// After 0.2 s, leftApp tells whether OnApplicationPause saw the app leave. If it did, the
		// flag is reset. If not, the web page is opened and b_openWeb is set for the resume
		// handler.
		yield return new WaitForSeconds(0.2f);
		if(leftApp)
		{
			leftApp = false;
		}
		else
		{
			b_openWeb = true;
			Application.OpenURL("https://www.facebook.com/sample_shop_game/");
		}
	}
	
	void OnApplicationPause(bool pause)
	{
		// Only acts while a Facebook click is pending. On pause it records leftApp. On resume it
		// clears the click, and if the web fallback ran it clears both flags, ready for the next
		// click.
		if(pause)
		{
			if(b_clickFacebook)
			{
				leftApp = true;
			}
		}
		else
		{
			if(b_clickFacebook)
			{
				b_clickFacebook = false;
				if(b_openWeb)
				{
					b_openWeb = false;
					leftApp = false;
				}
			}
		}
	}

	private void QuitBackMsgBox(MSGBOX_TYPE type, bool isYes)
	{
		// A yes answer sends the Android task to the back in the same way as OnClickQuit.
		if(isYes)
		{
			AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject curActivity = ajc.GetStatic<AndroidJavaObject>("currentActivity");

			curActivity.Call<bool>("moveTaskToBack", true);
		}
	}
}
