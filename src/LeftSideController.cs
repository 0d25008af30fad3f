/*
 * Switches the left side between three panels that are never shown together, and sends the map
 * item the player clicked to the map field panel. A click raised through the static MapItem event
 * brings that panel forward, writes the item's coordinate in bold yellow rich text and passes the
 * item to MapFieldPanelController. At Start, the default item set in the inspector is passed over
 * without writing any label.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeftSideController : MonoBehaviour {

	public MapItem DefaultMapItemValue;

	public Text SelectedMapItemField;

	public GameObject MapFieldPanel;
	public GameObject StockPanel;
	public GameObject QuestPanel;

	/// <summary>
	/// Subscribed in Awake to a static event, so clicks are heard even while this object is
	/// inactive; OnDestroy unsubscribes.
	/// </summary>
	private void Awake(){
		MapItem.OnMapItemClicked += MapItemSelected;
		}

	void OnDestroy(){
		MapItem.OnMapItemClicked -= MapItemSelected;
		}


	void Start () {
		OpenMapFieldPanel();
		MapFieldPanelController c = MapFieldPanel.GetComponent<MapFieldPanelController>();
		// DefaultMapItemValue must be assigned, because setSelectedMapItem subscribes to its
		// events without a null check.
		c.setSelectedMapItem(DefaultMapItemValue);
	}

	public void OpenMapFieldPanel(){
		MapFieldPanel.SetActive(true);
		StockPanel.SetActive(false);
		QuestPanel.SetActive(false);
		}
	public void OpenStockPanel(){
		MapFieldPanel.SetActive(false);
		StockPanel.SetActive(true);
		QuestPanel.SetActive(false);
		}
	public void OpenQuestPanel(){
		MapFieldPanel.SetActive(false);
		StockPanel.SetActive(false);
		QuestPanel.SetActive(true);
		}
	
	void  MapItemSelected(MapItem MapItemValue){
		OpenMapFieldPanel();
		SelectedMapItemField.text = "<b><color=yellow>" + MapItemValue.xyCoordinate + "</color></b>";
		MapFieldPanelController c = MapFieldPanel.GetComponent<MapFieldPanelController>();
		c.setSelectedMapItem(MapItemValue);
		MapFieldPanel.SetActive(true);
	}

}
