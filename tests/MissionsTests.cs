// Missions: unlock, offer, accept, progress, complete, reward, the quest list; the mill's chests; the tutorials.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class MissionsTests : Game
{
	MissionManager mm;
	Camera villageCam;
	GameProgress progress;

	/// <summary>The village level's mission objects: the manager, the icon tap handler, and the given characters (which a
	/// loaded game brings back from its save).</summary>
	void Village(Action<MissionManager> missions, params string[] characters)
	{
		foreach (string pj in characters) Host.Prefab("Inhabitant" + pj, () => Scenes.Character(pj, Vector3.zero).gameObject);
		Host.Level("missionVillage", () =>
		{
			mm = Scenes.MissionManagerObject();
			villageCam = Scenes.MissionTapper();
			Scenes.Fade().autoPlay = false;
			for (int i = 0; i < characters.Length && !LevelSerializer.IsDeserializing; i++) Scenes.Character(characters[i], new Vector3(i * 4, 0, 0));
			missions(mm);
		});
		Host.LoadLevel("missionVillage");
		progress = GameGlobal.GetInstance().gameProgress;
	}

	static GameObject Icon(SimpleMission m, bool finished = false)
	{
		return UnityEngine.Object.FindObjectsOfType(typeof(readyMission)).Cast<readyMission>()
			.Where(r => r.mMission == m && r.finished == finished).Select(r => r.gameObject).FirstOrDefault();
	}

	void Tap() { Host.KeyDown(KeyCode.Space); Host.Frame(); Host.KeyUp(KeyCode.Space); Host.Run(1.2f); }

	/// <summary>Taps through a dialog until done (a tap completes a page, another turns it).</summary>
	void Read(Func<bool> done) { for (int i = 0; i < 30 && !done(); i++) Tap(); Assert.True(done()); }

	/// <summary>Offer, tap the icon, read the dialog: the mission is active.</summary>
	void Accept(SimpleMission m)
	{
		Assert.True(Host.RunUntil(() => Icon(m), 10));
		Host.Run(0.5f);
		Host.ClickOn(Icon(m), villageCam);
		Assert.True(Host.RunUntil(() => mm.popUp.activeSelf, 2));
		Read(() => m.state == 2);
	}

	[Fact]
	public void NewGameUnlocksEachCharactersFirstMissionAndOffersItOverTheCharacter()
	{
		SimpleMission first = null, second = null, high = null;
		Village(mm =>
		{
			first = Scenes.Mission(mm, "Gigi", 0, SimpleMissionKind.evento);
			second = Scenes.Mission(mm, "Gigi", 1, SimpleMissionKind.evento);
			high = Scenes.Mission(mm, "Lila", 0, SimpleMissionKind.evento, 3);
			Scenes.Mission(mm, "Pot", 0, SimpleMissionKind.evento);
			Scenes.Mission(mm, "Mayor", 0, SimpleMissionKind.evento);
			Scenes.Mission(mm, "Mot", 0, SimpleMissionKind.evento);
		}, "Gigi", "Lila");
		Host.Frame();
		Assert.Equal(new[] { first, second }, mm.mMissions_Gigi);
		Assert.Equal(0, first.state);
		Assert.Equal(-1, second.state);
		Assert.Equal("InhabitantGigi", first.pj_name);
		Assert.Equal(9, first.pj_owned);
		Assert.False(mm.popUp.activeSelf);
		Assert.False(mm.questList.activeSelf);
		Assert.Equal("InhabitantMayor", mm.mMissions_Mayor.Single().pj_name);
		Assert.Equal(new[] { 16, 17 }, new[] { mm.mMissions_Mayor.Single().pj_owned, mm.mMissions_Mot.Single().pj_owned });

		Host.Run(3);
		Assert.Equal(1, first.state);
		GameObject icon = Icon(first);
		Assert.NotNull(icon);
		Assert.Equal(new Vector3(0, 2.5f, 0), icon.transform.position);
		Assert.Equal(0, high.state);
		Assert.Equal(0, mm.mMissions_Pot[0].state);
		progress.experience = 200;
		Host.Run(6);
		Assert.Equal(1, high.state);
		Assert.NotNull(Icon(high));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void TappingTheIconReadsTheMissionThenTheFinishedOnePaysAndUnlocksTheNext()
	{
		SimpleMission m = null, next = null;
		Village(mm =>
		{
			m = Scenes.Mission(mm, "Gigi", 0, SimpleMissionKind.evento);
			m.eventoName = "party";
			m.descriptionSize = 2;
			m.description = new string[2];
			m.softReward = 25; m.hardReward = 3; m.expReward = 12;
			next = Scenes.Mission(mm, "Gigi", 1, SimpleMissionKind.evento);
		}, "Gigi");
		Assert.True(Host.RunUntil(() => Icon(m), 10));
		Host.Run(0.5f);
		Host.ClickOn(Icon(m), villageCam);
		Assert.True(Host.RunUntil(() => mm.popUp.activeSelf, 2));
		Assert.Equal(mm.pj_materials[9], mm.iconMesh.sharedMaterial);
		Host.Run(1);
		string typed = mm.popUpText.text;
		Host.Frame();
		Assert.StartsWith(typed, mm.popUpText.text);
		Assert.True(typed.Length < mm.popUpText.text.Length && mm.popUpText.text.Length < 8);
		Host.KeyDown(KeyCode.Space); Host.Frame(); Host.Frame();
		Assert.Equal("0Gigi_D0", mm.popUpText.text);
		Host.Run(1.2f);
		Tap();
		Assert.True(Host.RunUntil(() => mm.popUpText.text == "0Gigi_D1", 1));
		Read(() => m.state == 2);
		Assert.Equal(1, progress.currentPopUpLevel);
		Assert.Contains(m, mm.mActiveMissions.Cast<SimpleMission>());

		mm.NewEvento("other");
		Host.Run(2.5f);
		Assert.Equal(2, m.state);
		mm.NewEvento("party");
		Assert.True(Host.RunUntil(() => m.state == 10, 3));
		Assert.DoesNotContain(m, mm.mActiveMissions.Cast<SimpleMission>());
		Assert.True(Host.RunUntil(() => mm.popUpText.text == "0Gigi_DF0", 5));
		Read(() => progress.currentPopUpLevel == 1);
		GameObject done = Icon(m, true);
		Assert.NotNull(done);
		Host.Run(0.5f);
		Host.ClickOn(done, villageCam);
		Host.Frame();
		Assert.Equal(11, m.state);
		var drops = UnityEngine.Object.FindObjectsOfType(typeof(XP_Reward)).Cast<XP_Reward>().ToList();
		Assert.Equal(25, drops.Sum(d => d.amount_soft));
		Assert.Equal(3, drops.Sum(d => d.amount_hard));
		Assert.Equal(12, drops.Sum(d => d.amount_xp));
		Assert.Equal(0, next.state);
		Assert.True(Host.RunUntil(() => Icon(next), 5));
		Assert.False(done);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void OnlyAQuickTapWithNothingElseOpenReadsTheMission()
	{
		SimpleMission m = null;
		Village(mm => m = Scenes.Mission(mm, "Gigi", 0, SimpleMissionKind.evento), "Gigi");
		Assert.True(Host.RunUntil(() => Icon(m), 10));
		Host.Run(0.5f);
		Host.PressOn(Icon(m), villageCam);
		Host.Run(0.4f);
		Host.Release();
		Host.Run(1);
		progress.currentPopUpLevel = 3;
		Host.ClickOn(Icon(m), villageCam);
		Host.Run(1);
		Assert.False(mm.popUp.activeSelf);
		Assert.Equal(3, progress.currentPopUpLevel);
		progress.currentPopUpLevel = 1;
		Host.ClickOn(Icon(m), villageCam);
		Assert.True(Host.RunUntil(() => mm.popUp.activeSelf, 2));
	}

	static GameObject BuildingPrefab(string name) { return Scenes.BuildingPrefab<Building>(name, 1, 10, b => { }); }

	/// <summary>A building of the village, built and ready (tagged with its prefab's name).</summary>
	static void Built(string name)
	{
		var b = new GameObject(name + "(Clone)") { tag = name }.AddComponent<Building>();
		b.enabled = false;
		b.state = BuildingState.Ready;
	}

	[Fact]
	public void EachKindOfMissionGoesOnWithItsRelay()
	{
		SimpleMission build = null, rebuild = null, plant = null, collect = null, gallatec = null, hardMoney = null, objects = null, find = null, send = null;
		Transform tree = null;
		int levelUps = 0;
		Host.Prefab("Todysi", () => BuildingPrefab("Todysi"));
		Host.Prefab("Granja", () => BuildingPrefab("Granja"));
		Village(mm =>
		{
			build = Scenes.Mission(mm, "Abrogio", 0, SimpleMissionKind.putBuilding);
			build.buildings = new[] { "Todysi" };
			rebuild = Scenes.Mission(mm, "Giovanni", 0, SimpleMissionKind.putBuilding);
			rebuild.buildings = new[] { "Granja" };
			rebuild.resetBuildCount = true;
			Built("Granja");
			plant = Scenes.Mission(mm, "Alfredo", 0, SimpleMissionKind.plantVegetable);
			plant.vegetableName = "Carrot";
			collect = Scenes.Mission(mm, "Camila", 0, SimpleMissionKind.collectVegetable);
			collect.vegetableName = "Carrot";
			collect.numVegetables = 2;
			gallatec = Scenes.Mission(mm, "Cesira", 0, SimpleMissionKind.evento);
			gallatec.eventoName = "plantGallatecHouse";
			hardMoney = Scenes.Mission(mm, "Gigi", 0, SimpleMissionKind.evento);
			hardMoney.eventoName = "hardMoneyGallatecHouse";
			objects = Scenes.Mission(mm, "Lila", 0, SimpleMissionKind.getObjects);
			objects.codeName = 2;
			objects.numObjects = 2;
			find = Scenes.Mission(mm, "Jojo", 0, SimpleMissionKind.findObject);
			find.codeName = 3;
			var hidden = new GameObject("decorNoEdit") { tag = "Dec_noEdit" };
			hidden.AddComponent<searchOnNoEdit>();
			tree = new GameObject("tree").transform;
			tree.parent = hidden.transform;
			tree.position = new Vector3(20, 0, 5);
			send = Scenes.Mission(mm, "Kinos", 0, SimpleMissionKind.sendCharacter);
			send.waitTime = 3;
			var sm = new GameObject("SceneManager").AddComponent<SceneManager>();
			sm.enabled = false;
			sm.levelUpDelegate = () => levelUps++;
		}, "Abrogio", "Alfredo", "Camila", "Cesira", "Gigi", "Lila", "Jojo", "Kinos", "Giovanni");
		foreach (SimpleMission m in new[] { build, rebuild, plant, collect, gallatec, hardMoney, find, objects }) Accept(m);
		Assert.True(progress.canGallatec);
		Assert.True(levelUps > 0);
		Assert.True(progress.canGallatecHM);
		Assert.Equal("object2", mm.ojbMat01.material.mainTexture.name);

		Built("Todysi");
		mm.ConstructedBuilding("Todysi");
		mm.ConstructedBuilding("Granja");
		mm.NewVegetable("Carrot");
		mm.CollectedVegetable("Carrot");
		mm.NewEvento("plantGallatecHouse");
		mm.NewEvento("clickFindObject");
		var found = (Obj_Reward)UnityEngine.Object.FindObjectOfType(typeof(Obj_Reward));
		Assert.Equal(3, found.codeName);
		Assert.Equal(tree.position, found.transform.position);
		mm.NewObject(2);
		Host.Run(3);
		mm.NewObject(3);
		Host.Run(3);
		Assert.Equal(new[] { 10, 2, 10, 2, 10, 2, 2, 10 }, new[] { build, rebuild, plant, collect, gallatec, hardMoney, objects, find }.Select(m => m.state));
		Assert.Equal(1, build.numBuildingsConstructed);
		Assert.Equal(1, collect.numCollectedVegetable);
		Assert.Equal(1, objects.numCollectedObject);
		mm.CollectedVegetable("Carrot");
		mm.NewObject(2);
		mm.NewEvento("hardMoneyGallatecHouse");
		Built("Granja");
		mm.ConstructedBuilding("Granja");
		Host.Run(3);
		Assert.All(new[] { collect, hardMoney, objects, rebuild }, m => Assert.Equal(10, m.state));

		Read(() => progress.currentPopUpLevel <= 1 && send.state == 1);
		Accept(send);
		Inhabitant kinos = GameObject.FindGameObjectWithTag("InhabitantKinos").GetComponent<Inhabitant>();
		Assert.False(kinos.skinedRender.enabled);
		Assert.Null(Icon(send));
		Assert.True(Host.RunUntil(() => send.state == 10, 4));
		Assert.True(kinos.skinedRender.enabled);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void QuestListShowsTheActiveMissionsAndHardMoneyFinishesASentCharacter()
	{
		SimpleMission build = null, send = null, offered = null, objects = null, collect = null;
		InGameGUI gui = null;
		Host.Prefab("Todysi", () => BuildingPrefab("Todysi"));
		Village(mm =>
		{
			build = Scenes.Mission(mm, "Gigi", 0, SimpleMissionKind.putBuilding);
			build.buildings = new[] { "Todysi" };
			build.numBuildings = 2;
			build.softReward = 30; build.hardReward = 2; build.expReward = 15;
			send = Scenes.Mission(mm, "Kinos", 0, SimpleMissionKind.sendCharacter);
			send.waitTime = 3725;
			offered = Scenes.Mission(mm, "Lila", 0, SimpleMissionKind.evento);
			objects = Scenes.Mission(mm, "Pilou", 0, SimpleMissionKind.getObjects);
			objects.codeName = 1;
			objects.numObjects = 3;
			collect = Scenes.Mission(mm, "Camila", 0, SimpleMissionKind.collectVegetable);
			collect.vegetableName = "Carrot";
			collect.numVegetables = 3;
			gui = Scenes.GameGui();
			new GameObject("SceneManager").AddComponent<SceneManager>().enabled = false;
		}, "Gigi", "Kinos", "Lila", "Pilou", "Camila");
		GameObject.FindGameObjectWithTag("SM").GetComponent<SceneManager>().levelUpDelegate = () => { };
		Accept(build);
		Accept(send);
		Accept(objects);
		Accept(collect);
		mm.NewObject(1);
		mm.CollectedVegetable("Carrot");
		Assert.True(Host.RunUntil(() => objects.numCollectedObject == 1 && collect.numCollectedVegetable == 1, 3));
		progress.hard_money = 12;
		Host.ClickOn(gui.questButton.gameObject, gui.imGameGUICam);
		Assert.True(Host.RunUntil(() => mm.questList.activeSelf && mm.GetComponent<Camera>().enabled, 3));
		Host.Run(2);
		Assert.False(gui.imGameGUICam.enabled);
		var rows = UnityEngine.Object.FindObjectsOfType(typeof(showMissionInfo)).Cast<showMissionInfo>().Where(r => r.gameObject.activeInHierarchy).ToList();
		Assert.Equal(new[] { "0Gigi_DR", "0Kinos_DR", "0Pilou_DR", "0Camila_DR" }, rows.Select(r => r.description.text));
		Assert.Equal(new[] { "30", "2", "15", "0 / 2" }, new[] { rows[0].softText, rows[0].hardText, rows[0].expText, rows[0].completedAmount }.Select(t => t.text));
		Assert.Equal("Gigi", rows[0].iconMesh.sharedMaterial.name);
		Assert.Equal("Todysi", rows[0].ojbMat01.material.mainTexture.name);
		Assert.False(rows[0].hardMButton.gameObject.activeSelf);
		Assert.StartsWith("1H 1M", rows[1].completedAmount.text);
		Assert.Equal("13", rows[1].hardToSkipText.text);
		Assert.Equal(new[] { "1 / 3", "object1" }, new[] { rows[2].completedAmount.text, rows[2].ojbMat01.material.mainTexture.name });
		Assert.Equal(new[] { "1 / 3", "Carrot" }, new[] { rows[3].completedAmount.text, rows[3].ojbMat01.material.mainTexture.name });
		Assert.Contains("Level 1", Host.TextsShown());

		Host.ClickOn(rows[1].hardMButton.gameObject, mm.GetComponent<Camera>());
		Host.Run(0.2f);
		Assert.Equal(12, progress.hard_money);
		Assert.True(mm.questList.activeSelf && send.currentTimeToWait < 3725);
		progress.hard_money = 20;
		Host.ClickOn(rows[1].hardMButton.gameObject, mm.GetComponent<Camera>());
		Host.Run(0.2f);
		Assert.Equal(7, progress.hard_money);
		Assert.True(send.currentTimeToWait >= 3725);
		Assert.True(Host.RunUntil(() => !mm.questList.activeSelf, 3));
		Assert.True(gui.imGameGUICam.enabled && gui.inGameCam.enabled);
		Assert.True(Host.RunUntil(() => send.state == 10, 1));

		Read(() => progress.currentPopUpLevel == 1);
		mm.CollectedVegetable("Carrot");
		Assert.True(Host.RunUntil(() => collect.numCollectedVegetable == 2, 3));
		Host.ClickOn(gui.questButton.gameObject, gui.imGameGUICam);
		Assert.True(Host.RunUntil(() => mm.questList.activeSelf, 3));
		Host.Run(2);
		rows = UnityEngine.Object.FindObjectsOfType(typeof(showMissionInfo)).Cast<showMissionInfo>().Where(r => r.gameObject.activeInHierarchy).ToList();
		Assert.Equal(new[] { "0 / 2", "1 / 3", "2 / 3" }, rows.Select(r => r.completedAmount.text));
		Host.ClickOn(mm.questList.GetComponent<QuestListGUI>().backButton.gameObject, mm.GetComponent<Camera>());
		Assert.True(Host.RunUntil(() => !mm.questList.activeSelf, 3));
		Assert.Equal(1, progress.currentPopUpLevel);
	}

	[Fact]
	public void TimeAwayCountsForACharacterSentOnAMission()
	{
		SimpleMission send = null;
		Village(mm =>
		{
			send = Scenes.Mission(mm, "Kinos", 0, SimpleMissionKind.sendCharacter);
			send.waitTime = 3600;
			new GameObject("SceneManager").AddComponent<SceneManager>().enabled = false;
		}, "Kinos");
		Accept(send);
		Host.Pause(true);
		Assert.False(string.IsNullOrEmpty(PlayerPrefs.GetString("SavedGame")));
		progress.lastTime = DateTime.Now.AddHours(-2).ToString("R");
		Host.Pause(false);
		Assert.True(Host.RunUntil(() => send.state == 10, 1));
		Assert.True(send.currentTimeToWait >= 7200);
	}

	[Fact]
	public void MissionsGoOnAfterTheSavedVillageIsLoaded()
	{
		SimpleMission rewarded = null, offered = null, active = null, met = null, afterMet = null;
		Village(mm =>
		{
			rewarded = Scenes.Mission(mm, "Gigi", 0, SimpleMissionKind.evento);
			rewarded.eventoName = "party";
			offered = Scenes.Mission(mm, "Gigi", 1, SimpleMissionKind.evento);
			active = Scenes.Mission(mm, "Lila", 0, SimpleMissionKind.getObjects);
			active.codeName = 2;
			active.numObjects = 2;
			met = Scenes.Mission(mm, "Pilou", 0, SimpleMissionKind.evento);
			met.eventoName = "fair";
			met.softReward = 40;
			afterMet = Scenes.Mission(mm, "Pilou", 1, SimpleMissionKind.evento);
			new GameObject("SceneManager").AddComponent<SceneManager>().enabled = false;
		}, "Gigi", "Lila", "Pilou");
		Accept(rewarded);
		mm.NewEvento("party");
		Read(() => rewarded.state == 10 && progress.currentPopUpLevel == 1);
		Host.Run(0.5f);
		Host.ClickOn(Icon(rewarded, true), villageCam);
		Accept(active);
		mm.NewObject(2);
		Assert.True(Host.RunUntil(() => active.numCollectedObject == 1 && Icon(offered), 10));
		Accept(met);
		mm.NewEvento("fair");
		Read(() => met.state == 10 && progress.currentPopUpLevel == 1);
		Host.Pause(true);

		progress.LoadScene();
		Assert.True(Host.RunUntil(() => !LevelSerializer.IsDeserializing && Icon(offered), 10));
		Host.Frame();
		Assert.Equal(new Vector3(0, 2.5f, 0), Icon(offered).transform.position);
		Assert.Equal(new[] { -1, 1, 2, 1, 10 }, new[] { rewarded.state, offered.state, active.state, active.numCollectedObject, met.state });
		Assert.Equal(new[] { active }, mm.mActiveMissions.Cast<SimpleMission>());
		GameObject done = Icon(met, true);
		Assert.Equal(new Vector3(8, 2.5f, 0), done.transform.position);
		Func<float> soft = () => UnityEngine.Object.FindObjectsOfType(typeof(XP_Reward)).Cast<XP_Reward>().Sum(d => d.amount_soft);
		float paid = soft();
		Host.ClickOn(done, villageCam);
		Host.Frame();
		Assert.Equal(11, met.state);
		Assert.Equal(paid + 40, soft());
		Assert.True(Host.RunUntil(() => Icon(afterMet), 10));
		mm.NewObject(2);
		Assert.True(Host.RunUntil(() => active.state == 10, 3));
		Assert.Empty(Host.errors);
	}
}
