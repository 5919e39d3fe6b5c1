// The host's part for the plantations: the "Plantation" prefab (20 kinds of plant, 4 stage objects each), the
// villagers SceneManager sends, the reward drops, and the village objects the plantation scripts look up.
using UnityEngine;

public static partial class Scenes
{
	public static readonly string[] plantNames = { "Carrot", "Tomato", "Lettuce", "Potato", "Corn", "Pumpkin", "Strawberry",
		"Cabbage", "Onion", "Pepper", "Bean", "Pea", "Melon", "Watermelon", "Eggplant", "Cucumber", "Sunflower", "Wheat", "Rice", "Grape" };

	public static void RegisterPlantation()
	{
		Host.Prefab("Plantation", PlantationPrefab);
	}

	/// <summary>A plantation: "click" collider on layer 9, "SueloCollider/Placing", "center", the field, and per kind
	/// of plant its 4 stages (sprout, half-grown, ripe, withered).</summary>
	public static GameObject PlantationPrefab()
	{
		var go = Obj("Plantation");
		Add<StoreInformation>(go);
		var bp = Add<BuildingPlantation>(go);
		bp.prefabName = "Plantation";
		var click = Obj("click", go.transform);
		click.layer = 9;
		Add<BoxCollider>(click).size = new Vector3(3, 3, 1);
		Add<BoxCollider>(Obj("SueloCollider", go.transform));
		Obj("Placing", go.transform.Find("SueloCollider"));
		Obj("center", go.transform, new Vector3(0, 1, 0));
		bp.constructedObject = Obj("field", go.transform);
		bp.inConstrcutObject = Obj("inConstruct", go.transform);
		bp.inConstrcutObject.SetActive(false);
		bp.textInfo = Text("textInfo", go.transform, new Vector3(0, 2, 0));
		var plants = Obj("plants", go.transform);
		bp.plantKinds = new GameObject[plantNames.Length];
		bp.mPlantInfo = new plantationInfo[plantNames.Length];
		for (int i = 0; i < plantNames.Length; i++)
		{
			bp.plantKinds[i] = Obj(plantNames[i], plants.transform);
			foreach (string stage in new[] { "sprout", "half", "ripe", "withered" }) Obj(stage, bp.plantKinds[i].transform);
			bool hard = i % 5 == 4;
			bp.mPlantInfo[i] = new plantationInfo {
				name = plantNames[i], mGuiTexture = new Texture2D(64, 64) { name = plantNames[i] }, timeToPlant = 60 * (i + 1),
				cost_s = hard || i == 0 ? 0 : 10 * i, cost_h = hard ? 1 + i / 5 : 0, levelRequested = 1 + i / 4, HMoneyToSkip = 2 + i / 4,
				softMoneyReward = 25 + 5 * i, hardMoneyReward = hard ? 1 : 0, experienceReward = 5 + 2 * i };
		}
		return go;
	}

