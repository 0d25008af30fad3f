// Stand-in for the Stan's Assets AdMob plug-in: no network. Loading an ad raises its loaded event,
// an interstitial opens and closes, a rewarded video rewards and closes at its end. Each call
// prints a line.
using System;
using UnityEngine;

public class AndroidAdMobController : SA.Common.Pattern.Singleton<AndroidAdMobController>
{
	/// <summary>A test may make AdMob unavailable: then no ad loads.</summary>
	public static bool Available = true;

	/// <summary>A test may have the user close a rewarded video early: then it rewards nothing.</summary>
	public static bool WatchedToEnd = true;

	public event Action OnInterstitialLoaded;
	public event Action OnInterstitialOpened;
	public event Action OnInterstitialClosed;
	public event Action OnRewardedVideoLoaded;
	public event Action OnRewarded;
	public event Action OnRewardedVideoAdClosed;

	public bool IsInited { get; private set; }

	public void Init (string interstitialUnitId)
	{
		IsInited = true;
		Debug.Log ("AdMob: init with interstitial unit " + interstitialUnitId);
	}

	public void SetInterstisialsUnitID (string unitId)
	{
		Debug.Log ("AdMob: interstitial unit " + unitId);
	}

	public void SetRewardedVideoAdUnitID (string unitId)
	{
		Debug.Log ("AdMob: rewarded video unit " + unitId);
	}

	public void LoadInterstitialAd ()
	{
		if (Available && OnInterstitialLoaded != null)
			OnInterstitialLoaded ();
	}

	public void LoadRewardedVideo ()
	{
		if (Available && OnRewardedVideoLoaded != null)
			OnRewardedVideoLoaded ();
	}

	public void ShowInterstitialAd ()
	{
		Debug.Log ("AdMob: interstitial shown");
		if (OnInterstitialOpened != null)
			OnInterstitialOpened ();
		if (OnInterstitialClosed != null)
			OnInterstitialClosed ();
	}

	public void ShowRewardedVideo ()
	{
		Debug.Log ("AdMob: rewarded video shown" + (WatchedToEnd ? "" : ", closed early"));
		if (WatchedToEnd && OnRewarded != null)
			OnRewarded ();
		if (OnRewardedVideoAdClosed != null)
			OnRewardedVideoAdClosed ();
	}
}
