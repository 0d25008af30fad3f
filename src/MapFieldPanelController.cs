/*
 * Shows which exploration, build and upgrade actions are available for one selected map item, and
 * lists that item's materials. setSelectedMapItem moves the panel's event subscriptions to the new
 * item and points the action buttons at that item's confirmation methods. After that, any item
 * event, a game reset or re-enabling the panel calls UpdateButtons, which hides every button and
 * then shows the ones that fit the item's position type, exploration values and building. Upgrade
 * buttons do not act themselves; they raise the static OnBuildingUpdateButtonClick event with the
 * item so listeners elsewhere can respond.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapFieldPanelController : MonoBehaviour {

	/// <summary>
	/// This is the only item whose events the panel listens to. It is null until the first
	/// setSelectedMapItem call, and while it is null UpdateButtons leaves every button hidden.
	/// </summary>
	private MapItem SelectedMapItem;

	public GameObject BTN_Exploration_Land;
	public Text BTN_Exploration_Land_Cost;

	public GameObject BTN_Exploration_Sea;
	public Text BTN_Exploration_Sea_Cost;

	public GameObject BTN_Extraction_Land_Mine;
	public Text BTN_Extraction_Land_Mine_Cost;

	public GameObject BTN_Extraction_Update_Land_Mine;
	public Text BTN_Extraction_Update_Land_Mine_Level;

	public GameObject BTN_Extraction_Land_Oil;
	public Text BTN_Extraction_Land_Oil_Cost;

	public GameObject BTN_Extraction_Update_Land_Oil;
	public Text BTN_Extraction_Update_Land_Oil_Level;

	public GameObject BTN_Extraction_Sea_Oil;
	public Text BTN_Extraction_Sea_Oil_Cost;

	public GameObject BTN_Extraction_Update_Sea_Oil;
	public Text BTN_Extraction_Update_Sea_Oil_Level;

	public GameObject MaterialBarPrefab;
	public GameObject StockScrollView;
	public GameObject StockScrollContent;
	public delegate void MapFieldPanelAction(MapItem MapItemValue);
	/// <summary>
	/// The event is static, so listeners subscribe once for every panel instance and receive the
	/// MapItem whose upgrade button was pressed.
	/// </summary>
	public static event MapFieldPanelAction OnBuildingUpdateButtonClick;

	/// <summary>
	/// Subscribed to a static reset event, unsubscribed in OnDestroy.
	/// </summary>
	void Awake(){
		GameController.OnGameReset += GameController_OnGameReset;
		}

	void OnDestroy(){
		GameController.OnGameReset -= GameController_OnGameReset;
		}

	/// <summary>
	/// After a game reset, recomputes button visibility and the stock list for whichever item is
	/// still selected.
	/// </summary>
	void  GameController_OnGameReset (){
		UpdateButtons();
		UpdateMaterialList();
	}

	// Use this for initialization
	void Start () {

		// Labels are built from the GameSettings singleton, so that singleton must already exist
		// when this Start runs.
		BTN_Exploration_Land_Cost.text = "$" + JaldeRexSingleton<GameSettings>.Instance.Exploration_Land_Cost.ToString("N2");
		BTN_Exploration_Sea_Cost.text = "$" + JaldeRexSingleton<GameSettings>.Instance.Exploration_Sea_Cost.ToString("N2");
		BTN_Extraction_Land_Mine_Cost.text = "$" + JaldeRexSingleton<GameSettings>.Instance.Extraction_Land_Mine_Cost.ToString("N2");
		BTN_Extraction_Land_Oil_Cost.text = "$" + JaldeRexSingleton<GameSettings>.Instance.Extraction_Land_Oil_Cost.ToString("N2");
		BTN_Extraction_Sea_Oil_Cost.text = "$" + JaldeRexSingleton<GameSettings>.Instance.Extraction_Sea_Oil_Cost.ToString("N2");

		// An item may have been set before Start ran. Setting it again is harmless, because
		// setSelectedMapItem first removes the handlers it would add, leaving one subscription per
		// event.
		if(SelectedMapItem != null){
			setSelectedMapItem(SelectedMapItem);
		}
		UpdateButtons();
	}

	/// <summary>
	/// OnEnable can run before Start and before any item is chosen. UpdateButtons copes with that
	/// by hiding everything.
	/// </summary>
	void OnEnable(){
		UpdateButtons();

	}


	
	/// <summary>
	/// SMapItem must not be null, since its events are subscribed to without a check.
	/// </summary>
	public void setSelectedMapItem(MapItem SMapItem){
		
		// Detaches from the previous item so its later events no longer refresh this panel. If the
		// same item is passed again, the remove-then-add sequence keeps exactly one handler on
		// each event.
		if(SelectedMapItem != null){
			SelectedMapItem.OnMapItemExplorated -= UpdateMapItemButtons;
			SelectedMapItem.OnMapItemBuildingChange -= UpdateMapItemButtons;
			SelectedMapItem.OnMapItemMaterialAdded -= UpdateMapItemMaterialList;
			SelectedMapItem.OnMapItemBuildingUpdated -= UpdateMapItemButtons;
			SelectedMapItem.OnMapItemBuildingDestroyed -= UpdateMapItemButtons;
		}

		SelectedMapItem = SMapItem;

		SelectedMapItem.OnMapItemExplorated += UpdateMapItemButtons;
		SelectedMapItem.OnMapItemBuildingChange += UpdateMapItemButtons;
		SelectedMapItem.OnMapItemMaterialAdded += UpdateMapItemMaterialList;
		SelectedMapItem.OnMapItemBuildingUpdated += UpdateMapItemButtons;
		SelectedMapItem.OnMapItemBuildingDestroyed += UpdateMapItemButtons;

		// Clearing before adding means a click runs only the newly selected item's confirmation
		// method, never one bound to an earlier item.
		BTN_Exploration_Land.GetComponent<Button>().onClick.RemoveAllListeners();
		BTN_Exploration_Land.GetComponent<Button>().onClick.AddListener(SelectedMapItem.Confirmation_Exploration_Land);

		BTN_Exploration_Sea.GetComponent<Button>().onClick.RemoveAllListeners();
		BTN_Exploration_Sea.GetComponent<Button>().onClick.AddListener(SelectedMapItem.Confirmation_Exploration_Sea);

		BTN_Extraction_Land_Mine.GetComponent<Button>().onClick.RemoveAllListeners();
		BTN_Extraction_Land_Mine.GetComponent<Button>().onClick.AddListener(SelectedMapItem.Confirmation_Build_Mine);

		BTN_Extraction_Land_Oil.GetComponent<Button>().onClick.RemoveAllListeners();
		BTN_Extraction_Land_Oil.GetComponent<Button>().onClick.AddListener(SelectedMapItem.Confirmation_Build_Oil_Platform_Land);
	
		BTN_Extraction_Sea_Oil.GetComponent<Button>().onClick.RemoveAllListeners();
		BTN_Extraction_Sea_Oil.GetComponent<Button>().onClick.AddListener(SelectedMapItem.Confirmation_Build_Oil_Platform_Sea);

		// The upgrade buttons get their OpenUpdatePanel listener only inside UpdateButtons, and
		// only when they are shown.
		BTN_Extraction_Update_Land_Mine.GetComponent<Button>().onClick.RemoveAllListeners();
		BTN_Extraction_Update_Land_Oil.GetComponent<Button>().onClick.RemoveAllListeners();
		BTN_Extraction_Update_Sea_Oil.GetComponent<Button>().onClick.RemoveAllListeners();

		UpdateButtons();
	}

	void UpdateMapItemMaterialList (MapItem MapItemValue){
		UpdateMaterialList();
	}

	void UpdateMaterialList(){
		// GameObject.Destroy takes effect at the end of the frame, so the old bars remain children
		// until then while the new ones are added alongside them.
		foreach (Transform child in StockScrollContent.transform) {
			GameObject.Destroy(child.gameObject);
		}
		if(SelectedMapItem != null){
			StockScrollView.SetActive(true);
			// Content height is 35 units per material, so 4 materials give 140 and the scroll
			// range matches the list. With no item selected, the list is only cleared.
			float HighValue = SelectedMapItem.FieldMaterials.Count * 35;
			StockScrollContent.GetComponent<RectTransform>().sizeDelta = new Vector2(StockScrollContent.GetComponent<RectTransform>().sizeDelta.x, HighValue);
			foreach(MapItemMaterial matData in SelectedMapItem.FieldMaterials){
				GameObject newMaterialBar = Instantiate(MaterialBarPrefab);
				newMaterialBar.transform.SetParent(StockScrollContent.transform);
				// SetParent keeps world position by default, which can change local scale under a
				// scaled canvas, so the scale is reset to 1.
				newMaterialBar.GetComponent<RectTransform>().localScale = new Vector3(1,1,1);

				MaterialBarController c = newMaterialBar.GetComponent<MaterialBarController>();
				c.setMaterialBarData(matData);
			}
		}
	}

	void UpdateMapItemButtons(MapItem MapItemValue){
		UpdateButtons();
	}
	/// <summary>
	/// Each refresh starts from all buttons hidden and then re-enables only the applicable ones.
	/// </summary>
	void UpdateButtons(){
		BTN_Exploration_Land.SetActive(false);
		BTN_Exploration_Sea.SetActive(false);
		BTN_Extraction_Land_Mine.SetActive(false);
		// Upgrade listeners are removed on every refresh. Because each refresh may add
		// OpenUpdatePanel again, skipping this would stack listeners and raise the event several
		// times per click.
		BTN_Extraction_Update_Land_Mine.GetComponent<Button>().onClick.RemoveAllListeners();
		BTN_Extraction_Update_Land_Mine.SetActive(false);
		BTN_Extraction_Land_Oil.SetActive(false);
		BTN_Extraction_Update_Land_Oil.GetComponent<Button>().onClick.RemoveAllListeners();
		BTN_Extraction_Update_Land_Oil.SetActive(false);
		BTN_Extraction_Sea_Oil.SetActive(false);
		BTN_Extraction_Update_Sea_Oil.GetComponent<Button>().onClick.RemoveAllListeners();
		BTN_Extraction_Update_Sea_Oil.SetActive(false);

		if (SelectedMapItem != null){
			// A building whose MapItemBuildingID is 0 is treated as no building, and the item's
			// own field is set to null, so the build buttons are offered instead.
			if(SelectedMapItem.Building != null && SelectedMapItem.Building.MapItemBuildingID == 0){
				SelectedMapItem.Building = null;
			}
			// On a BOTH item where neither flag is set, only the two exploration buttons appear.
			// Otherwise the land flag controls the mine buttons and the sea flag controls the
			// land-oil buttons, independently of each other.
			if(SelectedMapItem.PositionType == MapItem.PositionTypes.BOTH){
				if(SelectedMapItem.Exploration_Land == 0 && SelectedMapItem.Exploration_Sea == 0){
					BTN_Exploration_Land.SetActive(true);
					BTN_Exploration_Sea.SetActive(true);
				} else {
					if(SelectedMapItem.Exploration_Land == 0){
						BTN_Exploration_Land.SetActive(true);
					} else {
						// An existing building hides that side's build button, and the upgrade
						// button appears only for a matching BuildingID. For example, with both
						// flags set and BuildingID 1, the land side shows nothing and the sea side
						// shows the land-oil upgrade.
						if (SelectedMapItem.Building != null){
							if(SelectedMapItem.Building.BuildingID == 0){
								BTN_Extraction_Update_Land_Mine.SetActive(true);
								BTN_Extraction_Update_Land_Mine.GetComponent<Button>().onClick.AddListener(OpenUpdatePanel);
								BTN_Extraction_Update_Land_Mine_Level.text = "LV:" + SelectedMapItem.Building.BuildingLevel;
							}
						} else {
							BTN_Extraction_Land_Mine.SetActive(true);
						}
					}
					// Exploration_Sea for a BOTH item controls BTN_Extraction_Land_Oil and the
					// land-oil upgrade, not the sea-oil buttons.
					if(SelectedMapItem.Exploration_Sea == 0){
						BTN_Exploration_Sea.SetActive(true);
					} else {
						if (SelectedMapItem.Building != null){
							if(SelectedMapItem.Building.BuildingID == 1){
								BTN_Extraction_Update_Land_Oil.SetActive(true);
								BTN_Extraction_Update_Land_Oil.GetComponent<Button>().onClick.AddListener(OpenUpdatePanel);
								BTN_Extraction_Update_Land_Oil_Level.text = "LV:" + SelectedMapItem.Building.BuildingLevel;
							}
						} else {
							BTN_Extraction_Land_Oil.SetActive(true);
						}
					}
				}
			} else if (SelectedMapItem.PositionType == MapItem.PositionTypes.SEA){
				// A SEA item offers only sea exploration, the sea-oil build, or the upgrade for
				// BuildingID 2.
				if(SelectedMapItem.Exploration_Sea == 0){
					BTN_Exploration_Sea.SetActive(true);
				} else {
					if (SelectedMapItem.Building != null){
						if(SelectedMapItem.Building.BuildingID == 2){
							BTN_Extraction_Update_Sea_Oil.SetActive(true);
							BTN_Extraction_Update_Sea_Oil.GetComponent<Button>().onClick.AddListener(OpenUpdatePanel);
							BTN_Extraction_Update_Sea_Oil_Level.text = "LV:" + SelectedMapItem.Building.BuildingLevel;
						}
					} else {
						BTN_Extraction_Sea_Oil.SetActive(true);
					}
				}
			} else {
				// Any other position type follows the land path: land exploration, the mine build,
				// or the upgrade for BuildingID 0.
				if(SelectedMapItem.Exploration_Land == 0){
					BTN_Exploration_Land.SetActive(true);
				} else {
					if (SelectedMapItem.Building != null){
						if(SelectedMapItem.Building.BuildingID == 0){
							BTN_Extraction_Update_Land_Mine.SetActive(true);
							BTN_Extraction_Update_Land_Mine.GetComponent<Button>().onClick.AddListener(OpenUpdatePanel);
							BTN_Extraction_Update_Land_Mine_Level.text = "LV:" + SelectedMapItem.Building.BuildingLevel;
						}
					} else {
						BTN_Extraction_Land_Mine.SetActive(true);
					}
				}
			}
		}

		// The material list is rebuilt on every button refresh, so item events that change buttons
		// also refresh the stock view.
		UpdateMaterialList();
	}

	/// <summary>
	/// With no item selected, a click does nothing.
	/// </summary>
	void OpenUpdatePanel(){
		if(SelectedMapItem != null){ On_BuildingUpdateButtonClick(SelectedMapItem); }
	}


	// Invoke event OnBuildingUpdateButtonClick
	public virtual void On_BuildingUpdateButtonClick(MapItem MapItemValue)
	{
		// The null check is needed because raising an event that has no subscribers would throw a
		// NullReferenceException.
		if(OnBuildingUpdateButtonClick != null)
			OnBuildingUpdateButtonClick(MapItemValue);
	}

}
