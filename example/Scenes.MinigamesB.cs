// The host's part for three minigames: flappy ("flappyGame"), the mine cart ("carretaGame02") and Giobatta's
// deliveries ("giobattaGame"), each built from the objects its scripts need; art is a blank placeholder.
using UnityEngine;

public static partial class Scenes
{
	public static void RegisterMinigamesB()
	{
		Host.Level("flappyGame", FlappyGame);
		Host.Level("carretaGame02", CarretaGame);
		Host.Level("giobattaGame", GiobattaGame);
		Host.Prefab("GioPackage", GioPackage);
	}

	// ---- shared by the three games ----
	/// <summary>The fade, the click sound and "00Music2D" with one AudioSource per name.</summary>
	static void MinigameCommon(params string[] sounds)
	{
		Fade();
		Sound("g_click", null, "g_click");
		Transform music = Obj("00Music2D").transform;
		foreach (string s in sounds) Sound(s, music);
	}

	public static GameObject Box(string name, Transform parent, Vector3 position, Vector3 size, int layer = 0, bool trigger = false)
	{
		GameObject go = Obj(name, parent, position);
		go.layer = layer;
		BoxCollider box = Add<BoxCollider>(go);
		box.size = size;
		box.isTrigger = trigger;
		return go;
	}

	/// <summary>A TextMesh with its shadow as child 0 (the HUD texts the GUIs copy into their first child).</summary>
	static TextMesh Shadowed(string name, Transform parent, Vector3 position)
	{
		TextMesh text = Text(name, parent, position);
		Text("shadow", text.transform, new Vector3(0.05f, -0.05f, 0.1f));
		return text;
	}

	/// <summary>The GUI camera (tag guiCam) with the in-game HUD, pause menu and reward screen that GUIFlappy, GUICarreta
	/// and GUIGiobatta share under the same field names.</summary>
	static T MinigameGui<T>(out Camera cam) where T : MonoBehaviour
	{
		cam = GuiCamera("guiCam", "guiCam");
		cam.transform.position = new Vector3(0, 200, -10); // away from the game's colliders
		T gui = Add<T>(cam.gameObject);
		dynamic g = gui;
		Transform t = cam.transform;
		GameObject inGame = Obj("GUI_inGame", t, new Vector3(0, 0, 10)), pause = Obj("GUI_pauseMenu", t, new Vector3(0, 0, 9)), reward = Obj("rewardScreen", t, new Vector3(0, 0, 8));
		g.GUI_inGame = inGame;
		g.GUI_pauseMenu = pause;
		g.rewardScreen = reward;
		g.pauseButton = Button("pauseButton", cam, inGame.transform, new Vector3(6.5f, 4.2f, 0), 1, "||");
		g.resumePauseButton = Button("resumePauseButton", cam, pause.transform, new Vector3(0, 2, 0), 2, "Resume");
		g.resartPauseButton = Button("resartPauseButton", cam, pause.transform, new Vector3(0, 0, 0), 2, "Restart");
		g.homePauseButton = Button("homePauseButton", cam, pause.transform, new Vector3(0, -2, 0), 2, "Home");
		g.continueRewardButton = Button("continueRewardButton", cam, reward.transform, new Vector3(3, -3.5f, 0), 3, "Continue");
		g.homeButton = Button("homeButton", cam, reward.transform, new Vector3(-3, -3.5f, 0), 3, "Home");
		g.easy_text = Text("easy_text", reward.transform, new Vector3(0, 3.5f, 0));
		g.stars_count_Text = Text("stars_count_Text", reward.transform, new Vector3(0, 2, 0));
		Animator level = Add<Animator>(Obj("level_X_parent", reward.transform, new Vector3(-2, 0.5f, 0)));
		g.level_X_parent = level;
		g.level_X_Text = Text("level_X_Text", level.transform, Vector3.zero, "Level").transform;
		g.level_X_numText = Text("level_X_numText", level.transform, new Vector3(2, 0, 0)).transform;
		Animator total = Add<Animator>(Obj("Total_num_Text_Parent", reward.transform, new Vector3(0, -1, 0)));
		g.Total_num_Text_Parent = total;
		g.total_num_Text = Text("total_num_Text", total.transform, Vector3.zero);
		pause.SetActive(false);
		reward.SetActive(false);
		return gui;
	}

