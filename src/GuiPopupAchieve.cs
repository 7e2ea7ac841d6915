using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PrefData;

public class GuiPopupAchieve : MonoBehaviour {
	private GuiManager_Game m_GuiManager_Game;

	private UnityAdsManager m_UnityAdsManager;
	private IronSourceManager m_IronSourceManager;

	private Transform myTF;

	private UIGrid m_Grid;
	private UIScrollView m_ScrollView;

	private GameObject m_ResItemAchieve;

	private List<ItemAchieve> m_ListAchieveItem;


	private readonly string root = "Anchor_Center/Window/";

	private Dictionary<BTN_NAME, BtnData> m_BtnAchieve;

	private bool checkRewardFacebook;
	private bool checkRewardInstagram;
	private bool checkRewardTwitter;
	private bool checkRewardRateUs;

	private bool b_clickFacebook;
	private bool b_openWeb;
	private bool leftApp;

	public void Init(GuiManager_Game guiGame){
		m_GuiManager_Game = guiGame;

		m_UnityAdsManager = GameObject.Find("AdsManager").GetComponent<UnityAdsManager> ();
		m_IronSourceManager = GameObject.Find("AdsManager").GetComponent<IronSourceManager> ();

		myTF = gameObject.GetComponent<Transform> ();

		m_Grid = myTF.Find (root + "ScrollVewAchieve/Grid").GetComponent<UIGrid> ();
		m_ScrollView = myTF.Find (root + "ScrollVewAchieve").GetComponent<UIScrollView> ();

		InitCheckSnsReward ();
		InitBtnAchieve ();

		InitResourceLoad ();
		InitButtonEvent ();

		InitAchieveLoad ();

		OnOffGuiPopupAchieve (false);
	}
	private void InitCheckSnsReward(){
		PrefCheckSnsReward info = new PrefCheckSnsReward ();
		info.checkRewardFacebook = true;
		info.checkRewardInstagram = true;
		info.checkRewardTwitter = true;
		info.checkRewardRateUs = true;
			
		MonoSingleton<PrefManager>.instance.LoadPrefCheckSnsReward (ref info);
		checkRewardFacebook = info.checkRewardFacebook;
		checkRewardInstagram = info.checkRewardInstagram;
		checkRewardTwitter = info.checkRewardTwitter;
		checkRewardRateUs = info.checkRewardRateUs;

	}


	private void InitResourceLoad(){
	
		if (null == m_ResItemAchieve) {
			m_ResItemAchieve = Resources.Load ("[Prefabs]/[Gui]/ItemAchieve")as GameObject;
		}

	}

	private void InitButtonEvent(){
		if (null != myTF) {
			
			UIEventListener buttonEvent;

			buttonEvent = myTF.Find (root + "BtnSection/BtnClose").gameObject.AddComponent<UIEventListener> ();
			buttonEvent.onClick = OnClickClosePopupAchieve;


			buttonEvent = myTF.Find ("Anchor_Center/Background").gameObject.AddComponent<UIEventListener> ();
			buttonEvent.onClick = OnClickClosePopupAchieve;

		}

	}

	public enum BTN_NAME{
		BTN_ADS1,
		BTN_ADS2,
		BTN_RATEUS,
		BTN_FACEBOOK,  
		BTN_FACEBOOK_B, 
		BTN_TWITTER,
		BTN_TWITTER_B,
		BTN_INSTAGRAM,
		BTN_INSTAGRAM_B,

	}

