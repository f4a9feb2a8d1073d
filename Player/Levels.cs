// The Player's level table: builds each level that the game loads, as the engine would load its
// scene. Engine scenes are not written: the level's scripts are put on objects and each public
// field of an engine or script type that is still null is filled (see README).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Levels
{
	public const string Startup = "Startup";
	static bool googleBuild;
	/// <summary>The scripts of the level that is up, the level's own instances.</summary>
	public static readonly List<MonoBehaviour> Scripts = new List<MonoBehaviour>();

	/// <summary>The levels whose scripts are not found by the level's name.</summary>
	static readonly Dictionary<string, Action> table = new Dictionary<string, Action>
	{
		[Startup] = () => Add<PackedContentManager>("PackedContentManager").isGoogleProject = googleBuild,
		["Start"] = () => Add<Initialise>("Initialise"),
	};

	/// <summary>GUI textures that stand for a panel behind the buttons: the screen above the bottom row, so a tap on a button lies inside it and a tap on a made collider outside.</summary>
	static readonly HashSet<string> panels = new HashSet<string> { "settingsMenuGUI" };

	/// <summary>Gun levels whose name is not their classes' name.</summary>
	static readonly Dictionary<string, string> gunNames = new Dictionary<string, string>
	{
		["50CalTurret"] = "Turret50Cal", ["SWModel3"] = "SWModel3Rifle",
	};

	/// <summary>Guns whose camera control is not named after their constructor.</summary>
	static readonly Dictionary<string, string> cameraControlNames = new Dictionary<string, string>
	{
		["SWModel3Rifle"] = "SWModel3", ["Volcanic"] = "Pistol", ["M590Tactical"] = "M590A1Tactical", ["M200"] = "Awp",
	};

	static readonly Dictionary<string, Type> scriptTypes = typeof(Initialise).Assembly.GetTypes()
		.Where(t => typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract)
		.GroupBy(t => Key(t.Name)).ToDictionary(g => g.Key, g => g.First());

	static string Key(string name) { return new string(name.Where(char.IsLetterOrDigit).ToArray()).ToLowerInvariant(); }

	/// <summary>A new run: the engine reset, this table registered as its level loader, and the first level loaded.</summary>
	public static void Start(bool google, string level = null)
	{
		googleBuild = google;
		Engine.Reset();
		Commands.Reset();
		Engine.LevelLoader = Build;
		Engine.MissingObject = Placeholder;
		string first = level ?? Startup;
		if (!Engine.LoadLevelNow(first)) Debug.Log("level " + first + " is not in this build");
	}

	static Action Build(string name)
	{
		if (!table.TryGetValue(name, out Action build) && !GunLevel(name, out build)) return null;
		return () =>
		{
			Debug.Log("[level] " + name);
			Scripts.Clear();
			new GameObject("Main Camera", typeof(Camera), typeof(AudioSource)) { tag = "MainCamera", isPlaceholder = true };
			build();
			for (int i = 0; i < Scripts.Count; i++) Fill(Scripts[i]);
		};
	}

	static bool GunLevel(string name, out Action build)
	{
		string gun = gunNames.TryGetValue(name, out string className) ? className : name;
		scriptTypes.TryGetValue(Key(gun) + "constructor", out Type constructor);
		scriptTypes.TryGetValue(Key(cameraControlNames.TryGetValue(gun, out string camera) ? camera : gun) + "cameracontrol", out Type cameraControl);
		build = () =>
		{
			if (cameraControl != null) Add(Camera.main.gameObject, cameraControl);
			if (constructor != null) Add(new GameObject("Gun", typeof(AudioSource)) { isPlaceholder = true }, constructor);
		};
		return constructor != null || cameraControl != null;
	}

	public static T Add<T>(string objectName) where T : MonoBehaviour { return (T)Add(Placeholder(objectName), typeof(T)); }
	static MonoBehaviour Add(GameObject go, Type script)
	{
		MonoBehaviour b = (MonoBehaviour)go.AddComponent(script);
		Scripts.Add(b);
		return b;
	}

	/// <summary>Fills each public field of an engine or script type that is still null: a script type with the level's own instance, an engine type with a blank placeholder named after the field.</summary>
	static void Fill(MonoBehaviour script)
	{
		foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (f.DeclaringType.Assembly == typeof(Object).Assembly || f.IsInitOnly) continue;
			object value = f.GetValue(script);
			if (value is Object o ? (bool)o : value != null) continue;
			object made = Make(f.FieldType, f.Name);
			if (made != null) f.SetValue(script, made);
		}
	}

	static object Make(Type type, string name)
	{
		if (type == typeof(string)) return "";
		if (type.IsArray)
		{
			Type element = type.GetElementType();
			if (!typeof(Object).IsAssignableFrom(element)) return Array.CreateInstance(element, element.IsValueType ? 8 : 0);
			Array items = Array.CreateInstance(element, 8);
			for (int i = 0; i < items.Length; i++) items.SetValue(Make(element, name + i), i);
			return items;
		}
		if (typeof(MonoBehaviour).IsAssignableFrom(type))
			return Scripts.FirstOrDefault(type.IsInstanceOfType) ?? Add(Placeholder(name), type);
		if (type == typeof(GameObject)) return Placeholder(name);
		if (type == typeof(Camera)) return Camera.main;
		if (typeof(Component).IsAssignableFrom(type))
		{
			GameObject go = Placeholder(name);
			Component made = type == typeof(Transform) ? go.transform : go.GetComponent(type) ?? go.AddComponent(type == typeof(Collider) ? typeof(BoxCollider) : type);
			if (made is GUITexture panel && panels.Contains(name)) LayOut(panel);
			return made;
		}
		if (type.Namespace == "UnityEngine" && type.IsClass && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null)
		{
			object made = Activator.CreateInstance(type);
			if (made is Object asset) asset.name = name;
			return made;
		}
		return null;
	}

	static void LayOut(GUITexture panel)
	{
		panel.transform.position = new Vector3(0.5f, 0.5f, 0f);
		panel.pixelInset = new Rect(-Screen.width / 2, -Screen.height / 2 + Commands.Cell, Screen.width, Screen.height - Commands.Cell);
	}

	/// <summary>Lays out a panel that the level's code found or made as an object after the level was built, as the field's own placeholder is.</summary>
	public static void LayOutPanels()
	{
		foreach (string name in panels)
			if (Field(name) is GameObject go && go && go.isPlaceholder && go.guiTexture.GetScreenRect().width <= 0f) LayOut(go.guiTexture);
	}

	/// <summary>A blank object that stands for the scene's object of that name or "Parent/Child" path.</summary>
	public static GameObject Placeholder(string path)
	{
		Transform parent = null;
		foreach (string part in path.Split('/').Where(p => p.Length > 0))
		{
			Transform found = parent == null ? Engine.FindObject("/" + part)?.transform : parent.Find(part);
			if (found == null)
			{
				GameObject go = new GameObject(part) { isPlaceholder = true };
				if (parent != null) go.transform.parent = parent;
				found = go.transform;
			}
			parent = found;
		}
		return parent.gameObject;
	}

	/// <summary>A field of the level's scripts, by name.</summary>
	public static object Field(string name)
	{
		foreach (MonoBehaviour s in Scripts.Where(s => s))
		{
			FieldInfo f = s.GetType().GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			if (f != null) return f.GetValue(s);
		}
		return null;
	}

	public static string Describe(object value)
	{
		if (value is Transform t && t) return t.name + " " + t.position;
		if (value is Object o) return o ? o.name : "null";
		if (value is Array a) return "[" + string.Join(", ", a.Cast<object>().Select(Describe)) + "]";
		return value == null ? "null" : Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
	}
}
