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
		if (collider != null) return camera.WorldToScreenPoint(collider.bounds.center);
		// A collider that the level does not hold: made in front of the main camera under the tap
		// point, large enough to stay under the finger for the whole drag.
		Vector3 at = on != null ? Point(on, 0f, 0f) : FreeCell(true);
		Ray ray = camera.ScreenPointToRay(at + new Vector3(dx / 2f, dy / 2f, 0f));
		const float distance = 0.5f;
		float pixel = 2f * distance * Mathf.Tan(camera.fieldOfView * 0.5f * Mathf.Deg2Rad) / UnityEngine.Screen.height;
		BoxCollider box = new GameObject(name.Substring(name.LastIndexOf('/') + 1)).AddComponent<BoxCollider>();
		box.transform.position = ray.origin + ray.direction * distance;
		box.transform.rotation = camera.transform.rotation;
		box.size = new Vector3((Mathf.Abs(dx) + Cell) * pixel, (Mathf.Abs(dy) + Cell) * pixel, 0.001f);
		return at;
	}

	/// <summary>A screen cell that no other tap target was given: GUI textures from the second row up, made colliders in the bottom row, outside the level's panels.</summary>
	static Vector3 FreeCell(bool bottomRow)
	{
		int across = UnityEngine.Screen.width / Cell, k = bottomRow ? bottomCellsGiven++ % across : across + cellsGiven++;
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

	internal static void Reset() { cellsGiven = bottomCellsGiven = 0; finger = Vector3.zero; }
}
