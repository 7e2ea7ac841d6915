using UnityEngine;

/// <summary>
/// Rewarded-video front end for ironSource. The reward for a completed ad is decided by
/// curRewardType, which ShowRewardAd sets before the ad plays, so only one reward request can be
/// pending at a time.
/// </summary>
public class IronSourceManager : MonoBehaviour {

	public static string android_appKey = "YOUR_ANDROID_APP_KEY";
	public static string ios_appKey = "YOUR_IOS_APP_KEY";

	public static string uniqueUserId;

	public static string placement_DoubleIdleCash = "Double_Offline";
	public static string placement_GoldTicket = "Reward_Menu_GT";
	public static string placement_Construction = "Construction";
	public static string placement_Dog = "Dog";
	public static string placement_Boost = "Boost";

	REWARD_TYPE curRewardType;

	string curPlacement;

	Construction m_construction;
	int m_dogCash;

	string m_appKey = "";

	void Start () {
		DontDestroyOnLoad(gameObject);

		// Only the Android key is ever chosen here, on every platform.
		m_appKey = android_appKey;

		uniqueUserId = SystemInfo.deviceUniqueIdentifier;

		string advertisingId = IronSource.Agent.getAdvertiserId();

		// setUserId runs before init, so the SDK is given the device identifier from the start.
		IronSource.Agent.validateIntegration();
		IronSource.Agent.setUserId(uniqueUserId);

		// SDK init
		IronSource.Agent.init( m_appKey, IronSourceAdUnits.REWARDED_VIDEO);

		// Add Rewarded Video Events
		IronSourceEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
		// Handlers are added once in Start; the object survives scene loads, so this runs a single
		// time and rewards are not granted twice.
		IronSourceEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
		IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += RewardedVideoAvailabilityChangedEvent;
		IronSourceEvents.onRewardedVideoAdStartedEvent += RewardedVideoAdStartedEvent;
		IronSourceEvents.onRewardedVideoAdEndedEvent += RewardedVideoAdEndedEvent;
		IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
		IronSourceEvents.onRewardedVideoAdShowFailedEvent += RewardedVideoAdShowFailedEvent;
	}

	//Invoked when the RewardedVideo ad view has opened.
	//Your Activity will lose focus. Please avoid performing heavy 
	//tasks till the video ad will be closed.
	void RewardedVideoAdOpenedEvent ()
	{
	}
	//Invoked when the RewardedVideo ad view is about to be closed.
	//Your activity will now regain its focus.
	void RewardedVideoAdClosedEvent ()
	{
	}
	//Invoked when there is a change in the ad availability status.
	//@param - available - value will change to true when rewarded videos are available. 
	//You can then show the video by calling showRewardedVideo().
	//Value will change to false when no videos are available.
	void RewardedVideoAvailabilityChangedEvent (bool available)
	{
		bool rewardedVideoAvailability = available;
	}
	//Invoked when the video ad starts playing. 
	void RewardedVideoAdStartedEvent ()
	{
	}
	//Invoked when the video ad finishes playing. 
	void RewardedVideoAdEndedEvent ()
	{
	}
	//Invoked when the user completed the video and should be rewarded. 
	//@param - placement - placement object which contains the reward data
	void RewardedVideoAdRewardedEvent (IronSourcePlacement placement)
	{
		// This switches on the type saved at show time, not on the placement argument, so a reward
		// is routed by whichever ShowRewardAd call came last.
		switch(curRewardType)
		{
		case REWARD_TYPE.GOLD_TICKET:
			{
				WorldManager.instance.m_Player.SetGoldTicket(Define.ADS_REWARD_GOLD, true);
				MonoSingleton<MessageBox>.instance.CreateMgsBox(Str.instance.Get("HQ_popup_upgrade_check_title"), Str.instance.GetString("SYSTEM_RECEIVEDGOLD_1"), MSGBOX_TYPE.OK);
			}
			break;
		case REWARD_TYPE.DOUBLE_IDLE_CASH:
			{
				// The doubled amount is read when the reward arrives, not when the ad was
				// requested; ret*2 is credited, for example 1,500 idle cash credits 3,000.
				Game m_game = (Game)WorldManager.instance.GetCurScene();
				int ret = m_game.GetSectionManager().GetFinalIdleCash();
				m_game = null;
				Destroy(m_game);
				WorldManager.instance.m_Player.SetTotalMoney(ret*2, true, true);
				SoundManager.instance.Play(CLIP_NAME.ADD);
				MonoSingleton<MessageBox>.instance.CreateMgsBox(Str.instance.Get("HQ_popup_upgrade_check_title"), Str.instance.GetString("HQ_popup_doubleaccept")+"\n\n\n"+Str.instance.GetString("HQ_popup_cash_2")+" "+Util.NumToCommaStr(ret*2), MSGBOX_TYPE.OK);
			}
			break;
		case REWARD_TYPE.CONSTRUCTION_TIME:
			{
				// With no construction set, the reward is spent with no effect.
				if(m_construction != null)
				{
					m_construction.AdsReduceTime();
				}
			}
			break;
		case REWARD_TYPE.DOG:
			{
				SoundManager.instance.Play(CLIP_NAME.ADD);
				// Grants the amount last passed to SetDogCash, or 0 if SetDogCash was never
				// called.
				WorldManager.instance.m_Player.SetTotalMoney(m_dogCash,true,true);
			}
			break;
		case REWARD_TYPE.BOOST:
			{
				SoundManager.instance.Play(CLIP_NAME.MARKETING);

				MarketingData marketingData = new MarketingData();

				// A fixed section booster made in code rather than taken from the table;
				// marketing_second is 20, so each boost ends 20 seconds after the reward.
				marketingData.marketing_code = 5000001;
				marketingData.marketing_name_id = string.Empty;
				marketingData.marketing_des_id = string.Empty;
				marketingData.marketing_type = MARKETING_TYPE.SECTION_BOOSTER;
				marketingData.marketing_icon = string.Empty;
				marketingData.marketing_scticon = string.Empty;
				marketingData.marketing_btnimg = string.Empty;
				marketingData.marketing_second = 20;
				marketingData.marketing_value = 1000;
				marketingData.marketing_purchase = 0;

				int[] allSections = WorldManager.instance.m_Player.GetAllSections();
				if (allSections.Length > 0)
				{
					// Every owned section gets its own saved entry; when
					// GetAllSections returns no sections, nothing is saved.
					for(int i=0; i<allSections.Length; ++i)
					{
						PrefMarketingInfo preInfo;
						preInfo.marketingIndex = marketingData.marketing_code;
						preInfo.marketingNumber = allSections[i];
						preInfo.endTime = Util.GetNowUnixTimeInt() + marketingData.marketing_second;
						WorldManager.instance.m_Player.SaveMarketing(preInfo);
					}
				}
			}
			break;
		}
	}
	//Invoked when the Rewarded Video failed to show
	//@param description - string - contains information about the failure.
	void RewardedVideoAdShowFailedEvent (IronSourceError error)
	{
	}

