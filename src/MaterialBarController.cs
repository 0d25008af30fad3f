/*
 * Shows one deposit's name and amount in a bar, and refreshes them when that deposit reports an
 * extraction or being consumed. Clicking the bar raises a static event carrying the deposit, which
 * MaterialGraphWindowController uses to open the sell window.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MaterialBarController : MonoBehaviour, IPointerClickHandler
{

    public MapItemMaterial Material;
    public Text TXT_MaterialName;
    public Text TXT_MaterialAmount;

    public void setMaterialBarData(MapItemMaterial Mat)
    {
        if ( Material != null )
        {
            // Switching deposits drops the extraction handler from the old one, so its updates
            // stop reaching this bar.
            Material.OnMapItemMaterialExtract -= UpdateMapItemMaterial;
        }

        Material = Mat;
        Material.OnMapItemMaterialExtract += UpdateMapItemMaterial;
        Material.OnMapItemMaterialConsumed += DeleteEvents;
        UpdateTXT();
    }

    void DeleteEvents(MapItemMaterial MIMaterial)
    {
        // The check keeps a consumed event from a deposit other than the current one from clearing
        // this bar.
        if (Material == MIMaterial)
        {
            Material.OnMapItemMaterialExtract -= UpdateMapItemMaterial;
            Material.OnMapItemMaterialConsumed -= DeleteEvents;
            if (TXT_MaterialAmount != null)
            {
                TXT_MaterialAmount.text = "0.00";
            }
        }
    }

    void UpdateMaterialData( MapItemMaterial MIMaterial, float ExtractionCount )
    {
        if ( Material == MIMaterial )
        {
            UpdateTXT();
        }
    }

    public void UpdateMapItemMaterial( MapItemMaterial MIM )
    {
        // The sender replaces Material, so the bar follows whichever deposit raised the event.
        Material = MIM;
        UpdateTXT();
    }

    public void UpdateTXT()
    {
        if ( TXT_MaterialName != null )
        {
            TXT_MaterialName.text = Material.MaterialName;
        }

        if ( TXT_MaterialAmount != null )
        {
            // "N" with tr-TR gives two decimals, a period between thousands and a comma before
            // decimals, so 1234.5 shows as "1.234,50".
            TXT_MaterialAmount.text = Material.MaterialCount.ToString("N",System.Globalization.CultureInfo.CreateSpecificCulture("tr-TR"));
        }
    }

    public delegate void MaterialBarAction( MapItemMaterial MIMaterial );
    public static event MaterialBarAction OnMaterialClicked;
    public void OnPointerClick( PointerEventData eventData )
    {
        On_MaterialClicked(Material);
    }

    public virtual void On_MaterialClicked(MapItemMaterial MIMaterial)
    {
        if ( OnMaterialClicked != null )
        {
            OnMaterialClicked(MIMaterial);
        }
    }
}
