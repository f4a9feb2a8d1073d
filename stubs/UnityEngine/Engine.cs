// Stand-in for the engine (UnityEngine): the host's frame loop that the Player drives. It delivers
// the script messages by name, runs coroutines and timers, steps physics at the fixed step,
// destroys at the end of the frame and loads levels through the loader that the Player registers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 1f / 60f;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Timer> timers = new List<Timer>();
		internal static readonly List<string> guiDrawn = new List<string>();
		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
				static bool building;
		internal static string pendingLevel;

		/// <summary>Gives what builds the named level: the Player's level table; null where no level of that name is in the build.</summary>
		public static Func<string, Action> LevelLoader;
		/// <summary>Gives the object that a GameObject.Find names and the level does not hold (the Player's placeholders), or null.</summary>
		public static Func<string, GameObject> MissingObject;
		/// <summary>Gives the script that a placeholder is asked for and lacks (the Player's prefab clones), or null.</summary>
		public static Func<GameObject, Type, Component> MissingScript;
		/// <summary>What OnGUI drew in the last frame, a line an element.</summary>
		public static IReadOnlyList<string> GuiDrawn { get { return guiDrawn; } }
		public static IEnumerable<GameObject> Objects { get { return objects.Where(o => o); } }

		internal sealed class Timer
		{
			public float time; public Action action; public MonoBehaviour owner; public string name;
		}

		/// <summary>Clears every object, timer and coroutine, as a new run of the host. The old run's objects are destroyed first, so
		/// that their scripts' OnDisable drops what they registered (the plug-ins' static events).</summary>
		public static void Reset()
		{
			building = false;
			foreach (GameObject go in objects.ToList()) DestroyNow(go);
			objects.Clear(); pendingDestroy.Clear(); coroutines.Clear(); timers.Clear(); guiDrawn.Clear();
			pendingLevel = null;
			Time.Reset(); Input.Reset(); PlayerPrefs.DeleteAll(); Application.loadedLevelName = "";
			Time.timeScale = 1f; Random.random = new System.Random(0); Physics.gravity = new Vector3(0f, -9.81f, 0f);
		}

		/// <summary>Loads a level now (the host's start): the level's objects are built, then awoken.</summary>
		public static bool LoadLevelNow(string name)
		{
			Action build = LevelLoader?.Invoke(name);
			if (build == null) return false;
			foreach (GameObject go in objects.ToList())
				if (go && !go.transform.root.gameObject.keepOnLoad) DestroyNow(go);
			objects.RemoveAll(o => !o);
			building = true;
			try { build(); }
			finally { building = false; }
			Application.loadedLevelName = name;
			// This counts the loads made since the last reset, whereas Unity's loadedLevel gives
			// the build index of the level that was loaded.
			Application.loadedLevel++;
			foreach (GameObject go in objects.ToList())
				if (go && go.activeInHierarchy) Wake(go);
			return true;
		}

		/// <summary>Runs one frame of 1/60 s of real time.</summary>
		public static void RunFrame()
		{
			Time.BeginFrame();
			foreach (MonoBehaviour b in Live().Where(b => !b.started).ToList())
				if (b && !b.started && Runs(b)) { b.started = true; Deliver(b, "Start"); }
			while (Time.fixedTime + Time.fixedDeltaTime <= Time.time)
			{
				Time.fixedTime += Time.fixedDeltaTime;
				Each("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
				Resume(c => c.waitingFor is WaitForFixedUpdate);
			}
			Each("Update");
			foreach (Timer t in timers.Where(t => t.time <= Time.time).OrderBy(t => t.time).ToList())
				if (timers.Remove(t)) Guard(t.action);
			Resume(c => !(c.waitingFor is WaitForFixedUpdate) && !(c.waitingFor is WaitForEndOfFrame) && Ready(c));
			Each("LateUpdate");
			guiDrawn.Clear();
			Each("OnGUI");
			Resume(c => c.waitingFor is WaitForEndOfFrame);
			EndFrame();
		}

		static void EndFrame()
		{
			foreach (Object o in pendingDestroy.ToList()) DestroyNow(o);
			pendingDestroy.Clear();
			objects.RemoveAll(o => !o);
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				if (!LoadLevelNow(level)) Debug.Log("level " + level + " is not in this build");
			}
		}

		static IEnumerable<MonoBehaviour> Live() { return objects.ToList().Where(o => o).SelectMany(o => o.components.ToList()).OfType<MonoBehaviour>(); }
		static bool Runs(MonoBehaviour b) { return b && b.enabled && b.gameObject.activeInHierarchy; }
		static void Each(string message)
		{
			foreach (MonoBehaviour b in Live().ToList())
				if (b.started && Runs(b)) Deliver(b, message);
		}

		internal static void Added(Component c)
		{
			if (building || !(c is MonoBehaviour b) || !c.gameObject.activeInHierarchy) return;
			Awake(b);
		}
		static void Wake(GameObject go)
		{
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList()) if (b) Awake(b);
		}
		static void Awake(MonoBehaviour b)
		{
			if (b.awoken) return;
			b.awoken = true;
			Deliver(b, "Awake");
			// As the engine does, every behaviour hears OnApplicationPause(false) as it initialises, just after Awake.
			Deliver(b, "OnApplicationPause", false);
			if (Runs(b)) Deliver(b, "OnEnable");
		}
		/// <summary>The application paused or resumed by the host: every awoken behaviour on an active object hears OnApplicationPause.</summary>
		public static void ApplicationPause(bool paused)
		{
			foreach (MonoBehaviour b in Live().ToList())
				if (b.awoken && b.gameObject.activeInHierarchy) Deliver(b, "OnApplicationPause", paused);
		}
		internal static void ActiveChanged(GameObject go, bool wasActive)
		{
			foreach (Transform t in go.transform.SelfAndDescendants().ToList())
				foreach (MonoBehaviour b in t.gameObject.components.OfType<MonoBehaviour>().ToList())
				{
					if (!b || building) continue;
					if (!wasActive && t.gameObject.activeInHierarchy) { if (!b.awoken) Awake(b); else if (b.enabled) Deliver(b, "OnEnable"); }
					else if (wasActive && !t.gameObject.activeInHierarchy)
					{
						if (b.enabled && b.awoken) Deliver(b, "OnDisable");
						StopCoroutines(b, null);
					}
				}
		}
		internal static void EnabledChanged(Behaviour c)
		{
			if (building || !(c is MonoBehaviour b) || !b.awoken || !b.gameObject.activeInHierarchy) return;
			Deliver(b, b.enabled ? "OnEnable" : "OnDisable");
		}

		internal static void DestroyNow(Object o)
		{
			if (!o) return;
			if (o is GameObject go)
			{
				foreach (Transform t in go.transform.SelfAndDescendants().Reverse().ToList())
				{
					foreach (Component c in t.gameObject.components.ToList()) DestroyComponent(c);
					t.gameObject.destroyed = true;
				}
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			}
			else if (o is Component c && !(c is Transform))
			{
				DestroyComponent(c);
				c.gameObject.components.Remove(c);
			}
			else o.destroyed = true;
		}
		static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour b && b.awoken)
			{
				if (b.enabled && b.gameObject.activeInHierarchy) Deliver(b, "OnDisable");
				Deliver(b, "OnDestroy");
				StopCoroutines(b, null);
				CancelTimers(b, null);
			}
			c.destroyed = true;
		}

		// ---- messages -------------------------------------------------------------------------

		static MethodInfo[] Methods(Type type, string name)
		{
			if (!methods.TryGetValue((type, name), out MethodInfo[] found))
			{
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(m => m.Name == name && m.GetParameters().Length <= 1));
				methods[(type, name)] = found = list.ToArray();
			}
			return found;
		}

		/// <summary>Calls a script method by name; a returned IEnumerator is given back, not started.</summary>
		internal static object Call(MonoBehaviour b, string name, object value)
		{
			MethodInfo[] found = Methods(b.GetType(), name);
			MethodInfo m = found.FirstOrDefault(x => x.GetParameters().Length == (value == null ? 0 : 1)) ?? found.FirstOrDefault();
			if (m == null) return null;
			object[] args = m.GetParameters().Length == 0 ? null : new[] { Convert(value, m.GetParameters()[0].ParameterType) };
			try { return m.Invoke(b, args); }
			catch (TargetInvocationException e) { LogException(e.InnerException); return null; }
		}

		/// <summary>Delivers a message to a script as the engine does: a returned IEnumerator runs as a coroutine.</summary>
		internal static bool Message(MonoBehaviour b, string name, object value, bool startRoutine)
		{
			if (Methods(b.GetType(), name).Length == 0) return false;
			object result = Call(b, name, value);
			if (startRoutine && result is IEnumerator e) StartCoroutine(b, e, name);
			return true;
		}
		internal static void Deliver(MonoBehaviour b, string name) { Message(b, name, null, true); }
		internal static void Deliver(MonoBehaviour b, string name, object value) { Message(b, name, value, true); }

		static object Convert(object value, Type type)
		{
			if (value == null || type.IsInstanceOfType(value)) return value ?? (type.IsValueType ? Activator.CreateInstance(type) : null);
			if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(type)) return System.Convert.ChangeType(value, type);
			return value;
		}

		internal static void LogException(Exception e)
		{
			// Only the first line of the stack trace is printed, whereas Unity's log of an
			// exception keeps the whole trace.
			string where = e.StackTrace?.Split('\n').FirstOrDefault()?.Trim() ?? "";
			Console.WriteLine("[exception] " + e.GetType().Name + ": " + e.Message + " " + where);
		}
		static void Guard(Action a)
		{
			try { a(); } catch (Exception e) { LogException(e is TargetInvocationException t ? t.InnerException : e); }
		}

		internal static Type FindType(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name) ?? a.GetType("UnityEngine." + name);
				if (t != null) return t;
			}
			return null;
		}

		// ---- coroutines and timers ------------------------------------------------------------

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			Coroutine co = new Coroutine { routine = routine, owner = owner, methodName = name };
			if (routine == null) { co.done = true; return co; }
			coroutines.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			if (co.done) return;
			if (!co.owner || !co.owner.gameObject.activeInHierarchy) { Finish(co); return; }
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e) { LogException(e); more = false; }
			if (!more) { Finish(co); return; }
			object wait = co.routine.Current;
			co.waitingFor = wait;
			co.resumeFrame = Time.frameCount + 1;
			if (wait is WaitForSeconds w) co.resumeTime = Time.time + w.seconds;
		}

		static void Finish(Coroutine co)
		{
			co.done = true;
			coroutines.Remove(co);
			foreach (Coroutine parent in coroutines.Where(p => p.waitingFor == co).ToList()) Step(parent);
		}

		static bool Ready(Coroutine c)
		{
			switch (c.waitingFor)
			{
				case WaitForSeconds _: return Time.time >= c.resumeTime;
				case Coroutine inner: return inner.done;
				case WWW www: return www.isDone;
				default: return Time.frameCount >= c.resumeFrame;
			}
		}

		static void Resume(Func<Coroutine, bool> ready)
		{
			foreach (Coroutine co in coroutines.ToList())
				if (!co.done && ready(co)) Step(co);
		}

		internal static void StopCoroutines(MonoBehaviour b, string name)
		{
			foreach (Coroutine co in coroutines.Where(c => c.owner == (object)b && (name == null || c.methodName == name)).ToList())
			{
				co.done = true;
				coroutines.Remove(co);
			}
		}

		/// <summary>Runs an action in the next frame, as an answer from outside arrives.</summary>
		internal static void NextFrame(Action action) { Schedule(Time.time + 1e-4f, action); }
		internal static void Schedule(float time, Action action, MonoBehaviour owner = null, string name = null)
		{
			timers.Add(new Timer { time = time, action = action, owner = owner, name = name });
		}
		internal static void InvokeTimer(MonoBehaviour b, string name, float repeatRate)
		{
			if (!b) return;
			if (repeatRate >= 0f) Schedule(Time.time + repeatRate, () => InvokeTimer(b, name, repeatRate), b, name);
			if (Runs(b) || b.gameObject.activeInHierarchy) Deliver(b, name);
		}
		internal static void CancelTimers(MonoBehaviour b, string name)
		{
			timers.RemoveAll(t => t.owner == (object)b && (name == null || t.name == name));
		}

		// ---- objects ----------------------------------------------------------------------------

		/// <summary>The object of that name, or of that "Parent/Child" path from a root ("/Name": a root alone); null where there is none.</summary>
		public static GameObject FindObject(string path)
		{
			string[] parts = path.TrimStart('/').Split('/');
			List<GameObject> live = objects.Where(o => o).ToList();
			IEnumerable<GameObject> roots = path.StartsWith("/") || parts.Length > 1 ? live.Where(o => o.transform.parent == null) : live;
			// Inactive objects can be found here, though active ones are tried first, whereas
			// Unity's GameObject.Find returns only active objects.
			foreach (GameObject start in roots.OrderByDescending(o => o.activeInHierarchy))
			{
				if (start.name != parts[0]) continue;
				Transform t = parts.Length == 1 ? start.transform : start.transform.Find(string.Join("/", parts.Skip(1)));
				if (t != null) return t.gameObject;
			}
			return null;
		}

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>();
			bool wasBuilding = building;
			building = true;
			GameObject copy;
			try { copy = CopyTree(source, null, map); }
			finally { building = wasBuilding; }
			foreach (KeyValuePair<object, object> pair in map.ToList())
				if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
			copy.name = source.name + "(Clone)";
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			if (!building && copy.activeInHierarchy)
				foreach (Transform t in copy.transform.SelfAndDescendants().ToList()) if (t.gameObject.activeInHierarchy) Wake(t.gameObject);
			return original is GameObject ? copy : (Object)map[original];
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(source.name) { tag = source.tag, layer = source.layer, isPlaceholder = source.isPlaceholder };
			// Only an inactive root comes out inactive; a child's own inactive state isn't carried
			// over, whereas Unity's Instantiate keeps every object's active state.
			if (!source.activeInHierarchy && source.transform.parent == null) copy.SetActive(false);
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			if (parent != null) { copy.transform.parent = parent; copy.transform.localPosition = source.transform.localPosition; copy.transform.localRotation = source.transform.localRotation; }
			foreach (Component c in source.components.Skip(1).Where(c => c))
			{
				Component n = c is MonoBehaviour ? copy.AddComponent(c.GetType()) : c.CloneTo(copy);
				if (n is Behaviour nb) nb.enabled = ((Behaviour)c).enabled;
				map[c] = n;
			}
			foreach (Transform child in source.transform.children.ToList())
				if (child) CopyTree(child.gameObject, copy.transform, map);
			return copy;
		}

		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			if (!(from is MonoBehaviour)) return;
			for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Public fields marked NonSerialized are copied here too, whereas Unity's
					// Instantiate leaves them at their defaults.
					if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					object v = f.GetValue(from);
					// The value itself is copied unless it maps to a cloned object or component,
					// so the clone shares arrays and lists with the original, whereas Unity's
					// Instantiate gives the clone its own copies of serialized arrays and lists.
					f.SetValue(to, v != null && map.TryGetValue(v, out object mapped) ? mapped : v);
				}
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }
}
