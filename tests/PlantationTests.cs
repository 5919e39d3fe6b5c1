// Plantations in the village, tapped from above: plant a kind through the HUD's menu, a villager seeds it, it grows, ripens
// and withers; harvest, clean, skip, growth while away, the plant list, and a new game's plantation from the shop.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Every test builds its own scene through the Game base, either a village with one plantation
/// stood at (10, 0, 0) or a new game whose plantation is bought from the shop. The fields below are
/// filled by Village or Cameras before any helper uses them.
/// </summary>
public class PlantationTests : Game
{
	/// <summary>
	/// Set by Cameras. The plantation menu's buttons and texts are read from this object by the
	/// tests and by KindButton.
	/// </summary>
	ClickPantation cp;
	BuildingPlantation plant;
	/// <summary>
	/// world is the first child's camera under the CamMove object and is used for taps on things
	/// standing in the village. gui is the HUD camera.
	/// </summary>
	Camera world, gui;
	/// <summary>
	/// Read through GameGlobal on every use, so it follows whichever GameProgress the current
	/// global object holds.
	/// </summary>
	GameProgress progress { get { return GameGlobal.GetInstance().gameProgress; } }

	void Cameras()
	{
		cp = GameObject.FindGameObjectWithTag("CamMove").GetComponent<ClickPantation>();
		world = cp.transform.GetChild(0).camera;
		gui = GameObject.FindGameObjectWithTag("guiCam").camera;
	}

	void Village()
	{
		// A fixed seed makes the random draws during the village's setup repeat from run to run.
		Random.seed = 7;
		VillageAfterTutorial(0);
		plant = (BuildingPlantation)Stand("Plantation", new Vector3(10, 0, 0));
		Cameras();
		// Lets the loaded village run for 2.5 s of game time before any tap.
		Host.Run(2.5f);
	}

	/// <summary>
	/// Defaults to the HUD camera. The half second after each click lets the menu or button react
	/// before the next assert.
	/// </summary>
	void Tap(Component c, Camera cam = null) { Host.ClickOn(c.gameObject, cam ?? gui); Host.Run(0.5f); }
	/// <summary>
	/// The plantation's own "click" child is hit through the world camera, because the plant stands
	/// in the village and not on the HUD.
	/// </summary>
	void TapPlant() { Tap(plant.transform.Find("click"), world); }
	/// <summary>
	/// Kinds are numbered from 1 but plantKinds is indexed from 0. The children of each kind are
	/// its stages: 0 seeded, 1 half grown, 2 ripe and 3 withered, matching seedState 0 to 3 in the
	/// tests below.
	/// </summary>
	GameObject Stage(int kind, int stage) { return plant.plantKinds[kind - 1].transform.GetChild(stage).gameObject; }
	/// <summary>
	/// Builds the field name with two digits, so kind 2 reads "kind02Button" and kind 12 reads
	/// "kind12Button". A name with no such field makes GetField return null and GetValue throw.
	/// </summary>
	GenericButton KindButton(int kind) { return (GenericButton)typeof(ClickPantation).GetField("kind" + kind.ToString("00") + "Button").GetValue(cp); }
	AudioSource Sound(string tag) { return GameObject.FindGameObjectWithTag(tag).GetComponent<AudioSource>(); }
	/// <summary>
	/// True once seedState reaches the given value within the given number of seconds of game time.
	/// </summary>
	bool Grown(int seedState, float seconds) { return Host.RunUntil(() => plant.seedState == seedState, seconds, 1); }
	/// <summary>
	/// Every XP_Reward in the scene counts as a drop. The tests count them and sum their amounts.
	/// </summary>
	System.Collections.Generic.IEnumerable<XP_Reward> Drops() { return GameObject.FindObjectsOfType(typeof(XP_Reward)).Cast<XP_Reward>(); }
	MoveObject Info { get { return cp.GetComponent<MoveObject>(); } }
	InGameGUI hud { get { return gui.GetComponent<InGameGUI>(); } }