	private void InitBtnAchieve(){

		m_BtnAchieve = new Dictionary<BTN_NAME, BtnData> ();

		BtnData btnData = new BtnData(myTF.Find (root + "MarketSection/BtnMarket01"));
		m_BtnAchieve.Add (BTN_NAME.BTN_ADS1, btnData);

		btnData = new BtnData(myTF.Find (root + "MarketSection/BtnMarket02"));
		m_BtnAchieve.Add (BTN_NAME.BTN_ADS2, btnData);

		btnData = new BtnData(myTF.Find (root + "MarketSection/BtnMarket03"));
		m_BtnAchieve.Add (BTN_NAME.BTN_RATEUS, btnData);

		btnData = new BtnData(myTF.Find (root + "MarketSection/BtnMarket04"));
		m_BtnAchieve.Add (BTN_NAME.BTN_FACEBOOK, btnData);

		btnData = new BtnData(myTF.Find (root + "MarketSection/BtnMarket04b"));
		m_BtnAchieve.Add (BTN_NAME.BTN_FACEBOOK_B, btnData);

		btnData = new BtnData(myTF.Find (root + "MarketSection/BtnMarket05"));
		m_BtnAchieve.Add (BTN_NAME.BTN_INSTAGRAM, btnData);

		btnData = new BtnData(myTF.Find (root + "MarketSection/BtnMarket05b"));
		m_BtnAchieve.Add (BTN_NAME.BTN_INSTAGRAM_B, btnData);

		btnData = new BtnData(myTF.Find (root + "MarketSection/BtnMarket06"));
		m_BtnAchieve.Add (BTN_NAME.BTN_TWITTER, btnData);

		btnData = new BtnData(myTF.Find (root + "MarketSection/BtnMarket06b"));
		m_BtnAchieve.Add (BTN_NAME.BTN_TWITTER_B, btnData);


		m_BtnAchieve [BTN_NAME.BTN_ADS1].SetBtnOnclickEvent (OnClickBtnADS1);
		m_BtnAchieve [BTN_NAME.BTN_ADS2].SetBtnOnclickEvent (OnClickBtnADS2);
		m_BtnAchieve [BTN_NAME.BTN_RATEUS].SetBtnOnclickEvent (OnClickBtnRateUs);
		m_BtnAchieve [BTN_NAME.BTN_FACEBOOK].SetBtnOnclickEvent (OnClickBtnFacebook);
		m_BtnAchieve [BTN_NAME.BTN_FACEBOOK_B].SetBtnOnclickEvent (OnClickBtnFacebook);
		m_BtnAchieve [BTN_NAME.BTN_INSTAGRAM].SetBtnOnclickEvent (OnClickBtnInstagram);
		m_BtnAchieve [BTN_NAME.BTN_INSTAGRAM_B].SetBtnOnclickEvent (OnClickBtnInstagram);
		m_BtnAchieve [BTN_NAME.BTN_TWITTER].SetBtnOnclickEvent (OnClickBtnTwitter);
		m_BtnAchieve [BTN_NAME.BTN_TWITTER_B].SetBtnOnclickEvent (OnClickBtnTwitter);


		m_BtnAchieve [BTN_NAME.BTN_RATEUS].OnOffBtn (checkRewardRateUs);
		m_BtnAchieve [BTN_NAME.BTN_FACEBOOK].OnOffBtn (checkRewardFacebook);
		m_BtnAchieve [BTN_NAME.BTN_FACEBOOK_B].OnOffBtn (!checkRewardFacebook);
		m_BtnAchieve [BTN_NAME.BTN_INSTAGRAM].OnOffBtn (checkRewardInstagram);
		m_BtnAchieve [BTN_NAME.BTN_INSTAGRAM_B].OnOffBtn (!checkRewardInstagram);
		m_BtnAchieve [BTN_NAME.BTN_TWITTER].OnOffBtn (checkRewardTwitter);
		m_BtnAchieve [BTN_NAME.BTN_TWITTER_B].OnOffBtn (!checkRewardTwitter);

	}
	private void InitAchieveLoad(){
	
		if (false == MonoSingleton<PrefManager>.instance.CheckPrefAchieve ()) {

			List<int> list = new List<int> ();
			List<PrefAchieveInfo> listAchive = new List<PrefAchieveInfo> ();
			
			MonoSingleton<WorldManager>.instance.m_DataManager.m_AchieveTable.GetInitAchiveKey (ref list);
		
			for (int i = 0; i < list.Count; ++i) {
				PrefAchieveInfo info;
				info.achieveIndex = list [i];
				info.isComplete = false;
				listAchive.Add (info);
			}

			MonoSingleton<PrefManager>.instance.SavePrefAchieve (listAchive);

		}

	}
		

	public void OnOffGuiPopupAchieve(bool b){
		

		NGUITools.SetActiveChildren (this.gameObject, b);

		if (b) {
		MonoSingleton<SoundManager>.instance.Play (CLIP_NAME.POPUP);
		}
	
		if (!b) {
			MonoSingleton<WorldManager>.instance.PopBackFunc ();
		}
	}
		
	public void OnClickClosePopupAchieve(GameObject obj){
	
		if (null != obj) {
			Util.DirOnClickUI (obj);
		}
		MonoSingleton<SoundManager>.instance.Play (CLIP_NAME.TOUCH);

		ReleaseAchieveItem ();

		m_GuiManager_Game.m_Game.ResetCamera ();
		OnOffGuiPopupAchieve (false);
	}


