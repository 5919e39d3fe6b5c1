// The host's part for the missions: the mission icons (Resources), the MissionManager with its popup, dialogs,
// quest list and one group of missions per character, the characters, the tap handler for the icons, the mill
// screen and the tutorial steps, each as the village scene holds them. Nothing here is game logic.
using UnityEngine;

public static partial class Scenes
{
	public static readonly string[] MissionCharacters = { "Abrogio", "Alfredo", "Calimero", "Camila", "Cesira", "Children", "Cot",
		"Galletoni", "Gigi", "Giobatta", "Giovanni", "Gustavo", "Jojo", "Kinos", "Lila", "Mayor", "Mot", "Papi", "Papo", "Paulo",
		"Pierrot", "Pilou", "Pot", "Gallatec", "Sarah", "Valeriano", "Vielo", "zPepe" };

	public static void RegisterMissions()
	{
		Host.Prefab("readyMission", () => MissionIcon("readyMission", false));
		Host.Prefab("completeMission", () => MissionIcon("completeMission", true));
	}

	/// <summary>The icon over a character: a readyMission with a collider on layer 4 (the tap handler's mask 16).</summary>
	public static GameObject MissionIcon(string name, bool finished)
	{
		var go = Obj(name);
		go.layer = 4;
		Add<BoxCollider>(go).size = new Vector3(2, 2, 2);
		Add<readyMission>(go).finished = finished;
		return go;
	}

	/// <summary>The MissionManager (tag "MissionManager") with its camera, popup, the two-speaker dialog, the mill info,
	/// the quest list, the sounds it looks up, and one empty mission group per character plus "00SUPER_Missions".</summary>
	public static MissionManager MissionManagerObject()
	{
		var go = Obj("MissionManager", null, new Vector3(100, 0, -10));
		go.tag = "MissionManager";
		var cam = Add<Camera>(go);
		cam.orthographic = true;
		cam.orthographicSize = 5;
		cam.enabled = false;
		var mm = Add<MissionManager>(go);
		Sound("typeSound", null, "typeSound");
		Sound("readyS", null, "readyS");
		Sound("xp_sound", null, "xp_sound");
		Sound("g_click", null, "g_click");
		mm.widthToFit = 10;
		mm.popUp = Obj("popUp", go.transform, new Vector3(0, 0, 10));
		mm.popUpText = Text("popUpText", mm.popUp.transform, new Vector3(0, 1, 0));
		mm.iconMesh = Add<MeshRenderer>(Obj("iconMesh", mm.popUp.transform, new Vector3(-4, 1, 0)));
		mm.ojbMat01 = Add<MeshRenderer>(Obj("ojbMat01", Obj("ojbMat01Parent", mm.popUp.transform, new Vector3(4, 1, 0)).transform));
		mm.pj_materials = new Material[29];
		for (int i = 0; i < 29; i++) mm.pj_materials[i] = new Material((Shader)null) { name = i == 0 ? "none" : MissionCharacters[i - 1] };
		mm.dialogSquare01 = Obj("dialogSquare01", go.transform, new Vector3(0, 0, 10));
		mm.popUpText01 = Text("popUpText01", mm.dialogSquare01.transform, Vector3.zero);
		mm.iconMesh01 = Add<MeshRenderer>(Obj("iconMesh01", mm.dialogSquare01.transform));
		mm.dialogSquare02 = Obj("dialogSquare02", go.transform, new Vector3(0, 0, 10));
		mm.popUpText02 = Text("popUpText02", mm.dialogSquare02.transform, Vector3.zero);
		mm.iconMesh02 = Add<MeshRenderer>(Obj("iconMesh02", mm.dialogSquare02.transform));
		mm.objectArray = new ObjectInfo_min[4];
		for (int i = 0; i < 4; i++)
			mm.objectArray[i] = new ObjectInfo_min { name = "object" + i, mMaterial = new Material((Shader)null) { mainTexture = new Texture2D(8, 8) { name = "object" + i } } };
		mm.questList = QuestList(go.transform, cam);
		MissionGroups(go.transform);
		return mm;
	}