	/// <summary>The four Calimeros (one per level) that flappyController and CarretaController pick from: objects,
	/// animations, meshes and see-through materials.</summary>
	static void Calimeros(dynamic controller, Transform parent)
	{
		var pj = new GameObject[4];
		var anims = new Animation[4];
		var meshes = new Renderer[4];
		var mats = new Material[4];
		for (int i = 0; i < 4; i++)
		{
			pj[i] = Obj("pj0" + (i + 1), parent);
			anims[i] = Add<Animation>(Obj("calimero", pj[i].transform));
			meshes[i] = Add<SkinnedMeshRenderer>(anims[i].gameObject);
			meshes[i].sharedMaterial = new Material((Shader)null) { name = "cali" + i };
			mats[i] = new Material((Shader)null) { name = "caliAlpha" + i };
		}
		controller.pjObjects = pj;
		controller.caliAnims = anims;
		controller.caliMeshes = meshes;
		controller.caliMats = mats;
	}

	/// <summary>A section of track for RandomLevel: root tagged, "ref1" at its start and "ref2" at its end (along x), and at
	/// its middle the trigger that hands it back to the pool (or lays the next ten, on the speed sections).</summary>
	static GameObject Section<TMovable>(string name, string tag, Transform parent, float length, bool reposition = false) where TMovable : MonoBehaviour
	{
		GameObject go = Obj(name, parent);
		go.tag = tag;
		Obj("ref1", go.transform);
		Obj("ref2", go.transform, new Vector3(length, 0, 0));
		dynamic movable = Add<TMovable>(Box("movable", go.transform, new Vector3(length / 2, 0, 0), new Vector3(0.5f, 60, 20), 0, true));
		movable.repositionTrack = reposition;
		return go;
	}

	/// <summary>A star: its trigger, the star's renderer as a child and its particles.</summary>
	static T Star<T>(Transform parent, Vector3 position, Vector3 size) where T : starts
	{
		GameObject go = Box("star", parent, position, size, 0, true);
		T star = Add<T>(go);
		star.mRender = Add<MeshRenderer>(Obj("starMesh", go.transform));
		star.mParticle = Add<ParticleSystem>(go);
		return star;
	}

	/// <summary>The RandomLevel pool under "baseTracks": 14 sections for each level's tag (bs00-bs03), the two speed
	/// sections and the finish section; fill adds each section's contents.</summary>
	static Transform TrackPool<TMovable>(float length, System.Action<Transform> fill) where TMovable : MonoBehaviour
	{
		GameObject pool = Obj("baseTracks");
		pool.tag = "baseTracks";
		for (int level = 0; level < 4; level++)
			for (int i = 0; i < 14; i++)
				fill(Section<TMovable>("track" + level + "_" + i, "bs0" + level, pool.transform, length).transform);
		fill(Section<TMovable>("emptySpeed", "emptySpeed", pool.transform, length, true).transform);
		fill(Section<TMovable>("emptySpeed2", "emptySpeed2", pool.transform, length, true).transform);
		GameObject finish = Obj("emptyFinish", pool.transform);
		finish.tag = "emptyFinish";
		Obj("ref1", finish.transform);
		Obj("ref2", finish.transform, new Vector3(60, 0, 0));
		return finish.transform;
	}

