/*
 * Checks a new game's database and screen, the upgrade and reload on continue, pause and speed
 * control, the game clock and its saving, and the tab layout. The clock starts at 01.01.2000 01:00
 * and at speed 1 moves one game minute per real second, and CompanyDate counts those minutes.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void NewGameBuildsTheDatabaseAndShowsTheCompanyPaused ()
	{
		Assert.Equal ("50,000.00", Text ("Money"));
		Assert.Equal ("5", Text ("Energy"));
		Assert.Equal ("01.01.2000 | 01:00", Text ("Date"));
		// A new game creates 108 tiles, 24 materials with empty stock and ten quests on materials
		// 1 to 10, and stores DBVersion 1.
		Assert.Equal (108, Rows ("SELECT * FROM MapItems").Count);
		Assert.Equal (24, Rows ("SELECT * FROM Materials").Count);
		Assert.Equal (24, Rows ("SELECT * FROM CompanyMaterials WHERE MaterialCount=0").Count);
		Assert.Equal (50000.0, Rows ("SELECT Money FROM Company") [0] ["Money"]);
		Assert.Equal (new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 }, Rows ("SELECT QuestMaterialID FROM Quests ORDER BY QuestMaterialID").Select (r => (int)r ["QuestMaterialID"]));
		Assert.Equal (1, PlayerPrefs.GetInt ("DBVersion"));
		Assert.False (Game.GameRunning);
		Assert.True (Shown ("PausePanel"));
	}

	[Fact]
	public void ContinueUpgradesOnceThenKeepsTheGameAsLeft ()
	{
		Tap ("Resume");
		Confirm ("A1", "ExploreLand");
		Confirm ("A1", "BuildMine");
		Wait (6);
		int savedDate = (int)Rows ("SELECT CompanyDate FROM Company") [0] ["CompanyDate"];

		// The first restart raises DBVersion to 2 and adds ten quests, 20 in all, keeping the
		// money and the mine. The second restart leaves 20, so the upgrade runs once.
		Start ();
		Assert.Equal (2, PlayerPrefs.GetInt ("DBVersion"));
		Assert.Equal (20, Rows ("SELECT * FROM Quests").Count);
		Assert.True (Game.GameRunning);
		Assert.Equal ("40,000.00", Text ("Money"));
		Image building = Scene.Find ("MapItem_A1").GetComponent<MapItem> ().BuildingImage;
		Assert.True (building.gameObject.activeSelf && building.sprite.name == "Mine");
		Assert.Equal (Company.getFormatedCompanyDate ().ToString ("dd.MM.yyyy | HH:mm"), Text ("Date"));
		// The date carries on from the saved minute instead of starting over.
		Assert.True (savedDate > 0 && Company.CompanyDate >= savedDate);

		Start ();
		Assert.Equal (20, Rows ("SELECT * FROM Quests").Count);
		Assert.True (Game.GameRunning);
		Assert.Equal ("40,000.00", Text ("Money"));
	}

	[Fact]
	public void AReloadedSceneLeavesTheOldObjectsOutOfTheStaticEvents ()
	{
		Tap ("Resume");
		Confirm ("D9", "ExploreSea");
		Confirm ("D9", "BuildOilPlatform");
		// Reloads the scene, then drives tiles, material bars, the stock tab, ticking and reset on
		// the new objects. The last tap checks that tile selection still works afterwards.
		Scene.Load (Folder);
		Tap ("MapItem_D9");
		Tap ("MaterialBar(Clone)[1]");
		Tap ("StockTab");
		Wait (3);
		Key (KeyCode.Escape);
		Tap ("Reset");
		Tap ("ResetConfirm");
		Tap ("MapItem_D9");
		Assert.True (Scene.Find ("MapItem_D9").GetComponent<MapItem> ().SelectAnimation.activeSelf);
	}

	[Fact]
	public void PauseShowsThePanelExactlyWhilePausedAndStopsTheClock ()
	{
		Tap ("Resume");
		Assert.True (Game.GameRunning);
		Assert.False (Shown ("PausePanel"));
		Key (KeyCode.Escape);
		Assert.True (Shown ("PausePanel"));
		int date = Company.CompanyDate;
		// While paused the clock stands still; after Backspace, three seconds add three minutes.
		Wait (3);
		Assert.Equal (date, Company.CompanyDate);
		Key (KeyCode.Backspace);
		Assert.False (Shown ("PausePanel"));
		Wait (3);
		Assert.Equal (date + 3, Company.CompanyDate);
		Key (KeyCode.Menu);
		Assert.True (Shown ("PausePanel"));
		// Tapping Money closes the pause panel, and tapping Energy opens it again with the game
		// stopped.
		Tap ("Money");
		Assert.False (Shown ("PausePanel"));
		Tap ("Energy");
		Assert.True (Shown ("PausePanel"));
		Assert.False (Game.GameRunning);
	}

	[Fact]
	public void SpeedIconCyclesAndTheClockMovesBySpeedMinutes ()
	{
		Tap ("Resume");
		Image icon = Scene.Find ("Speed").GetComponent<Image> ();
		Assert.Equal ("Speed1", icon.sprite.name);
		// Speeds cycle 1, 5, 30, 1, each with its own icon; at 5, two seconds add ten minutes.
		Tap ("Speed");
		Assert.Equal (5, Game.GameSpeed);
		Assert.Equal ("Speed5", icon.sprite.name);
		int date = Company.CompanyDate;
		Wait (2);
		Assert.Equal (date + 10, Company.CompanyDate);
		Tap ("Speed");
		Assert.Equal ("Speed30", icon.sprite.name);
		Tap ("Speed");
		Assert.Equal (1, Game.GameSpeed);
		Assert.Equal ("Speed1", icon.sprite.name);
	}

	[Fact]
	public void ClockAdvancesIsSavedEveryFiveSecondsAndComesBack ()
	{
		Tap ("Resume");
		// Twelve seconds give 01:12; with a save every five seconds, the stored minute lies
		// between 7 and 12.
		Wait (12);
		Assert.Equal ("01.01.2000 | 01:12", Text ("Date"));
		int saved = (int)Rows ("SELECT CompanyDate FROM Company") [0] ["CompanyDate"];
		Assert.InRange (saved, 7, 12);
		Start ();
		// The game runs on from the saved date; the first frame's tick adds a minute.
		Assert.Equal (new System.DateTime (2000, 1, 1, 1, 0, 0).AddMinutes (saved + 1).ToString ("dd.MM.yyyy | HH:mm"), Text ("Date"));
	}

	[Fact]
	public void LeftSideTakesTheRestOfThePanelAndTabsShowOnePanel ()
	{
		// The expected width delta is 800 minus 480, which is 320.
		Assert.Equal (800f - 480f, Scene.Find ("LeftSide").GetComponent<RectTransform> ().sizeDelta.x);
		Assert.True (Shown ("MapFieldPanel"));
		Tap ("StockTab");
		// Each tab shows its own panel and hides the others.
		Assert.True (Shown ("StockPanel") && !Shown ("MapFieldPanel") && !Shown ("QuestPanel"));
		Tap ("QuestTab");
		Assert.True (Shown ("QuestPanel") && !Shown ("StockPanel") && !Shown ("MapFieldPanel"));
		Tap ("MapTab");
		Assert.True (Shown ("MapFieldPanel") && !Shown ("QuestPanel"));
	}
}
