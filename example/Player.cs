// The player's hands and eyes over the host: typed commands, and what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using pumpkin.display;
using pumpkin.events;
using pumpkin.text;

public static class Player
{
	public const float FRAME = 1f / 30f;
	static float _busy;
	static Action _release;
	static int _releaseFrames;
	static Action _tick;

	public static readonly string Help =
		"commands:\n" +
		"  show                       the GUI state, the visible display list, the OnGUI controls, an open alert and the scene's objects\n" +
		"  click <path> [dx dy]       click a display object by its path from the stage (e.g. MainScreen/playButton);\n" +
		"                             name#2 is the second child of that name; dx dy press that far from its origin\n" +
		"  swipe <path> <dx> <dy>     press a display object, move the finger by dx dy pixels and let go\n" +
		"  answer <button>            answer the open alert with one of its buttons\n" +
		"  tap <x> <y>                tap the screen at a point (pixels, origin bottom-left)\n" +
		"  hold <x> <y> <seconds>     hold a touch at a point\n" +
		"  drag <x1> <y1> <x2> <y2> <s>  drag a finger from one point to another over the seconds\n" +
		"  type <text>                type into the focused text field (\\n is Enter, \\b erases a character)\n" +
		"  invoke <expression>        call the game's JavaBridge as the platform side does: Obj.Method(args), Obj.Prop, Obj.Prop=value\n" +
		"  key <KeyCode>              press a key (e.g. Escape, Space, UpArrow)\n" +
		"  holdkey <KeyCode> <secs>   hold a key\n" +
		"  tilt <x> <y> <z>           set the accelerometer\n" +
		"  wait <seconds>             let time pass\n" +
		"  quit                       leave";

	public static string DefaultPrefsFile()
	{
		return Path.Combine(Path.GetTempPath(), "foxhunt-player.prefs");
	}

	public static string FindResources()
	{
		foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
			for (string dir = start; dir != null; dir = Path.GetDirectoryName(dir))
			{
				string res = Path.Combine(dir, "002_Assets", "src", "Assets", "Resources");
				if (Directory.Exists(res)) return res;
			}
		return "Resources";
	}

	// Starts the host afresh on a scene; false when it is a level that the saved progress keeps locked
	// (the menu stays).
	public static bool Boot(string scene, string prefsFile)
	{
		Host.Reset();
		Host.ResourcesFolder = FindResources();
		Host.PlayerPrefsFile = prefsFile;
		Scenes.Register();
		_busy = 0; _release = null; _tick = null;
		string[] level = scene.Split('_');
		uint location, number;
		if (level.Length == 3 && level[0] == "Level" && uint.TryParse(level[1], out location) && uint.TryParse(level[2], out number))
		{
			// A level starts as the game starts one: the menu's AppManager loads it (LevelScreen's level button),
			// if the location and the level are open to the player, as LocationScreen and LevelScreen let them be clicked.
			Application.LoadLevel("Menu_Screen");
			Host.Step(0f);
			AppManager app = Managers.GetApp();
			if (app.IsLockLocation(location) || app.IsLockLevel(location, number) || !app.IsCanLoadLevel(location, number)) return false;
			app.LoadLevel(location, number);
		}
		else Application.LoadLevel(scene);
		Host.Step(0f);
		return true;
	}

	// Steps frames for the given seconds in real time, as the start does (the GUI times itself with the clock).
	public static void Run(float seconds)
	{
		var clock = System.Diagnostics.Stopwatch.StartNew();
		for (int frame = 1; frame * FRAME <= seconds + 1e-4f; frame++)
		{
			Host.Step(FRAME);
			Busy(FRAME);
			int ahead = (int)(frame * FRAME * 1000 - clock.ElapsedMilliseconds);
			if (ahead > 0) System.Threading.Thread.Sleep(ahead);
		}
	}

	// One frame that the hands' commands step, taking a frame's real time as every frame does on a device
	// (the GUI times itself with the clock: two frames in the same millisecond would give it no time at all).
	static void Frame()
	{
		System.Threading.Thread.Sleep((int)(FRAME * 1000));
		Host.Step(FRAME);
	}

	public static bool Holding { get { return _release != null; } }

	// Counts down a wait or a hold; true while the typed commands must wait.
	public static bool Busy(float dt)
	{
		if (_release != null && _tick != null) _tick();
		if (_release != null && --_releaseFrames <= 0 && (_busy -= dt) <= 0)
		{
			var r = _release; _release = null; _tick = null; r();
		}
		else if (_release == null && _busy > 0) _busy -= dt;
		return _busy > 0 || _release != null;
	}

	static void Hold(float seconds, int minFrames, Action release)
	{
		_busy = seconds; _releaseFrames = minFrames; _release = release;
	}

