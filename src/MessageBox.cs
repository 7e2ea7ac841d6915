/*
 * A singleton popup with a title, a description and a set of buttons chosen by MSGBOX_TYPE. The
 * first CreateMgsBox call caches the two ad managers on the AdsManager object, instantiates the
 * MsgBox prefab, caches its labels and nine buttons, attaches click listeners and hides it. Each
 * call then chooses which buttons are visible, registers a back-key handler with
 * WorldManager.PushBackFunc, fills the labels, shows the window with a scale tween and stores the
 * callback. A button handler pops that back handler, hides the box and reports a type and a yes/no
 * flag to the stored callback.
 */
using UnityEngine;
using System.Collections;

public class MessageBox : MonoSingleton<MessageBox> {

	/// <summary>
	/// The type reports which handler fired and isYes tells paired buttons apart; for example
	/// Accept reports (IDLE, true) and Double reports (IDLE, false).
	/// </summary>
	public delegate void CallBackMsgBox(MSGBOX_TYPE type, bool isYes);

	private UnityAdsManager m_UnityAdsManager;
	private IronSourceManager m_IronSourceManager;

	private GameObject 	m_MsgBox;
	private Transform 	m_Window;
	private UILabel 	m_LabelTitle;	
	private UILabel 	m_LabelDesc;
	private UILabel 	m_LabelGold;
	private Transform 	m_BtnOk;
	private Transform 	m_BtnYes;
	private Transform 	m_BtnNo;
	private Transform 	m_BtnAccept;
	private Transform 	m_BtnDouble;
	private Transform 	m_BtnGold;
	private Transform 	m_BtnShop;
	private Transform 	m_BtnMarketing;
	private Transform 	m_BtnAds;

	/// <summary>
	/// Holds only the latest box's callback, since each CreateMgsBox call overwrites it; when null,
	/// most handlers just close the box.
	/// </summary>
	private CallBackMsgBox m_CallBackFunc;

