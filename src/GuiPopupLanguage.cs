/*
 * Runs a language picker popup that needs a confirmation before it applies the choice. Init runs
 * once: it parents the popup under the game GUI manager, maps each language to the box sprite
 * under its button, turns on the box for the current language, wires the click handlers and hides
 * the popup. A language button stores its language in temp_language and opens a yes/no message
 * box. A yes answer reaches SetLanguage, which saves the language in Str, turns the music off,
 * calls SetStartTime on the section manager and reloads through the "ResetRelease" scene. Opening
 * pushes OnClickClose as the back function, and hiding pops it.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuiPopupLanguage : MonoBehaviour
{
    /// <summary>
    /// Also works as the "already initialized" flag: Init does its setup only while this is null,
    /// and OpenGuiPopupLanguage does nothing until Init has set it.
    /// </summary>
    private Transform myTF = null;

    /// <summary>
    /// Holds the language picked but not yet confirmed. It starts as the option popup's current
    /// language, and each language button overwrites it before the message box opens, so the
    /// callback applies the last button pressed.
    /// </summary>
    private LANGUAGE_TYPE temp_language;
    /// <summary>
    /// One S_Box sprite per language, filled once in InitSpriteLanguage and read only there.
    /// </summary>
    Dictionary<LANGUAGE_TYPE, UISprite> m_SpriteLanguage;

	// =================================================================
	// function
	// =================================================================
	public GuiPopupLanguage() {}

    /// <summary>
    /// Order matters here: temp_language must be set before InitSpriteLanguage, because that method
    /// indexes the dictionary with it.
    /// </summary>
    public void Init( GuiPopupOption popupOption)
    {
		if( null == myTF)
		{
			// UI set
			myTF								= GetComponent<Transform>();
			// Parenting under the game GUI manager and then resetting scale to one and position to
			// zero puts the popup at the manager's origin at unit scale.
			myTF.parent							= popupOption.GetGuiManager_Game().transform;
			myTF.localScale						= Vector3.one;
			myTF.localPosition					= Vector3.zero;

            temp_language                       = popupOption.GetLanguageType();
            InitSpriteLanguage();

 			InitButtonEvent();
	        // Starts hidden; the popup is shown only through OpenGuiPopupLanguage.
	        OnOffGuiPopupLanguage( false);
		}
	}

    void InitSpriteLanguage()
    {
        // Dictionary.Add throws on a duplicate key, so each language may appear only once here. If
        // a path is missing, Transform.Find returns null and the GetComponent call on it throws.
        m_SpriteLanguage = new Dictionary<LANGUAGE_TYPE, UISprite>();
        m_SpriteLanguage.Add(LANGUAGE_TYPE.KOREAN,  myTF.Find("Anchor_Center/Window/ScrollSection/ScrollLanguageView/Grid/01_BtnKO/S_Box").GetComponent<UISprite>());
        m_SpriteLanguage.Add(LANGUAGE_TYPE.ENGLISH, myTF.Find("Anchor_Center/Window/ScrollSection/ScrollLanguageView/Grid/00_BtnEN/S_Box").GetComponent<UISprite>());
        m_SpriteLanguage.Add(LANGUAGE_TYPE.JAPAN, myTF.Find("Anchor_Center/Window/ScrollSection/ScrollLanguageView/Grid/02_BtnJA/S_Box").GetComponent<UISprite>());
        m_SpriteLanguage.Add(LANGUAGE_TYPE.CHINA01, myTF.Find("Anchor_Center/Window/ScrollSection/ScrollLanguageView/Grid/03_BtnTW/S_Box").GetComponent<UISprite>());
        m_SpriteLanguage.Add(LANGUAGE_TYPE.CHINA02, myTF.Find("Anchor_Center/Window/ScrollSection/ScrollLanguageView/Grid/04_BtnZH/S_Box").GetComponent<UISprite>());
        m_SpriteLanguage.Add(LANGUAGE_TYPE.FRANCE, myTF.Find("Anchor_Center/Window/ScrollSection/ScrollLanguageView/Grid/05_BtnFR/S_Box").GetComponent<UISprite>());
        m_SpriteLanguage.Add(LANGUAGE_TYPE.GERMANY, myTF.Find("Anchor_Center/Window/ScrollSection/ScrollLanguageView/Grid/06_BtnDE/S_Box").GetComponent<UISprite>());
        m_SpriteLanguage.Add(LANGUAGE_TYPE.RUSSIA, myTF.Find("Anchor_Center/Window/ScrollSection/ScrollLanguageView/Grid/07_BtnRU/S_Box").GetComponent<UISprite>());
        m_SpriteLanguage.Add(LANGUAGE_TYPE.PORTUGAL, myTF.Find("Anchor_Center/Window/ScrollSection/ScrollLanguageView/Grid/08_BtnPT/S_Box").GetComponent<UISprite>());
        m_SpriteLanguage.Add(LANGUAGE_TYPE.SPAIN, myTF.Find("Anchor_Center/Window/ScrollSection/ScrollLanguageView/Grid/09_BtnES/S_Box").GetComponent<UISprite>());
        m_SpriteLanguage.Add(LANGUAGE_TYPE.ITALY, myTF.Find("Anchor_Center/Window/ScrollSection/ScrollLanguageView/Grid/10_BtnIT/S_Box").GetComponent<UISprite>());
        
        // Only the current language's box is switched on; the others keep whatever state they have
        // in the prefab. If temp_language is a LANGUAGE_TYPE not listed above, the indexer throws
        // KeyNotFoundException.
        m_SpriteLanguage[temp_language].gameObject.SetActive(true);
    }

	/// <summary>
	/// AddComponent adds a new listener on every call, so this must run only once; the myTF guard
	/// in Init keeps it that way. The background and the close button share OnClickClose, and each
	/// of the eleven language buttons has its own handler.
	/// </summary>
	void InitButtonEvent()
	{
        // Button event
        myTF.Find("Anchor_Center/Background")
            .gameObject.AddComponent<UIEventListener>().onClick = OnClickClose;

        myTF.Find("Anchor_Center/Window/BtnSection/BtnClose")
            .gameObject.AddComponent<UIEventListener>().onClick = OnClickClose;

        myTF.Find("Anchor_Center/Window/ScrollSection/ScrollLanguageView/Grid/00_BtnEN")
            .gameObject.AddComponent<UIEventListener>().onClick = OnClickEN;

        myTF.Find("Anchor_Center/Window/ScrollSection/ScrollLanguageView/Grid/01_BtnKO")
            .gameObject.AddComponent<UIEventListener>().onClick = OnClickKO;

        myTF.Find("Anchor_Center/Window/ScrollSection/ScrollLanguageView/Grid/02_BtnJA")
            .gameObject.AddComponent<UIEventListener>().onClick = OnClickJA;

        myTF.Find("Anchor_Center/Window/ScrollSection/ScrollLanguageView/Grid/03_BtnTW")
            .gameObject.AddComponent<UIEventListener>().onClick = OnClickTW;

        myTF.Find("Anchor_Center/Window/ScrollSection/ScrollLanguageView/Grid/04_BtnZH")
            .gameObject.AddComponent<UIEventListener>().onClick = OnClickZH;

        myTF.Find("Anchor_Center/Window/ScrollSection/ScrollLanguageView/Grid/05_BtnFR")
            .gameObject.AddComponent<UIEventListener>().onClick = OnClickFR;

        myTF.Find("Anchor_Center/Window/ScrollSection/ScrollLanguageView/Grid/06_BtnDE")
            .gameObject.AddComponent<UIEventListener>().onClick = OnClickDE;

        myTF.Find("Anchor_Center/Window/ScrollSection/ScrollLanguageView/Grid/07_BtnRU")
            .gameObject.AddComponent<UIEventListener>().onClick = OnClickRU;

        myTF.Find("Anchor_Center/Window/ScrollSection/ScrollLanguageView/Grid/08_BtnPT")
            .gameObject.AddComponent<UIEventListener>().onClick = OnClickPT;

        myTF.Find("Anchor_Center/Window/ScrollSection/ScrollLanguageView/Grid/09_BtnES")
            .gameObject.AddComponent<UIEventListener>().onClick = OnClickES;

        myTF.Find("Anchor_Center/Window/ScrollSection/ScrollLanguageView/Grid/10_BtnIT")
            .gameObject.AddComponent<UIEventListener>().onClick = OnClickIT;
    }

    /// <summary>
    /// Applies the choice in a fixed order: the language type, the music off and the start time are
    /// all set before LoadScene replaces the current scene. The cast to Game throws
    /// InvalidCastException if the current scene is some other type.
    /// </summary>
    public void SetLanguage(LANGUAGE_TYPE languageType)
    {
        MonoSingleton<Str>.instance.SetLanguageType(languageType);
        MonoSingleton<SoundManager>.instance.OnOffBGM(false, false);

        Game game = (Game)MonoSingleton<WorldManager>.instance.GetCurScene();
        game.GetSectionManager().SetStartTime();

        UnityEngine.SceneManagement.SceneManager.LoadScene("ResetRelease");
    }

    /// <summary>
    /// Reached from the background, the close button and the back function. Hiding through
    /// OnOffGuiPopupLanguage(false) also pops the back function that OpenGuiPopupLanguage pushed.
    /// </summary>
    public void OnClickClose(GameObject obj)
	{
		MonoSingleton<SoundManager>.instance.Play( CLIP_NAME.TOUCH);
        StopCoroutine("RemainTiming");

        OnOffGuiPopupLanguage(false);
	}
    /// <summary>
    /// Every language handler uses the same pattern: play the click effect, store the language and
    /// ask for confirmation with the same title and two-part body. Nothing changes until
    /// CallBackLanguageMsgBox gets a yes.
    /// </summary>
    public void OnClickEN(GameObject obj)
    {
        Util.DirOnClickUI(obj);
        temp_language = LANGUAGE_TYPE.ENGLISH;
        MonoSingleton<MessageBox>.instance.CreateMgsBox(MonoSingleton<Str>.instance.Get("HQ_popup_upgrade_check_title"), MonoSingleton<Str>.instance.GetString("SETTING_POPUP_LNG1") + "\n\n" + MonoSingleton<Str>.instance.GetString("SETTING_POPUP_LNG2"), MSGBOX_TYPE.YESNO, CallBackLanguageMsgBox);
    }
    public void OnClickKO(GameObject obj)
    {
        Util.DirOnClickUI(obj);
        temp_language = LANGUAGE_TYPE.KOREAN;
        MonoSingleton<MessageBox>.instance.CreateMgsBox(MonoSingleton<Str>.instance.Get("HQ_popup_upgrade_check_title"), MonoSingleton<Str>.instance.GetString("SETTING_POPUP_LNG1") + "\n\n" + MonoSingleton<Str>.instance.GetString("SETTING_POPUP_LNG2"), MSGBOX_TYPE.YESNO, CallBackLanguageMsgBox);
    }
    public void OnClickJA(GameObject obj)
    {
        Util.DirOnClickUI(obj);
        temp_language = LANGUAGE_TYPE.JAPAN;
        MonoSingleton<MessageBox>.instance.CreateMgsBox(MonoSingleton<Str>.instance.Get("HQ_popup_upgrade_check_title"), MonoSingleton<Str>.instance.GetString("SETTING_POPUP_LNG1") + "\n\n" + MonoSingleton<Str>.instance.GetString("SETTING_POPUP_LNG2"), MSGBOX_TYPE.YESNO, CallBackLanguageMsgBox);
    }
    public void OnClickTW(GameObject obj)
    {
        Util.DirOnClickUI(obj);
        // The TW button maps to CHINA01 and the ZH button to CHINA02, matching the sprite map in
        // InitSpriteLanguage.
        temp_language = LANGUAGE_TYPE.CHINA01;
        MonoSingleton<MessageBox>.instance.CreateMgsBox(MonoSingleton<Str>.instance.Get("HQ_popup_upgrade_check_title"), MonoSingleton<Str>.instance.GetString("SETTING_POPUP_LNG1") + "\n\n" + MonoSingleton<Str>.instance.GetString("SETTING_POPUP_LNG2"), MSGBOX_TYPE.YESNO, CallBackLanguageMsgBox);
    }
    public void OnClickZH(GameObject obj)
    {
        Util.DirOnClickUI(obj);
        temp_language = LANGUAGE_TYPE.CHINA02;
        MonoSingleton<MessageBox>.instance.CreateMgsBox(MonoSingleton<Str>.instance.Get("HQ_popup_upgrade_check_title"), MonoSingleton<Str>.instance.GetString("SETTING_POPUP_LNG1") + "\n\n" + MonoSingleton<Str>.instance.GetString("SETTING_POPUP_LNG2"), MSGBOX_TYPE.YESNO, CallBackLanguageMsgBox);

    }
    public void OnClickFR(GameObject obj)
    {
        Util.DirOnClickUI(obj);
        temp_language = LANGUAGE_TYPE.FRANCE;
        MonoSingleton<MessageBox>.instance.CreateMgsBox(MonoSingleton<Str>.instance.Get("HQ_popup_upgrade_check_title"), MonoSingleton<Str>.instance.GetString("SETTING_POPUP_LNG1") + "\n\n" + MonoSingleton<Str>.instance.GetString("SETTING_POPUP_LNG2"), MSGBOX_TYPE.YESNO, CallBackLanguageMsgBox);
    }
    public void OnClickDE(GameObject obj)
    {
        Util.DirOnClickUI(obj);
        temp_language = LANGUAGE_TYPE.GERMANY;
        MonoSingleton<MessageBox>.instance.CreateMgsBox(MonoSingleton<Str>.instance.Get("HQ_popup_upgrade_check_title"), MonoSingleton<Str>.instance.GetString("SETTING_POPUP_LNG1") + "\n\n" + MonoSingleton<Str>.instance.GetString("SETTING_POPUP_LNG2"), MSGBOX_TYPE.YESNO, CallBackLanguageMsgBox);

    }
    public void OnClickRU(GameObject obj)
    {
        Util.DirOnClickUI(obj);
        temp_language = LANGUAGE_TYPE.RUSSIA;
        MonoSingleton<MessageBox>.instance.CreateMgsBox(MonoSingleton<Str>.instance.Get("HQ_popup_upgrade_check_title"), MonoSingleton<Str>.instance.GetString("SETTING_POPUP_LNG1") + "\n\n" + MonoSingleton<Str>.instance.GetString("SETTING_POPUP_LNG2"), MSGBOX_TYPE.YESNO, CallBackLanguageMsgBox);

    }
    public void OnClickPT(GameObject obj)
    {
        Util.DirOnClickUI(obj);
        temp_language = LANGUAGE_TYPE.PORTUGAL;
        MonoSingleton<MessageBox>.instance.CreateMgsBox(MonoSingleton<Str>.instance.Get("HQ_popup_upgrade_check_title"), MonoSingleton<Str>.instance.GetString("SETTING_POPUP_LNG1") + "\n\n" + MonoSingleton<Str>.instance.GetString("SETTING_POPUP_LNG2"), MSGBOX_TYPE.YESNO, CallBackLanguageMsgBox);

    }
    public void OnClickES(GameObject obj)
    {
        Util.DirOnClickUI(obj);
        temp_language = LANGUAGE_TYPE.SPAIN;
        MonoSingleton<MessageBox>.instance.CreateMgsBox(MonoSingleton<Str>.instance.Get("HQ_popup_upgrade_check_title"), MonoSingleton<Str>.instance.GetString("SETTING_POPUP_LNG1") + "\n\n" + MonoSingleton<Str>.instance.GetString("SETTING_POPUP_LNG2"), MSGBOX_TYPE.YESNO, CallBackLanguageMsgBox);

    }
    public void OnClickIT(GameObject obj)
    {
        Util.DirOnClickUI(obj);
        temp_language = LANGUAGE_TYPE.ITALY;
        MonoSingleton<MessageBox>.instance.CreateMgsBox(MonoSingleton<Str>.instance.Get("HQ_popup_upgrade_check_title"), MonoSingleton<Str>.instance.GetString("SETTING_POPUP_LNG1") + "\n\n" + MonoSingleton<Str>.instance.GetString("SETTING_POPUP_LNG2"), MSGBOX_TYPE.YESNO, CallBackLanguageMsgBox);

    }

    /// <summary>
    /// Toggles the popup's children rather than the object itself. Showing plays the popup sound,
    /// and hiding pops the top back function from WorldManager, which pairs with the push in
    /// OpenGuiPopupLanguage.
    /// </summary>
    public void OnOffGuiPopupLanguage( bool b)
    {
        if( true == b)
        {
            MonoSingleton<SoundManager>.instance.Play(CLIP_NAME.POPUP);
        }

        NGUITools.SetActiveChildren( gameObject, b);

        if( false == b)
        {
            MonoSingleton<WorldManager>.instance.PopBackFunc();
        }
    }

    /// <summary>
    /// The push comes before the show, so the back key closes this popup while it is open. Calling
    /// this before Init does nothing.
    /// </summary>
    public void OpenGuiPopupLanguage()
    {
        // set backfunc
        if( null != myTF)
        {
            MonoSingleton<WorldManager>.instance.PushBackFunc( OnClickClose);
            OnOffGuiPopupLanguage(true);
        }
    }

	// =================================================================
	// CallBack function 
	// =================================================================
    void CallBackLanguageMsgBox(MSGBOX_TYPE type, bool isYes)
    {
        // A "no" answer changes nothing: the language stays as it was, and temp_language keeps the
        // rejected value until the next button press overwrites it.
        if (isYes)
        {
            SetLanguage(temp_language);
        }
    }
}
