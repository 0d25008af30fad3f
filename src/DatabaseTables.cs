/*
 * Holds the SQL schema and the seed data for the game store, all run through the dbManager held by
 * DatabaseController. DropTables and CreateTables remove and build the company, quest, material
 * and map-item tables with their indexes. The Insert methods then seed the materials, one
 * company-material row per material, the single company row and a first batch of quests. Quest
 * rows are built from random counts, end times and names, with prices read from Company.
 * InsertCompany stores version 1 in PlayerPrefs and signals GameController that the store is
 * ready.
 */
using UnityEngine;

using System;
using System.Linq;
using SimpleSQL;
using System.Collections.Generic;

public class DatabaseTables : JaldeRexSingleton<DatabaseTables>
{

	/// <summary>
	/// Name pools for quest avatars. Either list may be empty, in which case getRandomAvatarName
	/// leaves that part out.
	/// </summary>
	public List<string> AvatarFirstNames = new List<string> ();
	public List<string> AvatarSecondNames = new List<string> ();

	/// <summary>
	/// Named indexes are dropped before their tables. IF EXISTS lets this run on a fresh store
	/// without error, and DatabaseController catches any exception it throws.
	/// </summary>
	public void DropTables ()
	{
		
		// Table static
		string SQL_Text = "DROP TABLE IF EXISTS \"Company\"";
		JaldeRexSingleton<DatabaseController>.Instance.dbManager.Execute (SQL_Text);

		SQL_Text = "DROP TABLE IF EXISTS \"Quests\"";
		JaldeRexSingleton<DatabaseController>.Instance.dbManager.Execute (SQL_Text);

		SQL_Text = "DROP TABLE IF EXISTS \"CompanyMaterials\"";
		JaldeRexSingleton<DatabaseController>.Instance.dbManager.Execute (SQL_Text);


		// MapItem
		SQL_Text = "DROP INDEX IF EXISTS \"MapItems_Coordinate\"";
		JaldeRexSingleton<DatabaseController>.Instance.dbManager.Execute (SQL_Text);
		
		SQL_Text = "DROP TABLE IF EXISTS \"MapItems\"";
		JaldeRexSingleton<DatabaseController>.Instance.dbManager.Execute (SQL_Text);
		
		// MapItem Resources
		SQL_Text = "DROP INDEX IF EXISTS \"MapItemBuildings_MapItemID\"";
		JaldeRexSingleton<DatabaseController>.Instance.dbManager.Execute (SQL_Text);
		
		SQL_Text = "DROP INDEX IF EXISTS \"MapItemBuildings_BuildingID\"";
		JaldeRexSingleton<DatabaseController>.Instance.dbManager.Execute (SQL_Text);
		
		SQL_Text = "DROP TABLE IF EXISTS \"MapItemBuildings\"";
		JaldeRexSingleton<DatabaseController>.Instance.dbManager.Execute (SQL_Text);
		
		// MapItem Materials
		SQL_Text = "DROP INDEX IF EXISTS \"MapItemMaterials_MapItemID\"";
		JaldeRexSingleton<DatabaseController>.Instance.dbManager.Execute (SQL_Text);
		
		SQL_Text = "DROP INDEX IF EXISTS \"MapItemMaterials_MaterialID\"";
		JaldeRexSingleton<DatabaseController>.Instance.dbManager.Execute (SQL_Text);
		
		SQL_Text = "DROP TABLE IF EXISTS \"MapItemMaterials\"";
		JaldeRexSingleton<DatabaseController>.Instance.dbManager.Execute (SQL_Text);
		
		// Resource Building
		SQL_Text = "DROP INDEX IF EXISTS \"Materials_ResourceBuildingID\"";
		JaldeRexSingleton<DatabaseController>.Instance.dbManager.Execute (SQL_Text);
		
		SQL_Text = "DROP TABLE IF EXISTS \"Materials\"";
		JaldeRexSingleton<DatabaseController>.Instance.dbManager.Execute (SQL_Text);


	}

