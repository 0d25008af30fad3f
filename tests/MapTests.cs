/*
 * Drives the map screen by tapping named scene objects, then checks on-screen texts and active
 * flags, database rows, and MapItem and Company fields. Each test starts from a resumed new game
 * with 50,000 money, so the money figures chain: land exploration costs 5,000, sea exploration
 * 10,000, a mine 5,000, an oil well 10,000 and an oil platform 25,000. BuildingID 0 is the mine, 1
 * the oil well and 2 the oil platform, matching the sprite names the tests read.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MapTests : GameTest
{
	/// <summary>
	/// Paths start from these panel roots where a short name such as Level or Title appears in more
	/// than one window.
	/// </summary>
	const string MapPanel = "Canvas/GamePanel/LeftSide/MapFieldPanel/";
	const string UpdatePanel = "Canvas/UpdateWindow/UpdatePanel/";
	const string InfoPanel = "Canvas/InformationWindow/InformationPanel/";

	public MapTests ()
	{
		// The new game opens paused behind the pause panel, so every map test resumes first.
		Tap ("Resume");
	}

	static MapItem Tile (string coordinate)
	{
		// Tiles are named MapItem_ plus their grid coordinate, such as MapItem_A1.
		return Scene.Find ("MapItem_" + coordinate).GetComponent<MapItem> ();
	}

	static string[] Buttons ()
	{
		// Filters a fixed list by what is shown, so an expected array must keep this order, such
		// as ExploreSea before BuildMine.
		return new[] { "ExploreLand", "ExploreSea", "BuildMine", "UpgradeMine", "BuildOilWell", "UpgradeOilWell", "BuildOilPlatform", "UpgradeOilPlatform" }.Where (Shown).ToArray ();
	}

	[Fact]
	public void SelectingATileMovesTheSelectionAndOffersItsExploration ()
	{
		// C7 allows both explorations, A1 only land and D9 only sea, and the other tests in this
		// file pick these tiles for that reason.
		Tap ("MapItem_C7");
		Assert.True (Tile ("C7").SelectAnimation.activeSelf);
		Assert.Contains ("C7", Text ("SelectedField"));
		Assert.Equal (new[] { "ExploreLand", "ExploreSea" }, Buttons ());
		Tap ("MapItem_A1");
		Assert.False (Tile ("C7").SelectAnimation.activeSelf);
		Assert.True (Tile ("A1").SelectAnimation.activeSelf);
		Assert.Equal (new[] { "ExploreLand" }, Buttons ());
		Tap ("MapItem_D9");
		Assert.Equal (new[] { "ExploreSea" }, Buttons ());
	}

	[Fact]
	public void ADialogsButtonMayOpenTheNextDialog ()
	{
		// The OK callback opens a second dialog in the same window, so the title read afterwards
		// shows whether the second dialog is still open after the first one closed.
		ConfirmationController.Instance.SetConfirmationWindow ("First", "", 0f, "OK", () => ConfirmationController.Instance.SetConfirmationWindow ("Second", "", 0f, "OK"));
		Tap ("ConfirmOK");
		Assert.Equal ("Second", Text ("ConfirmationPanel/Title"));
		InformationWindowController.Instance.SetInformationWindow ("First", "", null, () => InformationWindowController.Instance.SetInformationWindow ("Second", ""));
		Tap ("InfoCancel");
		Assert.Equal ("Second", Text (InfoPanel + "Title"));
	}

	[Fact]
	public void LandExplorationCostsAndListsFiveLandMaterials ()
	{
		Tap ("MapItem_A1");
		Tap ("ExploreLand");
		// Cancelling charges nothing and writes no deposits; only OK takes the 5,000, leaving
		// 45,000.
		Assert.Equal ("BUY $ 5,000.00", Text ("Price"));
		Tap ("ConfirmCancel");
		Assert.Equal ("50,000.00", Text ("Money"));
		Assert.Empty (Rows ("SELECT * FROM MapItemMaterials"));

		Tap ("ExploreLand");
		Tap ("ConfirmOK");
		Assert.Equal ("45,000.00", Text ("Money"));
		var rows = Rows ("SELECT * FROM MapItemMaterials INNER JOIN Materials ON MapItemMaterials.MaterialID = Materials.MaterialID WHERE MapItemID=?", Tile ("A1").MapItemID);
		Assert.Equal (5, rows.Select (r => r ["MaterialName"]).Distinct ().Count ());
		// Every land deposit belongs to building 0, the mine, and needs a level of at most 10.
		Assert.All (rows, r => Assert.True ((int)r ["ResourceBuildingID"] == 0 && (int)r ["NeedResourceBuildingLevel"] <= 10));
		string[] listed = Scene.Texts ().Where (t => t.path.Contains ("MaterialBar") && t.path.EndsWith ("/Name")).Select (t => t.text).ToArray ();
		// Both lists are sorted because the bars need not follow the database order.
		Assert.Equal (rows.Select (r => (string)r ["MaterialName"]).OrderBy (n => n), listed.OrderBy (n => n));
		// An exploration scores 2 points and sets the tile's land flag on screen and in the
		// MapItems row.
		Assert.Equal (2, Company.CompanyPoints);
		Assert.True (Tile ("A1").Exploration_Land_Point.activeSelf);
		Assert.Equal (1, Rows ("SELECT Exploration_Land FROM MapItems WHERE Coordinate='A1'") [0] ["Exploration_Land"]);
	}

	[Fact]
	public void SeaExplorationFindsGasAndPetroleum ()
	{
		// Sea exploration costs 10,000, so 50,000 falls to 40,000.
		Confirm ("D9", "ExploreSea");
		Assert.Equal ("40,000.00", Text ("Money"));
		Assert.Equal (new[] { "Natural Gas", "Petroleum" }, Tile ("D9").FieldMaterials.Select (m => m.MaterialName).OrderBy (n => n));
		Assert.Equal (2, Company.CompanyPoints);
		// With sea explored and land not explored, D9 offers only the platform.
		Assert.Equal (new[] { "BuildOilPlatform" }, Buttons ());
	}

	[Fact]
	public void AMineIsBuiltOnExploredLand ()
	{
		Confirm ("A1", "ExploreLand");
		Tap ("BuildMine");
		// The build dialog's text depends on the random deposits: the material list when any
		// deposit needs mine level 1, a warning otherwise.
		bool extractable = Tile ("A1").FieldMaterials.Any (m => m.NeedResourceBuildingLevel == 1);
		Assert.Contains (extractable ? "Extractable Materials" : "WARNING", Text ("Description"));
		Tap ("ConfirmOK");
		// 45,000 after exploring minus 5,000 for the mine; the build adds one point to the
		// exploration's two.
		Assert.Equal ("40,000.00", Text ("Money"));
		var building = Rows ("SELECT * FROM MapItemBuildings") [0];
		Assert.Equal (new object[] { Tile ("A1").MapItemID, 0, 1 }, new[] { building ["MapItemID"], building ["BuildingID"], building ["BuildingLevel"] });
		Assert.Equal ("Mine", Tile ("A1").BuildingImage.sprite.name);
		Assert.True (Tile ("A1").BuildingImage.gameObject.activeSelf);
		Assert.Equal ("LV:1", Text (MapPanel + "UpgradeMine/Level"));
		Assert.Equal (3, Company.CompanyPoints);
	}

	[Fact]
	public void AnOilWellIsBuiltOnLandAndSeaAfterSeaExploration ()
	{
		// C7 is both land and sea, so sea exploration there offers an oil well; 40,000 minus the
		// well's 10,000 leaves 30,000.
		Confirm ("C7", "ExploreSea");
		Tap ("BuildOilWell");
		Assert.Contains ("Natural Gas", Text ("Description"));
		Tap ("ConfirmOK");
		Assert.Equal ("30,000.00", Text ("Money"));
		Assert.Equal (1, Rows ("SELECT BuildingID FROM MapItemBuildings") [0] ["BuildingID"]);
		Assert.Equal ("OilWell", Tile ("C7").BuildingImage.sprite.name);
		Assert.Contains ("UpgradeOilWell", Buttons ());
	}

	[Fact]
	public void AnOilPlatformIsBuiltOnExploredSea ()
	{
		Confirm ("D9", "ExploreSea");
		Tap ("BuildOilPlatform");
		Tap ("ConfirmOK");
		// 40,000 after exploring minus the platform's 25,000.
		Assert.Equal ("15,000.00", Text ("Money"));
		Assert.Equal (2, Rows ("SELECT BuildingID FROM MapItemBuildings") [0] ["BuildingID"]);
		Assert.Equal ("OilPlatform", Tile ("D9").BuildingImage.sprite.name);
		Assert.Equal (new[] { "UpgradeOilPlatform" }, Buttons ());
	}

	[Fact]
	public void ExtractionMovesProductionTimesSpeedTimesLevelIntoStock ()
	{
		Confirm ("D9", "ExploreSea");
		Confirm ("D9", "BuildOilPlatform");
		// The tile holds materials 23 and 24, and a level 1 platform draws only 23.
		MapItemMaterial gas = Tile ("D9").FieldMaterials.Single (m => m.MaterialID == 23);
		CompanyMaterials stock = Company.CMaterials.Single (m => m.MaterialID == 23);
		MapItemMaterial petroleum = Tile ("D9").FieldMaterials.Single (m => m.MaterialID == 24);
		float before = gas.MaterialCount, petroleumBefore = petroleum.MaterialCount;
		// One tap sets speed 5, so two seconds at 0.10 per tick and level 1 move 2 × 0.10 × 5 =
		// 1.0 into stock. The same amount leaves the deposit, and both tables are updated.
		Tap ("Speed");
		Wait (2);
		Assert.Equal (2 * 0.10f * 5, stock.MaterialCount, 3);
		Assert.Equal (before - stock.MaterialCount, gas.MaterialCount, 0.01);
		Assert.Equal (gas.MaterialCount, (double)Rows ("SELECT MaterialCount FROM MapItemMaterials WHERE MaterialID=23") [0] ["MaterialCount"], 0.01);
		Assert.Equal (stock.MaterialCount, (double)Rows ("SELECT MaterialCount FROM CompanyMaterials WHERE MaterialID=23") [0] ["MaterialCount"], 0.01);
		Assert.Equal (petroleumBefore, petroleum.MaterialCount);

		// A deposit that runs out is deleted and its bar shows 0.00.
		gas.MaterialCount = 0.05f;
		// A second tap sets speed 30, so one second would take 3.0, which empties a 0.05 deposit.
		Tap ("Speed");
		Wait (1);
		Assert.Empty (Rows ("SELECT * FROM MapItemMaterials WHERE MaterialID=23"));
		Assert.Contains (Scene.Texts (), t => t.path.Contains ("MaterialBar") && t.text == "0.00");

		// A deposit holding less than one tick takes gives what is left.
		float stockBefore = stock.MaterialCount;
		gas.MaterialCount = 0.3f;
		Wait (1);
		Assert.Equal (stockBefore + 0.3f, stock.MaterialCount, 3);
		Assert.Equal (0f, gas.MaterialCount);
	}

	[Fact]
	public void ABuildingExtractsOnceASecondAfterTheUpgradeStart ()
	{
		Confirm ("D9", "ExploreSea");
		Confirm ("D9", "BuildOilPlatform");
		// After a restart the speed is back to 1, so two seconds add 2 × 0.10 = 0.20.
		Start ();
		CompanyMaterials stock = Company.CMaterials.Single (m => m.MaterialID == 23);
		float before = stock.MaterialCount;
		Wait (2);
		Assert.Equal (2 * 0.10f, stock.MaterialCount - before, 0.001);
	}

	[Fact]
	public void UpgradesCostMoneyThenEnergyAndScoreTheNewLevel ()
	{
		Confirm ("A1", "ExploreLand");
		Tap ("BuildMine");
		Tap ("ConfirmOK");
		// An upgrade to level n scores n + 2 points: 3 after the build plus 4 for level 2 gives 7,
		// and levels 3 to 5 add 5, 6 and 7 for 25.
		Tap ("UpgradeMine");
		Assert.Equal ("UpdateLevel  2 ", Text (UpdatePanel + "Level"));
		// Level 2 costs 5,000, so money drops from 40,000 to 35,000; the upgrades to levels 3 and
		// 4 then take the remaining 35,000 together.
		Assert.Equal ("$ 5,000.00", Text (UpdatePanel + "Cost"));
		Assert.Contains ("Phosphate, Potash", Text (UpdatePanel + "Info"));
		Tap ("Update");
		Tap ("ConfirmOK");
		Assert.Equal ("35,000.00", Text ("Money"));
		Assert.Equal (2, Rows ("SELECT BuildingLevel FROM MapItemBuildings") [0] ["BuildingLevel"]);
		Assert.Equal ("LV:2", Text (MapPanel + "UpgradeMine/Level"));
		Assert.Equal (3 + 2 + 2, Company.CompanyPoints);
		for (int level = 3; level <= 4; level++) {
			Tap ("UpgradeMine");
			Tap ("Update");
			Tap ("ConfirmOK");
		}
		Assert.Equal ("0.00", Text ("Money"));
		// From level 4 the upgrade is priced in energy, one of the starting five, which leaves 4.
		Tap ("UpgradeMine");
		Assert.Equal ("1 Energy", Text (UpdatePanel + "Cost"));
		Tap ("Update");
		Tap ("ConfirmOK");
		Assert.Equal ("4", Text ("Energy"));
		Assert.Equal (5, Tile ("A1").Building.BuildingLevel);
		Assert.Equal (3 + 4 + 5 + 6 + 7, Company.CompanyPoints);
	}

	[Fact]
	public void DestroyingABuildingStopsItsExtraction ()
	{
		Confirm ("D9", "ExploreSea");
		Confirm ("D9", "BuildOilPlatform");
		Tap ("UpgradeOilPlatform");
		Tap ("DestroyBuilding");
		Tap ("ConfirmOK");
		// Destroying removes the building row and the image and returns the tile to its build
		// offer.
		Assert.Empty (Rows ("SELECT * FROM MapItemBuildings"));
		Assert.False (Tile ("D9").BuildingImage.gameObject.activeSelf);
		Assert.Equal (new[] { "BuildOilPlatform" }, Buttons ());
		float stock = Company.CMaterials.Single (m => m.MaterialID == 23).MaterialCount;
		// Three seconds without a building leave the stock of material 23 unchanged.
		Wait (3);
		Assert.Equal (stock, Company.CMaterials.Single (m => m.MaterialID == 23).MaterialCount);
	}

	[Fact]
	public void AShortfallOffersTheRewardedVideo ()
	{
		// After 10,000 and 25,000, 15,000 remains. G5's exploration takes 10,000 more, leaving
		// 5,000 against the platform's 25,000, which is the 20,000 shortfall in the message.
		Confirm ("D9", "ExploreSea");
		Confirm ("D9", "BuildOilPlatform");
		Confirm ("G5", "ExploreSea");
		Confirm ("G5", "BuildOilPlatform");
		Assert.Equal ("Not Enough Money", Text (InfoPanel + "Title"));
		Assert.Equal ("You need $ 20,000.00\nWatch VideoAd to get $ 5,000.00 ", Text (InfoPanel + "Description"));
		Assert.Empty (Rows ("SELECT * FROM MapItemBuildings WHERE MapItemID=?", Tile ("G5").MapItemID));
		// OK plays the rewarded video, which pays 5,000 and closes the panel without building.
		Tap ("InfoOK");
		Assert.Equal ("10,000.00", Text ("Money"));
		Assert.False (Shown ("InformationPanel"));

		// Five quests at one energy each spend the starting five, so the next request falls short
		// and the video grants 3.
		for (int i = 0; i < 5; i++)
			Company.insertNewQuest ();
		Tap ("QuestTab");
		Tap ("NewQuest");
		Assert.Equal ("Not Enough Energy", Text (InfoPanel + "Title"));
		Assert.Equal ("You need 1.00 Energy\nWatch VideoAd to get 3 Energy", Text (InfoPanel + "Description"));
		Tap ("InfoOK");
		Assert.Equal ("3", Text ("Energy"));
	}

	[Fact]
	public void ButtonsFollowABothTilesExplorationAndBuilding ()
	{
		// On C7 the offers track each flag: explored land adds the mine, a building hides every
		// build offer including the oil well, and destroying it brings back both builds.
		Confirm ("C7", "ExploreLand");
		Assert.Equal (new[] { "ExploreSea", "BuildMine" }, Buttons ());
		Tap ("BuildMine");
		Tap ("ConfirmOK");
		Assert.Equal (new[] { "ExploreSea", "UpgradeMine" }, Buttons ());
		Tap ("ExploreSea");
		Tap ("ConfirmOK");
		Assert.Equal (new[] { "UpgradeMine" }, Buttons ());
		Tap ("UpgradeMine");
		Tap ("DestroyBuilding");
		Tap ("ConfirmOK");
		Assert.Equal (new[] { "BuildMine", "BuildOilWell" }, Buttons ());
	}

	[Fact]
	public void UpgradeCurrencyAndCostComeFromTheBuildingsTable ()
	{
		MapItem tile = Tile ("A1");
		// Each case is building, current level, expected currency, cost and name, and the expected
		// next level is level plus one. The mine switches from money to energy at level 4, as the
		// upgrade test shows.
		var cases = new[] { (0, 1, "Money", 5000, "Mine"), (0, 4, "Energy", 1, "Mine"), (1, 2, "Money", 10000, "Oil Well"), (1, 3, "Energy", 3, "Oil Well"), (2, 2, "Money", 25000, "Oil Platform"), (2, 3, "Energy", 3, "Oil Platform") };
		foreach ((int building, int level, string currency, int cost, string name) in cases) {
			// The tile's building is replaced directly, without the database, so the lookup is
			// queried for each case.
			tile.Building = new MapItemBuilding (1, tile.MapItemID, building, level);
			Assert.Equal ((currency, cost, name, level + 1), (tile.getNextLevelUpdateCurrency (), tile.getNextLevelUpdateCost (), tile.getBuildingName (), tile.getNextLevel ()));
		}
	}

	[Fact]
	public void BuildingsExtractOnlyTheirMaterialsUpToTheirLevel ()
	{
		Confirm ("D9", "ExploreSea");
		Confirm ("D9", "BuildOilPlatform");
		Confirm ("A1", "ExploreLand");
		Confirm ("A1", "BuildMine");
		// Keys are the deposit objects themselves, so their counts after waiting can be compared
		// with the snapshot values.
		var land = Tile ("A1").FieldMaterials.ToDictionary (m => m, m => m.MaterialCount);
		float petroleum = Tile ("D9").FieldMaterials.Single (m => m.MaterialID == 24).MaterialCount;
		Wait (10);
		Assert.Equal (petroleum, Tile ("D9").FieldMaterials.Single (m => m.MaterialID == 24).MaterialCount);
		// Only deposits that need mine level 1 may change, and some change exactly when such a
		// deposit exists.
		Assert.All (land.Where (kv => kv.Key.MaterialCount != kv.Value), kv => Assert.Equal (1, kv.Key.NeedResourceBuildingLevel));
		Assert.Equal (land.Keys.Any (m => m.NeedResourceBuildingLevel == 1), land.Any (kv => kv.Key.MaterialCount != kv.Value));

		// Raising the platform to level 5 lets it reach material 24, which it left alone at level
		// 1.
		Tile ("D9").Building.BuildingLevel = 5;
		Wait (20);
		Assert.True (Tile ("D9").FieldMaterials.Single (m => m.MaterialID == 24).MaterialCount < petroleum);
	}
}
