/*
 * Lists the company's stocked materials as bars and refreshes a sell-all price label once a second
 * while the panel is enabled. Only materials with a count of at least 0.01 get a bar, and each is
 * added once per material ID; the bars are rebuilt only after a game reset destroys them all. The
 * total price, by contrast, sums price times count over every material.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class StockPanelController : MonoBehaviour {

    public GameObject ContentField;
    public GameObject CompanyMaterialBarPrefab;
    public Text TotalSellPrice;

    public List<CompanyMaterialBar> CompanyMaterialList = new List<CompanyMaterialBar>();

    void Awake()
    {
        GameController.OnGameReset += GameController_OnGameReset;
    }
    void OnDestroy()
    {
        GameController.OnGameReset -= GameController_OnGameReset;
    }
    void GameController_OnGameReset()
    {
        foreach (var CMB in CompanyMaterialList)
        {
            CMB.DestroyCompanyMaterialBar();
        }

        CompanyMaterialList.Clear();
        UpdateStockList();
        // Cancelled before restarting so that a reset while the panel is enabled does not leave
        // two repeating price updates running.
        CancelInvoke("UpdateTotalSalePrice");
        InvokeRepeating("UpdateTotalSalePrice", 0, 1);
    }
    void OnEnable()
    {
        UpdateStockList();
        InvokeRepeating("UpdateTotalSalePrice", 0, 1);
    }

    void OnDisable()
    {
        CancelInvoke("UpdateTotalSalePrice");
    }

    IEnumerator AddCompanyMaterial(CompanyMaterials CMat)
    {
        GameObject GO = Instantiate(CompanyMaterialBarPrefab);
        GO.name = "Material_" + CMat.MaterialID + string.Empty;
        GO.transform.SetParent(ContentField.transform);
        GO.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        CompanyMaterialBar CMB = GO.GetComponent<CompanyMaterialBar>();
        CMB.setMaterialBarData(CMat);
        CompanyMaterialList.Add(CMB);

        yield return null;
    }

    IEnumerator UpdateStockListIEnumerator()
    {


        // Height is 60 units per listed material, so 4 materials give a content height of 240.
        float totalSpacing = Company.Instance.CMaterials.Where(z => z.MaterialCount >= 0.01f).OrderBy(x => x.MaterialCount).Count() * 60;

      
        ContentField.GetComponent<RectTransform>().sizeDelta = new Vector2(ContentField.GetComponent<RectTransform>().sizeDelta.x, totalSpacing);

        // The ascending count order affects only which new bars are created first; bars already in
        // the list keep their place.
        foreach (CompanyMaterials CMat in Company.Instance.CMaterials.Where(z => z.MaterialCount >= 0.01f).OrderBy(x => x.MaterialCount))
        {
            if (CompanyMaterialList.Count >= 1)
            {
                // SingleOrDefault throws if two bars share a material ID.
                CompanyMaterialBar IsInList = CompanyMaterialList.Where(y => y.CompanyMat.MaterialID == CMat.MaterialID).SingleOrDefault();
                if (IsInList == null)
                {
                    StartCoroutine(AddCompanyMaterial(CMat));
                }
            }
            else
            {
                StartCoroutine(AddCompanyMaterial(CMat));
            }
            
        }

        yield return null;
    }

    void UpdateStockList()
    {
        if (isActiveAndEnabled)
        {
            StartCoroutine("UpdateStockListIEnumerator");
        }
    }

    void UpdateTotalSalePrice()
    {
        float totalPrice = 0F;
        foreach (CompanyMaterials CMat in Company.Instance.CMaterials)
        {
            totalPrice = totalPrice + (CMat.MaterialPrice * CMat.MaterialCount);
        }
        // Turkish culture formatting groups thousands with dots and uses a decimal comma, so
        // 1234.5 shows as "1.234,50"; the amount is wrapped in rich-text bold and green.
        TotalSellPrice.text = "Sell All (<b><color=\"green\">$ " + totalPrice.ToString("N", new CultureInfo("tr-TR")) + "</color></b>)";
    }
}
