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
		Host.Scene(() =>
		{
			cp = Scenes.PlantationVillage();
			plant = Scenes.PlantationPrefab().GetComponent<BuildingPlantation>();
			plant.transform.position = new Vector3(6, -3, 0);
			plant.state = BuildingState.Ready;
		});
		cam = cp.GetComponentInChildren<Camera>();
		progress = GameGlobal.GetInstance().gameProgress;
		Host.Run(1);
	}

	void Tap(Component c) { Host.ClickOn(c.gameObject, cam); Host.Run(0.5f); }
	void TapPlant() { Tap(plant.transform.Find("click")); }
	GameObject Stage(int kind, int stage) { return plant.plantKinds[kind - 1].transform.GetChild(stage).gameObject; }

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
}
