// The start: does the host's part that Unity does on a device. It loads the scenes, runs the
// frames and feeds the input read as commands, one a line, from standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
	static TextWriter output;

	public static int Main(string[] args) => Run(args, Console.In, Console.Out);

	/// <summary>One start of the player; tests call it with their own commands.</summary>
	public static int Run(string[] args, TextReader input, TextWriter output)
	{
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Program.output = output;
		lastTouches = new Vector2[0];
		int width = 1600, height = 900;
		string data = Path.GetFullPath("data");
		bool offline = false;
		for (int i = 0; i < args.Length; i++)
		{
			// A value such as 1280x720 gives width 1280 and height 720; a flag given twice keeps
			// its last value.
			if (args[i] == "--screen") { var s = args[++i].Split('x'); width = int.Parse(s[0]); height = int.Parse(s[1]); }
			else if (args[i] == "--data") data = Path.GetFullPath(args[++i]);
			else if (args[i] == "--offline") offline = true;
		}
		// Statics go back to their defaults before Host and the scenes are set up, so each Run in
		// one process starts from a fresh game.
		ResetGameStatics();
		Host.Reset(data, width, height, output);
		Scenes.Register();
		WWW.HostMap.Clear();
		using var web = offline ? null : new WebStandIn();
		if (web != null)
			foreach (var host in new[] { "links.example", "apps.example" }) WWW.HostMap[host] = web.Port;
		Application.LoadLevel("Splash");
		Host.Frame();
		string line;
		while (!Host.QuitRequested && (line = input.ReadLine()) != null)
		{
			// Text after # is ignored and repeated spaces collapse, so "click 0.5 0.5  # menu"
			// gives click, 0.5 and 0.5; a blank or comment-only line is skipped.
			var words = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			// A failing command, such as one with too few words or a number that won't parse,
			// prints one Error line, and the next command still runs.
			try { Command(words); }
			catch (Exception ex) { output.WriteLine("Error: " + words[0] + ": " + ex.Message); }
		}
		// Prefs are saved only here, after the loop ends, so an exception that escapes Run before
		// this line leaves them unsaved.
		PlayerPrefs.Save();
		return 0;
	}

	/// <summary>The game's static fields, as a new process has them.</summary>
	static void ResetGameStatics()
	{
		// Every static field in the game's assembly that is neither const nor readonly gets its
		// type's default: 0, false, null or a zeroed struct. Field initializers are not rerun, so
		// a field declared as static int lives = 3 becomes 0.
		foreach (var type in typeof(GlobalVariables).Assembly.GetTypes())
			foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
	}

	static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);
	/// <summary>
	/// Coordinates are fractions of the screen, so At("0.5", "0.25") on a 1600x900 screen gives
	/// (800, 225, 0).
	/// </summary>
	static Vector3 At(string x, string y) => new Vector3(F(x) * Screen.width, F(y) * Screen.height, 0);

	static void Frames(int n)
	{
		// Touches are cleared before each of these frames, so a touch set by the touch command
		// lasts only for the one frame that command runs.
		for (int i = 0; i < n && !Host.QuitRequested; i++)
		{
			Input.SetTouches(new Touch[0]);
			Host.Frame();
		}
	}

	static void Command(string[] w)
	{
		switch (w[0])
		{
			case "screen": Screen.SetSize(int.Parse(w[1]), int.Parse(w[2])); break;
			case "load": Application.LoadLevel(w[1]); break;
			// Seconds count as 30 frames each: wait 0.5 runs 15 frames, and wait 0.01 rounds to
			// none.
			case "wait": Frames((int)Math.Round(F(w[1]) * 30)); break;
			case "frames": Frames(int.Parse(w[1])); break;
			// A fourth word of right presses button 1; any other word, or none, presses button 0.
			case "click": Click(At(w[1], w[2]), w.Length > 3 && w[3] == "right" ? 1 : 0); break;
			case "tap": Click(Centre(Named(w[1])), 0); break;
			case "drag":
				// The button is held for 12 frames: a press at the start, ten moves a tenth of the
				// way each, and a release at the end.
				int button = w.Length > 5 && w[5] == "right" ? 1 : 0;
				Vector3 from = At(w[1], w[2]), to = At(w[3], w[4]);
				Input.SetMouse(from, button, true);
				Frames(1);
				for (int i = 1; i <= 10; i++) { Input.SetMouse(Vector3.Lerp(from, to, i / 10f), button, true); Frames(1); }
				Input.SetMouse(to, button, false);
				Frames(1);
				break;
			case "touch": Touches(w); break;
			case "key":
				var key = (KeyCode)Enum.Parse(typeof(KeyCode), w[1], true);
				// The key is set again before each frame, so key space 3 holds it for three
				// frames; with no count it is held for one.
				for (int i = 0, frames = w.Length > 2 ? int.Parse(w[2]) : 1; i < frames; i++) { Input.SetKey(key); Frames(1); }
				break;
			case "locale": CultureInfo.CurrentCulture = CultureInfo.GetCultureInfo(w[1]); break;
			case "send":
				// With four or more words, the fourth is the argument, as an int when it parses:
				// send Player Hit 5 passes 5 and send Player Hit five passes "five". Fewer words
				// pass no argument.
				var arg = w.Length < 4 ? null : int.TryParse(w[3], out var n) ? n : (object)w[3];
				var target = Named(w[1]);
				// A plain method name goes to the whole object through SendMessage; Script.Method
				// calls only that component's method through Host.Send, which also starts a
				// coroutine when the method returns one.
				if (!w[2].Contains('.')) target.SendMessage(w[2], arg);
				else Host.Send((MonoBehaviour)target.GetComponent(w[2].Split('.')[0]), w[2].Split('.')[1], arg);
				break;
			case "dump": Dump(w.Length > 1 ? string.Join(" ", w.Skip(1)) : null); break;
			// Inactive objects can be inspected too. Sorting on !activeInHierarchy puts active
			// ones first, since false sorts before true, and when no scene object matches, Named
			// throws its not-found error.
			case "inspect": Inspect(Host.SceneObjects().OrderBy(g => !g.activeInHierarchy).FirstOrDefault(g => Is(g, string.Join(" ", w.Skip(1)))) ?? Named(string.Join(" ", w.Skip(1)))); break;
			case "prefs":
				// With a second word, only keys that start with it are listed, so prefs ab lists
				// just the keys beginning with ab.
				foreach (var p in PlayerPrefs.All.Where(p => w.Length < 2 || p.Key.StartsWith(w[1])))
					output.WriteLine(p.Key + " = " + Convert.ToString(p.Value, CultureInfo.InvariantCulture));
				break;
			case "quit": Host.QuitRequested = true; break;
			default: output.WriteLine("Error: unknown command " + w[0]); break;
		}
	}

	/// <summary>
	/// A click takes two frames: the button is pressed in the first and released in the second.
	/// </summary>
	static void Click(Vector3 at, int button)
	{
		Input.SetMouse(at, button, true);
		Frames(1);
		Input.SetMouse(at, button, false);
		Frames(1);
	}

	/// <summary>
	/// Holds screen positions from the previous touch command, by finger index, for working out
	/// deltaPosition.
	/// </summary>
	static Vector2[] lastTouches = new Vector2[0];

	static void Touches(string[] w)
	{
		var phase = (TouchPhase)Enum.Parse(typeof(TouchPhase), w[1], true);
		// A point's place in the command is its fingerId. After touch began 0.4,0.5 on a screen
		// 1600 wide, touch moved 0.5,0.5 gives finger 0 a deltaPosition of (160, 0); a Began touch
		// or a new finger index gets zero.
		var touches = w.Skip(2).Select((p, i) =>
		{
			var xy = p.Split(',');
			Vector2 pos = At(xy[0], xy[1]);
			return new Touch { fingerId = i, position = pos, phase = phase, deltaTime = Time.deltaTime, deltaPosition = i < lastTouches.Length && phase != TouchPhase.Began ? pos - lastTouches[i] : new Vector2(0, 0) };
		}).ToArray();
		lastTouches = touches.Select(t => t.position).ToArray();
		Input.SetTouches(touches);
		// The frame runs here directly rather than through Frames, because Frames would clear
		// these touches before running it.
		Host.Frame();
	}

	/// <summary>The active object of that name; "Parent/Child" names a child of a named parent.</summary>
	static GameObject Named(string path) => Host.LiveObjects().FirstOrDefault(g => Is(g, path)) ?? throw new ArgumentException("no active object " + path);

	/// <summary>
	/// Names are matched from the object upward through its parents. Menu/Play matches any object
	/// named Play whose parent is named Menu, at any depth, since the path need not reach the root.
	/// </summary>
	static bool Is(GameObject g, string path)
	{
		var names = path.Split('/');
		var t = g.transform;
		for (int i = names.Length - 1; i >= 0; i--, t = t.parent)
			if (t == null || t.name != names[i]) return false;
		return true;
	}

	/// <summary>
	/// For a GUITexture this is the centre of its screen rect; otherwise it is the centre of the
	/// renderer's bounds, projected through the main camera.
	/// </summary>
	static Vector3 Centre(GameObject g)
	{
		var gui = g.GetComponent<GUITexture>();
		if (gui != null) { var r = gui.GetScreenRect(); return new Vector3(r.x + r.width / 2, r.y + r.height / 2, 0); }
		return Camera.main.WorldToScreenPoint(g.GetComponent<Renderer>().bounds.center);
	}

	static void Dump(string which)
	{
		foreach (var g in Host.LiveObjects())
		{
			// A which of tag:X keeps only objects tagged X, any other text is a name path as in
			// Is, and null prints every active object.
			if (which != null && (which.StartsWith("tag:") ? g.tag != which.Substring(4) : !Is(g, which))) continue;
			var line = g.name + " [" + g.tag + "] pos " + g.transform.position + " scale " + g.transform.localScale;
			var gui = g.GetComponent<GUITexture>();
			var r = g.GetComponent<Renderer>();
			if (gui != null && gui.enabled) line += " screen " + gui.GetScreenRect();
			else if (r != null && r.enabled && Camera.main != null)
			{
				Bounds b = r.bounds;
				// Each index picks one corner of the bounds by its bits (bit 0 for x, bit 1 for y,
				// bit 2 for z), so 5 gives (max x, min y, max z). The rect printed is the box
				// around the eight projected corners.
				var corners = Enumerable.Range(0, 8).Select(i => Camera.main.WorldToScreenPoint(new Vector3((i & 1) == 0 ? b.min.x : b.max.x, (i & 2) == 0 ? b.min.y : b.max.y, (i & 4) == 0 ? b.min.z : b.max.z))).ToList();
				float x0 = corners.Min(c => c.x), y0 = corners.Min(c => c.y);
				line += " screen " + new Rect(x0, y0, corners.Max(c => c.x) - x0, corners.Max(c => c.y) - y0);
			}
			output.WriteLine(line);
		}
	}

	static void Inspect(GameObject g)
	{
		output.WriteLine(g.name + " [" + g.tag + "] active " + g.activeSelf);
		// Walks each component's class chain up to UnityEngine.Object and prints the instance
		// fields each class declares, leaving out those of Component itself.
		foreach (var c in g.GetComponents(typeof(Component)))
			for (var t = c.GetType(); t != null && t != typeof(UnityEngine.Object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.Name.Contains("<") || t == typeof(Component)) continue;
					var v = f.GetValue(c);
					// A dictionary prints as key=value pairs and a list as comma-separated items.
					var text = v is System.Collections.IDictionary d ? string.Join(", ", d.Keys.Cast<object>().Select(k => k + "=" + d[k]))
						: v is System.Collections.IList l ? string.Join(", ", l.Cast<object>()) : Convert.ToString(v, CultureInfo.InvariantCulture);
					output.WriteLine("  " + c.GetType().Name + "." + f.Name + " = " + text);
				}
	}
}
