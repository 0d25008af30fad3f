/*
 * Opens a building upgrade window for the map item whose update button was clicked in the map
 * field panel, and offers to destroy that building through a confirmation dialog. The click
 * handler stores the item and fills in the title, level, cost and a list of materials the new
 * level unlocks. It then rebinds the update button to the item's upgrade confirmation, followed by
 * closing this window. DestroyBuildingConfirmation acts on the item from the most recent click, so
 * the window must have been opened first.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UpdateWindowController : JaldeRexSingleton<UpdateWindowController>
{

    public GameObject Background;
    public GameObject InnerPanel;
    public Button UpdateButton;
    public Text Title;
    public Text UpdateLevel;
    public Text UpdateLevelInfo;
    public Text UpdateLevelCost;


    /// <summary>
    /// The item from the latest update click, shared by the destroy confirmation and its callback.
    /// </summary>
    MapItem MapItemUpdate;

    void Awake()
    {
        MapFieldPanelController.OnBuildingUpdateButtonClick += MapFieldPanelController_OnBuildingUpdateButtonClick;
    }

    void OnDestroy()
    {
        MapFieldPanelController.OnBuildingUpdateButtonClick -= MapFieldPanelController_OnBuildingUpdateButtonClick;
    }

    public void DestroyBuildingConfirmation()
    {
        if (MapItemUpdate.Building != null)
        {
            // This window closes before the confirmation opens, so the two are not shown at the
            // same time.
            CloseWindow();
            ConfirmationController.Instance.SetConfirmationWindow(" " + MapItemUpdate.xyCoordinate + " : " + MapItemUpdate.getBuildingName() + " Destroy?", "Are you sure you want to destroy this building?", 0, "Destroy", DestroyMapItemBuilding, null);
        }
    }

    void DestroyMapItemBuilding()
    {
        MapItemUpdate.DestroyBuilding();
    }

    private void MapFieldPanelController_OnBuildingUpdateButtonClick(MapItem MapItemValue)
    {
        MapItemUpdate = MapItemValue;
        // Cleared first so that listeners left from an earlier item do not also fire on the next
        // click.
        UpdateButton.onClick.RemoveAllListeners();

        // Name and cost come from the item here, and for building IDs 0, 1 and 2 they are replaced
        // below by fixed names and by column 1 of the settings table row for the new level.
        var NewLevel = MapItemUpdate.getNextLevel();
        var BuildingName = MapItemUpdate.getBuildingName();
        var UpdateCost = MapItemUpdate.getNextLevelUpdateCost();
        string NewMaterials = string.Empty;

        if (MapItemUpdate.Building.BuildingID == 0)
        {
            BuildingName = "Mine";
            UpdateCost = GameSettings.Instance.Building_0_Updates[NewLevel, 1];
            var newmats = Company.Instance.CMaterials.FindAll(m => m.ResourceBuildingID == 0 && m.NeedResourceBuildingLevel == NewLevel).ToList();

            foreach (var mat in newmats)
            {
                NewMaterials = NewMaterials + " " + mat.MaterialName + ",";
            }

            // Each material adds " Name," and the final comma is cut, so two materials give " A,
            // B" and none leaves an empty string.
            if (NewMaterials.Length > 0)
            {
                NewMaterials = NewMaterials.Remove(NewMaterials.Length - 1);
            }
        }
        else if (MapItemUpdate.Building.BuildingID == 1)
        {
            BuildingName = "Oil Well";
            UpdateCost = GameSettings.Instance.Building_1_Updates[NewLevel, 1];
            var newmats = Company.Instance.CMaterials.FindAll(m => m.ResourceBuildingID == 1 && m.NeedResourceBuildingLevel == NewLevel).ToList();

            foreach (var mat in newmats)
            {
                NewMaterials = NewMaterials + " " + mat.MaterialName + ",";
            }

            if (NewMaterials.Length > 0)
            {
                NewMaterials = NewMaterials.Remove(NewMaterials.Length - 1);
            }
        }
        else if (MapItemUpdate.Building.BuildingID == 2)
        {
            BuildingName = "Oil Platform";
            UpdateCost = GameSettings.Instance.Building_2_Updates[NewLevel, 1];
            var newmats = Company.Instance.CMaterials.FindAll(m => m.ResourceBuildingID >= 1 && m.NeedResourceBuildingLevel == NewLevel).ToList();

            foreach (var mat in newmats)
            {
                NewMaterials = NewMaterials + " " + mat.MaterialName + ",";
            }

            if (NewMaterials.Length > 0)
            {
                NewMaterials = NewMaterials.Remove(NewMaterials.Length - 1);
            }
        }

        Title.text = " " + MapItemUpdate.xyCoordinate + " : " + BuildingName + "  ";
        UpdateLevel.text = "UpdateLevel  " + NewLevel + " ";

        // Any currency other than "Money" is shown with default number formatting and an " Energy"
        // suffix.
        if (MapItemUpdate.getNextLevelUpdateCurrency() == "Money")
        {
            UpdateLevelCost.text = "$ " + UpdateCost.ToString("N2");
        }
        else
        {
            UpdateLevelCost.text = string.Empty + UpdateCost + " Energy";
        }


        UpdateLevelInfo.text = "Extraction: <b><size=20> x" + NewLevel + " </size></b>\nNew Materials: <b><size=20>" + NewMaterials + " </size></b>";

        // Listeners fire in the order they were added: the upgrade confirmation first, then this
        // window closes.
        UpdateButton.onClick.AddListener(MapItemUpdate.Confirmation_Update_Building);
        UpdateButton.onClick.AddListener(CloseWindow);

        InnerPanel.SetActive(true);
        Background.SetActive(true);
    }

    // Use this for initialization
    void Start()
    {
        CloseWindow();
    }

    public void CloseWindow()
    {
        InnerPanel.SetActive(false);
        Background.SetActive(false);
    }
}
