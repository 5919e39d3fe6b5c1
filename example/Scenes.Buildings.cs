// The host's part for the village's buildings: the objects the shop, placing and building menus look up
// (SceneManager, the in-game GUI, CamMove, the shop camera, MissionManager) and building prefabs.
using UnityEngine;

public static partial class Scenes
{
	public static void RegisterBuildings()
	{
		Host.Prefab("InhabitantGalletoni", () => Villager<Inhabitant>("InhabitantGalletoni"));
		Host.Prefab("Road", () => BuildingPrefab<BuildingDecor01>("Road", 1, 0, b => { b.isDecoration = true; b.softMoneyNeeded = 2; b.softMoneyToRemove = 1; }));
		Host.Prefab("Workshop", () => BuildingPrefab<BuildingWorkshop>("Workshop", 2, 30, b => { b.softMoneyNeeded = 5; b.expReward = 0; b.HMoneyToSkip = 3; b.softMoneyToRemove = 3; }));
		Host.Prefab("School", () => BuildingPrefab<BuildingSchool>("School", 1, 10, b => { b.hardMoneyNeeded = 5; b.requestedLevel = 2; b.waitTime = 60; b.once = true; }));
		Host.Prefab("CalimeroHouse", () => BuildingPrefab<BuildingCalimero>("CalimeroHouse", 1, 10, b => b.waitTime = 60));
		Host.Prefab("Prision", () => BuildingPrefab<BuildingPrision>("Prision", 1, 10, b => b.waitTime = 60));
		Host.Prefab("MovingCompany", () => BuildingPrefab<BuildingMoving>("MovingCompany", 1, 10, b => b.waitTime = 60));
		Host.Prefab("SpringBoardHill", () => BuildingPrefab<BuildingSpringBoard>("SpringBoardHill", 1, 10, b => b.waitTime = 60));
		Host.Prefab("PoliceDep", () => BuildingPrefab<BuildingPoliceDep>("PoliceDep", 1, 10, b => b.waitTime = 60));
		Host.Prefab("DoVinci", () => BuildingPrefab<BuildingDoVinci>("DoVinci", 1, 10, b => b.mObjectInfo = Objects("Brush", 5, 0, 1, "Easel", 0, 2, 1, "Paper", 0, 0, 1, "Statue", 1, 0, 5)));
		Host.Prefab("colliderPotCotMot", PoliceSpot);
		Host.Prefab("Arbol", () => BuildingPrefab<BuildingDecor_arbol01>("Arbol", 0, 0, b => b.isDecoration = true));
	}

	/// <summary>A 2x2 building: the Building, "center", "SueloCollider" (trigger with CheckPlacing) with its
	/// "Placing" plate, the "click" collider (layer 9), the constructed and in-construction objects (the latter
	/// with four stages) and the road borders "Right"/"Left"/"Up"/"Down"; the constructed object of a road is
	/// seen by its neighbours on layer 10.</summary>
	public static GameObject BuildingPrefab<T>(string name, int workers, float seconds, System.Action<T> set) where T : Building
	{
		var go = new GameObject(name);
		go.tag = name;
		var body = Add<Rigidbody>(go);
		body.isKinematic = true;
		body.useGravity = false;
		Add<StoreInformation>(go);
		var b = Add<T>(go);
		b.prefabName = name;
		b.minNumToConstruct = workers;
		b.secondsToConstruct = seconds;
		b.mGuiTexture = new Texture2D(64, 64) { name = name };
		Obj("center", go.transform, new Vector3(0, 0, 0));
		var suelo = Obj("SueloCollider", go.transform, new Vector3(0, 5.5f, 0));
		var trigger = Add<BoxCollider>(suelo);
		trigger.isTrigger = true;
		trigger.size = new Vector3(2, 1, 2);
		Add<CheckPlacing>(suelo);
		Add<MeshRenderer>(Obj("Placing", suelo.transform));
		var click = Obj("click", go.transform, new Vector3(0, 1, 0));
		click.layer = 9;
		Add<BoxCollider>(click).size = new Vector3(2, 2, 2);
		b.constructedObject = Obj("constructed", go.transform);
		Add<MeshRenderer>(b.constructedObject);
		if (typeof(T) == typeof(BuildingDecor01))
		{
			b.constructedObject.layer = 10;
			Add<BoxCollider>(b.constructedObject).size = new Vector3(2, 0.2f, 2);
		}
		b.inConstrcutObject = Obj("inConstruct", go.transform);
		for (int i = 0; i < 4; i++) Obj("stage" + i, b.inConstrcutObject.transform);
		b.inConstrcutObject.SetActive(false);
		foreach (string side in new[] { "Right", "Left", "Up", "Down" }) Add<MeshRenderer>(Obj(side, go.transform, new Vector3(0, 0.1f, 0)));
		set(b);
		return go;
	}

