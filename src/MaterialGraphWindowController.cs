/*
 * Runs the material sell window. It opens either from a company stock bar or from a map deposit
 * bar, with the deposit matched to company stock by MaterialID. It fills in the name, required
 * building level and prices, and listens to that stock's price changes so the figures stay current
 * while open. The sell button sells the shown stock through Company and closes the window.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.UI;

public class MaterialGraphWindowController : MonoBehaviour
{
    public GameObject Background;
    public GameObject InnerPanel;
    public Button SellButton;
    public Text MaterialName;
    public Text NeedBuildingLevel;
    public Text MinPrice;
    public Text MaxPrice;
    public Text CurrentPrice;
    public Text TotalPrice;
    /// <summary>
    /// The stock currently shown; its price event is the only one this window stays subscribed to.
    /// </summary>
    CompanyMaterials LastCompanyMaterial;

    void Awake()
    {
        // Subscribed in Awake and removed in OnDestroy.
        CompanyMaterialBar.OnCompanyMaterialClicked += OpenMaterialSellPanel;
        MaterialBarController.OnMaterialClicked += GetCompanyMaterial;
    }

    void OnDestroy()
    {
        CompanyMaterialBar.OnCompanyMaterialClicked -= OpenMaterialSellPanel;
        MaterialBarController.OnMaterialClicked -= GetCompanyMaterial;
    }

    void GetCompanyMaterial(MapItemMaterial MIMaterial)
    {
        // SingleOrDefault gives null when the company holds none of this material, so nothing
        // opens. It throws if two entries share the MaterialID.
        CompanyMaterials CM = JaldeRexSingleton<Company>.Instance.CMaterials.SingleOrDefault(x => x.MaterialID == MIMaterial.MaterialID);
        if (CM != null)
        {
            OpenMaterialSellPanel(CM);
        }
    }

    void OpenMaterialSellPanel(CompanyMaterials CMaterial)
    {
        // Moving the subscription keeps price updates from a previously shown material from
        // overwriting this one.
        if (LastCompanyMaterial != null)
        {
            LastCompanyMaterial.OnCompanyMaterialPriceChange -= UpdateMaterialPrice;
        }
        LastCompanyMaterial = CMaterial;
        LastCompanyMaterial.OnCompanyMaterialPriceChange += UpdateMaterialPrice;
        MaterialName.text = LastCompanyMaterial.MaterialCount.ToString("N2", System.Globalization.CultureInfo.CreateSpecificCulture("tr-TR")) + " x " + LastCompanyMaterial.MaterialName;
        string bname = "Mine";
        // Materials 23 and 24 name a different required building in the label; every other ID says
        // Mine.
        if (LastCompanyMaterial.MaterialID == 23 || LastCompanyMaterial.MaterialID == 24)
        {
            bname = "Oil Platform or Oil Well";
        }
        NeedBuildingLevel.text = "Required " + bname + "  Level " + LastCompanyMaterial.NeedResourceBuildingLevel.ToString("N0");
        MinPrice.text = "$ " + LastCompanyMaterial.MinPrice.ToString("N2", System.Globalization.CultureInfo.CreateSpecificCulture("tr-TR"));
        MaxPrice.text = "$ " + LastCompanyMaterial.MaxPrice.ToString("N2", System.Globalization.CultureInfo.CreateSpecificCulture("tr-TR"));
        CurrentPrice.text = "$ " + LastCompanyMaterial.MaterialPrice.ToString("N2", System.Globalization.CultureInfo.CreateSpecificCulture("tr-TR"));
        // The total is count times current price. For example, 12.5 units at 4 shows "$ 50,00" in
        // the tr-TR format.
        TotalPrice.text = "Sell Material (<b><color=green>$ " + (LastCompanyMaterial.MaterialCount * LastCompanyMaterial.MaterialPrice).ToString("N2", System.Globalization.CultureInfo.CreateSpecificCulture("tr-TR")) + "</color></b>)";
        // Clearing before adding keeps repeated opens from stacking several sell handlers on one
        // click.
        SellButton.onClick.RemoveAllListeners();
        // Holdings of 0.01 or less count as none, matching the check in SellCurrentMaterial.
        if (CMaterial.MaterialCount <= 0.01f)
        {
            SellButton.interactable = false;
        }
        else
        {
            SellButton.interactable = true;
        }
        SellButton.onClick.AddListener(SellCurrentMaterial);
        OpenWindow();
    }

    void SellCurrentMaterial()
    {
        // Rechecks the stock, which may have changed since the window opened. The window closes
        // whether or not a sale happened.
        if ((LastCompanyMaterial != null) && (LastCompanyMaterial.MaterialCount > 0.01f))
        {
            JaldeRexSingleton<Company>.Instance.SellMaterial(LastCompanyMaterial);
        }
        CloseWindow();
    }

    /// <summary>
    /// Only the count, current price and total are refreshed. The name, price limits and required
    /// level keep the values set on opening.
    /// </summary>
    void UpdateMaterialPrice()
    {
        MaterialName.text = LastCompanyMaterial.MaterialCount.ToString("N2", System.Globalization.CultureInfo.CreateSpecificCulture("tr-TR")) + " x " + LastCompanyMaterial.MaterialName;
        CurrentPrice.text = "$ " + LastCompanyMaterial.MaterialPrice.ToString("N2", System.Globalization.CultureInfo.CreateSpecificCulture("tr-TR"));
        TotalPrice.text = "Sell Material (<b><color=green>$ " + (LastCompanyMaterial.MaterialCount * LastCompanyMaterial.MaterialPrice).ToString("N2", System.Globalization.CultureInfo.CreateSpecificCulture("tr-TR")) + "</color></b>)";
        if (LastCompanyMaterial.MaterialCount <= 0.01f)
        {
            SellButton.interactable = false;
        }
        else
        {
            SellButton.interactable = true;
        }
    }
    void Start()
    {
        // Starts hidden until a bar click opens it.
        CloseWindow();
    }

    public void OpenWindow()
    {
        InnerPanel.SetActive(true);
        Background.SetActive(true);
    }

    public void CloseWindow()
    {
        InnerPanel.SetActive(false);
        Background.SetActive(false);
    }
}