	// ---- flappy ----
	/// <summary>Flappy: Calimero (GameController, layer 18) on the start track with the take-off trigger ahead, the SM with
	/// FlappySM and RandomLevel (Flappy), the track pool (a star column and a high layer-9 obstacle in each section),
	/// the finish section with its trigger and the hay bale, and the GUI.</summary>
	public static void FlappyGame()
	{
		MinigameCommon("bird_loop", "cart_jump", "cart_crash", "star_pick", "building_done", "ui_point_count", "ui_score_highlight");
		Camera cam = GuiCamera("Main Camera", "MainCamera");
		cam.orthographic = false;

		GameObject bird = Obj("Calimero");
		bird.tag = "GameController";
		bird.layer = 18;
		CharacterController body = Add<CharacterController>(bird);
		body.height = 1;
		flappyController flappy = Add<flappyController>(bird);
		Calimeros(flappy, bird.transform);
		Add<targetFlappy>(Obj("Target", bird.transform, new Vector3(10, 0, 0)));

		GameObject start = Obj("emptyTrack");
		start.tag = "emptyTrack";
		Obj("ref2", start.transform, new Vector3(60, 0, 0));
		Box("ground", start.transform, new Vector3(27.5f, -1, 0), new Vector3(65, 1, 4));
		Add<setInitGameFlappy>(Box("initTrigger", start.transform, new Vector3(40, 0, 0), new Vector3(0.5f, 60, 20), 0, true));

		GameObject sm = Obj("SM");
		sm.tag = "SM";
		Add<FlappySM>(sm);
		Add<RandomLevel>(sm)._MiniGame = miniGame.Flappy;
		Transform finish = TrackPool<setMovableTrack_Flappy>(20, section =>
		{
			Star<starts_flappy>(section, new Vector3(3, 4, 0), new Vector3(1, 40, 4));
			Box("obstacle", section, new Vector3(7, 13, 0), new Vector3(1, 4, 4), 9);
		});
		Add<setFinishTrack_Flappy>(Box("finishTrigger", finish, new Vector3(5, 0, 0), new Vector3(0.5f, 60, 20), 0, true));
		hayEnd hay = Add<hayEnd>(Box("hayEnd", finish, new Vector3(15, 0, 0), new Vector3(2, 60, 20), 0, true));
		hay.mAnim = Add<Animator>(hay.gameObject);
		hay.mParticle = Add<ParticleSystem>(hay.gameObject);

		Camera gui;
		GUIFlappy flappyGui = MinigameGui<GUIFlappy>(out gui);
		flappyGui.estrellasText = Shadowed("estrellasText", flappyGui.GUI_inGame.transform, new Vector3(-6, 4.2f, 0));
		flappyGui.speedText = Shadowed("speedText", flappyGui.GUI_inGame.transform, new Vector3(-6, 3.2f, 0));
		GameObject landing = Obj("landingGUI", gui.transform, new Vector3(-6, -2, 10));
		flappy.landingGUI = landing;
		flappy.landingBar = Obj("landingBar", landing.transform).transform;
	}

