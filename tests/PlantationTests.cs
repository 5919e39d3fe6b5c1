// Plantations: plant a kind through the menu, a villager seeds it, it grows, ripens and withers; harvest, clean, skip,
// growth while the game was away, and the plant list.
using System.Linq;
using UnityEngine;
using Xunit;

public class PlantationTests : Game
{
	ClickPantation cp;
	BuildingPlantation plant;
	Camera cam;
	GameProgress progress;

	void Village()
	{
		Random.seed = 7;
		progress = GameGlobal.GetInstance().gameProgress;
		Host.Frame();
		Host.Scene(() =>
		{
			cp = Scenes.PlantationVillage();
			plant = Scenes.PlantationPrefab().GetComponent<BuildingPlantation>();
			plant.transform.position = new Vector3(6, -3, 0);
			plant.state = BuildingState.Ready;
		});
		cam = cp.GetComponentInChildren<Camera>();
		Host.Run(1);
	}

	void Tap(Component c) { Host.ClickOn(c.gameObject, cam); Host.Run(0.5f); }
	void TapPlant() { Tap(plant.transform.Find("click")); }
	GameObject Stage(int kind, int stage) { return plant.plantKinds[kind - 1].transform.GetChild(stage).gameObject; }
	GenericButton KindButton(int kind) { return (GenericButton)typeof(ClickPantation).GetField("kind" + kind.ToString("00") + "Button").GetValue(cp); }
	AudioSource Sound(string tag) { return GameObject.FindGameObjectWithTag(tag).GetComponent<AudioSource>(); }
	bool Grown(int seedState, float seconds) { return Host.RunUntil(() => plant.seedState == seedState, seconds, 0.5f); }
	int Drops(string name) { return GameObject.FindObjectsOfType(typeof(XP_Reward)).Count(d => d.name == name + "(Clone)"); }

