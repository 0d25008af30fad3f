/*
 * Shows ads from three networks and pays in-game rewards for finished rewarded videos.
 * Interstitials come from AdMob, through AndroidAdMobController, when it has one loaded, and
 * otherwise from Chartboost. Rewarded videos try Unity Ads first, then AdMob, then Chartboost.
 * Flags set by AdMob callbacks decide whether the AdMob branches are taken, and RewardedVideoFor
 * tells the later AdMob and Chartboost completions whether to pay money or energy. Every payout
 * goes through AddUserMoney or AddUserEnergy, which credit Company and log the event to two
 * analytics services.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;

using SA.Common.Pattern;
using ChartboostSDK;

public class AdvertisingController : JaldeRexSingleton<AdvertisingController> {

    /// <summary>
    /// These ad unit IDs are handed to AndroidAdMobController in Start, and only the Android ones
    /// are passed there.
    /// </summary>
    private const string REWARDED_VIDEO_AD_UNIT_ID_ANDROID = "YOUR_REWARDED_VIDEO_AD_UNIT_ID_ANDROID";
    private const string REWARDED_VIDEO_AD_UNIT_ID_iOS = "YOUR_REWARDED_VIDEO_AD_UNIT_ID_IOS";

    private const string INTERSTISIALS_AD_UNIT_ID_ANDROID = "YOUR_INTERSTITIAL_AD_UNIT_ID_ANDROID";
    private const string INTERSTISIALS_AD_UNIT_ID_iOS = "YOUR_INTERSTITIAL_AD_UNIT_ID_IOS";

    /// <summary>
    /// Set when AdMob reports a loaded interstitial and cleared when one opens; ShowInterstitialAd
    /// uses it to pick AdMob over Chartboost.
    /// </summary>
    bool Google_Ad_IsLoaded;
    /// <summary>
    /// Set by HandleOnRewardedVideoLoaded and checked second in both rewarded-video show methods,
    /// after Unity Ads.
    /// </summary>
    bool Google_IsRewardedVideoAdReady = false;
    /// <summary>
    /// Set by HandleOnRewarded and read and reset on close, so one AdMob view pays at most once.
    /// </summary>
    bool Google_IsRewarded = false;

    /// <summary>
    /// Holds "Money" or "Energy". It defaults to "Money", so a Chartboost completion before any
    /// show request pays money.
    /// </summary>
    string RewardedVideoFor = "Money";

	void Awake () {
        // Awake runs before Start, so the Chartboost callbacks are attached before Start asks
        // Chartboost to cache ads.
        SetupChartboostDelegates();	
	}
	
	// Use this for initialization
	void Start () {

        // Caching at the default location lets hasInterstitial and hasRewardedVideo report true
        // when the show methods check them later.
        Chartboost.setAutoCacheAds(true);
        Chartboost.setMediation(CBMediation.AdMob, "1.0");
        Chartboost.cacheRewardedVideo(CBLocation.Default);
        Chartboost.cacheInterstitial(CBLocation.Default);

         
        // When the AdMob controller is already initialized, only the unit IDs are set; otherwise
        // Init receives the interstitial ID and the rewarded ID is set after it.
        if (Singleton<AndroidAdMobController>.Instance.IsInited)
        {
            Singleton<AndroidAdMobController>.Instance.SetInterstisialsUnitID(INTERSTISIALS_AD_UNIT_ID_ANDROID);
            Singleton<AndroidAdMobController>.Instance.SetRewardedVideoAdUnitID(REWARDED_VIDEO_AD_UNIT_ID_ANDROID);
        }
        else
        {
            Singleton<AndroidAdMobController>.Instance.Init(INTERSTISIALS_AD_UNIT_ID_ANDROID);
            Singleton<AndroidAdMobController>.Instance.SetRewardedVideoAdUnitID(REWARDED_VIDEO_AD_UNIT_ID_ANDROID);
        }
        
        // The handlers are attached before the first loads are requested below.
        Singleton<AndroidAdMobController>.Instance.OnInterstitialLoaded += OnInterstisialsLoaded;
        Singleton<AndroidAdMobController>.Instance.OnInterstitialOpened += OnInterstisialsOpen;
        Singleton<AndroidAdMobController>.Instance.OnInterstitialClosed += OnInterstisialsClose;
        Singleton<AndroidAdMobController>.Instance.OnRewardedVideoLoaded += HandleOnRewardedVideoLoaded;
        Singleton<AndroidAdMobController>.Instance.OnRewardedVideoAdClosed += HandleOnRewardedVideoAdClosed;
        Singleton<AndroidAdMobController>.Instance.OnRewarded += HandleOnRewarded;

        Singleton<AndroidAdMobController>.Instance.LoadRewardedVideo();
        Singleton<AndroidAdMobController>.Instance.LoadInterstitialAd();

    }


    void SetupChartboostDelegates()
    {
        Chartboost.didCacheInterstitial += didCacheInterstitial;
        Chartboost.didDisplayInterstitial += didDisplayInterstitial;
        Chartboost.didClickInterstitial += didClickInterstitial;
        Chartboost.didCloseInterstitial += didCloseInterstitial;

        Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
        Chartboost.didCacheRewardedVideo += didCacheRewardedVideo;
        Chartboost.didClickRewardedVideo += didClickRewardedVideo;
    }

    /// <summary>
    /// The Chartboost events are reached through the type rather than an instance, so without these
    /// removals a destroyed controller would still be invoked.
    /// </summary>
    void OnDestroy()
    {
        Chartboost.didCacheInterstitial -= didCacheInterstitial;
        Chartboost.didDisplayInterstitial -= didDisplayInterstitial;
        Chartboost.didClickInterstitial -= didClickInterstitial;
        Chartboost.didCloseInterstitial -= didCloseInterstitial;

        Chartboost.didCompleteRewardedVideo -= didCompleteRewardedVideo;
        Chartboost.didCacheRewardedVideo -= didCacheRewardedVideo;
        Chartboost.didClickRewardedVideo -= didClickRewardedVideo;

        Singleton<AndroidAdMobController>.Instance.OnInterstitialLoaded -= OnInterstisialsLoaded;
        Singleton<AndroidAdMobController>.Instance.OnInterstitialOpened -= OnInterstisialsOpen;
        Singleton<AndroidAdMobController>.Instance.OnInterstitialClosed -= OnInterstisialsClose;
        Singleton<AndroidAdMobController>.Instance.OnRewardedVideoLoaded -= HandleOnRewardedVideoLoaded;
        Singleton<AndroidAdMobController>.Instance.OnRewardedVideoAdClosed -= HandleOnRewardedVideoAdClosed;
        Singleton<AndroidAdMobController>.Instance.OnRewarded -= HandleOnRewarded;
    }


    /// <summary>
    /// Each click or display handler sends the same facts twice: a Google Analytics event and a
    /// Unity Analytics custom event with AdType, Provider and Action.
    /// </summary>
    void didClickRewardedVideo(CBLocation obj)
    {
        Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Advertisement", "RewardedVideo", "Chartboost:Click");

        Analytics.CustomEvent("Advertisement", new Dictionary<string, object>
		{
            { "AdType", "RewardedVideo" },
            { "Provider", "Chartboost" },
			{ "Action", "Click" }
		});

    }

    void didCacheRewardedVideo(CBLocation obj)
    {
        
    }

    void didCloseInterstitial(CBLocation obj)
    {
        
    }

    void didClickInterstitial(CBLocation obj)
    {
        Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Advertisement", "Interstitial", "Chartboost:Click");

        Analytics.CustomEvent("Advertisement", new Dictionary<string, object>
		{
            { "AdType", "Interstitial" },
            { "Provider", "Chartboost" },
			{ "Action", "Click" }
		});
    }

    void didDisplayInterstitial(CBLocation obj)
    {
        Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Advertisement", "Interstitial", "Chartboost:Display");

        Analytics.CustomEvent("Advertisement", new Dictionary<string, object>
		{
            { "AdType", "Interstitial" },
            { "Provider", "Chartboost" },
			{ "Action", "Display" }
		});
    }

    void didCacheInterstitial(CBLocation obj)
    {
        
    }

    /// <summary>
    /// The reward amount passed by Chartboost is ignored, and the amount comes from GameSettings
    /// instead. For example, when ShowRewardedVideoForEnergy fell through to Chartboost,
    /// RewardedVideoFor is "Energy" and energy is paid.
    /// </summary>
    void didCompleteRewardedVideo(CBLocation location, int reward)
    {
        if (RewardedVideoFor == "Money")
        {
            AddUserMoney("Chartboost");
        }
        else
        {
            AddUserEnergy("Chartboost");
        }
    }

    /// <summary>
    /// Requests the next interstitial right away, so a later ShowInterstitialAd can use AdMob again
    /// once it loads.
    /// </summary>
    void OnInterstisialsClose()
    {
        Singleton<AndroidAdMobController>.Instance.LoadInterstitialAd();
    }

    void OnInterstisialsLoaded()
    {
        Google_Ad_IsLoaded = true;
    }

    void OnInterstisialsOpen()
    {
        // Clearing the flag on open keeps ShowInterstitialAd from calling AdMob again until the
        // reload reports a new ad.
        Google_Ad_IsLoaded = false;

        Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Advertisement", "Interstitial", "AdMob:Display");

        Analytics.CustomEvent("Advertisement", new Dictionary<string, object>
		{
            { "AdType", "Interstitial" },
            { "Provider", "AdMob" },
			{ "Action", "Display" }
		});

    }

    void HandleOnRewardedVideoAdClosed(){
        // The ready flag is cleared and the next video requested, so requests fall through to
        // Chartboost until AdMob reports the new load.
        Google_IsRewardedVideoAdReady = false;
        Singleton<AndroidAdMobController>.Instance.LoadRewardedVideo();

        // Paid only when AdMob reported the video watched to its end.
        if (!Google_IsRewarded)
        {
            return;
        }
        Google_IsRewarded = false;

        if (RewardedVideoFor == "Money")
        {
            AddUserMoney("AdMob");
        }
        else
        {
            AddUserEnergy("AdMob");
        }
    }

    /// <summary>
    /// Only marks the view as earned; the payout waits for HandleOnRewardedVideoAdClosed.
    /// </summary>
    void HandleOnRewarded(){
        Google_IsRewarded = true;
    }

    void HandleOnRewardedVideoLoaded(){
        Google_IsRewardedVideoAdReady = true;
    }

    /// <summary>
    /// When neither network has an ad ready, nothing is shown and no callback follows.
    /// </summary>
    public void ShowInterstitialAd()
    {
        if (Google_Ad_IsLoaded)
        {
            Singleton<AndroidAdMobController>.Instance.ShowInterstitialAd();
        }
        else if (Chartboost.hasInterstitial(CBLocation.Default))
        {
            Chartboost.showInterstitial(CBLocation.Default);
        }
    }

    public void ShowRewardedVideoForMoney()
    {
        // Set before a provider is chosen, because the AdMob and Chartboost payouts read it later;
        // Unity Ads instead gets a callback bound to money.
        RewardedVideoFor = "Money";
        if (Advertisement.IsReady("rewardedVideo"))
        {
            ShowOptions options = new ShowOptions{resultCallback = UnityAdsHandleShowResultForMoney};
            Advertisement.Show("rewardedVideo", options);
        }
        else if (Google_IsRewardedVideoAdReady)
        {
            Singleton<AndroidAdMobController>.Instance.ShowRewardedVideo();
        }
        else if (Chartboost.hasRewardedVideo(CBLocation.Default))
        {
            Chartboost.showRewardedVideo(CBLocation.Default);
        }
    }

    /// <summary>
    /// Only a finished view pays; Skipped and Failed give nothing.
    /// </summary>
    void UnityAdsHandleShowResultForMoney(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Skipped:
                // none
                break;

            case ShowResult.Failed:
                break;

            case ShowResult.Finished:
                AddUserMoney("UnityAds");
                break;
        }
    }

    public void ShowRewardedVideoForEnergy()
    {
        // Mirrors ShowRewardedVideoForMoney, but marks the request as energy and binds the energy
        // callback for Unity Ads.
        RewardedVideoFor = "Energy";
        if (Advertisement.IsReady("rewardedVideo"))
        {
            ShowOptions options = new ShowOptions { resultCallback = UnityAdsHandleShowResultForEnergy };
            Advertisement.Show("rewardedVideo", options);
        }
        else if (Google_IsRewardedVideoAdReady)
        {
            Singleton<AndroidAdMobController>.Instance.ShowRewardedVideo();
        }
        else if (Chartboost.hasRewardedVideo(CBLocation.Default))
        {
            Chartboost.showRewardedVideo(CBLocation.Default);
        }
    }

    /// <summary>
    /// As with money, only a finished Unity Ads view adds energy.
    /// </summary>
    void UnityAdsHandleShowResultForEnergy(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Skipped:
                // none
                break;

            case ShowResult.Failed:
                break;

            case ShowResult.Finished:
                AddUserEnergy("UnityAds");
                break;
        }
    }

    /// <summary>
    /// The amount is read from GameSettings at payout time. The Google label joins the provider
    /// straight onto the currency, so with a bonus of 50, "AdMob" gives "AdMobMoney:50".
    /// </summary>
    void AddUserMoney(string Provider)
    {
        JaldeRexSingleton<Company>.Instance.AddMoney(JaldeRexSingleton<GameSettings>.Instance.VideoWatchBonus_Money);

        Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Advertisement", "RewardedVideo", Provider + "Money:" + JaldeRexSingleton<GameSettings>.Instance.VideoWatchBonus_Money);

        Analytics.CustomEvent("Advertisement", new Dictionary<string, object>
		{
            { "AdType", "RewardedVideo" },
            { "Provider", Provider },
			{ "Currency", "Money" },
            { "Value", JaldeRexSingleton<GameSettings>.Instance.VideoWatchBonus_Money }

		});
    }

    /// <summary>
    /// Same steps as AddUserMoney, using the energy bonus and the "Energy" labels.
    /// </summary>
    void AddUserEnergy(string Provider)
    {
        JaldeRexSingleton<Company>.Instance.AddEnergy(JaldeRexSingleton<GameSettings>.Instance.VideoWatchBonus_Energy);

        Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Advertisement", "RewardedVideo", Provider + "Energy:" + JaldeRexSingleton<GameSettings>.Instance.VideoWatchBonus_Energy);

        Analytics.CustomEvent("Advertisement", new Dictionary<string, object>
		{
            { "AdType", "RewardedVideo" },
            { "Provider", Provider },
			{ "Currency", "Energy" },
            { "Value", JaldeRexSingleton<GameSettings>.Instance.VideoWatchBonus_Energy }
		});
    }
}
