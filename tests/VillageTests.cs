// The village (level "test_cam04"): its start, villagers, HUD and camera; experience, level-up, rewards, minigame
// winnings, pause, save and resume.
using System.Linq;
using UnityEngine;
using Xunit;

public class VillageTests : Game
{
	GameProgress progress { get { return GameGlobal.GetInstance().gameProgress; } }
	/// <summary>
	/// Looks up the first object with the given tag and returns its component of type T; if no
	/// object has the tag, Unity returns null and the GetComponent call throws.
	/// </summary>
	static T Tagged<T>(string tag) where T : Component { return GameObject.FindGameObjectWithTag(tag).GetComponent<T>(); }
	static SceneManager sm { get { return Tagged<SceneManager>("SM"); } }
	static InGameGUI hud { get { return Tagged<InGameGUI>("guiCam"); } }

	/// <summary>
	/// The first free inhabitant: freeInhabitants holds GameObjects untyped, hence the cast; this
	/// throws when no villager is free.
	/// </summary>
	static Inhabitant Villager { get { return ((GameObject)sm.freeInhabitants[0]).GetComponent<Inhabitant>(); } }

	[Fact]
	public void NewVillageHasOneFreeVillagerAndCalimeroStartsTheTutorialAndTheMusic()
	{
		Host.LoadLevel("test_cam04");
		Host.Run(0.2f);
		// The music object is taken before it starts, so the same instance is checked first as
		// stopped and then as running.
		loopMusic music = GameGlobal.GetInstance().mMusic;
		Assert.False(music.running);
		Assert.True(Host.RunUntil(() => music.running, 1));
		Assert.Single(sm.freeInhabitants);
		Assert.Empty(sm.busyInhabitants);
		// The three counts are ordered total, free, busy, as in every such assertion below; a new
		// village has one villager, free.
		Assert.Equal(new[] { 1, 1, 0 }, new[] { progress.totalInhabitants, progress.freeInhabitants, progress.busyInhabitants });
		var villagers = Object.FindObjectsOfType(typeof(Inhabitant)).Cast<Inhabitant>().ToList();
		Assert.Equal(2 + Scenes.VillageCharacters.Length, villagers.Count);
		Assert.Single(villagers, v => v is InhabitantCalimero && v.transform.position == new Vector3(-22, 0, 0));
		Assert.Single(villagers, v => v.GetType() == typeof(Inhabitant) && sm.freeInhabitants[0] == (object)v.gameObject);
		// The tutorial counts as started when the pop-up level reads 100 and its first page text
		// is on screen, both within the limit of 3.
		Assert.True(Host.RunUntil(() => progress.currentPopUpLevel == 100 && Host.TextsShown().Contains("tutorial01 page 1"), 3));

		// the music's loops follow one another: some loop is heard nearly all the time
		AudioSource[] loops = { music.baseA, music.baseB, music.base01, music.base02 };
		int heard = 0;
		// Host.Frame sits in the loop's step, so each frame is checked before time advances; 540
		// of 600 frames is 90%, the floor for "nearly all the time".
		for (int frame = 0; frame < 600; frame++, Host.Frame())
			if (loops.Any(s => s.isPlaying && s.time > 0)) heard++;
		Assert.InRange(heard, 540, 600);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void WorkersGoToTheBuildingWorkThereAndComeBackFree()
	{
		VillageAfterTutorial();
		Inhabitant worker = Villager;
		Building site = Stand("Prision", worker.mesh.position + new Vector3(6, 0, 0));
		Host.Run(0.1f);
		sm.assignInhabitantsToConstruct(2, site.gameObject);
		Assert.Equal(new[] { 1, 1, 0 }, new[] { progress.totalInhabitants, progress.freeInhabitants, progress.busyInhabitants });
		site.toPlaceBuilding();
		Assert.Equal(new[] { 1, 0, 1 }, new[] { progress.totalInhabitants, progress.freeInhabitants, progress.busyInhabitants });
		Assert.Equal(InhState.goToBuild, worker.state);
		Assert.True(Host.RunUntil(() => site.state == BuildingState.Construct, 4));
		Assert.Equal(InhState.Construct, worker.state);
		// The worker's GameObject is the first entry in the building's construct array once work
		// begins.
		Assert.Same(worker.gameObject, site.constructArray[0]);
		Host.Run(0.2f);
		Assert.True(worker.animTarget.IsPlaying("Work"));

		// When the building is ready the worker is released: the counts return to one free and
		// none busy.
		Assert.True(Host.RunUntil(() => site.state == BuildingState.Ready, 11));
		Assert.Equal(new[] { 1, 1, 0 }, new[] { progress.totalInhabitants, progress.freeInhabitants, progress.busyInhabitants });
		Assert.Equal(InhState.Free, worker.state);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void FreeVillagersWanderToPointsInTheVillage()
	{
		VillageAfterTutorial();
		foreach (Inhabitant v in Object.FindObjectsOfType(typeof(Inhabitant)))
		{
			// Every inhabitant's wander point lies within x -20 to 40 and z -10 to 40.
			Assert.InRange(v.freePoint.x, -20, 40);
			Assert.InRange(v.freePoint.z, -10, 40);
		}
		Inhabitant walker = Villager;
		// Starting 3 units from its wander point makes the villager walk; reaching within 1.5
		// units counts as arrival, and half a second later it idles.
		Vector3 start = walker.mesh.position = walker.freePoint + new Vector3(3, 0, 0);
		Host.Run(0.3f);
		Assert.True(walker.animTarget.IsPlaying("Walk"));
		Assert.True(Host.RunUntil(() => (walker.mesh.position - walker.freePoint).magnitude < 1.5f, 4));
		Assert.NotEqual(start, walker.mesh.position);
		Host.Run(0.5f);
		Assert.Equal(InhAnimState.Idle, walker.animState);
		Assert.True(walker.animTarget.IsPlaying("Idle"));
	}

	[Fact]
	public void HudShowsVillagersAndMoneyEverySecond()
	{
		VillageAfterTutorial();
		Assert.Equal(new[] { "1/1", "10", "10" }, new[] { hud.inhabitantsText.text, hud.softMoneyText.text, hud.hardMoneyText.text });
		Assert.True(hud.GetComponent<Camera>().enabled);
		progress.soft_money = 250;
		progress.hard_money = 3;
		// 1.1 s lets one HUD refresh pass, so new money values appear only after that wait.
		Host.Run(1.1f);
		Assert.Equal(new[] { "250", "3" }, new[] { hud.softMoneyText.text, hud.hardMoneyText.text });
		Assert.Contains("250", Host.TextsShown());
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void DraggingTheGroundPansAndTheWheelZoomsWithinBoundsUnlessAPopUpIsOpen()
	{
		VillageAfterTutorial();
		MoveCamera mc = Tagged<MoveCamera>("CamMove");
		Vector3 target = mc.target.position;
		Host.Press(new Vector3(480, 320, 0));
		Host.Frame();
		Host.MoveMouse(new Vector3(380, 320, 0));
		Host.Frame();
		Host.MoveMouse(new Vector3(280, 320, 0));
		Host.Frame();
		Host.Release();
		Host.Frame();
		Assert.InRange(mc.target.position.x - target.x, 10, 12.5f); // the village follows the finger's 200 px (12.5 units) left
		Host.Run(1);
		Assert.True((mc.transform.position - mc.target.position).magnitude < 0.5f);

		// A held wheel value keeps zooming each frame: 0.1 for 2 s brings the zoom to about 61,
		// then -0.1 for 3 s brings it to about 109.
		Host.Axis("Mouse ScrollWheel", 0.1f);
		Host.Run(2);
		Assert.InRange(mc.acumulatedZoom, 60, 62);
		Host.Axis("Mouse ScrollWheel", -0.1f);
		Host.Run(3);
		Assert.InRange(mc.acumulatedZoom, 108, 110);
		Host.Axis("Mouse ScrollWheel", 0);
		// A target far outside the village is pulled back to bounds that shrink as zoom grows:
		// with a zoom of 109 it lands at (56, 0, -4).
		mc.target.position = new Vector3(500, 0, 500);
		Host.Frame();
		Assert.Equal(new Vector3(165 - mc.acumulatedZoom, 0, 105 - mc.acumulatedZoom), mc.target.position);

		// With the pop-up level at 2, neither wheel nor drag moves the camera, so the zoom stays
		// put and the camera sits on its target.
		progress.currentPopUpLevel = 2;
		target = mc.target.position;
		Host.Axis("Mouse ScrollWheel", 0.1f);
		Host.Press(new Vector3(480, 320, 0));
		Host.Frame();
		Host.MoveMouse(new Vector3(100, 100, 0));
		Host.Run(0.5f);
		Host.Release();
		Assert.InRange(mc.acumulatedZoom, 108, 110);
		Assert.Equal(mc.transform.position, mc.target.position);
	}

	[Fact]
	public void ExperienceBarShowsLevelAndProgressInsideIt()
	{
		VillageAfterTutorial();
		progress.experience = 25;
		Host.Run(1.1f);
		Assert.Equal(new[] { "1", "50%" }, new[] { hud.levelText.text, hud.mTextLevel.text });
		Assert.Equal(0.5f, hud.barraLevel.localScale.x, 3);
		Assert.Equal(1, progress.currentLevel);
	}

	[Fact]
	public void ExperienceBarShowsAWholePercentAsUnityPrintsIt()
	{
		VillageAfterTutorial();
		progress.experience = 30;
		Host.Run(1.1f);
		Assert.Equal("60%", hud.mTextLevel.text);
	}

	[Fact]
	public void LevelUpPaysTheRewardsShowsTheUnlockedBuildingsAndCloses()
	{
		VillageAfterTutorial();
		LevelUpGUI panel = hud.LevelUpModeObj.GetComponent<LevelUpGUI>();
		progress.currentPopUpLevel = 2;
		// 60 experience passes the level-1 span, but with the pop-up level at 2 both the play HUD
		// and the level-up panel stay hidden until it returns to 1.
		progress.experience = 60;
		Host.Run(1.5f);
		Assert.False(hud.playModeObj.activeSelf || hud.LevelUpModeObj.activeSelf);
		progress.currentPopUpLevel = 1;
		Host.Frame();
		Assert.True(hud.playModeObj.activeSelf);
		Assert.True(Host.RunUntil(() => hud.LevelUpModeObj.activeSelf, 3));
		Assert.Equal(2, progress.currentLevel);
		// The rewards are added to the starting tens: hard money 10 + 2 = 12 and soft money 10 +
		// 40 = 50, matching the panel's +2 and +40.
		Assert.Equal(new[] { 12, 50 }, new[] { progress.hard_money, progress.soft_money });
		Assert.Equal(new[] { "2", "+2", "+40" }, new[] { panel.levelUpText.text, panel.hardMText.text, panel.softMText.text });
		// Only the first unlock slot is shown at level 2, and it carries the School texture.
		Assert.Equal(new[] { true, false, false }, new[] { panel.item01.enabled, panel.item02.enabled, panel.item03.enabled });
		Assert.Equal("School", panel.item01.material.mainTexture.name);
		Assert.False(hud.playModeObj.activeSelf);
		Assert.True(GameObject.Find("00Music2D/ReadySound").GetComponent<AudioSource>().isPlaying);
		Host.Run(0.6f);
		Assert.True(panel.mAnimation.IsPlaying("Level_Up_Main"));

		Host.ClickOn(hud.closeLevelButton.gameObject, hud.imGameGUICam);
		Host.Run(0.5f);
		Assert.False(hud.LevelUpModeObj.activeSelf);
		Assert.True(hud.playModeObj.activeSelf);
		// Closing the panel puts the pop-up level back at 1, and the HUD then shows level 2 at
		// 10%.
		Assert.Equal(1, progress.currentPopUpLevel);
		Host.Run(1.1f);
		Assert.Equal(new[] { "2", "10%" }, new[] { hud.levelText.text, hud.mTextLevel.text });
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void RewardDropsAreCollectedByATapOrByThemselves()
	{
		VillageAfterTutorial();
		Transform tree = GameObject.FindGameObjectWithTag("Dec_noEdit").transform.GetChild(0);
		// 25 experience is split into drops of 10, 10 and 5, and the assertion relies on
		// FindObjectsOfType returning them in that order.
		progress.spawnExperience(tree, 25, false);
		var drops = Object.FindObjectsOfType(typeof(XP_Reward)).Cast<XP_Reward>().ToList();
		Assert.Equal(new[] { 10f, 10, 5 }, drops.Select(d => d.amount_xp));
		progress.spawnObject(tree, false, 3);
		Host.Run(5);
		XP_Reward tapped = drops[0];
		// One drop is moved 3 units from the tapped one and one 15 units away, to test which are
		// gathered along with a tap.
		drops[1].transform.position = tapped.transform.position + new Vector3(3, 0, 3);
		drops[2].transform.position = tapped.transform.position + new Vector3(0, 0, 15);
		Camera world = Camera.main;
		Host.ClickOn(tapped.transform.Find("Cube").gameObject, world);
		Host.Frame();
		Assert.Equal(20, progress.experience);
		Assert.Equal("+10", tapped.mText.text);
		Assert.False(tapped.mRender.gameObject.activeSelf);
		Host.Run(2.2f);
		// A destroyed Unity object converts to false, so these checks confirm that the drops were
		// removed.
		Assert.False(tapped);
		Assert.False(drops[1]);
		Assert.True(drops[2]);
		var obj = Object.FindObjectOfType(typeof(Obj_Reward)) as Obj_Reward;
		// Object reward 3 gets material object3, and collecting it logs its number.
		Assert.Equal("object3", obj.transform.Find("Cube").renderer.material.name);
		Host.ClickOn(obj.transform.Find("Cube").gameObject, world);
		Host.Run(0.2f);
		Assert.Contains("NewObject conseguido 3", Host.log);
		Assert.Equal("+1", obj.mText.text);
		Host.Run(2);
		Assert.False(obj);

		// These money drops collect themselves: soft 10 + 15 = 25 and hard 10 + 12 = 22 after 1.5
		// s.
		progress.spawnSoftMoney(tree, 15, true);
		progress.spawnHardMoney(tree, 12, true);
		Host.Run(1.5f);
		Assert.Equal(new[] { 25, 22 }, new[] { progress.soft_money, progress.hard_money });
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void PauseSavesTheVillageAndTheMenuClosesOrGoesBackToTheMainMenu()
	{
		VillageAfterTutorial();
		Camera gui = hud.imGameGUICam;
		Assert.False(hud.pauseMenu.activeSelf);
		Host.ClickOn(hud.pauseButton.gameObject, gui);
		Host.Run(0.2f);
		Assert.True(hud.pauseMenu.activeSelf);
		// Pausing stops game time, sets the pop-up level to 5 and writes the SavedGame key with a
		// last-time stamp.
		Assert.True(Time.timeScale < 0.01f);
		Assert.Equal(5, progress.currentPopUpLevel);
		Assert.True(PlayerPrefs.HasKey("SavedGame"));
		Assert.False(string.IsNullOrEmpty(progress.lastTime));
		var menu = hud.pauseMenu.GetComponent<pausemenu_mainGame>();
		Host.ClickOn(menu.closeButton.gameObject, gui);
		Host.Frame();
		Assert.False(hud.pauseMenu.activeSelf);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(1, progress.currentPopUpLevel);

		Host.ClickOn(hud.pauseButton.gameObject, gui);
		Host.Run(0.2f);
		// The save button leaves for the main menu with the mine cart set to 1 and the pop-up
		// level at 0.
		Host.ClickOn(menu.saveButton.gameObject, gui);
		Host.Frame();
		Assert.Equal("00Main_Calimero", Application.loadedLevelName);
		Assert.Equal(1, progress.mineCartForMainGame);
		Assert.Equal(0, progress.currentPopUpLevel);

		VillageAfterTutorial();
		progress.soft_money = 99;
		Host.ClickOn(hud.pauseButton.gameObject, hud.imGameGUICam);
		Host.Run(0.2f);
		Host.ClickOn(hud.pauseMenu.GetComponent<pausemenu_mainGame>().resetButton.gameObject, hud.imGameGUICam);
		Host.Frame();
		Assert.Equal("00Main_Calimero", Application.loadedLevelName);
		Assert.False(PlayerPrefs.HasKey("SavedGame"));
		Assert.Equal(10, progress.soft_money);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void SavedVillageComesBackFromTheMainMenuAsItWas()
	{
		VillageAfterTutorial();
		progress.soft_money = 123;
		progress.hard_money = 4;
		progress.experience = 30;
		Building shop = Stand("Workshop", Villager.mesh.position + new Vector3(6, 0, 0));
		Vector3 at = shop.transform.position;
		Host.Run(0.1f);
		shop.toPlaceBuilding();
		Assert.True(Host.RunUntil(() => shop.state == BuildingState.Construct, 5));
		progress.spawnExperience(GameObject.FindGameObjectWithTag("Dec_noEdit").transform.GetChild(0), 5, false);
		Host.Run(3);
		float built = shop.currentTimeToConstruct;
		Host.Pause(true);
		Assert.True(PlayerPrefs.HasKey("SavedGame"));

		// Restarting and playing again must load the SavedGame key rather than build a fresh
		// village.
		Restart();
		Play();
		Host.Run(2);
		Assert.False(LevelSerializer.IsDeserializing);
		Assert.Equal(new[] { 123, 4 }, new[] { progress.soft_money, progress.hard_money });
		Assert.Equal(30, progress.experience);
		Assert.Equal(new[] { 1, 0, 1 }, new[] { progress.totalInhabitants, progress.freeInhabitants, progress.busyInhabitants });
		var villagers = Object.FindObjectsOfType(typeof(Inhabitant)).Cast<Inhabitant>().ToList();
		Assert.Equal(2 + Scenes.VillageCharacters.Length, villagers.Count);
		// Each reloaded inhabitant still has its specialChar child, so the characters are rebuilt
		// whole.
		Assert.All(villagers, v => Assert.NotNull(v.transform.Find("specialChar")));
		Building house = GameObject.FindGameObjectWithTag("CalimeroHouse").GetComponent<Building>();
		shop = GameObject.FindGameObjectWithTag("Workshop").GetComponent<Building>();
		// The house comes back finished and the workshop still under construction, at its saved
		// position, with its worker still busy.
		Assert.Equal(new[] { BuildingState.Ready, BuildingState.Construct }, new[] { house.state, shop.state });
		Assert.Equal(at, shop.transform.position);
		Assert.True(house.constructedObject.activeSelf && !house.transform.Find("SueloCollider/Placing").gameObject.activeSelf);
		Assert.True(shop.inConstrcutObject.activeSelf && !shop.constructedObject.activeSelf);
		Assert.True(shop.currentTimeToConstruct >= built); // and the time since the save (SaveTests)
		Assert.Same(sm.busyInhabitants[0], shop.constructArray[0]);
		Assert.Equal("123", hud.softMoneyText.text);
		var drop = (XP_Reward)Object.FindObjectOfType(typeof(XP_Reward));
		Assert.Equal(5, drop.amount_xp);

		// A last-save time 40 s in the past, in round-trip format, makes the resume add about 40 s
		// of progress, enough to finish the workshop within 0.3 s.
		progress.lastTime = System.DateTime.Now.AddSeconds(-40).ToString("R"); // saved 40 s ago
		Host.Pause(false);
		Host.Frame();
		Assert.True(progress.timeIsReady);
		Assert.InRange(progress.acumulatedSeconds, 39, 42);
		Host.Run(0.3f);
		Assert.Equal(BuildingState.Ready, shop.state);
		Host.ClickOn(drop.mRender.gameObject, Camera.main);
		Host.Frame();
		// The saved 30 experience plus the reloaded 5-point drop gives 35.
		Assert.Equal(35, progress.experience);
		Assert.Equal(new[] { 1, 1, 0 }, new[] { progress.totalInhabitants, progress.freeInhabitants, progress.busyInhabitants });
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void MinigameWinningsArePaidAtItsHouseAfterTheResume()
	{
		VillageAfterTutorial(0.1f);
		GameProgress p = progress;
		p.accumulatedMiniGame = 1;
		p.accumulatedLevelMiniGame = 2;
		p.accumulatedSoftMoney = 20;
		p.accumulatedExperience = 15;
		Host.Run(3);
		Assert.Equal(1, p.accumulatedMiniGame);
		Host.Pause(false);
		Assert.True(Host.RunUntil(() => p.accumulatedMiniGame == 0, 10));
		Assert.Contains("cobrando miniJuego", Host.log);
		Host.Run(2.5f);
		Assert.Contains("NewObject conseguido 1", Host.log);
		// Soft money is the starting 10 plus the 20 won; experience is the 15 won.
		Assert.Equal(new[] { 30f, 15 }, new[] { (float)p.soft_money, p.experience });
		Vector3 center = GameObject.FindGameObjectWithTag("CalimeroHouse").transform.Find("center").position;
		// The payout moves the camera target to the house centre offset by (-20, 0, -20).
		Assert.Equal(center - new Vector3(20, 0, 20), Tagged<MoveCamera>("CamMove").target.position);
		Assert.Equal(0, p.accumulatedSoftMoney + p.accumulatedExperience);
		Assert.Empty(Host.errors);
	}
}
