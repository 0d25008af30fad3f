/*
 * Shows the company energy and refreshes it when the company becomes ready, when energy changes
 * and on a game reset. Clicking the label calls GameController.ChangeGameStatus.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UI_CompanyEnergy : MonoBehaviour, IPointerClickHandler
{
    public Text EnergyValue;

    public void OnPointerClick(PointerEventData eventData)
    {
        GameController.Instance.ChangeGameStatus();
    }
    void Awake()
	{
		Company.OnCompanyReady += UpdateEnergy;
		Company.OnCompanyEnergyChanged += UpdateEnergy;
        GameController.OnGameReset += UpdateEnergy;
	}

	void OnDestroy()
	{
		Company.OnCompanyReady -= UpdateEnergy;
		Company.OnCompanyEnergyChanged -= UpdateEnergy;
		GameController.OnGameReset -= UpdateEnergy;
	}

	void UpdateEnergy()
	{
        EnergyValue.text = Company.Instance.CompanyEnergy.ToString();
    }
}
