/*
 * Handles Google Play sign-in and leaderboard display. Rank and points stay hidden, and a pulsing
 * login button is shown, until a player connects. A stored ConnectionSate flag makes Start
 * reconnect automatically. Every change in company points submits the new total as a score and
 * updates the shown points and rank text.
 */
using System;
using SA.Common.Pattern;
using UnityEngine;
using UnityEngine.UI;

public class CompanyRankController : JaldeRexSingleton<CompanyRankController>
{
    public Text TXT_CompanyRank;
    public Text TXT_CompanyPoints;
    public GameObject LoginButton;
    public Shadow LoginButtonShadow;
    public Image LoginImage;
    public Sprite GooglePlayServices;
    public Sprite iOSGameCenter;
    int ShadowEffectsID;
    /// <summary>
    /// Starting from ShadowEffectsID 0, MarkLoginButton alternates: (0,0) is shown for 0.5 seconds,
    /// then (-3,-3) for 2 seconds.
    /// </summary>
    public Vector2[] ShadowEffects = new Vector2[2] { new Vector2(-3, -3), new Vector2(0, 0) };
    float MarkLoginButtonEffectSpeed = 2.0f;
    string LeaderBoardName = "leaderboard_highscore";
    string LeaderBoardID = "YOUR_LEADERBOARD_ID";

    void Awake()
    {
        GooglePlayConnection.ActionPlayerConnected += this.OnPlayerConnected;
        GooglePlayConnection.ActionPlayerDisconnected += this.OnPlayerDisconnected;
        GooglePlayManager.ActionLeaderboardsLoaded += GooglePlayManager_ActionLeaderboardsLoaded;
        Company.OnCompanyPointsChanged += Company_OnCompanyPointsChanged;
    }

    void OnDestroy()
    {
        GooglePlayConnection.ActionPlayerConnected -= this.OnPlayerConnected;
        GooglePlayConnection.ActionPlayerDisconnected -= this.OnPlayerDisconnected;
        GooglePlayManager.ActionLeaderboardsLoaded -= GooglePlayManager_ActionLeaderboardsLoaded;
        GooglePlayManager.ActionScoreSubmited -= GooglePlayManager_ActionScoreSubmited;
        Company.OnCompanyPointsChanged -= Company_OnCompanyPointsChanged;
    }

    void Start()
    {
        TXT_CompanyRank.gameObject.SetActive(false);
        TXT_CompanyPoints.gameObject.SetActive(false);
        #region Platform Settings
        LoginButton.SetActive(true);
        LoginImage.sprite = GooglePlayServices;
        #endregion
        Invoke("MarkLoginButton", MarkLoginButtonEffectSpeed);
        // An existing connection skips the login step. A previous successful connection triggers a
        // fresh connect attempt.
        if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED)
        {
            OnPlayerConnected();
        }
        else if (PlayerPrefs.GetInt("ConnectionSate", 0) == 1)
        {
            LoginUser();
        }
    }

    void Company_OnCompanyPointsChanged(int IntValue)
    {
        SubmitScore(IntValue);
    }

    public void ShowLeaderboardUI()
    {
        GooglePlayManager.Instance.ShowLeaderBoard(LeaderBoardName);
    }

    public void SubmitScore(long Hiscore)
    {
        TXT_CompanyPoints.text = "Points:" + Hiscore.ToString("N0");
        // Removing the handler before adding it keeps exactly one registration however many scores
        // are submitted.
        GooglePlayManager.ActionScoreSubmited -= GooglePlayManager_ActionScoreSubmited;
        GooglePlayManager.ActionScoreSubmited += GooglePlayManager_ActionScoreSubmited;
        GooglePlayManager.Instance.SubmitScore(LeaderBoardName, Hiscore);
    }

    void GooglePlayManager_ActionScoreSubmited(GP_LeaderboardResult result)
    {
        if (result.IsSucceeded)
        {
            Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("GameBehavior", "PlayerAction", "ScoreSubmited");
            // On success, the rank text receives the player's all-time global score value.
            TXT_CompanyRank.text = result.Leaderboard.GetCurrentPlayerScore(GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL).LongScore.ToString("N0");
        }
        else
        {
            TXT_CompanyRank.text = "Unranked";
        }
    }

    void MarkLoginButton()
    {
        if (ShadowEffectsID == 0)
        {
            ShadowEffectsID = 1;
            Invoke("MarkLoginButton", MarkLoginButtonEffectSpeed / 4f);
        }
        else
        {
            ShadowEffectsID = 0;
            Invoke("MarkLoginButton", MarkLoginButtonEffectSpeed);
        }
        LoginButtonShadow.effectDistance = ShadowEffects[ShadowEffectsID];
    }

    public void LoginUser()
    {
        GooglePlayConnection.Instance.Connect();
    }

    private void OnPlayerConnected()
    {
        Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("GameBehavior", "PlayerAction", "OnPlayerConnected");
        // The flag is set so that later starts reconnect on their own. The login button's pulse
        // stops here.
        PlayerPrefs.SetInt("ConnectionSate", 1);
        LoginButton.SetActive(false);
        TXT_CompanyRank.gameObject.SetActive(true);
        TXT_CompanyPoints.gameObject.SetActive(true);
        GooglePlayManager.Instance.LoadLeaderBoards();
        CancelInvoke("MarkLoginButton");
    }

    void GooglePlayManager_ActionLeaderboardsLoaded(GooglePlayResult obj)
    {
        if (obj.IsSucceeded)
        {
            // Looks up the board by LeaderBoardID, while submission uses LeaderBoardName. A null
            // score leaves the text as it was.
            var pScore = GooglePlayManager.Instance.GetLeaderBoard(LeaderBoardID).GetCurrentPlayerScore(GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL);
            if (pScore != null)
            {
                TXT_CompanyRank.text = pScore.Rank.ToString("N0");
            }
        }
    }
    private void OnPlayerDisconnected()
    {
        TXT_CompanyRank.gameObject.SetActive(false);
        TXT_CompanyPoints.gameObject.SetActive(false);
        LoginButton.SetActive(true);
        // The stored ConnectionSate flag is not cleared here, so the next Start still tries to
        // connect.
        Invoke("MarkLoginButton", MarkLoginButtonEffectSpeed);
    }
}
