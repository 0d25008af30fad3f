// Stand-in for the Stan's Assets Google Play plug-in (sign-in, leaderboards, achievements): no
// network. It keeps the player's best score per board and the achievement steps in memory, for as
// long as its object lives, and prints what it does.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GPConnectionState
{
	STATE_DISCONNECTED,
	STATE_CONNECTED
}

public enum GPBoardTimeSpan
{
	ALL_TIME
}

public enum GPCollectionType
{
	GLOBAL
}

public class GooglePlayResult
{
	public GooglePlayResult (bool succeeded)
	{
		IsSucceeded = succeeded;
	}

	public bool IsSucceeded { get; private set; }
}

public class GP_LeaderboardResult : GooglePlayResult
{
	public GP_LeaderboardResult (bool succeeded, GPLeaderBoard leaderboard) : base (succeeded)
	{
		Leaderboard = leaderboard;
	}

	public GPLeaderBoard Leaderboard { get; private set; }
}

public class GPScore
{
	public long LongScore { get; set; }

	public int Rank { get; set; }
}

/// <summary>A board that holds only this player's best score, so the player ranks first on it.</summary>
public class GPLeaderBoard
{
	internal long? best;

	public GPScore GetCurrentPlayerScore (GPBoardTimeSpan timeSpan, GPCollectionType collection)
	{
		// Rank is always 1 here, whereas the real board gives the player's rank among all players'
		// scores.
		return best.HasValue ? new GPScore { LongScore = best.Value, Rank = 1 } : null;
	}
}

public class GooglePlayConnection : SA.Common.Pattern.Singleton<GooglePlayConnection>
{
	public static event Action ActionPlayerConnected;
	public static event Action ActionPlayerDisconnected;

	GPConnectionState state = GPConnectionState.STATE_DISCONNECTED;

	public static GPConnectionState State { get { return Instance.state; } }

	public void Connect ()
	{
		// Connects at once, with no sign-in; the real plug-in signs the player in through Google
		// Play services and raises the event later.
		state = GPConnectionState.STATE_CONNECTED;
		Debug.Log ("Google Play: player connected");
		if (ActionPlayerConnected != null)
			ActionPlayerConnected ();
	}
}

public class GooglePlayManager : SA.Common.Pattern.Singleton<GooglePlayManager>
{
	public static event Action<GP_LeaderboardResult> ActionScoreSubmited;
	public static event Action<GooglePlayResult> ActionLeaderboardsLoaded;

	readonly Dictionary<string, GPLeaderBoard> boards = new Dictionary<string, GPLeaderBoard> ();
	readonly Dictionary<string, int> achievements = new Dictionary<string, int> ();

	/// <summary>Keeps the best score while connected; fails while disconnected.</summary>
	public void SubmitScore (string leaderboardName, long score)
	{
		GP_LeaderboardResult result;
		if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED) {
			GPLeaderBoard board = GetLeaderBoard (leaderboardName);
			boards [leaderboardName] = board;
			if (!board.best.HasValue || score > board.best.Value)
				board.best = score;
			result = new GP_LeaderboardResult (true, board);
		} else {
			result = new GP_LeaderboardResult (false, null);
		}
		Debug.Log ("Google Play: score " + score + " on " + leaderboardName + (result.IsSucceeded ? " submitted" : " not submitted, not connected"));
		// The result is raised during the call, whereas the real plug-in raises it after the
		// server answers.
		if (ActionScoreSubmited != null)
			ActionScoreSubmited (result);
	}

	public void LoadLeaderBoards ()
	{
		if (ActionLeaderboardsLoaded != null)
			ActionLeaderboardsLoaded (new GooglePlayResult (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED));
	}

	/// <summary>The board kept under that id, empty if none.</summary>
	public GPLeaderBoard GetLeaderBoard (string id)
	{
		GPLeaderBoard board;
		return boards.TryGetValue (id, out board) ? board : new GPLeaderBoard ();
	}

	public void ShowLeaderBoard (string leaderboardName)
	{
		GPScore score = GetLeaderBoard (leaderboardName).GetCurrentPlayerScore (GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL);
		Debug.Log ("Google Play: leaderboard " + leaderboardName + (score == null ? ": no score" : ": rank " + score.Rank + ", " + score.LongScore));
	}

	public void IncrementAchievementById (string achievementId, int numsteps)
	{
		int steps;
		achievements.TryGetValue (achievementId, out steps);
		achievements [achievementId] = steps + numsteps;
		Debug.Log ("Google Play: achievement " + achievementId + " +" + numsteps + " = " + achievements [achievementId]);
	}
}
