// Stand-in for the Unity engine: cameras, renderers, materials, textures, text meshes, audio, legacy
// Animation, Animator and particles. Nothing is drawn or heard; what the scripts read back is computed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60, nearClipPlane = 0.3f, farClipPlane = 1000, orthographicSize = 5, depth;
		public bool orthographic;
		public Rect rect = new Rect(0, 0, 1, 1);
		public int cullingMask = -1;
		public Color backgroundColor;
		[NonSerialized] internal int renders;

		public Rect pixelRect
		{
			get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
			set { rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
		}
		public float pixelWidth { get { return pixelRect.width; } }
		public float pixelHeight { get { return pixelRect.height; } }
		public float aspect { get { Rect p = pixelRect; return p.height == 0 ? 1 : p.width / p.height; } }
		public static Camera main
		{
			get
			{
				return Engine.objects.Where(g => g && g.tag == "MainCamera" && g.activeInHierarchy)
					.Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled);
			}
		}
		public static Camera mainCamera { get { return main; } }
		public static Camera[] allCameras
		{
			get { return Engine.objects.Where(g => g && g.activeInHierarchy).SelectMany(g => g.components.OfType<Camera>()).Where(c => c.enabled).ToArray(); }
		}
		public void Render() { renders++; }

		float TanHalf { get { return (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }
		Vector3 LocalPoint(float nx, float ny, float depth)
		{
			return orthographic ? new Vector3(nx * orthographicSize * aspect, ny * orthographicSize, depth)
				: new Vector3(nx * TanHalf * aspect * depth, ny * TanHalf * depth, depth);
		}
		Vector3 ToWorld(Vector3 local) { return transform.position + transform.rotation * local; }
		void Ndc(Vector3 screen, out float nx, out float ny)
		{
			Rect p = pixelRect;
			nx = (screen.x - p.x) / p.width * 2 - 1;
			ny = (screen.y - p.y) / p.height * 2 - 1;
		}
		public Ray ScreenPointToRay(Vector3 position)
		{
			float nx, ny; Ndc(position, out nx, out ny);
			Vector3 near = ToWorld(LocalPoint(nx, ny, nearClipPlane));
			Vector3 dir = orthographic ? transform.forward : near - transform.position;
			return new Ray(near, dir);
		}
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float nx, ny; Ndc(position, out nx, out ny);
			return ToWorld(LocalPoint(nx, ny, position.z));
		}
		public Vector3 ViewportToWorldPoint(Vector3 v) { return ToWorld(LocalPoint(v.x * 2 - 1, v.y * 2 - 1, v.z)); }
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float nx = orthographic ? l.x / (orthographicSize * aspect) : l.x / (l.z * TanHalf * aspect);
			float ny = orthographic ? l.y / orthographicSize : l.y / (l.z * TanHalf);
			return new Vector3((nx + 1) / 2, (ny + 1) / 2, l.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			Rect p = pixelRect;
			return new Vector3(p.x + v.x * p.width, p.y + v.y * p.height, v.z);
		}
		internal Vector3[] Corners(float depth)
		{
			return new[] { LocalPoint(-1, -1, depth), LocalPoint(1, -1, depth), LocalPoint(1, 1, depth), LocalPoint(-1, 1, depth) }.Select(ToWorld).ToArray();
		}
	}

	public static class GeometryUtility
	{
		public static Plane[] CalculateFrustumPlanes(Camera cam)
		{
			Vector3[] n = cam.Corners(cam.nearClipPlane), f = cam.Corners(cam.farClipPlane);
			Vector3 inside = (n[0] + n[2] + f[0] + f[2]) / 4;
			Func<Vector3, Vector3, Vector3, Plane> plane = (a, b, c) =>
			{
				Vector3 normal = Vector3.Cross(b - a, c - a).normalized;
				if (Vector3.Dot(normal, inside - a) < 0) normal = -normal;
				return new Plane(normal, a);
			};
			return new[] { plane(n[0], n[3], f[0]), plane(n[1], n[2], f[1]), plane(n[0], n[1], f[0]), plane(n[3], n[2], f[3]), plane(n[0], n[1], n[2]), plane(f[0], f[1], f[2]) };
		}
		public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
		{
			foreach (Plane p in planes)
			{
				Vector3 e = bounds.extents, c = bounds.center;
				float r = e.x * Math.Abs(p.normal.x) + e.y * Math.Abs(p.normal.y) + e.z * Math.Abs(p.normal.z);
				if (p.GetDistanceToPoint(c) + r < 0) return false;
			}
			return true;
		}
	}

	public class Shader : Object { public static Shader Find(string name) { return new Shader { name = name }; } }

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}
	public class Texture2D : Texture { public Texture2D(int width, int height) { this.width = width; this.height = height; } }

	public class Material : Object
	{
		[NonSerialized] Dictionary<string, object> props = new Dictionary<string, object>();
		public Shader shader;
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; props = new Dictionary<string, object>(source.props); name = source.name; }
		internal override Object Copy() { return new Material(this); }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public void SetTexture(string propertyName, Texture texture) { props[propertyName] = texture; }
		public Texture GetTexture(string propertyName) { object v; return props.TryGetValue(propertyName, out v) ? (Texture)v : null; }
		public void SetColor(string propertyName, Color color) { props[propertyName] = color; }
		public Color GetColor(string propertyName) { object v; return props.TryGetValue(propertyName, out v) ? (Color)v : Color.white; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material shared;
		[NonSerialized] bool ownMaterial, wasVisible;
		public Material sharedMaterial { get { return shared; } set { shared = value; ownMaterial = false; } }
		public Material material
		{
			get
			{
				if (!ownMaterial) { shared = shared != null ? new Material(shared) : new Material((Shader)null); ownMaterial = true; }
				return shared;
			}
			set { shared = value; ownMaterial = true; }
		}
		public Bounds bounds
		{
			get
			{
				TextMesh text = GetComponent<TextMesh>();
				Vector3 s = transform.lossyScale;
				Vector3 size = text ? text.LocalSize() : Vector3.one;
				return new Bounds(transform.position, new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)));
			}
		}
		public bool isVisible { get { return SeenBy(Views()); } }
		static (Camera, Plane[])[] Views() { return Camera.allCameras.Select(c => (c, GeometryUtility.CalculateFrustumPlanes(c))).ToArray(); }
		bool SeenBy((Camera, Plane[])[] views)
		{
			if (!enabled || destroyed || !gameObject.activeInHierarchy) return false;
			Bounds b = bounds;
			return views.Any(v => (v.Item1.cullingMask & (1 << gameObject.layer)) != 0 && GeometryUtility.TestPlanesAABB(v.Item2, b));
		}
		internal static void UpdateVisibility()
		{
			var views = Views();
			foreach (Renderer r in Engine.objects.ToArray().Where(g => g).SelectMany(g => g.components.OfType<Renderer>()).ToArray())
			{
				bool v = r.SeenBy(views);
				if (v == r.wasVisible || r.destroyed) continue;
				r.wasVisible = v;
				r.gameObject.SendMessage(v ? "OnBecameVisible" : "OnBecameInvisible", null, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	/// <summary>Text is laid out in a fixed-width font: each character 0.5 × characterSize wide and each line
	/// characterSize × lineSpacing high, in local units; its renderer's bounds follow from that.</summary>
	[RequireComponent(typeof(MeshRenderer))]
	public class TextMesh : Component
	{
		public string text = "";
		public float characterSize = 1, lineSpacing = 1;
		public int fontSize;
		public Color color = Color.white;
		public TextAnchor anchor;
		internal Vector3 LocalSize()
		{
			string[] lines = (text ?? "").Split('\n');
			return new Vector3(lines.Max(l => l.Length) * 0.5f * characterSize, lines.Length * characterSize * lineSpacing, 0);
		}
	}

	public class AudioClip : Object
	{
		public int samples { get; private set; }
		public int channels { get; private set; }
		public int frequency { get; private set; }
		public float length { get { return frequency == 0 ? 0 : samples / (float)frequency; } }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
		}
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
		{
			return Create(name, lengthSamples, channels, frequency, stream);
		}
	}

	/// <summary>Plays nothing: a source is playing from Play (or the scheduled dspTime) for its clip's length.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool loop, mute, playOnAwake = true;
		[NonSerialized] bool playing, awoken;
		[NonSerialized] double start;
		[NonSerialized] float offset;
		public bool isPlaying
		{
			get { return playing && clip != null && (loop || AudioSettings.dspTime - start < clip.length - offset); }
		}
		public float time
		{
			get { return playing ? offset + (float)Math.Max(0, AudioSettings.dspTime - start) : offset; }
			set { offset = value; }
		}
		public void Play() { PlayScheduled(AudioSettings.dspTime); }
		public void PlayScheduled(double time) { playing = true; start = time; offset = 0; }
		public void Stop() { playing = false; offset = 0; }
		public void Pause() { offset = time; playing = false; }
		public void PlayOneShot(AudioClip c, float volumeScale = 1) { }
		internal override void EngineEnable()
		{
			if (!awoken && playOnAwake && clip != null) Play();
			awoken = true;
		}
		internal override void EngineDisable() { playing = false; }
	}

	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	/// <summary>length is the clip's length in seconds (the stand-in lets the host set it; 1 s if not given).</summary>
	public class AnimationClip : Object
	{
		public float length = 1;
		public WrapMode wrapMode;
	}

	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float time, speed = 1, weight;
		public bool enabled;
		public WrapMode wrapMode;
		public float length { get { return clip != null ? clip.length : 1; } }
		public float normalizedTime { get { return time / length; } set { time = value * length; } }
	}

	public class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;
		[NonSerialized] List<AnimationState> states;
		List<AnimationState> States { get { return states ?? (states = new List<AnimationState>()); } }
		List<string> clipNames = new List<string>();
		List<AnimationClip> clipList = new List<AnimationClip>();

		public AnimationState this[string name]
		{
			get
			{
				AnimationState s = States.FirstOrDefault(x => x.name == name);
				if (s == null)
				{
					int i = clipNames.IndexOf(name);
					AnimationClip c = i >= 0 ? clipList[i] : clip != null && clip.name == name ? clip : new AnimationClip { name = name };
					States.Add(s = new AnimationState { name = name, clip = c, wrapMode = c.wrapMode != WrapMode.Default ? c.wrapMode : wrapMode });
				}
				return s;
			}
		}
		public void AddClip(AnimationClip c, string newName) { clipNames.Add(newName); clipList.Add(c); if (clip == null) clip = c; }
		public int GetClipCount() { return clipList.Count; }
		public IEnumerator GetEnumerator() { return States.ToList().GetEnumerator(); }
		public bool isPlaying { get { return States.Any(s => s.enabled); } }
		public bool IsPlaying(string name) { return States.Any(s => s.name == name && s.enabled); }
		public bool Play() { return Play(clip != null ? clipNames.ElementAtOrDefault(clipList.IndexOf(clip)) ?? clip.name : States.Select(s => s.name).FirstOrDefault()); }
		public bool Play(string name, PlayMode mode = PlayMode.StopSameLayer)
		{
			if (name == null) return false;
			AnimationState s = this[name];
			foreach (AnimationState o in States) if (o != s) o.enabled = false;
			s.enabled = true;
			s.weight = 1;
			return true;
		}
		public void CrossFade(string name, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer) { Play(name, mode); }
		public void Stop() { foreach (AnimationState s in States) { s.enabled = false; s.time = 0; } }
		public void Stop(string name) { AnimationState s = this[name]; s.enabled = false; s.time = 0; }
		public void Rewind() { foreach (AnimationState s in States) s.time = 0; }
		public void Sample() { }
		internal override void EngineEnable() { if (playAutomatically && clip != null && !isPlaying) Play(); }
		internal override void EngineTick(float dt)
		{
			foreach (AnimationState s in States.Where(x => x.enabled).ToArray())
			{
				s.time += dt * s.speed;
				if (s.wrapMode == WrapMode.Loop) s.time = Mathf.Repeat(s.time, s.length);
				else if (s.wrapMode == WrapMode.PingPong) { }
				else if (s.time >= s.length || s.time <= 0 && s.speed < 0)
				{
					s.time = Mathf.Clamp(s.time, 0, s.length);
					if (s.wrapMode != WrapMode.ClampForever) { s.enabled = false; s.time = 0; }
				}
			}
		}
	}

	public struct AnimatorStateInfo
	{
		internal string stateName;
		public float normalizedTime;
		public bool IsName(string name) { return stateName == name || stateName != null && stateName.EndsWith("." + name); }
	}

	/// <summary>Records what the scripts ask of it: the state played last (currentState) and its parameters.</summary>
	public class Animator : Behaviour
	{
		public float speed = 1;
		[NonSerialized] public string currentState;
		[NonSerialized] public readonly List<string> statesPlayed = new List<string>();
		[NonSerialized] readonly Dictionary<int, object> parameters = new Dictionary<int, object>();
		[NonSerialized] float stateStart;
		public static int StringToHash(string name)
		{
			unchecked { int h = (int)2166136261; foreach (char c in name) h = (h ^ c) * 16777619; return h; }
		}
		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			currentState = stateName; statesPlayed.Add(stateName); stateStart = Time.time;
		}
		public void CrossFade(string stateName, float transitionDuration, int layer = -1) { Play(stateName, layer); }
		public void SetBool(string name, bool value) { parameters[StringToHash(name)] = value; }
		public void SetBool(int id, bool value) { parameters[id] = value; }
		public bool GetBool(string name) { return GetBool(StringToHash(name)); }
		public bool GetBool(int id) { object v; return parameters.TryGetValue(id, out v) && (bool)v; }
		public void SetFloat(string name, float value) { parameters[StringToHash(name)] = value; }
		public void SetFloat(int id, float value) { parameters[id] = value; }
		public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
		public float GetFloat(int id) { object v; return parameters.TryGetValue(id, out v) ? (float)v : 0; }
		public void SetInteger(string name, int value) { parameters[StringToHash(name)] = value; }
		public void SetTrigger(string name) { parameters[StringToHash(name)] = true; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
		{
			return new AnimatorStateInfo { stateName = currentState, normalizedTime = Time.time - stateStart };
		}
	}

	public class ParticleSystem : Component
	{
		public float startSize = 1, playbackSpeed = 1, duration = 5, startLifetime = 5, emissionRate = 10;
		public bool loop = true, playOnAwake = true;
		[NonSerialized] bool playing;
		[NonSerialized] float started;
		[NonSerialized] Particle[] particles = new Particle[0];
		int maxParticles = 1000;
		public bool isPlaying { get { return playing && (loop || Time.time - started < duration); } }
		public bool isStopped { get { return !isPlaying; } }
		public int particleCount { get { return particles.Length; } }
		public void Play() { playing = true; started = Time.time; }
		public void Stop() { playing = false; }
		public void Clear() { particles = new Particle[0]; }
		public void Emit(int count)
		{
			particles = particles.Concat(Enumerable.Repeat(new Particle { position = transform.position, lifetime = startLifetime, size = startSize }, count))
				.Take(maxParticles).ToArray();
		}
		public int GetParticles(Particle[] array)
		{
			int n = Math.Min(array.Length, particles.Length);
			Array.Copy(particles, array, n);
			return n;
		}
		public void SetParticles(Particle[] array, int size) { particles = array.Take(size).ToArray(); }
		public MainModule main { get { return new MainModule(this); } }
		public struct MainModule
		{
			readonly ParticleSystem ps;
			internal MainModule(ParticleSystem ps) { this.ps = ps; }
			public int maxParticles { get { return ps.maxParticles; } set { ps.maxParticles = value; } }
		}
		public struct Particle
		{
			public Vector3 position, velocity;
			public float lifetime, size;
		}
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public Vector3 localVelocity;
		public void Emit() { }
	}
}
