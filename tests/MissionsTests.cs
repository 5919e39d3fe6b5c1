// Missions in the village: unlock, offer, accept, progress, complete, reward, the quest list, time away and a saved
// village; and, from a new game's Play, a mission paid, the quest list and the Mill's chests.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>What the missions and mill tests share: the village's MissionManager and missions, and taps on their icons.</summary>
public abstract class MissionGame : Game
{
	/// <summary>
	/// Fetched from the global instance on every access, so tests that set experience, hard_money,
	/// currentPopUpLevel or lastTime change the live game state.
	/// </summary>
	protected static GameProgress progress { get { return GameGlobal.GetInstance().gameProgress; } }
	/// <summary>The world camera, child 0 of the rig, through which ClickReadyMission taps the mission icons.</summary>
	protected static Camera world { get { return GameObject.FindGameObjectWithTag("CamMove").transform.GetChild(0).GetComponent<Camera>(); } }
	/// <summary>
	/// Looked up by tag on every access, so after a reload or restart it reaches the new scene's
	/// manager. Missions are its children SimpleMissions_&lt;pj&gt;/Mission&lt;n&gt;, and its own
	/// Camera is the one the quest list is tapped through.
	/// </summary>
	protected static MissionManager mm { get { return GameObject.FindGameObjectWithTag("MissionManager").GetComponent<MissionManager>(); } }
	/// <summary>
	/// The HUD; its imGameGUICam is the camera for every tap on HUD buttons, including the level-up
	/// close, construct, OK, quest and pause buttons.
	/// </summary>
	protected static InGameGUI hud { get { return GameObject.FindGameObjectWithTag("guiCam").GetComponent<InGameGUI>(); } }

	/// <summary>A mission of the village: the character's mission number n.</summary>
	protected static SimpleMission Mission(string pj, int n) { return mm.transform.Find("SimpleMissions_" + pj + "/Mission" + n).GetComponent<SimpleMission>(); }

	/// <summary>
	/// With finished false this finds the offer icon, with true the icon of a finished mission. It
	/// returns null when there is none, and Unity objects convert to false when null or destroyed.
	/// That is why RunUntil and Read can wait on Icon(...) directly, and why Assert.False(done)
	/// checks that a tapped icon is gone.
	/// </summary>
	protected static GameObject Icon(SimpleMission m, bool finished = false)
	{
		// FindObjectsOfType only searches active objects, and it scans the scene on each call, so
		// a caller that taps an icon calls Icon again rather than keeping an old result.
		return UnityEngine.Object.FindObjectsOfType(typeof(readyMission)).Cast<readyMission>()
			.Where(r => r.mMission == m && r.finished == finished).Select(r => r.gameObject).FirstOrDefault();
	}

	/// <summary>A key press, then 1.2 s: it completes a page being typed, or turns a page shown for more than 1 s.</summary>
	protected static void Key() { Host.KeyDown(KeyCode.Space); Host.Frame(); Host.KeyUp(KeyCode.Space); Host.Run(1.2f); }

	/// <summary>
	/// Checks done before each press, so an already finished dialog takes no press; after 30
	/// presses without done the final assert fails the test.
	/// </summary>
	protected static void Read(Func<bool> done) { for (int i = 0; i < 30 && !done(); i++) Key(); Assert.True(done()); }

	/// <summary>The player reaches level 2 (60 experience) and closes the level-up panel.</summary>
	protected static void LevelTwo()
	{
		progress.experience = 60;
		// RunUntil returns false if the panel is not shown within 3 s, and the assert then fails
		// the test.
		Assert.True(Host.RunUntil(() => hud.LevelUpModeObj.activeSelf, 3));
		Host.Run(0.6f);
		Host.ClickOn(hud.closeLevelButton.gameObject, hud.imGameGUICam);
		Host.Run(0.5f);
	}

