// The village (level "test_cam04"): its start, villagers, HUD and camera; experience, level-up, rewards, minigame
// winnings, pause, save and resume.
using System.Linq;
using UnityEngine;
using Xunit;

public class VillageTests : Game
{
	GameProgress progress { get { return GameGlobal.GetInstance().gameProgress; } }
	static T Tagged<T>(string tag) where T : Component { return GameObject.FindGameObjectWithTag(tag).GetComponent<T>(); }
	static SceneManager sm { get { return Tagged<SceneManager>("SM"); } }
	static InGameGUI hud { get { return Tagged<InGameGUI>("guiCam"); } }

	void Village(float seconds = 3)
	{
		LevelSerializer.IsDeserializing = false;
		Time.timeScale = 1;
		Random.seed = 4;
		Host.LoadLevel("test_cam04");
		Host.Run(seconds);
	}

	[Fact]
	public void NewVillageHasOneFreeVillagerAndCalimeroAndStartsTheMusic()
	{
		Village(0.2f);
		Assert.Equal("SM", sm.gameObject.tag);
		Assert.False(GameGlobal.GetInstance().mMusic.running);
		Host.Run(0.5f);
		Assert.True(GameGlobal.GetInstance().mMusic.running);
		Assert.Single(sm.freeInhabitants);
		Assert.Empty(sm.busyInhabitants);
		Assert.Equal(new[] { 1, 1, 0 }, new[] { progress.totalInhabitants, progress.freeInhabitants, progress.busyInhabitants });
		var villagers = Object.FindObjectsOfType(typeof(Inhabitant)).Cast<Inhabitant>().ToList();
		Assert.Equal(2, villagers.Count);
		Assert.Contains(villagers, v => v is InhabitantCalimero && v.transform.position == new Vector3(-22, 0, 0));
		Assert.Contains(villagers, v => v.GetType() == typeof(Inhabitant) && sm.freeInhabitants[0] == (object)v.gameObject);
		Assert.Empty(Host.errors);
	}

	static Building Site(Vector3 at)
	{
		Building b = null;
		Host.Scene(() =>
		{
			GameObject go = Scenes.Obj("site", null, at);
			b = Scenes.Add<Building>(go);
			b.constructedObject = Scenes.Obj("constructed", go.transform);
			b.minNumToConstruct = 1;
			b.secondsToConstruct = 1000;
		});
		return b;
	}