	// ---- mine cart ----
	/// <summary>The mine cart: the cart (GameController, layer 18, a script-driven Rigidbody) facing +x on the start
	/// track, its four Calimeros (clips Start, Idle, Jump_Down, Jump_Ground, Speed_Up, Speed_Down), the swipe pad under
	/// a 2D camera and the jump button; the camera target (CopyPosition) followed by the main camera's SmoothFollow;
	/// the SM with CarretaSM and RandomLevel; the track pool (layer-8 ground and a star in each section); the finish
	/// section; and the GUI.</summary>
	public static void CarretaGame()
	{
		MinigameCommon("building_done", "cart_break", "cart_crash", "cart_jump", "cart_land", "cart_loop", "cart_push", "cart_throttle", "star_pick", "ui_point_count", "ui_score_highlight");
		GameObject cartGo = Obj("Carreta", null, new Vector3(0, 0.5f, 0));
		cartGo.tag = "GameController";
		cartGo.layer = 18;
		cartGo.transform.rotation = Quaternion.LookRotation(Vector3.right, Vector3.up);
		Add<BoxCollider>(cartGo);
		Add<Rigidbody>(cartGo).useGravity = false;
		CarretaController cart = Add<CarretaController>(cartGo);
		cart.mesh = Obj("cartMesh", cartGo.transform).transform;
		cart.mineCartMesh2 = Obj("mineCartMesh2", cart.mesh).transform;
		cart.mineMesh = Add<MeshRenderer>(cart.mineCartMesh2.gameObject);
		cart.mineMesh02 = Add<MeshRenderer>(Obj("mineMesh02", cart.mineCartMesh2));
		cart.mineMesh.sharedMaterial = cart.mineMesh02.sharedMaterial = new Material((Shader)null) { name = "mine" };
		cart.mineMat = new Material((Shader)null) { name = "mineAlpha" };
		Calimeros(cart, cart.mineCartMesh2);
		cart.punchAnim = Add<Animator>(Obj("ayudante", cart.mesh));
		GameObject dust = Obj("dust", cart.mesh, new Vector3(-0.5f, -0.5f, 0));
		Add<activeParticleOnGround>(dust).mParticle = Add<ParticleEmitter>(dust);
		dust.GetComponent<ParticleEmitter>().localVelocity = new Vector3(-1, 0, 0);

		Camera pad = GuiCamera("camera2D");
		pad.transform.position = new Vector3(0, -200, -10);
		cart.mJumpCam = pad;
		cart.mTouchInput = Add<touchGestureCarreta>(Box("swipePad", Obj("pads", pad.transform, new Vector3(0, 0, 10)).transform, new Vector3(-3.5f, -2, 0), new Vector3(7, 5, 1)));
		cart.mJumpCollider = Box("jumpButton", pad.transform, new Vector3(5, -3, 10), new Vector3(3, 3, 1)).GetComponent<Collider>();

		cart.cPosition = Add<CopyPosition>(Obj("camTarget", null, new Vector3(10, 4, 0)));
		cart.cPosition.target = cartGo.transform;
		Camera main = GuiCamera("Main Camera", "MainCamera");
		main.orthographic = false;
		SmoothFollow follow = Add<SmoothFollow>(main.gameObject);
		follow.target = cart.cPosition.transform;
		follow.distance = 40;
		follow.height = 2;
		follow.heightDamping = 3;

		GameObject start = Obj("emptyTrack");
		start.tag = "emptyTrack";
		Obj("ref2", start.transform, new Vector3(30, 0, 0));
		Box("ground", start.transform, new Vector3(12.5f, -0.5f, 0), new Vector3(35, 1, 4), 8);

		GameObject sm = Obj("SM");
		sm.tag = "SM";
		Add<CarretaSM>(sm);
		Add<RandomLevel>(sm);
		Transform finish = TrackPool<setMovableTrack>(30, section =>
		{
			Star<starts>(section, new Vector3(10, 1, 0), new Vector3(1, 3, 4));
			if (section.tag == "bs01") Box("rock", section, new Vector3(22, 0.5f, 0), new Vector3(1, 1, 4), 9); // level 2: a rock on the rails
			if (section.tag == "bs03") CartLoop(section);
			if (section.tag != "bs02") { Box("ground", section, new Vector3(15, -0.5f, 0), new Vector3(30, 1, 4), 8); return; }
			// level 3: a hole (x 14-22) with its trigger below the rails, and the safe point after it
			Box("ground", section, new Vector3(7, -0.5f, 0), new Vector3(14, 1, 4), 8);
			Box("ground", section, new Vector3(26, -0.5f, 0), new Vector3(8, 1, 4), 8);
			Add<CaidaHuecoTrigger>(Box("hole", section, new Vector3(18, -1.5f, 0), new Vector3(8, 3, 4), 0, true)).mSafePoint = Obj("safePoint", section, new Vector3(25, 0.5f, 0)).transform;
		});
		Box("ground", finish, new Vector3(30, -0.5f, 0), new Vector3(60, 1, 4), 8);
		setFinishTrack end = Add<setFinishTrack>(Box("finishTrigger", finish, new Vector3(5, 0, 0), new Vector3(0.5f, 60, 20), 0, true));
		end.mLoopTarget = Obj("finishView", finish, new Vector3(30, 6, 0)).transform;

		Camera gui;
		GUICarreta carretaGui = MinigameGui<GUICarreta>(out gui);
		Transform hud = carretaGui.GUI_inGame.transform;
		carretaGui.estrellasText = Shadowed("estrellasText", hud, new Vector3(-6, 4.2f, 0));
		carretaGui.speedText = Shadowed("speedText", hud, new Vector3(-6, 3.2f, 0));
		carretaGui.speed01 = Add<MeshRenderer>(Obj("speed01", hud, new Vector3(-6, 2.5f, 0)));
		carretaGui.speed02 = Add<MeshRenderer>(Obj("speed02", hud, new Vector3(-5.5f, 2.5f, 0)));
		carretaGui.speed03 = Add<MeshRenderer>(Obj("speed03", hud, new Vector3(-5, 2.5f, 0)));
	}

