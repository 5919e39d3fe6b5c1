// The mill: its screen of 20 chests, the chest states, opening a chest with its key, and a super mission's progress
// and reward at the Mill.
using System.Linq;
using UnityEngine;
using Xunit;

public class MillTests : Game
{
	GameProgress gp;
	MissionManager mm;
	SuperMission[] chests;
	Camera gui, world, millCam;
	BuildingMill mill;

	void Village(System.Action<SuperMission[]> set = null)
	{
		Host.Scene(() =>
		{
			Scenes.MillVillage();
			mm = GameObject.FindGameObjectWithTag("MissionManager").GetComponent<MissionManager>();
			chests = mm.transform.Find("00SUPER_Missions").GetComponentsInChildren<SuperMission>();
			if (set != null) set(chests);
		});
		gp = GameGlobal.GetInstance().gameProgress;
		gui = GameObject.FindGameObjectWithTag("guiCam").GetComponent<Camera>();
		world = Camera.main;
		millCam = GameObject.FindGameObjectWithTag("guiMill").GetComponent<Camera>();
		mill = GameObject.FindGameObjectWithTag("Mill").GetComponent<BuildingMill>();
		Host.Run(2.5f);
		gp.currentPopUpLevel = 1;
	}

	static GenericButton_mill[] Tiers()
	{
		return Object.FindObjectsOfType(typeof(GenericButton_mill)).Cast<GenericButton_mill>().Where(t => t.gameObject.activeInHierarchy)
			.OrderBy(t => t.numMission).ToArray();
	}

	void EnterMill()
	{
		Host.ClickOn(mill.transform.Find("click").gameObject, world);
		Host.Run(1);
		Assert.Contains("Enter Mill", Host.TextsShown());
		Host.ClickOn(GameObject.Find("specialButton"), gui);
		Assert.True(Host.RunUntil(() => millCam.enabled && !world.enabled && !gui.enabled, 3));
		Host.Run(3);
	}

	[Fact]
	public void TheMillMenuOpensTheMillWithTwentyChestsAndBackReturnsToTheVillage()
	{
		Village();
		EnterMill();
		GenericButton_mill[] tiers = Tiers();
		Assert.Equal(Enumerable.Range(1, 20), tiers.Select(t => t.numMission));
		Assert.Equal(chests, tiers.Select(t => t.mSuperMission));
		Assert.Contains("1", Host.TextsShown());
		Host.ClickOn(millCam.GetComponent<MillGUI>().backButton.gameObject, millCam);
		Assert.True(Host.RunUntil(() => !millCam.enabled && world.enabled && gui.enabled, 3));
		Assert.Equal(1, gp.currentPopUpLevel);
		Assert.Empty(Host.errors);
	}

	static string[] Shown(GenericButton_mill t)
	{
		return new[] { t.chestClose, t.chestKey, t.chestOpen, t.chestOpenFix, t.chestOpenComplete }.Where(g => g.activeSelf).Select(g => g.name).ToArray();
	}

	[Fact]
	public void EachChestShowsItsSuperMissionsStateEverySecond()
	{
		Village(c => { c[0].state = 11; c[1].state = 10; c[2].state = 2; c[2].numBuildings = 1; c[3].state = 1; });
		EnterMill();
		GenericButton_mill[] tiers = Tiers();
		Assert.Equal(new[] { "chestOpen", "chestOpenComplete" }, Shown(tiers[0]));
		Assert.Equal(new[] { "chestOpen", "chestOpenComplete" }, Shown(tiers[1]));
		Assert.Equal(new[] { "chestOpen", "chestOpenFix" }, Shown(tiers[2]));
		Assert.Equal(new[] { "chestClose", "chestKey" }, Shown(tiers[3]));
		Assert.Equal(new[] { "chestClose" }, Shown(tiers[4]));
		Assert.Equal("fixed2", tiers[1].chestOpenComplete.GetComponent<Renderer>().sharedMaterial.name);
		Assert.Equal("broken3", tiers[2].chestOpenFix.GetComponent<Renderer>().sharedMaterial.name);
		Assert.Equal("5", tiers[4].numText.text);
		mm.activeNewSuperMission();
		Assert.Equal(0, chests[4].state);
		Host.Run(1);
		Assert.Equal(1, chests[4].state);
		Assert.Equal(new[] { "chestClose" }, Shown(tiers[4]));
		Host.Run(1);
		Assert.Equal(new[] { "chestClose", "chestKey" }, Shown(tiers[4]));
		Assert.Equal(BuildingMill.MillState.newChest, mill.millState);
		Assert.Empty(Host.errors);
	}

