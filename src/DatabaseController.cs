/*
 * Decides at startup how the SQL store is prepared, using the "DBVersion" player preference. A
 * missing or zero value triggers a full reset (drop, create, seed static data), a value below the
 * DBVersion field triggers an update, and otherwise the game starts at once. Table work is
 * delegated to DatabaseTables, while this class holds the dbManager connection and the tagged map
 * objects.
 */
using UnityEngine;

using System;
using System.Linq;
using SimpleSQL;

public class DatabaseController : JaldeRexSingleton<DatabaseController>
{
	public SimpleSQLManager dbManager;
	public GameObject[] MapItemList;

	public int DBVersion = 2;

	void Start ()
	{
		CollectMapItems ();

		if (PlayerPrefs.GetInt ("DBVersion", 0) == 0) {
			ResetGame ();
		} else if (PlayerPrefs.GetInt ("DBVersion", 0) < DBVersion) {
			UpdateDatabase ();
		} else {
			JaldeRexSingleton<GameController>.Instance.DatabaseReadyStartGame ();		
		}
		
	}

	[ContextMenu ("Collect MapItems")]
	void CollectMapItems ()
	{
		// Objects are sorted by name so their order, and so the IDs InsertMapItems assigns, is the
		// same between runs.
		MapItemList = GameObject.FindGameObjectsWithTag ("MapItem").OrderBy (go => go.name).ToArray ();
	}

	[ContextMenu ("Reset Game")]
	public void ResetGame ()
	{
		DropTables ();
		CreateDatabase ();
		
		InsetStaticData ();
		
		JaldeRexSingleton<GameController>.Instance.DatabaseResettedStartGame ();

	}

	[ContextMenu ("Drop Tables")]
	void DropTables ()
	{
		try {
			JaldeRexSingleton<DatabaseTables>.Instance.DropTables ();

			
		} catch (System.Exception e) {
			Debug.LogError ("DropTables Exception: " + e.Message);
		}
		
	}

	[ContextMenu ("Create Database")]
	void CreateDatabase ()
	{
		
		JaldeRexSingleton<DatabaseTables>.Instance.CreateTables ();
	}

	void UpdateDatabase ()
	{

		JaldeRexSingleton<DatabaseTables>.Instance.UpdateDatabaseTables ();

	}

	[ContextMenu ("Inset Static Data")]
	void InsetStaticData ()
	{

		InsertMapItems ();
		JaldeRexSingleton<DatabaseTables>.Instance.InsertMaterials ();		
		JaldeRexSingleton<DatabaseTables>.Instance.InsertCopanyMaterials ();
		JaldeRexSingleton<DatabaseTables>.Instance.InsertCompany ();
		JaldeRexSingleton<DatabaseTables>.Instance.InsertQuests ();

	}

	void InsertMapItems ()
	{
		CollectMapItems ();
		// IDs start at 1 and follow the sorted order, so the third object by name gets 3. The same
		// ID goes into the MapItem component and the MapItems row.
		int i = 1;
		foreach (GameObject mapitem in MapItemList) {
			MapItem thisMapItem = mapitem.GetComponent<MapItem> ();
			thisMapItem.MapItemID = i;

			string InsertText = "INSERT INTO MapItems (MapItemID,Coordinate, PositionType) VALUES ( ?, ?, ? )";
			dbManager.Execute (InsertText, i, thisMapItem.xyCoordinate, thisMapItem.getPositionTypeNumber ());

			i++;
		}
	}



}
