// The host's part for the village (level "test_cam04"), the one level Play loads, and the prefabs it makes at run time:
// villagers and reward drops. Art is a blank placeholder; names, tags and layers are those the scripts look up.
using UnityEngine;

public static partial class Scenes
{
	public const int MaxLevel = 100;

	public static void RegisterVillage()
	{
		Host.Level("test_cam04", Village);
		Host.Prefab("Inhabitant", () => Villager<Inhabitant>("Inhabitant"));
		Host.Prefab("InhabitantB", () => Villager<Inhabitant>("InhabitantB"));
		Host.Prefab("InhabitantCalimero", () => Villager<InhabitantCalimero>("InhabitantCalimero"));
		Host.Prefab("XP_Reward", () => Reward<XP_Reward>("XP_Reward"));
		Host.Prefab("Soft_Reward", () => Reward<XP_Reward>("Soft_Reward"));
		Host.Prefab("Hard_Reward", () => Reward<XP_Reward>("Hard_Reward"));
		Host.Prefab("OBJ_Reward", () =>
		{
			GameObject go = Reward<Obj_Reward>("OBJ_Reward");
			var reward = go.GetComponent<Obj_Reward>();
			reward.matArray = new Material[20];
			for (int i = 0; i < 20; i++) reward.matArray[i] = new Material((Shader)null) { name = "object" + i };
			reward.keyMat = new Material((Shader)null) { name = "key" };
			return go;
		});
	}

	/// <summary>A villager, tagged with its name: the script on the root, the model "specialChar" with Idle/Walk/Work clips.</summary>
	public static GameObject Villager<T>(string name) where T : Inhabitant
	{
		GameObject go = Obj(name);
		go.tag = name;
		Add<StoreInformation>(go);
		T villager = Add<T>(go);
		GameObject model = Obj("specialChar", go.transform);
		Animation anim = Add<Animation>(model);
		foreach (string clip in new[] { "Idle", "Walk", "Work" }) anim.AddClip(new AnimationClip { name = clip, length = 1, wrapMode = WrapMode.Loop }, clip);
		villager.skinedRender = Add<SkinnedMeshRenderer>(Obj("body", model.transform));
		return go;
	}

	/// <summary>A reward drop: the tappable "Cube" on layer 11, the "+N" text and the star burst.</summary>
	public static GameObject Reward<T>(string name) where T : XP_Reward
	{
		GameObject go = Obj(name);
		Add<StoreInformation>(go);
		Add<T>(go).prefabName = name;
		GameObject cube = Obj("Cube", go.transform, new Vector3(0, 1, 0));
		cube.layer = 11;
		Add<BoxCollider>(cube).size = new Vector3(2, 2, 2);
		Add<MeshRenderer>(cube);
		Text("mText", go.transform, new Vector3(0, 2, 0));
		Add<ParticleSystem>(Obj("FX_Star3", go.transform));
		return go;
	}

	static GameObject Panel(string name, Transform parent, bool active = true)
	{
		GameObject go = Obj(name, parent);
		go.SetActive(active);
		return go;
	}

	/// <summary>A HUD text whose parent plays "textScaleUp", with its shadow text as child 0.</summary>
	static TextMesh HudText(string name, Transform parent, Vector3 position)
	{
		GameObject holder = Obj(name + "Holder", parent, position);
		Add<Animator>(holder).enabled = false;
		TextMesh t = Text(name, holder.transform, Vector3.zero);
		Text("shadow", t.transform, Vector3.zero);
		return t;
	}

	static Camera OffsetCamera(string name, string tag, float x, bool enabled)
	{
		Camera cam = GuiCamera(name, tag, enabled);
		cam.transform.position = new Vector3(x, 0, -10);
		return cam;
	}