	/// <summary>A hidden spot of the police game: a tall box collider that follows a villager, and its hidden mark.</summary>
	public static GameObject PoliceSpot()
	{
		var go = new GameObject("colliderPotCotMot");
		Add<BoxCollider>(go).size = new Vector3(2, 4, 2);
		Add<colliderPotCotMot>(go);
		Add<MeshRenderer>(Obj("mark", go.transform)).enabled = false;
		return go;
	}

	/// <summary>The objects a building makes, from (name, soft cost, hard cost, level) quads: each takes 20 s,
	/// gives 4 experience, costs 1 gem to skip and has a material with its picture.</summary>
	public static ObjectInfo[] Objects(params object[] q)
	{
		var objects = new ObjectInfo[q.Length / 4];
		for (int i = 0; i < objects.Length; i++)
			objects[i] = new ObjectInfo { name = (string)q[4 * i], cost_s = (int)q[4 * i + 1], cost_h = (int)q[4 * i + 2], levelRequested = (int)q[4 * i + 3],
				timeToPlant = 20, experienceReward = 4, HMoneyToSkip = 1, mMaterial = new Material((Shader)null) { mainTexture = new Texture2D(8, 8) { name = (string)q[4 * i] } } };
		return objects;
	}

	/// <summary>The village's building part: SceneManager, fade and sounds, the ground (layer 8), CamMove with
	/// its camera looking down on (0, 0, 0) and MoveObject/MoveCamera/ClickBuilding, the in-game GUI camera
	/// (guiCam, InGameGUI), the shop camera (guiConstruct, ConstructGUI/ConstructGUI_sections and a scroll list
	/// of tiles per section), MissionManager and the hidden-object group (Dec_noEdit).</summary>
	public static void BuildingsVillage(string[] section1, string[] section4)
	{
		Add<SceneManager>(Obj("SceneManager")).tag = "SM";
		Fade();
		foreach (string tag in new[] { "rotateS", "accSound", "caerSound" }) Sound(tag, null, tag);
		var caer = Obj("caerParticle");
		caer.tag = "caerParticle";
		Add<ParticleSystem>(caer);
		var ground = Obj("suelo", null, new Vector3(0, -0.5f, 0));
		ground.layer = 8;
		var groundBox = Add<BoxCollider>(ground);
		groundBox.size = new Vector3(400, 1, 400);

		// in-game GUI
		Camera gui = GuiCamera("guiCam", "guiCam");
		var camMove = Obj("CamMove", null, new Vector3(-30, 0, -30));
		camMove.tag = "CamMove";
		var inGameCam = Add<Camera>(Obj("Camera", camMove.transform, new Vector3(30, 40, 30)));
		inGameCam.tag = "MainCamera";
		inGameCam.transform.rotation = Quaternion.Euler(90, 0, 0);
		inGameCam.orthographic = true;
		inGameCam.orthographicSize = 20;
		var shopCam = GuiCamera("constructCam", "guiConstruct", false);
		shopCam.transform.position = new Vector3(100, 0, -10);

		var ig = Add<InGameGUI>(gui.gameObject);
		Add<unShowGUI>(gui.gameObject);
		Transform g = gui.transform;
		ig.constructCam = shopCam; ig.inGameCam = inGameCam; ig.imGameGUICam = gui;
		ig.playModeObj = Obj("playMode", g);
		ig.LevelUpModeObj = Obj("levelUpMode", g);
		ig.pauseMenu = Obj("pauseMenu", g);
		ig.pauseMenu.SetActive(false);
		ig.constructButton = Button("constructButton", gui, ig.playModeObj.transform, new Vector3(6, -4, 0), 1);
		ig.constructEditButton = Button("constructEditButton", gui, ig.playModeObj.transform, new Vector3(3, -4, 0), 1);
		ig.questButton = Button("questButton", gui, ig.playModeObj.transform, new Vector3(0, -4, 0), 1);
		ig.pauseButton = Button("pauseButton", gui, ig.playModeObj.transform, new Vector3(-3, -4, 0), 1);
		ig.closeLevelButton = Button("closeLevelButton", gui, ig.LevelUpModeObj.transform, new Vector3(0, 0, 0), 10000);
		ig.inhabitantsText = HudText("inhabitants", g, new Vector3(-6, 4, 1));
		ig.softMoneyText = HudText("soft", g, new Vector3(-3, 4, 1));
		ig.hardMoneyText = HudText("hard", g, new Vector3(0, 4, 1));
		ig.levelText = HudText("level", g, new Vector3(3, 4, 1));
		ig.mTextLevel = HudText("levelPercent", g, new Vector3(5, 4, 1));
		ig.barraLevel = Obj("barraLevel", g, new Vector3(5, 3.5f, 1)).transform;

		var mo = Add<MoveObject>(camMove);
		mo.playModeObj = ig.playModeObj;
		mo.editModeObj = Obj("editMode", g);
		ig.okEditButton = Button("okEditButton", gui, mo.editModeObj.transform, new Vector3(4, -4, 0), 1);
		ig.cancelEditButton = Button("cancelEditButton", gui, mo.editModeObj.transform, new Vector3(-4, -4, 0), 1);
		ig.rotateButton = Button("rotateButton", gui, mo.editModeObj.transform, new Vector3(0, -4, 0), 1);
		mo.nopRotate = Add<MeshRenderer>(Obj("nopRotate", ig.rotateButton.transform));
		mo.infoModeObj = Obj("infoMode", g);
		mo.closeInfoButton = Button("closeInfoButton", gui, mo.infoModeObj.transform, new Vector3(6, 3, 0), 2);
		mo.editRemoveModeObj00 = Obj("editRemove00", g);
		mo.editRemoveModeObj01 = Obj("editRemove01", g);
		mo.closeEditRemoveButton = Button("closeEditRemoveButton", gui, mo.editRemoveModeObj01.transform, new Vector3(6, 3, 0), 1);
		mo.editRemoveModeObj02 = Obj("editRemove02", g);
		mo.costText = Text("costText", mo.editRemoveModeObj02.transform, new Vector3(0, 3, 0));
		Text("shadow", mo.costText.transform, Vector3.zero);
		mo.editRemoveModeObj03 = Obj("editRemove03", g);
		mo.dialogER_okButton = Button("removeOk", gui, mo.editRemoveModeObj03.transform, new Vector3(2, 0, 0), 1);
		mo.dialogER_cancelButton = Button("removeCancel", gui, mo.editRemoveModeObj03.transform, new Vector3(-2, 0, 0), 1);

		var mc = Add<MoveCamera>(camMove);
		Add<touchGesture>(camMove);
		mc.myCam = inGameCam;
		mc.groundCollider = groundBox;
		mc.target = Obj("target", camMove.transform).transform;
		mc.zoomChild = inGameCam.transform;

		// building menus
		var cb = Add<ClickBuilding>(camMove);
		cb.buildingModeObj = Obj("buildingMode", g);
		Transform bm = cb.buildingModeObj.transform;
		cb.playModeObj = ig.playModeObj;
		cb.titleText = Text("title", bm, new Vector3(0, 3, 0));
		cb.descriptionText = Text("description", bm, new Vector3(0, 2, 0));
		Text("shadow", cb.descriptionText.transform, Vector3.zero);
		cb.titleButton = Text("titleButton", bm, new Vector3(0, -2.5f, 0));
		cb.mTextureRenderer_b = Add<MeshRenderer>(Obj("picture", bm));
		cb.closeButton = Button("closeButton", gui, bm, new Vector3(6, 3, 0), 2);
		cb.specialButton = Button("specialButton", gui, bm, new Vector3(0, -3, 0), 2);
		cb.waitingObjects = Obj("waiting", bm);
		cb.timeText_buildingMode = Text("waitTime", cb.waitingObjects.transform, new Vector3(0, -1, 0));
		cb.barraTime_buildingMode = Obj("waitBar", cb.waitingObjects.transform).transform;
		cb.objectInfoMode = Obj("objects", bm);
		cb.plantButtons = new plantButtonInfo[4];
		GenericButton[] kinds = new GenericButton[4];
		for (int i = 0; i < 4; i++)
		{
			kinds[i] = Button("kind0" + (i + 1), gui, cb.objectInfoMode.transform, new Vector3(-4.5f + 3 * i, 0, 0), 2);
			var info = cb.plantButtons[i] = Add<plantButtonInfo>(kinds[i].gameObject);
			Transform k = kinds[i].transform;
			info.nameText = Text("name", k, new Vector3(0, 1, 0));
			info.costText = Text("cost", k, new Vector3(0, -1, 0));
			info.timeText = Text("time", k, new Vector3(0, -1.5f, 0));
			info.expText = Text("exp", k, new Vector3(0, -2, 0));
			info.levelText = Text("levelNeeded", k, new Vector3(0, -2.5f, 0));
			info.softRewardText = Text("softReward", k, new Vector3(0, -3, 0));
			info.softRender = Obj("soft", k); info.hardRender = Obj("hard", k); info.lockedRender = Obj("locked", k);
			info.mTextureRenderer = Add<MeshRenderer>(Obj("picture", k));
		}
		cb.kind01Button = kinds[0]; cb.kind02Button = kinds[1]; cb.kind03Button = kinds[2]; cb.kind04Button = kinds[3];
		Transform im = mo.infoModeObj.transform;
		cb.timeText = Text("remaining", im, new Vector3(0, 1, 0));
		cb.hardText = Text("skipPrice", im, new Vector3(0, -1, 0));
		cb.barraTime = Obj("bar", im).transform;
		cb.mTextureRenderer = Add<MeshRenderer>(Obj("picture", im));
		cb.hardMoneyButton = Button("hardMoneyButton", gui, im, new Vector3(0, -3, 0), 2);
		cb.arbolTocarParticle = Add<ParticleSystem>(Obj("arbolTocarParticle"));
		var noEdit = Obj("decorNoEdit");
		noEdit.tag = "Dec_noEdit";
		Add<searchOnNoEdit>(noEdit);
		for (int i = 0; i < 3; i++)
		{
			var tree = BuildingPrefab<BuildingDecor_arbol01>("Arbol", 0, 0, b => { b.state = BuildingState.Ready; b.canEdit = false; });
			tree.transform.parent = noEdit.transform;
			tree.transform.position = new Vector3(-10 + 4 * i, 0, 10);
		}

		MissionManagerObject();

		// the shop
		var cg = Add<ConstructGUI>(shopCam.gameObject);
		Transform s = shopCam.transform;
		cg.constructCam = shopCam; cg.inGameCam = inGameCam; cg.imGameGUICam = gui;
		var top = Obj("top", s, new Vector3(0, 0, 10));
		cg.backButton = Button("backButton", shopCam, top.transform, new Vector3(-6, 4, 0), 2, "Back");
		foreach (string n in new[] { "inhabitantsText", "softMoneyText", "hardMoneyText", "levelText" })
			Text("shadow", Text(n, top.transform, new Vector3(0, 4, 0)).transform, Vector3.zero);
		cg.inhabitantsText = top.transform.Find("inhabitantsText").GetComponent<TextMesh>();
		cg.softMoneyText = top.transform.Find("softMoneyText").GetComponent<TextMesh>();
		cg.hardMoneyText = top.transform.Find("hardMoneyText").GetComponent<TextMesh>();
		cg.levelText = top.transform.Find("levelText").GetComponent<TextMesh>();
		cg.mDialog = Obj("dialog", top.transform, new Vector3(0, 0, -2));
		cg.mDialogText = Text("dialogText", cg.mDialog.transform, Vector3.zero);
		cg.mDialog.SetActive(false);
		var sections = Add<ConstructGUI_sections>(shopCam.gameObject);
		sections.section01Button = Button("section01", shopCam, top.transform, new Vector3(-6, 2, 0), 2);
		sections.section02Button = Button("section02", shopCam, top.transform, new Vector3(-6, 1, 0), 2);
		sections.section03Button = Button("section03", shopCam, top.transform, new Vector3(-6, 0, 0), 2);
		sections.section04Button = Button("section04", shopCam, top.transform, new Vector3(-6, -1, 0), 2);
		sections.section05Button = Button("section05", shopCam, top.transform, new Vector3(-6, -2, 0), 2);
		sections.hiHihlight = Obj("highlight", top.transform);
		sections.kidsDialog = Obj("kidsDialog", top.transform, new Vector3(0, 0, -1));
		Add<Animator>(sections.kidsDialog);
		sections.barraDialog = Obj("barraDialog", sections.kidsDialog.transform).transform;

		var scroll = Scroll("scroll", top.transform, new Vector3(1, 0, 0), shopCam, Vector3.one);
		GameObject scrollGo = scroll.gameObject;
		scrollGo.transform.localScale = new Vector3(8, 8, 1);
		scroll.sizeOfTier = 0.25f;
		scroll.GetComponent<TouchInput_ScrollView>().popUpLevel = 2;
		var shop = Add<ScrollView_shop>(scrollGo);
		shop.mScroll = scroll;
		sections.scrollShop = shop;
		System.Func<string[], GameObject[]> tiles = names => System.Array.ConvertAll(names, n => ShopTile(n, shopCam, top.transform));
		shop.tiersS1 = tiles(section1);
		shop.tiersS2 = tiles(new[] { "CalimeroHouse" });
		shop.tiersS3 = tiles(new[] { "PoliceDep" });
		shop.tiersS4 = tiles(section4);
	}

