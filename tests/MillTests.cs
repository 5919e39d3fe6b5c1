// The mill: its screen of 20 chests, the chest states, opening a chest with its key, a super mission's progress and
// reward at the Mill, Calimero's game mission that opens the mill, and the chests kept by a save.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test builds the village with a Mill and reads the twenty SuperMission chests that the
/// mission manager mm holds. It also uses hud, world and progress from the base class.
/// </summary>
public class MillTests : MissionGame
{
	SuperMission[] chests;
	Camera millCam;
	BuildingMill mill;

	/// <summary>The village after the tutorial with the Mill standing, and the chests as the save holds them.</summary>
	void Village(System.Action<SuperMission[]> save = null)
	{
		// Running 0 s lets the save callback set chest states before the game has run. The 2.5 s
		// run comes only after that.
		VillageAfterTutorial(0);
		mill = (BuildingMill)Stand("Mill", new Vector3(10, 0, 5));
		// The chests are children of 00SUPER_Missions in order, chest 1 first, and they match
		// numMission 1 to 20 (checked at 553).
		chests = mm.transform.Find("00SUPER_Missions").GetComponentsInChildren<SuperMission>();
		if (save != null) save(chests);
		millCam = GameObject.FindGameObjectWithTag("guiMill").GetComponent<Camera>();
		Host.Run(2.5f);
	}

	static GenericButton_mill[] Tiers()
	{
		// Only chest buttons active in the hierarchy are returned, sorted by numMission, so index
		// 0 is chest 1.
		return Object.FindObjectsOfType(typeof(GenericButton_mill)).Cast<GenericButton_mill>().Where(t => t.gameObject.activeInHierarchy)
			.OrderBy(t => t.numMission).ToArray();
	}

	/// <summary>Taps the Mill, then "Enter Mill" in its menu: the mill screen shows the chests.</summary>
	static void EnterMill(Building mill, Camera millCam)
	{
		Host.ClickOn(mill.transform.Find("click").gameObject, world);
		Host.Run(1);
		Assert.Contains("Enter Mill", Host.TextsShown());
		Host.ClickOn(GameObject.Find("specialButton"), hud.imGameGUICam);
		// The mill screen replaces both the world camera and the HUD camera.
		Assert.True(Host.RunUntil(() => millCam.enabled && !world.enabled && !hud.imGameGUICam.enabled, 3));
		Host.Run(3);
	}

	void EnterMill() { EnterMill(mill, millCam); }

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
		Assert.True(Host.RunUntil(() => !millCam.enabled && world.enabled && hud.imGameGUICam.enabled, 3));
		// Back returns to the village at popup level 1, with no error logged.
		Assert.Equal(1, progress.currentPopUpLevel);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ANewPlayerBuysTheMillAndItOpensItsChests()
	{
		NewGame();
		// A new game has 10 soft money, and the bought Mill takes all of it once built;
		// construction is given up to 60 s.
		Assert.Equal(10, progress.soft_money);
		Building bought = Buy("Mill");
		Assert.True(Host.RunUntil(() => bought.state == BuildingState.Ready, 60));
		Assert.Equal(0, progress.soft_money);
		EnterMill(bought, GameObject.FindGameObjectWithTag("guiMill").GetComponent<Camera>());
		Assert.Equal(20, Tiers().Length);
		Assert.All(Tiers(), t => Assert.Equal(new[] { "chestClose" }, Shown(t)));
	}

	static string[] Shown(GenericButton_mill t)
	{
		// These are the names of the active chest parts, in a fixed order, so assertions check
		// both which parts show and their order.
		return new[] { t.chestClose, t.chestKey, t.chestOpen, t.chestOpenFix, t.chestOpenComplete }.Where(g => g.activeSelf).Select(g => g.name).ToArray();
	}