	/// <summary>The village ("test_cam04"), as its scene holds it: the scene manager, sounds and fade, the ground (layer 8),
	/// the camera rig CamMove (the world camera looking down on (0, 0, 0), MoveObject, MoveCamera, the building, plantation,
	/// reward and mission-icon tap handlers), the HUD (guiCam: play, edit, info, level-up and pause panels, the plant
	/// list), the hidden-object trees, the MissionManager with its missions, super missions and characters, the shop
	/// (guiConstruct) with a tile for every building prefab and the store, the mill screen (guiMill) and "tutos".</summary>
	public static void Village()
	{
		Fade();
		foreach (string tag in new[] { "g_click", "rotateS", "accSound", "caerSound", "xp_sound", "typeSound", "readyS", "pln_clean", "pln_collect", "pln_done", "pln_lose", "pln_grow" })
			Sound(tag, null, tag);
		Add<ParticleSystem>(Obj("caerParticle")).tag = "caerParticle";
		Sound("ReadySound", Obj("00Music2D").transform);
		GameObject sm = Obj("SceneManager");
		sm.tag = "SM";
		Add<SceneManager>(sm);
		Add<StoreInformation>(sm);
		Camera world = VillageRig();
		GameObject rig = world.transform.parent.gameObject;

		// The HUD (guiCam), the shop, mission and mill cameras (off until opened).
		Camera gui = GuiCamera("guiCam", "guiCam");
		Camera shop = OffsetCamera("constructCam", "guiConstruct", 100, false);
		InGameGUI hud = Hud(gui, world, shop);
		MoveObject mo = EditPanels(rig, hud);
		ClickBuilding cb = BuildingMenus(rig, gui, mo);
		PlantMenu(rig, gui, mo);
		Add<ClickXP>(rig);
		Add<ClickReadyMission>(rig);
		Trees();

		MissionManager mm = MissionManagerObject();
		QuestListGUI quests = mm.questList.GetComponent<QuestListGUI>();
		quests.inGameCam = world;
		quests.imGameGUICam = gui;
		VillageMissions(mm);
		SuperMissions(mm);
		mm.infoMill = MillScreen(world, gui).infoMode.transform.parent.gameObject;
		Characters();

		ScrollView_shop tiles = Shop(shop, world, gui);
		Tutorials(hud, cb, tiles);
	}

	/// <summary>The ground (layer 8) and the camera rig CamMove (panned through its target) with the world camera as child 0,
	/// looking down on (0, 0, 0); returns the world camera.</summary>
	static Camera VillageRig()
	{
		GameObject ground = Obj("suelo", null, new Vector3(0, -0.5f, 0));
		ground.layer = 8;
		ground.transform.localScale = new Vector3(100, 1, 100); // MoveCamera reads the ground's local x, z times 100
		BoxCollider groundBox = Add<BoxCollider>(ground);
		groundBox.size = new Vector3(4, 1, 4);
		GameObject rig = Obj("CamMove", null, new Vector3(-30, 0, -30));
		rig.tag = "CamMove";
		Camera world = Add<Camera>(Obj("Camera", rig.transform, new Vector3(30, 40, 30)));
		world.tag = "MainCamera";
		world.transform.rotation = Quaternion.Euler(90, 0, 0);
		world.orthographic = true;
		world.orthographicSize = 20;
		var mc = Add<MoveCamera>(rig);
		Add<touchGesture>(rig);
		mc.myCam = world;
		mc.groundCollider = groundBox;
		mc.target = Obj("target", rig.transform).transform;
		mc.zoomChild = world.transform;
		return world;
	}

	/// <summary>The HUD on the GUI camera: the figures, the play panel's buttons, the edit buttons, the level-up panel
	/// and the pause menu.</summary>
	static InGameGUI Hud(Camera gui, Camera world, Camera shop)
	{
		var hud = Add<InGameGUI>(gui.gameObject);
		Add<unShowGUI>(gui.gameObject);
		Transform g = gui.transform;
		hud.constructCam = shop;
		hud.inGameCam = world;
		hud.imGameGUICam = gui;
		hud.playModeObj = Obj("playMode", g);
		Transform p = hud.playModeObj.transform;
		hud.constructButton = Button("constructButton", gui, p, new Vector3(6, -4, 0), 1, "Build");
		hud.constructEditButton = Button("constructEditButton", gui, p, new Vector3(3, -4, 0), 1, "Edit");
		hud.questButton = Button("questButton", gui, p, new Vector3(0, -4, 0), 1, "Quests");
		hud.pauseButton = Button("pauseButton", gui, p, new Vector3(-3, -4, 0), 1, "II");
		hud.inhabitantsText = HudText("inhabitants", g, new Vector3(-6, 4, 1));
		hud.softMoneyText = HudText("soft", g, new Vector3(-3, 4, 1));
		hud.hardMoneyText = HudText("hard", g, new Vector3(0, 4, 1));
		hud.levelText = HudText("level", g, new Vector3(3, 4, 1));
		hud.mTextLevel = HudText("levelPercent", g, new Vector3(5, 4, 1));
		hud.barraLevel = Obj("barraLevel", g, new Vector3(5, 3.5f, 1)).transform;

		GameObject levelUp = Panel("levelUpMode", g, false);
		levelUp.transform.localPosition = new Vector3(0, 0, 0.5f);
		hud.LevelUpModeObj = levelUp;
		hud.closeLevelButton = Button("closeLevelButton", gui, levelUp.transform, new Vector3(0, -3, 0), 10000, "OK");
		var lvl = Add<LevelUpGUI>(levelUp);
		lvl.levelUpText = Text("levelUpText", levelUp.transform, new Vector3(0, 2, 0));
		lvl.hardMText = Text("hardMText", levelUp.transform, new Vector3(2, 0, 0));
		lvl.softMText = Text("softMText", levelUp.transform, new Vector3(-2, 0, 0));
		lvl.item01 = Add<MeshRenderer>(Obj("item01", levelUp.transform, new Vector3(-2, -1.5f, 0)));
		lvl.item02 = Add<MeshRenderer>(Obj("item02", levelUp.transform, new Vector3(0, -1.5f, 0)));
		lvl.item03 = Add<MeshRenderer>(Obj("item03", levelUp.transform, new Vector3(2, -1.5f, 0)));
		lvl.locked01 = Obj("locked01", lvl.item01.transform);
		lvl.locked02 = Obj("locked02", lvl.item02.transform);
		lvl.locked03 = Obj("locked03", lvl.item03.transform);
		lvl.mAnimation = Add<Animation>(Obj("levelUpAnim", levelUp.transform));
		lvl.mAnimation.AddClip(new AnimationClip { name = "Level_Up_Main", length = 1 }, "Level_Up_Main");
		lvl.mAnimation.playAutomatically = false;
		lvl.mUnlockLevels = UnlockLevels();

		GameObject pause = Panel("pauseMenu", g);
		pause.transform.localPosition = new Vector3(0, 0, 0.3f);
		hud.pauseMenu = pause;
		var pm = Add<pausemenu_mainGame>(pause);
		pm.closeButton = Button("closeButton", gui, pause.transform, new Vector3(0, 2, 0), 5, "Continue");
		pm.resetButton = Button("resetButton", gui, pause.transform, new Vector3(0, 0, 0), 5, "Reset");
		pm.saveButton = Button("saveButton", gui, pause.transform, new Vector3(0, -2, 0), 5, "Save");
		return hud;
	}