	/// <summary>What the village level holds for the plantations: the scene manager, the mission manager, the sounds,
	/// and "CamMove" with its camera, the plant menu (20 plant buttons in the "ScrollPlants" list with PlantationGUIInfo)
	/// and the info panel (remaining time, bar, hard-money skip).</summary>
	public static ClickPantation PlantationVillage()
	{
		Fade();
		Add<SceneManager>(Obj("SceneManager"));
		var missions = Obj("MissionManager");
		missions.tag = "MissionManager";
		var mm = Add<MissionManager>(missions);
		mm.enabled = false;
		foreach (var f in typeof(MissionManager).GetFields())
			if (f.FieldType.IsArray && f.GetValue(mm) == null) f.SetValue(mm, System.Array.CreateInstance(f.FieldType.GetElementType(), 0));
		foreach (string s in new[] { "g_click", "xp_sound", "caerSound", "pln_clean", "pln_collect", "pln_done", "pln_lose", "pln_grow" }) Sound(s, null, s);
		var caer = Obj("caerParticle");
		caer.tag = "caerParticle";
		Add<ParticleSystem>(caer);

		var camMove = Obj("CamMove", null, new Vector3(0, 0, -10));
		camMove.tag = "CamMove";
		var camGo = Obj("Camera", camMove.transform);
		var cam = Add<Camera>(camGo);
		cam.orthographic = true;
		cam.orthographicSize = 5;
		var move = Add<MoveCamera>(camMove);
		move.myCam = cam;
		move.enabled = false;
		var mo = Add<MoveObject>(camMove);
		var cp = Add<ClickPantation>(camMove);
		Transform ui = camGo.transform;
		mo.playModeObj = cp.playModeObj = Obj("playMode", ui, new Vector3(0, 0, 1));
		mo.editModeObj = Obj("editMode", ui, new Vector3(0, 0, 1));
		mo.infoModeObj = Obj("infoMode", ui, new Vector3(0, 0, 1));
		mo.editRemoveModeObj00 = Obj("editRemove00", mo.editModeObj.transform);
		mo.editRemoveModeObj01 = Obj("editRemove01", mo.editModeObj.transform);
		mo.editRemoveModeObj02 = Obj("editRemove02", mo.editModeObj.transform);
		mo.editRemoveModeObj03 = Obj("editRemove03", mo.editModeObj.transform);
		mo.dialogER_okButton = Button("okButton", cam, mo.editRemoveModeObj03.transform, new Vector3(-2, 0, 0), 2);
		mo.dialogER_cancelButton = Button("cancelButton", cam, mo.editRemoveModeObj03.transform, new Vector3(2, 0, 0), 2);
		mo.closeEditRemoveButton = Button("closeEditRemove", cam, mo.editModeObj.transform, new Vector3(6, 4, 0), 1);
		mo.nopRotate = Add<MeshRenderer>(Obj("nopRotate", mo.editModeObj.transform));
		mo.costText = Text("costText", mo.editModeObj.transform, new Vector3(0, -4, 0));
		Text("shadow", mo.costText.transform, Vector3.zero);

		Transform info = mo.infoModeObj.transform;
		mo.closeInfoButton = Button("closeInfo", cam, info, new Vector3(6, 4, 0), 2, "X");
		cp.hardMoneyButton = Button("hardMoneyButton", cam, info, new Vector3(0, -3, 0), 2);
		cp.timeText = Text("timeText", info, new Vector3(0, 1, 0));
		cp.hardText = Text("hardText", cp.hardMoneyButton.transform, Vector3.zero);
		cp.barraTime = Obj("barraTime", info, new Vector3(0, 0, 0)).transform;
		cp.mTextureRenderer = Add<MeshRenderer>(Obj("plantPicture", info, new Vector3(0, 3, 0)));

		cp.plantModeObj = Obj("plantMode", ui, new Vector3(0, 0, 1));
		Transform menu = cp.plantModeObj.transform;
		cp.closeButton = Button("closeButton", cam, menu, new Vector3(6.5f, 4.5f, 0), 2, "X");
		var sv = Scroll("ScrollPlants", menu, Vector3.zero, cam, new Vector3(15, 8, 0.1f));
		GameObject scroll = sv.gameObject;
		scroll.tag = "ScrollPlants";
		scroll.GetComponent<TouchInput_ScrollView>().popUpLevel = 2;
		var list = Add<PlantationGUIInfo>(scroll);
		list.plantButtons = new plantButtonInfo[plantNames.Length];
		for (int i = 0; i < plantNames.Length; i++)
		{
			var b = Button("kind" + (i + 1).ToString("00") + "Button", cam, menu, new Vector3(-6 + 3 * (i % 5), 3 - 2 * (i / 5), -0.5f), 2);
			typeof(ClickPantation).GetField(b.name).SetValue(cp, b);
			var p = list.plantButtons[i] = Add<plantButtonInfo>(b.gameObject);
			p.mTextureRenderer = Add<MeshRenderer>(b.gameObject);
			p.nameText = Text("name", b.transform, new Vector3(0, 0.3f, 0));
			p.costText = Text("cost", b.transform, new Vector3(0.5f, -0.3f, 0));
			p.softRender = Obj("soft", b.transform);
			p.hardRender = Obj("hard", b.transform);
			p.lockedRender = Obj("locked", b.transform);
			p.timeText = Text("time", b.transform, new Vector3(-0.5f, 0, 0));
			p.expText = Text("exp", b.transform, new Vector3(0.5f, 0, 0));
			p.softRewardText = Text("softReward", b.transform, new Vector3(0.5f, 0.2f, 0));
			p.levelText = Text("level", b.transform, new Vector3(0, -0.4f, 0));
		}
		return cp;
	}
}