	/// <summary>A shop tile for a building prefab: title (with the back title and shadows), price, lock, picture,
	/// time, experience and the extra panels.</summary>
	public static GameObject ShopTile(string prefabName, Camera cam, Transform parent)
	{
		var b = Button<GenericButton_Building>("tile_" + prefabName, cam, parent, Vector3.zero, 2);
		b.GetComponent<BoxCollider>().size = new Vector3(0.25f, 0.1f, 1); // 2 x 0.8 in the list scaled 8
		b.isScrollButton = true;
		b.mPrefabName = prefabName;
		Transform t = b.transform;
		b.titleText = Text("title", t, new Vector3(0, 0.3f, -0.1f));
		Text("shadow", Text("Title_text", Obj("GameObject_Back", t).transform, Vector3.zero).transform, Vector3.zero);
		b.priceText = Text("price", t, new Vector3(0.5f, 0, -0.1f));
		b.hardMRender = Add<MeshRenderer>(Obj("hardIcon", t));
		b.softMRender = Add<MeshRenderer>(Obj("softIcon", t));
		b.button_Const = Add<MeshRenderer>(Obj("buttonConst", t));
		b.lockObject = Obj("lock", t);
		b.mTextureRenderer = Add<MeshRenderer>(Obj("picture", t));
		b.timeToConstruct = Text("time", t, new Vector3(-0.5f, 0, -0.1f));
		b.expToConstruct = Text("exp", t, new Vector3(-0.5f, -0.2f, -0.1f));
		b.noComun01 = Obj("objects", t); b.noComun02 = Obj("play", t); b.noComun03 = Obj("bonus", t);
		b.timeToPlay = Text("timeToPlay", b.noComun02.transform, Vector3.zero);
		b.bonus_text = Text("bonus", b.noComun03.transform, Vector3.zero);
		foreach (TextMesh m in new[] { b.timeToConstruct, b.expToConstruct, b.timeToPlay, b.bonus_text }) Text("shadow", m.transform, Vector3.zero);
		b.ojbMat01 = Add<MeshRenderer>(Obj("obj1", b.noComun01.transform)); b.ojbMat02 = Add<MeshRenderer>(Obj("obj2", b.noComun01.transform));
		b.ojbMat03 = Add<MeshRenderer>(Obj("obj3", b.noComun01.transform)); b.ojbMat04 = Add<MeshRenderer>(Obj("obj4", b.noComun01.transform));
		b.expTime = Obj("expTime", t); b.softTime = Obj("softTime", t); b.hardTime = Obj("hardTime", t);
		b.gameObject.SetActive(false);
		return b.gameObject;
	}
}
