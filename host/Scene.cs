/*
 * Recreates in code the object tree, component fields and button listeners that the game's scripts
 * look up, then hands the scene to Player to start and run. Load fixes the culture, clears any
 * earlier scene and points persistentDataPath at the data folder before Build runs, because
 * SimpleSQLManager opens its file there. Find, PathOf and Texts let the console name objects by
 * name or path and read back every visible Text. Inside Build, order matters: the grid of tiles is
 * generated by reflection only at the end, after the map's size and tile prefab are set.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using SimpleSQL;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds in code the scene the scripts expect, as the editor's scene would hold it: each
/// controller on its own object with its inspector fields wired, the windows, the prefabs, the
/// tile grid made by MapItemCreator, and every button joined to its public method.
/// </summary>
public static class Scene
{
	/// <summary>Builds the scene on this data folder, loads it and plays its first frame.</summary>
	public static void Load (string dataFolder)
	{
		// Invariant culture for new threads and this one, so that numbers the scripts format or
		// parse read the same on any machine, for example 1.5 and never 1,5.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// Objects from an earlier Load are gone before the new ones are made.
		Player.UnloadScene ();
		// CreateDirectory does nothing if the folder exists. Storing the full path keeps the data
		// in place if the working directory changes later.
		Directory.CreateDirectory (dataFolder);
		Application.persistentDataPath = Path.GetFullPath (dataFolder);
		Build ();
		// Build only creates and wires objects; Player.Load and one Frame follow, so the scene has
		// run a frame before the first command is read.
		Player.Load ();
		Player.Frame ();
	}

	/// <summary>An active object by its name, or by its path as Texts prints it or that path's end.</summary>
	public static GameObject Find (string nameOrPath)
	{
		// The name is matched whole, or the path is matched as a suffix at a slash. So "Panel"
		// matches nothing, while "StockPanel/SellAll" matches
		// Canvas/GamePanel/LeftSide/StockPanel/SellAll. The first active match in SceneObjects
		// order is returned, or null; an object under an inactive parent is never returned.
		return Player.SceneObjects.FirstOrDefault (go => go.activeInHierarchy && (go.name == nameOrPath || ("/" + PathOf (go)).EndsWith ("/" + nameOrPath)));
	}

	/// <summary>The path from the root; among active siblings of one name, [n] counts from 1.</summary>
	public static string PathOf (GameObject go)
	{
		Transform parent = go.transform.parent;
		if (parent == null)
			return go.name;
		// Only active siblings are counted, so hiding or showing one of the same name shifts the
		// indexes of the others.
		List<GameObject> same = Children (parent.gameObject).Where (c => c.activeSelf && c.name == go.name).ToList ();
		// Example: two active siblings both named Label become Label[1] and Label[2] in their
		// order under the parent; a single one stays plain Label.
		string own = same.Count > 1 ? go.name + "[" + (same.IndexOf (go) + 1) + "]" : go.name;
		return PathOf (parent.gameObject) + "/" + own;
	}

	/// <summary>Every active Text with its path, in hierarchy order.</summary>
	public static IEnumerable<(string path, string text)> Texts ()
	{
		// Starting only from root objects and walking parent before children visits each object
		// once and in hierarchy order. A Text under an inactive parent is left out.
		return Player.SceneObjects.Where (go => go.transform.parent == null).SelectMany (Walk)
			.Where (go => go.activeInHierarchy && go.GetComponent<Text> () != null)
			.Select (go => (PathOf (go), go.GetComponent<Text> ().text));
	}

	static IEnumerable<GameObject> Children (GameObject go)
	{
		// Enumerating a Transform yields its direct children only; Walk recurses for the rest.
		foreach (Transform child in go.transform)
			yield return child.gameObject;
	}

	static IEnumerable<GameObject> Walk (GameObject go)
	{
		// Pre-order: the object itself, then each child's whole subtree in turn.
		return new[] { go }.Concat (Children (go).SelectMany (Walk));
	}

	static GameObject Make (string name, Transform parent = null, bool active = true)
	{
		GameObject go = new GameObject (name);
		if (parent != null)
			go.transform.SetParent (parent);
		// An object made inactive here hides its whole subtree from Find and Texts, since both
		// test activeInHierarchy.
		go.SetActive (active);
		return go;
	}

	static T Make<T> (string name, Transform parent = null) where T : Component
	{
		return Make (name, parent).AddComponent<T> ();
	}

	static Sprite Blank (string name)
	{
		// The sprite carries only a name, so the sprite a script assigns can be told apart by that
		// name.
		return new Sprite { name = name };
	}

	static Text Label (string name, Transform parent, string text = "")
	{
		Text label = Make<Text> (name, parent);
		label.text = text;
		return label;
	}

	/// <summary>A button with a caption, joined to its methods as the inspector would join them.</summary>
	static Button ButtonTo (string name, Transform parent, string caption, params UnityAction[] actions)
	{
		// The Image and the Button share one object; the caption, if any, is a child Text named
		// Label.
		Button button = Make<Image> (name, parent).gameObject.AddComponent<Button> ();
		// A null caption makes no Label child, for buttons whose only text is one a script writes.
		if (caption != null)
			Label ("Label", button.transform, caption);
		// Listeners run in the order given, which ResetConfirm relies on to reset the game before
		// closing its window.
		foreach (UnityAction action in actions)
			button.onClick.AddListener (action);
		return button;
	}

	/// <summary>A button with the text a script writes into, such as a cost or a level.</summary>
	static GameObject ButtonWithText (string name, Transform parent, string caption, string textName, out Text text, params UnityAction[] actions)
	{
		Button button = ButtonTo (name, parent, caption, actions);
		// The script's Text is a further child after any caption, so Texts prints both under the
		// button's path.
		text = Label (textName, button.transform);
		return button.gameObject;
	}

	static RectTransform Sized (GameObject go, float width, float height)
	{
		// Only sizeDelta is set; the RectTransform is returned so a field can be filled in the
		// same expression.
		RectTransform rt = go.GetComponent<RectTransform> ();
		rt.sizeDelta = new Vector2 (width, height);
		return rt;
	}

	static void Build ()
	{
		Make<GameSettings> ("GameSettings");
		DatabaseTables tables = Make<DatabaseTables> ("DatabaseTables");
		tables.AvatarFirstNames.AddRange (new[] { "Ada", "Cem", "Deniz", "Elif", "Mert" });
		tables.AvatarSecondNames.AddRange (new[] { "Kaya", "Demir", "Aksoy", "Yildiz" });
		Company company = Make<Company> ("Company");
		for (int i = 0; i < 30; i++)
			company.QuestAvatars.Add (Blank ("Avatar" + i));
		company.QuestHello.AddRange (new[] { "Hello!", "Good day," });
		company.QuestText.AddRange (new[] { "Our plant needs this material.", "Can you deliver it before the deadline?" });
		GameController game = Make<GameController> ("GameController");
		AdvertisingController ads = Make<AdvertisingController> ("AdvertisingController");

		// Canvas is a plain root object, so every path that Texts prints for the UI starts with
		// Canvas.
		Transform canvas = Make ("Canvas").transform;
		Transform top = Make ("TopBar", canvas).transform;
		UI_CompanyMoney money = Make<UI_CompanyMoney> ("Money", top);
		// Each top-bar script gets a Text on its own object, so its value prints at paths such as
		// Canvas/TopBar/Money.
		money.MoneyValue = money.gameObject.AddComponent<Text> ();
		UI_CompanyEnergy energy = Make<UI_CompanyEnergy> ("Energy", top);
		energy.EnergyValue = energy.gameObject.AddComponent<Text> ();
		UI_CompanyDate date = Make<UI_CompanyDate> ("Date", top);
		date.DateValue = date.gameObject.AddComponent<Text> ();
		UI_GameSpeed speed = Make<UI_GameSpeed> ("Speed", top);
		// The speed script's Image is on its own object, and the three blank sprites it may assign
		// are told apart only by name.
		speed.SpeedImage = speed.gameObject.AddComponent<Image> ();
		speed.SpeedImage_1 = Blank ("Speed1");
		speed.SpeedImage_2 = Blank ("Speed5");
		speed.SpeedImage_3 = Blank ("Speed30");

		CompanyRankController rank = Make<CompanyRankController> ("Rank", top);
		rank.TXT_CompanyRank = Label ("RankValue", rank.transform);
		rank.TXT_CompanyPoints = Label ("Points", rank.transform);
		// LoginButton, LoginImage and LoginButtonShadow all point at the one SignIn object.
		Button signIn = ButtonTo ("SignIn", rank.transform, "Sign in", rank.LoginUser);
		rank.LoginButton = signIn.gameObject;
		rank.LoginImage = signIn.GetComponent<Image> ();
		rank.LoginButtonShadow = signIn.gameObject.AddComponent<Shadow> ();
		rank.GooglePlayServices = Blank ("GooglePlayServices");
		rank.iOSGameCenter = Blank ("GameCenter");
		ButtonTo ("Leaderboard", rank.transform, "Leaderboard", rank.ShowLeaderboardUI);

		GamePanelController gamePanel = Make<GamePanelController> ("GamePanel", canvas);
		Sized (gamePanel.gameObject, 800, 400);
		gamePanel.RightSide = Sized (Make ("RightSide", gamePanel.transform), 480, 360);
		gamePanel.LeftSide = Sized (Make ("LeftSide", gamePanel.transform), 0, 400);
		// The map sits under RightSide, and RT is the map's own RectTransform, sized to match
		// RightSide.
		MapItemCreator map = Make<MapItemCreator> ("Map", gamePanel.RightSide);
		map.RT = Sized (map.gameObject, 480, 360);
		// The prefab must be set here, before the grid is generated at the end of Build.
		map.MapItemPrefab = TilePrefab ();

		// Start runs in creation order: the left side shows only its map panel before the database
		// starts the game, and the map panel selects its tile again once the tiles have loaded.
		LeftSideController left = gamePanel.LeftSide.gameObject.AddComponent<LeftSideController> ();
		DatabaseController database = Make<DatabaseController> ("Database");
		// The manager is a component on the database object. Its SQL goes to the file under the
		// persistentDataPath that Load set.
		database.dbManager = database.gameObject.AddComponent<SimpleSQLManager> ();
		// The field label and the three tab buttons are direct children of LeftSide, next to the
		// panels they switch between.
		left.SelectedMapItemField = Label ("SelectedField", left.transform);
		ButtonTo ("MapTab", left.transform, "Map", left.OpenMapFieldPanel);
		ButtonTo ("StockTab", left.transform, "Stock", left.OpenStockPanel);
		ButtonTo ("QuestTab", left.transform, "Quests", left.OpenQuestPanel);
		// Each helper returns the panel's GameObject, which is the type of LeftSideController's
		// fields; StockPanel and QuestPanel take company to wire their buttons.
		left.MapFieldPanel = MapFieldPanel (left.transform);
		left.StockPanel = StockPanel (left.transform, company);
		left.QuestPanel = QuestPanel (left.transform, company);

		// The windows are made after the game panel, so they come later among Canvas's children
		// and later in the output of Texts.
		QuestDataWindow (canvas);
		MaterialGraphWindow (canvas);
		UpdateWindow (canvas);
		ConfirmationWindow (canvas);
		InformationWindow (canvas);
		// GameController only receives the panel object; PausePanel wires the panel's buttons to
		// the other controllers passed in.
		game.PausePanel = PausePanel (canvas, game, database, ads, rank);
		// Made after every window and the pause panel, QuestController is the last child of
		// Canvas.
		QuestController quest = Make<QuestController> ("QuestController", canvas);
		quest.InnerPanel = Make ("QuestControllerPanel", quest.transform);
		quest.AvatarImage = Make<Image> ("Avatar", quest.InnerPanel.transform);

		// The tile grid, as the editor's context menu made it.
		typeof(MapItemCreator).GetMethod ("RecreatMapItems", BindingFlags.Instance | BindingFlags.NonPublic).Invoke (map, null);
		// The grid must exist before this lookup: First throws if no tile named MapItem_A1 was
		// made, and the search by tag finds only objects carrying the MapItem tag set on the
		// prefab.
		left.DefaultMapItemValue = GameObject.FindGameObjectsWithTag ("MapItem").First (t => t.name == "MapItem_A1").GetComponent<MapItem> ();
	}

	static GameObject TilePrefab ()
	{
		GameObject tile = Make ("MapItem");
		// This tag is what Build's lookup of MapItem_A1 searches by.
		tile.tag = "MapItem";
		Sized (tile, 40, 40);
		MapItem item = tile.AddComponent<MapItem> ();
		item.MapItemImage = tile.AddComponent<Image> ();
		// The selection overlay and both exploration markers start hidden; the Building image is
		// active from the start.
		item.SelectAnimation = Make<Image> ("Selection", tile.transform).gameObject;
		item.SelectAnimation.SetActive (false);
		item.Exploration_Land_Point = Make ("LandMarker", tile.transform, false);
		item.Exploration_Sea_Point = Make ("SeaMarker", tile.transform, false);
		item.BuildingImage = Make<Image> ("Building", tile.transform);
		// The three building sprites are named after the three things MapFieldPanel's build
		// buttons make.
		item.BuildingSprites = new[] { Blank ("Mine"), Blank ("OilWell"), Blank ("OilPlatform") };
		// Like every template built here, the tile is a root object handed to Player.MarkPrefab
		// before use.
		Player.MarkPrefab (tile);
		return tile;
	}

	static GameObject MapFieldPanel (Transform parent)
	{
		MapFieldPanelController panel = Make<MapFieldPanelController> ("MapFieldPanel", parent);
		Transform t = panel.transform;
		// The explore and build buttons each get a caption plus a Cost text. The three upgrade
		// buttons get no caption and only a Level text, so all they show is what the panel script
		// writes.
		panel.BTN_Exploration_Land = ButtonWithText ("ExploreLand", t, "Explore land", "Cost", out panel.BTN_Exploration_Land_Cost);
		panel.BTN_Exploration_Sea = ButtonWithText ("ExploreSea", t, "Explore sea", "Cost", out panel.BTN_Exploration_Sea_Cost);
		panel.BTN_Extraction_Land_Mine = ButtonWithText ("BuildMine", t, "Build mine", "Cost", out panel.BTN_Extraction_Land_Mine_Cost);
		panel.BTN_Extraction_Update_Land_Mine = ButtonWithText ("UpgradeMine", t, null, "Level", out panel.BTN_Extraction_Update_Land_Mine_Level);
		panel.BTN_Extraction_Land_Oil = ButtonWithText ("BuildOilWell", t, "Build oil well", "Cost", out panel.BTN_Extraction_Land_Oil_Cost);
		panel.BTN_Extraction_Update_Land_Oil = ButtonWithText ("UpgradeOilWell", t, null, "Level", out panel.BTN_Extraction_Update_Land_Oil_Level);
		panel.BTN_Extraction_Sea_Oil = ButtonWithText ("BuildOilPlatform", t, "Build oil platform", "Cost", out panel.BTN_Extraction_Sea_Oil_Cost);
		panel.BTN_Extraction_Update_Sea_Oil = ButtonWithText ("UpgradeOilPlatform", t, null, "Level", out panel.BTN_Extraction_Update_Sea_Oil_Level);
		panel.StockScrollView = Make ("FieldMaterials", t);
		// StockScrollContent is the Content child of FieldMaterials, set separately from the row
		// template below.
		panel.StockScrollContent = Make ("Content", panel.StockScrollView.transform);

		// The row template is built as its own root and marked as a prefab before the panel's
		// field is set.
		GameObject bar = Make ("MaterialBar");
		MaterialBarController barController = bar.AddComponent<MaterialBarController> ();
		barController.TXT_MaterialName = Label ("Name", bar.transform);
		barController.TXT_MaterialAmount = Label ("Amount", bar.transform);
		Player.MarkPrefab (bar);
		panel.MaterialBarPrefab = bar;
		return panel.gameObject;
	}

	static GameObject StockPanel (Transform parent, Company company)
	{
		StockPanelController panel = Make<StockPanelController> ("StockPanel", parent);
		panel.ContentField = Make ("StockContent", panel.transform);
		// The sell-all button has no caption; its listener is Company.SellAllMaterials, and
		// TotalSellPrice is the Text inside it.
		ButtonWithText ("SellAll", panel.transform, null, "TotalSellPrice", out panel.TotalSellPrice, company.SellAllMaterials);

		GameObject bar = Make ("CompanyMaterialBar");
		CompanyMaterialBar barController = bar.AddComponent<CompanyMaterialBar> ();
		barController.TXT_CompanyMaterialName = Label ("Name", bar.transform);
		barController.TXT_CompanyMaterialAmount = Label ("Amount", bar.transform);
		barController.TXT_CompanyMaterialPrice = Label ("Price", bar.transform);
		Player.MarkPrefab (bar);
		panel.CompanyMaterialBarPrefab = bar;
		return panel.gameObject;
	}

	static GameObject QuestPanel (Transform parent, Company company)
	{
		QuestPanelController panel = Make<QuestPanelController> ("QuestPanel", parent);
		panel.ContentField = Make ("QuestContent", panel.transform);
		panel.NextQuestTimer = Label ("NextQuestTimer", panel.transform);
		// New quest calls Company directly and not the panel.
		ButtonTo ("NewQuest", panel.transform, "New quest", company.insertNewQuest);

		GameObject bar = Make ("QuestBar");
		QuestBar barController = bar.AddComponent<QuestBar> ();
		barController.AvatarImage = Make<Image> ("Avatar", bar.transform);
		barController.QuestMaterialName = Label ("Material", bar.transform);
		barController.QuestMaterialAmount = Label ("Amount", bar.transform);
		// A Scrollbar named Progress shows a quest's progress, here and in the quest data window.
		barController.QuestStatusScrollbar = Make<Scrollbar> ("Progress", bar.transform);
		barController.QuestEndTimer = Label ("Timer", bar.transform);
		Player.MarkPrefab (bar);
		panel.QuestBarPrefab = bar;
		return panel.gameObject;
	}

	static Transform Window (string name, Component window, out GameObject background, out GameObject inner)
	{
		// Background and panel are siblings under the window's object, background first; the panel
		// returned is where the window's content goes.
		background = Make (name + "Background", window.transform);
		inner = Make (name + "Panel", window.transform);
		return inner.transform;
	}

	static void QuestDataWindow (Transform parent)
	{
		QuestDataWindowController w = Make<QuestDataWindowController> ("QuestDataWindow", parent);
		Transform p = Window ("QuestData", w, out w.Background, out w.InnerPanel);
		w.AvatarImage = Make<Image> ("Avatar", p);
		w.QuestAvatarName = Label ("AvatarName", p);
		w.QuestDescription = Label ("Description", p);
		w.QuestMaterialName = Label ("Material", p);
		w.QuestMaterialNeedCount = Label ("Need", p);
		w.QuestMaterialCount = Label ("Count", p);
		w.QuestStatusScrollbar = Make<Scrollbar> ("Progress", p);
		w.QuestendTimer = Label ("Timer", p);
		w.QuestBonusMoney = Label ("BonusMoney", p);
		w.QuestBonusPoints = Label ("BonusPoints", p);
		// CompleteQuest gets no listener here, unlike Close, so pressing it does nothing unless a
		// script adds one. The same holds for Sell, Update, ConfirmOK, ConfirmCancel, InfoOK and
		// InfoCancel.
		w.CompleteQuestButton = ButtonTo ("CompleteQuest", p, "Complete");
		ButtonTo ("QuestDataClose", p, "Close", w.CloseWindow);
	}

	static void MaterialGraphWindow (Transform parent)
	{
		MaterialGraphWindowController w = Make<MaterialGraphWindowController> ("MaterialGraphWindow", parent);
		Transform p = Window ("MaterialGraph", w, out w.Background, out w.InnerPanel);
		w.MaterialName = Label ("MaterialName", p);
		w.NeedBuildingLevel = Label ("NeedBuildingLevel", p);
		w.MinPrice = Label ("MinPrice", p);
		w.MaxPrice = Label ("MaxPrice", p);
		w.CurrentPrice = Label ("CurrentPrice", p);
		w.SellButton = ButtonWithText ("Sell", p, null, "TotalPrice", out w.TotalPrice).GetComponent<Button> ();
		ButtonTo ("MaterialGraphClose", p, "Close", w.CloseWindow);
	}

	static void UpdateWindow (Transform parent)
	{
		UpdateWindowController w = Make<UpdateWindowController> ("UpdateWindow", parent);
		Transform p = Window ("Update", w, out w.Background, out w.InnerPanel);
		w.Title = Label ("Title", p);
		w.UpdateLevel = Label ("Level", p);
		w.UpdateLevelInfo = Label ("Info", p);
		w.UpdateLevelCost = Label ("Cost", p);
		w.UpdateButton = ButtonTo ("Update", p, "Update");
		ButtonTo ("DestroyBuilding", p, "Destroy", w.DestroyBuildingConfirmation);
		ButtonTo ("UpdateClose", p, "Close", w.CloseWindow);
	}

	static void ConfirmationWindow (Transform parent)
	{
		ConfirmationController w = Make<ConfirmationController> ("ConfirmationWindow", parent);
		Transform p = Window ("Confirmation", w, out w.Background, out w.InnerPanel);
		w.Title = Label ("Title", p);
		w.Description = Label ("Description", p);
		// The OK button's Price text is created empty for the confirmation script to fill.
		w.BTN_OK = ButtonWithText ("ConfirmOK", p, null, "Price", out w.Price).GetComponent<Button> ();
		w.BTN_CANCEL = ButtonTo ("ConfirmCancel", p, "Cancel");
	}

	static void InformationWindow (Transform parent)
	{
		InformationWindowController w = Make<InformationWindowController> ("InformationWindow", parent);
		Transform p = Window ("Information", w, out w.Background, out w.InnerPanel);
		w.Title = Label ("Title", p);
		w.Description = Label ("Description", p);
		w.BTN_OK = ButtonTo ("InfoOK", p, "OK");
		w.BTN_CANCEL = ButtonTo ("InfoCancel", p, "Cancel");
	}

	static GameObject PausePanel (Transform parent, GameController game, DatabaseController database, AdvertisingController ads, CompanyRankController rank)
	{
		// Made inactive, so its whole subtree stays hidden from Find and Texts until a script
		// activates it.
		GameObject pause = Make ("PausePanel", parent, false);
		PausePanelController panel = pause.AddComponent<PausePanelController> ();
		Transform t = pause.transform;
		ButtonTo ("Resume", t, "Resume", game.ChangeGameStatus);
		ButtonTo ("Reset", t, "Reset game", panel.OpenResetWindow);
		ButtonTo ("MoreMoney", t, "More money", panel.OpenMoreMoneyEnergyPanel);
		ButtonTo ("Exit", t, "Exit", game.ExitGame);
		ButtonTo ("DeveloperPage", t, "More games", game.OpenGooglePlayerDeveloperPage);
		ButtonTo ("SponsoredGame", t, "Sponsored game", game.OpenSponsoredGame);

		// ResetWindow, MoreMoneyPanel and RatingWindow are themselves active; they show only once
		// their inactive parent does.
		panel.ResetWindow = Make ("ResetWindow", t);
		Label ("Question", panel.ResetWindow.transform, "Start a new game?");
		// ResetGame runs first, then CloseResetWindow, by the order of listeners.
		ButtonTo ("ResetConfirm", panel.ResetWindow.transform, "Reset", database.ResetGame, panel.CloseResetWindow);
		ButtonTo ("ResetCancel", panel.ResetWindow.transform, "Cancel", panel.CloseResetWindow);

		panel.MoreMoneyEnergyPanel = Make ("MoreMoneyPanel", t);
		Transform more = panel.MoreMoneyEnergyPanel.transform;
		// Rewarded videos go to AdvertisingController, while the four packs go to GameController's
		// buy methods.
		ButtonTo ("VideoForMoney", more, "Watch video for money", ads.ShowRewardedVideoForMoney);
		ButtonTo ("VideoForEnergy", more, "Watch video for energy", ads.ShowRewardedVideoForEnergy);
		ButtonTo ("MoneyPack", more, "Money pack", game.BuyMoneyPack1);
		ButtonTo ("EnergyPack", more, "Energy pack", game.BuyEnergyPack1);
		ButtonTo ("MoneyCombiPack", more, "Money combi pack", game.BuyMoneyCombiPack);
		ButtonTo ("EnergyCombiPack", more, "Energy combi pack", game.BuyEnergyCombiPack);
		ButtonTo ("MoreMoneyClose", more, "Close", panel.CloseMoreMoneyEnergyPanel);

		panel.RatingWindow = Make ("RatingWindow", t);
		RatingAnimation stars = panel.RatingWindow.AddComponent<RatingAnimation> ();
		// Only stars 2 to 5 have fields; the black and yellow sprites are blank and told apart by
		// name.
		stars.Star2 = Make<Image> ("Star2", stars.transform);
		stars.Star3 = Make<Image> ("Star3", stars.transform);
		stars.Star4 = Make<Image> ("Star4", stars.transform);
		stars.Star5 = Make<Image> ("Star5", stars.transform);
		stars.Star_Black = Blank ("StarBlack");
		stars.Star_Yellow = Blank ("StarYellow");
		ButtonTo ("Rate", stars.transform, "Rate", panel.OpenRatingPage);
		ButtonTo ("RatingClose", stars.transform, "Close", panel.CloseRatingPanel);

		NativeAdPausePanelController houseAd = Make<NativeAdPausePanelController> ("HouseAd", t);
		houseAd.title = Label ("Title", houseAd.transform, "Car wheels and rims");
		houseAd.socialContext = Label ("SocialContext", houseAd.transform, "Free");
		houseAd.coverImage = Make<Image> ("Cover", houseAd.transform);
		houseAd.iconImage = Make<Image> ("Icon", houseAd.transform);
		houseAd.callToActionButton = ButtonWithText ("HouseAdButton", houseAd.transform, null, "CallToAction", out houseAd.callToAction).GetComponent<Button> ();
		// ButtonWithText creates the Text empty, so the caption is set afterwards.
		houseAd.callToAction.text = "Install";
		return pause;
	}
}
