// Stand-in for Unity's analytics and ads services (UnityEngine.Analytics,
// UnityEngine.Advertisements): no network; each call prints a line of what it did.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
	public static class Analytics
	{
		public static void CustomEvent (string customEventName, IDictionary<string, object> eventData)
		{
			Debug.Log ("analytics: " + customEventName + " " + string.Join (", ", eventData.Select (kv => kv.Key + "=" + kv.Value)));
		}
	}
}

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		/// <summary>A test may make Unity Ads unavailable.</summary>
		public static bool Available = true;

		public static bool IsReady (string placementId)
		{
			return Available;
		}

		/// <summary>The video plays to its end.</summary>
		public static void Show (string placementId, ShowOptions options)
		{
			Debug.Log ("Unity Ads: " + placementId + " shown to the end");
			options.resultCallback (ShowResult.Finished);
		}
	}
}
