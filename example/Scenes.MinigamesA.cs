// The host's part for the minigame select screens (all five games), whack-a-mole and memory cards.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Each call registers a lambda or method group with Host, so no object is built here; the
	/// scene or prefab is built only when Host invokes that factory.
	/// </summary>
	public static void RegisterMinigamesA()
	{
		// The first type argument is the screen script and the second the badge script. The string
		// names the screen script's field that receives the tutorial component: "mTuto01" for the
		// mole screen and "mTuto" for the other four.
		Host.Level("carretaSelectLevel", () => SelectLevelScreen<GUI_Select_Level_Carreta, SelectObjectLevelMinecart>("mTuto"));
		Host.Level("moleSelectLevel", () => SelectLevelScreen<GUI_Select_Level_Mole, SelectObjectLevelMole>("mTuto01"));
		Host.Level("flappySelectLevel", () => SelectLevelScreen<GUI_Select_Level_Flappy, SelectObjectLevelFlappy>("mTuto"));
		Host.Level("gioSelectLevel", () => SelectLevelScreen<GUI_Select_Level_Gio, SelectObjectLeveGiobatta>("mTuto"));
		Host.Level("memorySelectLevel", () => SelectLevelScreen<GUI_Select_Level_Memory, SelectObjectLevelmemory>("mTuto"));
		Host.Level("mole_game", MoleGame);
		Host.Level("memory_game", MemoryGame);
		Host.Prefab("mole_01", () => MolePrefab<mole01>("mole_01"));
		Host.Prefab("mole_02", () => MolePrefab<mole02>("mole_02"));
		Host.Prefab("mole_03", () => MolePrefab<mole03>("mole_03"));
		Host.Prefab("mole_04", () => MolePrefab<mole04>("mole_04"));
		// mole_05 and mole_06 have no script of their own in the game: plain one-hit moles with other art.
		Host.Prefab("mole_05", () => MolePrefab<mole01>("mole_05"));
		Host.Prefab("mole_06", () => MolePrefab<mole01>("mole_06"));
		// Each foreach iteration gets its own abc, so the three lambdas build "mole_07a",
		// "mole_07b" and "mole_07c" respectively, all with the mole07 script.
		foreach (string abc in new[] { "a", "b", "c" }) Host.Prefab("mole_07" + abc, () => MolePrefab<mole07>("mole_07" + abc));
		Host.Prefab("Carta", CartaPrefab);
	}

	/// <summary>Sets a script's fields by name, as the scene file does.</summary>
	static void SetFields(Component c, params object[] namesAndValues)
	{
		// The array is read in name/value pairs, with names at even indexes and values at the
		// following odd ones. An odd length makes the last namesAndValues[i + 1] throw
		// IndexOutOfRangeException. Each name must match a public field on the component's runtime
		// type exactly as spelled.
		for (int i = 0; i < namesAndValues.Length; i += 2)
			c.GetType().GetField((string)namesAndValues[i]).SetValue(c, namesAndValues[i + 1]);
	}

	/// <summary>A text under a parent that plays the "textScaleUp" animator state.</summary>
	static TextMesh ScaledText(string name, Transform parent, Vector3 position)
	{
		// The Animator sits on the "_parent" wrapper rather than the text, and the text sits at
		// the wrapper's origin, so the parent's animation moves and scales the text.
		var p = Obj(name + "_parent", parent, position);
		Add<Animator>(p);
		return Text(name, p.transform, Vector3.zero);
	}

	/// <summary>"00Music2D" with one sound per child.</summary>
	static void MusicSounds(params string[] names)
	{
		// Each call creates a new "00Music2D" object, and every named sound becomes a child of it.
		Transform music = Obj("00Music2D").transform;
		foreach (string n in names) Sound(n, music);
	}

	static Camera MainPerspectiveCamera(Vector3 position)
	{
		// The "MainCamera" tag is what Unity's Camera.main looks up.
		var go = Obj("Main Camera", null, position);
		go.tag = "MainCamera";
		return Add<Camera>(go);
	}

	/// <summary>A select screen: level buttons 1-4 with their transparent covers and locks, the chosen level's texts,
	/// play and home, the how-to slides (on their own camera, 4 screens) and the level badge.</summary>
	static void SelectLevelScreen<TGui, TBadge>(string tutoField) where TGui : MonoBehaviour where TBadge : MonoBehaviour
	{
		// The same GUI camera is passed to every Button built below.
		Camera cam = GuiCamera("guiCam", "guiCam");
		Fade();
		Sound("g_click", null, "g_click");
		Transform p = Obj("GUI_Select_Level").transform;
		var gui = Add<TGui>(p.gameObject);
		SetFields(gui, "Easy_Text", ScaledText("Easy_Text", p, new Vector3(0, 3, 0)),
			"level_X_num_Text", ScaledText("level_X_num_Text", p, new Vector3(-2, 2, 0)),
			"Stars_count_Text", ScaledText("Stars_count_Text", p, new Vector3(2, 2, 0)),
			"playButton", Button("playButton", cam, p, new Vector3(5, -3.5f, 0), 0, "Play"),
			"homeButton", Button("homeButton", cam, p, new Vector3(-5, -3.5f, 0), 0, "Home"));
		// Button x is -7.5 + 3 * i, so buttons 1-4 land at -4.5, -1.5, 1.5 and 4.5: spaced 3 apart
		// and centred on 0.
		for (int i = 1; i <= 4; i++)
		{
			GenericButton level = Button("level0" + i + "Button", cam, p, new Vector3(-7.5f + 3 * i, 0, 0), 0, "" + i);
			SetFields(gui, "level0" + i + "Button", level, "transparent0" + i, Add<MeshRenderer>(Obj("transparent0" + i, level.transform)));
			// Locks are numbered one below the button they sit on, so level02 holds lock01 and
			// level04 holds lock03. Button 1 gets no lock, which makes three locks in all.
			if (i > 1) SetFields(gui, "lock0" + (i - 1), Obj("lock0" + (i - 1), level.transform));
		}

		// The tutorial camera sits at x 50, clear of the select screen. Its screens are its
		// children at local z 10, in front of it.
		var tutoCam = Add<Camera>(Obj("tutorial", null, new Vector3(50, 0, -10)));
		tutoCam.orthographic = true;
		var tuto = Add<TutorialMiniGames>(tutoCam.gameObject);
		tuto.screens = new Transform[4];
		// The screens are numbered from zero ("screen00" to "screen03"), unlike the level buttons,
		// which start at 01.
		for (int i = 0; i < 4; i++) tuto.screens[i] = Obj("screen0" + i, tutoCam.transform, new Vector3(0, 0, 10)).transform;
		SetFields(gui, tutoField, tuto);

		var badge = Add<TBadge>(Obj("levelBadge", p, new Vector3(0, -2, 0)));
		SetFields(badge, "mRender", Add<MeshRenderer>(badge.gameObject));
		// The (Shader)null cast picks the Material(Shader) constructor over Material(Material).
		// The badge gets material01-material04, named level01-level04.
		for (int i = 1; i <= 4; i++) SetFields(badge, "material0" + i, new Material((Shader)null) { name = "level0" + i });
	}

	/// <summary>A minigame's GUI on the "guiCam" camera: the in-game HUD (on hud, with its texts in GUI_inGame), the
	/// pause menu and the reward screen, wired to gui (GUIMole or GUIMemory).</summary>
	static void MinigameGui(Camera cam, MonoBehaviour gui, MonoBehaviour hud, Component manager)
	{
		// The HUD, pause menu and reward screen are all children of the GUI camera. The HUD sits
		// at local z 10, and the two overlays at z 9, one unit nearer.
		Transform c = cam.transform;
		GameObject inGame = Obj("GUI_inGame", c, new Vector3(0, 0, 10));
		TextMesh stars = Text("estrellasText", inGame.transform, new Vector3(-6, 4, 0), "0");
		Text("shadow", stars.transform, Vector3.zero, "0");
		var plus = Obj("plusText", inGame.transform, new Vector3(-6, 3, 0));
		Add<Animator>(plus);
		Text("plus", plus.transform, Vector3.zero, "+5");
		SetFields(hud, "mSceneManager", manager, "estrellasText", stars, "plusText", plus,
			"timeText", Text("timeText", inGame.transform, new Vector3(0, 4, 0)),
			"timeTextShadow", Text("timeTextShadow", inGame.transform, new Vector3(0, 4, 0)));
		// Only the whack-a-mole HUD gets the "-5" lessObject text; the memory HUD has no such
		// field set.
		if (hud is GUIMoleIngame) SetFields(hud, "lessObject", Text("lessObject", inGame.transform, new Vector3(1.5f, 4, 0), "-5").gameObject);

		GameObject pause = Obj("GUI_pauseMenu", c, new Vector3(0, 0, 9));
		GameObject reward = Obj("rewardScreen", c, new Vector3(0, 0, 9));
		var levelParent = Add<Animator>(Obj("level_X_parent", reward.transform, new Vector3(0, 2, 0)));
		var totalParent = Add<Animator>(Obj("Total_num_Text_Parent", reward.transform, new Vector3(0, -1, 0)));
		// Field names are passed exactly as the gui script declares them, spelling included,
		// because SetFields looks each one up by name.
		SetFields(gui, "GUI_inGame", inGame, "GUI_pauseMenu", pause, "rewardScreen", reward,
			"pauseButton", Button("pauseButton", cam, inGame.transform, new Vector3(6, 4, 0), 0, "II"),
			"resumePauseButton", Button("resumePauseButton", cam, pause.transform, new Vector3(0, 1, 0), 2, "Resume"),
			"resartPauseButton", Button("resartPauseButton", cam, pause.transform, new Vector3(0, -0.5f, 0), 2, "Restart"),
			"homePauseButton", Button("homePauseButton", cam, pause.transform, new Vector3(0, -2, 0), 2, "Home"),
			"continueRewardButton", Button("continueRewardButton", cam, reward.transform, new Vector3(3, -3.5f, 0), 3, "Continue"),
			"homeButton", Button("homeButton", cam, reward.transform, new Vector3(-3, -3.5f, 0), 3, "Home"),
			"level_X_parent", levelParent, "Total_num_Text_Parent", totalParent,
			"easy_text", Text("easy_text", levelParent.transform, new Vector3(-2, 0, 0)),
			"level_X_Text", Text("level_X_Text", levelParent.transform, new Vector3(1, 0, 0), "Level").transform,
			"level_X_numText", Text("level_X_numText", levelParent.transform, new Vector3(2.5f, 0, 0)).transform,
			"stars_count_Text", Text("stars_count_Text", reward.transform, new Vector3(0, 0.5f, 0)),
			"total_num_Text", Text("total_num_Text", totalParent.transform, Vector3.zero));
		// Pause and reward are hidden only after their children have been wired. They start
		// inactive, while GUI_inGame stays visible.
		pause.SetActive(false);
		reward.SetActive(false);
	}

	/// <summary>Whack-a-mole: nine holes in three rows seen from above and in front, the manager "SM" and the GUI.</summary>
	public static void MoleGame()
	{
		// The camera sits 8 up and 10 back, pitched 40° down toward the holes.
		Camera main = MainPerspectiveCamera(new Vector3(0, 8, -10));
		main.transform.eulerAngles = new Vector3(40, 0, 0);
		Fade();
		Sound("g_click", null, "g_click");
		MusicSounds("building_done", "ui_point_count", "ui_score_highlight");
		var sm = Obj("SM");
		sm.tag = "SM";
		var manager = Add<moleManager>(sm);
		manager.platforms = new molePlatform[9];
		for (int i = 0; i < 9; i++)
		{
			// x = -4 + 4 * (i % 3) gives the column and z = 4 * (i / 3), using integer division,
			// gives the row. For example, i 0 is at (-4, 0, 0), i 4 at (0, 0, 4) and i 8 at (4, 0,
			// 8).
			var hole = Add<molePlatform>(Obj("hole0" + (i + 1), null, new Vector3(-4 + 4 * (i % 3), 0, 4 * (i / 3))));
			hole.toPlaceObject = Obj("toPlaceObject", hole.transform).transform;
			hole.graphicObject = Obj("hole", hole.transform).transform;
			Add<MeshRenderer>(hole.graphicObject.gameObject);
			manager.platforms[i] = hole;
		}
		Camera cam = GuiCamera("guiCam", "guiCam");
		// Moving the GUI camera to x 100 keeps its buttons away from the holes.
		cam.transform.position = new Vector3(100, 0, -10);
		// Both GUIMole and GUIMoleIngame live on the GUI camera's own object, and the HUD is given
		// the moleManager.
		MinigameGui(cam, Add<GUIMole>(cam.gameObject), Add<GUIMoleIngame>(cam.gameObject), manager);
	}

	/// <summary>A mole: its script, a box collider, renderer, touched material, particle, hit sounds and "HIT"/"Idle".</summary>
	static GameObject MolePrefab<T>(string name) where T : moleGeneric
	{
		var go = Obj(name);
		// A 1.5-unit cube collider is the mole's hit area.
		Add<BoxCollider>(go).size = new Vector3(1.5f, 1.5f, 1.5f);
		Add<MeshRenderer>(go);
		T mole = Add<T>(go);
		mole.mTouchedMat = new Material((Shader)null) { name = "touched" };
		mole.mParticle = Add<ParticleSystem>(Obj("particle", go.transform));
		mole.hit01 = Sound("hit01", go.transform);
		mole.hit02 = Sound("hit02", go.transform);
		mole.mAnim = Add<Animation>(go);
		// The clips are empty and registered under the names "Idle" and "HIT"; only HIT is given a
		// length of 0.3 seconds.
		mole.mAnim.AddClip(new AnimationClip { name = "Idle" }, "Idle");
		mole.mAnim.AddClip(new AnimationClip { name = "HIT", length = 0.3f }, "HIT");
		// Only mole03 gets a hitFail sound, set by name through SetFields.
		if (mole is mole03) SetFields(mole, "hitFail", Sound("hitFail", go.transform));
		return go;
	}

	/// <summary>Memory cards: the camera the deal moves back, "SM" with CardsManager and generateCards (12 pictures),
	/// the sounds and the GUI, with the HUD on "guiConstruct".</summary>
	public static void MemoryGame()
	{
		// This camera keeps the default rotation, so it looks down +z from 20 units back.
		MainPerspectiveCamera(new Vector3(0, 0, -20));
		Fade();
		Sound("g_click", null, "g_click");
		MusicSounds("Card_drop", "Card_drop2", "Card_hide", "Card_show", "building_done", "ui_exp_star", "ui_point_count", "ui_score_highlight");
		var sm = Obj("SM");
		sm.tag = "SM";
		// generateCards and CardsManager share the "SM" object.
		var cards = Add<generateCards>(sm);
		var manager = Add<CardsManager>(sm);
		cards.easyImages = new Texture2D[12];
		for (int i = 0; i < 12; i++) cards.easyImages[i] = new Texture2D(64, 64) { name = "picture" + i };
		// The chained assignment gives the medium and both hard arrays one shared empty array, so
		// only the easy set holds the 12 64×64 pictures.
		cards.mediumImages = cards.hardImages = cards.hard_Images = new Texture2D[0];
		Camera cam = GuiCamera("guiCam", "guiCam");
		cam.transform.position = new Vector3(100, 0, -10);
		// Unlike the mole game, the memory HUD lives on a tagged "guiConstruct" child of the GUI
		// camera rather than on the camera itself.
		var hud = Obj("guiConstruct", cam.transform);
		hud.tag = "guiConstruct";
		MinigameGui(cam, Add<GUIMemory>(cam.gameObject), Add<GUIMemoryIngame>(hud), manager);
	}

	/// <summary>A card on layer 4 (the manager clicks through mask 16): its picture renderer and two particles.</summary>
	static GameObject CartaPrefab()
	{
		var go = Obj("Carta");
		// Layer 4 corresponds to bit 1 << 4 = 16, the mask value in the summary.
		go.layer = 4;
		Add<BoxCollider>(go).size = new Vector3(8, 8, 0.2f);
		var carta = Add<Carta>(go);
		carta.imageRenderer = Add<MeshRenderer>(Obj("image", go.transform));
		carta.particle = Add<ParticleSystem>(Obj("particle", go.transform));
		carta.particleSingle = Add<ParticleSystem>(Obj("particleSingle", go.transform));
		// Both particle objects start inactive.
		carta.particle.gameObject.SetActive(false);
		carta.particleSingle.gameObject.SetActive(false);
		return go;
	}
}
