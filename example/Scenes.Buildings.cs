// The host's part for the village's buildings: the building prefabs with their prices, workers and times, and the
// village's parts that the shop, placing and building menus look up (building menus, trees, the shop and its tiles).
using UnityEngine;

public static partial class Scenes
{
	public static void RegisterBuildings()
	{
		Host.Prefab("InhabitantGalletoni", () => Villager<Inhabitant>("InhabitantGalletoni"));
		Host.Prefab("Road", () => BuildingPrefab<BuildingDecor01>("Road", 1, 0, b => { b.isDecoration = true; b.softMoneyNeeded = 2; b.softMoneyToRemove = 1; }));
		Host.Prefab("Workshop", () => BuildingPrefab<BuildingWorkshop>("Workshop", 1, 30, b => { b.softMoneyNeeded = 5; b.expReward = 0; b.HMoneyToSkip = 3; b.softMoneyToRemove = 3; }));
		Host.Prefab("School", () => BuildingPrefab<BuildingSchool>("School", 1, 10, b => { b.hardMoneyNeeded = 5; b.requestedLevel = 2; b.waitTime = 60; b.once = true; }));
		Host.Prefab("CalimeroHouse", () => BuildingPrefab<BuildingCalimero>("CalimeroHouse", 1, 10, b => { b.waitTime = 60; b.softMoneyNeeded = 5; b.expReward = 5; }));
		Host.Prefab("Prision", () => BuildingPrefab<BuildingPrision>("Prision", 1, 10, b => { b.waitTime = 60; b.softMoneyNeeded = 10; }));
		Host.Prefab("MovingCompany", () => BuildingPrefab<BuildingMoving>("MovingCompany", 1, 10, b => { b.waitTime = 60; b.softMoneyNeeded = 10; }));
		Host.Prefab("SpringBoardHill", () => BuildingPrefab<BuildingSpringBoard>("SpringBoardHill", 1, 10, b => { b.waitTime = 60; b.softMoneyNeeded = 10; }));
		Host.Prefab("PoliceDep", () => BuildingPrefab<BuildingPoliceDep>("PoliceDep", 1, 10, b => { b.waitTime = 60; b.softMoneyNeeded = 10; }));
		Host.Prefab("DoVinci", () => BuildingPrefab<BuildingDoVinci>("DoVinci", 1, 10, b => { b.softMoneyNeeded = 10; b.mObjectInfo = Objects("Brush", 5, 0, 1, "Easel", 0, 2, 1, "Paper", 0, 0, 1, "Statue", 1, 0, 5); }));
		Host.Prefab("colliderPotCotMot", PoliceSpot);
		Host.Prefab("Arbol", () => BuildingPrefab<BuildingDecor_arbol01>("Arbol", 0, 0, b => { b.isDecoration = true; b.softMoneyNeeded = 1; }));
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

	/// <summary>The buildings the shop sells: section 1 the village's houses and fields, 2 the minigame houses, 3 the
	/// services, decorations and roads. Section 4 is the store.</summary>
	public static readonly string[][] ShopSections = {
		new[] { "CalimeroHouse", "GallatecHouse", "Mill", "Workshop", "Plantation", "DoVinci" },
		new[] { "Prision", "MovingCompany", "School", "SpringBoardHill" },
		new[] { "PoliceDep", "Road", "Arbol" } };
	public static System.Collections.Generic.IEnumerable<string> ShopBuildings { get { return System.Linq.Enumerable.SelectMany(ShopSections, s => s); } }

	/// <summary>ClickBuilding on the rig and its panels on the HUD: the building menu (title, description, picture, special
	/// button, the wait bar and the four object buttons) and the under-construction info in the info panel.</summary>
	static ClickBuilding BuildingMenus(GameObject rig, Camera gui, MoveObject mo)
	{
		Transform g = gui.transform;
		var cb = Add<ClickBuilding>(rig);
		cb.buildingModeObj = Obj("buildingMode", g);
		Transform bm = cb.buildingModeObj.transform;
		cb.playModeObj = mo.playModeObj;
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
			cb.plantButtons[i] = PlantButton(kinds[i]);
		}
		cb.kind01Button = kinds[0]; cb.kind02Button = kinds[1]; cb.kind03Button = kinds[2]; cb.kind04Button = kinds[3];
		Transform im = mo.infoModeObj.transform;
		cb.timeText = Text("remaining", im, new Vector3(0, 1, 0));
		cb.hardText = Text("skipPrice", im, new Vector3(0, -1, 0));
		cb.barraTime = Obj("bar", im).transform;
		cb.mTextureRenderer = Add<MeshRenderer>(Obj("picture", im));
		cb.hardMoneyButton = Button("hardMoneyButton", gui, im, new Vector3(0, -3, 0), 2);
		cb.arbolTocarParticle = Add<ParticleSystem>(Obj("arbolTocarParticle"));
		return cb;
	}

