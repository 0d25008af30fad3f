/*
 * Builds the map grid in the editor. The context-menu command destroys every object tagged
 * MapItem, then fills this RectTransform with prefab cells laid out column by column. Each cell
 * gets a letter-and-number coordinate, a running ID, and a land, sea or both type looked up in the
 * two coordinate lists.
 */
using UnityEngine;
using UnityEngine.UI;
using SimpleSQL;

public class MapItemCreator : MonoBehaviour
{
    public GameObject MapItemPrefab;
    /// <summary>
    /// Filled only during a rebuild, so that the tagged objects found there can be destroyed.
    /// </summary>
    GameObject[] MapItemList;
    public RectTransform RT;
    string[] SeaFields = new string[] {
		"D9","G5","G8","G9","H1","H5","H9","I1","I9","J1","J8","J9","K1","K2","K4","K8","L1","L2","L3","L4","L5","L6"
	
	};
    string[] LandSeaFields = new string[] {
		"A5","A6","A8","A9","B5","B6","B8","B9","C6","C7","C8","C9","D5","D6","D8","E4","E5","E6","E9","F1","F3","F4","F5","F6","F8","F9","G1","G4","G6","G7","H2","H3","H4","H6","H8","I2","I3","I4","I5","I7","I8","J2","J3","J4","J5","J7","K3","K5","K6","K7","K9","L7","L8","L9"
	};
    /// <summary>
    /// Index 0 is a placeholder, so the column counter xi, which starts at 1, maps straight to 'A'.
    /// </summary>
    char[] xCoordinates = {
		'0','A','B','C','D','E','F','G','H','I','J','K','L'
	};
    public int ItemMinWidth = 40;
    public int ItemMinHeight = 40;
    void Awake()
    {
        RT = this.gameObject.GetComponent<RectTransform>();
    }
    /// <summary>
    /// DestroyImmediate removes the old cells at once, which Destroy would not do outside play
    /// mode.
    /// </summary>
    [ContextMenu("RecreatMapItems")]
    void RecreatMapItems()
    {

        MapItemList = GameObject.FindGameObjectsWithTag("MapItem");
        foreach (GameObject MapItem in MapItemList)
        {
            DestroyImmediate(MapItem, true);
        }
        // Integer division drops partial cells. A 200 by 130 rect with 40-pixel items gives 5
        // columns and 3 rows.
        int howManyItemXleft = ((int)RT.sizeDelta.x / ItemMinWidth);
        int howManyItemYleft = ((int)RT.sizeDelta.y / ItemMinHeight);
        float positionX = 0;
        // Starting at one item height means the decrement below puts the first row at y 0, the
        // next at -40, and so on downwards.
        float positionY = ItemMinHeight;
        // IDs run down each column first. With 3 rows, A1 to A3 get 1 to 3 and B1 gets 4.
        int MapItemIDCount = 1;
        //MapItem
        for (int xi = 1; xi <= howManyItemXleft; xi++)
        {
            for (int yi = 1; yi <= howManyItemYleft; yi++)
            {
                //Instantiate a new MapItem
                GameObject Item = Instantiate(MapItemPrefab);
                Item.transform.SetParent(this.transform);
                RectTransform ItemRT = Item.GetComponent<RectTransform>();

                //Component of MapItem
                MapItem ItemMapItem = Item.GetComponent<MapItem>();

                //Coordinate of MapItem
                ItemMapItem.setCoordinate(xCoordinates[xi], yi);
                ItemMapItem.changePositionType(MapItem.PositionTypes.LAND);

                //MapItemID
                ItemMapItem.MapItemID = MapItemIDCount;

                //MapItem is on sea or land ?
                foreach (string SeaItem in SeaFields)
                {
                    // The empty string forces string concatenation, so 'A' and 2 become "A2"
                    // rather than a char-plus-int number.
                    if (SeaItem == xCoordinates[xi] + string.Empty + yi)
                    {
                        ItemMapItem.changePositionType(MapItem.PositionTypes.SEA);
                    }
                }
                // This list is checked after the sea list, so a coordinate found in both would end
                // up BOTH.
                foreach (string LandSeaItem in LandSeaFields)
                {
                    if (LandSeaItem == xCoordinates[xi] + string.Empty + yi)
                    {
                        ItemMapItem.changePositionType(MapItem.PositionTypes.BOTH);
                    }
                }
                //position of MapItem
                positionY -= ItemMinHeight;
                Vector2 v2 = new Vector2(positionX, positionY);
                ItemRT.anchoredPosition = v2;
                ItemRT.localScale = new Vector3(1f, 1f, 1f);

                MapItemIDCount++;
            }
            // The next column sits one item width to the right and restarts at the top.
            positionX = ItemMinWidth * xi;
            positionY = ItemMinHeight;
        }
    }
}