	public void OnClickBtnADS1(GameObject obj){
		
		if (m_UnityAdsManager.CheckReady (REWARD_TYPE.GOLD_TICKET)) {
			m_UnityAdsManager.ShowRewardAd (REWARD_TYPE.GOLD_TICKET);
		} else {
		
			MonoSingleton<MessageBox>.instance.CreateMgsBox (MonoSingleton<Str>.instance.Get ("HQ_popup_upgrade_check_title"), MonoSingleton<Str>.instance.GetString ("REWARD_READY_ADS_1") + "\n\n" + MonoSingleton<Str>.instance.GetString ("REWARD_READY_ADS_2") , MSGBOX_TYPE.OK);

		}

	}

	public void OnClickBtnADS2(GameObject obj){
		if (m_IronSourceManager.CheckReady ()) {
			m_IronSourceManager.ShowRewardAd (REWARD_TYPE.GOLD_TICKET);
		} else {
			MonoSingleton<MessageBox>.instance.CreateMgsBox (MonoSingleton<Str>.instance.Get ("HQ_popup_upgrade_check_title"), MonoSingleton<Str>.instance.GetString ("REWARD_READY_ADS_1") + "\n\n" + MonoSingleton<Str>.instance.GetString ("REWARD_READY_ADS_2"), MSGBOX_TYPE.OK);

		}
	}

	public void OnClickBtnRateUs(GameObject obj){
		float f = Time.timeSinceLevelLoad;
		#if UNITY_ANDROID
		Application.OpenURL ("market://details?id=com.example.shopgame");
		#elif UNITY_IPHONE
		Application.OpenURL("itms-apps://itunes.apple.com/app/id0000000000");
		#endif	

		if (checkRewardRateUs) {

			checkRewardRateUs = false;
		
			m_BtnAchieve [BTN_NAME.BTN_RATEUS].OnOffBtn (checkRewardRateUs);
		
			MonoSingleton<WorldManager>.instance.m_Player.SetGoldTicket (Define.SNS_REWARD_GOLD, true);

			SavePrefCheckSnsReward ();
		
			MonoSingleton<MessageBox>.instance.CreateMgsBox (MonoSingleton<Str>.instance.Get ("HQ_popup_upgrade_check_title"), MonoSingleton<Str>.instance.GetString ("SYSTEM_RECEIVEDGOLD_5"), MSGBOX_TYPE.OK);

		}

	}

	public void OnClickBtnFacebook(GameObject obj){

		b_clickFacebook = true;

		StartCoroutine (OpenFacebookPage());

	}






	public void OnClickBtnInstagram(GameObject obj){
	
		float f = Time.timeSinceLevelLoad;
		Application.OpenURL ("instagram://user?username=example_shop");
		if ((Time.timeSinceLevelLoad - f) <= 1.0f) {
			Application.OpenURL("https://www.instagram.com/example_shop/");
		}

		if (checkRewardInstagram) {
		
			checkRewardInstagram = false;

			m_BtnAchieve [BTN_NAME.BTN_INSTAGRAM].OnOffBtn (checkRewardInstagram);
			m_BtnAchieve [BTN_NAME.BTN_INSTAGRAM_B].OnOffBtn (!checkRewardInstagram);

			MonoSingleton<WorldManager>.instance.m_Player.SetGoldTicket (Define.SNS_REWARD_GOLD, true);

			SavePrefCheckSnsReward ();

			MonoSingleton<MessageBox>.instance.CreateMgsBox (MonoSingleton<Str>.instance.Get ("HQ_popup_upgrade_check_title"), MonoSingleton<Str>.instance.GetString ("SYSTEM_RECEIVEDGOLD_5"), MSGBOX_TYPE.OK);
		
		}

	}
	public void OnClickBtnTwitter(GameObject obj){

		float f = Time.timeSinceLevelLoad;

		Application.OpenURL ("twitter://user?screen_name=example_shop");
		if ((Time.timeSinceLevelLoad - f) <= 1.0f) {
			Application.OpenURL("https://twitter.com/example_shop");
		}

		if (checkRewardTwitter) {

			checkRewardTwitter = false;

			m_BtnAchieve [BTN_NAME.BTN_TWITTER].OnOffBtn (checkRewardTwitter);
			m_BtnAchieve [BTN_NAME.BTN_TWITTER_B].OnOffBtn (!checkRewardTwitter);

			MonoSingleton<WorldManager>.instance.m_Player.SetGoldTicket (Define.SNS_REWARD_GOLD, true);

			SavePrefCheckSnsReward ();

			MonoSingleton<MessageBox>.instance.CreateMgsBox (MonoSingleton<Str>.instance.Get ("HQ_popup_upgrade_check_title"), MonoSingleton<Str>.instance.GetString ("SYSTEM_RECEIVEDGOLD_5"), MSGBOX_TYPE.OK);

		}

	}

