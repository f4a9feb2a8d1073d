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
		["Loading"] = () =>
		{
			Fill(Add<LoadingConstructor>("LoadingConstructor"));
			// The loading screen's pictures and texts stay over the loaded level (DestroyAfterLoad) until a tap, "tap to continue" flashing (ContinueScript).
			Transform screen = Add<DestroyAfterLoad>("LoadingScreen").transform;
			foreach (GameObject go in Engine.Objects.Where(o => o.transform.parent == null && o.GetComponent<GUIElement>()).ToList()) go.transform.parent = screen;
			ContinueScript tapToContinue = Add<ContinueScript>("LoadingScreen/GUIContinue");
			tapToContinue.thisGUITexture = tapToContinue.guiTexture;
		},
		["Encyclopaedia"] = () => { Add<EncyclopaediaConstructor>("Constructor"); Add<MoreInfoConstructor>("MoreInfo1"); },
		["GunSelection"] = GunRack,
		["GunSelection3"] = GunRack,
		["GunSelection4"] = GunRack,
		["GunSelectionLite"] = GunRack,
	};

	/// <summary>The packs of the gun rack: the end of its inAppButton and lock field names, and the first of their pages.</summary>
	static readonly (string pack, string locks, int page)[] packs =
	{
		("Allied", "alliedLock", 7), ("Axis", "axisLock", 8), ("Heavy", "heavyLock", 9), ("Swat", "swatLock", 11),
		("Modern", "modernLock", 12), ("Special", "specialLock", 14), ("Mafia", "mafiaLock", 15), ("Pistol", "pistolLock", 16),
		("Western", "westernLock", 17), ("Mercenary", "mercenaryLock", 19), ("Overwatch", "overwatchLock", 21), ("CoastGuard", "coastguardLock", 23),
	};

	/// <summary>The gun rack on the main camera with its 25 page screens and pages. Each pack's store button (a child of the in-app
	/// list, which the rack broadcasts to) and each of its locks holds a LobbyDecisionScript and a PurchaseHandler with the pack's
	/// names; the news button a LobbyDecisionScript and a URLOpener. A button's decision overlay lies over it: the store option on
	/// its left half, the club-coins option on its right. The loader and the purchase error start hidden.</summary>
	static void GunRack()
	{
		gunrack4constructor rack = (gunrack4constructor)Add(Camera.main.gameObject, typeof(gunrack4constructor));
		rack.GUIScreens = Enumerable.Range(0, 25).Select(i => Placeholder("GUIScreen" + i)).ToArray();
		rack.GunPages = Enumerable.Range(0, 25).Select(i => Placeholder("GunPage" + i)).ToArray();
		rack.itunesLoader = Placeholder("itunesLoader");
		rack.itunesLoader.active = false;
		Placeholder("itunesError").active = false;
		rack.coinText = Placeholder("coinText").AddComponent<GUIText>();
		rack.coinText.font = new Font { name = "coinFont" };
		// The pages' drag collider, square to the main camera where the screen is two world units wide: SlideTouch moves the pages half
		// the finger's world travel, so a drag across the screen's width moves one page.
		Camera camera = Camera.main;
		BoxCollider pages = Placeholder("GunPagesCollider").AddComponent<BoxCollider>();
		pages.transform.position = camera.transform.position + camera.transform.forward * (Screen.height / (Screen.width * Mathf.Tan(camera.fieldOfView * 0.5f * Mathf.Deg2Rad)));
		pages.size = new Vector3(40f, 40f, 0.001f);
		int slot = 0;
		LobbyDecisionScript Button(string path, string product, int page)
		{
			GameObject go = Placeholder(path);
			Vector3 at = new Vector3(0.0625f + 0.125f * (slot % 8), 0.92f - 0.1f * (slot++ / 8), 0f);
			GUITexture Texture(GameObject o, Rect inset) { o.transform.position = at; GUITexture t = o.AddComponent<GUITexture>(); t.pixelInset = inset; return t; }
			Texture(go, new Rect(-40, -16, 80, 32));
			LobbyDecisionScript decision = (LobbyDecisionScript)Add(go, typeof(LobbyDecisionScript));
			decision.productName = product;
			decision.pageToActivate = page;
			decision.constructorObject = rack.gameObject;
			decision.decisionTexture = Texture(Placeholder(path + "/decisionTexture"), new Rect(-40, -16, 80, 32));
			decision.googleTexture = Texture(Placeholder(path + "/googleTexture"), new Rect(-40, -16, 40, 32));
			decision.clubCoinsTexture = Texture(Placeholder(path + "/clubCoinsTexture"), new Rect(0, -16, 40, 32));
			foreach (GUITexture t in new[] { decision.decisionTexture, decision.googleTexture, decision.clubCoinsTexture }) t.enabled = false;
			return decision;
		}
		void Store(LobbyDecisionScript decision, string pack)
		{
			PurchaseHandler store = (PurchaseHandler)Add(decision.gameObject, typeof(PurchaseHandler));
			store.productName = decision.productName;
			store.storeName = pack.ToLowerInvariant() + "pack";
			store.amazonSkuName = "weaponpack." + pack.ToLowerInvariant();
			store.constructorObject = rack.gameObject;
		}
		Placeholder("inAppParent");
		foreach (var (pack, locks, page) in packs)
		{
			LobbyDecisionScript button = Button("inAppParent/inAppButton" + pack, "test" + pack, 0);
			typeof(gunrack4constructor).GetField("inAppButton" + pack).SetValue(rack, button.gameObject);
			Store(button, pack);
			foreach (FieldInfo f in typeof(gunrack4constructor).GetFields().Where(f => f.Name == locks || f.Name.StartsWith(locks) && char.IsDigit(f.Name[locks.Length])))
			{
				LobbyDecisionScript lockButton = Button(f.Name, "test" + pack, f.Name.EndsWith("2") ? page + 1 : page);
				f.SetValue(rack, lockButton.gameObject);
				Store(lockButton, pack);
			}
		}
		rack.inAppButtonSpecialsPage = Button("inAppParent/inAppButtonSpecialsPage", "specialsPage", 0).gameObject;
		Add(Button("whatsNewButton", "whatsNew", 0).gameObject, typeof(URLOpener));
	}

	/// <summary>GUI textures that stand for a panel behind the buttons: the screen above the bottom row, so a tap on a button lies inside it and a tap on a made collider outside.</summary>
	static readonly HashSet<string> panels = new HashSet<string> { "settingsMenuGUI", "GUITexture-SettingsPanel" };

	/// <summary>Script fields that the scene puts on the object of another field, where the names differ: the constructor reads the script from that object.</summary>
	static readonly Dictionary<string, string> scriptHosts = new Dictionary<string, string>
	{
		["newMuzzleAnimationScript"] = "newMuzzleFlash",
		["ADSMuzzleFlashAnimationScript"] = "ADSMuzzleFlash",
	};

	/// <summary>Gun levels whose name is not their classes' name: the classes' name, or the constructor's and the camera control's class where those differ.</summary>
	static readonly Dictionary<string, string> gunNames = new Dictionary<string, string>
	{
		["1777Corrige"] = "Corrige1777", ["50CalTurret"] = "Turret50Cal", ["Browning30Cal"] = "B30", ["M1Garand"] = "M1",
		["M1915-305mm"] = "M1915", ["SilencedColt"] = "Colt", ["21K"] = "Constructor21K CameraControl21K",
		["590A1"] = "M590TacticalConstructor M590A1TacticalCameraControl", ["SWModel3"] = "SWModel3RifleConstructor SWModel3CameraControl",
		["Deringer"] = "DeringerConstructor PistolCameraControl", ["Volcanic"] = "VolcanicConstructor PistolCameraControl",
	};

	/// <summary>Values that a gun's scene holds where the code never sets them and shows what they must be (README).</summary>
	static readonly Dictionary<Type, Action<MonoBehaviour>> sceneValues = new Dictionary<Type, Action<MonoBehaviour>>
	{
		// Every fire path asks for the decocker up (or the hammer's flag), which nothing sets.
		[typeof(AutoMag180Constructor)] = s => ((AutoMag180Constructor)s).decockerUp = true,
		[typeof(DoubleBarrelConstructor)] = s => ((DoubleBarrelConstructor)s).hammerSoundHasTriggered = true,
		// The cocking handle's rear stop, a world x as the bolt's beside it, which the handle drags back with it.
		[typeof(HKGMGConstructor)] = s => ((HKGMGConstructor)s).slideBackPosition = ((HKGMGConstructor)s).boltBackPosition,
		// The cannon's seven slots (it takes fewer than seven objects), empty ones "none" as the code compares them.
		[typeof(CannonConstructor)] = s => ((CannonConstructor)s).objectsInCannon = Enumerable.Repeat("none", 7).ToArray(),
		// The pin's control over the pin's touch zone that Start sets for this screen's width.
		[typeof(GrenadeConstructor)] = s => { GUITexture pin = ((GrenadeConstructor)s).GUIControlPin; pin.transform.position = new Vector3(175f / Screen.width, 250f / Screen.height, 0f); pin.pixelInset = new Rect(-40, -40, 80, 80); },
		// The cocking handle turns back by the drag times slideMultiplier: 1000, the example in the code's comment.
		[typeof(MaximM4Constructor)] = s => ((MaximM4Constructor)s).slideMultiplier = 1000f,
		// The match stands on the strike strip of its box (x -0.0221..0.0067, y 0.409..0.415), where SlideTouch strikes it.
		[typeof(TNTConstructor)] = s => ((TNTConstructor)s).matchTransform.position = new Vector3(0f, 0.412f, -1.82f),
		// Nothing in the PIAT's code takes its safety off, which its fire needs: the scene's gun holds it off.
		[typeof(PIATConstructor)] = s => ((PIATConstructor)s).safetyOn = false,
		// The launchers start with ammo = 1 and no loading action before the first shot; fire asks for missileInFirePosition, which only a reload sets:
		// M72 (M72Constructor.cs:420 ammo, 1450 fire, 2005 set), AT4 (AT4Constructor.cs:556 ammo, 1447 fire, 1948 set), Bazooka (BazookaConstructor.cs:269 ammo,
		// 1052 fire, 1493 set when a missile is loaded; its tutorial's first step points at the trigger, 100 and 1505), M79 (M79Constructor.cs:142 grenadeLoaded,
		// 454 Start's tutorial step 4 over the trigger, 1445 fire, 1910 set).
		[typeof(M72Constructor)] = s => ((M72Constructor)s).missileInFirePosition = true,
		[typeof(AT4Constructor)] = s => ((AT4Constructor)s).missileInFirePosition = true,
		[typeof(BazookaConstructor)] = s => ((BazookaConstructor)s).missileInFirePosition = true,
		[typeof(M79Constructor)] = s => ((M79Constructor)s).missileInFirePosition = true,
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
		Engine.MissingObject = Found;
		Engine.MissingScript = PrefabScript;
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
			foreach (MonoBehaviour s in Scripts.ToList()) if (sceneValues.TryGetValue(s.GetType(), out Action<MonoBehaviour> set)) set(s);
		};
	}

	static bool GunLevel(string name, out Action build)
	{
		string[] classes = (gunNames.TryGetValue(name, out string named) ? named : name).Split(' ');
		string key = Key(classes[0]);
		Type constructor, cameraControl = null;
		if (classes.Length > 1) { scriptTypes.TryGetValue(key, out constructor); scriptTypes.TryGetValue(Key(classes[1]), out cameraControl); }
		else if (!scriptTypes.TryGetValue(key + "constructor", out constructor)) scriptTypes.TryGetValue("constructor" + key, out constructor);
		// The camera control is the one that the constructor's cameraControlScript field takes.
		cameraControl = cameraControl ?? constructor?.GetField("cameraControlScript")?.FieldType;
		if (cameraControl == null) scriptTypes.TryGetValue(key + "cameracontrol", out cameraControl);
		build = () =>
		{
			if (cameraControl != null) Add(Camera.main.gameObject, cameraControl);
			// The gun's object holds its sound source, as the scene's does.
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
			if (!typeof(Object).IsAssignableFrom(element)) return Array.CreateInstance(element, element.IsValueType ? 16 : 0);
			Array items = Array.CreateInstance(element, 16);
			for (int i = 0; i < items.Length; i++) items.SetValue(Make(element, name + i), i);
			return items;
		}
		// The startup level's content manager is in no other level's scene (AUG holds a field of it that it never reads).
		if (type == typeof(PackedContentManager)) return null;
		if (typeof(MonoBehaviour).IsAssignableFrom(type))
		{
			if (!scriptHosts.TryGetValue(name, out string host)) return Scripts.FirstOrDefault(type.IsInstanceOfType) ?? Add(Placeholder(name), type);
			GameObject go = Placeholder(host);
			return go.GetComponent(type) ?? Add(go, type);
		}
		// A gun's mainCamera is the level's main camera, which holds its camera control.
		if (type == typeof(GameObject)) return name == "mainCamera" ? Camera.main.gameObject : panels.Contains(name) ? ((Component)Make(typeof(GUITexture), name)).gameObject : Placeholder(name);
		if (typeof(Component).IsAssignableFrom(type))
		{
			GameObject go = name == "mainCamera" ? Camera.main.gameObject : Placeholder(name);
			Component made = type == typeof(Transform) ? go.transform : go.GetComponent(type) ?? go.AddComponent(type == typeof(Collider) ? typeof(BoxCollider) : type);
			// A scene's sound source holds its clip: a blank one named after the field.
			if (made is AudioSource source && source.clip == null) source.clip = new AudioClip { name = name };
			if (made is GUITexture panel && panels.Contains(name)) Panel(panel);
			// A blank box collider has no extent until the code sizes it: where the scene's lies is not known (a box at the origin would meet the rays of a camera that moves off it).
			if (made is BoxCollider box) box.size = Vector3.zero;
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

	/// <summary>A placeholder (a prefab's clone among them), asked for a script it lacks, is given one, filled as the level's scripts are: the scene's object carries the script that it is asked for.</summary>
	static Component PrefabScript(GameObject placeholder, Type script)
	{
		if (script.IsAbstract) return null;
		MonoBehaviour b = (MonoBehaviour)placeholder.AddComponent(script);
		Fill(b);
		return b;
	}

	static void Panel(GUITexture panel)
	{
		panel.transform.position = new Vector3(0.5f, 0.5f, 0f);
		panel.pixelInset = new Rect(-Screen.width / 2, -Screen.height / 2 + Commands.Cell, Screen.width, Screen.height - Commands.Cell);
	}

	/// <summary>The scene's object that a GameObject.Find names and the level does not hold: a placeholder, a panel's with its GUI texture.</summary>
	static GameObject Found(string path)
	{
		GameObject go = Placeholder(path);
		if (panels.Contains(go.name)) Panel(go.guiTexture);
		return go;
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
				if (panels.Contains(part)) Panel(go.AddComponent<GUITexture>());
				found = go.transform;
			}
			parent = found;
		}
		return parent.gameObject;
	}

	/// <summary>A field of the level's scripts, by name: the first script's that has it.</summary>
	public static object Field(string name) { return Fields(name).Select(f => f.value).FirstOrDefault(); }

	/// <summary>The field of that name (or, where asked, of that name ignoring case) on each of the level's scripts that has it.</summary>
	public static IEnumerable<(MonoBehaviour script, object value)> Fields(string name, bool ignoreCase = false)
	{
		foreach (MonoBehaviour s in Scripts.Where(s => s))
		{
			FieldInfo f = s.GetType().GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | (ignoreCase ? BindingFlags.IgnoreCase : 0));
			if (f != null) yield return (s, f.GetValue(s));
		}
	}

	public static string Describe(object value)
	{
		if (value is Transform t && t) return t.name + " " + t.position;
		if (value is Object o) return o ? o.name : "null";
		if (value is Array a) return "[" + string.Join(", ", a.Cast<object>().Select(Describe)) + "]";
		return value == null ? "null" : Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
	}
}
