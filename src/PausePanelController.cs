/*
 * Manages the pause panel's sub-windows. Each time the panel is enabled, it may ask for a rating
 * and may show an interstitial ad.
 */
using UnityEngine;

public class PausePanelController : MonoBehaviour
{
    public GameObject ResetWindow;
    public GameObject MoreMoneyEnergyPanel;
    public GameObject RatingWindow;
    /// <summary>
    /// Counts panel openings since the last interstitial. It lives only in this instance and is not
    /// saved.
    /// </summary>
    int startCount;

    public void OpenRatingPage()
    {
        // Once this flag is set, checkRating never shows the prompt again.
        PlayerPrefs.SetInt("RatingButtonClicked", 1);
        Application.OpenURL("https://play.google.com/store/apps/search?q=Tycoon&details?id=com.FenleDex.MiningIndustryEmpire&Source=InGameRatingButton");
        CloseRatingPanel();
    }

    public void CloseRatingPanel()
    {
        RatingWindow.SetActive(false);
    }

    void OnEnable()
    {
        CloseRatingPanel();
        CloseResetWindow();
        CloseMoreMoneyEnergyPanel();
        // Called by name after 0.75 seconds, so renaming LoadAdvertising breaks the call without a
        // compile error.
        Invoke("LoadAdvertising", 0.75f);
        
        checkRating();
    }

    void checkRating()
    {
        if (JaldeRexSingleton<Company>.Instance.CompanyLevel >= 1 && PlayerPrefs.GetInt("RatingButtonClicked", 0) == 0)
        {
            // Range with ints excludes 3, so 2 comes up one time in three.
            int randomRate = UnityEngine.Random.Range(0, 3);
            if (randomRate == 2)
            {
                RatingWindow.SetActive(true);
            }
        }
    }

    public void LoadAdvertising()
    {
        // The threshold is rerolled on every call from 10 to 19, so the gap between ads varies.
        // After an ad, the count restarts at 1.
        if (startCount >= UnityEngine.Random.Range(10, 20))
        {
            startCount = 0;
            JaldeRexSingleton<AdvertisingController>.Instance.ShowInterstitialAd();
        }
        startCount++;
    }

    public void OpenMoreMoneyEnergyPanel()
    {
        MoreMoneyEnergyPanel.SetActive(true);
    }

    public void CloseMoreMoneyEnergyPanel()
    {
        MoreMoneyEnergyPanel.SetActive(false);
    }

    public void CloseResetWindow()
    {
        ResetWindow.SetActive(false);
    }

    public void OpenResetWindow()
    {
        ResetWindow.SetActive(true);
    }
}