	public bool CheckReady()
	{
		return IronSource.Agent.isRewardedVideoAvailable();
	}
	/// <summary>
	/// Does nothing when no video is ready, so the caller gets no reward and no failure signal.
	/// </summary>
	public void ShowRewardAd(REWARD_TYPE rewardType)
	{
		if(IronSource.Agent.isRewardedVideoAvailable())
		{
			// A value outside the five cases leaves the previous curRewardType in place.
			switch(rewardType)
			{
			case REWARD_TYPE.GOLD_TICKET:
				curRewardType = REWARD_TYPE.GOLD_TICKET;
				break;
			case REWARD_TYPE.DOUBLE_IDLE_CASH:
				curRewardType = REWARD_TYPE.DOUBLE_IDLE_CASH;
				break;
			case REWARD_TYPE.CONSTRUCTION_TIME:
				curRewardType = REWARD_TYPE.CONSTRUCTION_TIME;
				break;
			case REWARD_TYPE.DOG:
				curRewardType = REWARD_TYPE.DOG;
				break;
			case REWARD_TYPE.BOOST:
				curRewardType = REWARD_TYPE.BOOST;
				break;
			}
			Game m_game = (Game)WorldManager.instance.GetCurScene();
			// Marks the app pause that the ad brings, so coming back from it offers no idle cash.
			m_game.GetSectionManager().SetAdsPause(true);
			m_game = null;
			Destroy(m_game);
			IronSource.Agent.showRewardedVideo(SelectPlacement());
		}
	}
	public string SelectPlacement()
	{
		// Same rule as above: a type with no case returns the previously chosen placement.
		switch(curRewardType)
		{
		case REWARD_TYPE.GOLD_TICKET:
			curPlacement = IronSourceManager.placement_GoldTicket;
			break;
		case REWARD_TYPE.DOUBLE_IDLE_CASH:
			curPlacement = IronSourceManager.placement_DoubleIdleCash;
			break;
		case REWARD_TYPE.CONSTRUCTION_TIME:
			curPlacement = IronSourceManager.placement_Construction;
			break;
		case REWARD_TYPE.DOG:
			curPlacement = IronSourceManager.placement_Dog;
			break;
		case REWARD_TYPE.BOOST:
			curPlacement = IronSourceManager.placement_Boost;
			break;
		}
		return curPlacement;
	}
	/// <summary>
	/// Holds the construction that CONSTRUCTION_TIME rewards act on; the last call wins.
	/// </summary>
	public void SetConstruction(Construction cons)
	{
		if(null == m_construction)
		{
			m_construction = new Construction();
		}
		m_construction = cons;
	}
	public void SetDogCash(int cash)
	{
		m_dogCash = cash;
	}
	/// <summary>
	/// Passes app pause and resume to the SDK, which follows the app lifecycle.
	/// </summary>
	void OnApplicationPause(bool isPaused) 
	{
		IronSource.Agent.onApplicationPause(isPaused);
	}
}
