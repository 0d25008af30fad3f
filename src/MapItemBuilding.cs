/*
 * Holds one building placed on a map item, with its row ID, building type and level;
 * MapItemMaterial.ExtractMaterial multiplies by the level.
 */
using UnityEngine;
using SimpleSQL;

[System.Serializable]
public class MapItemBuilding
{
    public int MapItemBuildingID;
    public int MapItemID;
    public int BuildingID;
    public int BuildingLevel;

    public MapItemBuilding( int MBID, int MapIID, int BID, int BLevel )
    {
        MapItemBuildingID = MBID;
        MapItemID = MapIID;
        BuildingID = BID;
        BuildingLevel = BLevel;
    }
}
