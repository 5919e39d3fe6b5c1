// Stand-in for the Unity engine: Time, Input, Screen, Application, PlayerPrefs (kept in a file under
// persistentDataPath), Resources, Debug, QualitySettings, AudioSettings, GUI and WWW.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		static float dt, unscaledDt, scaledTime, realTime;
		internal static bool inFixedStep;
		public static float timeScale = 1;
		public static float fixedDeltaTime = 0.02f;
		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : dt; } }
		public static float unscaledDeltaTime { get { return unscaledDt; } }
		public static float time { get { return scaledTime; } }
		/// <summary>
		/// Advances only by the per-frame step passed to BeginFrame, unlike Unity, where this reads
		/// the wall clock and moves on within a frame.
		/// </summary>
		public static float realtimeSinceStartup { get { return realTime; } }
		public static int frameCount { get; private set; }
		internal static void BeginFrame(float unscaled)
		{
			frameCount++;
			unscaledDt = unscaled;
			dt = unscaled * timeScale;
			scaledTime += dt;
			realTime += unscaled;
		}
		internal static void Reset() { dt = unscaledDt = scaledTime = realTime = 0; frameCount = 0; timeScale = 1; fixedDeltaTime = 0.02f; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
		public int tapCount;
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		Mouse0 = 323, Mouse1, Mouse2
	}

	public static class Input
	{
		internal static readonly bool[] held = new bool[3], down = new bool[3], up = new bool[3];
		internal static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static readonly HashSet<string> buttonsDown = new HashSet<string>();
		internal static Touch[] touches = new Touch[0];
		public static Vector3 mousePosition { get; internal set; }
		public static bool GetMouseButton(int b) { return held[b]; }
		public static bool GetMouseButtonDown(int b) { return down[b]; }
		public static bool GetMouseButtonUp(int b) { return up[b]; }
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int i) { return touches[i]; }
		public static bool GetKey(KeyCode k) { return keysHeld.Contains(k); }
		public static bool GetKeyDown(KeyCode k) { return keysDown.Contains(k); }
		public static bool GetKeyUp(KeyCode k) { return keysUp.Contains(k); }
		public static bool GetKey(string name) { return GetKey(Key(name)); }
		public static bool GetKeyDown(string name) { return GetKeyDown(Key(name)); }
		public static bool GetKeyUp(string name) { return GetKeyUp(Key(name)); }
		public static bool anyKey { get { return keysHeld.Count > 0 || held.Any(h => h); } }
		public static bool anyKeyDown { get { return keysDown.Count > 0 || down.Any(d => d); } }
		/// <summary>
		/// An axis that was never set gives 0 here, whereas Unity throws an ArgumentException for
		/// an axis not set up in the Input Manager.
		/// </summary>
		public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0; }
		public static bool GetButtonDown(string name) { return buttonsDown.Contains(name); }

		static KeyCode Key(string name)
		{
			switch (name)
			{
				case "up": return KeyCode.UpArrow;
				case "down": return KeyCode.DownArrow;
				case "left": return KeyCode.LeftArrow;
				case "right": return KeyCode.RightArrow;
				case "space": return KeyCode.Space;
				case "return": return KeyCode.Return;
				case "escape": return KeyCode.Escape;
			}
			if (name.Length == 1 && char.IsLetterOrDigit(name[0])) return char.IsDigit(name[0]) ? KeyCode.Alpha0 + (name[0] - '0') : (KeyCode)char.ToLowerInvariant(name[0]);
			throw new ArgumentException("Input Key named: " + name + " is unknown");
		}

		internal static void EndFrame()
		{
			Array.Clear(down, 0, 3); Array.Clear(up, 0, 3);
			keysDown.Clear(); keysUp.Clear(); buttonsDown.Clear();
			touches = touches.Where(t => t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled)
				.Select(t => { t.phase = TouchPhase.Stationary; t.deltaPosition = Vector2.zero; return t; }).ToArray();
		}
		internal static void Reset()
		{
			EndFrame(); Array.Clear(held, 0, 3); keysHeld.Clear(); axes.Clear(); touches = new Touch[0]; mousePosition = Vector3.zero;
		}
	}

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }
	public static class Screen
	{
		public static int width { get; internal set; } = 960;
		public static int height { get; internal set; } = 640;
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
		public static bool autorotateToPortrait, autorotateToPortraitUpsideDown, autorotateToLandscapeLeft = true, autorotateToLandscapeRight = true;
		/// <summary>
		/// The fullscreen argument is ignored; Unity also switches fullscreen mode.
		/// </summary>
		public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
		Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
		Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
		Ukrainian, Vietnamese, Unknown
	}

	public static class Application
	{
		public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.LinuxPlayer;
		public static SystemLanguage systemLanguage { get; internal set; } = SystemLanguage.English;
		public static int targetFrameRate = -1;
		public static bool runInBackground;
		public static int loadedLevel { get; internal set; } = -1;
		public static string loadedLevelName { get; internal set; } = "";
		public static string persistentDataPath { get; internal set; } = DefaultDataPath();
		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
		public static string dataPath { get { return AppContext.BaseDirectory; } }
		/// <summary>
		/// Always true, unlike Unity, where it is false in the editor outside play mode.
		/// </summary>
		public static bool isPlaying { get { return true; } }
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
		public static void LoadLevel(int index)
		{
			if (index >= 0 && index < Engine.levelOrder.Count) LoadLevel(Engine.levelOrder[index]);
			else Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings.");
		}
		/// <summary>
		/// Only records the address in Host.openedUrls; Unity opens it in the system browser.
		/// </summary>
		public static void OpenURL(string url) { Host.openedUrls.Add(url); }
		public static void Quit() { Host.quit = true; }
		internal static string DefaultDataPath()
		{
			string p = Environment.GetEnvironmentVariable("CALIMERO_DATA_PATH");
			return string.IsNullOrEmpty(p) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Calimero") : p;
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> prefs;
		static string File { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
		static Dictionary<string, string> Prefs
		{
			get
			{
				if (prefs == null)
					prefs = System.IO.File.Exists(File)
						? JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(File))
						: new Dictionary<string, string>();
				return prefs;
			}
		}
		internal static void Reload() { prefs = null; }
		/// <summary>
		/// Writes the whole JSON file on every set, whereas Unity keeps changes in memory until
		/// Save or quit.
		/// </summary>
		static void Set(string key, string value) { Prefs[key] = value; Save(); }
		static string Get(string key, char kind) { string v; return Prefs.TryGetValue(key, out v) && v[0] == kind ? v.Substring(2) : null; }
		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { Prefs.Remove(key); Save(); }
		public static void DeleteAll() { Prefs.Clear(); Save(); }
		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			System.IO.File.WriteAllText(File, JsonSerializer.Serialize(Prefs));
		}
		public static void SetInt(string key, int value) { Set(key, "i:" + value); }
		public static void SetFloat(string key, float value) { Set(key, "f:" + value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, "s:" + value); }
		public static int GetInt(string key, int defaultValue = 0) { string v = Get(key, 'i'); return v == null ? defaultValue : int.Parse(v); }
		public static float GetFloat(string key, float defaultValue = 0)
		{
			string v = Get(key, 'f'); return v == null ? defaultValue : float.Parse(v, System.Globalization.CultureInfo.InvariantCulture);
		}
		public static string GetString(string key, string defaultValue = "") { return Get(key, 's') ?? defaultValue; }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> art = new Dictionary<string, Object>();
		internal static void Reset() { art.Clear(); }
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		/// <summary>The scene's objects of a type, active or not (the stand-in lists no assets here).</summary>
		public static Object[] FindObjectsOfTypeAll(Type type) { return Engine.Find(type, true); }
		public static Object Load(string path, Type type)
		{
			GameObject prefab;
			if (Engine.prefabs.TryGetValue(path, out prefab) && type.IsAssignableFrom(typeof(GameObject))) return prefab;
			Object a;
			string key = type.Name + ":" + path;
			if (art.TryGetValue(key, out a)) return a;
			// A path with no asset still gets a new blank texture, material or one-second silent
			// clip, where Unity returns null.
			if (type == typeof(Texture2D) || type == typeof(Texture)) a = new Texture2D(1, 1);
			else if (type == typeof(Material)) a = new Material((Shader)null);
			else if (type == typeof(AudioClip)) a = AudioClip.Create(path, 44100, 1, 44100, false);
			if (a == null) return null;
			a.name = path;
			return art[key] = a;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Host.Log("", message); }
		public static void LogWarning(object message) { Host.Log("Warning: ", message); }
		public static void LogError(object message) { Host.Error(message + ""); }
		public static void LogException(Exception e) { Host.Error(e.ToString()); }
		/// <summary>
		/// Both draw methods are empty here; Unity draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0, bool depthTest = true) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color = default(Color), float duration = 0) { }
	}

	public static class QualitySettings { public static int vSyncCount = 1; }

	public static class AudioSettings
	{
		/// <summary>
		/// Follows the frame-stepped realtimeSinceStartup, not an audio-hardware clock as in Unity,
		/// and the rate is fixed rather than read from the output device.
		/// </summary>
		public static double dspTime { get { return Time.realtimeSinceStartup; } }
		public static int outputSampleRate { get { return 44100; } }
	}

	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }
	public static class GUI
	{
		/// <summary>What OnGUI drew this frame: the stand-in records it instead of drawing.</summary>
		public static readonly List<KeyValuePair<Rect, Texture>> drawn = new List<KeyValuePair<Rect, Texture>>();
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode = ScaleMode.StretchToFill, bool alphaBlend = true, float imageAspect = 0)
		{
			// The scale mode, alpha blending and aspect arguments are ignored; nothing is drawn.
			drawn.Add(new KeyValuePair<Rect, Texture>(position, image));
		}
	}

	/// <summary>Reads file:// addresses and plain paths at once; an http(s) address reads the file of the same host and
	/// path under the folder that CALIMERO_WWW_ROOT names (no network is reached), arriving over DownloadSeconds.</summary>
	public sealed class WWW : IDisposable
	{
		/// <summary>Not Unity API: how long an http(s) download takes here.</summary>
		public static float DownloadSeconds = 1;
		readonly float start = Time.realtimeSinceStartup, duration;
		public readonly string url;
		public byte[] bytes { get; private set; }
		public string error { get; private set; }
		public bool isDone { get { return progress >= 1; } }
		public float progress { get { return duration <= 0 ? 1 : Mathf.Clamp01((Time.realtimeSinceStartup - start) / duration); } }
		public string text { get { return bytes == null ? "" : System.Text.Encoding.UTF8.GetString(bytes); } }
		public WWW(string url)
		{
			this.url = url;
			string path = url;
			if (url.StartsWith("file://")) path = url.Substring(7);
			else if (url.StartsWith("http://") || url.StartsWith("https://"))
			{
				string root = Environment.GetEnvironmentVariable("CALIMERO_WWW_ROOT");
				var u = new Uri(url);
				path = string.IsNullOrEmpty(root) ? null : Path.Combine(root, u.Host + u.AbsolutePath);
				duration = DownloadSeconds;
			}
			try
			{
				if (path == null) error = "Could not resolve host: " + new Uri(url).Host;
				else bytes = System.IO.File.ReadAllBytes(path);
			}
			catch (Exception e) { error = e.Message; }
		}
		/// <summary>
		/// The version is ignored and nothing is cached, unlike Unity, which reuses a cached copy
		/// of the same version.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }
		public void Dispose() { }
	}
}