	/// <summary>The MissionManager's empty groups: "00SUPER_Missions" and one "SimpleMissions_" per character.</summary>
	public static void MissionGroups(Transform manager)
	{
		Obj("00SUPER_Missions", manager);
		foreach (string pj in MissionCharacters) Obj("SimpleMissions_" + pj, manager);
	}

	/// <summary>The quest list screen: back button, the player's figures, and the scroll of mission rows.</summary>
	static GameObject QuestList(Transform parent, Camera cam)
	{
		var go = Obj("questList", parent, new Vector3(0, 0, 10));
		var q = Add<QuestListGUI>(go);
		q.questCam = cam;
		q.backButton = Button("backButton", cam, go.transform, new Vector3(-6, 4, 0), 2, "Back");
		q.inhabitantsText = Text("inhabitantsText", go.transform, new Vector3(-4, 4, 0));
		q.softMoneyText = Text("softMoneyText", go.transform, new Vector3(-2, 4, 0));
		q.hardMoneyText = Text("hardMoneyText", go.transform, new Vector3(0, 4, 0));
		q.levelText = Text("levelText", go.transform, new Vector3(2, 4, 0));
		foreach (TextMesh t in new[] { q.inhabitantsText, q.softMoneyText, q.hardMoneyText, q.levelText }) Text("shadow", t.transform, Vector3.zero);
		var scrollGo = Obj("scroll", go.transform);
		var scroll = Add<ScrollView>(scrollGo);
		scroll.mCam = cam;
		scroll.manualMode = true;
		scroll.childrenTopPos = Obj("childrenTopPos", scrollGo.transform).transform;
		scroll.transformBotomPos = Obj("bottomPos", scrollGo.transform).transform;
		q.mScrollManager = Add<ScrollMissions>(scrollGo);
		q.mScrollManager.mScroll = scroll;
		var tier = Obj("tierGeneric", scrollGo.transform);
		var info = Add<showMissionInfo>(tier);
		info.pj_materials = new Material[29];
		for (int i = 0; i < 29; i++) info.pj_materials[i] = new Material((Shader)null) { name = i == 0 ? "none" : MissionCharacters[i - 1] };
		info.iconMesh = Add<MeshRenderer>(Obj("icon", tier.transform));
		info.ojbMat01 = Add<MeshRenderer>(Obj("ojbMat01", tier.transform));
		info.description = Text("description", tier.transform, Vector3.zero);
		info.expText = Text("expText", tier.transform, new Vector3(1, 0, 0));
		info.softText = Text("softText", tier.transform, new Vector3(2, 0, 0));
		info.hardText = Text("hardText", tier.transform, new Vector3(3, 0, 0));
		info.completedAmount = Text("completedAmount", tier.transform, new Vector3(4, 0, 0));
		info.hardMButton = Button("hardMButton", cam, tier.transform, new Vector3(6, 0, 0), 2);
		info.hardToSkipText = Text("hardToSkipText", info.hardMButton.transform, Vector3.zero);
		info.mQuestList = q;
		q.mScrollManager.tierGeneric = tier;
		tier.SetActive(false);
		return go;
	}

	/// <summary>A mission of a character, as a child of its group (the fields each job needs are set by the caller).</summary>
	public static SimpleMission Mission(MissionManager mm, string pj, int numMission, SimpleMissionKind kind, int minLevel = 1)
	{
		Transform group = mm.transform.Find("SimpleMissions_" + pj);
		var m = Add<SimpleMission>(Obj("Mission" + numMission, group));
		m.numMission = numMission;
		m.mKind = kind;
		m.minLevel = minLevel;
		return m;
	}

