/*
 * Hides its inner quest panel when the scene starts; ActivateQuest shows it again.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestController : MonoBehaviour {

	public GameObject InnerPanel; 
	
	public Image AvatarImage;

    private void Start()
    {
        InnerPanel.SetActive(false);
    }

	private void ActivateQuest()
	{
		InnerPanel.SetActive (true);	
	}
}
