// The tutorials of the village that Play loads: chain A (tutorial01..04a) in a new game, chain B (tutorial05..07) in a
// village saved with Calimero's house alone, none with both houses, and the pointers of Calimero's missions.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Runs Play into a new or saved village and follows the tutorial steps through their texts, the
/// shop and the placing. It also follows the mission pointer, which is the parent of the
/// tutorialParticle clone.
/// </summary>
public class TutorialsTests : Game
{
	/// <summary>
	/// Set by Look, which is called again after every scene load because the loaded objects are
	/// new.
	/// </summary>
	GameProgress gp;
	Camera gui, shop, world, tuto;
	GameObject tutos;

	void Look()
	{
		gp = GameGlobal.GetInstance().gameProgress;
		gui = GameObject.FindGameObjectWithTag("guiCam").GetComponent<Camera>();
		shop = GameObject.FindGameObjectWithTag("guiConstruct").GetComponent<Camera>();
		world = GameObject.FindGameObjectWithTag("CamMove").transform.GetChild(0).GetComponent<Camera>();
		tuto = GameObject.Find("tutoCam").GetComponent<Camera>();
		tutos = GameObject.FindGameObjectWithTag("tutos");
	}
	void Click(string name, Camera cam) { Host.ClickOn(GameObject.Find(name), cam); Host.Run(0.2f); }
	/// <summary>
	/// Clicks the screen's origin, which turns a tutorial page. The 1.5 s lets the next page show.
	/// </summary>
	void Tap() { Host.Click(Vector3.zero); Host.Run(1.5f); }

