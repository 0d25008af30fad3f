/*
 * Turns each input line into one simulated input through Player and then plays a frame, so the
 * input's effect shows before the next line is read. Wait plays as many frames as fit in the
 * seconds given. Reading ends at end of input, on quit, or once Application.quitting fires, and
 * the scene is then unloaded.
 */
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The start: plays the Unity player's part on a console. Builds and loads the scene on the data
/// folder (first argument, default "save"), then reads commands, one a line.
/// </summary>
public static class Program
{
	public static void Main (string[] args)
	{
		bool quit = false;
		Scene.Load (args.Length > 0 ? args [0] : "save");
		// A game script that quits the application ends the loop here, even in the middle of a
		// wait.
		Application.quitting += () => quit = true;
		string line;
		while (!quit && (line = Console.ReadLine ()) != null) {
			// Splitting into at most two parts lets an argument keep its inner spaces.
			string[] words = line.Trim ().Split (' ', 2);
			string arg = words.Length > 1 ? words [1].Trim () : string.Empty;
			KeyCode key;
			double seconds;
			switch (words [0]) {
			case "":
				break;
			case "tap":
				GameObject target = Scene.Find (arg);
				if (target == null) {
					Console.WriteLine ("no active object " + arg);
				} else {
					Player.Tap (target);
					Player.Frame ();
				}
				break;
			case "key":
				if (Enum.TryParse (arg, out key)) {
					Player.ReleaseKey (key);
					Player.Frame ();
				} else {
					Console.WriteLine ("keys: Escape, Backspace, Menu");
				}
				break;
			case "wait":
				if (double.TryParse (arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) {
					// Rounded to whole frames, so a wait of half a frame or less plays none.
					for (int frames = (int)Math.Round (seconds / Player.FrameLength); frames > 0 && !quit; frames--)
						Player.Frame ();
				} else {
					Console.WriteLine ("wait SECONDS");
				}
				break;
			case "show":
				foreach ((string path, string text) in Scene.Texts ())
					Console.WriteLine (path + ": " + text.Replace ("\n", "\\n"));
				break;
			case "quit":
				quit = true;
				break;
			default:
				Console.WriteLine ("commands: tap NAME, key Escape|Backspace|Menu, wait SECONDS, show, quit");
				break;
			}
		}
		Player.UnloadScene ();
	}
}