	void Tap() { Host.KeyDown(KeyCode.Space); Host.Frame(); Host.KeyUp(KeyCode.Space); Host.Run(1.2f); }

	[Fact]
	public void OpeningAChestWithItsKeyPlaysTheDialogAcceptsItAndShowsWhatItAsks()
	{
		SimpleMission opened = null;
		Village(c =>
		{
			c[0].state = 1;
			c[0].mDialogPages = new[] { new DialogPage { character = "Calimero", text = "SM1_D0" }, new DialogPage { character = "Gigi", text = "SM1_D1" } };
			c[0].softReward = 40; c[0].hardReward = 4; c[0].expReward = 20;
			c[0].numBuildings = 2; c[0].buildings = new[] { "Workshop" };
			c[0].numObjects = 3; c[0].codeName = 1;
			c[0].numObjects02 = 1; c[0].codeName02 = 2;
			opened = Scenes.Mission(mm, "Gigi", 0, SimpleMissionKind.evento);
			opened.eventoName = "chestOpened";
			opened.state = 2;
		});
		EnterMill();
		GenericButton_mill chest = Tiers()[0];
		Assert.Equal(new[] { "chestClose", "chestKey" }, Shown(chest));
		Host.ClickOn(chest.gameObject, millCam);
		Host.Frame();
		Assert.Equal(2, chests[0].state);
		Assert.Equal(new[] { "chestOpen", "chestOpenFix" }, Shown(chest));
		Assert.True(Host.RunUntil(() => mm.popUpText01.text == "SM1_D0", 3));
		Assert.True(mm.dialogSquare01.activeSelf);
		Assert.Equal("Calimero", mm.iconMesh01.sharedMaterial.name);
		for (int i = 0; i < 10 && mm.popUpText02.text != "SM1_D1"; i++) Tap();
		Assert.True(mm.dialogSquare02.activeSelf && !mm.dialogSquare01.activeSelf);
		Assert.Equal("Gigi", mm.iconMesh02.sharedMaterial.name);
		for (int i = 0; i < 10 && gp.currentPopUpLevel != 3; i++) Tap();
		Assert.Equal(3, gp.currentPopUpLevel);
		Assert.True(mm.infoMill.activeSelf);
		Assert.False(mm.dialogSquare02.activeSelf);
		infoModeMill info = mm.infoMill.GetComponentInChildren<infoModeMill>();
		Assert.Equal("SM1_description", info.descriptionText.text);
		Assert.Equal(new[] { "40", "4", "20", "0/2", "Workshop", "0/3", "object1", "0/1", "object2" },
			new[] { info.softRewardText, info.hardRewardText, info.expRewardText, info.buildText, info.buildText_name, info.objectText, info.objectText_name, info.objectText02, info.objectText02_name }.Select(t => t.text));
		Assert.Equal("Workshop", info.object_mat04.material.mainTexture.name);
		Assert.Equal("broken1", info.itemRender.sharedMaterial.name);
		Assert.False(info.ObjectObject03.activeSelf);
		Assert.Equal(10, opened.state);
		Assert.Same(chests[0], mm.mActiveSuperMission);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void AFinishedSuperMissionTurnsTheMillToRewardAndTappingItPaysAndUnlocksTheNextChest()
	{
		Village(c =>
		{
			c[0].state = 2;
			c[0].numBuildings = 1; c[0].buildings = new[] { "Workshop" };
			c[0].numObjects = 1; c[0].codeName = 1;
			c[0].numObjects02 = 1; c[0].codeName02 = 2;
			c[0].numObjects03 = 2; c[0].codeName03 = 3;
			c[0].description_final = new[] { "SM1_DF0" };
			c[0].df_character = "Gigi";
			c[0].softReward = 40; c[0].hardReward = 4; c[0].expReward = 20;
		});
		Assert.Same(chests[0], mm.mActiveSuperMission);
		mm.ConstructedBuilding("Road");
		mm.ConstructedBuilding("Workshop");
		mm.NewObject(1);
		mm.NewObject(2);
		mm.NewObject(3);
		Host.Run(2.5f);
		Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { chests[0].numBuildingsConstructed, chests[0].numCollectedObject, chests[0].numCollectedObject02, chests[0].numCollectedObject03 });
		Assert.Equal(2, chests[0].state);
		Assert.Equal(BuildingMill.MillState.newChest, mill.millState);
		mm.NewObject(3);
		Assert.True(Host.RunUntil(() => chests[0].state == 10, 3));
		Assert.Equal(BuildingMill.MillState.getReward, mill.millState);
		Assert.True(Host.RunUntil(() => mm.popUpText.text == "SM1_DF0", 3));
		Assert.Equal("Gigi", mm.iconMesh.sharedMaterial.name);
		for (int i = 0; i < 10 && gp.currentPopUpLevel != 1; i++) Tap();
		Assert.Equal(1, gp.currentPopUpLevel);

		Host.ClickOn(mill.transform.Find("click").gameObject, world);
		Host.Run(0.5f);
		Assert.Equal(11, chests[0].state);
		var drops = Object.FindObjectsOfType(typeof(XP_Reward)).Cast<XP_Reward>().ToList();
		Assert.Equal(new[] { 40f, 4, 20 }, new[] { drops.Sum(d => d.amount_soft), drops.Sum(d => d.amount_hard), drops.Sum(d => d.amount_xp) });
		Assert.Equal(BuildingMill.MillState.newChest, mill.millState);
		Assert.Equal(0, chests[1].state);
		Assert.True(Host.RunUntil(() => chests[1].state == 1, 2));
		Assert.Equal(-1, chests[2].state);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void TappingALockedChestShowsNothingAndADoneChestShowsItComplete()
	{
		Village(c => c[0].state = 11);
		EnterMill();
		GenericButton_mill[] tiers = Tiers();
		GameObject panel = mm.infoMill;
		Host.ClickOn(tiers[1].gameObject, millCam);
		Host.Run(0.5f);
		Assert.False(panel.activeSelf);
		Host.ClickOn(tiers[0].gameObject, millCam);
		Host.Run(0.5f);
		Assert.True(panel.activeSelf);
		infoModeMill info = panel.GetComponentInChildren<infoModeMill>();
		Assert.Equal("fixed1", info.itemRender.sharedMaterial.name);
		Assert.True(info.infoRewardComplete.activeSelf);
		Assert.False(info.infoRewardToComplete.activeSelf || info.buildingObject.activeSelf || info.ObjectObject.activeSelf);
		Assert.Equal(new[] { "Chest 1", "Mill" }, new[] { info.titleText.text, info.subSubTitleText.text });
		Assert.Equal(11, chests[0].state);
	}

	[Fact]
	public void CalimerosFirstGameMissionOpensTheMillAndItsFinalDialogWaitsForTheVillage()
	{
		SimpleMission game = null;
		Village(c =>
		{
			game = Scenes.Mission(mm, "Calimero", 0, SimpleMissionKind.evento);
			game.eventoName = "calimeroGame01";
			game.state = 2;
		});
		Scenes.Character("Calimero", new Vector3(-6, 0, 0));
		mm.NewEvento("calimeroGame01");
		Assert.True(Host.RunUntil(() => millCam.enabled && !world.enabled, 6));
		Assert.Equal(10, game.state);
		Host.Run(3);
		Assert.False(mm.popUp.activeSelf);
		Assert.Equal(20, Tiers().Length);
		Host.ClickOn(millCam.GetComponent<MillGUI>().backButton.gameObject, millCam);
		Assert.True(Host.RunUntil(() => mm.popUpText.text == "0Calimero_DF0", 5));
		Assert.True(world.enabled && !millCam.enabled);
	}
}
