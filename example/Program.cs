// The host: does Unity's part. Loads the scene named by the first argument (menu, mainmenu or main),
// runs frames, and plays the player's input from standard input, one command a line; each command is
// followed by one second of game time. Usage: printf 'look\n' | dotnet run --project example -- menu
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs the game without a window: Main checks the scene name, starts the local site, points Scenes
/// at it and loads the level, then runs one second of frames. After that it reads standard input a
/// line at a time. Each line is split into words, looked up in the command table, checked against
/// the word count its usage string requires, and run; frames then run for one second, or for the
/// time a wait gives. Err carries messages printed without a stack trace, and other exceptions are
/// printed with their type, unwrapped from reflection. Helpers find active objects by name, turn
/// command words into typed parameters, call methods by name as a UI event would, and print the
/// scene tree.
/// </summary>
class Err : Exception { public Err(string m) : base(m) { } }

static class Program
{
	/// <summary>
	/// The raw input line, set by Main before each command runs, so that type can take text with
	/// its spacing kept.
	/// </summary>
	static string line;
	/// <summary>
	/// Each entry's usage string gives the least word count, command name included: every word not
	/// starting with "[" counts, so "press NAME [N]" needs 2 words. Each action gets the split
	/// words, and a[0] is the command name.
	/// </summary>
	static Dictionary<string, (string use, Action<string[]> run)> commands = new Dictionary<string, (string, Action<string[]>)> {
		["send"] = ("send OBJECT METHOD [ARGS...]", a => send(find(a[1]), a[2], a.Skip(3).ToArray())),
		["press"] = ("press NAME [N]", a => press(find(a[1], a.Length > 2 ? parse<int>(a[2]) : 1))),
		["type"] = ("type NAME [TEXT]", a => {
			// The text is everything after the second word, less one separating whitespace
			// character: "type txtPlayerName  Bob" (two spaces) gives " Bob", and "type gui" gives
			// the empty string.
			string text = Regex.Match(line, @"^\s*\S+\s+\S+\s?(.*)$").Groups[1].Value;
			// The name gui sets the immediate-mode GUI's typed text instead of an object's
			// InputField.
			if (a[1] == "gui") GUI.typed = text; else component<InputField>(find(a[1])).text = text;
		}),
		["click"] = ("click X Y", a => Input.clickAt(parse<float>(a[1]), parse<float>(a[2]))),
		["key"] = ("key KEY", a => Input.pressKey(parse<KeyCode>(a[1]))),
		["axis"] = ("axis NAME VALUE", a => Input.setAxis(a[1], parse<float>(a[2]))),
		["button"] = ("button NAME on|off", a => Input.setButton(a[1], a[2] == "on" ? true : a[2] == "off" ? false : throw new Err("on or off, not " + a[2]))),
		["pause"] = ("pause true|false", a => Engine.broadcast("OnApplicationPause", parse<bool>(a[1]))),
		["focus"] = ("focus true|false", a => Engine.broadcast("OnApplicationFocus", parse<bool>(a[1]))),
		["trigger"] = ("trigger A B", a => find(a[1]).SendMessage("OnTriggerEnter", component<Collider>(find(a[2])))),
		["velocity"] = ("velocity OBJECT X,Y,Z", a => component<Rigidbody>(find(a[1])).velocity = parse<Vector3>(a[2])),
		["room"] = ("room NAME PLAYERS", a => PhotonNetwork.rooms.Add(new RoomInfo { name = a[1], playerCount = parse<int>(a[2]) })),
		["wait"] = ("wait S", a => { }),
		["look"] = ("look", a => look()),
	};

	/// <summary>
	/// Returns 2 for an unknown scene name, before anything is started, and 0 after input ends or
	/// the application quits.
	/// </summary>
	static int Main(string[] args) {
		string scene = args.Length > 0 ? args[0] : "menu";
		if (!new[] { "menu", "mainmenu", "main" }.Contains(scene)) { Console.WriteLine("usage: Example [menu|mainmenu|main] < commands"); return 2; }
		// The site is started before the scene is built, because Scenes bakes its URL into the
		// menu's fields, and it is stopped after the loop.
		StudioSite site = StudioSite.start();
		Scenes.siteUrl = site.url;
		// Set before LoadLevel so that the level's objects come from Scenes.build.
		Application.sceneBuilder = Scenes.build;
		Application.LoadLevel(scene);
		// One second of frames runs before the first command is read.
		bool on = run(1);
		// Stops at end of input or once run reports that the application quit.
		while (on && (line = Console.ReadLine()) != null) {
			// A null separator array splits on any whitespace, and RemoveEmptyEntries drops the
			// empty pieces, so a blank line gives no words and is skipped without running frames.
			string[] a = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (a.Length == 0) continue;
			Console.WriteLine("> " + line);
			float seconds = 1;
			try {
				if (!commands.ContainsKey(a[0])) throw new Err("unknown command " + a[0] + "; commands: " + string.Join(", ", commands.Keys));
				var c = commands[a[0]];
				// Example: the usage "velocity OBJECT X,Y,Z" needs 3 words, so "velocity car1"
				// prints the usage and runs nothing.
				if (a.Length < c.use.Split(' ').Count(w => !w.StartsWith("["))) throw new Err("usage: " + c.use);
				// If the number fails to parse, Err is thrown before seconds changes, so one
				// second still runs.
				if (a[0] == "wait") seconds = parse<float>(a[1]);
				c.run(a);
			} catch (Err e) { Console.WriteLine(e.Message); }
			catch (Exception e) { Console.WriteLine("Exception in " + a[0] + ": " + (e is TargetInvocationException ? e.InnerException : e)); }
			// Frames run after every command, even one that failed.
			on = run(seconds);
		}
		site.stop();
		return 0;
	}

