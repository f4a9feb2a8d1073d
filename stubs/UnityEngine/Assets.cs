// Stand-in for the engine (UnityEngine): immediate-mode GUI (what OnGUI draws is kept for the
// Player's `screen`), WWW (file:// and jar:file://ARCHIVE!/ENTRY read for real, anything else ends
// with an error: no network), asset bundles, and the Java bridge (no Java runtime here: each call
// prints "[android] CLASS.METHOD(ARGS)" and gives the type's default, a Java object a stand-in).
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
	public class GUIStyleState { public Texture2D background; public Color textColor; }
	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public Font font;
		public int fontSize;
		public TextAnchor alignment;
	}
	public class GUISkin : Object { public GUIStyle label = new GUIStyle(), box = new GUIStyle(); public Font font; }

	public static class GUI
	{
		public static int depth;
		public static GUISkin skin;
		public static void Label(Rect position, string text) { Engine.guiDrawn.Add("label " + Describe(position) + " \"" + text + "\""); }
		public static void Label(Rect position, string text, GUIStyle style) { Label(position, text); }
		public static void Box(Rect position, string text) { Engine.guiDrawn.Add("box " + Describe(position) + (text.Length > 0 ? " \"" + text + "\"" : "")); }
		public static void Box(Rect position, string text, GUIStyle style)
		{
			Engine.guiDrawn.Add("box " + Describe(position) + (style != null && style.normal.background != null ? " " + style.normal.background.name : "") + (text.Length > 0 ? " \"" + text + "\"" : ""));
		}
		static string Describe(Rect r) { return string.Format("({0:0},{1:0},{2:0},{3:0})", r.x, r.y, r.width, r.height); }
	}

	/// <summary>An asset bundle: here it holds no art, so a load gives a blank asset of the asked name, as Resources.Load does.</summary>
	public class AssetBundle : Object
	{
		public Object mainAsset;
		public Object Load(string name) { return Load(name, typeof(Texture2D)); }
		public Object Load(string name, Type type) { return Resources.Load(name, type); }
		public AssetBundleRequest LoadAsync(string name, Type type) { return new AssetBundleRequest { asset = Load(name, type) }; }
		public bool Contains(string name) { return true; }
		public void Unload(bool unloadAllLoadedObjects) { }
	}
	public class AssetBundleRequest : YieldInstruction { public Object asset; public bool isDone = true; }

	public class WWW : IDisposable
	{
		public readonly string url;
		public string error;
		public byte[] bytes;
		public bool isDone = true;
		public float progress = 1f;

		public WWW(string url)
		{
			this.url = url;
			try { bytes = Read(url); }
			catch (Exception e) { error = e is FileNotFoundException || e is DirectoryNotFoundException ? "Couldn't open file " + url : e.Message; }
		}
		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }
		public string text { get { return bytes == null ? "" : System.Text.Encoding.UTF8.GetString(bytes); } }
		public AssetBundle assetBundle { get { return error == null ? new AssetBundle { name = url.Substring(url.LastIndexOf('/') + 1) } : null; } }
		public Texture2D texture { get { return new Texture2D { name = url.Substring(url.LastIndexOf('/') + 1) }; } }
		public void Dispose() { }

		static byte[] Read(string url)
		{
			if (url.StartsWith("jar:file://"))
			{
				string rest = url.Substring("jar:file://".Length);
				int bang = rest.IndexOf("!/", StringComparison.Ordinal);
				using ZipArchive zip = ZipFile.OpenRead(rest.Substring(0, bang));
				ZipArchiveEntry entry = zip.GetEntry(rest.Substring(bang + 2)) ?? throw new FileNotFoundException();
				using Stream s = entry.Open();
				using MemoryStream m = new MemoryStream();
				s.CopyTo(m);
				return m.ToArray();
			}
			if (url.StartsWith("file://")) return File.ReadAllBytes(url.Substring("file://".Length));
			throw new IOException("Could not resolve host: no network here (" + url + ")");
		}
	}

	public class AndroidJavaObject : IDisposable
	{
		protected readonly string className;
		public AndroidJavaObject(string className, params object[] args) { this.className = className; Print("<init>", args); }
		protected AndroidJavaObject(string className, bool quiet) { this.className = className; }
		protected void Print(string method, object[] args)
		{
			Console.WriteLine("[android] " + className + "." + method + "(" + string.Join(", ", (args ?? new object[0]).Select(a => a == null ? "null" : a is string s ? "\"" + s + "\"" : a.ToString())) + ")");
		}
		// A Java object given back (the activity, its context) is a stand-in named after what gave it, so a call on it prints too.
		static T Answer<T>(string name) { return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(name, true) : default(T); }
		public override string ToString() { return className; }
		public void Call(string methodName, params object[] args) { Print(methodName, args); }
		public T Call<T>(string methodName, params object[] args) { Print(methodName, args); return Answer<T>(methodName); }
		public void CallStatic(string methodName, params object[] args) { Print(methodName, args); }
		public T CallStatic<T>(string methodName, params object[] args) { Print(methodName, args); return Answer<T>(methodName); }
		public T GetStatic<T>(string fieldName) { Print(fieldName, null); return Answer<T>(fieldName); }
		public T Get<T>(string fieldName) { Print(fieldName, null); return Answer<T>(fieldName); }
		public void Dispose() { }
	}
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, true) { }
	}
}
