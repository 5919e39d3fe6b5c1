// The host's part: what Unity builds from the game's scene files and prefabs. Each level is made of the
// objects its scripts need, with the fields the scene would set; nothing here is game logic.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>Registers the levels (in build order) and the Resources prefabs.</summary>
	public static void Register()
	{
		Host.Prefab("00_GameGlobal", GameGlobalPrefab);
		Host.Level("_DownloadOBB", DownloadOBB);
		Host.Level("000splash", Splash);
		Host.Level("00Main_Calimero", MainMenu);
		RegisterMenu();
		RegisterMinigamesB();
		RegisterVillage();
		RegisterBuildings();
		RegisterMinigamesA();
		RegisterPlantation();
		RegisterMissions();
		RegisterMill();
		RegisterTutorials();
	}

	// ---- building blocks ----
	public static GameObject Obj(string name, Transform parent = null, Vector3 position = default(Vector3))
	{
		var go = new GameObject(name);
		if (parent) go.transform.parent = parent;
		go.transform.localPosition = position;
		return go;
	}

	public static T Add<T>(GameObject go) where T : Component { return (T)go.AddComponent(typeof(T)); }

	/// <summary>An orthographic GUI camera at z = -10 looking along +z, 10 units high.</summary>
	public static Camera GuiCamera(string name, string tag = "Untagged", bool enabled = true)
	{
		var go = Obj(name, null, new Vector3(0, 0, -10));
		go.tag = tag;
		var cam = Add<Camera>(go);
		cam.orthographic = true;
		cam.orthographicSize = 5;
		cam.enabled = enabled;
		return cam;
	}

	public static AudioSource Sound(string name, Transform parent = null, string tag = "Untagged", int seconds = 1)
	{
		var go = Obj(name, parent);
		go.tag = tag;
		var source = Add<AudioSource>(go);
		source.clip = AudioClip.Create(name, 44100 * seconds, 1, 44100, false);
		source.playOnAwake = false;
		return source;
	}

	public static TextMesh Text(string name, Transform parent, Vector3 position, string text = "")
	{
		var t = Add<TextMesh>(Obj(name, parent, position));
		t.text = text;
		return t;
	}

	/// <summary>A scroll list seen by cam: its box collider, the drag input and the ScrollView with its top and
	/// bottom marks.</summary>
	public static ScrollView Scroll(string name, Transform parent, Vector3 position, Camera cam, Vector3 size)
	{
		GameObject go = Obj(name, parent, position);
		Add<BoxCollider>(go).size = size;
		Add<TouchInput_ScrollView>(go).cam2d = cam;
		var scroll = Add<ScrollView>(go);
		scroll.mCam = cam;
		scroll.childrenTopPos = Obj("childrenTop", go.transform).transform;
		scroll.transformBotomPos = Obj("bottom", go.transform).transform;
		return scroll;
	}

	/// <summary>A button: a box collider seen by cam, with a GenericButton (or a subclass) on it.</summary>
	public static T Button<T>(string name, Camera cam, Transform parent, Vector3 position, int popUpLevel = 0, string label = null) where T : GenericButton
	{
		var go = Obj(name, parent, position);
		Add<BoxCollider>(go).size = new Vector3(2, 1, 1);
		var b = Add<T>(go);
		b.mCam = cam;
		b.popUpLevel = popUpLevel;
		if (label != null) Text("label", go.transform, Vector3.zero, label);
		return b;
	}
	public static GenericButton Button(string name, Camera cam, Transform parent, Vector3 position, int popUpLevel = 0, string label = null)
	{
		return Button<GenericButton>(name, cam, parent, position, popUpLevel, label);
	}

	/// <summary>The fade every screen change waits on: object tagged "transNegro" with its renderer,
	/// camera and the "cameraTransitionIN" animation (1 s).</summary>
	public static TransNegro Fade()
	{
		var go = Obj("transNegro");
		go.tag = "transNegro";
		var fade = Add<TransNegro>(go);
		fade.mRender = Add<MeshRenderer>(go);
		fade.mCamera = Add<Camera>(Obj("fadeCamera", go.transform));
		fade.mAnim = Add<Animation>(go);
		fade.mAnim.AddClip(new AnimationClip { name = "cameraTransitionIN", length = 1 }, "cameraTransitionIN");
		fade.mAnim.playAutomatically = false;
		return fade;
	}

	// ---- prefabs ----
	/// <summary>The singleton that GameGlobal keeps: GameProgress (stored in a save; the level-up rewards of each level),
	/// Translate and loopMusic with its 4 loops of 8 s.</summary>
	public static GameObject GameGlobalPrefab()
	{
		var go = new GameObject("00_GameGlobal");
		go.tag = "Singleton";
		Add<StoreInformation>(go);
		var progress = Add<GameProgress>(go);
		progress.hardMoneReward = new int[MaxLevel + 2];
		progress.softMoneReward = new int[MaxLevel + 2];
		for (int i = 2; i < MaxLevel + 2; i++) { progress.hardMoneReward[i] = 2; progress.softMoneReward[i] = 20 * i; }
		progress.loadingCam = Add<Camera>(Obj("loadingCam", go.transform));
		progress.loadingCam.enabled = false;
		Add<Translate>(go);
		var music = Add<loopMusic>(go);
		music.baseA = Sound("baseA", go.transform, "Untagged", 8);
		music.baseB = Sound("baseB", go.transform, "Untagged", 8);
		music.base01 = Sound("base01", go.transform, "Untagged", 8);
		music.base02 = Sound("base02", go.transform, "Untagged", 8);
		return go;
	}

	// ---- levels ----
	/// <summary>The first level: the expansion-file check, drawing its background.</summary>
	public static void DownloadOBB()
	{
		var go = Obj("OBBCheck");
		var cam = Add<Camera>(go);
		cam.enabled = false;
		Add<_DownloadOBB>(go).background = new Texture2D(960, 640) { name = "background" };
	}

	public static void Splash()
	{
		GuiCamera("splashCamera", "MainCamera");
		Fade();
		Add<splashScreen>(Obj("splashScreen"));
	}

	/// <summary>The main menu: play, minigames panel (above), options panel (right), Facebook and help
	/// behind the parental gate, and the Facebook dialog.</summary>
	public static void MainMenu()
	{
		Camera cam = GuiCamera("menuCamera", "MainCamera");
		Fade();
		Sound("g_click", null, "g_click");
		var menu = Add<mainScreenManager>(Obj("mainScreenManager"));
		menu.pivot = Obj("pivot").transform;
		Transform p = menu.pivot;
		menu.playButton = Button("playButton", cam, p, new Vector3(0, 0, 0), 0, "Play");
		menu.miniGamesButton = Button("miniGamesButton", cam, p, new Vector3(4, -3, 0), 0, "Minigames");
		menu.optionsButton = Button("optionsButton", cam, p, new Vector3(-4, -3, 0), 0, "Options");
		menu.faceBookButton = Button("faceBookButton", cam, p, new Vector3(-6, 3.5f, 0), 0, "f");
		menu.helpButton = Button("helpButton", cam, p, new Vector3(6, 3.5f, 0), 0, "?");
		menu.optionsBackButton = Button("optionsBackButton", cam, p, new Vector3(30 - 5, 3.5f, 0), 0, "Back");
		menu.resetButton = Button("resetButton", cam, p, new Vector3(30, 0, 0), 0, "Reset");
		menu.backMiniGamesButton = Button("backMiniGamesButton", cam, p, new Vector3(0, -20 + 3.5f, 0), 0, "Back");
		menu.mineCartButton = Button("mineCartButton", cam, p, new Vector3(-6, -20, 0), 0, "Mine cart");
		menu.moleButton = Button("moleButton", cam, p, new Vector3(-3, -20, 0), 0, "Mole");
		menu.flappyButton = Button("flappyButton", cam, p, new Vector3(0, -20, 0), 0, "Flappy");
		menu.giobattaButton = Button("giobattaButton", cam, p, new Vector3(3, -20, 0), 0, "Giobatta");
		menu.memoryButton = Button("memoryButton", cam, p, new Vector3(6, -20, 0), 0, "Memory");

		var kidsParent = Obj("kidsDialogParent", null, new Vector3(0, 0, -1));
		menu.kidsDialog = Obj("kidsDialog", kidsParent.transform);
		Add<Animator>(menu.kidsDialog);
		menu.barraDialog = Obj("barraDialog", menu.kidsDialog.transform).transform;

		menu.mDialog = Obj("facebookDialog", null, new Vector3(0, 0, -2));
		Add<Animator>(menu.mDialog);
		var dialog = Add<DialogResponse>(menu.mDialog);
		dialog.mText = Text("mText", menu.mDialog.transform, new Vector3(0, 2, 0));
		dialog.faceBookButton = Button("connectButton", cam, menu.mDialog.transform, new Vector3(-3, -2, 0), 20, "Connect");
		dialog.exitButton = Button("exitButton", cam, menu.mDialog.transform, new Vector3(3, -2, 0), 20, "X");
		dialog.kidsDialog = menu.kidsDialog;
		dialog.barraDialog = menu.barraDialog;
		menu.mDialog.SetActive(false);
	}
}
