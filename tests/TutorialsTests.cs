// The tutorials: chain A (tutorial01..04a) and chain B (tutorial05..07) on "tutos", started by their first steps, and
// the pointer particles of Calimero's missions.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class TutorialsTests : Game
{
	GameProgress gp;
	Camera gui, shop, world, tuto;
	GameObject tutos;

	void Village(bool? chainB)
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

	/// <summary>Calimero's mission offered over him in the pointer village: the player taps its icon and reads it.</summary>
	SimpleMission Accept(int numMission, SimpleMissionKind kind, Action<SimpleMission> set)
	{
		Village(null);
		SimpleMission m = null;
		Host.Scene(() =>
		{
			m = Scenes.Mission(GameObject.FindGameObjectWithTag("MissionManager").GetComponent<MissionManager>(), "Calimero", numMission, kind);
			m.state = 0;
			set(m);
			Scenes.Character("Calimero", new Vector3(-10, 0, -5));
		});
		GameObject icon = null;
		Assert.True(Host.RunUntil(() => icon = GameObject.Find("readyMission(Clone)"), 10));
		Host.Run(0.5f);
		Host.ClickOn(icon, world);
		for (int i = 0; i < 20 && m.state < 2; i++) { Host.KeyDown(KeyCode.Space); Host.Frame(); Host.KeyUp(KeyCode.Space); Host.Run(1.2f); }
		Assert.Equal(2, m.state);
		return m;
	}
	/// <summary>What the pointer particle stands on.</summary>
	static Transform Pointer()
	{
		GameObject p = GameObject.Find("tutorialParticle(Clone)");
		return p ? p.transform.parent : null;
	}

	/// <summary>The mission moved on while the pointer waits (its chest opened through the relay): the pointer is gone and
	/// input is no longer held off.</summary>
	bool MovedOn(SimpleMission m, bool now)
	{
		if (!now) return false;
		GameObject.FindGameObjectWithTag("MissionManager").GetComponent<MissionManager>().NewEvento("chestOpened");
		Host.Run(3);
		Assert.Equal(10, m.state);
		Assert.Null(Pointer());
		Assert.True(gp.currentPopUpLevel < 100000);
		Assert.Empty(Host.errors);
		return true;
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
		Drag(gp.lastBuilding.GetComponent<Building>(), new Vector3(22, 0, 6), world);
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
		Pages("tutorial06", 1000);
		Host.Run(2);
		Click("okEditButton", gui);
		Pages("tutorial06a", 0);
		Assert.NotEqual(BuildingState.Ready, gallatec.state);
		Assert.True(Host.RunUntil(() => gallatec.state == BuildingState.Ready, 60));
		Pages("tutorial07");
		Assert.Equal(1, gp.currentPopUpLevel);
		Assert.All(Host.errors, e => Assert.Contains("'scroll' is inactive", e));
	}

	[Fact]
	public void CalimerosFirstMissionPointsAtTheConstructButtonThenScrollsTheShopToHisHouse()
	{
		Accept(0, SimpleMissionKind.putBuilding, m => m.buildings = new[] { "CalimeroHouse" });
		Assert.True(Host.RunUntil(() => Pointer(), 3));
		Assert.Equal("constructButton", Pointer().name);
		Click("constructButton", gui);
		Assert.True(Host.RunUntil(() => Pointer() && Pointer().name == "tile_CalimeroHouse", 5));
		Transform tile = Pointer();
		Assert.True(shop.WorldToViewportPoint(tile.position).y < 0.5f);
		Host.Run(1);
		// scrolled until the entry stands one tier under the top of the list
		Assert.InRange(shop.WorldToViewportPoint(tile.position).y, 0.75f, 0.8f);
		Assert.Equal(100000, gp.currentPopUpLevel);
		Host.ClickOn(shop.GetComponent<ConstructGUI>().backButton.gameObject, shop);
		Host.Run(2);
		Assert.True(shop.enabled);
		Click("tile_CalimeroHouse", shop);
		Assert.Equal("CalimeroHouse(Clone)", gp.lastBuilding.name);
		Assert.Null(Pointer());
		Assert.Equal(2, tile.GetComponent<GenericButton>().popUpLevel);
		Assert.True(Host.RunUntil(() => gui.enabled && gp.currentPopUpLevel == 1, 3));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void CalimerosMissionForTheMillPointsAtNothingWhenTheMillStands()
	{
		Accept(1, SimpleMissionKind.evento, m => m.eventoName = "none");
		Host.Run(3);
		Assert.Null(Pointer());
		Assert.Empty(Host.errors);
	}

	[Theory]
	[InlineData(-1)]
	[InlineData(0)]
	[InlineData(1)]
	[InlineData(2)]
	public void CalimerosMillMissionPointsAtTheMillItsButtonAndTheFirstChest(int movedOnAt)
	{
		SimpleMission mission = Accept(3, SimpleMissionKind.evento, m => m.eventoName = "chestOpened");
		Assert.True(Host.RunUntil(() => Pointer(), 3));
		Assert.Equal("Mill", Pointer().parent.name);
		if (MovedOn(mission, movedOnAt == 0)) return;
		Host.ClickOn(Pointer().parent.Find("click").gameObject, world);
		Host.Run(1);
		Assert.Equal("specialButton", Pointer().name);
		Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(ParticleSystem)), p => p.name == "tutorialParticle(Clone)");
		if (MovedOn(mission, movedOnAt == 1)) return;
		Click("specialButton", gui);
		Assert.True(Host.RunUntil(() => Pointer() && Pointer().name == "chest(Clone)", 5));
		Camera millCam = GameObject.FindGameObjectWithTag("guiMill").GetComponent<Camera>();
		Assert.Equal(100000, gp.currentPopUpLevel);
		Host.Run(2);
		if (MovedOn(mission, movedOnAt == 2)) return;
		Host.ClickOn(millCam.GetComponent<MillGUI>().backButton.gameObject, millCam);
		Host.Run(2);
		Assert.True(millCam.enabled);
		Host.ClickOn(Pointer().gameObject, millCam);
		Host.Run(1);
		Assert.Null(Pointer());
		Assert.Empty(Host.errors);
	}
}
