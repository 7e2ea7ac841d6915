/*
 * Shows rewarded video ads through the Unity Ads API and grants the matching reward when a video
 * is watched to the end. Start keeps the object across scene loads and initializes the ad service;
 * CheckReady maps each REWARD_TYPE to a placement id and asks whether it can play. ShowRewardAd
 * sets the ad-pause flag on the section manager, points the shared ShowOptions at the handler for
 * that reward and shows the placement. Each handler grants only on ShowResult.Finished; the
 * construction and dog handlers use values stored earlier through SetConstruction and SetDogCash.
 */
using UnityEngine;
using UnityEngine.Advertisements;

using System.Text;

public class UnityAdsManager : MonoBehaviour
{
    private const string android_game_id = "YOUR_ANDROID_GAME_ID";
    private const string ios_game_id = "YOUR_IOS_GAME_ID";

    /// <summary>
    /// Placement ids passed to IsReady and Show; the first two are constants, the other three are
    /// public static fields.
    /// </summary>
    private const string rewarded_video_id_goldTicket = "reward_gt_1";
    private const string rewarded_video_id_doubleIdleCash = "rewardedVideo";
    public static string rewarded_video_id_construction = "construction";
    public static string rewarded_video_id_dog = "dog";
    public static string rewarded_video_id_boost = "boost";

    /// <summary>
    /// Target of the construction-time reward; while it is null, a finished construction ad reduces
    /// no time.
    /// </summary>
    private Construction m_construction = null;

    /// <summary>
    /// Cash paid by a finished dog ad; 0 until SetDogCash runs, and kept for later ads until set
    /// again.
    /// </summary>
    private int m_dogCash = 0;

    /// <summary>
    /// One options object is reused for every ad; each ShowRewardAd call overwrites its
    /// resultCallback, so the result goes to the handler chosen by the most recent call.
    /// </summary>
    private UnityEngine.Advertisements.ShowOptions m_cShowOptions = new UnityEngine.Advertisements.ShowOptions();

    void Start()
    {
        // Keeps this manager and its stored reward values alive when scenes change.
        DontDestroyOnLoad(this.gameObject);

        // 초기화. game ID는 각 구글과 애플 등록시 부여받는 키값이다.
        Advertisement.Initialize(android_game_id);
    }
    
    public bool CheckReady( REWARD_TYPE rewardType )
    {
        bool bReady = false;

        // Any REWARD_TYPE not listed here leaves bReady false.
        switch (rewardType)
        {
            case REWARD_TYPE.GOLD_TICKET:
                bReady = Advertisement.IsReady(rewarded_video_id_goldTicket);
                break;

            case REWARD_TYPE.DOUBLE_IDLE_CASH:
                bReady = Advertisement.IsReady(rewarded_video_id_doubleIdleCash);
                break;

            case REWARD_TYPE.CONSTRUCTION_TIME:
                bReady = Advertisement.IsReady(rewarded_video_id_construction);
                break;

            case REWARD_TYPE.DOG:
                bReady = Advertisement.IsReady(rewarded_video_id_dog);
                break;

            case REWARD_TYPE.BOOST:
                bReady = Advertisement.IsReady(rewarded_video_id_boost);
                break;
        }

        return bReady;
    }

    public void ShowRewardAd( REWARD_TYPE rewardType )
    {
        Game game = ((Game)MonoSingleton<WorldManager>.instance.GetCurScene());
        // Marks the app pause that the ad brings, so coming back from it offers no idle cash.
        game.GetSectionManager().SetAdsPause(true);
        game = null;

        Destroy(game);

        // Handles the same five types as CheckReady; any other type shows no ad, after the pause
        // flag has already been set.
        if( rewardType == REWARD_TYPE.GOLD_TICKET )
        {
            m_cShowOptions.resultCallback = OnAdsShowResultCallBackGoldTicket;
            Advertisement.Show(rewarded_video_id_goldTicket, m_cShowOptions);
        }
        else if( rewardType == REWARD_TYPE.DOUBLE_IDLE_CASH )
        {
            m_cShowOptions.resultCallback = OnAdsShowResultCallBackDoubleIdleCash;
            Advertisement.Show(rewarded_video_id_doubleIdleCash, m_cShowOptions);
        }
        else if (rewardType == REWARD_TYPE.CONSTRUCTION_TIME)
        {
            m_cShowOptions.resultCallback = OnAdsShowResultCallBackConstructionTime;
            Advertisement.Show(rewarded_video_id_construction, m_cShowOptions);
        }
        else if (rewardType == REWARD_TYPE.DOG)
        {
            m_cShowOptions.resultCallback = OnAdsShowResultCallBackDog;
            Advertisement.Show(rewarded_video_id_dog, m_cShowOptions);
        }
        else if (rewardType == REWARD_TYPE.BOOST)
        {
            m_cShowOptions.resultCallback = OnAdsShowResultCallBackBoost;
            Advertisement.Show(rewarded_video_id_boost, m_cShowOptions);
        }
        
    }

