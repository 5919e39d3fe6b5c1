// Not Unity API: the host's part. What Unity's player does from its scene files and the device, a caller
// (the tests, the example) does here: register level builders and Resources prefabs by name, build the objects
// a scene holds, run frames, and give input. The game's code never uses this class.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Host
	{
		public static readonly List<string> levelsLoaded = new List<string>();
		public static readonly List<string> openedUrls = new List<string>();
		public static readonly List<string> errors = new List<string>();
		public static readonly List<string> log = new List<string>();
		public static bool verbose, quit;

		/// <summary>Starts a new, empty player: no objects, levels or prefabs, time 0, input released, PlayerPrefs read
		/// again from dataPath (or CALIMERO_DATA_PATH, else the user's data folder).</summary>
		public static void Reset(string dataPath = null)
		{
			Engine.Reset();
			Time.Reset(); Input.Reset(); Resources.Reset(); Physics.Reset();
			levelsLoaded.Clear(); openedUrls.Clear(); errors.Clear(); log.Clear(); quit = false;
			Application.persistentDataPath = dataPath ?? Application.DefaultDataPath();
			Application.platform = RuntimePlatform.LinuxPlayer;
			Application.systemLanguage = SystemLanguage.English;
			Application.loadedLevel = -1; Application.loadedLevelName = "";
			Screen.SetResolution(960, 640, true);
			PlayerPrefs.Reload();
		}

		public static RuntimePlatform platform { set { Application.platform = value; } }
		public static SystemLanguage systemLanguage { set { Application.systemLanguage = value; } }
		public static void SetScreen(int width, int height) { Screen.SetResolution(width, height, true); }

		/// <summary>Registers a level by name; levels get build indices in the order they are registered.</summary>
		public static void Level(string name, Action build)
		{
			if (!Engine.levelOrder.Contains(name)) Engine.levelOrder.Add(name);
			Engine.levels[name] = build;
		}

		/// <summary>Registers a Resources prefab: what build makes is kept out of the scene, as an asset.</summary>
		public static GameObject Prefab(string name, Func<GameObject> build)
		{
			bool was = Engine.buildingAsset, wasDeferring = Engine.deferring;
			Engine.buildingAsset = true; Engine.deferring = true;
			try { return Engine.prefabs[name] = build(); }
			finally { Engine.buildingAsset = was; Engine.deferring = wasDeferring; }
		}

		/// <summary>Builds objects into the current level as a scene file would: Awake and OnEnable come after build returns.</summary>
		public static void Scene(Action build) { Engine.Build(build); }

		/// <summary>Loads a level at once, as the player does with the first level.</summary>
		public static void LoadLevel(string name) { Engine.LoadLevelNow(name); }

		public static void Frame(float dt = 1 / 30f) { Engine.Frame(dt); }
		public static void Run(float seconds, float dt = 1 / 30f) { for (float t = 0; t < seconds - 1e-4f; t += dt) Frame(dt); }
		public static bool RunUntil(Func<bool> done, float maxSeconds = 30, float dt = 1 / 30f)
		{
			for (float t = 0; t < maxSeconds; t += dt) { if (done()) return true; Frame(dt); }
			return done();
		}

		// ---- input ----
		public static void MoveMouse(Vector3 screenPoint) { Input.mousePosition = screenPoint; }
		public static void Press(Vector3 screenPoint, int button = 0)
		{
			Input.mousePosition = screenPoint; Input.down[button] = Input.held[button] = true;
		}
		public static void Release(int button = 0) { Input.up[button] = true; Input.held[button] = false; }
		/// <summary>Press in one frame and release in the next.</summary>
		public static void Click(Vector3 screenPoint) { Press(screenPoint); Frame(); Release(); Frame(); }
		/// <summary>The screen point where a camera sees an object's collider (or its position).</summary>
		public static Vector3 ScreenPointOf(GameObject go, Camera cam)
		{
			Collider c = go.GetComponent<Collider>();
			return cam.WorldToScreenPoint(c ? c.bounds.center : go.transform.position);
		}
		public static void ClickOn(GameObject go, Camera cam) { Click(ScreenPointOf(go, cam)); }
		public static void PressOn(GameObject go, Camera cam) { Press(ScreenPointOf(go, cam)); }
		public static void KeyDown(KeyCode k) { Input.keysDown.Add(k); Input.keysHeld.Add(k); }
		public static void KeyUp(KeyCode k) { Input.keysUp.Add(k); Input.keysHeld.Remove(k); }
		public static void Axis(string name, float value) { Input.axes[name] = value; }
		public static void ButtonDown(string name) { Input.buttonsDown.Add(name); }
		public static void Touches(params Touch[] touches) { Input.touches = touches; }
		/// <summary>The player leaves the app (paused) or comes back to it: OnApplicationPause to the scripts.</summary>
		public static void Pause(bool paused) { Engine.Broadcast("OnApplicationPause", paused); }

		// ---- what the game showed ----
		/// <summary>The texts of the TextMeshes on active objects, in scene order.</summary>
		public static IEnumerable<string> TextsShown()
		{
			return Engine.objects.Where(g => g && g.activeInHierarchy).SelectMany(g => g.components.OfType<TextMesh>())
				.Where(t => !string.IsNullOrEmpty(t.text)).Select(t => t.text);
		}

		internal static void Log(string prefix, object message)
		{
			string line = prefix + message;
			log.Add(line);
			if (verbose) Console.WriteLine(line);
		}
		internal static void Error(string message)
		{
			errors.Add(message);
			log.Add("Error: " + message);
			if (verbose) Console.Error.WriteLine("Error: " + message);
		}
	}
}
