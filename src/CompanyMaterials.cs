/*
 * Holds one material's stock and price. Each change is written to the database and announced
 * through instance events. The stock is stored in CompanyMaterials under CompanyMaterialID, and
 * the price in Materials under MaterialID. Selling empties the stock, returns its value and, when
 * Google Play is connected, advances a matching achievement.
 */
using System;
using SA.Common.Pattern;
using SimpleSQL;
using UnityEngine;

[Serializable]
public class CompanyMaterials
{
    public delegate void CompanyMaterialction();
    public event CompanyMaterialction OnCompanyMaterialSell;
    public event CompanyMaterialction OnCompanyMaterialCountChange;
    public event CompanyMaterialction OnCompanyMaterialPriceChange;

    public int CompanyMaterialID;
    public int MaterialID;
    public string MaterialName;
    public float MaterialCount;
    public int ResourceBuildingID;
    public int NeedResourceBuildingLevel;
    public float MaterialPrice;
    public float MinPrice;
    public float MaxPrice;

    public CompanyMaterials(int MID)
    {
        MaterialID = MID;
    }

    public void AddMaterial(float Amount)
    {
        MaterialCount = MaterialCount + Amount;
        UpdateCompanyMaterial();
    }

    public void RemoveMaterial(float Amount)
    {
        // If Amount exceeds the stock, the count stays unchanged, but the write and the change
        // event still happen.
        if (MaterialCount >= Amount)
        {
            MaterialCount = MaterialCount - Amount;
        }
        UpdateCompanyMaterial();
    }

    private void UpdateCompanyMaterial()
    {
        string sql = "UPDATE CompanyMaterials SET MaterialCount=? WHERE CompanyMaterialID=?";
        DatabaseController.Instance.dbManager.QueryGeneric(sql, MaterialCount, CompanyMaterialID);
        if (OnCompanyMaterialCountChange != null)
        {
            OnCompanyMaterialCountChange();
        }
    }

    public void UpdateCompanyMaterialPrice()
    {
        string sql = "UPDATE Materials SET MaterialPrice=? WHERE MaterialID=?";
        DatabaseController.Instance.dbManager.QueryGeneric(sql, MaterialPrice, MaterialID);
        if (OnCompanyMaterialPriceChange != null)
        {
            OnCompanyMaterialPriceChange();
        }
    }

    public float MaterialSell()
    {
        if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED)
        {
            string achievementid = string.Empty;
            // Ids without a case, including 13 and 14, leave the achievement id empty, so no
            // achievement is sent.
            switch (MaterialID)
            {
                case 1:
                    achievementid = "sell_crushed_stones";
                    break;
                case 2:
                    achievementid = "sell_gravel";
                    break;
                case 3:
                    achievementid = "sell_coal";
                    break;
                case 7:
                    achievementid = "sell_iron_ore";
                    break;
                case 12:
                    achievementid = "sell_bauxide";
                    break;    
                case 15:
                    achievementid = "sell_titanium";
                    break;
                case 13:
                    break;
                case 14:
                    break;
            }
            if (achievementid != string.Empty)
            {
                // Whole units only: 7.8 in stock counts as 7, and less than 1 sends nothing.
                int value = (int)MaterialCount;
                if (value >= 1)
                {
                    GooglePlayManager.Instance.IncrementAchievementById(achievementid, value);
                    Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("GameBehavior", "PlayerAction", "IncrementAchievement:" + achievementid + ":" + value);
                }
            }
        }

        // The total is taken before the stock is zeroed. For example, 7.8 * 2.5 = 19.5.
        float MaterialTotal = MaterialCount * MaterialPrice;
        MaterialCount = 0f;
        UpdateCompanyMaterial();
        if (OnCompanyMaterialSell != null)
        {
            OnCompanyMaterialSell();
        }
        return MaterialTotal;
    }
}