	public void CreateMgsBox (string title, string desc, MSGBOX_TYPE type, CallBackMsgBox callBackFunc = null)
	{
		// Built lazily on the first call, so an object named AdsManager carrying both ad
		// components must exist by then; the cached managers are only used by the IDLE layout.
		if (null == m_MsgBox)
		{
			m_UnityAdsManager = GameObject.Find("AdsManager").GetComponent<UnityAdsManager>();
			m_IronSourceManager = GameObject.Find("AdsManager").GetComponent<IronSourceManager>();

			m_MsgBox = Instantiate(Resources.Load("[Prefabs]/[Gui]/MsgBox") as GameObject, new Vector3(0, 1, 0), Quaternion.Euler(0, 0, 0)) as GameObject;

			m_Window = m_MsgBox.transform.Find("Window");
			m_LabelTitle = m_Window.Find("LabelTitle").GetComponent<UILabel>();
			m_LabelDesc = m_Window.Find("LabelDesc").GetComponent<UILabel>();
			// The gold label is a child of the gold button, so its path runs through BtnGold.
			m_LabelGold = m_Window.Find("BtnGold/LabelGold").GetComponent<UILabel>();
			m_BtnOk = m_Window.Find("BtnOK");
			m_BtnYes = m_Window.Find("BtnYes");
			m_BtnNo = m_Window.Find("BtnNo");
			m_BtnAccept = m_Window.Find("BtnAccept");
			m_BtnDouble = m_Window.Find("BtnDouble");
			m_BtnGold = m_Window.Find("BtnGold");
			m_BtnShop = m_Window.Find("BtnShop");
			m_BtnMarketing = m_Window.Find("BtnMarketing");
			m_BtnAds = m_Window.Find("BtnAds");

			// Listeners are added only here, inside the one-time build, so each button gets
			// exactly one UIEventListener.
			m_BtnOk.gameObject.AddComponent<UIEventListener>().onClick = OnClickBtnOk;
			m_BtnYes.gameObject.AddComponent<UIEventListener>().onClick = OnClickBtnYes;
			m_BtnNo.gameObject.AddComponent<UIEventListener>().onClick = OnClickBtnNo;
			m_BtnAccept.gameObject.AddComponent<UIEventListener>().onClick = OnClickBtnAccept;
			m_BtnDouble.gameObject.AddComponent<UIEventListener>().onClick = OnClickBtnDouble;
			m_BtnGold.gameObject.AddComponent<UIEventListener>().onClick = OnClickBtnGold;
			m_BtnShop.gameObject.AddComponent<UIEventListener>().onClick = OnClickBtnShop;
			m_BtnMarketing.gameObject.AddComponent<UIEventListener>().onClick = OnClickbtnBoost;
			m_BtnAds.gameObject.AddComponent<UIEventListener>().onClick = OnClickBtnAds;

			// Hidden until a layout is chosen and OnOffMsgBox(true) runs below.
			OnOffMsgBox(false);
		}


		// The box object is reused, so each branch sets all nine buttons explicitly; a type that
		// matches no branch keeps the previous layout and pushes no back handler.
		if (MSGBOX_TYPE.OK == type)
		{
			m_BtnYes.gameObject.SetActive(false);
			m_BtnNo.gameObject.SetActive(false);
			m_BtnOk.gameObject.SetActive(true);
			m_BtnAccept.gameObject.SetActive(false);
			m_BtnDouble.gameObject.SetActive(false);
			m_BtnGold.gameObject.SetActive(false);
			m_BtnShop.gameObject.SetActive(false);
			m_BtnMarketing.gameObject.SetActive(false);
			m_BtnAds.gameObject.SetActive(false);

			// The back key is bound to a handler that matches the layout: Ok here, No for the
			// yes/no, shop, marketing, gold and ads layouts, and Accept for the idle layout.
			WorldManager.instance.PushBackFunc(OnClickBtnOk);
		}
		else if (MSGBOX_TYPE.YESNO == type)
		{
			m_BtnYes.gameObject.SetActive(true);
			m_BtnNo.gameObject.SetActive(true);
			m_BtnOk.gameObject.SetActive(false);
			m_BtnAccept.gameObject.SetActive(false);
			m_BtnDouble.gameObject.SetActive(false);
			m_BtnGold.gameObject.SetActive(false);
			m_BtnShop.gameObject.SetActive(false);
			m_BtnMarketing.gameObject.SetActive(false);
			m_BtnAds.gameObject.SetActive(false);
			
			WorldManager.instance.PushBackFunc(OnClickBtnNo);
		}
		else if (MSGBOX_TYPE.SHOP == type)
		{
			m_BtnOk.gameObject.SetActive(true);
			m_BtnShop.gameObject.SetActive(true);
			m_BtnYes.gameObject.SetActive(false);
			m_BtnNo.gameObject.SetActive(false);
			m_BtnAccept.gameObject.SetActive(false);
			m_BtnDouble.gameObject.SetActive(false);
			m_BtnGold.gameObject.SetActive(false);
			m_BtnMarketing.gameObject.SetActive(false);
			m_BtnAds.gameObject.SetActive(false);
			
			WorldManager.instance.PushBackFunc(OnClickBtnNo);
		}
		else if (MSGBOX_TYPE.MARKETING == type)
		{
			m_BtnOk.gameObject.SetActive(true);

			//Boost Lv
			if(WorldManager.instance.m_Player.GetPlayerLevel() > 2)
			{
				m_BtnMarketing.gameObject.SetActive(true);
			}else{
				m_BtnMarketing.gameObject.SetActive(false);
			}

			m_BtnYes.gameObject.SetActive(false);
			m_BtnNo.gameObject.SetActive(false);
			m_BtnAccept.gameObject.SetActive(false);
			m_BtnDouble.gameObject.SetActive(false);
			m_BtnGold.gameObject.SetActive(false);
			m_BtnShop.gameObject.SetActive(false);
			m_BtnAds.gameObject.SetActive(false);
			
			WorldManager.instance.PushBackFunc(OnClickBtnNo);
		}
		else if(MSGBOX_TYPE.IDLE == type)
		{
			m_BtnAccept.gameObject.SetActive(true);

			// Double is offered when either ad provider has a rewarded video ready; this is
			// checked only when the box opens.
			if(m_IronSourceManager.CheckReady() || m_UnityAdsManager.CheckReady(REWARD_TYPE.DOUBLE_IDLE_CASH))
				m_BtnDouble.gameObject.SetActive(true);
			else
				m_BtnDouble.gameObject.SetActive(false);
			
			m_BtnOk.gameObject.SetActive(false);
			m_BtnYes.gameObject.SetActive(false);
			m_BtnNo.gameObject.SetActive(false);
			m_BtnGold.gameObject.SetActive(false);
			m_BtnShop.gameObject.SetActive(false);
			m_BtnMarketing.gameObject.SetActive(false);
			m_BtnAds.gameObject.SetActive(false);

			// Pressing back here takes the plain idle reward, the same as Accept.
			WorldManager.instance.PushBackFunc(OnClickBtnAccept);
		}
		else if(MSGBOX_TYPE.GOLD == type)
		{
			m_BtnGold.gameObject.SetActive(true);
			m_BtnNo.gameObject.SetActive(true);
			
			m_BtnOk.gameObject.SetActive(false);
			m_BtnYes.gameObject.SetActive(false);
			m_BtnDouble.gameObject.SetActive(false);
			m_BtnAccept.gameObject.SetActive(false);
			m_BtnShop.gameObject.SetActive(false);
			m_BtnMarketing.gameObject.SetActive(false);
			m_BtnAds.gameObject.SetActive(false);
			
			WorldManager.instance.PushBackFunc(OnClickBtnNo);
		}
		else if(MSGBOX_TYPE.ADS == type)
		{
			m_BtnAds.gameObject.SetActive(true);
			m_BtnNo.gameObject.SetActive(true);
			
			m_BtnOk.gameObject.SetActive(false);
			m_BtnYes.gameObject.SetActive(false);
			m_BtnGold.gameObject.SetActive(false);
			m_BtnDouble.gameObject.SetActive(false);
			m_BtnAccept.gameObject.SetActive(false);
			m_BtnShop.gameObject.SetActive(false);
			m_BtnMarketing.gameObject.SetActive(false);
			
			WorldManager.instance.PushBackFunc(OnClickBtnNo);
		}

		// Labels are refreshed on every call, and the gold label is set whatever the type.
		SetMsgBoxLabel(title, desc);
		OnOffMsgBox(true);

		// Set after showing; clicks arrive only in later frames, so the new callback is in place
		// before any handler reads it.
		m_CallBackFunc = callBackFunc;
	}

