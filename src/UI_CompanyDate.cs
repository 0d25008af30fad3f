/*
 * Shows the company date as day.month.year with 24-hour time, refreshing it when the company date
 * changes and on a game reset; both events share the one handler.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_CompanyDate : MonoBehaviour {
    public Text DateValue;

	// Use this for initialization
	void Awake () {
        Company.OnCompanyDateChanged += GameController_OnGameReset;
        GameController.OnGameReset += GameController_OnGameReset;
    }

    void OnDestroy()
    {
        Company.OnCompanyDateChanged -= GameController_OnGameReset;
        GameController.OnGameReset -= GameController_OnGameReset;
    }

    private void GameController_OnGameReset()
    {
        DateValue.text = Company.Instance.getFormatedCompanyDate().ToString("dd.MM.yyyy | HH:mm");
    }
}