	[Fact]
	public void EachChestShowsItsSuperMissionsStateEverySecond()
	{
		// The states and what they show: 11 and 10 open and complete, 2 open with chestOpenFix, 1
		// closed with its key, and an untouched chest closed.
		Village(c => { c[0].state = 11; c[1].state = 10; c[2].state = 2; c[3].state = 1; });
		EnterMill();
		GenericButton_mill[] tiers = Tiers();
		Assert.Equal(new[] { "chestOpen", "chestOpenComplete" }, Shown(tiers[0]));
		Assert.Equal(new[] { "chestOpen", "chestOpenComplete" }, Shown(tiers[1]));
		Assert.Equal(new[] { "chestOpen", "chestOpenFix" }, Shown(tiers[2]));
		Assert.Equal(new[] { "chestClose", "chestKey" }, Shown(tiers[3]));
		Assert.Equal(new[] { "chestClose" }, Shown(tiers[4]));
		// Material names follow the chest number: chest 2 is complete with fixed2, and chest 3
		// shows broken3.
		Assert.Equal("fixed2", tiers[1].chestOpenComplete.GetComponent<Renderer>().sharedMaterial.name);
		Assert.Equal("broken3", tiers[2].chestOpenFix.GetComponent<Renderer>().sharedMaterial.name);
		Assert.Equal("5", tiers[4].numText.text);
		// activeNewSuperMission sets chest 5 to 0 at once, and it turns 1 a second later. Its
		// display catches up only on the next second, when the key shows and the mill is in
		// newChest.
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

	[Fact]
	public void OpeningAChestWithItsKeyPlaysTheDialogAcceptsItAndShowsWhatItAsks()
	{
		SimpleMission opened = null;
		Village(c =>
		{
			c[0].state = 1;
			// Calimero's first three missions are done and the fourth is at 2, so the chest
			// opening can be seen to move that mission to 10.
			for (int i = 0; i < 3; i++) Mission("Calimero", i).state = 11;
			opened = Mission("Calimero", 3);
			opened.state = 2;
		});
		EnterMill();
		GenericButton_mill chest = Tiers()[0];
		Assert.Equal(new[] { "chestClose", "chestKey" }, Shown(chest));
		// The tap moves chest 1 from 1 to 2 within one frame, and its dialog then starts.
		Host.ClickOn(chest.gameObject, millCam);
		Host.Frame();
		Assert.Equal(2, chests[0].state);
		Assert.Equal(new[] { "chestOpen", "chestOpenFix" }, Shown(chest));
		Assert.True(Host.RunUntil(() => mm.popUpText01.text == "SM1_D0", 3));
		Assert.True(mm.dialogSquare01.activeSelf);
		Assert.Equal("Calimero", mm.iconMesh01.sharedMaterial.name);
		// Each loop presses keys until its target shows, with a cap of 10 presses.
		for (int i = 0; i < 10 && mm.popUpText02.text != "SM1_D1"; i++) Key();
		Assert.True(mm.dialogSquare02.activeSelf && !mm.dialogSquare01.activeSelf);
		Assert.Equal("Gigi", mm.iconMesh02.sharedMaterial.name);
		for (int i = 0; i < 10 && progress.currentPopUpLevel != 3; i++) Key();
		Assert.Equal(3, progress.currentPopUpLevel);
		Assert.True(mm.infoMill.activeSelf);
		Assert.False(mm.dialogSquare02.activeSelf);
		infoModeMill info = mm.infoMill.GetComponentInChildren<infoModeMill>();
		Assert.Equal("SM1_description", info.descriptionText.text);
		// The rewards are 40 soft, 2 hard and 20 xp, and the goals are one Workshop, object0 and
		// object1, each at 0/1.
		Assert.Equal(new[] { "40", "2", "20", "0/1", "Workshop", "0/1", "object0", "0/1", "object1" },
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
		Village(c => c[0].state = 2);
		Assert.Same(chests[0], mm.mActiveSuperMission);
		// The Road does not count but the Workshop does, which gives 1, 1 and 0. The chest stays
		// at 2 until object1 is collected.
		mm.ConstructedBuilding("Road");
		mm.ConstructedBuilding("Workshop");
		mm.NewObject(0);
		Host.Run(2.5f);
		Assert.Equal(new[] { 1, 1, 0 }, new[] { chests[0].numBuildingsConstructed, chests[0].numCollectedObject, chests[0].numCollectedObject02 });
		Assert.Equal(2, chests[0].state);
		Assert.Equal(BuildingMill.MillState.newChest, mill.millState);
		mm.NewObject(1);
		// The last goal moves the chest to 10 and the mill to getReward, and the final dialog then
		// plays.
		Assert.True(Host.RunUntil(() => chests[0].state == 10, 3));
		Assert.Equal(BuildingMill.MillState.getReward, mill.millState);
		Assert.True(Host.RunUntil(() => mm.popUpText.text == "SM1_DF0", 3));
		Assert.Equal("Calimero", mm.iconMesh.sharedMaterial.name);
		Read(() => progress.currentPopUpLevel == 1);

		Host.ClickOn(mill.transform.Find("click").gameObject, world);
		Host.Run(0.5f);
		Assert.Equal(11, chests[0].state);
		// Tapping the mill pays through drops totalling 40 soft, 2 hard and 20 xp, and sets the
		// chest to 11. Chest 2 goes from 0 to 1 within 2 s, while chest 3 stays at -1.
		var drops = Object.FindObjectsOfType(typeof(XP_Reward)).Cast<XP_Reward>().ToList();
		Assert.Equal(new[] { 40f, 2, 20 }, new[] { drops.Sum(d => d.amount_soft), drops.Sum(d => d.amount_hard), drops.Sum(d => d.amount_xp) });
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
		// Chest 2 still has its saved state, and tapping it opens nothing. Chest 1 at 11 opens the
		// panel in its complete form.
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
	public void CalimerosGameMissionAcceptedAndPlayedOpensTheMillAndItsFinalDialogWaitsForTheVillage()
	{
		SimpleMission game = null;
		Village(c =>
		{
			// Calimero's first two missions are done and the third waits at 0 to be accepted.
			for (int i = 0; i < 2; i++) Mission("Calimero", i).state = 11;
			game = Mission("Calimero", 2);
			game.state = 0;
		});
		Building house = GameObject.FindGameObjectWithTag("CalimeroHouse").GetComponent<Building>();
		Accept(game);
		Assert.NotNull(Object.FindObjectOfType(typeof(readyTime)));
		Assert.Equal(0, house.currentNumToConstruct);
		// The calimeroGame01 event moves the mission to 10 and shows the mill screen within 6 s.
		mm.NewEvento("calimeroGame01");
		Assert.True(Host.RunUntil(() => millCam.enabled && !world.enabled, 6));
		Assert.Equal(10, game.state);
		Host.Run(3);
		Assert.False(mm.popUp.activeSelf);
		Assert.Equal(20, Tiers().Length);
		Host.ClickOn(millCam.GetComponent<MillGUI>().backButton.gameObject, millCam);
		// The mission's final dialog shows only after Back returns to the village.
		Assert.True(Host.RunUntil(() => mm.popUpText.text == "2Calimero_DF0", 5));
		Assert.True(world.enabled && !millCam.enabled);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void TheChestsKeepTheirStatesThroughASaveAndARestart()
	{
		Village(c => { c[0].state = 11; c[1].state = 2; c[1].numBuildingsConstructed = 1; c[1].numCollectedObject = 1; });
		progress.currentPopUpLevel = 1;
		Host.ClickOn(hud.pauseButton.gameObject, hud.imGameGUICam);
		Host.Run(0.5f);
		Host.ClickOn(hud.pauseMenu.GetComponent<pausemenu_mainGame>().saveButton.gameObject, hud.imGameGUICam);
		Assert.True(Host.RunUntil(() => Application.loadedLevelName == "00Main_Calimero", 3));

		// A new run loads the save. The chests are new objects, so they are read again: 11, 2 and
		// -1 and chest 2's counts survive, and after 2 s chest 2 is the active super mission.
		Restart();
		Play();
		Assert.True(Host.RunUntil(() => !LevelSerializer.IsDeserializing, 3));
		chests = mm.transform.Find("00SUPER_Missions").GetComponentsInChildren<SuperMission>();
		Assert.Equal(new[] { 11, 2, -1 }, chests.Take(3).Select(c => c.state));
		Assert.Equal(new[] { 1, 1, 0 }, new[] { chests[1].numBuildingsConstructed, chests[1].numCollectedObject, chests[1].numCollectedObject02 });
		Host.Run(2);
		Assert.Same(chests[1], mm.mActiveSuperMission);
	}
}
