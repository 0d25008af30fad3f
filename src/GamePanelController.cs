/*
 * On start, sizes the left panel to this object's width minus the right panel's width, keeping the
 * left panel's height.
 */
using UnityEngine;

using SimpleSQL;

using UnityEngine.UI;

public class GamePanelController : MonoBehaviour
{
	public RectTransform LeftSide;
	public RectTransform RightSide;

	void Start ()
	{
		
		float LeftSideWidth = gameObject.GetComponent<RectTransform> ().rect.size.x - RightSide.sizeDelta.x;
		
		LeftSide.sizeDelta = new Vector2 (LeftSideWidth, LeftSide.sizeDelta.y);

	}
}
