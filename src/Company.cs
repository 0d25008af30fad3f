/*
 * Keeps the company's money, energy, points, level, in-game clock, material stock and open quests,
 * mirroring each value in the database row with CompanyID=1. When GameController reports ready or
 * reset, DatabaseReady loads the company row, then the materials, then the quests, then starts the
 * repeating timers. Quests look up their material in CMaterials, so materials must load before
 * quests. Each change to money, energy, points or level is written to the database at once and
 * announced through static events. A quest countdown lives in PlayerPrefs, and Update inserts a
 * timed quest whenever it runs out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SA.Common.Pattern;
using SimpleSQL;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Company : JaldeRexSingleton<Company>
{
    public delegate void CompanyAction();
    public delegate void CompanyFloatAction(float FloatValue);
    public delegate void CompanyIntAction(int IntValue);
    /// <summary>
    /// The events are static, so listeners subscribe without holding a reference to this instance,
    /// and one with no subscribers is simply not raised.
    /// </summary>
    public static event CompanyAction OnExtractMaterial;
    public static event CompanyAction OnCompanyReady;
    public static event CompanyAction OnCompanyDateChanged;
    public static event CompanyAction OnCompanyMoneyChanged;
    public static event CompanyAction OnCompanyEnergyChanged;
    public static event CompanyAction OnCompanyQuestsLoaded;
    public static event CompanyAction OnNewQuestAdded;
    public static event CompanyFloatAction OnNeedMoreMoney;
    public static event CompanyFloatAction OnNextQuestSecondUpdated;
    public static event CompanyIntAction OnNeedMoreEnergy;
    public static event CompanyIntAction OnCompanyLevelChanged;
    public static event CompanyIntAction OnCompanyPointsChanged;

    /// <summary>
    /// Reset value of the quest countdown, 900 seconds. NextQuestSecondsUpdater is the working
    /// copy, reloaded from PlayerPrefs every frame.
    /// </summary>
    private float NextQuestSeconds = 15*60;//15 dk
    private float NextQuestSecondsUpdater = 15*60;//15 dk
    public bool CompanyReady;
    public float CompanyMoney;
    public int CompanyEnergy;
    /// <summary>
    /// The fixed base instant plus CompanyDate minutes. It is advanced alongside CompanyDate and
    /// rebuilt from it on load.
    /// </summary>
    DateTime CompanyDateTime = new DateTime(2000, 1, 1, 1, 0, 0, 0);
    /// <summary>
    /// Elapsed in-game minutes. This integer is persisted; CompanyDateTime is derived from it.
    /// </summary>
    public int CompanyDate;
    public int CompanyLevel;
    public int CompanyPoints;
    /// <summary>
    /// One entry per Materials row. Quests and getCompanyMaterialPrice match on CompanyMaterialID,
    /// while extraction matches on MaterialID.
    /// </summary>
    public List<CompanyMaterials> CMaterials = new List<CompanyMaterials>();
    public List<Quest> CQuests = new List<Quest>();
    public List<Sprite> QuestAvatars = new List<Sprite>();
    public List<string> QuestHello = new List<string>();
    public List<string> QuestText = new List<string>();

    void Awake()
    {
        // A reset goes through the same full reload as the first start.
        GameController.OnGameReady += DatabaseReady;
        GameController.OnGameReset += DatabaseReady;
        MapItemMaterial.OnMapItemMaterialExtracted += UpdateCompanyMaterials;
    }

    void OnDestroy()
    {
        // Removes the same handlers so the static events stop referencing this destroyed instance.
        GameController.OnGameReady -= DatabaseReady;
        GameController.OnGameReset -= DatabaseReady;
        MapItemMaterial.OnMapItemMaterialExtracted -= UpdateCompanyMaterials;
    }

    void Update()
    {
        if (CompanyReady)
        {
            #region New Quest Time
            // PlayerPrefs is the source of truth, so the countdown survives restarts. The default
            // of 900 applies only when nothing was saved yet.
            NextQuestSecondsUpdater = PlayerPrefs.GetFloat("NextQuestSeconds", NextQuestSeconds);
            NextQuestSecondsUpdater -= (1 * Time.deltaTime);
            // Example: a stored value of 0.50 with deltaTime 0.02 becomes 0.48, which is saved and
            // broadcast. Once the value falls to 0.01 or below, one quest is inserted and the
            // countdown is reset.
            if (NextQuestSecondsUpdater > 0.01f)
            {
                PlayerPrefs.SetFloat("NextQuestSeconds", NextQuestSecondsUpdater);
                On_NextQuestSecondUpdated(NextQuestSecondsUpdater);
            }
            else
            {
                #region Insert A New Quest
                InsertNewTimedQuest();
                PlayerPrefs.SetFloat("NextQuestSeconds", NextQuestSeconds);//Restore Again Time 
                #endregion
            }
            #endregion
        }
    }

    /// <summary>
    /// Timed quests cost nothing, unlike insertNewQuest.
    /// </summary>
    private void InsertNewTimedQuest()
    {
        DatabaseTables.Instance.InsertNewRandomQuest();
    }

    public void insertNewQuest()
    {
        // This spends one energy. At zero energy no quest is added, and RemoveEnergy raises
        // OnNeedMoreEnergy instead.
        if (RemoveEnergy(1))
        {
            DatabaseTables.Instance.InsertNewRandomQuest();
        }
    }

    public float getCompanyMaterialPrice(int CMaterialID)
    {
        // Fallback between 0.01 and 10, used only when no material has this CompanyMaterialID.
        // SingleOrDefault throws if two do.
        float CMaterialPrice = UnityEngine.Random.Range(0.01f, 10.0f);
        CompanyMaterials CMItem = CMaterials.Where(x => x.CompanyMaterialID == CMaterialID).SingleOrDefault();
        if (CMItem != null)
        {
            // The known base price is scaled by a random factor from 0.5 to 3.
            CMaterialPrice = CMItem.MaterialPrice * UnityEngine.Random.Range(0.5f, 3.0f);
        }
        // Rounds to one decimal. For example, 2.0 * 1.37 = 2.74, then Round(27.4) = 27, giving
        // 2.7. Anything below 0.05 rounds to 0, which the floor below lifts to 0.01.
        CMaterialPrice = Mathf.Round(CMaterialPrice * 10) / 10;
        if (CMaterialPrice < 0.01f)
            CMaterialPrice = 0.01f;
        return CMaterialPrice;
    }

    /// <summary>
    /// Rebuilds CQuests from the quest rows that are still short of their required count.
    /// OnCompanyQuestsLoaded fires even when no rows come back.
    /// </summary>
    public void getCompanyQuests()
    {
        CQuests.Clear();
        string sql = "SELECT * FROM Quests where QuestMaterialCountReceived<QuestMaterialCount";
        SimpleDataTable dt = DatabaseController.Instance.dbManager.QueryGeneric(sql);
        if (dt.rows.Count > 0)
        {
            foreach (SimpleDataRow row in dt.rows)
            {
                // The quest's material id is compared with CompanyMaterialID, not MaterialID. Rows
                // with no matching material are skipped, which is why CMaterials must already be
                // filled.
                int QuestMaterialID = (int)row["QuestMaterialID"];
                CompanyMaterials CM = CMaterials.Where(x => x.CompanyMaterialID == QuestMaterialID).SingleOrDefault();
                if (CM != null)
                {
                    Quest Q = new Quest(CM);
                    Q.QuestID = (int)row["QuestID"];
                    Q.QuestAvatarID = (int)row["QuestAvatarID"];
                    Q.QuestPoints = (int)row["QuestPoints"];
                    Q.QuestAvatarName = row["QuestAvatarName"].ToString();
                    Q.QuestDescription = row["QuestDescription"].ToString();
                    Q.QuestMaterialPrice = float.Parse(row["QuestMaterialPrice"].ToString());
                    Q.QuestMaterialCount = float.Parse(row["QuestMaterialCount"].ToString());
                    Q.QuestMaterialCountReceived = float.Parse(row["QuestMaterialCountReceived"].ToString());
                    Q.QuestEndTime = float.Parse(row["QuestEndTime"].ToString());
                    CQuests.Add(Q);
                }
            }
        }
        On_CompanyQuestsLoaded();
    }

    public void QuestTimeEnd(Quest Q)
    {
        // The quest leaves the in-memory list first, so it is gone even if the delete throws. Any
        // exception is swallowed, and DeleteQuest runs only after a successful delete.
        CQuests.Remove(Q);
        string sql = "DELETE FROM Quests WHERE QuestID=?";
        try
        {
            DatabaseController.Instance.dbManager.QueryGeneric(sql, Q.QuestID);
            Q.DeleteQuest();
        }
        catch (Exception)
        {

        }
    }

    /// <summary>
    /// Nothing happens unless the stock covers the quest count. The reward is price times count,
    /// e.g. 2.5 * 40 = 100 money, and the delivered count leaves stock.
    /// </summary>
    public void CompleteQuest(Quest Q)
    {
        if (Q.QuestMaterial.MaterialCount >= Q.QuestMaterialCount)
        {
            float TotalQuestPrice = (Q.QuestMaterialPrice * Q.QuestMaterialCount);
            AddMoney(TotalQuestPrice);
            // AddPoints also recalculates the level, so completing a quest can raise
            // OnCompanyLevelChanged.
            AddPoints(Q.QuestPoints);
            Q.QuestMaterial.RemoveMaterial(Q.QuestMaterialCount);
            Q.QuestCompleted();
            // This uses the same remove-then-delete order as QuestTimeEnd.
            CQuests.Remove(Q);
            string sql = "DELETE FROM Quests WHERE QuestID=?";
            try
            {
                DatabaseController.Instance.dbManager.QueryGeneric(sql, Q.QuestID);
                Q.DeleteQuest();
            }
            catch (Exception)
            {

            }
            // The delivered count is truncated to a whole number for the analytics value.
            Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("GameBehavior", "CompleteQuest", Q.QuestMaterial.MaterialName, (long)Q.QuestMaterialCount);
        }
    }

    /// <summary>
    /// The LEFT JOIN keeps every Materials row and takes the id, stock and building requirements
    /// from the joined CompanyMaterials columns. The list is cleared first, so a reset does not
    /// duplicate entries.
    /// </summary>
    void CreateCompanyMaterials()
    {
        CMaterials.Clear();
        string sql = "SELECT * FROM Materials LEFT JOIN CompanyMaterials ON CompanyMaterials.MaterialID = Materials.MaterialID";
        SimpleDataTable dt = DatabaseController.Instance.dbManager.QueryGeneric(sql);
        if (dt.rows.Count > 0)
        {
            foreach (SimpleDataRow row in dt.rows)
            {
                CompanyMaterials CM = new CompanyMaterials((int)row["MaterialID"]);
                CM.CompanyMaterialID = (int)row["CompanyMaterialID"];
                CM.MaterialName = row["MaterialName"].ToString();
                CM.MaterialCount = float.Parse(row["MaterialCount"].ToString());
                CM.MaterialPrice = float.Parse(row["MaterialPrice"].ToString());
                CM.MinPrice = float.Parse(row["MinPrice"].ToString());
                CM.MaxPrice = float.Parse(row["MaxPrice"].ToString());
                CM.ResourceBuildingID = (int)row["ResourceBuildingID"];
                CM.NeedResourceBuildingLevel = (int)row["NeedResourceBuildingLevel"];
                CMaterials.Add(CM);
            }
        }
    }

    void UpdateCompanyMaterials(int MaterialID, float ExtractionCount)
    {
        // Single throws unless exactly one material has this MaterialID.
        var M = CMaterials.Single(m => m.MaterialID == MaterialID);
        M.AddMaterial(ExtractionCount);
    }

    void DatabaseReady()
    {
        // Order matters: the company row sets CompanyReady, quests need materials, and the timers
        // rely on loaded data.
        getCompanyData();
        CreateCompanyMaterials();
        getCompanyQuests();
        UpdateGameSpeed();
    }

    /// <summary>
    /// There is no check on Value, so a negative Value lowers the money. The method always returns
    /// true and stores the new total, not the delta.
    /// </summary>
    public bool AddMoney(float Value)
    {
        CompanyMoney = CompanyMoney + Value;
        //Update Company Table
        string sql = "UPDATE Company SET Money=? WHERE CompanyID=1";
        DatabaseController.Instance.dbManager.QueryGeneric(sql, CompanyMoney);
        On_CompanyMoneyChanged();
        return true;
    }

    /// <summary>
    /// Value may equal the balance, which leaves 0. Example: with money 30, asking for 50 raises
    /// OnNeedMoreMoney(20), returns false and changes nothing.
    /// </summary>
    public bool RemoveMoney(float Value)
    {
        if (Value <= CompanyMoney)
        {
            CompanyMoney = CompanyMoney - Value;
            //Update Company Table
            string sql = "UPDATE Company SET Money=? WHERE CompanyID=1";
            DatabaseController.Instance.dbManager.QueryGeneric(sql, CompanyMoney);
            On_CompanyMoneyChanged();
            return true;
        }
        else
        {
            float NeedMoney = Value - CompanyMoney;
            On_NeedMoreMoney(NeedMoney);
            return false;
        }
    }

    /// <summary>
    /// This mirrors AddMoney for energy: no bounds check, always true.
    /// </summary>
    public bool AddEnergy(int Value)
    {
        CompanyEnergy = CompanyEnergy + Value;

        //Update Company Table
        string sql = "UPDATE Company SET Energy=? WHERE CompanyID=1";
        DatabaseController.Instance.dbManager.QueryGeneric(sql, CompanyEnergy);
        On_CompanyEnergyChanged();
        return true;
    }

    /// <summary>
    /// This mirrors RemoveMoney. Example: energy 0 and Value 1 raises OnNeedMoreEnergy(1) and
    /// returns false.
    /// </summary>
    public bool RemoveEnergy(int Value)
    {
        if (Value <= CompanyEnergy)
        {
            CompanyEnergy = CompanyEnergy - Value;
            //Update Company Table
            string sql = "UPDATE Company SET Energy=? WHERE CompanyID=1";
            DatabaseController.Instance.dbManager.QueryGeneric(sql, CompanyEnergy);
            On_CompanyEnergyChanged();
            return true;
        }
        else
        {
            int NeedEnergy = Value - CompanyEnergy;
            On_NeedMoreEnergy(NeedEnergy);
            return false;
        }
    }

    public void AddPoints(int Value)
    {
        CompanyPoints = CompanyPoints + Value;
        //Update Company Table
        string sql = "UPDATE Company SET CompanyPoints=? WHERE CompanyID=1";
        DatabaseController.Instance.dbManager.QueryGeneric(sql, CompanyPoints);
        // The points event carries the new total and fires before the level is recalculated.
        On_CompanyPointsChanged(CompanyPoints);
        // getCompanyLevel already updates CompanyLevel and raises its event. This assignment
        // stores the same value again.
        CompanyLevel = getCompanyLevel();
    }

    public int getCompanyLevel()
    {
        return calculateCompanyLevel();
    }

    /// <summary>
    /// The first threshold met from the top decides the level. For example, 2600 points passes 2500
    /// but not 5000, giving level 6. Negative points match no branch and keep level 1.
    /// </summary>
    public int calculateCompanyLevel()
    {
        int _CompanyLevel = 1;
        if (CompanyPoints >= 50000)
        {
            // This runs on every call while points stay at or above 50000, not only at the moment
            // of crossing.
            if (PlayerPrefs.GetInt("RatingButtonClicked", 0) == 1)//Kişi zaten değerlendirme butonuna tıkladı ise
            {
                PlayerPrefs.SetInt("RatingButtonClicked", 0);//50k puan sonrası artık değerlendirme istenmesin
            }
            _CompanyLevel = 10;
        }
        else if (CompanyPoints >= 25000)
        {
            _CompanyLevel = 9;
        }
        else if (CompanyPoints >= 10000)
        {
            _CompanyLevel = 8;
        }
        else if (CompanyPoints >= 5000)
        {
            _CompanyLevel = 7;
        }
        else if (CompanyPoints >= 2500)
        {
            _CompanyLevel = 6;
        }
        else if (CompanyPoints >= 1000)
        {
            _CompanyLevel = 5;
        }
        else if (CompanyPoints >= 500)
        {
            _CompanyLevel = 4;
        }
        else if (CompanyPoints >= 250)
        {
            _CompanyLevel = 3;
        }
        else if (CompanyPoints >= 100)
        {
            _CompanyLevel = 2;
        }
        else if (CompanyPoints >= 0)
        {
            _CompanyLevel = 1;
        }
        // The database write and the level event happen only when the level actually changes.
        if (_CompanyLevel != CompanyLevel)
        {
            CompanyLevel = _CompanyLevel;
            On_CompanyLevelChanged(CompanyLevel);
            string sql = "UPDATE Company SET CompanyLevel=? WHERE CompanyID=1";
            DatabaseController.Instance.dbManager.QueryGeneric(sql, CompanyLevel);
        }
        return _CompanyLevel;
    }

    public void saveCompanyDate()
    {
        // Skipped until the company row has loaded, so the unloaded default of 0 never overwrites
        // the stored minutes.
        if (CompanyReady)
        {
            string sql = "UPDATE Company SET CompanyDate=? WHERE CompanyID=1";
            DatabaseController.Instance.dbManager.QueryGeneric(sql, CompanyDate);
        }
    }

    /// <summary>
    /// Only QuestEndTime is written, once per open quest. UpdateGameSpeed schedules this every 5
    /// seconds.
    /// </summary>
    public void saveCompanyQuests()
    {
        foreach (Quest Q in CQuests)
        {
            string sql = "UPDATE Quests SET QuestEndTime=? WHERE QuestID=?";
            DatabaseController.Instance.dbManager.QueryGeneric(sql, Q.QuestEndTime, Q.QuestID);
        }
    }

    /// <summary>
    /// ContextMenu lets this be run from the Inspector. Any exception, such as a bad cast, leaves
    /// CompanyReady false, which halts the quest countdown, Produce and saveCompanyDate. If no row
    /// comes back, CompanyReady keeps its previous value.
    /// </summary>
    [ContextMenu("getCompanyData")]
    public void getCompanyData()
    {
        try
        {
            string sql = "SELECT * FROM Company WHERE CompanyID=1";
            SimpleDataTable dt = DatabaseController.Instance.dbManager.QueryGeneric(sql);
            if (dt.rows.Count > 0)
            {
                CompanyMoney = float.Parse(dt.rows[0]["Money"].ToString());
                On_CompanyMoneyChanged();
                CompanyEnergy = (int)dt.rows[0]["Energy"];
                On_CompanyEnergyChanged();
                CompanyLevel = (int)dt.rows[0]["CompanyLevel"];
                CompanyPoints = (int)dt.rows[0]["CompanyPoints"];
                CompanyDate = (int)dt.rows[0]["CompanyDate"];
                CompanyDateTime = new DateTime(2000, 1, 1, 1, 0, 0, 0);
                // Example: 90 stored minutes gives the base instant plus 1 hour 30 minutes.
                CompanyDateTime = CompanyDateTime.AddMinutes(CompanyDate);
                On_CompanyDateChanged();
                On_CompanyPointsChanged(CompanyPoints);
                CompanyReady = true;
                // The events fire in this order: money, energy, date, points, then ready. The
                // stored level is taken as is, not recalculated.
                On_CompanyReady();
            }
        }
        catch (Exception)
        {
            CompanyReady = false;
        }
    }

    private void UpdateGameSpeed()
    {
        // Each timer is cancelled before it is started, so a reset does not stack duplicate
        // invokes. Produce runs every second, the quest save every 5 seconds, and the price walk
        // starts after 3 seconds and then reschedules itself.
        CancelInvoke("Produce");
        InvokeRepeating("Produce", 0f, 1f);
        CancelInvoke("saveCompanyQuests");
        InvokeRepeating("saveCompanyQuests", 0f, 5.0f);
        CancelInvoke("UpdayeCompanyMaterialPrices");
        Invoke("UpdayeCompanyMaterialPrices", 3.0f);
    }

    /// <summary>
    /// A random walk of each price in steps of 0 to 0.05. At exactly MinPrice it can only rise, and
    /// at exactly MaxPrice it can only fall. Otherwise, integer Range(0, 2) returns 0 or 1 for a
    /// coin flip. Example: min 1.0 and price 1.02 falling by 0.04 gives 0.98, which is clamped back
    /// to 1.0. All materials update in one frame, each saved and announced.
    /// </summary>
    IEnumerator UpdayeCompanyMaterialPricesIEnumerator()
    {
        foreach (CompanyMaterials CM in CMaterials)
        {
            if (CM.MaterialPrice == CM.MinPrice)
            {
                CM.MaterialPrice += UnityEngine.Random.Range(0.00f, 0.05f);
            }
            else if (CM.MaterialPrice == CM.MaxPrice)
            {
                CM.MaterialPrice -= UnityEngine.Random.Range(0.00f, 0.05f);
            }
            else
            {
                if (UnityEngine.Random.Range(0, 2) == 1)
                {
                    CM.MaterialPrice += UnityEngine.Random.Range(0.00f, 0.05f);
                }
                else
                {
                    CM.MaterialPrice -= UnityEngine.Random.Range(0.00f, 0.05f);
                }
            }
            if (CM.MaterialPrice < CM.MinPrice)
            {
                CM.MaterialPrice = CM.MinPrice;
            }
            if (CM.MaterialPrice > CM.MaxPrice)
            {
                CM.MaterialPrice = CM.MaxPrice;
            }
            CM.UpdateCompanyMaterialPrice();
        }
        yield return null;
    }

    private void UpdayeCompanyMaterialPrices()
    {
        StartCoroutine("UpdayeCompanyMaterialPricesIEnumerator");
        // Each run schedules the next after 2 to 4 random seconds. CancelInvoke in UpdateGameSpeed
        // breaks the chain.
        Invoke("UpdayeCompanyMaterialPrices", UnityEngine.Random.Range(2.0f, 4.0f));
    }

    IEnumerator ProduceIEnumerator()
    {
        // Each real second adds GameSpeed in-game minutes. For example, speed 5 advances the clock
        // 5 minutes per tick. This happens only while the company is loaded and the game is
        // running.
        if (CompanyReady && GameController.Instance.GameRunning)
        {
            CompanyDate = CompanyDate + (1 * GameController.Instance.GameSpeed);
            CompanyDateTime = CompanyDateTime.AddMinutes(1 * GameController.Instance.GameSpeed);
            On_CompanyDateChanged();
            On_ExtractMaterial();
            yield return null;
        }
    }

    void Produce()
    {
        StartCoroutine("ProduceIEnumerator");
    }

    public DateTime getFormatedCompanyDate()
    {
        return CompanyDateTime;
    }

    public void SellMaterial(CompanyMaterials CMItem)
    {
        // Stock below 0.01 is ignored. MaterialSell zeroes the stock and returns count times
        // price, which is added as money.
        if (CMItem.MaterialCount >= 0.01f)
        {
            float MaterialTotal = CMItem.MaterialSell();
            AddMoney(MaterialTotal);
        }
    }

    public void SellAllMaterials()
    {
        // Filters by the same 0.01 threshold that SellMaterial checks again.
        List<CompanyMaterials> CMaterialsCount = CMaterials.FindAll(m => m.MaterialCount >= 0.01f);
        foreach (CompanyMaterials CM in CMaterialsCount)
        {
            SellMaterial(CM);
        }
    }

    /// <summary>
    /// Each On_ method raises its event only when it has subscribers. With none, the call does
    /// nothing.
    /// </summary>
    public virtual void On_ExtractMaterial()
    {
        if (OnExtractMaterial != null)
        {
            OnExtractMaterial();
        }
    }

    public virtual void On_CompanyReady()
    {
        if (OnCompanyReady != null)
        {
            OnCompanyReady();
        }
    }

    public virtual void On_CompanyDateChanged()
    {
        if (OnCompanyDateChanged != null)
        {
            OnCompanyDateChanged();
        }
    }

    public virtual void On_CompanyMoneyChanged()
    {
        if (OnCompanyMoneyChanged != null)
        {
            OnCompanyMoneyChanged();
        }
    }

    public virtual void On_CompanyEnergyChanged()
    {
        if (OnCompanyEnergyChanged != null)
        {
            OnCompanyEnergyChanged();
        }
    }

    public virtual void On_CompanyQuestsLoaded()
    {
        if (OnCompanyQuestsLoaded != null)
        {
            OnCompanyQuestsLoaded();
        }
    }

    public virtual void On_NewQuestAdded()
    {
        if (OnNewQuestAdded != null)
        {
            OnNewQuestAdded();
        }
    }

    public virtual void On_NeedMoreMoney(float FloatValue)
    {
        if (OnNeedMoreMoney != null)
        {
            OnNeedMoreMoney(FloatValue);
        }
    }

    public virtual void On_NextQuestSecondUpdated(float FloatValue)
    {
        if (OnNextQuestSecondUpdated != null)
        {
            OnNextQuestSecondUpdated(FloatValue);
        }
    }

    public virtual void On_NeedMoreEnergy(int IntValue)
    {
        if (OnNeedMoreEnergy != null)
        {
            OnNeedMoreEnergy(IntValue);
        }
    }

    public virtual void On_CompanyLevelChanged(int IntValue)
    {
        if (OnCompanyLevelChanged != null)
        {
            OnCompanyLevelChanged(IntValue);
        }
    }

    public virtual void On_CompanyPointsChanged(int IntValue)
    {
        if (OnCompanyPointsChanged != null)
        {
            OnCompanyPointsChanged(IntValue);
        }
    }
}
