// Stand-in for Unity's player services: Application, Resources, Time, Screen, Input, PlayerPrefs, Debug.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public sealed class WaitForSeconds
	{
		internal float seconds, until;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine { }

	public class AsyncOperation
	{
		public bool isDone { get; internal set; }
	}

	public static class Application
	{
		internal static int? pending;
		internal static AsyncOperation pendingOperation;
		// Host side: what the game asked of the device.
		public static List<string> openedURLs = new List<string>();
		public static bool quitRequested;

		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; }
		public static int levelCount { get { return Engine.scenes.Count; } }
		public static string dataPath { get { return Path.Combine(Environment.CurrentDirectory, "Data"); } }

		public static void LoadLevel(int index)
		{
			if (index < 0 || index >= Engine.scenes.Count) { Debug.LogError("Level " + index + " is not in the build"); return; }
			pending = index;
		}
		public static void LoadLevel(string name)
		{
			int index = Engine.scenes.FindIndex(s => s.Key == name);
			if (index < 0) { Debug.LogError("Level '" + name + "' is not in the build"); return; }
			pending = index;
		}
		public static AsyncOperation LoadLevelAsync(string name)
		{
			LoadLevel(name);
			return pendingOperation = new AsyncOperation();
		}
		/// <summary>
		/// Unlike Unity, which opens the address, this stub only logs it and adds it to openedURLs
		/// for the host to check.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); openedURLs.Add(url); }
		// Quitting writes PlayerPrefs, as Unity does.
		public static void Quit() { Debug.Log("Quit"); PlayerPrefs.Save(); quitRequested = true; }

		internal static void Reset()
		{
			pending = null;
			pendingOperation = null;
			loadedLevel = 0;
			loadedLevelName = null;
			openedURLs.Clear();
			quitRequested = false;
		}
	}

	public static class Resources
	{
		public static Object Load(string path) { return Engine.Asset(path); }
		// A sound nobody registered is a blank, silent placeholder clip (missing art).
		public static Object Load(string path, Type type)
		{
			Object o = Engine.Asset(path);
			// Unlike Unity, whose Resources.Load gives null when no asset is at the path, this
			// stub makes an AudioClip named after the text after the last slash. Any other type
			// still gives null.
			if (o == null && type == typeof(AudioClip)) { o = new AudioClip(); o.name = path.Substring(path.LastIndexOf('/') + 1); }
			return o;
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1;
	}

	public static class Screen
	{
		/// <summary>
		/// The screen is fixed at 960 by 640 at 160 dpi unless the host sets it, unlike Unity,
		/// which reports the device's display.
		/// </summary>
		public static int width { get; internal set; } = 960;
		public static int height { get; internal set; } = 640;
		public static float dpi { get; internal set; } = 160;
	}

	public enum KeyCode { None, Escape }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		// Host side: the host makes the touches it feeds.
		public Touch(int fingerId, TouchPhase phase, Vector2 position, int tapCount) { this.fingerId = fingerId; this.phase = phase; this.position = position; this.tapCount = tapCount; }
		public int fingerId { get; }
		public TouchPhase phase { get; }
		public Vector2 position { get; }
		public int tapCount { get; }
	}

	public static class Input
	{
		internal static Touch[] next;
		internal static KeyCode nextKey, key;

		public static Touch[] touches { get; private set; } = new Touch[0];
		// No mouse on the device: its button is never down.
		public static Vector3 mousePosition { get; }
		public static bool GetMouseButtonDown(int button) { return false; }
		public static bool GetMouseButtonUp(int button) { return false; }
		public static bool GetKeyDown(KeyCode k) { return k != KeyCode.None && key == k; }

		// What the host set applies to exactly one frame.
		internal static void NextFrame()
		{
			touches = next ?? new Touch[0];
			key = nextKey;
			next = null;
			nextKey = KeyCode.None;
		}
	}

	public static class PlayerPrefs
	{
		// Host side: the file Save writes; tests point it elsewhere and clear it.
		public static string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "GameStandIn", "PlayerPrefs.txt");
		static Dictionary<string, string> values;

		static Dictionary<string, string> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, string>();
				if (File.Exists(path))
					foreach (string line in File.ReadAllLines(path))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1).Replace("\\n", "\n");
					}
				return values;
			}
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static int GetInt(string key) { string v; int i; return Values.TryGetValue(key, out v) && int.TryParse(v, out i) ? i : 0; }
		public static float GetFloat(string key)
		{
			string v; float f;
			return Values.TryGetValue(key, out v) && float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out f) ? f : 0;
		}
		public static string GetString(string key) { string v; return Values.TryGetValue(key, out v) ? v : ""; }
		public static void SetInt(string key, int value) { Values[key] = value.ToString(); }
		public static void SetFloat(string key, float value) { Values[key] = value.ToString("R", System.Globalization.CultureInfo.InvariantCulture); }
		public static void SetString(string key, string value) { Values[key] = value ?? ""; }
		public static void DeleteAll() { Values.Clear(); }
		public static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> kv in Values) lines.Add(kv.Key + "\t" + kv.Value.Replace("\n", "\\n"));
			File.WriteAllLines(path, lines);
		}
		// Host side: forget what was read, so the next read comes from the file at path.
		public static void Reload() { values = null; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}
}