	[Fact]
	public void WorkersGoToTheBuildingWorkThereAndComeBackFree()
	{
		Village();
		Building site = Site(new Vector3(10, 0, 10));
		Host.Frame();
		sm.createInhabitant("InhabitantCalimero");
		Host.Frame();
		Assert.Equal(2, progress.freeInhabitants);
		sm.assignInhabitantsToConstruct(3, site.gameObject);
		Assert.Equal(2, progress.freeInhabitants);
		sm.assignInhabitantsToConstruct(1, site.gameObject);
		Assert.Equal(new[] { 2, 1, 1 }, new[] { progress.totalInhabitants, progress.freeInhabitants, progress.busyInhabitants });
		var worker = ((GameObject)sm.busyInhabitants[0]).GetComponent<Inhabitant>();
		Assert.Equal(InhState.goToBuild, worker.state);
		worker.speed = 20;
		Assert.True(Host.RunUntil(() => site.state == BuildingState.Construct, 4));
		Assert.Equal(InhState.Construct, worker.state);
		Assert.Same(worker.gameObject, site.constructArray[0]);
		Host.Run(0.2f);
		Assert.True(worker.animTarget.IsPlaying("Work"));

		sm.setInhabitantFree(worker.gameObject);
		Assert.Equal(new[] { 2, 2, 0 }, new[] { progress.totalInhabitants, progress.freeInhabitants, progress.busyInhabitants });
		Assert.Equal(InhState.Free, worker.state);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void FreeVillagersWanderToPointsInTheVillage()
	{
		Village();
		var villagers = Object.FindObjectsOfType(typeof(Inhabitant)).Cast<Inhabitant>().ToList();
		foreach (Inhabitant v in villagers)
		{
			Assert.InRange(v.freePoint.x, -20, 40);
			Assert.InRange(v.freePoint.z, -10, 40);
		}
		Inhabitant walker = villagers[0];
		walker.speed = 60;
		Vector3 start = walker.mesh.position;
		Host.Run(0.3f);
		Assert.True(walker.animTarget.IsPlaying("Walk") || walker.animTarget.IsPlaying("Idle"));
		Assert.True(Host.RunUntil(() => (walker.mesh.position - walker.freePoint).magnitude < 1.5f, 4));
		Assert.NotEqual(start, walker.mesh.position);
		Host.Run(1);
		Assert.Equal(InhAnimState.Idle, walker.animState);
		Assert.True(walker.animTarget.IsPlaying("Idle"));
	}

	[Fact]
	public void HudShowsVillagersAndMoneyEverySecond()
	{
		Village();
		Assert.Equal(new[] { "1/1", "10", "10" }, new[] { hud.inhabitantsText.text, hud.softMoneyText.text, hud.hardMoneyText.text });
		Assert.True(hud.GetComponent<Camera>().enabled);
		progress.soft_money = 250;
		progress.hard_money = 3;
		Host.Run(1.1f);
		Assert.Equal(new[] { "250", "3" }, new[] { hud.softMoneyText.text, hud.hardMoneyText.text });
		Assert.Contains("250", Host.TextsShown());
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void DraggingTheGroundPansAndTheWheelZoomsWithinBoundsUnlessAPopUpIsOpen()
	{
		Village();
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
		Assert.NotEqual(target, mc.target.position);
		Host.Run(1);
		Assert.True((mc.transform.position - mc.target.position).magnitude < 0.5f);

		Host.Axis("Mouse ScrollWheel", 0.1f);
		Host.Run(2);
		Assert.InRange(mc.acumulatedZoom, 60, 62);
		Host.Axis("Mouse ScrollWheel", -0.1f);
		Host.Run(3);
		Assert.InRange(mc.acumulatedZoom, 108, 110);
		Host.Axis("Mouse ScrollWheel", 0);
		mc.target.position = new Vector3(500, 0, 500);
		Host.Frame();
		Assert.Equal(new Vector3(165 - mc.acumulatedZoom, 0, 105 - mc.acumulatedZoom), mc.target.position);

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
		Village();
		progress.experience = 25;
		Host.Run(1.1f);
		Assert.Equal(new[] { "1", "50%" }, new[] { hud.levelText.text, hud.mTextLevel.text });
		Assert.Equal(0.5f, hud.barraLevel.localScale.x, 3);
		Assert.Equal(1, progress.currentLevel);
	}

	[Fact]
	public void LevelUpPaysTheRewardsShowsTheUnlocksAndCloses()
	{
		Village();
		progress.hardMoneReward[2] = 5;
		progress.softMoneReward[2] = 7;
		LevelUpGUI panel = hud.LevelUpModeObj.GetComponent<LevelUpGUI>();
		panel.mUnlockLevels[2].info = new[] { new plantationInfo { mGuiTexture = new Texture2D(4, 4) }, new plantationInfo { mGuiTexture = new Texture2D(4, 4) } };
		progress.currentPopUpLevel = 2;
		progress.experience = 60;
		Host.Run(1.5f);
		Assert.False(hud.playModeObj.activeSelf || hud.LevelUpModeObj.activeSelf);
		progress.currentPopUpLevel = 1;
		Host.Frame();
		Assert.True(hud.playModeObj.activeSelf);
		Assert.True(Host.RunUntil(() => hud.LevelUpModeObj.activeSelf, 3));
		Assert.Equal(2, progress.currentLevel);
		Assert.Equal(new[] { 15, 17 }, new[] { progress.hard_money, progress.soft_money });
		Assert.Equal(new[] { "2", "+5", "+7" }, new[] { panel.levelUpText.text, panel.hardMText.text, panel.softMText.text });
		Assert.Equal(new[] { true, true, false }, new[] { panel.item01.enabled, panel.item02.enabled, panel.item03.enabled });
		Assert.Same(panel.mUnlockLevels[2].info[1].mGuiTexture, panel.item02.material.mainTexture);
		Assert.False(hud.playModeObj.activeSelf);
		Assert.True(GameObject.Find("00Music2D/ReadySound").GetComponent<AudioSource>().isPlaying);
		Host.Run(0.6f);
		Assert.True(panel.mAnimation.IsPlaying("Level_Up_Main"));

		Host.ClickOn(hud.closeLevelButton.gameObject, hud.imGameGUICam);
		Host.Run(0.5f);
		Assert.False(hud.LevelUpModeObj.activeSelf);
		Assert.True(hud.playModeObj.activeSelf);
		Assert.Equal(1, progress.currentPopUpLevel);
		Host.Run(1.1f);
		Assert.Equal(new[] { "2", "10%" }, new[] { hud.levelText.text, hud.mTextLevel.text });
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void RewardDropsAreCollectedByATapOrByThemselves()
	{
		Village();
		progress.currentPopUpLevel = 1;
		Transform at = Scenes.Obj("spot", null, new Vector3(-20, 0, -40)).transform;
		progress.spawnExperience(at, 25, false);
		var drops = Object.FindObjectsOfType(typeof(XP_Reward)).Cast<XP_Reward>().ToList();
		Assert.Equal(new[] { 10f, 10, 5 }, drops.Select(d => d.amount_xp));
		progress.spawnObject(at, false, 3);
		Host.Run(5);
		XP_Reward tapped = drops[0];
		drops[1].transform.position = tapped.transform.position + new Vector3(3, 0, 3);
		drops[2].transform.position = tapped.transform.position + new Vector3(0, 0, 15);
		Camera world = Camera.main;
		Host.PressOn(tapped.transform.Find("Cube").gameObject, world);
		Host.Frame();
		Host.Release();
		Host.Frame();
		Host.Frame();
		Assert.Equal(20, progress.experience);
		Assert.Equal("+10", tapped.mText.text);
		Assert.False(tapped.mRender.gameObject.activeSelf);
		Host.Run(2.2f);
		Assert.False(tapped);
		Assert.False(drops[1]);
		Assert.True(drops[2]);
		var obj = Object.FindObjectOfType(typeof(Obj_Reward)) as Obj_Reward;
		Assert.Equal("object3", obj.transform.Find("Cube").renderer.material.name);
		// the newer tap handler on the camera rig collects the tapped drop only
		GameObject rig = GameObject.FindGameObjectWithTag("CamMove");
		Object.Destroy(rig.GetComponent<ClickXP>());
		Host.Scene(() => Scenes.Add<ClickObjectReward>(rig));
		drops[2].transform.position = obj.transform.position + new Vector3(3, 0, 0);
		Host.Run(1);
		Host.PressOn(obj.transform.Find("Cube").gameObject, world);
		Host.Frame();
		Host.Release();
		Host.Run(0.2f);
		Assert.Contains("NewObject conseguido 3", Host.log);
		Assert.Equal("+1", obj.mText.text);
		Assert.Equal(20, progress.experience);
		Host.Run(2);
		Assert.False(obj);
		Assert.True(drops[2]);

		progress.spawnSoftMoney(at, 15, true);
		progress.spawnHardMoney(at, 12, true);
		Host.Run(1.5f);
		Assert.Equal(new[] { 25, 22 }, new[] { progress.soft_money, progress.hard_money });
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void PauseSavesTheVillageAndTheMenuClosesOrGoesBackToTheMainMenu()
	{
		Village();
		progress.currentPopUpLevel = 1;
		Camera gui = hud.imGameGUICam;
		Assert.False(hud.pauseMenu.activeSelf);
		Host.ClickOn(hud.pauseButton.gameObject, gui);
		Host.Run(0.2f);
		Assert.True(hud.pauseMenu.activeSelf);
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
		Host.ClickOn(menu.saveButton.gameObject, gui);
		Host.Frame();
		Assert.Equal("00Main_Calimero", Application.loadedLevelName);
		Assert.Equal(1, progress.mineCartForMainGame);
		Assert.Equal(0, progress.currentPopUpLevel);

		Village();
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
		Village();
		progress.soft_money = 123;
		progress.hard_money = 4;
		progress.experience = 30;
		Building house = null, shop = null;
		Host.Scene(() =>
		{
			house = ((GameObject)Object.Instantiate(Resources.Load("CalimeroHouse"))).GetComponent<Building>();
			house.transform.position = new Vector3(10, 0, 10);
			house.state = BuildingState.Ready;
			shop = ((GameObject)Object.Instantiate(Resources.Load("Workshop"))).GetComponent<Building>();
			shop.transform.position = new Vector3(-10, 0, 10);
		});
		Host.Run(0.5f);
		sm.createInhabitant();
		Host.Frame();
		shop.toPlaceBuilding();
		foreach (GameObject w in sm.busyInhabitants) w.GetComponent<Inhabitant>().speed = 40;
		Assert.True(Host.RunUntil(() => shop.state == BuildingState.Construct, 5));
		progress.spawnExperience(Scenes.Obj("spot", null, new Vector3(-20, 0, -40)).transform, 5, false);
		Host.Run(3);
		float built = shop.currentTimeToConstruct;
		Host.Pause(true);
		Assert.True(PlayerPrefs.HasKey("SavedGame"));

		Restart();
		Host.LoadLevel("00Main_Calimero");
		Host.Run(2);
		var play = Object.FindObjectOfType(typeof(mainScreenManager)) as mainScreenManager;
		Host.ClickOn(play.playButton.gameObject, Camera.main);
		Assert.True(Host.RunUntil(() => Application.loadedLevelName == "test_cam04", 5));
		Host.Run(2);
		Assert.False(LevelSerializer.IsDeserializing);
		Assert.Equal(new[] { 123, 4 }, new[] { progress.soft_money, progress.hard_money });
		Assert.Equal(30, progress.experience);
		Assert.Equal(new[] { 2, 0, 2 }, new[] { progress.totalInhabitants, progress.freeInhabitants, progress.busyInhabitants });
		var villagers = Object.FindObjectsOfType(typeof(Inhabitant)).Cast<Inhabitant>().ToList();
		Assert.Equal(3, villagers.Count);
		Assert.All(villagers, v => Assert.NotNull(v.transform.Find("specialChar")));
		house = GameObject.FindGameObjectWithTag("CalimeroHouse").GetComponent<Building>();
		shop = GameObject.FindGameObjectWithTag("Workshop").GetComponent<Building>();
		Assert.Equal(new[] { BuildingState.Ready, BuildingState.Construct }, new[] { house.state, shop.state });
		Assert.Equal(new Vector3(-10, 0, 10), shop.transform.position);
		Assert.True(house.constructedObject.activeSelf && !house.transform.Find("SueloCollider/Placing").gameObject.activeSelf);
		Assert.True(shop.inConstrcutObject.activeSelf && !shop.constructedObject.activeSelf);
		Assert.Equal(built, shop.currentTimeToConstruct);
		Assert.Equal(new[] { sm.busyInhabitants[0], sm.busyInhabitants[1] }, new[] { shop.constructArray[0], shop.constructArray[1] });
		Assert.Equal("123", hud.softMoneyText.text);
		var drop = (XP_Reward)Object.FindObjectOfType(typeof(XP_Reward));
		Assert.Equal(5, drop.amount_xp);

		progress.lastTime = System.DateTime.Now.AddSeconds(-40).ToString("R"); // saved 40 s ago
		Host.Pause(false);
		Host.Frame();
		Assert.True(progress.timeIsReady);
		Assert.InRange(progress.acumulatedSeconds, 39, 42);
		Host.Run(0.3f);
		Assert.Equal(BuildingState.Ready, shop.state);
		Host.PressOn(drop.mRender.gameObject, Camera.main);
		Host.Frame();
		Host.Release();
		Host.Frame();
		Assert.Equal(35, progress.experience);
		Assert.Equal(new[] { 2, 2, 0 }, new[] { progress.totalInhabitants, progress.freeInhabitants, progress.busyInhabitants });
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void MinigameWinningsArePaidAtItsHouseAfterTheResume()
	{
		Village(0.1f);
		GameProgress p = progress;
		p.accumulatedMiniGame = 1;
		p.accumulatedLevelMiniGame = 2;
		p.accumulatedSoftMoney = 20;
		p.accumulatedExperience = 15;
		Host.Scene(() =>
		{
			GameObject house = Scenes.Obj("CalimeroHouse", null, new Vector3(10, 0, 10));
			house.tag = "CalimeroHouse";
			Scenes.Obj("center", house.transform);
		});
		Host.Run(3);
		Assert.Equal(1, p.accumulatedMiniGame);
		Host.Pause(false);
		Assert.True(Host.RunUntil(() => p.accumulatedMiniGame == 0, 10));
		Assert.Contains("cobrando miniJuego", Host.log);
		Host.Run(2.5f);
		Assert.Contains("NewObject conseguido 1", Host.log);
		Assert.Equal(new[] { 30f, 15 }, new[] { (float)p.soft_money, p.experience });
		Assert.Equal(new Vector3(-10, 0, -10), Tagged<MoveCamera>("CamMove").target.position);
		Assert.Equal(0, p.accumulatedSoftMoney + p.accumulatedExperience);
		Assert.Empty(Host.errors);
	}
}