	/// <summary>
	/// Sets the message box label.
	/// </summary>
	/// <param name="title">Label title.</param>
	/// <param name="desc">Label desc.</param>
	private void SetMsgBoxLabel(string title, string desc)
	{
		m_LabelTitle.text = title;
		m_LabelDesc.text = desc;
		m_LabelGold.text = WorldManager.instance.m_DataManager.m_SystemTable.GetCsiUpGold().ToString();
	}

	public void OnOffMsgBox(bool b)
	{
		// Hiding plays no sound and starts no tween.
		m_MsgBox.gameObject.SetActive(b);
		if (b)
		{
			SoundManager.instance.Play(CLIP_NAME.POPUP);
			// The window starts at 0.75 scale and iTween grows it to 1 over 0.1 seconds, with
			// easeOutBack overshooting slightly before it settles.
			m_Window.localScale = new Vector3(0.75f, 0.75f, 0.75f);
			Hashtable args = new Hashtable();
			args.Add("scale", Vector3.one);
			args.Add("time", 0.1f);
			args.Add("easetype", iTween.EaseType.easeOutBack);
			args.Add("islocal", true);
			iTween.ScaleTo(m_Window.gameObject, args);
		}
	}

	// Ok, 확인 버튼을 눌렀을 경우
	private void OnClickBtnOk(GameObject obj)
	{
		SoundManager.instance.Play(CLIP_NAME.TOUCH);
		// Pops the back handler that CreateMgsBox pushed, so each shown box adds and removes one
		// entry.
		WorldManager.instance.PopBackFunc();
		OnOffMsgBox(false);

		if (m_CallBackFunc != null)
			m_CallBackFunc(MSGBOX_TYPE.OK, false);
	}