	/// <summary>
	/// Waits up to 5 s for the step's first page and checks the tutorial camera and the popup level
	/// it holds: 100 by default, 1000 or 0 for some steps. Two taps read both pages and close the
	/// step.
	/// </summary>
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
		// Checks the clone's name so that lastBuilding is the building just bought.
		Assert.Equal(house + "(Clone)", gp.lastBuilding.name);
		return gp.lastBuilding.GetComponent<Building>();
	}

	static SimpleMission Mission(string pj, int n) { return GameObject.Find("MissionManager/SimpleMissions_" + pj + "/Mission" + n).GetComponent<SimpleMission>(); }
	/// <summary>The player waits for the mission's icon over its character to come in sight, taps it and reads the mission.</summary>
	SimpleMission Accept(string pj, int numMission)
	{
		SimpleMission m = Mission(pj, numMission);
		// Looked up again on every call, because the icon can come and go while the test waits.
		Func<readyMission> icon = () => UnityEngine.Object.FindObjectsOfType(typeof(readyMission)).Cast<readyMission>().FirstOrDefault(r => r.mMission == m);
		Func<Vector3> at = () => world.WorldToViewportPoint(icon().transform.position);
		// Waits up to 60 s until the icon lies between 0.1 and 0.9 of the viewport on both axes,
		// where a tap can reach it.
		Assert.True(Host.RunUntil(() => icon() && Mathf.Abs(at().x - 0.5f) < 0.4f && Mathf.Abs(at().y - 0.5f) < 0.4f, 60));
		Host.ClickOn(icon().gameObject, world);
		// Presses Space up to 20 times, 1.2 s apart, until the mission's state reaches 2.
		for (int i = 0; i < 20 && m.state < 2; i++) { Host.KeyDown(KeyCode.Space); Host.Frame(); Host.KeyUp(KeyCode.Space); Host.Run(1.2f); }
		Assert.True(m.state >= 2);
		return m;
	}
	/// <summary>No error but the one a shop tile logs when a level-up refreshes it while the shop is closed.</summary>
	static void NoErrors() { Assert.All(Host.errors, e => Assert.Contains("'scroll' is inactive", e)); }
	/// <summary>What the pointer particle stands on.</summary>
	static Transform Pointer() { GameObject p = GameObject.Find("tutorialParticle(Clone)"); return p ? p.transform.parent : null; }

	/// <summary>A new game's Play up to Calimero's house built by chain A, then 03's dialog, Build pressed while
	/// Gallatec's tile is locked, Back, and Gallatec's mission accepted, which unlocks his house's tile.</summary>
	Building CalimerosHouse()
	{
		Play();
		Look();
		Pages("tutorial01");
		Building calimero = Buy("CalimeroHouse");
		// tutorial02 sets Calimero's house at (30, 0, 6) on a plate that shows for about 3 s.
		Assert.Equal(new Vector3(30, 0, 6), calimero.transform.position);
		Assert.True(tutos.GetComponent<tutorial02>().sueloCalimero.activeSelf);
		Host.Run(3);
		Assert.False(tutos.GetComponent<tutorial02>().sueloCalimero.activeSelf);
		Click("okEditButton", gui);
		Assert.True(Host.RunUntil(() => calimero.state == BuildingState.Ready, 60));
		Pages("tutorial03");
		// Gallatec's tile stays locked until his mission is accepted. The shop is opened and
		// closed with Back while it is locked.
		Assert.False(gp.canGallatec);
		Click("constructButton", gui);
		Assert.True(Host.RunUntil(() => shop.enabled, 3));
		Host.Run(1.5f);
		Host.ClickOn(shop.GetComponent<ConstructGUI>().backButton.gameObject, shop);
		Assert.True(Host.RunUntil(() => !shop.enabled, 3));
		Accept("Gallatec", 0);
		Assert.True(gp.canGallatec);
		return calimero;
	}

	/// <summary>The pause menu's save, then the game started again and Play, which loads the saved village.</summary>
	void SaveAndPlayAgain()
	{
		Click("pauseButton", gui);
		Click("saveButton", gui);
		// Saving from the pause menu goes back to the main menu before the restart.
		Assert.True(Host.RunUntil(() => Application.loadedLevelName == "00Main_Calimero", 3));
		Restart();
		Play();
		// Waits for the saved village to finish loading before Look finds its objects.
		Assert.True(Host.RunUntil(() => !LevelSerializer.IsDeserializing, 5));
		Look();
	}

	[Fact]
	public void ChainABuildsBothHousesAndEndsInTheMineCart()
	{
		Building calimero = CalimerosHouse();
		Building gallatec = Buy("GallatecHouse");
		// In chain A, Gallatec's house first lands on the same spot as Calimero's. The first OK
		// therefore leaves it placing until it is dragged to (22, 0, 6).
		Assert.Equal(new Vector3(30, 0, 6), gallatec.transform.position);
		Assert.True(tutos.GetComponent<tutorial04>().sueloGallatec.activeSelf);
		Pages("tutorial04", 1000);
		Click("okEditButton", gui);
		Assert.Equal(BuildingState.placing, gallatec.state);
		Drag(gallatec, new Vector3(22, 0, 6), world);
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
		Assert.True(Host.RunUntil(() => Host.levelsLoaded.Contains("carretaSelectLevel"), 5));
		// The special button from Calimero's house leads to the mine cart, with
		// mineCartForMainGame set to 1.
		Assert.Equal(1, gp.mineCartForMainGame);
		NoErrors();
	}

	[Fact]
	public void ChainBPlacesGallatecsHouseInTheVillageSavedAfterCalimerosHouse()
	{
		CalimerosHouse();
		SaveAndPlayAgain();
		Assert.True(gp.canGallatec);
		Pages("tutorial05");
		Building gallatec = Buy("GallatecHouse");
		// In a saved village, chain B puts Gallatec's house at (26, 0, 16).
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
		NoErrors();
	}

	[Fact]
	public void NoChainStartsWhereBothHousesStandNorAfterSaveAndPlay()
	{
		VillageAfterTutorial();
		Look();
		for (int i = 0; i < 2; i++)
		{
			// The first pass checks the loaded village and the second pass checks it after a save
			// and Play.
			if (i == 1) SaveAndPlayAgain();
			Host.Run(4);
			Assert.DoesNotContain(Host.TextsShown(), t => t.StartsWith("tutorial"));
			Assert.False(tuto.enabled);
			Assert.True(gp.currentPopUpLevel <= 1);
		}
		Assert.True(GameObject.FindGameObjectWithTag("CalimeroHouse") && GameObject.FindGameObjectWithTag("GallatecHouse"));
		NoErrors();
	}

	[Fact]
	public void CalimerosFirstMissionPointsAtTheConstructButtonThenHisHousesTile()
	{
		Play();
		Look();
		Pages("tutorial01");
		Accept("Calimero", 0);
		Assert.True(Host.RunUntil(() => Pointer(), 3));
		Assert.Equal("constructButton", Pointer().name);
		Click("constructButton", gui);
		Assert.True(Host.RunUntil(() => Pointer() && Pointer().name == "tile_CalimeroHouse", 5));
		Transform tile = Pointer();
		// While the pointer is shown, the popup level is 100000, and Back does not close the shop.
		Assert.Equal(100000, gp.currentPopUpLevel);
		Host.ClickOn(shop.GetComponent<ConstructGUI>().backButton.gameObject, shop);
		Host.Run(2);
		Assert.True(shop.enabled);
		Click("tile_CalimeroHouse", shop);
		Assert.Equal("CalimeroHouse(Clone)", gp.lastBuilding.name);
		Assert.Null(Pointer());
		// Once the house is bought, the tile's button has popUpLevel 2.
		Assert.Equal(2, tile.GetComponent<GenericButton>().popUpLevel);
		// chain A goes on: tutorial02 sets the house on its plate
		Assert.True(Host.RunUntil(() => gp.lastBuilding.transform.position == new Vector3(30, 0, 6), 3));
		NoErrors();
	}

	/// <summary>A saved village after the tutorial with the Mill, Calimero's missions before the one offered rewarded.</summary>
	void Offered(int numMission)
	{
		VillageAfterTutorial(0);
		Stand("Mill", new Vector3(6, 0, 0));
		// Set while the scene is built: the earlier missions at state 11 and the offered one at 0.
		Host.Scene(() => { for (int i = 0; i <= numMission; i++) Mission("Calimero", i).state = i < numMission ? 11 : 0; });
		Look();
	}

	[Fact]
	public void CalimerosMissionForTheMillPointsAtNothingWhenTheMillStands()
	{
		// The Mill already stands, so accepting mission 1 shows no pointer.
		Offered(1);
		Accept("Calimero", 1);
		Host.Run(3);
		Assert.Null(Pointer());
		NoErrors();
	}

	/// <summary>The mission moved on while the pointer waits (a chest opened): the pointer goes, input is no longer held off.</summary>
	bool MovedOn(SimpleMission m, bool now)
	{
		// Acts only when now is true. The chestOpened event then moves the mission on to state 10.
		if (!now) return false;
		GameObject.FindGameObjectWithTag("MissionManager").GetComponent<MissionManager>().NewEvento("chestOpened");
		Host.Run(3);
		Assert.Equal(10, m.state);
		Assert.Null(Pointer());
		Assert.True(gp.currentPopUpLevel < 100000);
		NoErrors();
		return true;
	}

	/// <summary>
	/// -1 runs the whole path. 0, 1 and 2 end the test once the pointer stands on the Mill, the
	/// special button or the chest respectively.
	/// </summary>
	[Theory]
	[InlineData(-1)]
	[InlineData(0)]
	[InlineData(1)]
	[InlineData(2)]
	public void CalimerosMillMissionPointsAtTheMillItsButtonAndTheFirstChest(int movedOnAt)
	{
		Offered(3);
		SimpleMission mission = Accept("Calimero", 3);
		Assert.True(Host.RunUntil(() => Pointer(), 3));
		Assert.Equal("Mill(Clone)", Pointer().parent.name);
		if (MovedOn(mission, movedOnAt == 0)) return;
		Host.ClickOn(Pointer().parent.Find("click").gameObject, world);
		Host.Run(1);
		Assert.Equal("specialButton", Pointer().name);
		// Exactly one pointer particle is in the scene.
		Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(ParticleSystem)), p => p.name == "tutorialParticle(Clone)");
		if (MovedOn(mission, movedOnAt == 1)) return;
		Click("specialButton", gui);
		Assert.True(Host.RunUntil(() => Pointer() && Pointer().name == "chest(Clone)", 5));
		Camera millCam = GameObject.FindGameObjectWithTag("guiMill").GetComponent<Camera>();
		Assert.Equal(100000, gp.currentPopUpLevel);
		Host.Run(2);
		if (MovedOn(mission, movedOnAt == 2)) return;
		// Back in the Mill's screen is ignored while the pointer waits. Tapping the chest removes
		// the pointer.
		Host.ClickOn(millCam.GetComponent<MillGUI>().backButton.gameObject, millCam);
		Host.Run(2);
		Assert.True(millCam.enabled);
		Host.ClickOn(Pointer().gameObject, millCam);
		Host.Run(1);
		Assert.Null(Pointer());
		NoErrors();
	}
}