	/// <summary>Level 4's loop, cut to its climb: the way in (camera and speed triggers, the loop particle), a
	/// collapsing floor (layer 10, activeCollider) climbing at 45° from x 2 to 24.6, and the top (layer 8) with the way out.</summary>
	static void CartLoop(Transform section)
	{
		TriggerLoop cam = Add<TriggerLoop>(Box("loopIn", section, new Vector3(1, 1, 0), new Vector3(0.5f, 2, 4), 0, true));
		cam.loopTarget = Obj("loopView", section, new Vector3(13, 12, 0)).transform;
		Add<TriggerLoop_speedChange>(cam.gameObject);
		Add<ParticleSystem>(Add<activeLoopParticle>(Box("loopParticle", section, new Vector3(1, 1, 0), new Vector3(0.5f, 2, 4), 0, true)).gameObject);
		GameObject floor = Box("floor", Obj("loopFloor", section).transform, new Vector3(13.67f, 10.96f, 0), new Vector3(32, 1, 4), 10);
		floor.transform.rotation = Quaternion.Euler(0, 0, 45);
		Add<activeCollider>(floor).mColldier = floor.GetComponent<Collider>();
		Box("top", section, new Vector3(27.31f, 22.13f, 0), new Vector3(5.37f, 1, 4), 8);
		GameObject exit = Box("loopOut", section, new Vector3(27.5f, 23.6f, 0), new Vector3(0.5f, 2, 4), 0, true);
		Add<TriggerLoop_speedChange>(exit).inOut = false;
		Add<TriggerLoop>(exit).inOut = false;
	}

	// ---- Giobatta ----
	static readonly float[] GioArea = { -8, 8, -8, 8 };

	/// <summary>A package: Package on a trigger box.</summary>
	public static GameObject GioPackage()
	{
		GameObject go = Box("GioPackage", null, Vector3.zero, new Vector3(1.5f, 1, 1.5f), 0, true);
		Add<Package>(go);
		return go;
	}

	/// <summary>A ghost template (inactive): NavMeshAgent, the child "Car", a layer-9 trigger, its start points and area.</summary>
	static GameObject Ghost<T>(string name, Transform[] starts) where T : MonoBehaviour
	{
		GameObject go = Box(name, null, Vector3.zero, Vector3.one, 9, true);
		Add<NavMeshAgent>(go);
		Obj("Car", go.transform);
		dynamic ghost = Add<T>(go);
		ghost.initPos01 = starts[0]; ghost.initPos02 = starts[1]; ghost.initPos03 = starts[2]; ghost.initPos04 = starts[3];
		ghost.packagePosLevel01 = ghost.packagePosLevel02 = ghost.packagePosLevel03 = ghost.packagePosLevel04 = GioArea;
		go.SetActive(false);
		return go;
	}