	/// <summary>
	/// IF NOT EXISTS lets this run again on an existing store. It only creates what is missing, and
	/// an existing table keeps its current columns and rows; UpdateDatabaseTables relies on this.
	/// </summary>
	public void CreateTables ()
	{
		
		// Table static
		string SQL_Text = "CREATE TABLE IF NOT EXISTS \"Company\" (" + 
			"CompanyID		INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT," + 
			"Money		REAL DEFAULT 0," +
			"Energy		INTEGER DEFAULT 0," +
			"CompanyPoints	INTEGER DEFAULT 0," +
			"CompanyLevel	INTEGER DEFAULT 1," +
			"CompanyDate INTEGER DEFAULT 0" +
			")";
		
		// Company holds money as REAL and energy as an integer. InsertCompany writes one row with
		// CompanyID 1.
		JaldeRexSingleton<DatabaseController>.Instance.dbManager.Execute (SQL_Text);

		// A quest row stores the requested material, the count, the price per unit, points and an
		// end time. QuestMaterialCountReceived starts at 0 and QuestEndTime defaults to 60.
		SQL_Text = "CREATE TABLE IF NOT EXISTS \"Quests\" (" + 
			"QuestID		INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT," + 
			"QuestAvatarID		INTEGER DEFAULT 1," +
			"QuestAvatarName		varchar(35)," +
			"QuestDescription  		varchar(254)," +
			"QuestMaterialID		INTEGER DEFAULT 1," +
			"QuestPoints	INTEGER DEFAULT 1," +
			"QuestMaterialPrice		REAL DEFAULT 0.01," +
			"QuestMaterialCount		INTEGER DEFAULT 10000," +
			"QuestMaterialCountReceived	INTEGER DEFAULT 0," +
			"QuestEndTime		INTEGER DEFAULT 60" +
			")";
    
		JaldeRexSingleton<DatabaseController>.Instance.dbManager.Execute (SQL_Text);

		// Stock held by the company, one row per material, looked up by MaterialID through the
		// index below. MaterialCount is REAL, so fractional amounts are kept.
		SQL_Text = "CREATE TABLE IF NOT EXISTS \"CompanyMaterials\" (" + 
			"CompanyMaterialID	        INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT," + 
			"MaterialID		INTEGER DEFAULT 0," +
			"MaterialCount		REAL DEFAULT 0" +
			")";
    
		JaldeRexSingleton<DatabaseController>.Instance.dbManager.Execute (SQL_Text);
		
		SQL_Text = "CREATE INDEX IF NOT EXISTS CompanyMaterials_MaterialID ON CompanyMaterials(MaterialID)";
		JaldeRexSingleton<DatabaseController>.Instance.dbManager.Execute (SQL_Text);

		// MapItem

		SQL_Text = "CREATE TABLE IF NOT EXISTS \"MapItems\" (" + 
			"MapItemID	INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT," + 
			"Coordinate		varchar(3) NOT NULL," +
			"Exploration_Land	integer DEFAULT 0," +
			"Exploration_Sea	integer DEFAULT 0," +
			"PositionType	integer DEFAULT 0" +
			")";

		// Coordinate is declared varchar(3) and indexed for lookup by position. InsertMapItems
		// fills only MapItemID, Coordinate and PositionType, so the exploration columns start at
		// 0.
		JaldeRexSingleton<DatabaseController>.Instance.dbManager.Execute (SQL_Text);
		
		SQL_Text = "CREATE INDEX IF NOT EXISTS MapItems_Coordinate ON MapItems(Coordinate)";
		JaldeRexSingleton<DatabaseController>.Instance.dbManager.Execute (SQL_Text);
		
		// MapItem Resources
		SQL_Text = "CREATE TABLE IF NOT EXISTS \"MapItemBuildings\" (" + 
			"MapItemBuildingID	INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT, " + 
			"MapItemID			INTEGER NOT NULL," +
			"BuildingID	INTEGER NOT NULL DEFAULT 1, " +
			"BuildingLevel	INTEGER NOT NULL DEFAULT 1" +
			")";
    
		// MapItemBuildings and MapItemMaterials link map items to buildings and materials through
		// MapItemID, with an index on each ID column.
		JaldeRexSingleton<DatabaseController>.Instance.dbManager.Execute (SQL_Text);
		
		SQL_Text = "CREATE INDEX IF NOT EXISTS MapItemBuildings_MapItemID ON MapItemBuildings(MapItemID)";
		JaldeRexSingleton<DatabaseController>.Instance.dbManager.Execute (SQL_Text);

		SQL_Text = "CREATE INDEX IF NOT EXISTS MapItemBuildings_BuildingID ON MapItemBuildings(BuildingID)";
		JaldeRexSingleton<DatabaseController>.Instance.dbManager.Execute (SQL_Text);
		
		
		// MapItem Materials
		SQL_Text = "CREATE TABLE IF NOT EXISTS \"MapItemMaterials\" (" + 
			"MapItemMaterialID INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT, " +
			"MapItemID INTEGER NOT NULL," +
			"MaterialID INTEGER NOT NULL DEFAULT 1, " +
			"MaterialCount REAL NOT NULL DEFAULT 1" +
			")";
		JaldeRexSingleton<DatabaseController>.Instance.dbManager.Execute (SQL_Text);
		
		SQL_Text = "CREATE INDEX IF NOT EXISTS MapItemMaterials_MapItemID ON MapItemMaterials(MapItemID)";
		JaldeRexSingleton<DatabaseController>.Instance.dbManager.Execute (SQL_Text);
		
		SQL_Text = "CREATE INDEX IF NOT EXISTS MapItemMaterials_MaterialID ON MapItemMaterials(MaterialID)";
		JaldeRexSingleton<DatabaseController>.Instance.dbManager.Execute (SQL_Text);
		
		// Resource Building
		SQL_Text = "CREATE TABLE IF NOT EXISTS \"Materials\" (" + 
			"MaterialID INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT, " +
			"MaterialName TEXT NOT NULL UNIQUE, " +
			"ResourceBuildingID	INTEGER DEFAULT 0, " +
			"NeedResourceBuildingLevel	INTEGER DEFAULT 1, " +
			"ProductionAmount		REAL DEFAULT 0.01," +
			"MaterialPrice REAL DEFAULT 1, " +
			"MinPrice REAL DEFAULT 1, " +
			"MaxPrice REAL DEFAULT 1000" +
			")";

		// MaterialName is UNIQUE and InsertMaterials supplies fixed IDs, so seeding the same list
		// twice fails. The seed rows set MaterialPrice equal to MinPrice.
		JaldeRexSingleton<DatabaseController>.Instance.dbManager.Execute (SQL_Text);
		
		SQL_Text = "CREATE INDEX IF NOT EXISTS Materials_ResourceBuildingID ON Materials(ResourceBuildingID)";
		JaldeRexSingleton<DatabaseController>.Instance.dbManager.Execute (SQL_Text);
		
	}


