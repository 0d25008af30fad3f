/*
 * Drives a pause-panel ad slot whose button promotes another app. A click logs the same event to
 * Android Google Analytics and Unity Analytics, then opens that app's store page.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Events;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasRenderer))]
[RequireComponent(typeof(RectTransform))]
public class NativeAdPausePanelController : MonoBehaviour
{
    [Header("Text:")]
    public Text title;
    public Text socialContext;
    [Header("Images:")]
    public Image coverImage;
    public Image iconImage;
    [Header("Buttons:")]
    public Text callToAction;
    public Button callToActionButton;

    void Awake()
    {
        // Clearing first leaves the store link as the button's only click action, whatever was set
        // in the inspector.
        callToActionButton.onClick.RemoveAllListeners();
        callToActionButton.onClick.AddListener(OpenHouseAd);
    }

    private void OpenHouseAd()
    {
        SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Advertisement", "HouseAd", "OpenHouseAd_AACarGame");
        Analytics.CustomEvent("Advertisement", new Dictionary<string, object>
        {
            {"AdType", "HouseAd"},
            {"Provider", "JaldeRex"},
            {"Action", "OpenHouseAd_AACarGame"}
        });
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.JaldeRex.AACarWheelsRims&q=aa");
    }
}
