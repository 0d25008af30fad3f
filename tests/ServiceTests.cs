/*
 * Exercises sign-in, the leaderboard and achievements, rewarded videos, interstitials, paid packs,
 * reset, the rating window and the pause panel links. Most results are checked by counting
 * messages in Log, so each Count assertion fixes how many times a service call happened. The
 * rewarded-video test turns networks off one at a time through their Available flags.
 */
using System.Linq;
using System.Text.RegularExpressions;
using ChartboostSDK;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class ServiceTests : GameTest
{
	int Count (string printed)
	{
		// The text is escaped so it matches literally, and every occurrence in the whole log
		// counts.
		return Regex.Matches (Log.ToString (), Regex.Escape (printed)).Count;
	}

	static CompanyRankController Rank { get { return Scene.Find ("Rank").GetComponent<CompanyRankController> (); } }

	[Fact]
	public void SignInShowsRankAndPointsAndHappensByItselfNextTime ()
	{
		UnityEngine.UI.Shadow shadow = Scene.Find ("SignIn").GetComponent<UnityEngine.UI.Shadow> ();
		// The sign-in button's shadow sits at 0 at 2.2 seconds and at -3 half a second later, and
		// after sign-in it stays at -3.
		Wait (2.2);
		Assert.Equal (0f, shadow.effectDistance.x);
		Wait (0.5);
		Assert.Equal (-3f, shadow.effectDistance.x);
		Tap ("SignIn");
		Assert.False (Shown ("SignIn"));
		Assert.Equal ("Points:0", Text ("Points"));
		Assert.True (Shown ("RankValue"));
		Wait (3);
		Assert.Equal (-3f, shadow.effectDistance.x);
		// A restart connects without a tap and shows the points in place of the button.
		Start ();
		Assert.Equal (GPConnectionState.STATE_CONNECTED, GooglePlayConnection.State);
		Assert.False (Shown ("SignIn"));
		Assert.True (Shown ("Points"));
	}

	[Fact]
	public void PointsAreSubmittedAndTheRankComesFromTheBoard ()
	{
		Company.AddPoints (7);
		Assert.Equal ("Points:7", Rank.TXT_CompanyPoints.text);
		// Before sign-in the points update but the rank reads Unranked.
		Assert.Equal ("Unranked", Rank.TXT_CompanyRank.text);
		Tap ("SignIn");
		Company.AddPoints (1200);
		Assert.Equal ("Points:1,207", Text ("Points"));
		// 7 plus 1,200 makes 1,207, shown with a thousands separator and submitted to the board,
		// which logs rank 1.
		Assert.Equal ("1,207", Text ("RankValue"));
		Tap ("Leaderboard");
		Assert.Equal (1, Count ("leaderboard leaderboard_highscore: rank 1, 1207"));
	}

	[Fact]
	public void SellingListedMaterialsWhileSignedInRaisesTheirAchievements ()
	{
		CompanyMaterials Stock (int id) => Company.CMaterials.Single (m => m.MaterialID == id);
		Stock (1).AddMaterial (12.7f);
		// A sale before sign-in logs no achievement.
		Company.SellMaterial (Stock (1));
		Assert.Equal (0, Count ("achievement"));
		Tap ("SignIn");
		// Seven materials are sold but six achievements are logged, each reporting the 12.7 units
		// as 12.
		foreach (int id in new[] { 1, 2, 3, 4, 7, 12, 15 })
			Stock (id).AddMaterial (12.7f);
		Company.SellAllMaterials ();
		foreach (string achievement in new[] { "sell_crushed_stones", "sell_gravel", "sell_coal", "sell_iron_ore", "sell_bauxide", "sell_titanium" })
			Assert.Equal (1, Count ("achievement " + achievement + " +12 = 12"));
		Assert.Equal (6, Count ("achievement"));
	}

	[Fact]
	public void RewardedVideosPayMoneyOrEnergyFromTheFirstReadyNetwork ()
	{
		// The first video pays 5,000 money; with Unity Ads off, the energy video pays 3, taking
		// energy from 5 to 8.
		Tap ("MoreMoney");
		Tap ("VideoForMoney");
		Assert.Equal ("55,000.00", Text ("Money"));
		Advertisement.Available = false;
		Tap ("VideoForEnergy");
		Assert.Equal ("8", Text ("Energy"));
		// AdMob loads its next video after each; one closed early pays nothing.
		AndroidAdMobController.Available = AndroidAdMobController.WatchedToEnd = false;
		Tap ("VideoForEnergy");
		Assert.Equal ("8", Text ("Energy"));
		Assert.Equal (2, Count ("AdMob: rewarded video shown"));
		// With AdMob off as well, money comes from Chartboost: 55,000 plus 5,000.
		Tap ("VideoForMoney");
		Assert.Equal ("60,000.00", Text ("Money"));
		Assert.Equal ("8", Text ("Energy"));
		Assert.Equal (1, Count ("Chartboost: rewarded video shown"));
		Chartboost.Available = false;
		// Chartboost pays 3 more energy, from 8 to 11, and the next request pays nothing.
		Tap ("VideoForEnergy");
		Assert.Equal ("11", Text ("Energy"));
		Tap ("VideoForEnergy");
		Assert.Equal ("11", Text ("Energy"));
		Assert.Equal (2, Count ("Chartboost: rewarded video shown"));
	}

	[Fact]
	public void AnInterstitialPlaysAfterTenToNineteenPauses ()
	{
		// Each pass waits a second, then pauses and resumes. Openings start at 1, so 10 to 19
		// pauses give 11 to 20.
		int openings = 1;
		while (Count ("interstitial shown") == 0 && openings < 30) {
			Wait (1);
			Key (KeyCode.Escape);
			Key (KeyCode.Escape);
			openings++;
		}
		Wait (1);
		Assert.InRange (openings, 11, 20);
		Assert.Equal (1, Count ("AdMob: interstitial shown"));

		// With AdMob off, an interstitial after a restart goes to Chartboost.
		AndroidAdMobController.Available = false;
		Start ();
		AdvertisingController.Instance.ShowInterstitialAd ();
		Assert.Equal (1, Count ("Chartboost: interstitial shown"));
	}

	[Fact]
	public void PacksAnswerUnpaidAndGrantNothing ()
	{
		Tap ("MoreMoney");
		// Each of the four packs logs one unpaid answer, and money and energy stay unchanged.
		foreach (string pack in new[] { "MoneyPack", "EnergyPack", "MoneyCombiPack", "EnergyCombiPack" })
			Tap (pack);
		Assert.Equal (4, Count ("not paid, nothing granted"));
		Assert.Equal ("50,000.00", Text ("Money"));
		Assert.Equal ("5", Text ("Energy"));
	}

	[Fact]
	public void ResetStartsANewGameAndCancelClosesTheWindow ()
	{
		Tap ("Resume");
		Confirm ("A1", "ExploreLand");
		Confirm ("A1", "BuildMine");
		Company.CMaterials [0].AddMaterial (5f);
		Tap ("StockTab");
		// Escape pauses the game before the reset taps.
		Key (KeyCode.Escape);
		Tap ("Reset");
		Tap ("ResetCancel");
		Assert.False (Shown ("ResetWindow"));
		// Cancel keeps the game: 50,000 minus 5,000 for exploring and 5,000 for the mine.
		Assert.Equal ("40,000.00", Text ("Money"));
		Tap ("Reset");
		Tap ("ResetConfirm");
		// Confirm restores the new-game state: starting money, no buildings or deposits, ten
		// quests and no stock rows shown.
		Assert.Equal ("50,000.00", Text ("Money"));
		Assert.Empty (Rows ("SELECT * FROM MapItemBuildings"));
		Assert.Empty (Rows ("SELECT * FROM MapItemMaterials"));
		Assert.Equal (10, Rows ("SELECT * FROM Quests").Count);
		Assert.False (Scene.Find ("MapItem_A1").GetComponent<MapItem> ().BuildingImage.gameObject.activeSelf);
		Assert.False (Shown ("Material_1"));
		Assert.False (Shown ("ResetWindow"));
	}

	static void Reopen ()
	{
		// Pauses and resumes up to 100 times until the rating window appears, and the test fails
		// if it never does.
		for (int i = 0; i < 100 && !Shown ("RatingWindow"); i++) {
			Key (KeyCode.Escape);
			Key (KeyCode.Escape);
		}
		Assert.True (Shown ("RatingWindow"));
	}

	[Fact]
	public void TheRatingWindowComesOneTimeInThreeUntilRated ()
	{
		int shown = 0;
		// Sixty pause-resume pairs must show the window between 5 and 40 times.
		for (int i = 0; i < 60; i++) {
			Key (KeyCode.Escape);
			Key (KeyCode.Escape);
			shown += Shown ("RatingWindow") ? 1 : 0;
		}
		Assert.InRange (shown, 5, 40);
		Reopen ();
		UnityEngine.UI.Image star = Scene.Find ("Star3").GetComponent<UnityEngine.UI.Image> ();
		var seen = new System.Collections.Generic.HashSet<string> ();
		// Eighteen frames of 1/14 second each must show star 3 with both sprites.
		for (int frame = 0; frame < 18; frame++) {
			Wait (1.0 / 14);
			seen.Add (star.sprite.name);
		}
		Assert.Equal (new[] { "StarBlack", "StarYellow" }, seen.OrderBy (n => n));
		Tap ("RatingClose");
		Assert.False (Shown ("RatingWindow"));
		Reopen ();
		Tap ("Rate");
		Assert.Equal (1, Count ("open URL: https://play.google.com/store/apps/search?q=Tycoon"));
		Assert.Equal (1, PlayerPrefs.GetInt ("RatingButtonClicked"));
		// Once rated, twenty more pause-resume pairs never show the window.
		for (int i = 0; i < 20; i++) {
			Key (KeyCode.Escape);
			Key (KeyCode.Escape);
			Assert.False (Shown ("RatingWindow"));
		}
	}

	[Fact]
	public void PausePanelLinksOpenPagesAndExitQuits ()
	{
		Tap ("MoreMoney");
		Assert.True (Shown ("MoreMoneyPanel"));
		Tap ("MoreMoneyClose");
		Assert.False (Shown ("MoreMoneyPanel"));
		Tap ("HouseAdButton");
		Assert.Equal (1, Count ("AdType=HouseAd"));
		Assert.Equal (1, Count ("open URL: https://play.google.com/store/apps/details?id=com.JaldeRex.AACarWheelsRims"));
		Tap ("DeveloperPage");
		Tap ("SponsoredGame");
		Assert.Equal (1, Count ("open URL: https://play.google.com/store/apps/dev?id="));
		Assert.Equal (1, Count ("open URL: http://sponsored-game.example"));
		// The Application.quitting event serves as the sign that Exit quits.
		bool quit = false;
		Application.quitting += () => quit = true;
		Tap ("Exit");
		Assert.True (quit);
	}
}
