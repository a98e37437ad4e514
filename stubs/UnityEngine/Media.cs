// Stand-in for the Unity engine (not Unity's code): legacy animation, audio, particles, renderers,
// materials and textures. Nothing is drawn or heard; clips run by time and send their events, emitted
// particles fall straight down onto the first collider, and what played is recorded.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum QueueMode { CompleteOthers, PlayNow }
	public enum PlayMode { StopSameLayer, StopAll }

	public class AnimationClip : Object
	{
		public float length = 1;
		public WrapMode wrapMode;
		internal List<AnimationEvent> events = new List<AnimationEvent>();
		public void AddEvent(AnimationEvent e) { events.Add(e); }
	}

	public class AnimationEvent
	{
		public float time;
		public string functionName;
	}

	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float time, speed = 1, weight = 1;
		public int layer;
		public bool enabled;
		public WrapMode wrapMode;
		internal HashSet<Transform> mixing = new HashSet<Transform>();
		public float length { get { return clip ? clip.length : 0; } }
		public float normalizedTime { get { return length > 0 ? time / length : 0; } set { time = value * length; } }
		public void AddMixingTransform(Transform mix) { mixing.Add(mix); }
		public void AddMixingTransform(Transform mix, bool recursive) { mixing.Add(mix); }
		public void RemoveMixingTransform(Transform mix) { mixing.Remove(mix); }
		// A copy for an instantiated object: its settings, not its playing state.
		internal AnimationState Copy() { var s = (AnimationState)MemberwiseClone(); s.enabled = false; s.time = 0; s.mixing = new HashSet<Transform>(mixing); return s; }
	}

	public class Animation : Behaviour, IEnumerable<AnimationState>
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;
		internal List<AnimationState> states = new List<AnimationState>();
		List<AnimationState> queued = new List<AnimationState>();

		// The default clip is one of the states, as in the inspector's list.
		public AnimationState this[string name]
		{
			get
			{
				AnimationState s = states.FirstOrDefault(x => x.name == name);
				if (s == null && clip && clip.name == name) { AddClip(clip, name); s = states[states.Count - 1]; }
				return s;
			}
		}
		public IEnumerator<AnimationState> GetEnumerator() { return states.ToList().GetEnumerator(); }
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }

		// Unity's part of Awake: the default clip plays when playAutomatically is set.
		internal override void OnAwake() { if (enabled && playAutomatically && clip) Play(clip.name); }
		internal override void ResetEngineState()
		{
			base.ResetEngineState();
			states = states.Select(s => s.Copy()).ToList();
			queued = new List<AnimationState>();
		}

		public void AddClip(AnimationClip c, string name)
		{
			RemoveClip(name);
			states.Add(new AnimationState { name = name, clip = c, wrapMode = c.wrapMode });
		}
		public void RemoveClip(string name) { states.RemoveAll(s => s.name == name); queued.RemoveAll(s => s.name == name); }
		public int GetClipCount() { return states.Count; }

		public bool Play() { return clip && Play(clip.name); }
		public bool Play(string name) { return Play(name, PlayMode.StopSameLayer); }
		// Stops the others (same layer or all); a state already playing goes on without rewinding.
		public bool Play(string name, PlayMode mode)
		{
			AnimationState s = this[name];
			if (s == null) { Debug.Log("The animation state " + name + " could not be played because it couldn't be found!"); return false; }
			foreach (AnimationState o in states) if (o != s && o.enabled && (mode == PlayMode.StopAll || o.layer == s.layer)) StopState(o);
			queued.Remove(s);
			s.enabled = true;
			return true;
		}
		public void CrossFade(string name) { Play(name); }
		/// <summary>
		/// Plays at once: fadeLength is ignored and nothing is blended, unlike Unity, which fades
		/// this state's weight in and the others out over that many seconds.
		/// </summary>
		public void CrossFade(string name, float fadeLength) { Play(name); }
		public void CrossFade(string name, float fadeLength, PlayMode mode) { Play(name, mode); }
		public AnimationState CrossFadeQueued(string name) { return CrossFadeQueued(name, 0.3f, QueueMode.CompleteOthers); }
		public AnimationState CrossFadeQueued(string name, float fadeLength) { return CrossFadeQueued(name, fadeLength, QueueMode.CompleteOthers); }
		// CompleteOthers starts it once nothing else plays; PlayNow starts it at once.
		public AnimationState CrossFadeQueued(string name, float fadeLength, QueueMode mode)
		{
			AnimationState s = this[name];
			if (s == null) return null;
			if (mode == QueueMode.PlayNow || !isPlaying) Play(name); else if (!queued.Contains(s)) queued.Add(s);
			return s;
		}
		public AnimationState PlayQueued(string name) { return CrossFadeQueued(name, 0, QueueMode.CompleteOthers); }
		public void Stop() { queued.Clear(); foreach (AnimationState s in states) StopState(s); }
		public void Stop(string name) { AnimationState s = this[name]; if (s != null) { queued.Remove(s); StopState(s); } }
		static void StopState(AnimationState s) { s.enabled = false; s.time = 0; }
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }
		public bool isPlaying { get { return states.Any(s => s.enabled); } }
		/// <summary>
		/// Does nothing in this stub, whereas Unity's Sample applies the current state of every
		/// enabled clip to the animated transforms.
		/// </summary>
		public void Sample() { }

		// Time runs by speed; a clip that does not loop stops at its end (or at 0 running backwards),
		// ClampForever holds its last frame, and the queue moves on once nothing plays.
		internal void Advance(float dt)
		{
			foreach (AnimationState s in states.Where(x => x.enabled).ToList())
			{
				float from = s.time;
				s.time += s.speed * dt;
				// An event whose time the clip passed this step goes to this object as a message.
				if (s.clip)
					foreach (AnimationEvent e in s.clip.events)
						if (e.time > Math.Min(from, s.time) && e.time <= Math.Max(from, s.time)) SendMessage(e.functionName);
				// Loop and PingPong clips never wrap time here, so their events fire only on the
				// first pass and PingPong never reverses; Unity repeats a looping clip's events
				// each cycle and plays PingPong back and forth.
				WrapMode w = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
				if (w == WrapMode.Loop || w == WrapMode.PingPong) continue;
				bool ended = s.speed >= 0 ? s.time >= s.length : s.time <= 0;
				if (ended && w == WrapMode.ClampForever) s.time = Mathf.Clamp(s.time, 0, s.length);
				else if (ended) StopState(s);
			}
			if (queued.Count > 0 && !isPlaying) { AnimationState next = queued[0]; queued.RemoveAt(0); Play(next.name); }
		}
	}

	public class AudioClip : Object
	{
		public float length = 1;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool mute, loop, playOnAwake = true;
		float startedAt = -1;
		// Every clip this source played, in order.
		public List<string> played = new List<string>();
		/// <summary>
		/// pitch is not used here, so a clip counts as playing for its length at any pitch, while
		/// in Unity a higher pitch shortens playback.
		/// </summary>
		public bool isPlaying { get { return startedAt >= 0 && (loop || !clip || Time.time - startedAt < clip.length); } }
		internal override void OnAwake() { if (enabled && playOnAwake && clip) Play(); }
		internal override void ResetEngineState() { base.ResetEngineState(); played = new List<string>(); startedAt = -1; }
		public void Play() { startedAt = Time.time; played.Add(clip ? clip.name : ""); Engine.Sound(this, clip); }
		public void Stop() { startedAt = -1; }
		public void Pause() { startedAt = -1; }
		public void PlayOneShot(AudioClip c) { PlayOneShot(c, 1); }
		public void PlayOneShot(AudioClip c, float volumeScale) { played.Add(c ? c.name : ""); Engine.Sound(this, c); }
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission = true, loop = true, playOnAwake = true;
		public float emissionRate = 10;
		public int particleCount { get; internal set; }
		public bool isPlaying { get; private set; }
		internal override void OnAwake() { if (playOnAwake) Play(); }
		internal override void ResetEngineState() { base.ResetEngineState(); particleCount = 0; isPlaying = false; }
		// The particles fall straight down: the first collider below is hit, once per call.
		public void Emit(int count)
		{
			particleCount += count;
			RaycastHit hit;
			if (count > 0 && Physics.Raycast(transform.position, Vector3.down, out hit, float.PositiveInfinity))
				hit.collider.gameObject.SendMessage("OnParticleCollision", gameObject, SendMessageOptions.DontRequireReceiver);
		}
		/// <summary>
		/// Only sets the flag: no particles are emitted over time and emissionRate is never read,
		/// unlike Unity, where a playing system emits on its own.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Clear() { particleCount = 0; }
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true, enabled = true;
		public int particleCount { get; internal set; }
		internal override void ResetEngineState() { base.ResetEngineState(); particleCount = 0; }
		/// <summary>
		/// particleCount here only grows until cleared, while Unity's particles die when their
		/// lifetime ends.
		/// </summary>
		public void Emit() { particleCount++; }
		public void Emit(int count) { particleCount += count; }
		public void ClearParticles() { particleCount = 0; }
	}

	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader here, unlike Unity, which returns null when no shader of
		/// that name exists.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		Color[] pixels;
		public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }
		public void SetPixel(int x, int y, Color c) { pixels[y * width + x] = c; }
		public Color GetPixel(int x, int y) { return pixels[y * width + x]; }
		public void Apply() { }
	}

	public class Material : Object
	{
		public Shader shader;
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>(), scales = new Dictionary<string, Vector2>();
		public Texture mainTexture;
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			shader = source.shader; mainTexture = source.mainTexture; colors = new Dictionary<string, Color>(source.colors);
			offsets = new Dictionary<string, Vector2>(source.offsets); scales = new Dictionary<string, Vector2>(source.scales);
		}
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public void SetColor(string name, Color c) { colors[name] = c; }
		public Color GetColor(string name) { Color c; return colors.TryGetValue(name, out c) ? c : Color.white; }
		public void SetTextureOffset(string name, Vector2 v) { offsets[name] = v; }
		public Vector2 GetTextureOffset(string name) { Vector2 v; return offsets.TryGetValue(name, out v) ? v : Vector2.zero; }
		public void SetTextureScale(string name, Vector2 v) { scales[name] = v; }
		public Vector2 GetTextureScale(string name) { Vector2 v; return scales.TryGetValue(name, out v) ? v : new Vector2(1, 1); }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material shared, instance;
		public Material sharedMaterial { get { return shared; } set { shared = value; instance = null; } }
		public Material material
		{
			get { if (instance == null && shared != null) instance = new Material(shared) { name = shared.name + " (Instance)" }; return instance; }
			set { shared = instance = value; }
		}
		// A copy's shared material is the original's current one.
		internal override void ResetEngineState() { base.ResetEngineState(); shared = instance ?? shared; instance = null; }
		public bool isVisible { get; internal set; }
		/// <summary>
		/// A fixed unit-size box around the object's position, not the box around the rendered mesh
		/// that Unity gives.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.one); } }
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	// Drawn before OnGUI: pixelInset placed from the object's viewport position, grown by its scale.
	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Rect pixelInset;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		internal ScreenItem Item()
		{
			Vector3 p = transform.position, s = transform.localScale;
			float w = pixelInset.width + s.x * Screen.width, h = pixelInset.height + s.y * Screen.height;
			float x = p.x * Screen.width + pixelInset.x - s.x * Screen.width / 2, y = p.y * Screen.height + pixelInset.y - s.y * Screen.height / 2;
			return new ScreenItem { kind = "guitexture", rect = new Rect(x, Screen.height - y - h, w, h), text = texture ? texture.name : "" };
		}
	}

	public static partial class Engine
	{
		// Every sound played: "object: clip".
		public static readonly List<string> Sounds = new List<string>();
		internal static void Sound(AudioSource s, AudioClip c) { Sounds.Add(s.name + ": " + (c ? c.name : "")); }
		// The enabled GUITextures on active objects, as screen items (GUI draws them first).
		internal static List<ScreenItem> GUITextureItems()
		{
			return Live<GUITexture>().Where(g => g.enabled).Select(g => g.Item()).ToList();
		}
		static partial void ResetMedia() { Sounds.Clear(); }
		static partial void AfterUpdate()
		{
			foreach (Animation a in Live<Animation>()) if (a.enabled) a.Advance(Time.deltaTime);
		}
	}
}