	// Runs one typed command; false on quit.
	public static bool Do(string line, TextWriter output)
	{
		string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return true;
		try
		{
			switch (w[0].ToLowerInvariant())
			{
			case "quit": case "exit": return false;
			case "help": output.WriteLine(Help); break;
			case "show": output.WriteLine(Show()); break;
			case "click": output.WriteLine((w.Length == 4 ? Click(w[1], F(w[2]), F(w[3])) : Click(string.Join(" ", w.Skip(1)))) ? "clicked" : "no such display object"); break;
			case "swipe": output.WriteLine(Swipe(w[1], F(w[2]), F(w[3])) ? "swiped" : "no such display object"); break;
			case "answer": output.WriteLine(Answer(string.Join(" ", w.Skip(1))) ? "answered" : "no open alert with that button"); break;
			case "tap": Touch(F(w[1]), F(w[2]), 0f); break;
			case "hold": Touch(F(w[1]), F(w[2]), F(w[3])); break;
			case "drag": Drag(new Vector2(F(w[1]), F(w[2])), new Vector2(F(w[3]), F(w[4])), F(w[5])); break;
			case "type": GUI.typedText = line.Trim().Substring(4).TrimStart().Replace("\\n", "\n").Replace("\\b", "\b"); break;
			case "invoke": output.WriteLine(Invoke(string.Join(" ", w.Skip(1)))); break;
			case "key": Key((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true), 0f); break;
			case "holdkey": Key((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true), F(w[2])); break;
			case "tilt": Input.SetAcceleration(new Vector3(F(w[1]), F(w[2]), F(w[3]))); break;
			case "wait": _busy = F(w[1]); break;
			default: output.WriteLine("unknown command '" + w[0] + "'; type 'help'"); break;
			}
		}
		catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
		{
			output.WriteLine("bad command '" + line.Trim() + "': " + e.Message + "; type 'help'");
		}
		return true;
	}

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	public static void Touch(float x, float y, float seconds)
	{
		var p = new Vector2(x, y);
		Input.SetTouches(new Touch(0, p, Vector2.zero, TouchPhase.Began));
		Input.SetMouse(new Vector3(x, y, 0), true);
		Frame();
		Input.SetTouches(new Touch(0, p, Vector2.zero, TouchPhase.Stationary));
		Hold(seconds, 1, () => {
			Input.SetTouches(new Touch(0, p, Vector2.zero, TouchPhase.Ended));
			Input.SetMouse(new Vector3(x, y, 0), false);
			Frame();
			Input.SetTouches();
		});
	}