	/// <summary>A villager with missions: tagged "Inhabitant&lt;pj&gt;", stored in the save, with its mesh "specialChar" (animation, renderer).</summary>
	public static Inhabitant Character(string pj, Vector3 position)
	{
		var go = Obj("Inhabitant" + pj, null, position);
		go.tag = "Inhabitant" + pj;
		Add<StoreInformation>(go);
		var mesh = Obj("specialChar", go.transform);
		var anim = Add<Animation>(mesh);
		foreach (string clip in new[] { "Idle", "Walk", "Work" }) anim.AddClip(new AnimationClip { name = clip, length = 1 }, clip);
		var inh = Add<Inhabitant>(go);
		inh.skinedRender = Add<SkinnedMeshRenderer>(mesh);
		inh.speed = 0;
		return inh;
	}

	/// <summary>The village camera's tap handler for mission icons (its child camera) and the "CamMove" object.</summary>
	public static Camera MissionTapper()
	{
		var go = Obj("ClickReadyMission");
		Add<ClickReadyMission>(go);
		var cam = Add<Camera>(Obj("villageCam", go.transform, new Vector3(0, 0, -10)));
		cam.orthographic = true;
		cam.orthographicSize = 10;
		var move = Obj("CamMove");
		move.tag = "CamMove";
		Add<MoveObject>(move).enabled = false;
		return cam;
	}

	/// <summary>The village's GUI camera (tag "guiCam") with InGameGUI: its buttons, figures and level bar, the
	/// construct and village cameras, and the sounds and SceneManager object it looks up.</summary>
	public static InGameGUI GameGui()
	{
		Camera cam = GuiCamera("guiCam", "guiCam");
		cam.transform.position = new Vector3(-100, 0, -10);
		var gui = Add<InGameGUI>(cam.gameObject);
		Transform p = cam.transform;
		gui.imGameGUICam = cam;
		gui.inGameCam = GuiCamera("inGameCam");
		gui.constructCam = GuiCamera("constructCam", "Untagged", false);
		gui.questButton = Button("questButton", cam, p, new Vector3(6, 4, 10), 1, "Quests");
		gui.constructButton = Button("constructButton", cam, p, new Vector3(6, -4, 10), 1, "Construct");
		gui.constructEditButton = Button("constructEditButton", cam, p, new Vector3(3, -4, 10), 1);
		gui.okEditButton = Button("okEditButton", cam, p, new Vector3(0, -4, 10), 1);
		gui.cancelEditButton = Button("cancelEditButton", cam, p, new Vector3(-3, -4, 10), 1);
		gui.rotateButton = Button("rotateButton", cam, p, new Vector3(-6, -4, 10), 1);
		gui.pauseButton = Button("pauseButton", cam, p, new Vector3(-6, 4, 10), 1);
		gui.closeLevelButton = Button("closeLevelButton", cam, p, new Vector3(-3, 4, 10), 1);
		gui.inhabitantsText = Text("inhabitantsText", p, new Vector3(-4, 3, 10));
		gui.softMoneyText = Text("softMoneyText", p, new Vector3(-2, 3, 10));
		gui.hardMoneyText = Text("hardMoneyText", p, new Vector3(0, 3, 10));
		gui.levelText = Text("levelText", p, new Vector3(2, 3, 10));
		gui.mTextLevel = Text("mTextLevel", p, new Vector3(3, 3, 10));
		gui.barraLevel = Obj("barraLevel", p, new Vector3(3, 2, 10)).transform;
		gui.playModeObj = Obj("playModeObj", p);
		gui.LevelUpModeObj = Obj("LevelUpModeObj", p);
		gui.pauseMenu = Obj("pauseMenu", p);
		var quests = (QuestListGUI)Object.FindObjectOfType(typeof(QuestListGUI));
		if (quests) { quests.inGameCam = gui.inGameCam; quests.imGameGUICam = cam; }
		Sound("rotateS", null, "rotateS");
		Sound("accSound", null, "accSound");
		return gui;
	}
}