	/// <summary>The buildings that each level unlocks (those the shop sells with that requestedLevel), with their pictures.</summary>
	static mLevel[] UnlockLevels()
	{
		var levels = new mLevel[MaxLevel + 2];
		for (int i = 0; i < levels.Length; i++) levels[i] = new mLevel { info = new plantationInfo[0] };
		foreach (string name in ShopBuildings)
		{
			Building b = ((GameObject)Resources.Load(name, typeof(GameObject))).GetComponent<Building>();
			if (b.requestedLevel > 1)
				levels[b.requestedLevel].info = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Append(levels[b.requestedLevel].info, new plantationInfo { name = name, mGuiTexture = b.mGuiTexture }));
		}
		return levels;
	}

	/// <summary>MoveObject on the rig and the edit, info and edit/remove panels of the HUD.</summary>
	static MoveObject EditPanels(GameObject rig, InGameGUI hud)
	{
		Camera gui = hud.imGameGUICam;
		Transform g = gui.transform;
		var mo = Add<MoveObject>(rig);
		mo.playModeObj = hud.playModeObj;
		mo.editModeObj = Obj("editMode", g);
		hud.okEditButton = Button("okEditButton", gui, mo.editModeObj.transform, new Vector3(4, -4, 0), 1, "OK");
		hud.cancelEditButton = Button("cancelEditButton", gui, mo.editModeObj.transform, new Vector3(-4, -4, 0), 1, "X");
		hud.rotateButton = Button("rotateButton", gui, mo.editModeObj.transform, new Vector3(0, -4, 0), 1, "Rotate");
		mo.nopRotate = Add<MeshRenderer>(Obj("nopRotate", hud.rotateButton.transform));
		mo.infoModeObj = Obj("infoMode", g);
		mo.closeInfoButton = Button("closeInfoButton", gui, mo.infoModeObj.transform, new Vector3(6, 3, 0), 2, "X");
		mo.editRemoveModeObj00 = Obj("editRemove00", g);
		mo.editRemoveModeObj01 = Obj("editRemove01", g);
		mo.closeEditRemoveButton = Button("closeEditRemoveButton", gui, mo.editRemoveModeObj01.transform, new Vector3(6, 3, 0), 1, "X");
		mo.editRemoveModeObj02 = Obj("editRemove02", g);
		mo.costText = Text("costText", mo.editRemoveModeObj02.transform, new Vector3(0, 3, 0));
		Text("shadow", mo.costText.transform, Vector3.zero);
		mo.editRemoveModeObj03 = Obj("editRemove03", g);
		mo.dialogER_okButton = Button("removeOk", gui, mo.editRemoveModeObj03.transform, new Vector3(2, 0, 0), 1, "OK");
		mo.dialogER_cancelButton = Button("removeCancel", gui, mo.editRemoveModeObj03.transform, new Vector3(-2, 0, 0), 1, "X");
		return mo;
	}
}