	/// <summary>Giobatta: a walled 20×20 yard (ground, a block in the middle and walls on layer 1) per level, each with its destination and pump; the truck
	/// (GameController, layer 18, Rigidbody) with its swipe reader; the SM with giobattaManager and GiobattaGenerator and
	/// the three ghost templates; "Cube_debug"; and the GUI camera with GUIGiobatta and GUIGiobattaIngame.</summary>
	public static void GiobattaGame()
	{
		MinigameCommon("building_done", "ui_point_count", "ui_score_highlight", "cart_crash", "crash", "plantation_collect", "package_ready", "cocos_fuel1", "cocos_fuel2", "mole_slide_box");
		Obj("Cube_debug");
		GameObject sm = Obj("SM");
		sm.tag = "SM";
		giobattaManager manager = Add<giobattaManager>(sm);
		GiobattaGenerator generator = Add<GiobattaGenerator>(sm);
		generator.mSceneManager = manager;
		generator.packagePosLevel01 = generator.packagePosLevel02 = generator.packagePosLevel03 = generator.packagePosLevel04 = GioArea;

		Camera gui;
		GUIGiobatta result = MinigameGui<GUIGiobatta>(out gui);
		GUIGiobattaIngame hud = Add<GUIGiobattaIngame>(gui.gameObject);
		Transform h = result.GUI_inGame.transform;
		hud.mSceneManager = manager;
		hud.estrellasText = Shadowed("estrellasText", h, new Vector3(-6, 4.2f, 0));
		hud.lifeText = Text("lifeText", h, new Vector3(-3, 4.2f, 0));
		hud.lifeTextShadow = Text("lifeTextShadow", h, new Vector3(-2.95f, 4.15f, 0.1f));
		hud.timeText = Text("timeText", h, new Vector3(0, 4.2f, 0));
		hud.timeTextShadow = Text("timeTextShadow", h, new Vector3(0.05f, 4.15f, 0.1f));
		hud.oilBarra = Obj("oilBarra", h, new Vector3(3, 4.2f, 0)).transform;
		hud.oilBarra2 = Obj("oilBarra2", h, new Vector3(3, 3.8f, 0)).transform;
		hud.oilBarra2_full = Obj("oilBarra2_full", h, new Vector3(3, 3.8f, 0)).transform;
		hud.outOfFuel = Text("outOfFuel", h, Vector3.zero, "Out of fuel").gameObject;
		hud.plusText = Obj("plusText", h, new Vector3(0, 1, 0));
		Add<Animator>(hud.plusText);
		hud.plusTexts01 = Text("plusTexts01", hud.plusText.transform, Vector3.zero);
		hud.plusTexts02 = Text("plusTexts02", hud.plusText.transform, new Vector3(0.05f, -0.05f, 0.1f));
		hud.packages = new GameObject[10];
		for (int i = 0; i < 10; i++) hud.packages[i] = Obj("package" + i, h, new Vector3(-6 + i * 0.6f, -4, 0));

		var levels = new GameObject[4];
		var starts = new Transform[4];
		var dest = new Transform[4];
		var pumps = new Transform[4][];
		for (int l = 0; l < 4; l++)
		{
			Transform level = (levels[l] = Obj("level0" + (l + 1))).transform;
			Box("ground", level, new Vector3(0, -0.1f, 0), new Vector3(22, 1, 22)); // the navigation area, its top at 0.4
			Box("house", level, new Vector3(0, 0.5f, -2.5f), new Vector3(4, 1, 6), 1); // a block over the middle, off the navigation area
			for (int side = 0; side < 4; side++)
			{
				Vector3 at = side < 2 ? new Vector3(side == 0 ? -10.5f : 10.5f, 0.5f, 0) : new Vector3(0, 0.5f, side == 2 ? -10.5f : 10.5f);
				Box("wall", level, at, side < 2 ? new Vector3(1, 1, 22) : new Vector3(22, 1, 1), 1);
			}
			starts[l] = Obj("initPos0" + (l + 1), level, new Vector3(-6, 0.5f, -6)).transform;
			Add<DestinationTrigger>(Box("destination", level, new Vector3(6, 0.5f, -6), new Vector3(2, 1, 2), 0, true)).mSceneManager = manager;
			dest[l] = Obj("destMarker", level, new Vector3(6, 0.66f, -6)).transform;
			Add<OilTrigger>(Box("pump", level, new Vector3(-6, 0.5f, 6), new Vector3(2, 1, 2), 0, true)).mSceneManager = manager;
			pumps[l] = new[] { Obj("pumpMarker", level, new Vector3(-6, 0.66f, 6)).transform };
		}
		generator.level01 = levels[0]; generator.level02 = levels[1]; generator.level03 = levels[2]; generator.level04 = levels[3];
		hud.destTransform01 = dest[0]; hud.destTransform02 = dest[1]; hud.destTransform03 = dest[2]; hud.destTransform04 = dest[3];
		hud.pumpTransform01 = pumps[0]; hud.pumpTransform02 = pumps[1]; hud.pumpTransform03 = pumps[2]; hud.pumpTransform04 = pumps[3];
		Transform[] ghostStarts = { Obj("ghostStart", null, new Vector3(6, 0.5f, 6)).transform, null, null, null };
		ghostStarts[1] = ghostStarts[2] = ghostStarts[3] = ghostStarts[0];
		generator.pacmanGreen = Ghost<Pacman01>("pacmanGreen", ghostStarts);
		generator.pacmanRed = Ghost<PacmanRED>("pacmanRed", ghostStarts);
		generator.pacmanYellow = Ghost<PacmanYellow>("pacmanYellow", ghostStarts);

		GameObject truckGo = Obj("truck");
		truckGo.tag = "GameController";
		truckGo.layer = 18;
		Add<BoxCollider>(truckGo).size = new Vector3(1, 0.2f, 1); // on the ground
		truckController truck = Add<truckController>(truckGo);
		truck.controller = Add<Rigidbody>(truckGo);
		truck.controller.useGravity = false;
		truck.mesh = Obj("mesh", truckGo.transform).transform;
		truck.mSwipe = Add<SwipeControlXY>(Obj("swipe"));
		truck.mSceneManager = manager;
		truck.initPos01 = starts[0]; truck.initPos02 = starts[1]; truck.initPos03 = starts[2]; truck.initPos04 = starts[3];
	}
}
