// Stand-in for the Unity engine (not rebuilt): time, logging, the application, input, saved preferences and layers.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float time;
		public static float deltaTime = 0.02f;
		/// <summary>
		/// fixedDeltaTime only mirrors deltaTime in this stub, while in Unity it is a separate
		/// setting that can differ from the frame time.
		/// </summary>
		public static float fixedDeltaTime { get { return deltaTime; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		/// <summary>
		/// DrawRay does nothing in this stub; Unity draws the ray as a line in the Scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	public enum RuntimePlatform { LinuxPlayer, WindowsPlayer, Android }

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static string loadedLevelName = "";
		public static bool quitting;
		// The host's scene builder, called with the level's name.
		public static Action<string> sceneBuilder;
		internal static string levelToLoad;

		public static void LoadLevel(string name) { levelToLoad = name; }
		public static void Quit() { quitting = true; Debug.Log("Application.Quit"); }
		internal static void load() {
			string name = levelToLoad;
			levelToLoad = null;
			Engine.clear(false);
			loadedLevelName = name;
			Debug.Log("Loaded level " + name);
			if (sceneBuilder != null) sceneBuilder(name);
		}
		internal static void reset() { levelToLoad = null; loadedLevelName = ""; quitting = false; platform = RuntimePlatform.LinuxPlayer; }
	}

	public enum KeyCode { None, Escape, Return, Space, Backspace }

	public static class Input
	{
		static Dictionary<string, float> axes = new Dictionary<string, float>();
		static HashSet<string> buttons = new HashSet<string>();
		static HashSet<KeyCode> held = new HashSet<KeyCode>(), released = new HashSet<KeyCode>();
		// A click waiting for the next OnGUI pass, in GUI coordinates.
		internal static Vector2? click;

		public static float GetAxis(string name) { return axes.ContainsKey(name) ? axes[name] : 0; }
		public static bool GetButton(string name) { return buttons.Contains(name); }
		public static bool GetKey(KeyCode k) { return held.Contains(k); }
		public static bool GetKeyUp(KeyCode k) { return released.Contains(k); }
		public static void ResetInputAxes() { axes.Clear(); buttons.Clear(); held.Clear(); released.Clear(); }

		// The host's side: a key is held for one frame and released the next.
		public static void pressKey(KeyCode k) { held.Add(k); }
		public static void setAxis(string name, float value) { axes[name] = value; }
		public static void setButton(string name, bool down) { if (down) buttons.Add(name); else buttons.Remove(name); }
		public static void clickAt(float x, float y) { click = new Vector2(x, y); }
		internal static void endFrame() {
			released = held;
			held = new HashSet<KeyCode>();
			click = null;
		}
	}

	public static class TouchScreenKeyboard
	{
		public static bool visible;
	}

	public static class QualitySettings
	{
		public static int level;
		public static void SetQualityLevel(int index) { level = index; }
	}

	// Kept in memory; Save writes PlayerPrefs.txt in the working folder, which the next run reads.
	public static class PlayerPrefs
	{
		const string file = "PlayerPrefs.txt";
		static Dictionary<string, string> prefs;

		static Dictionary<string, string> all() {
			if (prefs == null) {
				prefs = new Dictionary<string, string>();
				if (File.Exists(file))
					foreach (string line in File.ReadAllLines(file)) {
						int i = line.IndexOf('=');
						if (i > 0) prefs[line.Substring(0, i)] = line.Substring(i + 1);
					}
			}
			return prefs;
		}
		public static bool HasKey(string key) { return all().ContainsKey(key); }
		public static int GetInt(string key, int def = 0) { int v; return HasKey(key) && int.TryParse(prefs[key], out v) ? v : def; }
		public static string GetString(string key, string def = "") { return HasKey(key) ? prefs[key] : def; }
		public static void SetInt(string key, int value) { all()[key] = value.ToString(); }
		/// <summary>
		/// SetString swaps newlines for spaces here, so that each entry stays on one line of the
		/// file; Unity's PlayerPrefs keeps the string unchanged.
		/// </summary>
		public static void SetString(string key, string value) { all()[key] = value.Replace("\n", " "); }
		public static void DeleteAll() { prefs = new Dictionary<string, string>(); }
		public static void Save() {
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> p in all()) lines.Add(p.Key + "=" + p.Value);
			File.WriteAllLines(file, lines);
		}
	}

	// Layer names come from ProjectSettings/TagManager.asset, beside the program.
	public static class LayerMask
	{
		static List<string> layers;

		static List<string> all() {
			if (layers == null) {
				layers = new List<string>();
				bool inLayers = false;
				foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "TagManager.asset"))) {
					if (line.Trim() == "layers:") inLayers = true;
					else if (inLayers && line.TrimStart().StartsWith("-")) layers.Add(line.Trim().Substring(1).Trim());
					else if (inLayers) break;
				}
			}
			return layers;
		}
		public static string LayerToName(int layer) { return layer >= 0 && layer < all().Count ? all()[layer] : ""; }
		public static int NameToLayer(string name) { return all().IndexOf(name); }
	}
}
