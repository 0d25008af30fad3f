/*
 * Central game-state hub. It exposes static events that other components subscribe to and raises
 * them through the On_ methods, toggles running and paused with the pause panel, cycles the game
 * speed and takes the start signals from the database classes. Each frame it checks Backspace,
 * Escape and Menu and raises OnUpdatedTriggered, and every five seconds it has Company save its
 * date. It also shows need-money and need-energy windows that offer a rewarded video, and forwards
 * purchase and link requests.
 */
using UnityEngine;

using SimpleSQL;

using SA.Common.Pattern;

public class GameController : JaldeRexSingleton<GameController>
{

	public delegate void GameAction ();

	public delegate void GameMapItemAction (MapItem MapItemValue);
	
	/// <summary>
	/// These events are static, so handlers outlive any one GameController and have to be removed
	/// by their subscribers.
	/// </summary>
	public static event GameMapItemAction OnMapFieldSelected;

	public static event GameAction OnGameStatusChanged;
	public static event GameAction OnGameSaved;
	public static event GameAction OnGameSpeedChange;

	public static event GameAction OnGameReady;
	public static event GameAction OnGameReset;
	public static event GameAction OnGameUpdated;

	public static event GameAction OnUpdatedTriggered;

	public bool GameRunning = false;
	public GameObject PausePanel;
	public int GameSpeed = 1;

	void Awake ()
	{

		Singleton<AndroidGoogleAnalytics>.Instance.StartTracking ();
		Singleton<AndroidGoogleAnalytics>.Instance.SetTrackerID ("UA-XXXXXXXX-X");

		// These handlers are added to static events and removed in OnDestroy.
		Company.OnNeedMoreMoney += ShowNeedMoneyWindow;
		Company.OnNeedMoreEnergy += ShowNeedEnergyWindow;

	}

	void OnDestroy ()
	{
		Company.OnNeedMoreMoney -= ShowNeedMoneyWindow;
		Company.OnNeedMoreEnergy -= ShowNeedEnergyWindow;
	}

	void Start ()
	{
		
		Singleton<AndroidGoogleAnalytics>.Instance.SendView ("MiningIndustryEmpire");
		Singleton<AndroidGoogleAnalytics>.Instance.EnableAdvertisingIdCollection (true);
		// Starts at once and repeats every 5 seconds. The method is found by its string name, so
		// renaming it stops the saves.
		InvokeRepeating ("SaveCompanyDateRepeat", 0.0f, 5.0f);

	}

	void SaveCompanyDateRepeat ()
	{
		JaldeRexSingleton<Company>.Instance.saveCompanyDate ();
	}

	void Update ()
	{

		// Any of these keys flips the pause state, using the same toggle as the start calls.
		if (Input.GetKeyUp (KeyCode.Backspace) || Input.GetKeyUp (KeyCode.Escape) || Input.GetKeyUp (KeyCode.Menu)) {
			ChangeGameStatus ();
		}

		// Raised on every frame, whether or not the game is running.
		On_UpdatedTriggered ();
	}

	/// <summary>
	/// After a reset, listeners get OnGameReset before OnGameReady, and then the pause state flips.
	/// </summary>
	public void DatabaseResettedStartGame ()
	{
		Singleton<AndroidGoogleAnalytics>.Instance.SendEvent ("GameBehavior", "PlayerAction", "ResetGame");
		
		On_GameReset ();
		On_GameReady ();
		ChangeGameStatus ();

	}

	public void DatabaseReadyStartGame ()
	{
	
		On_GameReady ();
		ChangeGameStatus ();

	}

	/// <summary>
	/// Raises OnGameUpdated and then runs the ready path, so listeners see updated before ready,
	/// and the pause state flips once.
	/// </summary>
	public void DatabaseUpdatedStartGame ()
	{

		On_GameUpdated ();
		DatabaseReadyStartGame ();

	}

	void ShowNeedMoneyWindow (float FloatValue)
	{
		JaldeRexSingleton<InformationWindowController>.Instance.SetInformationWindow ("Not Enough Money", "You need $ " + FloatValue.ToString ("N2") 
			+ "\nWatch VideoAd to get $ " + JaldeRexSingleton<GameSettings>.Instance.VideoWatchBonus_Money.ToString("N2") + " ", JaldeRexSingleton<AdvertisingController>.Instance.ShowRewardedVideoForMoney, null);

	}

