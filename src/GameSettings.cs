/*
 * Holds the game's tunable numbers in one singleton that other scripts reach as
 * JaldeRexSingleton<GameSettings>.Instance: starting resources, the video-watch bonus, exploration
 * and extraction prices, point values, and three per-level tables. MapFieldPanelController reads
 * the five price fields once, in its Start, to label its buttons. Awake also caps the frame rate
 * for the whole application.
 */
using UnityEngine;

public class GameSettings : JaldeRexSingleton<GameSettings>
{
	public float StartMoney = 50000;
	public int StartEnergy = 5;

	public float VideoWatchBonus_Money = 5000;
	public int VideoWatchBonus_Energy = 3;

	/// <summary>
	/// Prices are floats and are shown with the "N2" format, so 5000 is displayed as "$5,000.00"
	/// under an en-US culture; they are read only at panel Start, so later changes here do not
	/// relabel the buttons.
	/// </summary>
	public float Exploration_Land_Cost = 5000;
	public float Exploration_Sea_Cost = 10000;

	public float Extraction_Land_Mine_Cost = 5000;
	public float Extraction_Land_Oil_Cost = 10000;
	public float Extraction_Sea_Oil_Cost = 25000;

	public int Point_Exploration_Land = 2;
	public int Point_Exploration_Sea = 2;

	public int Point_Build_Building_0 = 1;
	public int Point_Build_Building_1 = 1;
	public int Point_Build_Building_2 = 1;

	public int Point_Update_Building_0 = 2;
	public int Point_Update_Building_1 = 5;
	public int Point_Update_Building_2 = 10;

	/// <summary>
	/// Each of the three tables has 36 rows of two ints, one row per level starting at level 0. In
	/// the first column, the leading rows hold 0 (five rows here, four in the other tables) and
	/// every later row holds 1.
	/// </summary>
	public int[,] Building_0_Updates = 
	{
		{ 0, 0 }, //lv = 0
		{ 0, 2500 },
		{ 0, 5000 },
		{ 0, 10000 },
		{ 0, 25000 },
		{ 1, 1 },
		{ 1, 2 },
		{ 1, 3 },
		{ 1, 4 },
		{ 1, 5 },
		{ 1, 6 },
		{ 1, 6 },
		{ 1, 6 },
		{ 1, 6 },
		{ 1, 7 },
		{ 1, 7 },
		{ 1, 8 },
		{ 1, 9 },
		{ 1, 10 },
		{ 1, 25 },
		{ 1, 50 },
		{ 1, 100 },
		{ 1, 150 },
		{ 1, 250 },
		{ 1, 500 },
		{ 1, 1000 },
		{ 1, 1500 },
		{ 1, 2000 },		
		{ 1, 2500 },
		{ 1, 5000 },
		{ 1, 10000 },
		{ 1, 25000 },
		{ 1, 50000 },
		{ 1, 100000 },
		{ 1, 500000 },
		{ 1, 1000000 }
	};

	public int[,] Building_1_Updates = 
	{
		{ 0, 0 }, //lv = 0
		{ 0, 2500 },
		{ 0, 5000 },
		{ 0, 10000 },
		{ 1, 3 },
		{ 1, 5 },
		{ 1, 6 },
		{ 1, 7 },
		{ 1, 8 },
		{ 1, 9 },
		{ 1, 10 },
		{ 1, 15 },
		{ 1, 20 },
		{ 1, 25 },
		{ 1, 30 },
		{ 1, 35 },
		{ 1, 40 },
		{ 1, 45 },
		{ 1, 50 },
		{ 1, 75 },
		{ 1, 100 },
		{ 1, 150 },
		{ 1, 250 },
		{ 1, 500 },
		{ 1, 1000 },
		{ 1, 2500 },
		{ 1, 5000 },
		{ 1, 10000 },
		{ 1, 25000 },
		{ 1, 50000 },
		{ 1, 100000 },
		{ 1, 250000 },
		{ 1, 500000 },
		{ 1, 1000000 },
		{ 1, 2000000 },
		{ 1, 5000000 }
	};

	public int[,] Building_2_Updates = 
	{
		{ 0, 0 }, //lv = 0
		{ 0, 5000 },
		{ 0, 10000 },
		{ 0, 25000 },
		{ 1, 3 },
		{ 1, 5 },
		{ 1, 6 },
		{ 1, 7 },
		{ 1, 8 },
		{ 1, 9 },
		{ 1, 10 },
		{ 1, 15 },
		{ 1, 20 },
		{ 1, 25 },
		{ 1, 30 },
		{ 1, 35 },
		{ 1, 40 },
		{ 1, 45 },
		{ 1, 50 },
		{ 1, 75 },
		{ 1, 100 },
		{ 1, 150 },
		{ 1, 250 },
		{ 1, 500 },
		{ 1, 1000 },
		{ 1, 2500 },
		{ 1, 5000 },
		{ 1, 10000 },
		{ 1, 25000 },
		{ 1, 50000 },
		{ 1, 100000 },
		{ 1, 250000 },
		{ 1, 500000 },
		{ 1, 1000000 },
		{ 1, 2000000 },
		{ 1, 5000000 }

	};

	void Awake() {
		// Unity's targetFrameRate applies to the whole application, not just to this object.
		Application.targetFrameRate = 14;
	}

}
