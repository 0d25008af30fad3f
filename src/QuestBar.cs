/*
 * Shows one quest in a bar: avatar, material name, countdown and delivery progress.
 * setQuestBarData subscribes to the quest's timer and removal events and to the material's count
 * changes. DestroyQuestBar and the removal handler undo those subscriptions before destroying the
 * object, so neither source keeps calling into a destroyed bar. Clicks raise a static event
 * carrying the quest.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using UnityEngine.UI;

public class QuestBar : MonoBehaviour, IPointerClickHandler
{

    public Quest CompanyQuest;
    public CompanyMaterials QuestCompanyMaterial;
    public Image AvatarImage;
    public Text QuestEndTimer;
    public Scrollbar QuestStatusScrollbar;
    public Text QuestMaterialAmount;
    public Text QuestMaterialName;

    public delegate void QuestBarAction(Quest CQuest);
    public static event QuestBarAction OnCompanyQuestClicked;

    public void DestroyQuestBar()
    {
        if (CompanyQuest != null)
        {
            CompanyQuest.OnQuestTimerChange -= UpdateQuestTimer;
            CompanyQuest.OnQuestRemoved -= CompanyQuest_OnQuestRemoved;
        }
        if (QuestCompanyMaterial != null)
        {
            QuestCompanyMaterial.OnCompanyMaterialCountChange -= UpdateQuestMaterialCount;
        }
        Destroy(this.gameObject);
    }

    public void setQuestBarData( Quest Q )
    {
        CompanyQuest = Q;
        CompanyQuest.OnQuestTimerChange += UpdateQuestTimer;
        CompanyQuest.OnQuestRemoved += CompanyQuest_OnQuestRemoved;
        QuestCompanyMaterial = Q.QuestMaterial;
        QuestCompanyMaterial.OnCompanyMaterialCountChange += UpdateQuestMaterialCount;
        UpdateQuestData();
    }

    void CompanyQuest_OnQuestRemoved()
    {
        CompanyQuest.OnQuestTimerChange -= UpdateQuestTimer;
        CompanyQuest.OnQuestRemoved -= CompanyQuest_OnQuestRemoved;
        QuestCompanyMaterial.OnCompanyMaterialCountChange -= UpdateQuestMaterialCount;
        Destroy(this.gameObject);
    }

    void UpdateQuestMaterialCount()
    {
        // The remaining amount is the requirement minus the material held, floored at 0. Requiring
        // 1000 and holding 250 shows 750 over 1000, with current-culture separators.
        float Cnt = CompanyQuest.QuestMaterialCount - QuestCompanyMaterial.MaterialCount;
        if (Cnt < 0)
        {
            Cnt = 0;
        }
        QuestMaterialAmount.text = Cnt.ToString("N0") + " / " + CompanyQuest.QuestMaterialCount.ToString("N0");
        // The bar fills with the share held, so 250 of 1000 gives 0.25.
        float Per = QuestCompanyMaterial.MaterialCount / CompanyQuest.QuestMaterialCount;
        QuestStatusScrollbar.size = Per;
    }

    IEnumerator UpdateQuestDataIEnumerator()
    {
        if (CompanyQuest != null)
        {
            UpdateQuestTimer();
            QuestMaterialName.text = CompanyQuest.QuestMaterial.MaterialName;
            UpdateQuestMaterialCount();
            // QuestAvatarID indexes Company's QuestAvatars directly.
            AvatarImage.sprite = JaldeRexSingleton<Company>.Instance.QuestAvatars[CompanyQuest.QuestAvatarID];
        }
        yield return null;
    }

    void UpdateQuestData()
    {
         StartCoroutine("UpdateQuestDataIEnumerator");
    }

    IEnumerator UpdateQuestTimerIEnumerator()
    {
        if (CompanyQuest != null)
        {
            // Fractions are dropped. For example, 125.7 becomes 125, which is 2 minutes 5 seconds
            // and shows "02:05".
            int totalSeconds = (int)CompanyQuest.QuestEndTime;
            int seconds = totalSeconds % 60;
            int minutes = totalSeconds / 60;
            string formattedminutes = minutes + ":";
            if (minutes > 0)
            {
                if (minutes < 10)
                {
                    formattedminutes = "0" + minutes + ":";
                }
            }
            else
            {
                // Under a minute only the seconds show, such as "45" or "09". Ten minutes or more
                // shows without a leading zero, such as "10:00".
                formattedminutes = string.Empty;
            }
            string formattedSeconds = seconds.ToString();
            if (seconds < 10)
            {
                formattedSeconds = "0" + seconds;
            }
            string time = formattedminutes + string.Empty + formattedSeconds;
            QuestEndTimer.text = time;
        }
        yield return null;
    }

    void UpdateQuestTimer()
    {
        // Unity cannot start a coroutine on an inactive object, so timer ticks are skipped while
        // the bar is hidden.
        if (this.isActiveAndEnabled)
        {
            StartCoroutine("UpdateQuestTimerIEnumerator");
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        On_CompanyQuestClicked(CompanyQuest);
    }

    public virtual void On_CompanyQuestClicked(Quest CQuest)
    {
        if ( OnCompanyQuestClicked != null )
        {
            OnCompanyQuestClicked(CQuest);
        }
    }
}
