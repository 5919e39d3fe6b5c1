// The host's part for three minigames: flappy ("flappyGame"), the mine cart ("carretaGame02") and Giobatta's
// deliveries ("giobattaGame"), each built from the objects its scripts need; art is a blank placeholder.
using UnityEngine;

public static partial class Scenes
{
	public static void RegisterMinigamesB()
	{
		Host.Level("flappyGame", FlappyGame);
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
		flappy.pjObjects = new GameObject[4];
		flappy.caliAnims = new Animation[4];
		flappy.caliMeshes = new Renderer[4];
		flappy.caliMats = new Material[4];
		for (int i = 0; i < 4; i++)
		{
			flappy.pjObjects[i] = Obj("pj0" + (i + 1), bird.transform);
			flappy.caliAnims[i] = Add<Animation>(flappy.pjObjects[i]);
			flappy.caliMeshes[i] = Add<SkinnedMeshRenderer>(Obj("mesh", flappy.pjObjects[i].transform));
			flappy.caliMeshes[i].sharedMaterial = new Material((Shader)null) { name = "cali" + i };
			flappy.caliMats[i] = new Material((Shader)null) { name = "caliAlpha" + i };
		}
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
		Transform finish = TrackPool<setMovableTrack_Flappy>(10, section =>
		{
			Star<starts_flappy>(section, new Vector3(3, 4, 0), new Vector3(1, 40, 4));
			Box("obstacle", section, new Vector3(7, 13, 0), new Vector3(1, 4, 4), 9);
		});
		Add<setFinishTrack_Flappy>(Box("finishTrigger", finish, new Vector3(5, 0, 0), new Vector3(0.5f, 60, 20), 0, true));
		hayEnd hay = Add<hayEnd>(Box("hayEnd", finish, new Vector3(25, 0, 0), new Vector3(2, 60, 20), 0, true));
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
}