	public void OpenGuiPopupAchieve(){
		
		if( null != myTF){
			MonoSingleton<WorldManager>.instance.PushBackFunc (OnClickClosePopupAchieve);

			List<PrefAchieveInfo> listAchieveInfo = new List<PrefAchieveInfo> ();
			MonoSingleton<PrefManager>.instance.LoadPrefAchieve (ref listAchieveInfo);

			ReleaseAchieveItem ();

			for (int i = 0; i < listAchieveInfo.Count; ++i) {

				UpdateAchieveItem (i, listAchieveInfo [i]);

			}
			m_Grid.repositionNow = true;

			OnOffGuiPopupAchieve (true);

			m_ScrollView.ResetPosition ();

		}
	}
		

	public void ReleaseAchieveItem(){
		
		if (null != m_ListAchieveItem) {
			for (int i = 0; i < m_ListAchieveItem.Count; ++i) {
				m_ListAchieveItem [i].Release ();

			}
		}
	}

	public void UpdateNextAchieve(){
	
		if (null != myTF) {
		
			List<PrefAchieveInfo> listAchieveInfo = new List<PrefAchieveInfo> ();

				MonoSingleton<PrefManager>.instance.LoadPrefAchieve (ref listAchieveInfo);

				ReleaseAchieveItem ();

				for (int i = 0; i < listAchieveInfo.Count; ++i) {

					UpdateAchieveItem (i, listAchieveInfo [i]);

				}
				m_Grid.Reposition ();

		}

	}

	public void UpdateAchieveItem(int index, PrefAchieveInfo info){
	
		if (null == m_ListAchieveItem) {
			m_ListAchieveItem = new List<ItemAchieve> ();
		}

		if (m_ListAchieveItem.Count > index) {

			if (false == m_ListAchieveItem [index].ISACITVE) {
				m_ListAchieveItem [index].UpdateItem (info);
			}

		} else {
		
			GameObject go = Instantiate (m_ResItemAchieve);
			go.transform.parent = m_Grid.transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;

			ItemAchieve script = go.AddComponent<ItemAchieve> ();
			script.Init (info);

			m_ListAchieveItem.Add (script);

		}

	}

	public void LockScroll(bool b){
		m_ScrollView.enabled = b;
	}

	private void SavePrefCheckSnsReward(){
		PrefCheckSnsReward info = new PrefCheckSnsReward ();
		info.checkRewardFacebook = checkRewardFacebook;
		info.checkRewardInstagram = checkRewardInstagram;
		info.checkRewardTwitter = checkRewardTwitter;
		info.checkRewardRateUs = checkRewardRateUs;
			
		MonoSingleton<PrefManager>.instance.SavePrefCheckSnsReward (info);
	}


	IEnumerator OpenFacebookPage(){
		
		#if UNITY_ANDROID
		Application.OpenURL ("fb://page/000000000000000");
		#elif UNITY_IPHONE
		Application.OpenURL("fb://profile/000000000000000");
		#endif

		yield return new WaitForSeconds (0.2f);
	
		if (leftApp) {
		
			leftApp = false;

		} else {

			b_openWeb = true;

			Application.OpenURL ("https://www.facebook.com/example_shop/");
		}
			
		if (checkRewardFacebook) {

			checkRewardFacebook = false;

			m_BtnAchieve [BTN_NAME.BTN_FACEBOOK].OnOffBtn (checkRewardFacebook);
			m_BtnAchieve [BTN_NAME.BTN_FACEBOOK_B].OnOffBtn (!checkRewardFacebook);

			MonoSingleton<WorldManager>.instance.m_Player.SetGoldTicket (Define.SNS_REWARD_GOLD, true);
			SavePrefCheckSnsReward ();

			MonoSingleton<MessageBox>.instance.CreateMgsBox (MonoSingleton<Str>.instance.Get ("HQ_popup_upgrade_check_title"), MonoSingleton<Str>.instance.GetString ("SYSTEM_RECEIVEDGOLD_5"), MSGBOX_TYPE.OK);

		}
	}




	private void OnApplicationPause(bool pause) {
	
		if (pause) {
			if (b_clickFacebook) {
				
				leftApp = true;

			}



		} else {
			
			if (b_clickFacebook) {
				
				b_clickFacebook = false;
			
				if (b_openWeb) {
				
					b_openWeb = false;
					leftApp = false;
					
				}

			}

		}
	}

}
