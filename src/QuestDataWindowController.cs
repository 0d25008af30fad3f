/*
 * Shows one selected quest in a modal window and keeps it current while that quest stays selected.
 * A quest click from the quest bar moves the event subscriptions from the previously shown quest
 * to the new one, rebinds the complete button and fills every field before opening the window.
 * After that, timer and stock events from the quest refresh only the timer text or the material
 * row, and removing or completing the quest closes the window. Each refresh runs through a
 * coroutine started by method name, so every name string must match its iterator exactly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class QuestDataWindowController : MonoBehaviour
{

    public GameObject Background;
    public GameObject InnerPanel;
    public Image AvatarImage;

    public Text QuestAvatarName;
    public Text QuestendTimer;
    public Text QuestDescription;
    public Text QuestMaterialName;
    public Scrollbar QuestStatusScrollbar;
    public Text QuestMaterialCount;
    public Text QuestMaterialNeedCount;
    public Text QuestBonusMoney;
    public Text QuestBonusPoints;
    public Button CompleteQuestButton;

    /// <summary>
    /// The quest whose events this window is subscribed to; null until the first click, and null
    /// again after that quest is removed.
    /// </summary>
    Quest SelectedQuest =null;

    void Awake()
    {
        QuestBar.OnCompanyQuestClicked += QuestBar_OnCompanyQuestClicked;
        GameController.OnGameReset += CloseWindow;
    }

    void OnDestroy()
    {
        QuestBar.OnCompanyQuestClicked -= QuestBar_OnCompanyQuestClicked;
        GameController.OnGameReset -= CloseWindow;
    }

    private void QuestBar_OnCompanyQuestClicked(Quest CQuest)
    {
        // Detach from the old quest first, otherwise its timer and stock events would keep writing
        // into the window after another quest is shown.
        if (SelectedQuest != null)
        {
            SelectedQuest.OnQuestTimerChange -= SelectedQuest_OnQuestTimerChange;
            SelectedQuest.QuestMaterial.OnCompanyMaterialCountChange -= UpdateMaterialCount;
            SelectedQuest.OnQuestRemoved -= SelectedQuest_OnQuestRemoved;
            SelectedQuest.OnQuestCompleted -= CloseWindow;
        }

        SelectedQuest = CQuest;

        SelectedQuest.OnQuestRemoved += SelectedQuest_OnQuestRemoved;
        SelectedQuest.OnQuestTimerChange += SelectedQuest_OnQuestTimerChange;
        SelectedQuest.QuestMaterial.OnCompanyMaterialCountChange += UpdateMaterialCount;
        SelectedQuest.OnQuestCompleted += CloseWindow;
        
        // Clearing before adding keeps exactly one CompleteQuest listener, and CompleteQuest reads
        // SelectedQuest at click time, so the button acts on the quest shown when it is pressed.
        CompleteQuestButton.onClick.RemoveAllListeners();
        CompleteQuestButton.onClick.AddListener(CompleteQuest);

        // Fields are filled before the panels are shown; StartCoroutine runs the iterator up to
        // its first yield immediately, so the data is in place in the same frame.
        UpdateQuestData();
        OpenWindow();
    }

    void CompleteQuest()
    {
        if (SelectedQuest != null)
        {
            Company.Instance.CompleteQuest(SelectedQuest);
        }
    }

    private void SelectedQuest_OnQuestRemoved()
    {
        SelectedQuest.OnQuestTimerChange -= SelectedQuest_OnQuestTimerChange;
        SelectedQuest.QuestMaterial.OnCompanyMaterialCountChange -= UpdateMaterialCount;
        SelectedQuest.OnQuestRemoved -= SelectedQuest_OnQuestRemoved;
        SelectedQuest.OnQuestCompleted -= CloseWindow;
        // Cleared so that a later CompleteQuest call does nothing until another quest is chosen.
        SelectedQuest = null;

        CloseWindow();
    }

    IEnumerator OnQuestTimerChangeIEnumerator()
    {
        // The cast drops the fraction and minutes are not capped at 59, so 65.9 gives "01:05" and
        // 6000 gives "100:00".
        var totalSeconds = (int)SelectedQuest.QuestEndTime;
        int seconds = totalSeconds % 60;
        int minutes = totalSeconds / 60;
        string formattedSeconds = seconds.ToString();
        if (seconds < 10)
        {
            formattedSeconds = "0" + seconds;
        }
        string formattedminutes = minutes.ToString();
        if (minutes < 10)
        {
            formattedminutes = "0" + minutes;
        }
        var time = formattedminutes + ":" + formattedSeconds;
        QuestendTimer.text = time;
        yield return null;
    }

    void SelectedQuest_OnQuestTimerChange()
    {
        StartCoroutine("OnQuestTimerChangeIEnumerator");
    }

    IEnumerator UpdateQuestDataIEnumerator()
    {
        if (SelectedQuest != null)
        {
            // The timer and material row are refreshed through the same paths the quest events
            // use, so a freshly opened window matches later updates.
            this.SelectedQuest_OnQuestTimerChange();
            this.UpdateMaterialCount();

            QuestAvatarName.text = SelectedQuest.QuestAvatarName;
            AvatarImage.sprite = Company.Instance.QuestAvatars[SelectedQuest.QuestAvatarID];
            QuestMaterialName.text = SelectedQuest.QuestMaterial.MaterialName;
            QuestDescription.text = SelectedQuest.QuestDescription;
            // Reward money is the unit price times the required quantity, shown with two decimals.
            QuestBonusMoney.text = "$ " + (SelectedQuest.QuestMaterialPrice * SelectedQuest.QuestMaterialCount).ToString("N2");
            QuestBonusPoints.text = "Points: " + SelectedQuest.QuestPoints;
            // Uses the same threshold as UpdateMaterialCountIEnumerator: the button can be pressed
            // only once stock reaches the required quantity.
            if (SelectedQuest.QuestMaterial.MaterialCount < SelectedQuest.QuestMaterialCount)
            {
                CompleteQuestButton.interactable = false;
            }
            else
            {
                CompleteQuestButton.interactable = true;
            }
        }
        yield return null;
    }

    void UpdateQuestData()
    {
        StartCoroutine("UpdateQuestDataIEnumerator");
    }

    IEnumerator UpdateMaterialCountIEnumerator()
    {
        if (SelectedQuest.QuestMaterial.MaterialCount < SelectedQuest.QuestMaterialCount)
        {
            float needcount = SelectedQuest.QuestMaterialCount - SelectedQuest.QuestMaterial.MaterialCount;

            if (needcount < 0f)
            {
                needcount = 0f;
            }

            // While below target, the button is disabled and the need label shows the amount still
            // missing. With 30 of 100 in stock it reads "70" "/ 100" and the bar fills to 0.3.
            CompleteQuestButton.interactable = false;
            QuestMaterialNeedCount.text = needcount.ToString("N0");
            QuestMaterialCount.text = "/ " + SelectedQuest.QuestMaterialCount.ToString("N0");

            var percentage = SelectedQuest.QuestMaterial.MaterialCount / SelectedQuest.QuestMaterialCount;

            QuestStatusScrollbar.size = percentage;
        }
        else
        {
            // At or above the target the bar is full and both labels show the required amount.
            if (!CompleteQuestButton.IsInteractable())
            {
                CompleteQuestButton.interactable = true;
            }

            QuestStatusScrollbar.size = 1;
            QuestMaterialNeedCount.text = SelectedQuest.QuestMaterialCount.ToString("N0");
            QuestMaterialCount.text = "/ " + SelectedQuest.QuestMaterialCount.ToString("N0");
        }
        yield return null;
    }

    void UpdateMaterialCount()
    {
        StartCoroutine("UpdateMaterialCountIEnumerator");
    }

    // Use this for initialization
    void Start()
    {
        CloseWindow();
    }

    public void OpenWindow()
    {
        InnerPanel.SetActive(true);
        Background.SetActive(true);
    }

    public void CloseWindow()
    {
        InnerPanel.SetActive(false);
        Background.SetActive(false);
    }
}