	void Plant(int kind)
	{
		TapPlant();
		Host.Run(1);
		Host.ClickOn(KindButton(kind).gameObject, cam);
		Assert.True(Host.RunUntil(() => plant.state == BuildingState.Seeding, 15));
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
		Host.ClickOn(cp.kind02Button.gameObject, cam);
		Host.Run(0.15f);
		Assert.Equal(100 - plant.mPlantInfo[1].cost_s, progress.soft_money);
		Assert.Equal(free - 1, progress.freeInhabitants);
		Assert.Equal(BuildingState.PreSeeding, plant.state);
		Assert.True(Host.RunUntil(() => plant.state == BuildingState.Seeding, 15));
		Host.Run(0.3f);
		Assert.False(cp.plantModeObj.activeSelf);
		Assert.Equal(1, progress.currentPopUpLevel);
		Assert.Equal(1, plant.currentPlantKind);
		Assert.Equal(InhState.Seeding, plant.mWorker.state);
		Assert.Contains("Vegetable construido Tomato", Host.log);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void APlantSproutsHalfGrowsRipensFreeingItsVillagerThenWithers()
	{
		Village();
		Plant(1);
		Assert.True(Stage(1, 0).activeSelf);
		Assert.True(Sound("pln_grow").isPlaying);
		Assert.True(Grown(1, 31));
		Assert.False(Stage(1, 0).activeSelf);
		Assert.True(Stage(1, 1).activeSelf);
		Assert.True(Sound("pln_grow").isPlaying);
		Assert.Equal(0, progress.freeInhabitants);
		Assert.True(Grown(2, 31));
		Assert.True(Stage(1, 2).activeSelf);
		Assert.True(Sound("pln_done").isPlaying);
		Assert.Equal(1, progress.freeInhabitants);
		Assert.Equal(InhState.Free, plant.mWorker.state);
		Assert.Equal(BuildingState.Seeding, plant.state);
		Assert.True(Grown(3, 21));
		Assert.False(Stage(1, 2).activeSelf);
		Assert.True(Stage(1, 3).activeSelf);
		Assert.True(Sound("pln_lose").isPlaying);
		Host.Run(10, 0.5f);
		Assert.Equal(3, plant.seedState);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void TappingARipePlantDropsItsRewardsAndAWitheredOneIsCleanedForNothing()
	{
		Village();
		Host.Scene(() => Scenes.Obj("Paperazzi").tag = "Paperazzi");
		progress.soft_money = 100;
		Plant(2);
		Assert.True(Grown(2, 121));
		TapPlant();
		plantationInfo tomato = plant.mPlantInfo[1];
		Assert.Equal(3, Drops("Soft_Reward"));
		Assert.Equal(1, Drops("XP_Reward"));
		Assert.Equal(0, Drops("Hard_Reward"));
		var drops = GameObject.FindObjectsOfType(typeof(XP_Reward)).Cast<XP_Reward>();
		Assert.Equal(tomato.softMoneyReward, drops.Sum(d => d.amount_soft));
		Assert.Equal(tomato.experienceReward, drops.Sum(d => d.amount_xp));
		Assert.Equal(2, Host.log.Count(l => l == "Vegetable construido Tomato"));
		Assert.Equal(tomato.softMoneyReward, progress.acumulatedPlantsSoft);
		Assert.Equal(tomato.experienceReward, progress.acumulatedPlantsExp);
		Assert.True(Sound("pln_collect").isPlaying);
		Assert.Equal(BuildingState.Ready, plant.state);
		Assert.Equal(-1, plant.seedState);
		Assert.All(plant.plantKinds[1].transform.Cast<Transform>(), t => Assert.False(t.gameObject.activeSelf));

		Plant(1);
		Assert.True(Grown(3, 100));
		TapPlant();
		Assert.Equal(4, GameObject.FindObjectsOfType(typeof(XP_Reward)).Length);
		Assert.True(Sound("pln_clean").isPlaying);
		Assert.Equal(-1, plant.seedState);
		Assert.False(Stage(1, 3).activeSelf);
		Assert.Equal(tomato.softMoneyReward, progress.acumulatedPlantsSoft);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void TappingAGrowingPlantShowsItsRemainingTimeAndHardMoneySkipsIt()
	{
		Village();
		Plant(1);
		Host.Run(12, 0.5f);
		TapPlant();
		Assert.True(((MoveObject)cp.GetComponent(typeof(MoveObject))).infoModeObj.activeSelf);
		Assert.Equal("Remaining 0H 0M " + Mathf.RoundToInt(60 - plant.seedTotalTime) + "S", cp.timeText.text);
		Assert.Equal("2", cp.hardText.text);
		Assert.InRange(cp.barraTime.localScale.x, 0.2f, 0.25f);
		Assert.Equal("Carrot", cp.mTextureRenderer.material.mainTexture.name);

		progress.hard_money = 10;
		Tap(cp.hardMoneyButton);
		Assert.Equal(0, plant.seedState);
		Assert.Equal(10, progress.hard_money);
		progress.canGallatecHM = true;
		Tap(cp.hardMoneyButton);
		Assert.Equal(8, progress.hard_money);
		Assert.Equal(2, plant.seedState);
		Assert.True(Stage(1, 2).activeSelf);
		Host.Run(0.5f);
		Assert.False(((MoveObject)cp.GetComponent(typeof(MoveObject))).infoModeObj.activeSelf);
		Assert.Equal(1, progress.currentPopUpLevel);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void AfterAResumeThePlantsGrowByTheTimeAwayStageByStage()
	{
		Village();
		Plant(1);
		Host.Run(5, 0.5f);
		progress.lastTime = System.DateTime.Now.AddSeconds(-45).ToString("R");
		Host.Pause(false);
		Host.Run(0.5f);
		Assert.Equal(1, plant.seedState);
		Assert.True(Stage(1, 1).activeSelf);
		Assert.InRange(plant.currentTimeToConstruct, 19, 23);
		Assert.InRange(plant.seedTotalTime, 50, 53);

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
		var list = (PlantationGUIInfo)GameObject.FindGameObjectWithTag("ScrollPlants").GetComponent(typeof(PlantationGUIInfo));
		plantButtonInfo carrot = list.plantButtons[0], corn = list.plantButtons[4], pea = list.plantButtons[11];
		Assert.Equal(new[] { "Carrot", "Free", "0H 1M 0S", "5", "25", "Level 1" },
			new[] { carrot.nameText, carrot.costText, carrot.timeText, carrot.expText, carrot.softRewardText, carrot.levelText }.Select(t => t.text));
		Assert.Equal("Carrot", carrot.mTextureRenderer.material.mainTexture.name);
		Assert.Equal("FalseFalseFalse", "" + carrot.softRender.activeSelf + carrot.hardRender.activeSelf + carrot.lockedRender.activeSelf);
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

		progress.experience = 150;
		Plant(12);
		Assert.Equal(500 - plant.mPlantInfo[11].cost_s, progress.soft_money);
		Assert.Equal(11, plant.currentPlantKind);
		Assert.True(Stage(12, 0).activeSelf);
		Assert.Empty(Host.errors);
	}
}
