// Stand-in for the engine (UnityEngine): the assets and components that the game's scripts use.
// No sound device and no renderer: sounds print "[audio] CLIP", animations keep their clip playing
// and its time, emitters count what they emit, materials and renderers hold their values.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Texture : Object { public int width, height; public FilterMode filterMode; public TextureWrapMode wrapMode; }
	public class Texture2D : Texture
	{
		public Texture2D() { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }
	/// <summary>No sound ships: every clip is a placeholder, half a second long, so that a loop waiting for its clip runs at a clip's pace.</summary>
	public class AudioClip : Object { public float length = 0.5f; }
	public class Font : Object { public Material material = new Material(); }
	public class Shader : Object { public static Shader Find(string name) { return new Shader { name = name }; } }

	public class Material : Object
	{
		public Texture mainTexture;
		public Color color = Color.white;
		public Shader shader;
		readonly Dictionary<string, object> properties = new Dictionary<string, object>();
		public Material() { }
		public Material(Material source) { name = source.name; mainTexture = source.mainTexture; color = source.color; shader = source.shader; foreach (var p in source.properties) properties[p.Key] = p.Value; }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return Get("_MainTex.scale", new Vector2(1, 1)); } set { SetTextureScale("_MainTex", value); } }
		T Get<T>(string key, T fallback) { return properties.TryGetValue(key, out object v) ? (T)v : fallback; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { properties[propertyName + ".offset"] = offset; }
		public Vector2 GetTextureOffset(string propertyName) { return Get(propertyName + ".offset", Vector2.zero); }
		public void SetTextureScale(string propertyName, Vector2 scale) { properties[propertyName + ".scale"] = scale; }
		public void SetTexture(string propertyName, Texture texture) { if (propertyName == "_MainTex") mainTexture = texture; else properties[propertyName] = texture; }
		public Texture GetTexture(string propertyName) { return propertyName == "_MainTex" ? mainTexture : Get<Texture>(propertyName, null); }
		public void SetColor(string propertyName, Color c) { if (propertyName == "_Color") color = c; else properties[propertyName] = c; }
		public void SetFloat(string propertyName, float value) { properties[propertyName] = value; }
		public float GetFloat(string propertyName) { return Get(propertyName, 0f); }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] shared = { new Material { name = "Default-Diffuse" } };
		bool instanced;
		public Material sharedMaterial { get { return shared.Length > 0 ? shared[0] : null; } set { shared = new[] { value }; instanced = false; } }
		public Material[] sharedMaterials { get { return shared; } set { shared = value; instanced = false; } }
		/// <summary>The renderer's own copies, made on first use and named "NAME (Instance)", as the engine does.</summary>
		public Material[] materials
		{
			get
			{
				if (!instanced) { shared = shared.Select(m => m == null ? null : new Material(m) { name = m.name + " (Instance)" }).ToArray(); instanced = true; }
				return shared;
			}
			set { shared = value; instanced = true; }
		}
		public Material material { get { return materials.Length > 0 ? materials[0] : null; } set { materials = new[] { value }; } }
		internal override Component CloneTo(GameObject go) { Renderer r = (Renderer)base.CloneTo(go); r.shared = (Material[])shared.Clone(); return r; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1f, volume = 1f;
		public bool loop, mute, playOnAwake;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; Console.WriteLine("[audio] " + (clip != null ? clip.name : "(no clip)")); }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
		public void PlayOneShot(AudioClip clip, float volumeScale) { Console.WriteLine("[audio] " + (clip != null ? clip.name : "(no clip)")); }
	}

	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public class AnimationClip : Object { public float length; public WrapMode wrapMode; }
	public class AnimationState
	{
		public string name;
		public float time, speed = 1f, weight = 1f, normalizedTime;
		public bool enabled;
		public WrapMode wrapMode;
		public float length;
	}

	/// <summary>Keeps the clip that plays and its time; clips have no length here, so one plays until it is stopped or another plays.</summary>
	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public WrapMode wrapMode;
		public AnimationClip clip;
		public bool playAutomatically = true;
		public string playing;
		public AnimationState this[string name]
		{
			get
			{
				if (!states.TryGetValue(name, out AnimationState s)) states[name] = s = new AnimationState { name = name, wrapMode = wrapMode };
				return s;
			}
		}
		public bool isPlaying { get { return playing != null; } }
		public bool IsPlaying(string name) { return playing == name; }
		public bool Play() { return Play(clip != null ? clip.name : "default"); }
		public bool Play(string animation) { this[animation].enabled = true; playing = animation; return true; }
		public bool Play(string animation, PlayMode mode) { return Play(animation); }
		public bool Play(PlayMode mode) { return Play(); }
		public void CrossFade(string animation) { Play(animation); }
		public void CrossFade(string animation, float fadeLength) { Play(animation); }
		public void Rewind() { foreach (AnimationState s in states.Values) s.time = 0f; }
		public void Rewind(string name) { this[name].time = 0f; }
		public void Stop() { playing = null; foreach (AnimationState s in states.Values) s.enabled = false; }
		public void Stop(string name) { this[name].enabled = false; if (playing == name) playing = null; }
		public void Sample() { }
		internal void Advance(float dt) { if (playing != null) this[playing].time += dt * this[playing].speed; }
		internal override Component CloneTo(GameObject go) { Animation a = (Animation)base.CloneTo(go); return a; }
	}

	public abstract class GUIElement : Behaviour
	{
		public bool HitTest(Vector3 screenPosition) { return GetScreenRect().Contains(new Vector2(screenPosition.x, screenPosition.y)); }
		public bool HitTest(Vector3 screenPosition, Camera camera) { return HitTest(screenPosition); }
		/// <summary>The element's screen rect: centred on the transform's viewport position, sized by its scale, moved and grown by the pixel inset.</summary>
		public virtual Rect GetScreenRect()
		{
			Vector3 p = transform.position, s = transform.localScale;
			Rect inset = PixelInset();
			float w = s.x * Screen.width, h = s.y * Screen.height;
			return new Rect(p.x * Screen.width - w * 0.5f + inset.x, p.y * Screen.height - h * 0.5f + inset.y, w + inset.width, h + inset.height);
		}
		internal virtual Rect PixelInset() { return new Rect(0, 0, 0, 0); }
	}
	public class GUITexture : GUIElement
	{
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;
		internal override Rect PixelInset() { return pixelInset; }
	}
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public class GUIText : GUIElement
	{
		public string text = "";
		public Material material = new Material();
		public Vector2 pixelOffset;
		public Font font;
		public int fontSize;
		public TextAlignment alignment;
		public TextAnchor anchor;
		public float lineSpacing = 1f;
		/// <summary>The text's screen rect, as the engine lays it out: its upper left corner at the transform's viewport position moved by the pixel offset, a glyph half the font size wide (trailing spaces draw nothing) and a line the font size high (16 pixels by default).</summary>
		public override Rect GetScreenRect()
		{
			string[] lines = (text ?? "").Split('\n');
			float size = fontSize > 0 ? fontSize : 16, w = lines.Max(l => l.TrimEnd().Length) * size * 0.5f, h = lines.Length * size * lineSpacing;
			Vector3 p = transform.position;
			return new Rect(p.x * Screen.width + pixelOffset.x, p.y * Screen.height + pixelOffset.y - h, w, h);
		}
	}

	public class Light : Behaviour { public float intensity = 1f, range = 10f; public Color color = Color.white; }

	public class ParticleEmitter : Component
	{
		public bool emit = true, enabled = true;
		public float minSize, maxSize, minEnergy, maxEnergy, minEmission, maxEmission;
		public Vector3 worldVelocity, localVelocity;
		/// <summary>How many particles it has emitted.</summary>
		public int emitted;
		public int particleCount { get { return emitted; } }
		public void Emit() { Emit((int)Math.Max(1f, maxEmission)); }
		public void Emit(int count) { emitted += count; }
		public void ClearParticles() { }
	}
	public class ParticleAnimator : Component { public bool autodestruct, doesAnimateColor; public Vector3 force, rndForce; public float damping = 1f; }
	public class ParticleRenderer : Renderer { }
	public class MeshRenderer : Renderer { }
	public class MeshFilter : Component { }
}