	/// <summary>An object or plant button's parts: name, cost, time, experience, level, reward, the money and lock marks, the picture.</summary>
	static plantButtonInfo PlantButton(GenericButton b)
	{
		var info = Add<plantButtonInfo>(b.gameObject);
		Transform k = b.transform;
		info.nameText = Text("name", k, new Vector3(0, 1, 0));
		info.costText = Text("cost", k, new Vector3(0, -1, 0));
		info.timeText = Text("time", k, new Vector3(0, -1.5f, 0));
		info.expText = Text("exp", k, new Vector3(0, -2, 0));
		info.levelText = Text("levelNeeded", k, new Vector3(0, -2.5f, 0));
		info.softRewardText = Text("softReward", k, new Vector3(0, -3, 0));
		info.softRender = Obj("soft", k); info.hardRender = Obj("hard", k); info.lockedRender = Obj("locked", k);
		info.mTextureRenderer = Add<MeshRenderer>(Obj("picture", k));
		return info;
	}

	/// <summary>The trees that hide the objects to find (under "Dec_noEdit"), standing and not editable.</summary>
	static void Trees()
	{
		var noEdit = Obj("decorNoEdit");
		noEdit.tag = "Dec_noEdit";
		Add<searchOnNoEdit>(noEdit);
		for (int i = 0; i < 3; i++)
		{
			var tree = BuildingPrefab<BuildingDecor_arbol01>("Arbol", 0, 0, b => { b.state = BuildingState.Ready; b.canEdit = false; });
			tree.transform.parent = noEdit.transform;
			tree.transform.position = new Vector3(-10 + 4 * i, 0, 10);
		}
	}

	/// <summary>The shop on its camera: ConstructGUI (back, figures, dialog), the five tabs with the parental hold's dialog,
	/// and the scroll list of tiles, a tile for each building of ShopSections and the store's buttons in section 4.</summary>
	static ScrollView_shop Shop(Camera shopCam, Camera world, Camera gui)
	{
		var cg = Add<ConstructGUI>(shopCam.gameObject);
		Transform s = shopCam.transform;
		cg.constructCam = shopCam; cg.inGameCam = world; cg.imGameGUICam = gui;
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
		System.Func<string[], GameObject[]> tiles = names => System.Array.ConvertAll(names, n => ShopTile(n, shopCam, scroll.childrenTopPos));
		shop.tiersS1 = tiles(ShopSections[0]);
		shop.tiersS2 = tiles(ShopSections[1]);
		shop.tiersS3 = tiles(ShopSections[2]);
		shop.tiersS4 = StoreButtons(shopCam, top.transform);
		return shop;
	}

	/// <summary>A shop tile for a building prefab: title (with the back title and shadows), price, lock, picture,
	/// time, experience and the extra panels; it stands in the list, beside the view, until its section shows it.</summary>
	public static GameObject ShopTile(string prefabName, Camera cam, Transform parent)
	{
		var b = Button<GenericButton_Building>("tile_" + prefabName, cam, parent, new Vector3(10, 0, 0), 2);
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
		return b.gameObject;
	}
}