	/// <summary>
	/// Seeds the single company row with ID 1 and the starting money and energy from GameSettings.
	/// It then records version 1 and raises the ready start; InsetStaticData calls it after the
	/// materials and before the quests.
	/// </summary>
	public void InsertCompany ()
	{
		string SQL_Text = "INSERT INTO \"Company\" (CompanyID,Money,Energy,CompanyPoints,CompanyLevel,CompanyDate) VALUES (1,?,?,0,1,0)";
		JaldeRexSingleton<DatabaseController>.Instance.dbManager.Execute (SQL_Text, JaldeRexSingleton<GameSettings>.Instance.StartMoney, JaldeRexSingleton<GameSettings>.Instance.StartEnergy);
		
		PlayerPrefs.SetInt ("DBVersion", 1);
		
		JaldeRexSingleton<GameController>.Instance.DatabaseReadyStartGame ();

		
	}

	/// <summary>
	/// Switches on the DBVersion field, not on the stored preference. For 2 it reruns CreateTables
	/// to create any missing table, seeds quests and stores version 2; cases 1 and 3 do nothing.
	/// After the switch it raises both the ready and the updated start calls.
	/// </summary>
	public void UpdateDatabaseTables ()
	{
		switch (JaldeRexSingleton<DatabaseController>.Instance.DBVersion) {
		case 1:
			break;

		case 2:
			CreateTables ();
			InsertQuests ();

			PlayerPrefs.SetInt ("DBVersion", 2);
			JaldeRexSingleton<GameController>.Instance.DatabaseUpdatedStartGame ();

			break;	
		case 3:
			break;		

		}

		JaldeRexSingleton<GameController>.Instance.DatabaseReadyStartGame ();
		JaldeRexSingleton<GameController>.Instance.DatabaseUpdatedStartGame ();
	}

	/// <summary>
	/// Builds "First Second" from one random entry of each list; the int form of Random.Range
	/// excludes its upper bound, so each index is in range. With an empty first list the result
	/// starts with a space, and with both lists empty it is an empty string.
	/// </summary>
	public string getRandomAvatarName ()
	{
		string tmpName = string.Empty;
		if (AvatarFirstNames.Count > 0) {
			tmpName += AvatarFirstNames [UnityEngine.Random.Range (0, AvatarFirstNames.Count)];
		}
		if (AvatarSecondNames.Count > 0) {
			tmpName = tmpName + " " + AvatarSecondNames [UnityEngine.Random.Range (0, AvatarSecondNames.Count)];
		}
		
		return tmpName;
	}

