/*
 * A single map tile that loads its exploration flags, material deposits and building from database
 * rows keyed by MapItemID, and lets the player explore, build on and upgrade it through
 * confirmation windows. When the game is ready or reset, the tile rereads its MapItems,
 * MapItemMaterials and MapItemBuildings rows. Exploring inserts random deposits and reloads them.
 * Building inserts a row, and checkBuilding then subscribes ExtractMaterials to
 * Company.OnExtractMaterial, so each company extraction tick mines one random eligible deposit.
 * The Confirmation_ methods only open a window and pass a private Start_ method as its callback;
 * that callback charges money or energy, writes the database, awards points and sends analytics.
 * Clicks go out on a static event that every tile hears, so only the clicked tile shows its
 * selection animation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Analytics;
using SA.Common.Pattern;
using SimpleSQL;

/// <summary>
/// Each instance is one tile. MapItemID links it to its database rows, and xyCoordinate is the key
/// that checkSelection compares.
/// </summary>
public class MapItem : MonoBehaviour, IPointerClickHandler {

	/// <summary>
	/// Shown only on the selected tile. changePositionType sets the colour of its Image.
	/// </summary>
	public GameObject SelectAnimation;
	/// <summary>
	/// Markers that are active when the matching Exploration_ flag is 1. ShowBuildingImage hides
	/// them while a building stands.
	/// </summary>
	public GameObject Exploration_Land_Point,Exploration_Sea_Point;
	public Image MapItemImage;
	public Image BuildingImage;
	/// <summary>
	/// Indexed by BuildingID in ShowBuildingImage, so it needs an entry for every ID from 0 to 2.
	/// </summary>
	public Sprite[] BuildingSprites;

	/// <summary>
	/// Set through changePositionType. A SEA value also makes sea exploration roll larger deposits.
	/// </summary>
	public PositionTypes PositionType;

	/// <summary>
	/// getPositionTypeNumber maps these values as LAND 0, SEA 1, BOTH 2.
	/// </summary>
	public enum PositionTypes
	{
		LAND,
		SEA,
		BOTH
	};

	/// <summary>
	/// Changed only through setExplorationType, which also raises the static change event.
	/// </summary>
	public ExplorationTypes ExplorationType;

	public enum ExplorationTypes
	{
		NONE,
		LAND,
		SEA
	};

	public char xCoordinate;
	public int yCoordinate;
	/// <summary>
	/// Built by setCoordinate; for example 'C' and 7 give "C7".
	/// </summary>
	public string xyCoordinate;

	public int MapItemID;
	/// <summary>
	/// Mirrors the 0/1 columns of the MapItems row; 1 means that kind of exploration is done.
	/// </summary>
	public int Exploration_Land,Exploration_Sea;

	/// <summary>
	/// While true, changePositionType also tints the tile image by position type.
	/// </summary>
	bool FieldColorization;

	// Building
	public MapItemBuilding Building;

	// Field Materials
	public List<MapItemMaterial> FieldMaterials = new List<MapItemMaterial>();

	// default awake
	void Awake()
	{
		Building=null;
		// GameController events are static, so each tile registers its own handlers here.
		GameController.OnGameReset += GameController_OnGameReset;
		GameController.OnGameReady += GameController_OnGameReady;
		// Each static subscription is removed in OnDestroy, so a destroyed tile leaves no handler.
		OnMapItemClicked += checkSelection;
		// The building image stays hidden until checkBuilding finds a building row.
		HideBuildingImage();
	}

	void OnDestroy()
	{
		GameController.OnGameReset -= GameController_OnGameReset;
		GameController.OnGameReady -= GameController_OnGameReady;
		OnMapItemClicked -= checkSelection;
		// ExtractMaterials may have been added by checkBuilding. Removing a handler that was never
		// added does nothing in C#.
		Company.OnExtractMaterial -= ExtractMaterials;
	}

	void GameController_OnGameReady()
	{
		// The first full load of this tile's saved state.
		checkMapItemDBData();
	}

	void GameController_OnGameReset()
	{
		// In-memory state and the extraction handler are cleared before the reload, so a building
		// or deposits from the previous game cannot survive on a tile that has none now.
		HideBuildingImage();
		FieldMaterials.Clear();
		Building=null;
		Company.OnExtractMaterial-= ExtractMaterials;
		checkMapItemDBData();
	}

	// Use this for initialization
	void Start()
	{
		// changePositionType fetches the Image again, so it also works if called before Start.
		MapItemImage = gameObject.GetComponent<Image>();
	}

	/// <summary>
	/// Both markers are hidden first and turned on again only for flags equal to 1. Materials load
	/// before the building. checkBuilding runs last because ShowBuildingImage hides the markers, so
	/// a built tile shows its building instead of the markers.
	/// </summary>
	private void checkMapItemDBData()
	{
		Exploration_Land_Point.SetActive(false);
		Exploration_Sea_Point.SetActive(false);

		string q = "SELECT * FROM MapItems WHERE MapItemID=?";

		SimpleDataTable data = JaldeRexSingleton<DatabaseController>.Instance.dbManager.QueryGeneric(q, MapItemID);

		// With no MapItems row, the flags keep their earlier values and both markers stay hidden.
		if (data.rows.Count > 0)
		{
			Exploration_Land = (int)data.rows[0]["Exploration_Land"];
			if (Exploration_Land == 1)
			{
				Exploration_Land_Point.SetActive(true);
			}

			Exploration_Sea = (int)data.rows[0]["Exploration_Sea"];
			if (Exploration_Sea == 1)
			{
				Exploration_Sea_Point.SetActive(true);
			}
		}

		checkMaterials();
		checkBuilding();
	}

	private void checkMaterials()
	{

		// Clearing first lets this run after every exploration without duplicating deposits.
		FieldMaterials.Clear();

		// The join adds each material's name, required building kind, required level and
		// production amount to the tile's deposit rows, giving one MapItemMaterial per row.
		string q = "SELECT * FROM MapItemMaterials  INNER JOIN Materials ON MapItemMaterials.MaterialID = Materials.MaterialID WHERE MapItemID=?";

		SimpleDataTable data = JaldeRexSingleton<DatabaseController>.Instance.dbManager.QueryGeneric(q, MapItemID);

		if (data.rows.Count > 0)
		{
			foreach (SimpleDataRow dr in data.rows)
			{
				MapItemMaterial mm = new MapItemMaterial((int)dr["MaterialID"], dr["MaterialName"].ToString() ,(int)dr["ResourceBuildingID"],(int)dr["NeedResourceBuildingLevel"],float.Parse(dr["ProductionAmount"].ToString()));
				mm.MapItemID = (int)dr["MapItemID"];
				mm.MapItemMaterialID = (int)dr["MapItemMaterialID"];
				mm.MaterialCount = float.Parse(dr["MaterialCount"].ToString());

				FieldMaterials.Add(mm);

				// Fires once per deposit row, not once per load; a tile with three deposits
				// notifies its listeners three times.
				if (OnMapItemMaterialAdded != null)
				{
					OnMapItemMaterialAdded(this);
				}
			}
		}
	}

	// Check Building in Database
	private void checkBuilding()
	{
		// A tile whose MapItemID is 0 or less never loads a building and never subscribes to
		// extraction.
		if (MapItemID>0) {
			string q = "SELECT * FROM MapItemBuildings WHERE MapItemID=?";
			SimpleDataTable data = JaldeRexSingleton<DatabaseController>.Instance.dbManager.QueryGeneric(q, MapItemID);

			// Hidden before the lookup, so the image appears only when a building row exists.
			HideBuildingImage();
			if (data.rows.Count>0) {
				// Only the first row is used if several exist.
				Building = new MapItemBuilding((int)data.rows[0]["MapItemBuildingID"],MapItemID,(int)data.rows[0]["BuildingID"],(int)data.rows[0]["BuildingLevel"]);

				// Set Building Image on Map
				if ((int)data.rows[0]["BuildingID"]==0) {
					ShowBuildingImage(0);
				} else if ((int)data.rows[0]["BuildingID"]==1) {
					ShowBuildingImage(1);
				} else if ((int)data.rows[0]["BuildingID"]==2) {
					ShowBuildingImage(2);
				}

				// Add Events, once however often the game gets ready
				Company.OnExtractMaterial-=ExtractMaterials;
				Company.OnExtractMaterial+=ExtractMaterials;
			}
		}
	}

	// One generator for all tiles: generators made in the same millisecond would share a seed.
	static System.Random rng = new System.Random();

	/// <summary>
	/// Runs on each Company.OnExtractMaterial. It filters deposits the building can mine (right
	/// resource kind, required level not above the building level) and picks one uniformly:
	/// rng.Next(count) gives an index in [0, count), then Skip and FirstOrDefault return that
	/// element. Example: a level 2 mine whose land deposits need levels 1, 1 and 3 has 2 eligible
	/// deposits, so Next(2) picks 0 or 1. With none eligible, Next(0) returns 0, FirstOrDefault
	/// gives null, and nothing starts.
	/// </summary>
	private void ExtractMaterials()
	{
		if (Building!=null) {

			// Get Random Material
			if (Building.BuildingID == 0)
			{
				// A mine uses only deposits with ResourceBuildingID 0.
				MapItemMaterial r = FieldMaterials.Where(m=>m.ResourceBuildingID==0 && !(m.NeedResourceBuildingLevel>Building.BuildingLevel)).Skip(rng.Next(FieldMaterials.Where(m=>m.ResourceBuildingID==0 && !(m.NeedResourceBuildingLevel>Building.BuildingLevel)).Count())).FirstOrDefault();

				if (r!=null) {
					// The coroutine runs on this tile's MonoBehaviour, so Unity stops it if the
					// tile is destroyed or its GameObject is deactivated.
					StartCoroutine(r.ExtractMaterial(Building));
				}
			}
			else if (Building.BuildingID == 1)
			{
				// An oil well uses only deposits with ResourceBuildingID 1.
				MapItemMaterial r = FieldMaterials.Where(m=>m.ResourceBuildingID==1 && !(m.NeedResourceBuildingLevel>Building.BuildingLevel)).Skip(rng.Next(FieldMaterials.Where(m=>m.ResourceBuildingID==1 && !(m.NeedResourceBuildingLevel>Building.BuildingLevel)).Count())).FirstOrDefault();

				if (r!=null) {
					StartCoroutine(r.ExtractMaterial(Building));
				}
			}
			else if (Building.BuildingID == 2)
			{
				// An oil platform uses every ResourceBuildingID of 1 or more, which includes the
				// oil well's deposits.
				MapItemMaterial r = FieldMaterials.Where(m=>m.ResourceBuildingID>=1 && !(m.NeedResourceBuildingLevel>Building.BuildingLevel)).Skip(rng.Next(FieldMaterials.Where(m=>m.ResourceBuildingID>=1 && !(m.NeedResourceBuildingLevel>Building.BuildingLevel)).Count())).FirstOrDefault();

				if (r!=null) {
					StartCoroutine(r.ExtractMaterial(Building));
				}
			}

		}
	}

	public delegate void MapItemExplorationTypesAction(MapItem MapItemField,ExplorationTypes ExplorationTypesValue);
	/// <summary>
	/// Static, so one subscriber hears the change on every tile.
	/// </summary>
	public static event MapItemExplorationTypesAction OnMapItemExplorationTypeChange;

	public void setExplorationType(ExplorationTypes ET)
	{
		this.ExplorationType = ET;
		On_MapItemExplorationTypeChange(this,ET);
	}

	public delegate void MapItemAction(MapItem MapItemValue);
	/// <summary>
	/// Static; every tile subscribes checkSelection in Awake, so one click reaches all tiles.
	/// </summary>
	public static event MapItemAction OnMapItemClicked;

	/// <summary>
	/// Compares coordinate strings. Example: clicking "B3" turns the animation on for B3, and any
	/// other tile whose animation is active turns it off.
	/// </summary>
	void checkSelection(MapItem MapItemValue)
	{
		if (MapItemValue.xyCoordinate == xyCoordinate) {
			SelectAnimation.SetActive(true);	
		} else if (SelectAnimation.activeInHierarchy){
			SelectAnimation.SetActive(false);
		}
	}

	public delegate void MapItemEventHandler(MapItem MapItemValue);
	/// <summary>
	/// Instance events; a listener must subscribe to each tile it follows.
	/// </summary>
	public event MapItemEventHandler OnMapItemExplorated;
	public event MapItemEventHandler OnMapItemBuildingChange;
	public event MapItemEventHandler OnMapItemMaterialAdded;
	public event MapItemEventHandler OnMapItemBuildingUpdated;
	public event MapItemEventHandler OnMapItemBuildingDestroyed;

	/// <summary>
	/// The tile colour changes only while FieldColorization is true. The selection colour always
	/// follows the type: yellow for SEA, magenta for BOTH, cyan otherwise.
	/// </summary>
	public void changePositionType(PositionTypes PT)
	{
		this.PositionType = PT;
		if (FieldColorization) {
			MapItemImage = gameObject.GetComponent<Image>();

			if (PT == MapItem.PositionTypes.SEA) {
				MapItemImage.color = new Color(0f,0f,0f,1f);
			} else if (PT == MapItem.PositionTypes.BOTH) {
				MapItemImage.color = new Color(1f,0f,1f,1f);
			} else {
				MapItemImage.color = new Color(0f,1f,0f,1f);
			}
		}

		if (PT == MapItem.PositionTypes.SEA) {
			SelectAnimation.GetComponent<Image>().color = Color.yellow;
		} else if (PT == MapItem.PositionTypes.BOTH) {
			SelectAnimation.GetComponent<Image>().color = Color.magenta;
		} else {
			SelectAnimation.GetComponent<Image>().color = Color.cyan;
		}

	}

	public void setCoordinate(char x,int y)
	{
		this.xCoordinate = x;
		this.yCoordinate = y;
		// Adding string.Empty first turns the char into a string. Otherwise char plus int would be
		// numeric addition, and the text form of y would then be appended to that number. The
		// GameObject is renamed to, for example, "MapItem_C7".
		this.xyCoordinate = x+string.Empty+y.ToString();
		gameObject.name = "MapItem_"+xyCoordinate;
	}

	/// <summary>
	/// Maps any given type to the number used for this tile's own type in the overload below.
	/// </summary>
	public int getPositionTypeNumber(PositionTypes PT)
	{
		if (PT == PositionTypes.BOTH)
		{
			return 2;
		}
		else if (PT == PositionTypes.SEA)
		{
			return 1;
		}
		return 0;
	}

	public int getPositionTypeNumber()
	{
		if (this.PositionType == PositionTypes.BOTH)
		{
			return 2;
		}
		else if (this.PositionType == PositionTypes.SEA)
		{
			return 1;
		}
		return 0;
	}

#region Methods for Buildings
	// BUILDING PART ---------------------------------------------------------

	// Building Name
	public string getBuildingName()
	{
		string BN = "Mine";

		if (Building.BuildingID == 0)
		{
			BN = "Mine";
		}
		else if (Building.BuildingID == 1)
		{
			BN = "Oil Well";
		}
		else if (Building.BuildingID == 2)
		{
			BN = "Oil Platform";
		}
		return BN;
	}

	/// <summary>
	/// Reads only; Building is not changed until Start_UpdateBuilding.
	/// </summary>
	public int getNextLevel()
	{
		return Building.BuildingLevel+1;
	}

	/// <summary>
	/// Each GameSettings table row is a target level: column 1 holds the cost and column 0 the
	/// currency flag. Example: a level 3 oil well reads Building_1_Updates[4,1]. IDs other than 1
	/// and 2 use table 0. The table must have a row for the next level.
	/// </summary>
	public int getNextLevelUpdateCost()
	{
		if (Building.BuildingID == 2)
		{
			return JaldeRexSingleton<GameSettings>.Instance.Building_2_Updates[getNextLevel(),1];
		}
		else if (Building.BuildingID == 1)
		{
			return JaldeRexSingleton<GameSettings>.Instance.Building_1_Updates[getNextLevel(),1];
		}

		return JaldeRexSingleton<GameSettings>.Instance.Building_0_Updates[getNextLevel(),1];
	}

	/// <summary>
	/// A 1 in column 0 means Energy; any other value, or an unknown BuildingID, means Money.
	/// </summary>
	public string getNextLevelUpdateCurrency()
	{
		string BC = "Money";

		if (Building.BuildingID == 0)
		{
			if (JaldeRexSingleton<GameSettings>.Instance.Building_0_Updates[getNextLevel(),0]==1)
			{
				BC="Energy";
			}
		}
		else if (Building.BuildingID == 1)
		{
			if (JaldeRexSingleton<GameSettings>.Instance.Building_1_Updates[getNextLevel(),0]==1)
			{
				BC="Energy";
			}
		}
		else if (Building.BuildingID == 2) 
		{
			if (JaldeRexSingleton<GameSettings>.Instance.Building_2_Updates[getNextLevel(),0]==1)
			{
				BC="Energy";
			}
		}
		return BC;
	}

	// DESTROY Building
	public void DestroyBuilding()
	{
		string BS = "DELETE FROM MapItemBuildings WHERE MapItemBuildingID=?";
		JaldeRexSingleton<DatabaseController>.Instance.dbManager.QueryGeneric(BS, Building.MapItemBuildingID);
		Company.OnExtractMaterial-= ExtractMaterials;
		Building=null;

		if (OnMapItemBuildingDestroyed != null)
		{
			OnMapItemBuildingDestroyed(this);
		}

		checkMapItemDBData();
	}

	// MethodName : Confirmation_Update_Building
	// Description:  confirmation UI For Update Building
	public void Confirmation_Update_Building()
	{
		// Only the label differs by currency; both paths pass Start_UpdateBuilding as the
		// callback.
		if (getNextLevelUpdateCurrency()=="Money") {
			JaldeRexSingleton<ConfirmationController>.Instance.SetConfirmationWindow("Update "+getBuildingName()+" to Level: "+getNextLevel().ToString(),"Are you sure?",0f," Update $ "+getNextLevelUpdateCost(),Start_UpdateBuilding);
		} else {
			JaldeRexSingleton<ConfirmationController>.Instance.SetConfirmationWindow("Update "+getBuildingName()+" to Level: "+getNextLevel().ToString(),"Are you sure?",0f," Update "+getNextLevelUpdateCost()+" Energy",Start_UpdateBuilding);
		}
	}

	/// <summary>
	/// The currency and cost are read again here, not taken from the window. Nothing changes unless
	/// RemoveMoney or RemoveEnergy returns true. The level is raised before saving, awarding points
	/// and logging, so all of these use the new level. Points are the per-building base plus the
	/// new level; for example, base 10 and an upgrade to level 3 give 13.
	/// </summary>
	private void Start_UpdateBuilding()
	{

		if (getNextLevelUpdateCurrency()=="Money") {
			// Money Update
			float UC = getNextLevelUpdateCost();
			// The integer cost widens to float for RemoveMoney; the Energy branch keeps it as an
			// int.
			if (JaldeRexSingleton<Company>.Instance.RemoveMoney(UC))
			{
				Building.BuildingLevel = getNextLevel();
				string q = "UPDATE MapItemBuildings SET BuildingLevel=? WHERE MapItemBuildingID=?";
				JaldeRexSingleton<DatabaseController>.Instance.dbManager.QueryGeneric(q, Building.BuildingLevel, Building.MapItemBuildingID);

				if (OnMapItemBuildingUpdated != null) {
					OnMapItemBuildingUpdated(this);
				}

				// Add Company POINTS
				int AddPoints = 0;

				// LAND MINE
				if (Building.BuildingID == 0)
				{
					AddPoints = JaldeRexSingleton<GameSettings>.Instance.Point_Update_Building_0+Building.BuildingLevel;
				}
				// LAND OIL WELL
				else if (Building.BuildingID == 1)
				{
					AddPoints = JaldeRexSingleton<GameSettings>.Instance.Point_Update_Building_1+Building.BuildingLevel;
				}
				// SEA OIL PLATFORM
				else if (Building.BuildingID == 2)
				{
					AddPoints = JaldeRexSingleton<GameSettings>.Instance.Point_Update_Building_2+Building.BuildingLevel;
				}
				JaldeRexSingleton<Company>.Instance.AddPoints(AddPoints);

				// Send Analytics Event
				Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("GameStats","UpdateBuilding","BuildingID: "+Building.BuildingID+"/"+Building.BuildingLevel+"/Money");
				Analytics.CustomEvent("GameStats", new Dictionary<string, object>
					{
						{ "Action", "UpdateBuilding" },
						{ "BuildingID", Building.BuildingID },
						{ "BuildingLevel", Building.BuildingLevel},
						{ "UpdateCurrency", "Money" },
						{ "UpdateCost", UC }
					});

			}
		} else {
			// Energy Update
			int UC = getNextLevelUpdateCost();
			if (JaldeRexSingleton<Company>.Instance.RemoveEnergy(UC))
			{
				Building.BuildingLevel = getNextLevel();
				string q = "UPDATE MapItemBuildings SET BuildingLevel=? WHERE MapItemBuildingID=?";
				JaldeRexSingleton<DatabaseController>.Instance.dbManager.QueryGeneric(q, Building.BuildingLevel, Building.MapItemBuildingID);

				if (OnMapItemBuildingUpdated != null) {
					OnMapItemBuildingUpdated(this);
				}

				// Add Company POINTS
				int AddPoints = 0;

				// LAND MINE
				if (Building.BuildingID == 0)
				{
					AddPoints = JaldeRexSingleton<GameSettings>.Instance.Point_Update_Building_0+Building.BuildingLevel;
				}
				// LAND OIL WELL
				else if (Building.BuildingID == 1)
				{
					AddPoints = JaldeRexSingleton<GameSettings>.Instance.Point_Update_Building_1+Building.BuildingLevel;
				}
				// SEA OIL PLATFORM
				else if (Building.BuildingID == 2)
				{
					AddPoints = JaldeRexSingleton<GameSettings>.Instance.Point_Update_Building_2+Building.BuildingLevel;
				}
				JaldeRexSingleton<Company>.Instance.AddPoints(AddPoints);

				// Send Analytics Event
				Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("GameStats","UpdateBuilding","BuildingID: "+Building.BuildingID+"/"+Building.BuildingLevel+"/Energy");
				Analytics.CustomEvent("GameStats", new Dictionary<string, object>
					{
						{ "Action", "UpdateBuilding" },
						{ "BuildingID", Building.BuildingID },
						{ "BuildingLevel", Building.BuildingLevel},
						{ "UpdateCurrency", "Energy" },
						{ "UpdateCost", UC }
					});

			}
		}

	}


	// Exploration for Land Action Confirmation
	public void Confirmation_Exploration_Land()
	{
		// The cost is passed to the window, and Start_Exploration_Land charges the same setting
		// again when it runs.
		JaldeRexSingleton<ConfirmationController>.Instance.SetConfirmationWindow("Land Exploration "+xyCoordinate+string.Empty,"After Exploration, you will be see the amount of valuable minerals for extraction",JaldeRexSingleton<GameSettings>.Instance.Exploration_Land_Cost,"Money",Start_Exploration_Land);
	}

	// Start Exploration for Land
	private void Start_Exploration_Land()
	{
		// The flag is saved and the marker turned on only after the money is removed.
		if (JaldeRexSingleton<Company>.Instance.RemoveMoney(JaldeRexSingleton<GameSettings>.Instance.Exploration_Land_Cost))
		{
			// Update Field for Land Building
			string TMUF = "UPDATE MapItems SET Exploration_Land=1 WHERE MapItemID=?";
			JaldeRexSingleton<DatabaseController>.Instance.dbManager.QueryGeneric(TMUF, MapItemID);
			Exploration_Land = 1;
			Exploration_Land_Point.SetActive(true);

			// Add Land Material to Field Material
			AddLandMaterialsToField();

			// Add Company POINTS
			JaldeRexSingleton<Company>.Instance.AddPoints(JaldeRexSingleton<GameSettings>.Instance.Point_Exploration_Land);

			// Send Analytics Event
			Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("GameStats","Exploration_Land","MapField: "+xyCoordinate);
			Analytics.CustomEvent("GameStats", new Dictionary<string, object>
				{
					{ "Action", "Exploration_Land" },
					{ "MapField", xyCoordinate}
				});
		}
	}

	// Add Random Materials to Field Material for Land
	private void AddLandMaterialsToField()
	{
			// Select Land Materials ResourceBuildingID=0
			string q = "SELECT MaterialID,MaterialName,ResourceBuildingID,NeedResourceBuildingLevel,ProductionAmount,MaterialPrice,MinPrice,MaxPrice FROM Materials WHERE ResourceBuildingID=0";
			if (JaldeRexSingleton<Company>.Instance.CompanyLevel<=1)
			{
				// Select Land Materials ResourceBuildingID=0 And NeedResourceLevel<=10
				q = "SELECT MaterialID,MaterialName,ResourceBuildingID,NeedResourceBuildingLevel,ProductionAmount,MaterialPrice,MinPrice,MaxPrice FROM Materials WHERE ResourceBuildingID=0 and NeedResourceBuildingLevel<=10";
			}

			SimpleDataTable mD = JaldeRexSingleton<DatabaseController>.Instance.dbManager.QueryGeneric(q);

			// With fewer than 5 candidates no deposit is added, but the reload and the explored
			// event still happen.
			if (mD.rows.Count >= 5)
			{
				// Add 5 Materials for Land Coordinate
				int mC=0;
				// The target is five more deposits than now. Draws whose name the tile already has
				// are skipped, and the loop stops after 201 draws even if five were not added, so
				// it cannot spin forever on a small candidate set.
				int cMC = FieldMaterials.Count+5;
				while (FieldMaterials.Count < cMC)
				{
					// The upper bound of Random.Range for ints is exclusive, so the index stays
					// inside the rows.
					int i = UnityEngine.Random.Range(0,mD.rows.Count);
					
					MapItemMaterial mm = new MapItemMaterial((int)mD.rows[i]["MaterialID"], mD.rows[i]["MaterialName"].ToString() ,(int)mD.rows[i]["ResourceBuildingID"],(int)mD.rows[i]["NeedResourceBuildingLevel"],float.Parse(mD.rows[i]["ProductionAmount"].ToString()));
					mm.MapItemID = MapItemID;
					// Amount is a random 10000–99999 times the material's production amount; for
					// example, 0.5 gives 5000 to 49999.5.
					mm.MaterialCount = UnityEngine.Random.Range(10000,100000)*mm.ProductionAmount;

					// With an empty list there is nothing to compare, so the first draw is always
					// stored.
					if (FieldMaterials.Count==0) {
						// Add to Database
						string q2 = "INSERT INTO MapItemMaterials (MapItemID,MaterialID,MaterialCount) VALUES (?,?,?)";
						JaldeRexSingleton<DatabaseController>.Instance.dbManager.Execute(q2, mm.MapItemID, mm.MaterialID, mm.MaterialCount);
						FieldMaterials.Add(mm);
					} else {
						// Check Material has Been
						MapItemMaterial findMaterial = FieldMaterials.Where(m1 => m1.MaterialName == mm.MaterialName).FirstOrDefault();

						if (findMaterial==null) {
							string q2 = "INSERT INTO MapItemMaterials (MapItemID,MaterialID,MaterialCount) VALUES (?,?,?)";
							JaldeRexSingleton<DatabaseController>.Instance.dbManager.Execute(q2, mm.MapItemID, mm.MaterialID, mm.MaterialCount);
							FieldMaterials.Add(mm);
						}
					}

					mC++;
					if (mC > 200)
					{
						break;
					}
				}
			}

			// Reloaded from the database so the new deposits carry the MapItemMaterialID that
			// extraction saves and deletes by.
			checkMaterials();

			if (OnMapItemExplorated != null)
			{
				OnMapItemExplorated(this);
			}

	}

	// Exploration for Sea Action Confirmation
	public void Confirmation_Exploration_Sea()
	{
		// Same flow as land exploration, with the sea cost setting.
		JaldeRexSingleton<ConfirmationController>.Instance.SetConfirmationWindow("Sea Exploration "+xyCoordinate+string.Empty,"After Exploration, you will be see the amount of valuable minerals for extraction",JaldeRexSingleton<GameSettings>.Instance.Exploration_Sea_Cost,"Money",Start_Exploration_Sea);
	}

	// Start Exploration for Sea
	private void Start_Exploration_Sea()
	{
		if (JaldeRexSingleton<Company>.Instance.RemoveMoney(JaldeRexSingleton<GameSettings>.Instance.Exploration_Sea_Cost))
		{
			// Update Field for Sea Building
			string TMUF = "UPDATE MapItems SET Exploration_Sea=1 WHERE MapItemID=?";
			JaldeRexSingleton<DatabaseController>.Instance.dbManager.QueryGeneric(TMUF, MapItemID);
			Exploration_Sea = 1;
			Exploration_Sea_Point.SetActive(true);

			// Add Sea Material to Field Material
			AddSeaMaterialsToField();
			
			// Add Company POINTS
			JaldeRexSingleton<Company>.Instance.AddPoints(JaldeRexSingleton<GameSettings>.Instance.Point_Exploration_Sea);

			// Send Analytics Event
			Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("GameStats","Exploration_Sea","MapField: "+xyCoordinate);
			Analytics.CustomEvent("GameStats", new Dictionary<string, object>
				{
					{ "Action", "Exploration_Sea" },
					{ "MapField", xyCoordinate}
				});
		}
	}

	// Add Random Materials to Field Material for Sea
	private void AddSeaMaterialsToField()
	{
			// Select Sea Materials ResourceBuildingID>=1
			string q = "SELECT MaterialID,MaterialName,ResourceBuildingID,NeedResourceBuildingLevel,ProductionAmount,MaterialPrice,MinPrice,MaxPrice FROM Materials WHERE ResourceBuildingID>=1";
			// Sea candidates are all materials for building kinds 1 and up, with no company-level
			// filter, and two deposits are added.
			SimpleDataTable mD = JaldeRexSingleton<DatabaseController>.Instance.dbManager.QueryGeneric(q);
			
			if (mD.rows.Count >= 2)
			{
				// Add 2 Materials for Sea Coordinate
				int mC=0;
				int cMC = FieldMaterials.Count+2;
				while (FieldMaterials.Count < cMC)
				{
					int i = UnityEngine.Random.Range(0,mD.rows.Count);
					MapItemMaterial mm = new MapItemMaterial((int)mD.rows[i]["MaterialID"], mD.rows[i]["MaterialName"].ToString() ,(int)mD.rows[i]["ResourceBuildingID"],(int)mD.rows[i]["NeedResourceBuildingLevel"],float.Parse(mD.rows[i]["ProductionAmount"].ToString()));
					mm.MapItemID = MapItemID;
					
					// Add More Materials for Sea
					if (PositionType == MapItem.PositionTypes.SEA)
					{
						// SEA tiles roll 20000–499999 times the production amount; LAND and BOTH
						// tiles roll 5000–49999 times it.
						mm.MaterialCount = UnityEngine.Random.Range(20000,500000)*mm.ProductionAmount;
					} 
					else 
					{
						mm.MaterialCount = UnityEngine.Random.Range(5000,50000)*mm.ProductionAmount;
					}

					if (FieldMaterials.Count==0) {
						// Add to Database
						string q2 = "INSERT INTO MapItemMaterials (MapItemID,MaterialID,MaterialCount) VALUES (?,?,?)";
						JaldeRexSingleton<DatabaseController>.Instance.dbManager.Execute(q2, mm.MapItemID, mm.MaterialID, mm.MaterialCount);
						FieldMaterials.Add(mm);
					} else {
						// Check Material has Been
						MapItemMaterial findMaterial = FieldMaterials.Where(m1 => m1.MaterialName == mm.MaterialName).SingleOrDefault();
						
						if (findMaterial==null) {
							string q2 = "INSERT INTO MapItemMaterials (MapItemID,MaterialID,MaterialCount) VALUES (?,?,?)";
							JaldeRexSingleton<DatabaseController>.Instance.dbManager.Execute(q2, mm.MapItemID, mm.MaterialID, mm.MaterialCount);
							FieldMaterials.Add(mm);
						}
					}

					mC++;
					if (mC > 200)
					{
						break;
					}
				}
			}


			// Reloaded from the database so the new deposits carry the MapItemMaterialID that
			// extraction saves and deletes by.
			checkMaterials();

			if (OnMapItemExplorated != null)
			{
				OnMapItemExplorated(this);
			}
		
	}

	// Build Building
	public void Confirmation_Build_Mine()
	{
		// Lists the deposits a new level 1 mine could extract. When there are none, the window
		// warns instead, but the build is still offered at the same cost.
		List<MapItemMaterial> LM = FieldMaterials.FindAll(delegate(MapItemMaterial m){ return m.ResourceBuildingID == 0 && !(m.NeedResourceBuildingLevel>1); }).ToList();

		if (LM.Count > 0)
		{
			string ExSt = string.Empty;
			foreach (MapItemMaterial m in LM)
			{
				ExSt = ExSt + " "+m.MaterialName+" ";
			}
			JaldeRexSingleton<ConfirmationController>.Instance.SetConfirmationWindow("Build Mine on "+xyCoordinate+string.Empty,"Mine can Extract Land Materials and you can sell and make Profit\n\nExtractable Materials: <b><color=green>"+ExSt+"</color></b>",JaldeRexSingleton<GameSettings>.Instance.Extraction_Land_Mine_Cost,"Money",Start_Build_Mine);

		} else {
			JaldeRexSingleton<ConfirmationController>.Instance.SetConfirmationWindow("Build Mine on "+xyCoordinate+string.Empty,"Mine can Extract Land Materials and you can sell and make Profit\n\n<color=red>WARNING:</color> After Build, you need to Update Building to Extract Materials on this Field",JaldeRexSingleton<GameSettings>.Instance.Extraction_Land_Mine_Cost,"Money",Start_Build_Mine);
		}
				
	}

	private void Start_Build_Mine()
	{
		// The building row is inserted at level 1 only after the charge succeeds. It is then read
		// back to get its generated MapItemBuildingID.
		if (JaldeRexSingleton<Company>.Instance.RemoveMoney(JaldeRexSingleton<GameSettings>.Instance.Extraction_Land_Mine_Cost))
		{

			// BuildingID= 0 MINE , 1 OIL WELL 
			string q = "INSERT INTO MapItemBuildings (MapItemID,BuildingID,BuildingLevel) VALUES (?,0,1)";
			JaldeRexSingleton<DatabaseController>.Instance.dbManager.QueryGeneric(q, MapItemID);
			
			string q2 = "SELECT * FROM MapItemBuildings WHERE MapItemID=?";
			SimpleDataTable data = JaldeRexSingleton<DatabaseController>.Instance.dbManager.QueryGeneric(q2, MapItemID);
			if (data.rows.Count>0) {
				Building = new MapItemBuilding((int)data.rows[0]["MapItemBuildingID"],(int)data.rows[0]["MapItemID"],(int)data.rows[0]["BuildingID"],(int)data.rows[0]["BuildingLevel"]);
				ShowBuildingImage(0);
				OnMapItemBuildingChange(this);
				// checkBuilding rebuilds Building from the row and subscribes ExtractMaterials;
				// the mine extracts only after this call.
				checkBuilding();

				// Add Company POINTS
				JaldeRexSingleton<Company>.Instance.AddPoints(JaldeRexSingleton<GameSettings>.Instance.Point_Build_Building_0);

				// Send Analytics Event
				Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("GameStats","Build","MapField: "+xyCoordinate+" BuildingID: 0 / Money ");
				Analytics.CustomEvent("GameStats", new Dictionary<string, object>
					{
						{ "Action", "Build" },
						{ "BuildingID", 0 },
						{ "MapField", xyCoordinate},
						{ "BuildCurrency", "Money" },
						{ "BuildCost", JaldeRexSingleton<GameSettings>.Instance.Extraction_Land_Mine_Cost }
					});
			}
		}
	}

	// Build Oil Platform Land
	public void Confirmation_Build_Oil_Platform_Land()
	{
		// Oil well version of the mine check, listing level 1 deposits with ResourceBuildingID 1.
		List<MapItemMaterial> LM = FieldMaterials.Where(m=>m.ResourceBuildingID==1 && !(m.NeedResourceBuildingLevel>1)).ToList();

		if (LM.Count > 0)
		{
			string ExSt = string.Empty;
			foreach (MapItemMaterial m in LM)
			{
				ExSt = ExSt + " "+m.MaterialName+" ";
			}
			JaldeRexSingleton<ConfirmationController>.Instance.SetConfirmationWindow("Build Oil Well on "+xyCoordinate+string.Empty,"Oil Well can Extract Natural Gas and Petroleum on Land and you can sell and make Profit\n\nExtractable Materials: <b><color=green>"+ExSt+"</color></b>",JaldeRexSingleton<GameSettings>.Instance.Extraction_Land_Oil_Cost,"Money",Start_Build_Oil_Platform_Land);
		} else {
			JaldeRexSingleton<ConfirmationController>.Instance.SetConfirmationWindow("Build Oil Well on "+xyCoordinate+string.Empty,"Oil Well can Extract Natural Gas and Petroleum on Land and you can sell and make Profit\n\n<color=red>WARNING:</color> After Build, you need to Update Building to Extract Materials on this Field",JaldeRexSingleton<GameSettings>.Instance.Extraction_Land_Oil_Cost,"Money",Start_Build_Oil_Platform_Land);
		}
	}

	private void Start_Build_Oil_Platform_Land()
	{
		// Same sequence as Start_Build_Mine with BuildingID 1 and the land oil cost.
		if (JaldeRexSingleton<Company>.Instance.RemoveMoney(JaldeRexSingleton<GameSettings>.Instance.Extraction_Land_Oil_Cost))
		{	
			// BuildingID= 0 MINE , 1 OIL WELL
			string q = "INSERT INTO MapItemBuildings (MapItemID,BuildingID,BuildingLevel) VALUES (?,1,1)";
			JaldeRexSingleton<DatabaseController>.Instance.dbManager.QueryGeneric(q, MapItemID);
			
			
			string q2 = "SELECT * FROM MapItemBuildings WHERE MapItemID=?";
			SimpleDataTable data = JaldeRexSingleton<DatabaseController>.Instance.dbManager.QueryGeneric(q2, MapItemID);
			if (data.rows.Count>0) {
				Building = new MapItemBuilding((int)data.rows[0]["MapItemBuildingID"],(int)data.rows[0]["MapItemID"],(int)data.rows[0]["BuildingID"],(int)data.rows[0]["BuildingLevel"]);
				
				ShowBuildingImage(1);
				OnMapItemBuildingChange(this);
				checkBuilding();

				// Add Company POINTS
				JaldeRexSingleton<Company>.Instance.AddPoints(JaldeRexSingleton<GameSettings>.Instance.Point_Build_Building_1);

				// Send Analytics Event
				Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("GameStats","Build","MapField: "+xyCoordinate+" BuildingID: 1 / Money ");
				Analytics.CustomEvent("GameStats", new Dictionary<string, object>
					{
						{ "Action", "Build" },
						{ "BuildingID", 1 },
						{ "MapField", xyCoordinate},
						{ "BuildCurrency", "Money" },
						{ "BuildCost", JaldeRexSingleton<GameSettings>.Instance.Extraction_Land_Oil_Cost }
					});
			}
		}
	}

	public void Confirmation_Build_Oil_Platform_Sea()
	{
		// Lists level 1 deposits with ResourceBuildingID of 1 or more, the same set the platform
		// extracts.
		List<MapItemMaterial> LM = FieldMaterials.Where(m=>m.ResourceBuildingID>=1 && !(m.NeedResourceBuildingLevel>1)).ToList();

		if (LM.Count > 0)
		{
			string ExSt = string.Empty;
			foreach (MapItemMaterial m in LM)
			{
				ExSt = ExSt + " "+m.MaterialName+" ";
			}
			JaldeRexSingleton<ConfirmationController>.Instance.SetConfirmationWindow("Build Oil Platform on "+xyCoordinate+string.Empty,"Oil Platform can Extract Natural Gas and Petroleum on Sea and you can sell and make Profit\n\nExtractable Materials: <b><color=green>"+ExSt+"</color></b>",JaldeRexSingleton<GameSettings>.Instance.Extraction_Sea_Oil_Cost,"Money",Start_Build_Oil_Platform_Sea);
		} else {
			JaldeRexSingleton<ConfirmationController>.Instance.SetConfirmationWindow("Build Oil Platform on "+xyCoordinate+string.Empty,"Oil Platform can Extract Natural Gas and Petroleum on Sea and you can sell and make Profit\n\n<color=red>WARNING:</color> After Build, you need to Update Building to Extract Materials on this Field",JaldeRexSingleton<GameSettings>.Instance.Extraction_Sea_Oil_Cost,"Money",Start_Build_Oil_Platform_Sea);
		}
	}

	private void Start_Build_Oil_Platform_Sea()
	{
		// Same sequence as Start_Build_Mine with BuildingID 2 and the sea oil cost.
		if (JaldeRexSingleton<Company>.Instance.RemoveMoney(JaldeRexSingleton<GameSettings>.Instance.Extraction_Sea_Oil_Cost))
		{	
			// BuildingID= 0 MINE , 1 OIL WELL
			string q = "INSERT INTO MapItemBuildings (MapItemID,BuildingID,BuildingLevel) VALUES (?,2,1)";
			JaldeRexSingleton<DatabaseController>.Instance.dbManager.QueryGeneric(q, MapItemID);
			
			
			string q2 = "SELECT * FROM MapItemBuildings WHERE MapItemID=?";
			SimpleDataTable data = JaldeRexSingleton<DatabaseController>.Instance.dbManager.QueryGeneric(q2, MapItemID);
			if (data.rows.Count>0) {
				Building = new MapItemBuilding((int)data.rows[0]["MapItemBuildingID"],(int)data.rows[0]["MapItemID"],(int)data.rows[0]["BuildingID"],(int)data.rows[0]["BuildingLevel"]);
				
				ShowBuildingImage(2);
				OnMapItemBuildingChange(this);
				checkBuilding();

				// Add Company POINTS
				JaldeRexSingleton<Company>.Instance.AddPoints(JaldeRexSingleton<GameSettings>.Instance.Point_Build_Building_2);

				// Send Analytics Event
				Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("GameStats","Build","MapField: "+xyCoordinate+" BuildingID: 2 / Money ");
				Analytics.CustomEvent("GameStats", new Dictionary<string, object>
					{
						{ "Action", "Build" },
						{ "BuildingID", 2 },
						{ "MapField", xyCoordinate},
						{ "BuildCurrency", "Money" },
						{ "BuildCost", JaldeRexSingleton<GameSettings>.Instance.Extraction_Sea_Oil_Cost }
					});
			}
		}
	}

	// Show Building Image in MapItem
	public void ShowBuildingImage(int BID)
	{
		// The exploration markers are hidden so that only the building shows; checkMapItemDBData
		// brings them back once the building is gone.
		BuildingImage.gameObject.SetActive(true);
		BuildingImage.sprite = BuildingSprites[BID];
		Exploration_Land_Point.SetActive(false);
		Exploration_Sea_Point.SetActive(false);
	}

	// Hide Building Image in Map Item
	public void HideBuildingImage()
	{
		BuildingImage.gameObject.SetActive(false);
	}
#endregion

	#region IPointerClickHandler implementation

	/// <summary>
	/// Unity's event system calls this when the tile's UI element is clicked; the click is
	/// forwarded to the static event.
	/// </summary>
	public void OnPointerClick (PointerEventData eventData)
	{
		On_MapItemClicked(this);
	}

	#endregion

	/// <summary>
	/// Virtual, so a subclass can change how the click is broadcast.
	/// </summary>
	public virtual void On_MapItemClicked(MapItem MapItemValue)
	{
		if (OnMapItemClicked != null)
		{
			OnMapItemClicked(MapItemValue);
		}
	}

	public virtual void On_MapItemExplorationTypeChange(MapItem MapItemField, ExplorationTypes ExplorationTypesValue)
	{
		if (OnMapItemExplorationTypeChange != null)
		{
			OnMapItemExplorationTypeChange(MapItemField, ExplorationTypesValue);
		}
	}
}
