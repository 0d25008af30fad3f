/*
 * Keeps a scrolling list of quest bars in step with the company's quests and shows the countdown
 * to the next quest. Company events for loaded and newly added quests rebuild the list, as does
 * enabling the panel; a game reset destroys every bar first. A rebuild sorts the company's quest
 * list by end time and adds a bar only for quests that have none yet. The content height is set to
 * 60 units per quest.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class QuestPanelController : MonoBehaviour
{

    public GameObject ContentField;
    public GameObject QuestBarPrefab;
    public Text NextQuestTimer;

    public List<QuestBar> QuestsList = new List<QuestBar>();

    void Awake()
    {
        GameController.OnGameReset += GameController_OnGameReset;
        Company.OnCompanyQuestsLoaded += UpdateQuestList;
        Company.OnNewQuestAdded += UpdateQuestList;
        Company.OnNextQuestSecondUpdated += Company_OnNextQuestSecondUpdated;
    }

    void OnDestroy()
    {
        GameController.OnGameReset -= GameController_OnGameReset;
        Company.OnCompanyQuestsLoaded -= UpdateQuestList;
        Company.OnNewQuestAdded -= UpdateQuestList;
        Company.OnNextQuestSecondUpdated -= Company_OnNextQuestSecondUpdated;
    }

    /// <summary>
    /// Minutes are dropped below one minute and zero-padded below ten: 45 shows "45", 125 shows
    /// "02:05" and 754 shows "12:34".
    /// </summary>
    void Company_OnNextQuestSecondUpdated(float FloatValue)
    {
        int totalSeconds = (int)FloatValue;
        int seconds = totalSeconds % 60;
        int minutes = totalSeconds / 60;
        
        string formattedMinutes = minutes + ":";
        if (minutes > 0)
        {
            if (minutes < 10)
            {
                formattedMinutes = "0" + minutes + ":";
            } 
        }
        else
        {
            formattedMinutes = string.Empty;
        }

        string formattedSeconds = seconds.ToString();
        if (seconds < 10)
        {
            formattedSeconds = "0" + seconds;
        }

        string formatedTimer = formattedMinutes + String.Empty + formattedSeconds;



        NextQuestTimer.text = formatedTimer;
    }

    void GameController_OnGameReset()
    {
        foreach (var QB in QuestsList)
        {
            QB.DestroyQuestBar();
        }
        // Emptied before the rebuild so the ID check in UpdateQuestListIEnumerator finds no stale
        // bars and recreates one bar per current quest.
        QuestsList.Clear();
        UpdateQuestList();
    }

    void OnEnable()
    {
        UpdateQuestList();
    }

    void UpdateQuestList()
    {
        // Skipped while the panel is inactive, because a coroutine cannot be started on an
        // inactive object; OnEnable catches up when the panel opens.
        if (isActiveAndEnabled)
        {
            StartCoroutine("UpdateQuestListIEnumerator");
        }
    }

    IEnumerator UpdateQuestListIEnumerator()
    {
        float totalSpacing = Company.Instance.CQuests.Count * 60;

        ContentField.GetComponent<RectTransform>().sizeDelta = new Vector2(ContentField.GetComponent<RectTransform>().sizeDelta.x, totalSpacing);

        // Reassigns the company's own list, so anything that later reads CQuests sees it in
        // end-time order.
        Company.Instance.CQuests = Company.Instance.CQuests.OrderBy(x => x.QuestEndTime).ToList();
        
        foreach (var item in Company.Instance.CQuests)
        {
            if (QuestsList.Count >= 1)
            {
                // SingleOrDefault throws if two bars share a quest ID, so there must be at most
                // one bar per quest.
                QuestBar InList = QuestsList.Where(y => y.CompanyQuest.QuestID == item.QuestID).SingleOrDefault();
                if (InList == null)
                {
                    StartCoroutine(AddQuests(item));
                }
            }
            else
            {
                StartCoroutine(AddQuests(item));
            }
        }
        
        yield return null;
    }

    IEnumerator AddQuests(Quest Q)
    {
        GameObject GO = Instantiate(QuestBarPrefab);
        GO.name = "Quest_" + Q.QuestID + string.Empty;
        GO.transform.SetParent(ContentField.transform);
        GO.GetComponent<RectTransform>().localScale = new Vector3(1,1,1);
        QuestBar QB = GO.GetComponent<QuestBar>();
        QB.setQuestBarData(Q);
        QuestsList.Add(QB);
        yield return null;
    }
}
