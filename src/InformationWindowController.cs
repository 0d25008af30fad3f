using UnityEngine;
using UnityEngine.UI;
using System;

public class InformationWindowController : JaldeRexSingleton<InformationWindowController> {

	public GameObject Background;
	public GameObject InnerPanel;
	public Text Title;
	public Text Description;
	public Button BTN_OK;
	public Button BTN_CANCEL;

	// Use this for initialization
	void Start () {
		InnerPanel.SetActive(false);
		Background.SetActive(false);
		}
	
	/// <summary>
	/// Re-shows the shared dialog; earlier button listeners are removed first so one click never
	/// fires a previous dialog's actions. Both actions may be null, in which case a click only
	/// closes the window.
	/// </summary>
	public void SetInformationWindow(string t, string d, Action OKAction = null, Action CancelAction = null){
		Title.text = t;
		Description.text = d;

		InnerPanel.SetActive(true);
		Background.SetActive(true);

		BTN_OK.onClick.RemoveAllListeners();
		BTN_CANCEL.onClick.RemoveAllListeners();
		BTN_OK.onClick.AddListener(() => OKClick(OKAction));
		BTN_CANCEL.onClick.AddListener(() => CancelClick(CancelAction));
	}

	/// <summary>
	/// The window hides before the extra action runs, so an action may open a new dialog here.
	/// </summary>
	public void CancelClick(Action ExtraAction){
		InnerPanel.SetActive(false);
		Background.SetActive(false);
		if(ExtraAction != null) ExtraAction();
	}
	public void OKClick(Action ExtraAction){
		InnerPanel.SetActive(false);
		Background.SetActive(false);
		if(ExtraAction != null) ExtraAction();
	}
}
