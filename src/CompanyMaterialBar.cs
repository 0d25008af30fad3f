/*
 * Shows one material's name, stock and price as a UI row. It subscribes to that material's count
 * and price events so the texts follow changes, and a click raises the static
 * OnCompanyMaterialClicked with the bound material. DestroyCompanyMaterialBar removes the
 * subscriptions before destroying the object.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[Serializable]
public class CompanyMaterialBar : MonoBehaviour, IPointerClickHandler
{
    public delegate void CompanyMaterialBarAction(CompanyMaterials CMaterial);
    public static event CompanyMaterialBarAction OnCompanyMaterialClicked;

    public CompanyMaterials CompanyMat;
    public Text TXT_CompanyMaterialName;
    public Text TXT_CompanyMaterialAmount;
    public Text TXT_CompanyMaterialPrice;

    void Awake()
    {
        // Cleared so that the null check in setMaterialBarData accepts the first binding.
        CompanyMat = null;
    }

    public void DestroyCompanyMaterialBar()
    {
        if (CompanyMat != null)
        {
            CompanyMat.OnCompanyMaterialCountChange -= UpdateMaterialCount;
            CompanyMat.OnCompanyMaterialPriceChange -= UpdateMaterialPrice;
        }
        Destroy(gameObject);
    }

    public void setMaterialBarData(CompanyMaterials CM)
    {
        // Binds only once. Later calls with another material are ignored while one is bound.
        if (CompanyMat == null)
        {
            CompanyMat = CM;
            CompanyMat.OnCompanyMaterialCountChange += UpdateMaterialCount;
            CompanyMat.OnCompanyMaterialPriceChange += UpdateMaterialPrice;
            UpdateTXT();
        }
    }

    void UpdateTXT()
    {
        if (TXT_CompanyMaterialName != null)
        {
            TXT_CompanyMaterialName.text = CompanyMat.MaterialName;
        }
        UpdateMaterialCount();
        UpdateMaterialPrice();
    }

    public void UpdateMaterialPrice()
    {
        if (TXT_CompanyMaterialPrice != null)
        {
            // The Turkish "N" format uses dot grouping, a comma decimal and two decimals, so
            // 1234.5 shows as "1.234,50".
            TXT_CompanyMaterialPrice.text = CompanyMat.MaterialPrice.ToString("N", new CultureInfo("tr-TR"));
        }
    }

    public void UpdateMaterialCount()
    {
        if (TXT_CompanyMaterialAmount != null)
        {
            TXT_CompanyMaterialAmount.text = CompanyMat.MaterialCount.ToString("N", new CultureInfo("tr-TR"));
        }
    }

    public virtual void On_CompanyMaterialClicked(CompanyMaterials CMaterial)
    {
        if (OnCompanyMaterialClicked != null)
        {
            OnCompanyMaterialClicked(CMaterial);
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Passes null if no material was ever bound.
        On_CompanyMaterialClicked(CompanyMat);
    }
}