	/// <summary>Build, the building's tile in the shop (section 1, which the tutorial opens), then OK where it stands:
	/// the building goes up.</summary>
	protected static Building Buy(string prefab)
	{
		// The construct camera must be enabled before the tile can be tapped through it.
		Host.ClickOn(hud.constructButton.gameObject, hud.imGameGUICam);
		Assert.True(Host.RunUntil(() => hud.constructCam.enabled, 3));
		Host.Run(1.5f);
		Host.ClickOn(GameObject.Find("tile_" + prefab), hud.constructCam);
		Host.Run(3);
		// Read from progress.lastBuilding, which the tile tap sets, before OK. The caller keeps
		// the building even when OK does not place it; the Workshop test drags it and taps OK
		// again.
		Building b = progress.lastBuilding.GetComponent<Building>();
		Host.ClickOn(hud.okEditButton.gameObject, hud.imGameGUICam);
		return b;
	}

	/// <summary>Waits for the offer, taps the icon over the character and reads the dialog: the mission is active.</summary>
	protected static void Accept(SimpleMission m)
	{
		// Waits up to 10 s for the offer icon and taps it through the world camera. It then pages
		// through the dialog until state is 2, the value these tests read as active.
		Assert.True(Host.RunUntil(() => Icon(m), 10));
		Host.Run(0.5f);
		Host.ClickOn(Icon(m), world);
		Assert.True(Host.RunUntil(() => mm.popUp.activeSelf, 2));
		Read(() => m.state == 2);
	}
}