	/// <summary>
	/// Opens the menu, waits a second for it to show, picks the kind and then waits until a
	/// villager has started seeding.
	/// </summary>
	void Plant(int kind)
	{
		TapPlant();
		Host.Run(1);
		Host.ClickOn(KindButton(kind).gameObject, gui);
		Assert.True(Host.RunUntil(() => plant.state == BuildingState.Seeding, 15, 0.1f));
		Host.Frame();
	}

	[Fact]
	public void TappingAnEmptyPlantationOpensTheMenuAndAChosenKindIsSeededByAVillager()
	{
		Village();
		progress.soft_money = 100;
		int free = progress.freeInhabitants;
		TapPlant();
		Assert.True(cp.inPlantMode);
		Assert.True(cp.plantModeObj.activeSelf);
		Assert.False(cp.playModeObj.activeSelf);
		Assert.Equal(2, progress.currentPopUpLevel);
		Host.Run(1);
		Host.ClickOn(cp.kind02Button.gameObject, gui);
		Host.Run(0.15f);
		// Kind 2 is read at index 1 of mPlantInfo. The tests below show that this kind is Tomato.
		Assert.Equal(100 - plant.mPlantInfo[1].cost_s, progress.soft_money);
		Assert.Equal(free - 1, progress.freeInhabitants);
		Assert.Equal(BuildingState.PreSeeding, plant.state);
		Assert.True(Host.RunUntil(() => plant.state == BuildingState.Seeding, 15));
		Host.Run(0.3f);
		Assert.False(cp.plantModeObj.activeSelf);
		Assert.Equal(1, progress.currentPopUpLevel);
		// currentPlantKind is zero-based: kind02Button gives 1, and later kind 12 gives 11.
		Assert.Equal(1, plant.currentPlantKind);
		Assert.Equal(InhState.Seeding, plant.mWorker.state);
		Assert.Contains("Vegetable construido Tomato", Host.log);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void APlantSproutsHalfGrowsRipensFreeingItsVillagerThenWithersAndATapCleansIt()
	{
		Village();
		Plant(1);
		Assert.True(Stage(1, 0).activeSelf);
		Assert.True(Sound("pln_grow").isPlaying);
		// Carrot takes 60 s in all, which the plant list shows as "0H 1M 0S". Each half therefore
		// arrives within the 31 s allowed.
		Assert.True(Grown(1, 31));
		Assert.False(Stage(1, 0).activeSelf);
		Assert.True(Stage(1, 1).activeSelf);
		// While the plant grows, its worker stays on it, so the only villager in this village is
		// not free.
		Assert.Equal(0, progress.freeInhabitants);
		Assert.True(Grown(2, 31));
		Assert.True(Stage(1, 2).activeSelf);
		Assert.True(Sound("pln_done").isPlaying);
		// Ripening hands the villager back, yet the plantation itself stays Seeding until the
		// plant is harvested or cleaned.
		Assert.Equal(1, progress.freeInhabitants);
		Assert.Equal(InhState.Free, plant.mWorker.state);
		Assert.Equal(BuildingState.Seeding, plant.state);
		Assert.True(Grown(3, 21));
		Assert.False(Stage(1, 2).activeSelf);
		Assert.True(Stage(1, 3).activeSelf);
		Assert.True(Sound("pln_lose").isPlaying);
		// A withered plant is cleaned by a tap. It gives no reward, so no drop appears.
		TapPlant();
		Assert.True(Sound("pln_clean").isPlaying);
		Assert.Equal(-1, plant.seedState);
		Assert.False(Stage(1, 3).activeSelf);
		Assert.Empty(Drops());
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void TappingARipePlantDropsItsRewards()
	{
		Village();
		progress.soft_money = 100;
		Plant(2);
		Assert.True(Grown(2, 121));
		TapPlant();
		plantationInfo tomato = plant.mPlantInfo[1];
		// The harvest splits into four drops. Their soft money and experience add up to Tomato's
		// rewards, and none of them carries hard money.
		Assert.Equal(4, Drops().Count());
		Assert.Equal(new float[] { tomato.softMoneyReward, tomato.experienceReward, 0 }, new[] { Drops().Sum(d => d.amount_soft), Drops().Sum(d => d.amount_xp), Drops().Sum(d => d.amount_hard) });
		Assert.True(Sound("pln_collect").isPlaying);
		// After a harvest the plantation is Ready again and every stage object of the kind is
		// hidden.
		Assert.Equal(BuildingState.Ready, plant.state);
		Assert.Equal(-1, plant.seedState);
		Assert.All(plant.plantKinds[1].transform.Cast<Transform>(), t => Assert.False(t.gameObject.activeSelf));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void TappingAGrowingPlantShowsItsRemainingTimeAndHardMoneySkipsIt()
	{
		Village();
		Plant(1);
		Host.Run(12, 0.5f);
		Host.ClickOn(plant.transform.Find("click").gameObject, world);
		// seedTotalTime is the time grown so far. For example, with about 13 s grown of Carrot's
		// 60 s, the text reads "Remaining 0H 0M 47S", and the bar's scale of 0.2 to 0.25 is the
		// same share of the time.
		Assert.Equal("Remaining 0H 0M " + Mathf.RoundToInt(60 - plant.seedTotalTime) + "S", cp.timeText.text);
		Host.Run(0.5f);
		Assert.True(Info.infoModeObj.activeSelf);
		Assert.Equal("2", cp.hardText.text);
		Assert.InRange(cp.barraTime.localScale.x, 0.2f, 0.25f);
		Assert.Equal("Carrot", cp.mTextureRenderer.material.mainTexture.name);

		// With canGallatecHM false, the skip button does nothing: the stage and the hard money are
		// both unchanged.
		progress.hard_money = 10;
		Tap(cp.hardMoneyButton);
		Assert.Equal(0, plant.seedState);
		Assert.Equal(10, progress.hard_money);
		progress.canGallatecHM = true;
		// Once allowed, the skip costs 2 hard money and jumps straight to the ripe stage.
		Tap(cp.hardMoneyButton);
		Assert.Equal(8, progress.hard_money);
		Assert.Equal(2, plant.seedState);
		Assert.True(Stage(1, 2).activeSelf);
		Host.Run(0.5f);
		Assert.False(Info.infoModeObj.activeSelf);
		Assert.Equal(1, progress.currentPopUpLevel);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void AfterAResumeThePlantsGrowByTheTimeAwayStageByStage()
	{
		Village();
		Plant(1);
		Host.Run(5, 0.5f);
		// Moving lastTime 45 s back and unpausing counts that time as grown. About 5 s played plus
		// 45 s away gives 50 to 53 s, which is past half growth at 30 s but short of ripeness at
		// 60 s.
		progress.lastTime = System.DateTime.Now.AddSeconds(-45).ToString("R");
		Host.Pause(false);
		Host.Run(0.5f);
		Assert.Equal(1, plant.seedState);
		Assert.True(Stage(1, 1).activeSelf);
		Assert.InRange(plant.currentTimeToConstruct, 19, 23);
		Assert.InRange(plant.seedTotalTime, 50, 53);

		// A single resume of 100 s carries the plant past ripeness and into withering, and the
		// villager freed at ripening is counted as free.
		progress.lastTime = System.DateTime.Now.AddSeconds(-100).ToString("R");
		Host.Pause(false);
		Host.Run(0.5f);
		Assert.Equal(3, plant.seedState);
		Assert.True(Stage(1, 3).activeSelf);
		Assert.Equal(1, progress.freeInhabitants);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ThePlantListShowsEachKindWithItsCostTimeRewardsAndLevelLock()
	{
		Village();
		progress.soft_money = 500;
		TapPlant();
		var list = gui.GetComponent<PlantationGUIInfo>();
		// Indices 0, 4 and 11 of the list are Carrot, Corn and Pea.
		plantButtonInfo carrot = list.plantButtons[0], corn = list.plantButtons[4], pea = list.plantButtons[11];
		Assert.Equal(new[] { "Carrot", "Free", "0H 1M 0S", "5", "25", "Level 1" },
			new[] { carrot.nameText, carrot.costText, carrot.timeText, carrot.expText, carrot.softRewardText, carrot.levelText }.Select(t => t.text));
		Assert.Equal("Carrot", carrot.mTextureRenderer.material.mainTexture.name);
		// Carrot is free, so none of the soft, hard or locked marks shows.
		Assert.Equal("FalseFalseFalse", "" + carrot.softRender.activeSelf + carrot.hardRender.activeSelf + carrot.lockedRender.activeSelf);
		// Corn is priced in hard money. Pea costs 110 soft money and is locked because it needs
		// level 3.
		Assert.Equal("1", corn.costText.text);
		Assert.True(corn.hardRender.activeSelf);
		Assert.Equal("110", pea.costText.text);
		Assert.True(pea.softRender.activeSelf);
		Assert.Equal("Level 3", pea.levelText.text);
		Assert.True(pea.lockedRender.activeSelf);
		Assert.Contains("Watermelon", Host.TextsShown());
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void AKindIsRefusedWithoutItsCostOrLevelAndTheMenuCloses()
	{
		Village();
		// 5 soft money does not cover Tomato, so the first pick is refused. Kind 12 is refused at
		// 500 because of its level, which the unchanged money and the Ready state confirm.
		progress.soft_money = 5;
		TapPlant();
		Host.Run(1);
		Tap(cp.kind02Button);
		progress.soft_money = 500;
		Tap(KindButton(12));
		Assert.Equal(500, progress.soft_money);
		Assert.Equal(BuildingState.Ready, plant.state);
		Assert.True(cp.plantModeObj.activeSelf);
		Tap(cp.closeButton);
		Assert.False(cp.plantModeObj.activeSelf);
		Assert.True(cp.playModeObj.activeSelf);
		Assert.Equal(1, progress.currentPopUpLevel);

		// 150 experience is level 3 on the curve checked in StartTests. Each level-up popup that
		// shows is closed before planting.
		progress.experience = 150;
		while (Host.RunUntil(() => hud.LevelUpModeObj.activeSelf, 3)) Tap(hud.closeLevelButton);
		int money = progress.soft_money;
		Plant(12);
		// Kind 12's price is at index 11.
		Assert.Equal(money - plant.mPlantInfo[11].cost_s, progress.soft_money);
		Assert.Equal(11, plant.currentPlantKind);
		Assert.True(Stage(12, 0).activeSelf);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ANewGamesPlantationIsBoughtPlacedBuiltPlantedAndHarvested()
	{
		// A new game is used, so the plantation goes through the shop, placing and construction
		// before Carrot is planted.
		NewGame();
		Cameras();
		Host.Run(0.5f);
		Tap(hud.constructButton);
		Assert.True(Host.RunUntil(() => hud.constructCam.enabled, 3));
		Host.Run(1.5f);
		Tap(GameObject.Find("tile_Plantation").transform, hud.constructCam);
		Host.Run(3);
		plant = progress.lastBuilding.GetComponent<BuildingPlantation>();
		Assert.True(world.enabled && Info.inEditMode);
		Tap(hud.okEditButton);
		// Confirming the placement leaves 5 soft money.
		Assert.Equal(5, progress.soft_money);
		Assert.True(Host.RunUntil(() => plant.state == BuildingState.Ready, 40));
		Host.Run(1);
		Plant(1);
		Assert.True(Grown(2, 61));
		TapPlant();
		Assert.Equal(plant.mPlantInfo[0].softMoneyReward, Drops().Sum(d => d.amount_soft));
		// but chain A's tap on the shop's first tab 0.5 s after Build, while the shop is still hidden
		Assert.DoesNotContain(Host.errors, e => !e.EndsWith("'scroll' is inactive!"));
	}
}
