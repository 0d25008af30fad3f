/*
 * Shows the company money with two decimals in the current culture, refreshing it when the company
 * becomes ready, when money changes and on a game reset. Clicking the label calls
 * GameController.ChangeGameStatus, just as the energy label does.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UI_CompanyMoney : MonoBehaviour, IPointerClickHandler
{
    public Text MoneyValue;

    public void OnPointerClick(PointerEventData eventData)
    {
        GameController.Instance.ChangeGameStatus();
    }
    
    void Awake()
    {
        Company.OnCompanyReady += UpdateMoney;
        Company.OnCompanyMoneyChanged += UpdateMoney;
        GameController.OnGameReset += UpdateMoney;
    }

    void OnDestroy()
    {
        Company.OnCompanyReady -= UpdateMoney;
        Company.OnCompanyMoneyChanged -= UpdateMoney;
        GameController.OnGameReset -= UpdateMoney;
    }
    
    void UpdateMoney()
    {
        MoneyValue.text = Company.Instance.CompanyMoney.ToString("N2");
    }
}
