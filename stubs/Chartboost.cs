// Stand-in for the Chartboost ads SDK (ChartboostSDK): no network. Caching makes an ad available
// and raises its did-cache event; showing raises display (interstitial) or complete (rewarded
// video). Each call prints a line.
using System;
using UnityEngine;

namespace ChartboostSDK
{
	public class CBLocation
	{
		public static readonly CBLocation Default = new CBLocation ();
	}

	public class CBMediation
	{
		public static readonly CBMediation AdMob = new CBMediation ();
	}

	public static class Chartboost
	{
		/// <summary>A test may make Chartboost unavailable: then nothing caches.</summary>
		public static bool Available = true;

		public static event Action<CBLocation> didCacheInterstitial;
		public static event Action<CBLocation> didDisplayInterstitial;
		public static event Action<CBLocation> didClickInterstitial;
		public static event Action<CBLocation> didCloseInterstitial;
		public static event Action<CBLocation, int> didCompleteRewardedVideo;
		public static event Action<CBLocation> didCacheRewardedVideo;
		public static event Action<CBLocation> didClickRewardedVideo;

		static bool autoCache, interstitialCached, rewardedVideoCached;

		public static void setAutoCacheAds (bool autoCacheAds)
		{
			autoCache = autoCacheAds;
		}

		/// <summary>
		/// The real SDK passes the mediator and version on to its native side; here both are
		/// ignored.
		/// </summary>
		public static void setMediation (CBMediation mediator, string version)
		{
		}

		public static void cacheInterstitial (CBLocation location)
		{
			interstitialCached = Available;
			if (interstitialCached && didCacheInterstitial != null)
				didCacheInterstitial (location);
		}

		public static void cacheRewardedVideo (CBLocation location)
		{
			rewardedVideoCached = Available;
			if (rewardedVideoCached && didCacheRewardedVideo != null)
				didCacheRewardedVideo (location);
		}

		public static bool hasInterstitial (CBLocation location)
		{
			return interstitialCached;
		}

		public static bool hasRewardedVideo (CBLocation location)
		{
			return rewardedVideoCached;
		}

		public static void showInterstitial (CBLocation location)
		{
			Debug.Log ("Chartboost: interstitial shown");
			interstitialCached = false;
			if (didDisplayInterstitial != null)
				didDisplayInterstitial (location);
			if (autoCache)
				cacheInterstitial (location);
		}

		public static void showRewardedVideo (CBLocation location)
		{
			Debug.Log ("Chartboost: rewarded video shown");
			rewardedVideoCached = false;
			// The reward passed is always 0 here; the real SDK reports the reward set up for the
			// location.
			if (didCompleteRewardedVideo != null)
				didCompleteRewardedVideo (location, 0);
			if (autoCache)
				cacheRewardedVideo (location);
		}
	}
}