	// Runs frames for that much game time; false once the application quits.
	static bool run(float seconds) {
		// The frame count is seconds divided by deltaTime, rounded: at a deltaTime of 0.02, a wait
		// of 1.5 runs 75 frames. Zero or negative seconds runs none.
		for (int i = (int)Math.Round(seconds / Time.deltaTime); i > 0; i--) {
			Engine.frame();
			if (Application.quitting) return false;
		}
		return true;
	}

	// The n-th active object of that name (1-based).
	static GameObject find(string name, int n = 1) {
		// ElementAtOrDefault gives null past the last match, so the ?? throws Err, adding the
		// index when n is over 1.
		return Engine.activeObjects().Where(go => go.name == name).ElementAtOrDefault(n - 1) ?? throw new Err("no active object " + name + (n > 1 ? " #" + n : ""));
	}
	static T component<T>(GameObject go) where T : Component {
		return go.GetComponent<T>() ?? throw new Err(go.name + " has no " + typeof(T).Name);
	}
	/// <summary>
	/// Casts whatever convert returns for the requested type.
	/// </summary>
	static T parse<T>(string s) { return (T)convert(s, typeof(T)); }

	// A command's word as a parameter of that type.
	static object convert(string s, Type t) {
		try {
			if (t == typeof(string)) return s;
			if (t.IsEnum) return Enum.Parse(t, s, true);
			if (t.IsPrimitive) return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
			if (t == typeof(Vector3)) {
				float[] v = s.Split(',').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
				// "1,2" has two parts, so it throws FormatException, which the catch turns into
				// Err.
				return v.Length == 3 ? new Vector3(v[0], v[1], v[2]) : throw new FormatException();
			}
		} catch (Exception e) when (e is FormatException || e is OverflowException || e is ArgumentException) {
			throw new Err("not a " + t.Name + ": " + s);
		}
		// find throws its own Err when no active object has this name.
		GameObject go = find(s);
		if (t == typeof(GameObject)) return go;
		if (t == typeof(Transform)) return go.transform;
		// Any Component type is taken from the named object; a missing one is an Err.
		if (typeof(Component).IsAssignableFrom(t)) return go.GetComponent(t) ?? throw new Err(s + " has no " + t.Name);
		throw new Err("cannot pass a " + t.Name);
	}

	// What a UI button's OnClick does: the method on every behaviour of the object that has it.
	static void send(GameObject go, string name, string[] args) {
		bool found = false;
		foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>()) {
			MethodInfo m = null;
			for (Type t = b.GetType(); t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(mi => mi.Name == name && mi.GetParameters().Length >= args.Length && mi.GetParameters().Skip(args.Length).All(p => p.HasDefaultValue));
			if (m == null) continue;
			found = true;
			// Each argument is converted to its parameter's type, so it can name an object for a
			// GameObject or Component parameter. Parameters past the given arguments get their
			// default values.
			object[] vals = m.GetParameters().Select((p, i) => i < args.Length ? convert(args[i], p.ParameterType) : p.DefaultValue).ToArray();
			// A method that returns an IEnumerator is started as a coroutine on the same
			// behaviour.
			if (m.Invoke(b, vals) is IEnumerator r) b.StartCoroutine(r);
		}
		if (!found) throw new Err(go.name + " has no " + name + " taking " + args.Length + " arguments");
	}

	/// <summary>
	/// A button that is not interactable only prints a message and is not invoked. This is not an
	/// Err.
	/// </summary>
	static void press(GameObject go) {
		Button b = component<Button>(go);
		if (!b.interactable) Console.WriteLine(go.name + " is not interactable");
		else b.onClick.Invoke();
	}

	/// <summary>
	/// Prints each root object and its active descendants, then one line per immediate-mode GUI
	/// control.
	/// </summary>
	static void look() {
		foreach (GameObject go in Engine.activeObjects()) if (go.transform.parent == null) look(go.transform, "");
		foreach (string c in GUI.controls) Console.WriteLine("gui " + c);
	}
	static void look(Transform t, string indent) {
		GameObject go = t.gameObject;
		string s = indent + go.name;
		// Position is shown only when non-zero, and facing only when it differs from
		// Vector3.forward, which keeps lines short.
		if (t.position != Vector3.zero) s += " at " + t.position;
		if (t.forward != Vector3.forward) s += " facing " + t.forward;
		if (go.GetComponents<Renderer>().Any(x => !x.enabled)) s += " (hidden)";
		foreach (Text x in go.GetComponents<Text>()) s += " \"" + x.text.Replace("\n", " ") + "\"";
		foreach (InputField x in go.GetComponents<InputField>()) s += " [" + x.text + "]";
		foreach (Button x in go.GetComponents<Button>()) s += x.interactable ? " (button)" : " (button, off)";
		Console.WriteLine(s);
		// An inactive child is skipped together with its whole subtree.
		foreach (Transform c in t) if (c.gameObject.activeInHierarchy) look(c, indent + "  ");
	}
}
