using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using ChartboostSDK;
using SimpleSQL;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Each test plays a fresh scene, built by the host, on a fresh data folder; what the stand-ins
/// print is kept in Log, and a script's exception fails the test.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly string Folder = Path.Combine (Path.GetTempPath (), "game-test-" + Guid.NewGuid ().ToString ("N"));
	protected readonly StringWriter Log = new StringWriter ();
	readonly TextWriter console = Console.Out;

	protected GameTest ()
	{
		Console.SetOut (Log);
		Advertisement.Available = AndroidAdMobController.Available = AndroidAdMobController.WatchedToEnd = Chartboost.Available = true;
		Start ();
	}

	/// <summary>Starts the game on the test's folder, as the host does; again for a restart.</summary>
	protected void Start ()
	{
		foreach (Type type in typeof(Company).Assembly.GetTypes ().Concat (typeof(Player).Assembly.GetTypes ())) {
			foreach (FieldInfo f in type.GetFields (BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)) {
				if (typeof(Delegate).IsAssignableFrom (f.FieldType) && !type.ContainsGenericParameters)
					f.SetValue (null, null);
			}
		}
		Scene.Load (Folder);
	}

	public void Dispose ()
	{
		Player.UnloadScene ();
		Console.SetOut (console);
		Directory.Delete (Folder, true);
		Assert.DoesNotContain ("error:", Log.ToString ());
	}

	protected static void Tap (string name)
	{
		GameObject go = Scene.Find (name);
		Assert.True (go != null, "no active object " + name);
		Player.Tap (go);
		Player.Frame ();
	}

	/// <summary>Selects the tile, taps the button and confirms.</summary>
	protected static void Confirm (string tile, string button)
	{
		Tap ("MapItem_" + tile);
		Tap (button);
		Tap ("ConfirmOK");
	}

	protected static void Key (KeyCode key)
	{
		Player.ReleaseKey (key);
		Player.Frame ();
	}

	protected static void Wait (double seconds)
	{
		for (int frames = (int)Math.Round (seconds / Player.FrameLength); frames > 0; frames--)
			Player.Frame ();
	}

	protected static bool Shown (string name)
	{
		return Scene.Find (name) != null;
	}

	protected static string Text (string name)
	{
		GameObject go = Scene.Find (name);
		Assert.True (go != null, "no active text " + name);
		return go.GetComponent<Text> ().text;
	}

	protected static List<SimpleDataRow> Rows (string sql, params object[] args)
	{
		return DatabaseController.Instance.dbManager.QueryGeneric (sql, args).rows;
	}

	protected static Company Company { get { return Company.Instance; } }

	protected static GameController Game { get { return GameController.Instance; } }
}
