// The host's part for the missions: the mission icons and the characters (Resources), and the village's MissionManager
// with its popup, dialogs, quest list and one group of missions per character, the missions and the characters standing
// in the village, as the village scene holds them. Nothing here is game logic.
using UnityEngine;

public static partial class Scenes
{
	public static readonly string[] MissionCharacters = { "Abrogio", "Alfredo", "Calimero", "Camila", "Cesira", "Children", "Cot",
		"Galletoni", "Gigi", "Giobatta", "Giovanni", "Gustavo", "Jojo", "Kinos", "Lila", "Mayor", "Mot", "Papi", "Papo", "Paulo",
		"Pierrot", "Pilou", "Pot", "Gallatec", "Sarah", "Valeriano", "Vielo", "zPepe" };

	/// <summary>The characters standing in the village (Calimero comes with a new village, Galletoni with the Workshop).</summary>
	public static readonly string[] VillageCharacters = { "Gallatec", "Gigi", "Abrogio", "Alfredo", "Camila", "Lila", "Jojo", "Kinos", "Giovanni", "Pot", "Cot", "Mot" };

	public static void RegisterMissions()
	{
		Host.Prefab("readyMission", () => MissionIcon("readyMission", false));
		Host.Prefab("completeMission", () => MissionIcon("completeMission", true));
		Host.Prefab("readyTime", () => { GameObject go = Obj("readyTime"); Add<readyTime>(go); return go; });
		Host.Prefab("InhabitantGallatec", () => Villager<InhabitantGallatec>("InhabitantGallatec"));
		foreach (string pj in VillageCharacters)
			if (pj != "Gallatec") Host.Prefab("Inhabitant" + pj, () => { GameObject go = Villager<InhabitantSpecial>("Inhabitant" + pj); go.GetComponent<InhabitantSpecial>().prefabName = go.name; return go; });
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

	/// <summary>The MissionManager (tag "MissionManager") with its camera, popup, the two-speaker dialog, the pictures of
	/// the 20 objects, the quest list, and one mission group per character plus "00SUPER_Missions".</summary>
	static MissionManager MissionManagerObject()
	{
		var go = Obj("MissionManager", null, new Vector3(200, 0, -10));
		go.tag = "MissionManager";
		var cam = Add<Camera>(go);
		cam.orthographic = true;
		cam.orthographicSize = 5;
		cam.enabled = false;
		var mm = Add<MissionManager>(go);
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
		mm.objectArray = new ObjectInfo_min[20];
		for (int i = 0; i < 20; i++)
			mm.objectArray[i] = new ObjectInfo_min { name = "object" + i, mMaterial = new Material((Shader)null) { mainTexture = new Texture2D(8, 8) { name = "object" + i } } };
		mm.questList = QuestList(go.transform, cam);
		MissionGroups(go.transform);
		return mm;
	}

	/// <summary>The MissionManager's groups: "00SUPER_Missions" and one "SimpleMissions_" per character.</summary>
	static void MissionGroups(Transform manager)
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

	/// <summary>A mission of a character, as a child of its group.</summary>
	static SimpleMission Mission(MissionManager mm, string pj, int numMission, SimpleMissionKind kind, int minLevel = 1)
	{
		Transform group = mm.transform.Find("SimpleMissions_" + pj);
		var m = Add<SimpleMission>(Obj("Mission" + numMission, group));
		m.numMission = numMission;
		m.mKind = kind;
		m.minLevel = minLevel;
		m.softReward = 10 * (numMission + 1);
		m.expReward = 5 * (numMission + 1);
		return m;
	}

	/// <summary>The village's missions: Calimero's four (his house, the Mill, his game, the first chest), Gallatec's (his
	/// house, the hard-money skips), and one of each kind for the other characters.</summary>
	static void VillageMissions(MissionManager mm)
	{
		Mission(mm, "Calimero", 0, SimpleMissionKind.putBuilding).buildings = new[] { "CalimeroHouse" };
		Mission(mm, "Calimero", 1, SimpleMissionKind.putBuilding).buildings = new[] { "Mill" };
		Mission(mm, "Calimero", 2, SimpleMissionKind.evento).eventoName = "calimeroGame01";
		Mission(mm, "Calimero", 3, SimpleMissionKind.evento).eventoName = "chestOpened";
		Mission(mm, "Gallatec", 0, SimpleMissionKind.evento).eventoName = "plantGallatecHouse";
		Mission(mm, "Gallatec", 1, SimpleMissionKind.evento).eventoName = "hardMoneyGallatecHouse";
		SimpleMission road = Mission(mm, "Gigi", 0, SimpleMissionKind.evento);
		road.eventoName = "plantRoad";
		road.descriptionSize = 2;
		road.description = new string[2];
		Mission(mm, "Gigi", 1, SimpleMissionKind.evento).eventoName = "plantPlantation";
		Mission(mm, "Abrogio", 0, SimpleMissionKind.putBuilding).buildings = new[] { "Workshop" };
		SimpleMission roads = Mission(mm, "Giovanni", 0, SimpleMissionKind.putBuilding);
		roads.buildings = new[] { "Road" };
		roads.numBuildings = 2;
		roads.resetBuildCount = true;
		Mission(mm, "Alfredo", 0, SimpleMissionKind.plantVegetable).vegetableName = "Carrot";
		SimpleMission harvest = Mission(mm, "Camila", 0, SimpleMissionKind.collectVegetable);
		harvest.vegetableName = "Carrot";
		harvest.numVegetables = 2;
		SimpleMission objects = Mission(mm, "Lila", 0, SimpleMissionKind.getObjects, 2);
		objects.codeName = 2;
		objects.numObjects = 2;
		Mission(mm, "Jojo", 0, SimpleMissionKind.findObject).codeName = 3;
		Mission(mm, "Kinos", 0, SimpleMissionKind.sendCharacter).waitTime = 3600;
	}

	/// <summary>The characters standing in the village, a row across it.</summary>
	static void Characters()
	{
		for (int i = 0; i < VillageCharacters.Length; i++)
		{
			var go = (GameObject)Object.Instantiate(Resources.Load("Inhabitant" + VillageCharacters[i], typeof(GameObject)));
			go.name = "Inhabitant" + VillageCharacters[i];
			go.transform.position = new Vector3(-22 + 4 * i, 0, -12);
		}
	}
}
