// The tutorials: chain A (tutorial01..04a) and chain B (tutorial05..07) on "tutos", started by their first steps.
using System.Linq;
using UnityEngine;
using Xunit;

public class TutorialsTests : Game
{
	GameProgress gp;
	Camera gui, shop, world, tuto;
	GameObject tutos;

	void Village(bool chainB)
	{
		Host.Scene(() => Scenes.TutorialVillage(chainB));
		gp = GameGlobal.GetInstance().gameProgress;
		gp.canGallatec = true;
		gp.soft_money = 20;
		gui = GameObject.FindGameObjectWithTag("guiCam").GetComponent<Camera>();
		shop = GameObject.FindGameObjectWithTag("guiConstruct").GetComponent<Camera>();
		world = GameObject.FindGameObjectWithTag("CamMove").transform.GetChild(0).GetComponent<Camera>();
		tuto = GameObject.Find("tutoCam").GetComponent<Camera>();
		tutos = GameObject.FindGameObjectWithTag("tutos");
	}
	void Click(string name, Camera cam) { Host.ClickOn(GameObject.Find(name), cam); Host.Run(0.2f); }
	void Tap() { Host.Click(Vector3.zero); Host.Run(1.5f); }
	void Drag(Vector3 to)
	{
		Building b = gp.lastBuilding.GetComponent<Building>();
		Host.PressOn(b.transform.Find("click").gameObject, world);
		Host.Run(0.3f);
		Host.MoveMouse(world.WorldToScreenPoint(to));
		Host.Run(0.5f);
		Host.Release();
		Host.Run(1.5f);
	}

	void Pages(string step, int popUpLevel = 100)
	{
		Assert.True(Host.RunUntil(() => Host.TextsShown().Contains(step + " page 1"), 5));
		Assert.True(tuto.enabled);
		Assert.Equal(popUpLevel, gp.currentPopUpLevel);
		Host.Run(1.2f);
		Tap();
		Assert.Contains(step + " page 2", Host.TextsShown());
		Tap();
		Assert.False(tuto.enabled);
	}
	Building Buy(string house)
	{
		Click("constructButton", gui);
		Assert.True(Host.RunUntil(() => shop.enabled, 3));
		Host.Run(1.5f);
		Click("tile_" + house, shop);
		Assert.Equal(house + "(Clone)", gp.lastBuilding.name);
		return gp.lastBuilding.GetComponent<Building>();
	}

	[Fact]
	public void ChainABuildsBothHousesAndEndsInTheMineCart()
	{
		Village(false);
		Pages("tutorial01");
		Building calimero = Buy("CalimeroHouse");
		Assert.Equal(new Vector3(30, 0, 6), calimero.transform.position);
		Assert.True(tutos.GetComponent<tutorial02>().sueloCalimero.activeSelf);
		Host.Run(3);
		Assert.False(tutos.GetComponent<tutorial02>().sueloCalimero.activeSelf);
		Click("okEditButton", gui);
		Assert.True(Host.RunUntil(() => calimero.state == BuildingState.Ready, 60));
		Pages("tutorial03");
		Building gallatec = Buy("GallatecHouse");
		Assert.Equal(new Vector3(30, 0, 6), gallatec.transform.position);
		Assert.True(tutos.GetComponent<tutorial04>().sueloGallatec.activeSelf);
		Host.Run(3);
		Click("okEditButton", gui);
		Assert.Equal(BuildingState.placing, gallatec.state);
		Drag(new Vector3(22, 0, 6));
		Assert.Equal(new Vector3(22, 0, 6), gallatec.transform.position);
		Click("okEditButton", gui);
		Assert.False(tutos.GetComponent<tutorial04>().sueloGallatec.activeSelf);
		Assert.True(Host.RunUntil(() => gallatec.state == BuildingState.Ready, 60));
		Pages("tutorial04a");
		Host.Run(2);
		Assert.True(Vector3.Distance(new Vector3(-2, 0, -20), GameObject.FindGameObjectWithTag("CamMove").transform.position) < 0.5f);
		Assert.Equal(1, gp.currentPopUpLevel);
		Host.ClickOn(calimero.transform.Find("click").gameObject, world);
		Host.Run(1);
		Click("specialButton", gui);
		Assert.True(Host.RunUntil(() => Host.levelsLoaded.Count > 0, 5));
		Assert.Equal(new[] { "carretaSelectLevel" }, Host.levelsLoaded);
		Assert.Equal(1, gp.mineCartForMainGame);
		Assert.All(Host.errors, e => Assert.Contains("'scroll' is inactive", e));
	}

	[Fact]
	public void ChainBPlacesGallatecsHouseAndEndsWithTheLastDialog()
	{
		Village(true);
		Pages("tutorial05");
		Building gallatec = Buy("GallatecHouse");
		Assert.Equal(new Vector3(26, 0, 16), gallatec.transform.position);
		Assert.True(tutos.GetComponent<tutorial06>().sueloGallatec.activeSelf);
		Pages("tutorial06");
		Host.Run(2);
		Click("okEditButton", gui);
		Pages("tutorial06a", 0);
		Assert.NotEqual(BuildingState.Ready, gallatec.state);
		Assert.True(Host.RunUntil(() => gallatec.state == BuildingState.Ready, 60));
		Pages("tutorial07");
		Assert.Equal(1, gp.currentPopUpLevel);
		Assert.All(Host.errors, e => Assert.Contains("'scroll' is inactive", e));
	}
}