	void ShowNeedEnergyWindow (int IntValue)
	{
		// IntValue is formatted with N2, so 5 shows as "5.00".
		JaldeRexSingleton<InformationWindowController>.Instance.SetInformationWindow ("Not Enough Energy", "You need " + IntValue.ToString ("N2") 
			+ " Energy\nWatch VideoAd to get " + (JaldeRexSingleton<GameSettings>.Instance.VideoWatchBonus_Energy) + " Energy", JaldeRexSingleton<AdvertisingController>.Instance.ShowRewardedVideoForEnergy, null);
		
		
	}

	public void nextGameSpeed ()
	{
		// Cycles 1 to 5 to 30 and back to 1; any other value resets to 1.
		if (GameSpeed == 1) {
			GameSpeed = 5;
		} else if (GameSpeed == 5) {
			GameSpeed = 30;
		} else if (GameSpeed == 30) {
			GameSpeed = 1;
		} else {
			GameSpeed = 1;
		}

		On_GameSpeedChange ();
	}

	[ContextMenu ("Change Game Status")]
	public void ChangeGameStatus ()
	{

		// Each call inverts GameRunning, so two calls in a row return to the starting state. The
		// panel is shown only while paused.
		GameRunning = !GameRunning;
		if (GameRunning) {
			
			PausePanel.SetActive (false);
		} else {
			PausePanel.SetActive (true);
		}

		On_GameStatusChanged ();

	}

	public void ExitGame ()
	{

		SaveGame ();
		Application.Quit ();

	}

	public void SaveGame ()
	{
		

		// The saving itself is done by OnGameSaved listeners; with none subscribed, nothing is
		// written. ExitGame calls this before quitting so listeners run first.
		On_GameSaved ();
	}
	
	public void OpenGooglePlayerDeveloperPage ()
	{
		Application.OpenURL ("https://play.google.com/store/apps/dev?id=YOUR_DEVELOPER_ID");
	}

	public void BuyMoneyPack1 ()
	{
		PaymentController.purchase ("moneypack_1");
	}

	public void BuyEnergyPack1 ()
	{
		PaymentController.purchase ("energypack_1");
	}

	public void BuyMoneyCombiPack ()
	{
		PaymentController.purchase ("combipack_money");
	}

	public void BuyEnergyCombiPack ()
	{
		PaymentController.purchase ("combipack_energy");
	}

	public virtual void On_MapFieldSelected (MapItem MapItemValue)
	{
		// Each On_ method checks for null first, because raising an event with no subscribers
		// would throw.
		if (OnMapFieldSelected != null) {
			OnMapFieldSelected (MapItemValue);
		}
	}

	public virtual void On_GameStatusChanged ()
	{
		if (OnGameStatusChanged != null) {
			OnGameStatusChanged ();
		}
	}

	public virtual void On_GameSaved ()
	{
		if (OnGameSaved != null) {
			OnGameSaved ();
		}
	}

	public virtual void On_GameSpeedChange ()
	{
		if (OnGameSpeedChange != null) {
			OnGameSpeedChange ();
		}
	}

	public virtual void On_GameReady ()
	{
		if (OnGameReady != null) {
			OnGameReady ();
		}
	}

	public virtual void On_GameReset ()
	{
		if (OnGameReset != null) {
			OnGameReset ();
		}
	}

	public virtual void On_GameUpdated ()
	{
		if (OnGameUpdated != null) {
			OnGameUpdated ();
		}
	}

	public virtual void On_UpdatedTriggered ()
	{
		if (OnUpdatedTriggered != null) {
			OnUpdatedTriggered ();
		}
	}

	[ContextMenu ("Delete PlayerPrefs")]
	void DeletePlayerPrefs ()
	{
		PlayerPrefs.DeleteAll ();
	}

	public void OpenSponsoredGame ()
	{
		Application.OpenURL ("http://sponsored-game.example");
	}

}