	/// <summary>
	/// Joins a random greeting from Company.QuestHello and a random body from QuestText with a
	/// newline. If QuestHello is empty, the result begins with the newline.
	/// </summary>
	public string getRandomQuestDescription ()
	{
		string tmpDesc = string.Empty;
		if (JaldeRexSingleton<Company>.Instance.QuestHello.Count > 0) {
			tmpDesc += JaldeRexSingleton<Company>.Instance.QuestHello [UnityEngine.Random.Range (0, JaldeRexSingleton<Company>.Instance.QuestHello.Count)];
		}
		if (JaldeRexSingleton<Company>.Instance.QuestText.Count > 0) {
			tmpDesc = tmpDesc + "\n" + JaldeRexSingleton<Company>.Instance.QuestText [UnityEngine.Random.Range (0, JaldeRexSingleton<Company>.Instance.QuestText.Count)];
		}
		
		return tmpDesc;
	}

	public void InsertQuests ()
	{

		string SQL_Text = "INSERT INTO Quests (QuestAvatarID, QuestAvatarName,QuestDescription,QuestMaterialID,QuestPoints,QuestMaterialPrice,QuestMaterialCount,QuestMaterialCountReceived,QuestEndTime) ";

		// Seeds ten quests, one for each material ID from 1 to 10, with i as the material ID.
		for (int i = 1; i <= 10; i++) {

			// The count is 1000 to 9999. Points use integer division: for i = 3 and a count of
			// 2750, 2750 / 500 = 5, so points = 15.
			int RandomCountForReceive = UnityEngine.Random.Range (1000, 10000);
			int MaterialPointsForReceive = i * (RandomCountForReceive / 500);
			// The end time grows with i: 600 + 75 * i plus 60 to 299. For i = 3 it lies between
			// 885 and 1124.
			int QuestEndTimeForReceive = 600 + 75 * i + UnityEngine.Random.Range (60, 300);

			// The first seven placeholders take avatar ID, name, description, material ID, points,
			// price and count. QuestMaterialCountReceived is the literal 0, and the last
			// placeholder is the end time.
			string InsertText = SQL_Text + " VALUES ( ? , ? , ? , ? , ? , ? , ? , 0 , ? );";

			try {
				// The avatar ID is 1 to 29, and the price is Company's current price for material
				// i. An exception from one insert is swallowed, and the loop goes on to the next
				// quest.
				JaldeRexSingleton<DatabaseController>.Instance.dbManager.Execute (InsertText, UnityEngine.Random.Range (1, 30), getRandomAvatarName (), getRandomQuestDescription (), i, MaterialPointsForReceive,
					JaldeRexSingleton<Company>.Instance.getCompanyMaterialPrice (i), RandomCountForReceive, QuestEndTimeForReceive);	
			} catch (Exception) {
				
			}
		}

	}

	/// <summary>
	/// Adds one quest the same way as InsertQuests, but for a random material among all of
	/// Company's CMaterials. It then reloads Company's quest list and raises its new-quest
	/// notification.
	/// </summary>
	public void InsertNewRandomQuest ()
	{
		
		string SQL_Text = "INSERT INTO Quests (QuestAvatarID, QuestAvatarName,QuestDescription,QuestMaterialID,QuestPoints,QuestMaterialPrice,QuestMaterialCount,QuestMaterialCountReceived,QuestEndTime) ";

		// Material IDs run 1..Count; the int upper bound is excluded.
		int RandomMaterialIDForReceive = UnityEngine.Random.Range (1, JaldeRexSingleton<Company>.Instance.CMaterials.Count + 1);
		
		int RandomCountForReceive = UnityEngine.Random.Range (1000, 10000);
		// For material 8 and a count of 4200, 4200 / 500 = 8, so points = 64. The end time is 600
		// + 600 plus 60 to 299, so 1260 to 1499.
		int MaterialPointsForReceive = RandomMaterialIDForReceive * (RandomCountForReceive / 500);
		
		int QuestEndTimeForReceive = 600 + 75 * RandomMaterialIDForReceive + UnityEngine.Random.Range (60, 300);
		
		string InsertText = SQL_Text + " VALUES ( ? , ? , ? , ? , ? , ? , ? , 0 , ? );";

		try {
			JaldeRexSingleton<DatabaseController>.Instance.dbManager.Execute (InsertText, UnityEngine.Random.Range (1, 30), getRandomAvatarName (), getRandomQuestDescription (), RandomMaterialIDForReceive, MaterialPointsForReceive,
				JaldeRexSingleton<Company>.Instance.getCompanyMaterialPrice (RandomMaterialIDForReceive), RandomCountForReceive, QuestEndTimeForReceive);	
		} catch (Exception) {
			
		}
		
		// The reload and the notification run even when the insert threw, because that exception
		// is caught above.
		JaldeRexSingleton<Company>.Instance.getCompanyQuests ();
		JaldeRexSingleton<Company>.Instance.On_NewQuestAdded ();

	}


