/*
 * Models one material deposit on a map item and keeps it in step with the MapItemMaterials table.
 * A coroutine takes an amount from MaterialCount on each call and reports it through a static
 * event shared by all deposits. It then writes the new count back, or deletes the row once the
 * count is under 0.01. Instance events tell listeners whether the deposit still holds material or
 * was consumed.
 */
using UnityEngine;
using System.Collections;
using SimpleSQL;

[System.Serializable]
public class MapItemMaterial
{
    public int MapItemMaterialID;
    public int MapItemID;
    public float MaterialCount;
    public int MaterialID;
    public string MaterialName;
    public int ResourceBuildingID;
    public int NeedResourceBuildingLevel;
    public float ProductionAmount;

    /// <summary>
    /// The constructor leaves MapItemMaterialID, MapItemID and MaterialCount at zero. They must be
    /// set before the database methods are used, since those methods key on MapItemMaterialID.
    /// </summary>
    public MapItemMaterial( int MID, string MName, int RBID, int NRBLevel, float PAmount )
    {
        MaterialID = MID;
        MaterialName = MName;
        ResourceBuildingID = RBID;
        NeedResourceBuildingLevel = NRBLevel;
        ProductionAmount = PAmount;
    }

    public delegate void MapItemMaterialAction(MapItemMaterial MIMaterial);
    public event MapItemMaterialAction OnMapItemMaterialConsumed;
    public event MapItemMaterialAction OnMapItemMaterialExtract;

    public void UpdateMapItemMaterialData()
    {
        // Refreshes only the descriptive fields; MaterialCount and MapItemID are not read. When
        // several rows match, the last one wins.
        string Query = "SELECT * FROM MapItemMaterials WHERE MapItemMaterialID=?";
        SimpleDataTable SDT = JaldeRexSingleton<DatabaseController>.Instance.dbManager.QueryGeneric(Query, MapItemMaterialID);
        if (SDT.rows.Count > 0)
        {
           foreach (SimpleDataRow Row in SDT.rows)
           {
               MaterialID = (int) Row["MaterialID"];
               MaterialName = Row["MaterialName"].ToString();
               ResourceBuildingID = (int)Row["ResourceBuildingID"];
               NeedResourceBuildingLevel = (int)Row["NeedResourceBuildingLevel"];
               ProductionAmount = float.Parse(Row["ProductionAmount"].ToString());
           }
        }
    }

    void UpdateDBMaterial()
    {
        string Query;
        // 0.01 is the cutoff below which a deposit counts as empty. Under it, the row is deleted
        // and OnMapItemMaterialConsumed fires instead of a near-zero count being saved.
        if (MaterialCount >= 0.01f)
        {
            Query = "UPDATE MapItemMaterials SET MaterialCount=? WHERE MapItemMaterialID=?";
            JaldeRexSingleton<DatabaseController>.Instance.dbManager.Execute(Query, MaterialCount, MapItemMaterialID);
        }
        else
        {
            Query = "DELETE FROM MapItemMaterials WHERE MapItemMaterialID=?";
            JaldeRexSingleton<DatabaseController>.Instance.dbManager.Execute(Query, MapItemMaterialID);
            if (OnMapItemMaterialConsumed != null)
            {
                OnMapItemMaterialConsumed(this);
            }
        }
    }

    /// <summary>
    /// All the work runs before the single yield, so it finishes on the coroutine's first step. A
    /// building level of 0 gives an amount of 0.
    /// </summary>
    public IEnumerator ExtractMaterial(MapItemBuilding MIB)
    {
        if (MaterialCount >= ProductionAmount)
        {
            // Amount scales with game speed and building level, e.g. 2 per tick at speed 1.5 and
            // level 3 takes 9, but never more than remains.
            float ExtractAmount = Mathf.Min(MaterialCount, ProductionAmount * JaldeRexSingleton<GameController>.Instance.GameSpeed * MIB.BuildingLevel);
            MaterialCount -= ExtractAmount;
            On_MapItemMaterialExtracted(MaterialID, ExtractAmount);
            // The deposit's own event is raised only when some remains; a drained deposit reports
            // OnMapItemMaterialConsumed instead.
            if (MaterialCount >= 0.01f)
            {
                if (OnMapItemMaterialExtract != null)
                {
                    OnMapItemMaterialExtract(this);
                }
            }
        }
        else if (MaterialCount >= 0.01f)
        {
            // Less than one production amount is left here. For example, 1.5 left with a
            // production amount of 2 takes the whole 1.5, and the save below then deletes the row.
            float ExtractAmount = MaterialCount;
            MaterialCount = 0;
            On_MapItemMaterialExtracted(MaterialID, ExtractAmount);
        }
        // Runs on every call, so a deposit already under 0.01 extracts nothing but is still
        // deleted and reported as consumed.
        UpdateDBMaterial();
        yield return null;
    }

    public delegate void MapItemMaterialExtractionAction(int MaterialID, float ExtractionCount);
    /// <summary>
    /// Static, so one subscriber hears extractions from every deposit, identified only by
    /// MaterialID.
    /// </summary>
    public static event MapItemMaterialExtractionAction OnMapItemMaterialExtracted;
    public virtual void On_MapItemMaterialExtracted(int MaterialID, float ExtractionCount)
    {
        if (OnMapItemMaterialExtracted != null)
        {
            OnMapItemMaterialExtracted(MaterialID, ExtractionCount);
        }
    }
}
