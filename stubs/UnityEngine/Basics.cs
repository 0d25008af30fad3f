// Stand-in for Unity's value types, static services and attributes (UnityEngine): vectors, colours,
// sprites, time, random numbers, input, PlayerPrefs, Application and Debug, as far as the game's
// scripts use them. Plain own code, not Unity's.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2 (float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}

	public struct Rect
	{
		public Vector2 size;

		public Rect (float x, float y, float width, float height)
		{
			size = new Vector2 (width, height);
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color (float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white { get { return new Color (1f, 1f, 1f, 1f); } }

		public static Color yellow { get { return new Color (1f, 0.92f, 0.016f, 1f); } }

		public static Color magenta { get { return new Color (1f, 0f, 1f, 1f); } }

		public static Color cyan { get { return new Color (0f, 1f, 1f, 1f); } }
	}

	/// <summary>A blank sprite: art is not part of this project.</summary>
	public class Sprite : Object
	{
	}

	public class CanvasRenderer : Component
	{
	}

	public enum KeyCode
	{
		Backspace = 8,
		Escape = 27,
		Menu = 319
	}

	public static class Input
	{
		public static bool GetKeyUp (KeyCode key)
		{
			return Player.KeyUp (key);
		}
	}

	public static class Time
	{
		public static float deltaTime { get { return Player.FrameLength; } }
	}

	public static class Mathf
	{
		public static float Round (float f)
		{
			return (float)Math.Round (f);
		}

		public static float Min (float a, float b)
		{
			return a < b ? a : b;
		}
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random ();

		/// <summary>max is excluded.</summary>
		public static int Range (int min, int max)
		{
			return max > min ? random.Next (min, max) : min;
		}

		/// <summary>max is included.</summary>
		public static float Range (float min, float max)
		{
			return min + (max - min) * (random.Next (0, (1 << 24) + 1) / (float)(1 << 24));
		}
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			Console.WriteLine (message);
		}

		public static void LogError (object message)
		{
			Console.WriteLine ("error: " + message);
		}
	}

	public static class Application
	{
		public static int targetFrameRate = -1;

		/// <summary>The data folder; the host or a test sets it.</summary>
		public static string persistentDataPath { get; set; } = ".";

		public static event Action quitting;

		public static void OpenURL (string url)
		{
			Debug.Log ("open URL: " + url);
		}

		public static void Quit ()
		{
			Debug.Log ("quit");
			PlayerPrefs.Flush (true);
			if (quitting != null)
				quitting ();
		}
	}

	/// <summary>
	/// Int and float values kept in a file in the data folder. A change is written at the end of
	/// its frame, a float change at most once a second of play, and all at unload and quit.
	/// </summary>
	public static class PlayerPrefs
	{
		static string loadedFrom;
		static bool intChanged, floatChanged;
		static double written;
		static readonly Dictionary<string, object> values = new Dictionary<string, object> ();

		static string FilePath { get { return Path.Combine (Application.persistentDataPath, "prefs.txt"); } }

		static Dictionary<string, object> Values {
			get {
				if (loadedFrom != FilePath) {
					loadedFrom = FilePath;
					values.Clear ();
					if (File.Exists (loadedFrom)) {
						foreach (string line in File.ReadAllLines (loadedFrom)) {
							string[] part = line.Split ('\t');
							if (part [1] == "i")
								values [part [0]] = int.Parse (part [2], CultureInfo.InvariantCulture);
							else
								values [part [0]] = float.Parse (part [2], CultureInfo.InvariantCulture);
						}
					}
				}
				return values;
			}
		}

		internal static void Flush (bool all)
		{
			if (intChanged || (floatChanged && (all || Player.Now - written >= 1.0))) {
				intChanged = floatChanged = false;
				written = Player.Now;
				Save ();
			}
		}

		static void Save ()
		{
			List<string> lines = new List<string> ();
			foreach (KeyValuePair<string, object> kv in values) {
				string kind = kv.Value is int ? "i" : "f";
				lines.Add (kv.Key + "\t" + kind + "\t" + ((IFormattable)kv.Value).ToString (null, CultureInfo.InvariantCulture));
			}
			File.WriteAllLines (FilePath, lines);
		}

		public static int GetInt (string key, int defaultValue = 0)
		{
			return Values.TryGetValue (key, out object v) && v is int i ? i : defaultValue;
		}

		public static void SetInt (string key, int value)
		{
			Values [key] = value;
			intChanged = true;
		}

		public static float GetFloat (string key, float defaultValue = 0f)
		{
			return Values.TryGetValue (key, out object v) && v is float f ? f : defaultValue;
		}

		public static void SetFloat (string key, float value)
		{
			Values [key] = value;
			floatChanged = true;
		}

		public static void DeleteAll ()
		{
			Values.Clear ();
			intChanged = true;
		}
	}

	[AttributeUsage (AttributeTargets.Method)]
	public class ContextMenu : Attribute
	{
		public ContextMenu (string itemName)
		{
		}
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute (string header)
		{
		}
	}

	[AttributeUsage (AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public RequireComponent (Type requiredComponent)
		{
		}
	}

	/// <summary>Thrown, as in Unity, when a script uses a destroyed object.</summary>
	public class MissingReferenceException : Exception
	{
		public MissingReferenceException (string message) : base (message)
		{
		}
	}
}