	/// <summary>
	/// Seeds 24 materials with fixed IDs: 1 to 22 use ResourceBuildingID 0, and 23 and 24 use 1.
	/// After the name come the building ID, required building level, production amount, starting
	/// price, minimum price and maximum price. Across IDs 1 to 22, the required level and the
	/// prices never fall, and the production amount never rises.
	/// </summary>
	public void InsertMaterials ()
	{
		string SQL_Text = "INSERT INTO Materials (MaterialID,MaterialName, ResourceBuildingID,NeedResourceBuildingLevel,ProductionAmount,MaterialPrice,MinPrice,MaxPrice) ";
		string InsertSQL;

		InsertSQL = SQL_Text + " VALUES        (1, \"Crushed Stone\",    0, 1,  0.40, 0.01, 0.01, 0.25 )";
		JaldeRexSingleton<DatabaseController>.Instance.dbManager.Execute (InsertSQL);
		
		InsertSQL = SQL_Text + " VALUES        (2, \"Gravel\",           0, 1,  0.35, 0.05, 0.05, 0.50 )";
		JaldeRexSingleton<DatabaseController>.Instance.dbManager.Execute (InsertSQL);
		
		InsertSQL = SQL_Text + " VALUES        (3, \"Coal\",             0, 1,  0.30, 0.10, 0.10, 1.00)";
		JaldeRexSingleton<DatabaseController>.Instance.dbManager.Execute (InsertSQL);
		
		InsertSQL = SQL_Text + " VALUES        (4, \"Gypsum\",           0, 1,  0.28, 0.25, 0.25, 2.5 )";
		JaldeRexSingleton<DatabaseController>.Instance.dbManager.Execute (InsertSQL);

		InsertSQL = SQL_Text + " VALUES        (5, \"Phosphate\",        0, 2,  0.26, 0.50, 0.50, 5.00 )";
		JaldeRexSingleton<DatabaseController>.Instance.dbManager.Execute (InsertSQL);

		InsertSQL = SQL_Text + " VALUES        (6, \"Potash\",           0, 2,  0.24, 0.75, 0.75, 7.50 )";
		JaldeRexSingleton<DatabaseController>.Instance.dbManager.Execute (InsertSQL);

		InsertSQL = SQL_Text + " VALUES        (7, \"Iron Ore\",         0, 3,  0.22, 1.00, 1.00, 10.0 )";
		JaldeRexSingleton<DatabaseController>.Instance.dbManager.Execute (InsertSQL);

		InsertSQL = SQL_Text + " VALUES        (8, \"Aluminum\",         0, 3,  0.20, 1.25, 1.25, 12.50 )";
		JaldeRexSingleton<DatabaseController>.Instance.dbManager.Execute (InsertSQL);

		InsertSQL = SQL_Text + " VALUES        (9, \"Zinc\",             0, 4,  0.18, 1.50, 1.50, 15.0 )";
		JaldeRexSingleton<DatabaseController>.Instance.dbManager.Execute (InsertSQL);

		InsertSQL = SQL_Text + " VALUES        (10, \"Lead\",            0, 4,  0.16, 2.00, 2.00, 20.00 )";
		JaldeRexSingleton<DatabaseController>.Instance.dbManager.Execute (InsertSQL);

		InsertSQL = SQL_Text + " VALUES        (11, \"Copper\",          0, 5,  0.14, 2.50, 2.50, 25.0 )";
		JaldeRexSingleton<DatabaseController>.Instance.dbManager.Execute (InsertSQL);

		InsertSQL = SQL_Text + " VALUES        (12, \"Bauxite\",         0, 5,  0.12, 3.00, 3.00, 30.0 )";
		JaldeRexSingleton<DatabaseController>.Instance.dbManager.Execute (InsertSQL);

		InsertSQL = SQL_Text + " VALUES        (13, \"Lithium\",         0, 6,  0.10, 4.00, 4.00, 40.0 )";
		JaldeRexSingleton<DatabaseController>.Instance.dbManager.Execute (InsertSQL);

		InsertSQL = SQL_Text + " VALUES        (14, \"Silver\",          0, 7,  0.08, 5.00, 5.00, 50.0 )";
		JaldeRexSingleton<DatabaseController>.Instance.dbManager.Execute (InsertSQL);

		InsertSQL = SQL_Text + " VALUES        (15, \"Titanium\",        0, 8,  0.06, 10.00, 10.00, 100.0 )";
		JaldeRexSingleton<DatabaseController>.Instance.dbManager.Execute (InsertSQL);

		InsertSQL = SQL_Text + " VALUES        (16, \"Gold\",            0, 9,  0.04, 25.00, 25.00, 250.0 )";
		JaldeRexSingleton<DatabaseController>.Instance.dbManager.Execute (InsertSQL);

		InsertSQL = SQL_Text + " VALUES        (17, \"Boron\",           0, 10, 0.02, 50.00, 50.00, 500.0 )";
		JaldeRexSingleton<DatabaseController>.Instance.dbManager.Execute (InsertSQL);		

		InsertSQL = SQL_Text + " VALUES        (18, \"Platinum\",        0, 12, 0.01, 100, 100, 1000 )";
		JaldeRexSingleton<DatabaseController>.Instance.dbManager.Execute (InsertSQL);		

		InsertSQL = SQL_Text + " VALUES        (19, \"Rhodium\",         0, 14, 0.01, 500, 500, 5000 )";
		JaldeRexSingleton<DatabaseController>.Instance.dbManager.Execute (InsertSQL);		

		InsertSQL = SQL_Text + " VALUES        (20, \"Plutonium\",       0, 16, 0.01, 750, 750, 7500 )";
		JaldeRexSingleton<DatabaseController>.Instance.dbManager.Execute (InsertSQL);		

		InsertSQL = SQL_Text + " VALUES        (21, \"Diamond\",         0, 18, 0.01, 1000, 1000, 10000 )";
		JaldeRexSingleton<DatabaseController>.Instance.dbManager.Execute (InsertSQL);		

		InsertSQL = SQL_Text + " VALUES        (22, \"Tantalum\",        0, 20, 0.01, 2500, 2500, 15000 )";
		JaldeRexSingleton<DatabaseController>.Instance.dbManager.Execute (InsertSQL);		
		
		InsertSQL = SQL_Text + " VALUES        (23, \"Natural Gas\",     1, 1,  0.10, 0.50, 0.50, 100.0 )";
		JaldeRexSingleton<DatabaseController>.Instance.dbManager.Execute (InsertSQL);
		
		InsertSQL = SQL_Text + " VALUES        (24, \"Petroleum\",       1, 5,  0.05, 5.00, 5.00, 1000.0 )";
		JaldeRexSingleton<DatabaseController>.Instance.dbManager.Execute (InsertSQL);

	}


	/// <summary>
	/// Reads every Materials row and inserts a CompanyMaterials row with count 0 for each
	/// MaterialID, so it must run after InsertMaterials. With no materials, nothing is inserted.
	/// </summary>
	public void InsertCopanyMaterials ()
	{
		string SelectSQL_Text = "SELECT * FROM Materials";
		SimpleSQL.SimpleDataTable dt = JaldeRexSingleton<DatabaseController>.Instance.dbManager.QueryGeneric (SelectSQL_Text);
		
		if (dt.rows.Count > 0) {
			string InsertSQL_Text = "INSERT INTO CompanyMaterials (MaterialID,MaterialCount)";
			
			string InsertSQL;
			
			foreach (SimpleSQL.SimpleDataRow dr in dt.rows) {
				InsertSQL = InsertSQL_Text + " VALUES        ( ?, 0 )";
				// The (int) cast unboxes the cell, which throws if the query returned that column
				// as another type.
				JaldeRexSingleton<DatabaseController>.Instance.dbManager.Execute (InsertSQL, (int)dr ["MaterialID"]);
			}
			
		}
		
	}

}
