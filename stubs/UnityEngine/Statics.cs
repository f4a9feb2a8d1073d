// Stand-in for the engine (UnityEngine): Time, Input, Screen, Application, PlayerPrefs, Debug and
// Resources, with the enums that go with them. The Player sets the input each frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum KeyCode { None, Escape, Menu, Return, Space }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }
	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = LandscapeLeft }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum TextAlignment { Left, Center, Right }

	public static class Time
	{
		public static float time, deltaTime, fixedTime, realtimeSinceStartup, timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		public static int frameCount;
		internal static void Reset() { time = deltaTime = fixedTime = realtimeSinceStartup = 0f; frameCount = 0; fixedDeltaTime = 0.02f; }
		internal static void BeginFrame()
		{
			frameCount++;
			deltaTime = Engine.FrameTime * timeScale;
			time += deltaTime;
			realtimeSinceStartup += Engine.FrameTime;
		}
	}

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
		public int tapCount;
	}

	/// <summary>The device's input, as the Player sets it for the next frame.</summary>
	public static class Input
	{
		static bool held, wasHeld;
		static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();
		static Vector3 lastMouse;
		public static Vector3 mousePosition;
		public static Vector3 acceleration = new Vector3(0f, 0f, -1f);
		public static DeviceOrientation deviceOrientation = DeviceOrientation.LandscapeLeft;

		internal static void Reset() { held = wasHeld = false; keysUp.Clear(); keysDown.Clear(); mousePosition = lastMouse = Vector3.zero; acceleration = new Vector3(0f, 0f, -1f); deviceOrientation = DeviceOrientation.LandscapeLeft; }

		/// <summary>The Player's input for the next frame: the finger (mouse) held or not, where it is, and the keys pressed and released.</summary>
		public static void SetFrame(bool fingerDown, Vector3 position, KeyCode keyDown = KeyCode.None, KeyCode keyUp = KeyCode.None)
		{
			wasHeld = held; held = fingerDown;
			lastMouse = mousePosition; mousePosition = position;
			keysDown.Clear(); keysUp.Clear();
			if (keyDown != KeyCode.None) keysDown.Add(keyDown);
			if (keyUp != KeyCode.None) keysUp.Add(keyUp);
		}

		/// <summary>
		/// Only button 0 is tracked here; any other button always reads as not held, unlike Unity.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && held && !wasHeld; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !held && wasHeld; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }
		/// <summary>
		/// True only in the frame the key was pressed, unlike Unity's GetKey, which stays true for
		/// as long as the key is held.
		/// </summary>
		public static bool GetKey(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetKeyUp(string name) { return keysUp.Any(k => k.ToString().Equals(name, StringComparison.OrdinalIgnoreCase)); }

		public static Touch[] touches
		{
			get
			{
				if (!held && !wasHeld) return new Touch[0];
				Vector2 p = new Vector2(mousePosition.x, mousePosition.y);
				TouchPhase phase = !wasHeld ? TouchPhase.Began : !held ? TouchPhase.Ended : mousePosition != lastMouse ? TouchPhase.Moved : TouchPhase.Stationary;
				return new[] { new Touch { position = p, deltaPosition = p - new Vector2(lastMouse.x, lastMouse.y), phase = phase, tapCount = 1 } };
			}
		}
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
	}

	/// <summary>A fixed phone screen.</summary>
	public static class Screen
	{
		public static int width = 800, height = 480;
		public static ScreenOrientation orientation = ScreenOrientation.Portrait;
		public static int sleepTimeout;
	}

	public static class Application
	{
		public static string loadedLevelName = "";
		public static int loadedLevel = -1;
		public static bool isEditor { get { return false; } }
		public static string dataPath = "/data/app/game.apk";
		/// <summary>The phone is on a network; what it asks for still fails here (no network).</summary>
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static bool isLoadingLevel { get { return Engine.pendingLevel != null; } }
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
		/// <summary>
		/// Only prints the link; Unity opens it.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("[url] " + url); }
		/// <summary>
		/// Only prints, and the run goes on, unlike Unity on a device.
		/// </summary>
		public static void Quit() { Console.WriteLine("[quit]"); }
	}

	/// <summary>Kept in memory for the run.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteKey(string key) { values.Remove(key); }
		public static void DeleteAll() { values.Clear(); }
		public static void Save() { }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("[warning] " + message); }
		public static void LogError(object message) { Console.WriteLine("[error] " + message); }
		public static void LogException(Exception exception) { Engine.LogException(exception); }
	}

	/// <summary>No art ships: every load gives a blank placeholder of the asked type, named by the path's last part.</summary>
	public static class Resources
	{
		public static Object Load(string path) { return Load(path, typeof(Texture2D)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset = (Object)Activator.CreateInstance(systemTypeInstance == typeof(Object) || systemTypeInstance == typeof(Texture) ? typeof(Texture2D) : systemTypeInstance);
			asset.name = path.Substring(path.LastIndexOf('/') + 1);
			return asset;
		}
		/// <summary>
		/// Always empty here, where Unity returns the assets found under the path.
		/// </summary>
		public static Object[] LoadAll(string path, Type systemTypeInstance) { return new Object[0]; }
		public static void UnloadUnusedAssets() { }
	}
}

namespace UnityEngine.SocialPlatforms
{
	/// <summary>The social platform's namespace, which MP7Constructor imports and calls nothing of.</summary>
	public interface ISocialPlatform { }
}
