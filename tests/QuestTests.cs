/*
 * Checks the quest list, the details window, completion, expiry, timed and paid new quests, and
 * company levels, reading the Quests table directly. A new game holds ten quests with IDs 1 to 10,
 * so the next one created gets ID 11. Quest end times count down in seconds, and the list shows
 * the quests ordered by end time.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class QuestTests : GameTest
{
	const string Details = "Canvas/QuestDataWindow/QuestDataPanel/";

	static string[] Bars ()
	{
		// Child order under QuestContent is the display order; inactive bars are left out.
		return Scene.Find ("QuestContent").transform.Cast<Transform> ().Select (t => t.gameObject).Where (go => go.activeInHierarchy).Select (go => go.name).ToArray ();
	}

	static Quest First ()
	{
		// The quest that ends soonest, which the list shows first.
		return Company.CQuests.OrderBy (q => q.QuestEndTime).First ();
	}

	[Fact]
	public void QuestListShowsEachOpenQuestByEndTimeAndTheNextQuestCountdown ()
	{
		Tap ("QuestTab");
		var rows = Rows ("SELECT * FROM Quests INNER JOIN Materials ON Quests.QuestMaterialID = Materials.MaterialID ORDER BY QuestEndTime");
		Assert.Equal (rows.Select (r => "Quest_" + r ["QuestID"]), Bars ());
		var first = rows [0];
		string bar = "Quest_" + first ["QuestID"] + "/";
		Assert.Equal (first ["MaterialName"], Text (bar + "Material"));
		// The amount repeats the quest's count on both sides of the slash, with thousands
		// separators.
		Assert.Equal (((int)first ["QuestMaterialCount"]).ToString ("N0") + " / " + ((int)first ["QuestMaterialCount"]).ToString ("N0"), Text (bar + "Amount"));
		Assert.Matches ("^[0-9]{2}:[0-9]{2}$", Text (bar + "Timer"));
		// The countdown to the next timed quest starts from fifteen minutes.
		Assert.Equal ("14:59", Text ("NextQuestTimer"));
	}

	[Fact]
	public void QuestDetailsShowTheQuestAndCompleteOnlyWithEnoughStock ()
	{
		Tap ("QuestTab");
		Quest q = First ();
		Tap ("Quest_" + q.QuestID);
		Assert.Equal (q.QuestAvatarName, Text (Details + "AvatarName"));
		Assert.Equal (q.QuestDescription, Text (Details + "Description"));
		Assert.Equal (q.QuestMaterial.MaterialName, Text (Details + "Material"));
		Assert.Equal ("/ " + q.QuestMaterialCount.ToString ("N0"), Text (Details + "Count"));
		Assert.Equal ("$ " + (q.QuestMaterialPrice * q.QuestMaterialCount).ToString ("N2"), Text (Details + "BonusMoney"));
		Assert.Equal ("Points: " + q.QuestPoints, Text (Details + "BonusPoints"));
		Assert.Matches ("^[0-9]{2}:[0-9]{2}$", Text (Details + "Timer"));
		// With no stock the complete button is disabled, a tap on it changes nothing, and all ten
		// quests remain.
		Assert.False (Scene.Find ("CompleteQuest").GetComponent<Button> ().IsInteractable ());
		Tap ("CompleteQuest");
		Assert.True (Shown ("QuestDataPanel"));
		Assert.Equal (10, Rows ("SELECT * FROM Quests").Count);

		// Stock that reaches the count enables it, and stock that falls back disables it.
		q.QuestMaterial.AddMaterial (q.QuestMaterialCount);
		Assert.True (Scene.Find ("CompleteQuest").GetComponent<Button> ().IsInteractable ());
		q.QuestMaterial.RemoveMaterial (1f);
		Assert.False (Scene.Find ("CompleteQuest").GetComponent<Button> ().IsInteractable ());
	}

	[Fact]
	public void CompletingAQuestPaysTakesTheStockAndRemovesIt ()
	{
		Tap ("QuestTab");
		Quest q = First ();
		// Five units more than asked, so five remain after completion.
		q.QuestMaterial.AddMaterial (q.QuestMaterialCount + 5);
		Tap ("Quest_" + q.QuestID);
		Assert.True (Scene.Find ("CompleteQuest").GetComponent<Button> ().IsInteractable ());
		float pay = q.QuestMaterialPrice * q.QuestMaterialCount;
		Tap ("CompleteQuest");
		// Points start at zero, so the company's points equal the quest's.
		Assert.Equal ((50000f + pay).ToString ("N2"), Text ("Money"));
		Assert.Equal (q.QuestPoints, Company.CompanyPoints);
		Assert.Equal (5f, q.QuestMaterial.MaterialCount, 0.01);
		Assert.Empty (Rows ("SELECT * FROM Quests WHERE QuestID=?", q.QuestID));
		Assert.DoesNotContain ("Quest_" + q.QuestID, Bars ());
		Assert.False (Shown ("QuestDataPanel"));

		// A direct call for a quest without stock pays nothing, and nine quests remain.
		Company.CompleteQuest (First ());
		Assert.Equal (q.QuestPoints, Company.CompanyPoints);
		Assert.Equal (9, Rows ("SELECT * FROM Quests").Count);
	}

	[Fact]
	public void AQuestExpiresWhenItsTimerRunsOut ()
	{
		Tap ("QuestTab");
		Quest q = First ();
		// Two seconds before the end time the bar is still listed; one second past it the quest is
		// gone from both the table and the list.
		Wait (q.QuestEndTime - 2);
		Assert.Contains ("Quest_" + q.QuestID, Bars ());
		Wait (3);
		Assert.Empty (Rows ("SELECT * FROM Quests WHERE QuestID=?", q.QuestID));
		Assert.DoesNotContain ("Quest_" + q.QuestID, Bars ());
	}

	[Fact]
	public void ANewQuestOnRequestCostsOneEnergy ()
	{
		Tap ("QuestTab");
		Tap ("NewQuest");
		Assert.Equal ("4", Text ("Energy"));
		// The ten starting quests make the requested one ID 11, with a material from 1 to 24.
		var quest = Rows ("SELECT * FROM Quests WHERE QuestID=11") [0];
		Assert.InRange ((int)quest ["QuestMaterialID"], 1, 24);
		Assert.Contains ("Quest_11", Bars ());
		// Four more requests spend the remaining four energy, so the sixth request shows the
		// shortfall and 15 quests remain.
		for (int i = 0; i < 4; i++)
			Tap ("NewQuest");
		Tap ("NewQuest");
		Assert.Equal ("Not Enough Energy", Text ("InformationPanel/Title"));
		Assert.Equal (15, Rows ("SELECT * FROM Quests").Count);
	}

	[Fact]
	public void ATimedQuestComesEveryFifteenMinutesAndTheCountdownSurvivesARestart ()
	{
		Tap ("QuestTab");
		// Fifteen minutes and one second bring quest 11 and restart the countdown. After 100 more
		// seconds about 13:19 remains, and the restart must keep that instead of starting again at
		// 15:00.
		Wait (15 * 60 + 1);
		Assert.Single (Rows ("SELECT * FROM Quests WHERE QuestID=11"));
		Assert.Contains ("Quest_11", Bars ());
		Assert.StartsWith ("14:", Text ("NextQuestTimer"));
		Wait (100);
		Start ();
		Tap ("QuestTab");
		Assert.StartsWith ("13:", Text ("NextQuestTimer"));
	}

	[Fact]
	public void PointsRaiseTheLevelAtEachThresholdAndAreSaved ()
	{
		// Each threshold raises the level by one: 99 points keep level 1, 100 give level 2, and
		// 50,000 gives level 10.
		int[] thresholds = { 100, 250, 500, 1000, 2500, 5000, 10000, 25000, 50000 };
		for (int i = 0; i < thresholds.Length; i++) {
			// Adds whatever brings the points to one below the threshold.
			Company.AddPoints (thresholds [i] - 1 - Company.CompanyPoints);
			Assert.Equal (i + 1, Company.CompanyLevel);
			Company.AddPoints (1);
			Assert.Equal (i + 2, Company.CompanyLevel);
			Assert.Equal (i + 2, Rows ("SELECT CompanyLevel FROM Company") [0] ["CompanyLevel"]);
		}
		Assert.Equal (50000, Rows ("SELECT CompanyPoints FROM Company") [0] ["CompanyPoints"]);
		Assert.Equal ("Points:50,000", Scene.Find ("Rank").GetComponent<CompanyRankController> ().TXT_CompanyPoints.text);
		Start ();
		Assert.Equal ((50000, 10), (Company.CompanyPoints, Company.CompanyLevel));
	}

	[Fact]
	public void AQuestsPointsAndEndTimeFollowItsMaterial ()
	{
		// Points are the material ID times the count's whole five-hundreds. The end time lies 660
		// to 899 seconds past 75 per material ID, so for material 24 it is 2,460 to 2,699.
		for (int i = 0; i < 150; i++)
			DatabaseTables.Instance.InsertNewRandomQuest ();
		foreach (var row in Rows ("SELECT * FROM Quests WHERE QuestID>10")) {
			int id = (int)row ["QuestMaterialID"];
			Assert.InRange (id, 1, 24);
			Assert.Equal (id * ((int)row ["QuestMaterialCount"] / 500), row ["QuestPoints"]);
			Assert.InRange ((int)row ["QuestEndTime"], 600 + 75 * id + 60, 600 + 75 * id + 299);
		}
		// 10 starting quests plus 150 inserted ones.
		Assert.Equal (160, Company.CQuests.Count);
	}
}