	// Yes, Npo, 예아니오 버튼을 눌렀을 경우
	private void OnClickBtnYes(GameObject obj)
	{
		SoundManager.instance.Play(CLIP_NAME.TOUCH);
		WorldManager.instance.PopBackFunc();
		OnOffMsgBox(false);

		if (m_CallBackFunc != null)
			m_CallBackFunc(MSGBOX_TYPE.YESNO, true);
	}

	// Yes, Npo, 예아니오 버튼을 눌렀을 경우
	private void OnClickBtnNo(GameObject obj)
	{
		SoundManager.instance.Play(CLIP_NAME.TOUCH);
		// With no callback, No only plays the sound: the box stays open and its back handler stays
		// registered.
		if (m_CallBackFunc != null)
		{
			WorldManager.instance.PopBackFunc();
			OnOffMsgBox(false);
			// Reports YESNO even for the shop, marketing, gold and ads layouts, since their back
			// key also routes here.
			m_CallBackFunc(MSGBOX_TYPE.YESNO, false);
		}
	}
	
	private void OnClickBtnAccept(GameObject obj)
	{
		SoundManager.instance.Play(CLIP_NAME.TOUCH);
		WorldManager.instance.PopBackFunc();
		OnOffMsgBox(false);
		
		if (m_CallBackFunc != null)
			m_CallBackFunc(MSGBOX_TYPE.IDLE, true);
	}

	private void OnClickBtnDouble(GameObject obj)
	{
		SoundManager.instance.Play(CLIP_NAME.TOUCH);
		WorldManager.instance.PopBackFunc();
		OnOffMsgBox(false);
		
		if (m_CallBackFunc != null)
			m_CallBackFunc(MSGBOX_TYPE.IDLE, false);
	}

	/// <summary>
	/// Unlike Ok, Yes, No, Accept and Double, this handler and the ones below play no touch sound.
	/// </summary>
	private void OnClickBtnGold(GameObject obj)
	{
		WorldManager.instance.PopBackFunc();
		OnOffMsgBox(false);
		
		if (m_CallBackFunc != null)
			m_CallBackFunc(MSGBOX_TYPE.GOLD, true);
	}

	private void OnClickBtnShop(GameObject obj)
	{
		WorldManager.instance.PopBackFunc();
		OnOffMsgBox(false);
		
		if (m_CallBackFunc != null)
			m_CallBackFunc(MSGBOX_TYPE.SHOP, true);
	}

	private void OnClickbtnBoost(GameObject obj)
	{
		WorldManager.instance.PopBackFunc();
		OnOffMsgBox(false);
		
		if (m_CallBackFunc != null)
			m_CallBackFunc(MSGBOX_TYPE.MARKETING, true);
	}

	private void OnClickBtnAds(GameObject obj)
	{
		WorldManager.instance.PopBackFunc();
		OnOffMsgBox(false);
		
		if (m_CallBackFunc != null)
			m_CallBackFunc(MSGBOX_TYPE.ADS, true);
	}

	public bool GetActiveMsgBox()
	{
		// Returns false before the first CreateMgsBox call, when no box has been built yet.
		return m_MsgBox == null ? false : m_MsgBox.gameObject.activeSelf;
	}




}
