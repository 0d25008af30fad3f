/*
 * Drives a modal confirmation dialog. SetConfirmationWindow fills the title, description and price
 * label, shows both panels and rewires the two buttons, so a click hides the panels and then runs
 * the caller's optional callback.
 */
using UnityEngine;

using System;
using SimpleSQL;

using UnityEngine.UI;

public class ConfirmationController : JaldeRexSingleton<ConfirmationController>
{

	public GameObject Background;
	public GameObject InnerPanel;

	public Text Title;
	public Text Description;
	public Text Price;

	public Button BTN_OK;
	public Button BTN_CANCEL;

	private void Start ()
	{
		InnerPanel.SetActive (false);
		Background.SetActive (false);

	}

	public void SetConfirmationWindow (string t, string d, float p, string Currency, Action OKAction = null, Action CancelAction = null)
	{

		this.Title.text = t;
		this.Description.text = d;

		// Currency picks the price format. "Money" with p = 3.5 shows "BUY $ 3.50". "Energy" with
		// p = 12 shows "BUY 12 Energy". Any other value becomes the label itself, and p is
		// ignored.
		if (Currency == "Money") {
			this.Price.text = "BUY $ " + p.ToString ("N2");
		} else if (Currency == "Energy") {
			this.Price.text = "BUY " + p.ToString ("N0") + " Energy";
		} else {
			this.Price.text = Currency;
		}

		InnerPanel.SetActive (true);
		Background.SetActive (true);

		// Listeners are cleared first so each opening keeps only this call's callbacks; without
		// this, callbacks from earlier dialogs would also fire.
		BTN_OK.onClick.RemoveAllListeners ();
		BTN_CANCEL.onClick.RemoveAllListeners ();

		BTN_OK.onClick.AddListener (() => {
			OKClick (OKAction);
		});

		BTN_CANCEL.onClick.AddListener (() => {
			CancelClick (CancelAction);
		});
		
	}

	public void CancelClick (Action ExtraAction)
	{
		InnerPanel.SetActive (false);
		Background.SetActive (false);

		if (ExtraAction != null) {
			ExtraAction ();
		}
	}

	/// <summary>
	/// The panels are hidden before the callback runs, so a callback may open a new dialog.
	/// </summary>
	public void OKClick (Action ExtraAction)
	{
		InnerPanel.SetActive (false);
		Background.SetActive (false);

		if (ExtraAction != null) {
			ExtraAction ();
		}
	}

}
