// The host's part for the mill: the Mill building prefab, and the village's mill screen (camera "guiMill" with MillGUI,
// the scroll of chests and the chest info panel) and 20 super missions under the MissionManager. Nothing here is game
// logic.
using UnityEngine;

public static partial class Scenes
{
	public static void RegisterMill()
	{
		Host.Prefab("Mill", () => BuildingPrefab<BuildingMill>("Mill", 1, 10, b => { b.waitTime = 60; b.softMoneyNeeded = 10; }));
	}

	/// <summary>The mill screen: its camera (tag "guiMill", off) with MillGUI and the back button, the chest info panel
	/// (infoModeMill under a parent with an Animator) and the scroll that ScrollView_Mill fills with chest tiers.</summary>
	public static MillGUI MillScreen(Camera world, Camera gui)
	{
		Camera cam = GuiCamera("MillCamera", "guiMill", false);
		cam.transform.position = new Vector3(3000, 0, -10);
		Transform c = cam.transform;
		var mill = Add<MillGUI>(cam.gameObject);
		mill.millCam = cam;
		mill.inGameCam = world;
		mill.imGameGUICam = gui;
		mill.backButton = Button("backButton", cam, c, new Vector3(-6, 4, 10), 3, "Back");
		var panel = Obj("infoModeParent", c, new Vector3(4, 0, 9));
		Add<Animator>(panel);
		mill.infoMode = Obj("infoMode", panel.transform);
		ChestInfo(Add<infoModeMill>(mill.infoMode));

		var scroll = Scroll("scroll", c, new Vector3(-2, 0, 10), cam, Vector3.one);
		GameObject scrollGo = scroll.gameObject;
		scrollGo.transform.localScale = new Vector3(8, 8, 1);
		scroll.sizeOfTier = 1.2f;
		var chests = Add<ScrollView_Mill>(scrollGo);
		chests.mScroll = scroll;
		var tier = Button<GenericButton_mill>("chest", cam, c, new Vector3(0, 0, 10), 3);
		tier.isScrollButton = true;
		tier.infoMode = mill.infoMode;
		Transform t = tier.transform;
		tier.numText = Text("num", t, new Vector3(-0.8f, 0, -0.1f));
		tier.chestClose = Obj("chestClose", t);
		tier.chestKey = Obj("chestKey", t);
		tier.chestOpen = Obj("chestOpen", t);
		tier.chestOpenFix = Add<MeshRenderer>(Obj("chestOpenFix", t)).gameObject;
		tier.chestOpenComplete = Add<MeshRenderer>(Obj("chestOpenComplete", t)).gameObject;
		tier.gameObject.SetActive(false);
		chests.genericTier = tier.gameObject;
		return mill;
	}

	/// <summary>The chest info: description, titles (each with two shadow texts), the chest picture, rewards, and the
	/// building row and three object rows, each a text, a name and a picture.</summary>
	static void ChestInfo(infoModeMill info)
	{
		Transform p = info.transform;
		info.descriptionText = Text("description", p, new Vector3(0, 3, 0));
		info.titleText = Text("title", p, new Vector3(0, 4, 0));
		info.subTitleText = Text("subTitle", p, new Vector3(0, 3.5f, 0));
		info.subSubTitleText = Text("subSubTitle", p, new Vector3(0, 3.2f, 0));
		foreach (TextMesh m in new[] { info.subTitleText, info.subSubTitleText }) { Text("shadow0", m.transform, Vector3.zero); Text("shadow1", m.transform, Vector3.zero); }
		info.itemRender = Add<MeshRenderer>(Obj("item", p, new Vector3(-2, 1, 0)));
		info.infoRewardComplete = Obj("rewardComplete", p);
		info.infoRewardToComplete = Obj("rewardToComplete", p);
		Transform r = info.infoRewardToComplete.transform;
		info.softRewardText = Text("soft", r, new Vector3(-1, 0, 0));
		info.hardRewardText = Text("hard", r, new Vector3(0, 0, 0));
		info.expRewardText = Text("exp", r, new Vector3(1, 0, 0));
		Row(p, "building", -1, out info.buildingObject, out info.buildText, out info.buildText_name, out info.object_mat04);
		Row(p, "object01", -2, out info.ObjectObject, out info.objectText, out info.objectText_name, out info.object_mat);
		Row(p, "object02", -3, out info.ObjectObject02, out info.objectText02, out info.objectText02_name, out info.object_mat02);
		Row(p, "object03", -4, out info.ObjectObject03, out info.objectText03, out info.objectText03_name, out info.object_mat03);
	}

	/// <summary>A row of the chest info: the count "n/N", the name and the picture.</summary>
	static void Row(Transform parent, string name, float y, out GameObject row, out TextMesh count, out TextMesh label, out Renderer picture)
	{
		row = Obj(name, parent, new Vector3(0, y, 0));
		count = Text("count", row.transform, Vector3.zero);
		label = Text("name", row.transform, Vector3.left);
		picture = Add<MeshRenderer>(Obj("picture", row.transform));
	}

	/// <summary>The 20 super missions, children of "00SUPER_Missions" in order, numbered 1-20 and stored in the save: each
	/// with its chest pictures, a two-speaker dialog, a building and two objects to bring, its final dialog and rewards.</summary>
	static readonly string[] ChestBuildings = { "Workshop", "Road", "Plantation", "DoVinci" };

	static SuperMission[] SuperMissions(MissionManager mm)
	{
		Transform group = mm.transform.Find("00SUPER_Missions");
		var all = new SuperMission[20];
		for (int i = 0; i < 20; i++)
		{
			var m = all[i] = Add<SuperMission>(Obj("SuperMission" + (i + 1).ToString("00"), group));
			m.numMission = i + 1;
			m.title = "Chest " + (i + 1);
			m.subTitle = "Mill";
			m.description = "SM" + (i + 1) + "_description";
			m.objectMatFixed = new Material((Shader)null) { name = "fixed" + (i + 1) };
			m.objectMatBroken = new Material((Shader)null) { name = "broken" + (i + 1) };
			Add<StoreInformation>(m.gameObject);
			m.mDialogPages = new[] { new DialogPage { character = "Calimero", text = "SM" + (i + 1) + "_D0" }, new DialogPage { character = "Gigi", text = "SM" + (i + 1) + "_D1" } };
			m.description_final = new[] { "SM" + (i + 1) + "_DF0" };
			m.df_character = "Calimero";
			m.softReward = 40; m.hardReward = 2; m.expReward = 20;
			m.numBuildings = 1; m.buildings = new[] { ChestBuildings[i % ChestBuildings.Length] };
			m.numObjects = 1; m.codeName = 2 * i % 20;
			m.numObjects02 = 1; m.codeName02 = (2 * i + 1) % 20;
		}
		return all;
	}
}
