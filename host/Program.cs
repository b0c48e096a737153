// The example that does the Unity player's part and no more: it starts the game at the splash
// scene on the engine stand-in and reads typed commands that do the device's part (frames, touches,
// keys, backgrounding) and show what a screen shows. Type "help" for the commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

public static class Host
{
	public const string Help = @"Commands:
  run N                  run N frames of 1/60 s (60 = one second)
  click PATH             tap a widget, e.g. click MainUI/Main/Buttons/RaceStart
  doubleclick PATH       double-tap a widget
  press PATH / release PATH   hold a widget down / let it go (the race's Left and Right)
  drag PATH DX [DY]      drag across a widget and let go
  select PATH VALUE      choose VALUE, one of a popup list's items
  key Escape|Menu|Home   press a device key (runs one frame)
  pause / resume         send the app to the background / bring it back
  show [PATH]            what the screen shows under PATH: labels, sprites, alpha, buttons
  where PATH             an object's position and rotation (the path may hold spaces)
  gui / guiclick TEXT    what OnGUI drew / tap an OnGUI button
  scene                  the scene that is open
  quit
A PATH names objects from a root down; Name#k is the k-th child of that name (show prints them so),
and a plain Name takes the first child of that name through which the rest of the path is active.";

	/// <summary>A new player on the splash scene, with a seeded Random.</summary>
	public static void Start(int seed)
	{
		Engine.Reset(seed);
		Scenes.Register();
		Engine.LoadScene("PreLoad");
	}

	public static void Run(int frames) { Engine.Frames(frames); }

	/// <summary>The active object at a path of names from a root object, or null; nothing is made.</summary>
	public static GameObject Find(string path)
	{
		string[] parts = path.Split('/');
		foreach (GameObject go in Engine.AllObjects())
		{
			if (go.transform.parent != null || go.name != parts[0] || !go.activeInHierarchy) continue;
			Transform t = Follow(go.transform, parts, 1);
			if (t != null) return t.gameObject;
		}
		return null;
	}

	/// <summary>The active object down parts[i..] from t: Name#k tries the k-th child of that name
	/// only, a plain Name each child of that name in turn.</summary>
	static Transform Follow(Transform t, string[] parts, int i)
	{
		if (i == parts.Length) return t;
		string[] named = parts[i].Split('#');
		int k = 0;
		for (int c = 0; c < t.childCount; c++)
		{
			Transform child = t.GetChild(c);
			if (child.name != named[0]) continue;
			k++;
			if (named.Length > 1 && named[1] != k.ToString()) continue;
			Transform found = child.gameObject.activeInHierarchy ? Follow(child, parts, i + 1) : null;
			if (found != null) return found;
		}
		return null;
	}

	/// <summary>The active object at the path; a missing one is reported as a missing what.</summary>
	static GameObject Active(string path, string what)
	{
		GameObject go = Find(path);
		if (go == null) throw new ArgumentException("no active " + what + " at " + path);
		return go;
	}

	static UIEventListener Widget(string path) { return UIEventListener.Get(Active(path, "widget")); }

	public static void Click(string path)
	{
		UIEventListener w = Widget(path);
		if (w.onClick != null) Engine.Guard(() => w.onClick(w.gameObject));
	}

	public static void DoubleClick(string path)
	{
		UIEventListener w = Widget(path);
		if (w.onDoubleClick != null) Engine.Guard(() => w.onDoubleClick(w.gameObject));
	}

	public static void Press(string path, bool down)
	{
		UIEventListener w = Widget(path);
		if (w.onPress != null) Engine.Guard(() => w.onPress(w.gameObject, down));
	}

	public static void Drag(string path, float dx, float dy)
	{
		UIEventListener w = Widget(path);
		if (w.onDrag != null) Engine.Guard(() => w.onDrag(w.gameObject, new Vector2(dx, dy)));
		if (w.onDragOut != null) Engine.Guard(() => w.onDragOut(w.gameObject));
	}

	public static void Select(string path, string value)
	{
		UIPopupList list = Active(path, "widget").GetComponent<UIPopupList>();
		if (!list.items.Contains(value)) throw new ArgumentException("no item " + value + " in the list at " + path);
		Engine.Guard(() => list.value = value);
	}

	public static void Key(KeyCode key)
	{
		Engine.PressKey(key);
		Engine.Frame();
	}

	public static void Background(bool paused) { Engine.ApplicationPause(paused); }

	/// <summary>Each active label's text, sprite's name and fill, widget's alpha under 1, and button
	/// under the path; the object at the path itself is named even when it shows none.</summary>
	public static string Show(string path)
	{
		StringBuilder sb = new StringBuilder();
		GameObject top = path == null ? null : Find(path);
		if (path != null && top == null) return "";
		foreach (GameObject go in Engine.AllObjects())
		{
			if (!go.activeInHierarchy || (top != null && !Under(go.transform, top.transform))) continue;
			string at = PathOf(go.transform);
			List<string> parts = new List<string>();
			foreach (UILabel label in go.GetComponentsInChildren<UILabel>())
				if (label.gameObject == go) parts.Add("\"" + label.text + "\"");
			foreach (UISprite sprite in go.GetComponentsInChildren<UISprite>())
				if (sprite.gameObject == go && (sprite.spriteName != "" || sprite.fillAmount < 1))
					parts.Add("[" + sprite.spriteName + (sprite.fillAmount < 1 ? " " + (sprite.fillAmount * 100).ToString("f0", CultureInfo.InvariantCulture) + "%" : "") + "]");
			foreach (UIWidget widget in go.GetComponentsInChildren<UIWidget>())
				if (widget.gameObject == go && widget.alpha < 1) parts.Add("alpha " + widget.alpha.ToString("0.##", CultureInfo.InvariantCulture));
			foreach (UIEventListener w in go.GetComponentsInChildren<UIEventListener>())
				if (w.gameObject == go && (w.onClick != null || w.onPress != null || w.onDrag != null)) parts.Add("(button)");
			if (parts.Count > 0 || go == top) sb.Append((at + " " + string.Join(" ", parts)).TrimEnd()).Append('\n');
		}
		return sb.ToString();
	}

	static bool Under(Transform t, Transform top) { return t == top || (t.parent != null && Under(t.parent, top)); }

	/// <summary>The path that Find takes back to t: the second and later children of a name as Name#k.</summary>
	static string PathOf(Transform t)
	{
		if (t.parent == null) return t.name;
		int k = 1;
		for (int c = 0; t.parent.GetChild(c) != t; c++)
			if (t.parent.GetChild(c).name == t.name) k++;
		return PathOf(t.parent) + "/" + t.name + (k > 1 ? "#" + k : "");
	}

	/// <summary>The object's position and rotation (Euler angles) in the world.</summary>
	public static string Where(string path)
	{
		GameObject go = Active(path, "object");
		return "position " + Xyz(go.transform.position) + " rotation " + Xyz(go.transform.eulerAngles);
	}

	static string Xyz(Vector3 v) { return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", v.x, v.y, v.z); }

	/// <summary>Carries out one typed command; false when the host should stop.</summary>
	public static bool Execute(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return true;
		string arg = words.Length > 1 ? words[1] : null;
		try
		{
			switch (words[0])
			{
				case "run": Run(int.Parse(arg)); break;
				case "click": Click(arg); break;
				case "doubleclick": DoubleClick(arg); break;
				case "press": Press(arg, true); break;
				case "release": Press(arg, false); break;
				case "drag":
					string[] d = words[2].Split(' ');
					Drag(arg, float.Parse(d[0], CultureInfo.InvariantCulture), d.Length > 1 ? float.Parse(d[1], CultureInfo.InvariantCulture) : 0);
					break;
				case "select": Select(arg, words[2]); break;
				case "key": Key((KeyCode)Enum.Parse(typeof(KeyCode), arg)); break;
				case "pause": Background(true); break;
				case "resume": Background(false); break;
				case "show": Console.Write(Show(arg)); break;
				case "where": Console.WriteLine(Where(line.Trim().Substring(6))); break;
				case "gui": Console.WriteLine(string.Join("\n", Engine.Gui)); break;
				case "guiclick": Engine.ClickGui(line.Trim().Substring(9)); Engine.Frame(); break;
				case "scene": Console.WriteLine(Engine.LoadedScene); break;
				case "quit": return false;
				default: Console.WriteLine(Help); break;
			}
		}
		catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
		{
			Console.WriteLine(e.Message);
		}
		return !Engine.QuitRequested;
	}

	public static void Main()
	{
		Start(1);
		Console.WriteLine("Game started at the splash scene. Type \"help\" for the commands.");
		string line;
		while ((line = Console.ReadLine()) != null && Execute(line)) { }
	}
}