/// <summary>
/// States as these tests read them: 0 before the offer, 1 offered with its icon over the character,
/// 2 active and listed in mActiveMissions, 10 goal met and out of the active list, 11 paid after
/// the finished icon is tapped.
/// </summary>
public class MissionsTests : MissionGame
{
	[Fact]
	public void EachCharactersFirstMissionUnlocksAndIsOfferedOverThemOnceTheirLevelIsReached()
	{
		VillageAfterTutorial(0);
		Host.Frame();
		SimpleMission gigi = Mission("Gigi", 0), lila = Mission("Lila", 0);
		// Gigi has exactly these two missions. The second starts at -1 while the first is at 0.
		Assert.Equal(new[] { gigi, Mission("Gigi", 1) }, mm.mMissions_Gigi);
		Assert.Equal(new[] { 0, -1, 0 }, new[] { gigi.state, Mission("Gigi", 1).state, lila.state });
		Assert.Equal("InhabitantGigi", gigi.pj_name);
		// pj_owned 9 is the index the next test checks in mm.pj_materials for the dialog's icon.
		Assert.Equal(9, gigi.pj_owned);
		Assert.False(mm.popUp.activeSelf || mm.questList.activeSelf);

		// After 3 s Gigi's offer is up, and its icon floats 2.5 units above the character's mesh,
		// within 0.2.
		Host.Run(3);
		Assert.Equal(1, gigi.state);
		Transform mesh = GameObject.FindGameObjectWithTag("InhabitantGigi").GetComponent<Inhabitant>().mesh;
		Assert.True(Vector3.Distance(mesh.position + new Vector3(0, 2.5f, 0), Icon(gigi).transform.position) < 0.2f);
		// Lila stays at 0 with no icon for 6 s more at this experience; raising experience to 200
		// brings her offer within 6 s.
		Host.Run(6);
		Assert.Equal(0, lila.state);
		Assert.Null(Icon(lila));
		progress.experience = 200;
		Assert.True(Host.RunUntil(() => Icon(lila), 6));
		Assert.Equal(1, lila.state);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void TappingTheIconReadsTheMissionThenTheFinishedOnePaysAndUnlocksTheNext()
	{
		VillageAfterTutorial();
		SimpleMission m = Mission("Gigi", 0), next = Mission("Gigi", 1);
		Assert.True(Host.RunUntil(() => Icon(m), 10));
		Host.Run(0.5f);
		Host.ClickOn(Icon(m), world);
		Assert.True(Host.RunUntil(() => mm.popUp.activeSelf, 2));
		// The dialog's icon uses material 9, Gigi's pj_owned.
		Assert.Equal(mm.pj_materials[9], mm.iconMesh.sharedMaterial);
		// After 1 s the page is still being typed: the next frame extends the same prefix, and the
		// text is still under 8 characters.
		Host.Run(1);
		string typed = mm.popUpText.text;
		Host.Frame();
		Assert.StartsWith(typed, mm.popUpText.text);
		Assert.True(typed.Length < mm.popUpText.text.Length && mm.popUpText.text.Length < 8);
		// Holding Space for two frames completes the page to its full text.
		Host.KeyDown(KeyCode.Space); Host.Frame(); Host.Frame();
		Assert.Equal("0Gigi_D0", mm.popUpText.text);
		// The page has now been shown for more than 1 s, so this Key turns it to the next page
		// instead of completing it.
		Host.Run(1.2f);
		Key();
		Assert.True(Host.RunUntil(() => mm.popUpText.text == "0Gigi_D1", 1));
		Read(() => m.state == 2);
		Assert.Equal(1, progress.currentPopUpLevel);
		Assert.Contains(m, mm.mActiveMissions.Cast<SimpleMission>());

		// plantPlantation leaves this mission active after 2.5 s; only plantRoad meets it.
		mm.NewEvento("plantPlantation");
		Host.Run(2.5f);
		Assert.Equal(2, m.state);
		mm.NewEvento("plantRoad");
		Assert.True(Host.RunUntil(() => m.state == 10, 3));
		Assert.DoesNotContain(m, mm.mActiveMissions.Cast<SimpleMission>());
		// The finish dialog opens on its own once the mission is met.
		Assert.True(Host.RunUntil(() => mm.popUpText.text == "0Gigi_DF0", 5));
		Read(() => progress.currentPopUpLevel == 1);
		// The finished icon is kept from before the tap, so the last assert can check that it was
		// destroyed.
		GameObject done = Icon(m, true);
		Host.Run(0.5f);
		Host.ClickOn(done, world);
		Host.Frame();
		Assert.Equal(11, m.state);
		var drops = UnityEngine.Object.FindObjectsOfType(typeof(XP_Reward)).Cast<XP_Reward>().ToList();
		// Rewards appear as XP_Reward drops; summed over all drops they come to 10 soft, 1 hard
		// and 5 experience.
		Assert.Equal(new[] { 10f, 1, 5 }, new[] { drops.Sum(d => d.amount_soft), drops.Sum(d => d.amount_hard), drops.Sum(d => d.amount_xp) });
		// Paying the first mission moves the next one from -1 to 0, and its offer follows within 5
		// s.
		Assert.Equal(0, next.state);
		Assert.True(Host.RunUntil(() => Icon(next), 5));
		Assert.False(done);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ANewGamesFirstMissionIsOfferedAcceptedAndPaid()
	{
		NewGame();
		SimpleMission m = Mission("Calimero", 0);
		Accept(m);
		Building house = Buy("CalimeroHouse");
		// Buying the house meets Calimero's first mission; the wait allows up to 60 s, and at the
		// end the house is Ready.
		Assert.True(Host.RunUntil(() => m.state == 10, 60));
		Read(() => mm.popUpText.text == "0Calimero_DF0");
		Read(() => progress.currentPopUpLevel == 1 && Icon(m, true));
		Host.ClickOn(Icon(m, true), world);
		Host.Frame();
		Assert.Equal(11, m.state);
		var drops = UnityEngine.Object.FindObjectsOfType(typeof(XP_Reward)).Cast<XP_Reward>().ToList();
		Assert.Equal(new[] { 10f, 1, 5 }, new[] { drops.Sum(d => d.amount_soft), drops.Sum(d => d.amount_hard), drops.Sum(d => d.amount_xp) });
		Assert.Equal(BuildingState.Ready, house.state);
	}

	[Fact]
	public void ANewGamesQuestListOpensWithTheAcceptedMission()
	{
		NewGame();
		Accept(Mission("Gigi", 0));
		Host.ClickOn(hud.questButton.gameObject, hud.imGameGUICam);
		// Opening the quest list also enables the manager's own Camera.
		Assert.True(Host.RunUntil(() => mm.questList.activeSelf && mm.GetComponent<Camera>().enabled, 3));
		Host.Run(2);
		// Only rows active in the hierarchy count; the single active mission gives one row.
		var rows = UnityEngine.Object.FindObjectsOfType(typeof(showMissionInfo)).Cast<showMissionInfo>().Where(r => r.gameObject.activeInHierarchy);
		Assert.Equal(new[] { "0Gigi_DR" }, rows.Select(r => r.description.text));
	}

	[Fact]
	public void OnlyAQuickTapWithNothingElseOpenReadsTheMission()
	{
		VillageAfterTutorial();
		SimpleMission m = Mission("Gigi", 0);
		Assert.True(Host.RunUntil(() => Icon(m), 10));
		Host.Run(0.5f);
		// A press held for 0.4 s and then released does not open the dialog.
		Host.PressOn(Icon(m), world);
		Host.Run(0.4f);
		Host.Release();
		Host.Run(1);
		// A currentPopUpLevel of 3 blocks a tap: no dialog opens and the level stays 3. Back at 1,
		// the same tap opens it.
		progress.currentPopUpLevel = 3;
		Host.ClickOn(Icon(m), world);
		Host.Run(1);
		Assert.False(mm.popUp.activeSelf);
		Assert.Equal(3, progress.currentPopUpLevel);
		progress.currentPopUpLevel = 1;
		Host.ClickOn(Icon(m), world);
		Assert.True(Host.RunUntil(() => mm.popUp.activeSelf, 2));
	}

	[Fact]
	public void EachKindOfMissionGoesOnWithItsRelay()
	{
		VillageAfterTutorial(0);
		Stand("Road", new Vector3(-20, 0, 16));
		Host.Run(2.5f);
		LevelTwo();
		SimpleMission build = Mission("Abrogio", 0), roads = Mission("Giovanni", 0), plant = Mission("Alfredo", 0), harvest = Mission("Camila", 0),
			house = Mission("Gallatec", 0), find = Mission("Jojo", 0), objects = Mission("Lila", 0);
		// Accepting all seven sets canGallatec, and the objects mission shows its object texture
		// object2.
		foreach (SimpleMission m in new[] { build, roads, plant, harvest, house, find, objects }) Accept(m);
		Assert.True(progress.canGallatec);
		Assert.Equal("object2", mm.ojbMat01.material.mainTexture.name);

		Stand("Workshop", new Vector3(10, 0, 10));
		mm.ConstructedBuilding("Workshop");
		Stand("Road", new Vector3(-16, 0, 16));
		mm.ConstructedBuilding("Road");
		mm.NewVegetable("Carrot");
		mm.CollectedVegetable("Carrot");
		mm.NewEvento("plantGallatecHouse");
		// The position of the spot picked by searchOnNoEdit is recorded first; clickFindObject
		// then drops an Obj_Reward with codeName 3 exactly there.
		Transform spot = GameObject.FindGameObjectWithTag("Dec_noEdit").GetComponent<searchOnNoEdit>().mSelectedObject;
		Vector3 at = spot.position;
		mm.NewEvento("clickFindObject");
		var found = (Obj_Reward)UnityEngine.Object.FindObjectOfType(typeof(Obj_Reward));
		Assert.Equal(3, found.codeName);
		Assert.Equal(at, found.transform.position);
		mm.NewObject(2);
		Host.Run(3);
		mm.NewObject(3);
		Host.Run(3);
		// One relay call each meets build, plant, house and find. Roads, harvest and objects each
		// count 1 and stay active.
		Assert.Equal(new[] { 10, 2, 10, 2, 10, 10, 2 }, new[] { build, roads, plant, harvest, house, find, objects }.Select(m => m.state));
		Assert.Equal(new[] { 1, 1, 1 }, new[] { roads.numBuildingsConstructed, harvest.numCollectedVegetable, objects.numCollectedObject });
		// A second carrot, a second object 2 and a second road bring each of those three to 2
		// counts, which meets them.
		mm.CollectedVegetable("Carrot");
		mm.NewObject(2);
		Stand("Road", new Vector3(-12, 0, 16));
		mm.ConstructedBuilding("Road");
		Host.Run(3);
		Assert.All(new[] { harvest, objects, roads }, m => Assert.Equal(10, m.state));

		// Paying the Gallatec house mission offers Gallatec's second mission; accepting it sets
		// canGallatecHM, and the hardMoneyGallatecHouse event meets it.
		Read(() => progress.currentPopUpLevel <= 1 && Icon(house, true));
		Host.ClickOn(Icon(house, true), world);
		SimpleMission hardMoney = Mission("Gallatec", 1);
		Accept(hardMoney);
		Assert.True(progress.canGallatecHM);
		mm.NewEvento("hardMoneyGallatecHouse");
		Assert.True(Host.RunUntil(() => hardMoney.state == 10, 3));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void QuestListShowsTheActiveMissionsAndHardMoneyFinishesASentCharacter()
	{
		VillageAfterTutorial();
		LevelTwo();
		SimpleMission build = Mission("Abrogio", 0), send = Mission("Kinos", 0), objects = Mission("Lila", 0), collect = Mission("Camila", 0);
		foreach (SimpleMission m in new[] { build, send, objects, collect }) Accept(m);
		mm.NewObject(2);
		mm.CollectedVegetable("Carrot");
		Assert.True(Host.RunUntil(() => objects.numCollectedObject == 1 && collect.numCollectedVegetable == 1, 3));
		// 12 is one short of the 13 the Kinos row asks to skip its wait.
		progress.hard_money = 12;
		Camera questCam = mm.GetComponent<Camera>();
		Host.ClickOn(hud.questButton.gameObject, hud.imGameGUICam);
		Assert.True(Host.RunUntil(() => mm.questList.activeSelf && questCam.enabled, 3));
		Host.Run(2);
		// While the list is open the HUD camera is off, so its rows are tapped through questCam.
		Assert.False(hud.imGameGUICam.enabled);
		var rows = UnityEngine.Object.FindObjectsOfType(typeof(showMissionInfo)).Cast<showMissionInfo>().Where(r => r.gameObject.activeInHierarchy).ToList();
		Assert.Equal(new[] { "0Abrogio_DR", "0Kinos_DR", "0Lila_DR", "0Camila_DR" }, rows.Select(r => r.description.text));
		// Row 0 shows the build mission's 10 soft, 1 hard and 5 experience, with 0 of 1 built and
		// no skip button.
		Assert.Equal(new[] { "10", "1", "5", "0 / 1" }, new[] { rows[0].softText, rows[0].hardText, rows[0].expText, rows[0].completedAmount }.Select(t => t.text));
		Assert.Equal("Abrogio", rows[0].iconMesh.sharedMaterial.name);
		Assert.Equal("Workshop", rows[0].ojbMat01.material.mainTexture.name);
		Assert.False(rows[0].hardMButton.gameObject.activeSelf);
		// The sent character's row shows the time left, starting 0H 59M, instead of a count.
		Assert.StartsWith("0H 59M", rows[1].completedAmount.text);
		Assert.Equal("13", rows[1].hardToSkipText.text);
		Assert.Equal(new[] { "1 / 2", "object2" }, new[] { rows[2].completedAmount.text, rows[2].ojbMat01.material.mainTexture.name });
		Assert.Equal(new[] { "1 / 2", "Carrot" }, new[] { rows[3].completedAmount.text, rows[3].ojbMat01.material.mainTexture.name });
		Assert.Contains("Level 2", Host.TextsShown());

		// With 12 hard money the skip is refused: nothing is spent, the list stays open and the
		// timer keeps counting below 3600.
		Host.ClickOn(rows[1].hardMButton.gameObject, questCam);
		Host.Run(0.2f);
		Assert.Equal(12, progress.hard_money);
		Assert.True(mm.questList.activeSelf && send.currentTimeToWait < 3600);
		progress.hard_money = 20;
		// With 20 the skip costs 13, leaving 7. The list closes, both HUD cameras come back, and
		// the mission is met within 1 s.
		Host.ClickOn(rows[1].hardMButton.gameObject, questCam);
		Host.Run(0.2f);
		Assert.Equal(7, progress.hard_money);
		Assert.True(Host.RunUntil(() => !mm.questList.activeSelf, 3));
		Assert.True(hud.imGameGUICam.enabled && hud.inGameCam.enabled);
		Assert.True(Host.RunUntil(() => send.state == 10, 1));

		Read(() => progress.currentPopUpLevel == 1);
		Host.ClickOn(hud.pauseButton.gameObject, hud.imGameGUICam);
		Host.Run(0.5f);
		Assert.True(hud.pauseMenu.activeSelf);
		// Pausing drops timeScale to near 0, and the close button restores it to exactly 1.
		Assert.True(Time.timeScale < 0.01f);
		Host.ClickOn(hud.pauseMenu.GetComponent<pausemenu_mainGame>().closeButton.gameObject, hud.imGameGUICam);
		Host.Frame();
		Assert.True(!hud.pauseMenu.activeSelf && Time.timeScale == 1);
		Host.ClickOn(hud.questButton.gameObject, hud.imGameGUICam);
		Assert.True(Host.RunUntil(() => mm.questList.activeSelf, 3));
		Host.Run(2);
		rows = UnityEngine.Object.FindObjectsOfType(typeof(showMissionInfo)).Cast<showMissionInfo>().Where(r => r.gameObject.activeInHierarchy).ToList();
		// The met Kinos mission is gone, leaving three rows in the same order with their counts.
		Assert.Equal(new[] { "0 / 1", "1 / 2", "1 / 2" }, rows.Select(r => r.completedAmount.text));
		Host.ClickOn(mm.questList.GetComponent<QuestListGUI>().backButton.gameObject, questCam);
		Assert.True(Host.RunUntil(() => !mm.questList.activeSelf, 3));
		Assert.Equal(1, progress.currentPopUpLevel);
	}

	[Fact]
	public void ASentCharacterHidesAndTimeAwayCountsUntilItComesBack()
	{
		VillageAfterTutorial();
		SimpleMission send = Mission("Kinos", 0);
		Accept(send);
		Inhabitant kinos = GameObject.FindGameObjectWithTag("InhabitantKinos").GetComponent<Inhabitant>();
		// Once sent, the character's skinned renderer is off and no offer icon is shown.
		Assert.False(kinos.skinedRender.enabled);
		Assert.Null(Icon(send));
		// Pausing writes the game to PlayerPrefs under SavedGame.
		Host.Pause(true);
		Assert.False(string.IsNullOrEmpty(PlayerPrefs.GetString("SavedGame")));
		// lastTime is kept in the round-trip R format. Moving it 2 hours back makes the unpause
		// count 7200 s of time away, which meets the mission within 1 s and shows the character
		// again.
		progress.lastTime = DateTime.Now.AddHours(-2).ToString("R");
		Host.Pause(false);
		Assert.True(Host.RunUntil(() => send.state == 10, 1));
		Assert.True(send.currentTimeToWait >= 7200);
		Assert.True(kinos.skinedRender.enabled);
	}

	[Fact]
	public void ANewGamesSentCharacterCountsItsTimeAwayOnce()
	{
		NewGame();
		SimpleMission send = Mission("Kinos", 0);
		Accept(send);
		// Over 2 s of play the waited time grows by about 2 s, not twice that.
		float away = send.currentTimeToWait;
		Host.Run(2);
		Assert.InRange(send.currentTimeToWait - away, 1.9f, 2.1f);
	}

	[Fact]
	public void AWorkshopFinishedWhileAwayIsReadyFreesItsWorkerGivesItsGiftAndCountsForTheMission()
	{
		VillageAfterTutorial();
		Accept(Mission("Abrogio", 0));
		Building shop = Buy("Workshop"); // where it stands it does not fit: moved onto free ground, then OK
		Drag(shop, new Vector3(-10, 0, -18), Camera.main);
		Host.ClickOn(hud.okEditButton.gameObject, hud.imGameGUICam);
		Assert.True(Host.RunUntil(() => shop.state == BuildingState.Construct, 20));
		Host.ClickOn(hud.pauseButton.gameObject, hud.imGameGUICam); // saved
		Host.Run(0.2f);
		// Every occurrence of the saved lastTime text is replaced with a time secondsToConstruct
		// ago. On reload the whole build time has passed.
		PlayerPrefs.SetString("SavedGame", PlayerPrefs.GetString("SavedGame").Replace(progress.lastTime, DateTime.Now.AddSeconds(-shop.secondsToConstruct).ToString("R")));
		Restart();
		Play();
		// Checks run only after deserialization ends, plus 3 s for the village to settle.
		Assert.True(Host.RunUntil(() => !LevelSerializer.IsDeserializing, 3));
		Host.Run(3);
		Assert.Equal(BuildingState.Ready, GameObject.FindGameObjectWithTag("Workshop").GetComponent<Building>().state);
		// The Workshop's worker is free again: 1 in total, 1 free, 0 busy.
		Assert.Equal(new[] { 1, 1, 0 }, new[] { progress.totalInhabitants, progress.freeInhabitants, progress.busyInhabitants });
		Assert.NotNull(GameObject.FindGameObjectWithTag("InhabitantGalletoni")); // the Workshop's gift
		Assert.Equal(10, Mission("Abrogio", 0).state);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void MissionsGoOnAfterTheSavedVillageIsLoaded()
	{
		VillageAfterTutorial();
		LevelTwo();
		Accept(Mission("Gigi", 0));
		mm.NewEvento("plantRoad");
		// Gigi's first mission is met and paid; Lila's is accepted with one object of two;
		// Gallatec's is met but left unpaid.
		Read(() => Mission("Gigi", 0).state == 10 && progress.currentPopUpLevel == 1);
		Host.Run(0.5f);
		Host.ClickOn(Icon(Mission("Gigi", 0), true), world);
		Accept(Mission("Lila", 0));
		mm.NewObject(2);
		Assert.True(Host.RunUntil(() => Mission("Lila", 0).numCollectedObject == 1 && Icon(Mission("Gigi", 1)), 10));
		Accept(Mission("Gallatec", 0));
		mm.NewEvento("plantGallatecHouse");
		Read(() => Mission("Gallatec", 0).state == 10 && progress.currentPopUpLevel == 1);
		Host.Pause(true);

		// Reloads the village saved by the pause; the wait ends when loading is done and Gigi's
		// second offer icon is back.
		progress.LoadScene();
		Assert.True(Host.RunUntil(() => !LevelSerializer.IsDeserializing && Icon(Mission("Gigi", 1)), 10));
		SimpleMission rewarded = Mission("Gigi", 0), offered = Mission("Gigi", 1), active = Mission("Lila", 0), met = Mission("Gallatec", 0);
		Assert.NotNull(GameObject.FindGameObjectWithTag("CalimeroHouse"));
		Host.Frame();
		Transform gigi = GameObject.FindGameObjectWithTag("InhabitantGigi").GetComponent<Inhabitant>().mesh;
		Assert.True(Vector3.Distance(gigi.position + new Vector3(0, 2.5f, 0), Icon(offered).transform.position) < 0.2f);
		// After loading, the paid mission reads -1, the offer 1, Lila active with her count of 1
		// kept, and Gallatec still met.
		Assert.Equal(new[] { -1, 1, 2, 1, 10 }, new[] { rewarded.state, offered.state, active.state, active.numCollectedObject, met.state });
		Assert.Equal(new[] { active }, mm.mActiveMissions.Cast<SimpleMission>());
		// Soft money is summed over all existing drops, so the baseline taken before the tap shows
		// that the unpaid mission adds exactly 10.
		Func<float> soft = () => UnityEngine.Object.FindObjectsOfType(typeof(XP_Reward)).Cast<XP_Reward>().Sum(d => d.amount_soft);
		float paid = soft();
		Host.ClickOn(Icon(met, true), world);
		Host.Frame();
		Assert.Equal(11, met.state);
		Assert.Equal(paid + 10, soft());
		Assert.True(Host.RunUntil(() => Icon(Mission("Gallatec", 1)), 10));
		// Lila's second object meets her mission after the load.
		mm.NewObject(2);
		Assert.True(Host.RunUntil(() => active.state == 10, 3));
		Assert.Empty(Host.errors);
	}
}
