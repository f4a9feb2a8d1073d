// The Player's typed commands, one a line (see README): each feeds the device's input to the
// engine stand-in and runs the frames that it takes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Commands
{
	public const int Cell = 16;
	static int cellsGiven, bottomCellsGiven;
	static Vector3 finger;
	static readonly HashSet<Collider> made = new HashSet<Collider>();

	/// <summary>Runs one command; false ends the run.</summary>
	public static bool Run(string line)
	{
		string[] w = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return true;
		switch (w[0])
		{
			case "frames": Frames(int.Parse(w[1])); break;
			case "tap": Tap(w[1]); break;
			case "drag": Drag(w[1], Number(w[2]), Number(w[3]), w.Skip(4).Where(x => !char.IsDigit(x[0])).FirstOrDefault(), w.Skip(4).Where(x => char.IsDigit(x[0])).Select(int.Parse).DefaultIfEmpty(10).First()); break;
			case "key": Key((KeyCode)Enum.Parse(typeof(KeyCode), w[1])); break;
			case "shake": Shake(); break;
			case "show": foreach (var (script, value) in Levels.Fields(w[1])) Console.WriteLine(script.GetType().Name + " on " + script.name + ": " + w[1] + " = " + Levels.Describe(value)); break;
			case "pause": Engine.ApplicationPause(true); break;
			case "resume": Engine.ApplicationPause(false); break;
			case "screen": Screen(); break;
			case "level": Console.WriteLine("level " + Application.loadedLevelName); break;
			case "quit": return false;
			default: Console.WriteLine("unknown command: " + line); break;
		}
		return true;
	}

	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static void Frame(bool held, Vector3 at, KeyCode down = KeyCode.None, KeyCode up = KeyCode.None)
	{
		finger = at;
		Input.SetFrame(held, at, down, up);
		Engine.RunFrame();
	}

	public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(false, finger); }

	public static void Tap(string name)
	{
		Vector3 at = Point(name, 0f, 0f);
		Frame(true, at);
		Frame(false, at);
	}

	/// <summary>Presses on NAME (or on the GUI texture ON, where a collider NAME that the level does not hold is made under the finger), moves DX, DY over STEPS frames (ten unless given), releases.</summary>
	public static void Drag(string name, float dx, float dy, string on = null, int steps = 10)
	{
		Vector3 at = Point(name, dx, dy, on);
		Frame(true, at);
		for (int i = 1; i <= steps; i++) Frame(true, at + new Vector3(dx * i / steps, dy * i / steps, 0f));
		Frame(false, finger);
	}

	static void Key(KeyCode key)
	{
		Frame(false, finger, down: key);
		Frame(false, finger, up: key);
	}

	/// <summary>One jolt of the accelerometer, then the device at rest again. The jolt lasts two frames, so a fixed step (FixedUpdate) sees it too.</summary>
	static void Shake()
	{
		Input.acceleration = new Vector3(3f, 3f, -1f);
		Frame(false, finger);
		Frame(false, finger);
		Input.acceleration = new Vector3(0f, 0f, -1f);
		Frame(false, finger);
	}

	/// <summary>The screen point of the GUI element or collider that NAME gives: a field of the level's scripts or an object path.</summary>
	static Vector3 Point(string name, float dx, float dy, string on = null)
	{
		object target = Levels.Field(name);
		if (!(target is Object found && found)) target = Engine.FindObject(name);
		GameObject go = target as GameObject ?? (target as Component)?.gameObject;
		// A placeholder object that the code reads as a GUI texture (go.guiTexture) is one.
		if (go != null && go.isPlaceholder && target is GameObject && go.GetComponents(typeof(GUIElement)).Length == 0 && go.GetComponents(typeof(Collider)).Length == 0) go.AddComponent<GUITexture>();
		GUIElement gui = target as GUIElement ?? (GUIElement)go?.GetComponents(typeof(GUITexture)).FirstOrDefault() ?? (GUIElement)go?.GetComponents(typeof(GUIText)).FirstOrDefault();
		if (gui != null)
		{
			Rect r = gui.GetScreenRect();
			if (r.width <= 0f || r.height <= 0f)
			{
				Vector3 p = gui.transform.position;
				if (p.x == 0f && p.y == 0f)
				{
					Vector3 cell = FreeCell(false);
					gui.transform.position = new Vector3(cell.x / UnityEngine.Screen.width, cell.y / UnityEngine.Screen.height, p.z);
				}
				if (gui is GUITexture texture) texture.pixelInset = new Rect(-Cell / 2 + 2, -Cell / 2 + 2, Cell - 4, Cell - 4);
				r = gui.GetScreenRect();
			}
			return new Vector3(r.x + r.width / 2f, r.y + r.height / 2f, 0f);
		}
		Collider collider = target as Collider ?? (Collider)go?.GetComponents(typeof(Collider)).FirstOrDefault();
		Camera camera = Camera.main;
		// A made collider's later drag starts at the end of its cells that the drag leads away from: one the first drag's way where that one started.
		if (collider != null && made.Contains(collider))
		{
			Vector3 a = camera.WorldToScreenPoint(collider.bounds.min), b = camera.WorldToScreenPoint(collider.bounds.max);
			return new Vector3(End(a.x, b.x, dx), End(a.y, b.y, dy), 0f);
		}
		if (collider != null) return camera.WorldToScreenPoint(collider.bounds.center);
		// A collider that the level does not hold: made in front of the main camera, and kept there as it moves, over the cells that
		// the drag passes over from the tap point. Where a field of that name, ignoring case, holds an object with a box collider, that
		// is the collider, named as the code compares it (RPG7's "Missile": missileBoxCollider on its `missile`).
		Vector3 at = on != null ? Point(on, 0f, 0f) : FreeCell(true, dx), end = at + new Vector3(dx, dy, 0f);
		Vector3 low = new Vector3(MathF.Floor(Math.Min(at.x, end.x) / Cell), MathF.Floor(Math.Min(at.y, end.y) / Cell), 0f) * Cell;
		Vector3 high = new Vector3(MathF.Floor(Math.Max(at.x, end.x) / Cell) + 1f, MathF.Floor(Math.Max(at.y, end.y) / Cell) + 1f, 0f) * Cell;
		const float distance = 0.5f;
		float pixel = 2f * distance * Mathf.Tan(camera.fieldOfView * 0.5f * Mathf.Deg2Rad) / UnityEngine.Screen.height;
		object field = Levels.Fields(name, ignoreCase: true).Select(f => f.value).FirstOrDefault(v => v != null);
		GameObject holder = field as GameObject ?? (field as Component)?.gameObject;
		BoxCollider box = (BoxCollider)holder?.GetComponents(typeof(BoxCollider)).FirstOrDefault() ?? new GameObject().AddComponent<BoxCollider>();
		box.name = name.Substring(name.LastIndexOf('/') + 1);
		box.transform.position = camera.ScreenToWorldPoint((low + high) / 2f + new Vector3(0f, 0f, distance));
		box.transform.rotation = camera.transform.rotation;
		box.transform.parent = camera.transform;
		box.size = (high - low) * pixel + new Vector3(0f, 0f, 0.001f);
		made.Add(box);
		return at;
	}

	static float End(float a, float b, float d) { return d > 0f ? Math.Min(a, b) + Cell / 2 : d < 0f ? Math.Max(a, b) - Cell / 2 : (a + b) / 2f; }

	/// <summary>A screen cell that no other tap target was given, outside the level's panels: GUI textures from the second row up; made colliders in the bottom row, a
	/// drag's run of cells to the right of those given (the start at its right end for a drag to the left), from the row's start again when full.</summary>
	static Vector3 FreeCell(bool bottomRow, float dx = 0f)
	{
		int across = UnityEngine.Screen.width / Cell, more = Math.Min(Math.Abs((int)MathF.Floor((Cell / 2 + dx) / Cell)), across - 1);
		if (bottomRow && bottomCellsGiven % across + more >= across) bottomCellsGiven += across - bottomCellsGiven % across;
		int k = bottomRow ? bottomCellsGiven % across + (dx < 0f ? more : 0) : across + cellsGiven++;
		if (bottomRow) bottomCellsGiven += more + 1;
		return new Vector3(Cell / 2 + Cell * (k % across), Cell / 2 + Cell * (k / across), 0f);
	}

	/// <summary>The enabled GUI textures and texts with their textures, texts and rects, then what OnGUI drew.</summary>
	static void Screen()
	{
		foreach (GameObject go in Engine.Objects.Where(o => o.activeInHierarchy).ToList())
		{
			foreach (GUITexture t in go.GetComponents(typeof(GUITexture)).Cast<GUITexture>().Where(t => t.enabled))
				Console.WriteLine("texture " + go.name + " " + Levels.Describe(t.texture) + " " + Rect(t.GetScreenRect()));
			foreach (GUIText t in go.GetComponents(typeof(GUIText)).Cast<GUIText>().Where(t => t.enabled))
				Console.WriteLine("text " + go.name + " \"" + t.text + "\"");
		}
		foreach (string drawn in Engine.GuiDrawn) Console.WriteLine("gui " + drawn);
	}

	static string Rect(Rect r) { return string.Format(CultureInfo.InvariantCulture, "({0:0},{1:0},{2:0},{3:0})", r.x, r.y, r.width, r.height); }

	internal static void Reset() { cellsGiven = bottomCellsGiven = 0; finger = Vector3.zero; made.Clear(); }
}