    void OnAdsShowResultCallBackGoldTicket( ShowResult _result )
    {
        switch (_result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                // Passes Define.ADS_REWARD_GOLD to SetGoldTicket, then confirms with an OK-only
                // message box that has no callback.
                MonoSingleton<WorldManager>.instance.m_Player.SetGoldTicket(Define.ADS_REWARD_GOLD, true);
                MonoSingleton<MessageBox>.instance.CreateMgsBox(MonoSingleton<Str>.instance.Get("HQ_popup_upgrade_check_title"), MonoSingleton<Str>.instance.GetString("SYSTEM_RECEIVEDGOLD_1"), MSGBOX_TYPE.OK, null);
                break;
            // Skipped and Failed grant nothing in any handler; they differ only in log level, with
            // failures logged as errors.
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }

    void OnAdsShowResultCallBackDoubleIdleCash( ShowResult _result )
    {
        switch (_result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");

                Game game = ((Game)MonoSingleton<WorldManager>.instance.GetCurScene());

                // Example: a final idle cash of 1500 passes 3000 to SetTotalMoney and shows the
                // same 3000 in the message; totalMoney * 2 is int arithmetic, so values above
                // int.MaxValue / 2 wrap to negative unless checked arithmetic is enabled.
                int totalMoney = game.GetSectionManager().GetFinalIdleCash();
                MonoSingleton<WorldManager>.instance.m_Player.SetTotalMoney(totalMoney * 2, true, true);

                MonoSingleton<SoundManager>.instance.Play(CLIP_NAME.ADD);

                MonoSingleton<MessageBox>.instance.CreateMgsBox( MonoSingleton<Str>.instance.Get( "HQ_popup_upgrade_check_title" ), MonoSingleton<Str>.instance.GetString( "HQ_popup_doubleaccept" ) + "\n\n\n" + MonoSingleton<Str>.instance.GetString( "HQ_popup_cash_2" ) + " " + Util.NumToCommaStr(totalMoney * 2) , MSGBOX_TYPE.OK);
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }

    void OnAdsShowResultCallBackConstructionTime(ShowResult _result)
    {
        switch (_result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");

                if( m_construction != null )
                {
                    m_construction.AdsReduceTime();
                }
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }

    void OnAdsShowResultCallBackDog(ShowResult _result)
    {
        switch (_result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");

                MonoSingleton<SoundManager>.instance.Play(CLIP_NAME.ADD);
                
                // Pays whatever SetDogCash last stored, so SetDogCash has to run before
                // ShowRewardAd(REWARD_TYPE.DOG) for the amount to match.
                MonoSingleton<WorldManager>.instance.m_Player.SetTotalMoney(m_dogCash, true, true);
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }

    void OnAdsShowResultCallBackBoost( ShowResult _result )
    {
        switch (_result)
        {
            case ShowResult.Finished:
                MonoSingleton<SoundManager>.instance.Play(CLIP_NAME.MARKETING);

                MarketingData marketingData;
                // The booster record is built here in code; of its fields, only marketing_code and
                // marketing_second are read below.
                marketingData = new MarketingData();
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

                int[] allSections = MonoSingleton<WorldManager>.instance.m_Player.GetAllSections();
                // Each section the player has gets its own saved entry; with an empty array
                // nothing is saved.
                if (allSections.Length > 0)
                {
                    for (int i = 0; i < allSections.Length; ++i)
                    {
                        PrefMarketingInfo marketingInfo;
                        marketingInfo.marketingIndex = marketingData.marketing_code;
                        marketingInfo.marketingNumber = allSections[i];
                        // Example: with a current Unix time of T, each entry's endTime is T + 20,
                        // the marketing_second value.
                        marketingInfo.endTime = Util.GetNowUnixTimeInt() + marketingData.marketing_second;
                        MonoSingleton<WorldManager>.instance.m_Player.SaveMarketing(marketingInfo);
                    }
                }

                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }

    public void SetConstruction( Construction cons )
    {
        if(m_construction == null)
        {
            m_construction = new Construction();
        }

        // Replaces any earlier target; passing null clears it, and then the construction reward
        // does nothing.
        m_construction = cons;
    }

    public void SetDogCash( int cash )
    {
        // The amount is not checked; it goes unchanged to SetTotalMoney when a dog ad finishes.
        m_dogCash = cash;
    }
}
