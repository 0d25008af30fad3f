// Stand-in for the Stan's Assets Google Analytics plug-in: no network; each call prints the event.
using UnityEngine;

public class AndroidGoogleAnalytics : SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>
{
	public void StartTracking ()
	{
		Debug.Log ("analytics: tracking started");
	}

	public void SetTrackerID (string trackerId)
	{
		Debug.Log ("analytics: tracker " + trackerId);
	}

	public void SendView (string screenName)
	{
		Debug.Log ("analytics: view " + screenName);
	}

	public void EnableAdvertisingIdCollection (bool enable)
	{
		Debug.Log ("analytics: advertising id collection " + enable);
	}

	public void SendEvent (string category, string action, string label, long value = 0)
	{
		Debug.Log ("analytics: event " + category + "/" + action + "/" + label + (value != 0 ? "/" + value : string.Empty));
	}
}
