/*
 * Holds one timed delivery quest for a company material. Each game update tick lowers its
 * remaining time and raises a change event. Once the time is under 0.01, the quest stops
 * listening, tells Company the time ran out and raises the end event.
 */
using UnityEngine;
using SimpleSQL;

[System.Serializable]
public class Quest
{
    public int QuestID;
    public int QuestAvatarID;
    public string QuestAvatarName;
    public string QuestDescription;
    public int QuestPoints;
    public CompanyMaterials QuestMaterial;
    public float QuestMaterialCountReceived;
    public float QuestMaterialPrice = 0.01f;
    public float QuestMaterialCount = 1000;
    public float QuestEndTime = 60;
    

    public Quest ( CompanyMaterials CM )
    {
        QuestMaterial = CM;
        // The static subscription is made once per quest and removed only when its timer runs out.
        GameController.OnUpdatedTriggered += ReduceQuestTimer;
    }

    void ReduceQuestTimer()
    {
        if (QuestEndTime >= 0.01f)
        {
            // Time.deltaTime is the frame time in seconds, so the default 60 lasts about a minute
            // of real time.
            QuestEndTime -= (1f * Time.deltaTime);
            if (OnQuestTimerChange != null)
            {
                OnQuestTimerChange();
            }
        }
        else
        {
            GameController.OnUpdatedTriggered -= ReduceQuestTimer;
            QuestEndTime = 0;
            JaldeRexSingleton<Company>.Instance.QuestTimeEnd(this);
            if (OnQuestTimerEnd != null)
            {
                OnQuestTimerEnd();
            }
        }
    }

    public delegate void QuestAction();
    public event QuestAction OnQuestTimerChange;
    public event QuestAction OnQuestCompleted;
    public event QuestAction OnQuestTimerEnd;
    public event QuestAction OnQuestRemoved;

    public void QuestCompleted()
    {
        if ( OnQuestCompleted != null )
        {
            OnQuestCompleted();
        }
    }

    public void DeleteQuest()
    {
        if ( OnQuestRemoved != null )
        {
            OnQuestRemoved();
        }
    }
}
