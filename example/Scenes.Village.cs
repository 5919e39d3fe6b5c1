// The host's part for the village (level "test_cam04") and the prefabs it makes at run time: villagers and reward
// drops. Art is a blank placeholder; names, tags and layers are those the scripts look up. No game data is set.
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

	/// <summary>A villager: the script on the root, the model "specialChar" with Idle/Walk/Work clips.</summary>
	public static GameObject Villager<T>(string name) where T : Inhabitant
	{
		GameObject go = Obj(name);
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

	/// <summary>The village: scene manager, world camera rig on the ground, the HUD with its panels, the shop, mill
	/// and mission cameras, and the sounds the scripts find by tag.</summary>
	public static void Village()
	{
		Fade();
		Sound("g_click", null, "g_click");
		foreach (string tag in new[] { "rotateS", "accSound", "xp_sound", "typeSound", "caerSound", "readyS", "pln_clean", "pln_collect", "pln_done", "pln_lose", "pln_grow" })
			Sound(tag, null, tag);
		Obj("caerParticle").tag = "caerParticle";
		Sound("ReadySound", Obj("00Music2D").transform);
		GameObject sm = Obj("SceneManager");
		Add<SceneManager>(sm);
		Add<StoreInformation>(sm);

		GameObject ground = Obj("suelo", null, Vector3.zero);
		ground.layer = 8;
		ground.transform.localScale = new Vector3(100, 1, 100);
		Add<BoxCollider>(ground).size = new Vector3(4, 0.01f, 4);

		// The world camera rig: CamMove (panned through its target) with the camera as child 0.
		GameObject rig = Obj("CamMove", null, new Vector3(-20, 0, -40));
		rig.tag = "CamMove";
		rig.transform.eulerAngles = new Vector3(0, 45, 0);
		GameObject camGo = Obj("Main Camera", rig.transform, new Vector3(0, 40, -40));
		camGo.tag = "MainCamera";
		camGo.transform.localEulerAngles = new Vector3(45, 0, 0);
		Camera world = Add<Camera>(camGo);
		world.fieldOfView = 30;
		GameObject target = Obj("target", rig.transform);

		// The HUD (GUI camera tagged guiCam), its play/edit/info/level-up panels and the pause menu.
		Camera gui = OffsetCamera("GUICamera", "guiCam", 1000, true);
		Transform g = gui.transform;
		Camera construct = OffsetCamera("ConstructCamera", "guiConstruct", 2000, false);
		Camera mill = OffsetCamera("MillCamera", "guiMill", 3000, false);
		Camera quest = OffsetCamera("MissionManager", "MissionManager", 4000, false);

		var hud = Add<InGameGUI>(gui.gameObject);
		Add<unShowGUI>(gui.gameObject);
		Add<PlantationGUIInfo>(gui.gameObject).plantButtons = new plantButtonInfo[0];
		hud.constructCam = construct;
		hud.inGameCam = world;
		hud.imGameGUICam = gui;
		GameObject play = Panel("playMode", g);
		play.transform.localPosition = new Vector3(0, 0, 10);
		Transform p = play.transform;
		hud.playModeObj = play;
		hud.inhabitantsText = HudText("inhabitantsText", p, new Vector3(-6, 4.5f, 0));
		hud.softMoneyText = HudText("softMoneyText", p, new Vector3(-3, 4.5f, 0));
		hud.hardMoneyText = HudText("hardMoneyText", p, new Vector3(0, 4.5f, 0));
		hud.levelText = HudText("levelText", p, new Vector3(3, 4.5f, 0));
		hud.mTextLevel = HudText("mTextLevel", p, new Vector3(5, 4.5f, 0));
		hud.barraLevel = Obj("barraLevel", p, new Vector3(4, 4, 0)).transform;
		hud.constructButton = Button("constructButton", gui, p, new Vector3(6, -4, 0), 1, "Build");
		hud.questButton = Button("questButton", gui, p, new Vector3(-6, -4, 0), 1, "Quests");
		hud.constructEditButton = Button("constructEditButton", gui, p, new Vector3(3, -4, 0), 1, "Edit");
		hud.pauseButton = Button("pauseButton", gui, p, new Vector3(6.5f, 3, 0), 1, "II");
		GameObject edit = Panel("editMode", g);
		edit.transform.localPosition = new Vector3(0, 0, 10);
		hud.okEditButton = Button("okEditButton", gui, edit.transform, new Vector3(4, -4, 0), 1, "OK");
		hud.cancelEditButton = Button("cancelEditButton", gui, edit.transform, new Vector3(-4, -4, 0), 1, "X");
		hud.rotateButton = Button("rotateButton", gui, edit.transform, new Vector3(0, -4, 0), 1, "Rotate");

		GameObject levelUp = Panel("levelUpMode", g, false);
		levelUp.transform.localPosition = new Vector3(0, 0, 9);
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
		lvl.mUnlockLevels = new mLevel[MaxLevel + 2];
		for (int i = 0; i < lvl.mUnlockLevels.Length; i++) lvl.mUnlockLevels[i] = new mLevel { info = new plantationInfo[0] };

		GameObject pause = Panel("pauseMenu", g);
		pause.transform.localPosition = new Vector3(0, 0, 8);
		hud.pauseMenu = pause;
		var pm = Add<pausemenu_mainGame>(pause);
		pm.closeButton = Button("closeButton", gui, pause.transform, new Vector3(0, 2, 0), 5, "Continue");
		pm.resetButton = Button("resetButton", gui, pause.transform, new Vector3(0, 0, 0), 5, "Reset");
		pm.saveButton = Button("saveButton", gui, pause.transform, new Vector3(0, -2, 0), 5, "Save");

		GameObject info = Panel("infoMode", g);
		GameObject plant = Panel("plantMode", g);
		var mo = Add<MoveObject>(rig);
		mo.playModeObj = play;
		mo.editModeObj = edit;
		mo.infoModeObj = info;
		mo.editRemoveModeObj00 = Panel("editRemove00", g);
		mo.editRemoveModeObj01 = Panel("editRemove01", g);
		mo.editRemoveModeObj02 = Panel("editRemove02", g);
		mo.editRemoveModeObj03 = Panel("editRemove03", g);
		mo.dialogER_okButton = Button("dialogER_okButton", gui, mo.editRemoveModeObj03.transform, new Vector3(2, 0, 10), 1, "OK");
		mo.dialogER_cancelButton = Button("dialogER_cancelButton", gui, mo.editRemoveModeObj03.transform, new Vector3(-2, 0, 10), 1, "X");
		mo.closeInfoButton = Button("closeInfoButton", gui, info.transform, new Vector3(6, 4, 10), 2, "X");
		mo.closeEditRemoveButton = Button("closeEditRemoveButton", gui, mo.editRemoveModeObj00.transform, new Vector3(6, 4, 10), 1, "X");
		mo.nopRotate = Add<MeshRenderer>(Obj("nopRotate", edit.transform));
		mo.costText = Text("costText", mo.editRemoveModeObj01.transform, new Vector3(0, 3, 10));

		var cp = Add<ClickPantation>(rig);
		cp.playModeObj = play;
		cp.plantModeObj = plant;
		cp.closeButton = Button("closePlantButton", gui, plant.transform, new Vector3(6, 4, 10), 2, "X");
		cp.hardMoneyButton = Button("hardMoneyPlantButton", gui, info.transform, new Vector3(0, -2, 10), 2, "H");
		for (int i = 1; i <= 20; i++)
			typeof(ClickPantation).GetField("kind" + i.ToString("00") + "Button")
				.SetValue(cp, Button("kind" + i.ToString("00"), gui, plant.transform, new Vector3(-6 + (i - 1) % 5 * 3, 3 - (i - 1) / 5 * 2, 10), 2));
		cp.timeText = Text("timeText", info.transform, new Vector3(0, 2, 10));
		cp.hardText = Text("hardText", info.transform, new Vector3(0, 1, 10));
		cp.barraTime = Obj("barraTime", info.transform, new Vector3(0, 0, 10)).transform;
		cp.mTextureRenderer = Add<MeshRenderer>(Obj("plantTexture", info.transform, new Vector3(-3, 0, 10)));

		var mc = Add<MoveCamera>(rig);
		mc.zoomChild = camGo.transform;
		mc.myCam = world;
		mc.groundCollider = ground.GetComponent<Collider>();
		mc.target = target.transform;
		Add<touchGesture>(rig);
		Add<ClickXP>(rig);

		// The shop, the mill and the missions: each its own camera, off until opened.
		var shop = Add<ConstructGUI>(construct.gameObject);
		shop.constructCam = construct;
		shop.inGameCam = world;
		shop.imGameGUICam = gui;
		shop.backButton = Button("backButton", construct, construct.transform, new Vector3(-6, 4, 10), 2, "Back");
		shop.inhabitantsText = HudText("inhabitantsText", construct.transform, new Vector3(-6, 3, 10));
		shop.softMoneyText = HudText("softMoneyText", construct.transform, new Vector3(-3, 3, 10));
		shop.hardMoneyText = HudText("hardMoneyText", construct.transform, new Vector3(0, 3, 10));
		shop.levelText = HudText("levelText", construct.transform, new Vector3(3, 3, 10));
		shop.mDialog = Panel("dialog", construct.transform);
		shop.mDialogText = Text("dialogText", shop.mDialog.transform, new Vector3(0, 0, 9));

		var millGui = Add<MillGUI>(mill.gameObject);
		millGui.millCam = mill;
		millGui.inGameCam = world;
		millGui.imGameGUICam = gui;
		millGui.backButton = Button("backButton", mill, mill.transform, new Vector3(-6, 4, 10), 3, "Back");
		millGui.infoMode = Obj("infoMode", Obj("infoModeParent", mill.transform, new Vector3(0, 0, 10)).transform);

		var missions = Add<MissionManager>(quest.gameObject);
		MissionGroups(quest.transform);
		missions.popUp = Panel("popUp", quest.transform);
		missions.questList = Panel("questList", quest.transform);
	}
}