	// A finger put down at one point and moved in a straight line to another, one step a frame, then lifted.
	public static void Drag(Vector2 from, Vector2 to, float seconds)
	{
		Input.SetTouches(new Touch(0, from, Vector2.zero, TouchPhase.Began));
		Input.SetMouse(from, true);
		Frame();
		int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / FRAME)), frame = 0;
		Vector2 at = from;
		Hold(0f, frames, () => {
			Input.SetTouches(new Touch(0, to, Vector2.zero, TouchPhase.Ended));
			Input.SetMouse(to, false);
			Frame();
			Input.SetTouches();
		});
		_tick = () => {
			Vector2 next = Vector2.Lerp(from, to, (float)++frame / frames);
			Input.SetTouches(new Touch(0, next, next - at, TouchPhase.Moved));
			Input.SetMouse(next, true);
			at = next;
		};
		_tick();
	}

	// What the platform side gets back from the game's JavaBridge.
	public static string Invoke(string expression)
	{
		object result = global::Console.javaBridge.Invoke<object>(expression);
		return result == null ? "(nothing)" : Convert.ToString(result, CultureInfo.InvariantCulture);
	}

	public static void Key(KeyCode key, float seconds)
	{
		Input.SetKey(key, true);
		Frame();
		Hold(seconds, 1, () => Input.SetKey(key, false));
	}

	// ---- the eyes ----

	public static DisplayObjectContainer Stage
	{
		get { return MovieClipOverlayCameraBehaviour.instance == null ? null : MovieClipOverlayCameraBehaviour.instance.stage; }
	}

	// A path of names from the stage; "name#n" is the n-th child of that name (as show lists them).
	public static DisplayObject Find(string path)
	{
		DisplayObject cur = Stage;
		foreach (string part in path.Split('/'))
		{
			var c = cur as DisplayObjectContainer;
			if (c == null) return null;
			int hash = part.LastIndexOf('#'), nth;
			if (hash < 0 || !int.TryParse(part.Substring(hash + 1), out nth)) { hash = part.Length; nth = 1; }
			string name = part.Substring(0, hash);
			cur = null;
			for (int i = 0; i < c.numChildren && cur == null; i++)
				if (c.getChildAt(i).name == name && --nth == 0) cur = c.getChildAt(i);
			if (cur == null) return null;
		}
		return cur;
	}

	// Where a display object's origin is on the screen (pixels, origin bottom-left), moved by (dx, dy) stage pixels.
	static Vector2 ScreenPoint(DisplayObject d, float dx, float dy)
	{
		Vector2 at = Vector2.zero;
		for (; d != null; d = d.parent) at = new Vector2(d.x + at.x * d.scaleX, d.y + at.y * d.scaleY);
		Vector2 scale = MovieClipOverlayCameraBehaviour.instance.stageScale;
		return new Vector2((at.x + dx) * scale.x, Screen.height - (at.y + dy) * scale.y);
	}

	public static bool Click(string path)
	{
		DisplayObject d = Find(path);
		if (d == null || !d.visible) return false;
		d.dispatchEvent(new MouseEvent(MouseEvent.MOUSE_DOWN));
		d.dispatchEvent(new MouseEvent(MouseEvent.MOUSE_UP));
		d.dispatchEvent(new MouseEvent(MouseEvent.CLICK));
		Frame();
		return true;
	}

	// Clicks with the pointer (dx, dy) stage pixels from the object's origin (e.g. along a slider).
	public static bool Click(string path, float dx, float dy)
	{
		DisplayObject d = Find(path);
		if (d == null || !d.visible) return false;
		Input.SetMouse(ScreenPoint(d, dx, dy), false);
		return Click(path);
	}

	// One finger presses the object, moves by (dx, dy) screen pixels over a few frames and lets go.
	public static bool Swipe(string path, float dx, float dy)
	{
		DisplayObject d = Find(path);
		if (d == null || !d.visible) return false;
		const int STEPS = 5;
		Vector2 p = ScreenPoint(d, 0f, 0f), step = new Vector2(dx, dy) / STEPS;
		Finger(d, MouseEvent.MOUSE_DOWN, new Touch(0, p, Vector2.zero, TouchPhase.Began));
		for (int i = 0; i < STEPS; i++)
		{
			p += step;
			Finger(d, MouseEvent.MOUSE_MOVE, new Touch(0, p, step, TouchPhase.Moved));
		}
		Finger(d, MouseEvent.MOUSE_UP, new Touch(0, p, Vector2.zero, TouchPhase.Ended));
		Input.SetTouches();
		Frame();
		return true;
	}

	static void Finger(DisplayObject d, string type, Touch touch)
	{
		Input.SetTouches(touch);
		Input.SetMouse(new Vector3(touch.position.x, touch.position.y, 0f), touch.phase != TouchPhase.Ended);
		Frame();
		d.dispatchEvent(new MouseEvent(type) { touch = touch, touchId = 0 });
	}

	public static string Show()
	{
		var sb = new StringBuilder();
		sb.AppendLine("scene: " + Application.loadedLevelName + (Application.isLoadingLevel ? " (loading)" : ""));
		sb.AppendLine("gui state: " + GameView.GuiState());
		if (Time.timeScale == 0f) sb.AppendLine("time: stopped (timeScale 0)");
		GameView.Describe(sb);
		sb.AppendLine("display list:");
		if (Stage != null) List(Stage, "  ", sb);
		if (GUI.drawnControls.Count > 0)
		{
			sb.AppendLine("on-screen controls:");
			foreach (var c in GUI.drawnControls)
				if (c.rect.xMax > 0 && c.rect.x < Screen.width && c.rect.yMax > 0 && c.rect.y < Screen.height && !(c.kind == "Texture" && string.IsNullOrEmpty(c.text)))
					sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "  {0} '{1}' at ({2:0},{3:0} {4:0}x{5:0}), tap {6:0} {7:0}", c.kind, c.text,
						c.rect.x, c.rect.y, c.rect.width, c.rect.height, c.rect.center.x, Screen.height - c.rect.center.y));
		}
		sb.AppendLine("objects:");
		foreach (GameObject go in Host.SceneObjects)
			if (go.transform.parent == null) Objects(go.transform, "  ", sb);
		return sb.ToString().TrimEnd();
	}

	static void List(DisplayObjectContainer c, string indent, StringBuilder sb)
	{
		var seen = new Dictionary<string, int>();
		for (int i = 0; i < c.numChildren; i++)
		{
			DisplayObject d = c.getChildAt(i);
			int nth;
			seen[d.name ?? ""] = nth = (seen.TryGetValue(d.name ?? "", out nth) ? nth : 0) + 1;
			if (!d.visible) continue;
			sb.Append(indent).Append(d.name);
			if (nth > 1) sb.Append('#').Append(nth);
			var mc = d as MovieClip;
			if (mc != null && !string.IsNullOrEmpty(mc.currentLabel)) sb.Append(" [").Append(mc.currentLabel).Append("]");
			var tf = d as TextField;
			if (tf != null && !string.IsNullOrEmpty(tf.text)) sb.Append(" \"").Append(tf.text).Append("\"");
			sb.AppendLine();
			var cc = d as DisplayObjectContainer;
			if (cc != null) List(cc, indent + "  ", sb);
		}
	}

	static void Objects(Transform t, string indent, StringBuilder sb)
	{
		if (!t.gameObject.activeSelf) return;
		Vector3 p = t.position;
		sb.Append(indent).Append(t.name).Append(string.Format(CultureInfo.InvariantCulture, " ({0:0.##}, {1:0.##}, {2:0.##})", p.x, p.y, p.z)).AppendLine();
		foreach (Transform child in t) Objects(child, indent + "  ", sb);
	}

	public static bool Answer(string button)
	{
		return GameView.Answer(button);
	}
}
