// The village's buildings: the shop, buying, placing, construction, roads, edit/remove, and the building menus.
using System.Linq;
using UnityEngine;
using Xunit;

public class BuildingsTests : Game
{
	/// <summary>
	/// Cams fills gp and the three cameras; each test calls it, directly or through Village or
	/// FirstRoad, after the scene is set up and before any helper that clicks or reads gp.
	/// </summary>
	GameProgress gp;
	Camera gui, shop, world;

	void Cams()
	{
		gp = GameGlobal.GetInstance().gameProgress;
		gui = GameObject.FindGameObjectWithTag("guiCam").GetComponent<Camera>();
		shop = GameObject.FindGameObjectWithTag("guiConstruct").GetComponent<Camera>();
		// The world camera is the first child of the CamMove object; the buildings are tapped,
		// dragged and placed through it, while gui reaches the HUD buttons and shop reaches the
		// shop's tiles and tabs.
		world = GameObject.FindGameObjectWithTag("CamMove").transform.GetChild(0).GetComponent<Camera>();
	}
	/// <summary>The village after the tutorial; the given character's mission, if any, saved as offered (state 1), then accepted.</summary>
	SimpleMission Village(string pj = null, int num = 0)
	{
		VillageAfterTutorial(0);
		// Cams must come after the village is set up, since it looks the cameras up by tag in that
		// scene.
		Cams();
		SimpleMission m = pj == null ? null : Mission(pj, num);
		// m is a UnityEngine.Object, so if (m) skips both a null and a destroyed mission.
		if (m) m.state = 1;
		Host.Run(2.5f);
		if (m) m.state = 2;
		return m;
	}
	/// <summary>
	/// Looks the mission up under MissionManager, e.g. Mission("Gigi") reaches
	/// SimpleMissions_Gigi/Mission0; Transform.Find gives null for a path that is not there, so a
	/// wrong name fails at GetComponent.
	/// </summary>
	static SimpleMission Mission(string pj, int num = 0) { return Of<MissionManager>("MissionManager").transform.Find("SimpleMissions_" + pj + "/Mission" + num).GetComponent<SimpleMission>(); }
	static GameObject Find(string name) { return GameObject.Find(name); }
	static T Of<T>(string tag) where T : Component { return GameObject.FindGameObjectWithTag(tag).GetComponent<T>(); }
	/// <summary>
	/// The 0.2 s run lets the click's handlers act before the next assertion.
	/// </summary>
	void Click(string name, Camera cam) { Host.ClickOn(Find(name), cam); Host.Run(0.2f); }
	/// <summary>
	/// Space is down for exactly one frame before it is released, so a check for the key going down
	/// sees it once.
	/// </summary>
	static void Key() { Host.KeyDown(KeyCode.Space); Host.Frame(); Host.KeyUp(KeyCode.Space); Host.Run(0.2f); }
	/// <summary>Reads a dialog through, a key press more than 1 s after each page shows, until the village is free again.</summary>
	void Read(GameObject dialog)
	{
		Assert.True(Host.RunUntil(() => dialog.activeInHierarchy, 5));
		while (dialog.activeInHierarchy) { Host.Run(1.1f); Key(); }
		// currentPopUpLevel 1 is what the tests expect with no menu or dialog open; info mode
		// gives 2 and the pause menu 5.
		Assert.True(Host.RunUntil(() => gp.currentPopUpLevel == 1, 3));
	}
	/// <summary>
	/// The shop counts as open when its camera is on and the world camera off; 1.5 s more pass
	/// before any tile is clicked.
	/// </summary>
	void OpenShop() { Click("constructButton", gui); Assert.True(Host.RunUntil(() => shop.enabled && !world.enabled, 3)); Host.Run(1.5f); }
	Building Buy(string prefab)
	{
		Click("tile_" + prefab, shop);
		Host.Run(3.5f);
		// Null means the tile bought nothing (refused or locked); Refused and several asserts rely
		// on this.
		return gp.lastBuilding ? gp.lastBuilding.GetComponent<Building>() : null;
	}
	/// <summary>OK once the building fits where it stands (a villager's mission icon passing over it blocks it).</summary>
	void Place(Building b)
	{
		// Waits up to 20 s for canPlaceIt to reach 0 before pressing OK, so a passing villager
		// does not make the placement fail.
		Assert.True(Host.RunUntil(() => b.GetComponentInChildren<CheckPlacing>().canPlaceIt == 0, 20));
		Click("okEditButton", gui);
	}
	/// <summary>
	/// Each building is tapped through its child named "click", then 1 s is run.
	/// </summary>
	void Tap(Building b) { Host.ClickOn(b.transform.Find("click").gameObject, world); Host.Run(1); }
	Building Put(string prefab, Vector3 at) { Building b = Stand(prefab, at); Host.Run(0.5f); return b; }

	[Fact]
	public void ANewGameShowsTheShopBuildsCalimerosHouseWhereTheTutorialPutsItAndItsMenuStartsTheMinecart()
	{
		// A fresh game, not Village, so the shop and the house go through the tutorial's own path.
		NewGame();
		Cams();
		OpenShop();
		var sections = Of<ConstructGUI_sections>("guiConstruct");
		Assert.True(new[] { sections.section01Button, sections.section02Button, sections.section03Button, sections.section04Button, sections.section05Button }.All(b => b.gameObject.activeInHierarchy));
		Assert.True(sections.scrollShop.tiersS1.All(t => t.activeSelf));
		Assert.Contains("Calimero's House", Host.TextsShown());
		Assert.Contains("Workshop", Host.TextsShown());
		Building house = Buy("CalimeroHouse");
		// The tutorial puts the house at (30, 0, 6) with no drag.
		Assert.Equal(new Vector3(30, 0, 6), house.transform.position);
		Place(house);
		Assert.Equal(5, gp.soft_money);
		Assert.Equal(0, gp.freeInhabitants);
		Assert.True(Host.RunUntil(() => gp.experience == 5, 3)); // the house's reward: a house's game needs some
		Assert.True(Host.RunUntil(() => house.state == BuildingState.Ready, 35));
		Assert.Equal(1, gp.freeInhabitants);
		Read(Of<tutorial03>("tutos").popUp);
		Tap(house);
		Assert.Contains("Calimero's House", Host.TextsShown());
		Click("specialButton", gui);
		// The three level loads in order; the last one comes from the house menu's specialButton.
		Assert.Equal(new[] { "00Main_Calimero", "test_cam04", "carretaSelectLevel" }, Host.levelsLoaded);
	}

	[Fact]
	public void ShopBuyPlaceAndConstructAWorkshop()
	{
		SimpleMission abrogio = Village("Abrogio");
		OpenShop();
		Assert.Contains("0H 0M 30S", Host.TextsShown());
		Building w = Buy("Workshop");
		Assert.True(world.enabled && !shop.enabled);
		Assert.Equal(new Vector3(0, 0, 0), w.transform.position);
		Assert.True(Of<MoveObject>("CamMove").inEditMode);
		// Dropped at (6.3, 0, 4.2) the workshop ends on whole units, 6.3 → 6 and 4.2 → 4.
		Drag(w, new Vector3(6.3f, 0, 4.2f), world);
		Assert.Equal(new Vector3(6, 0, 4), w.transform.position);
		Place(w);
		Assert.Equal(5, gp.soft_money);
		Assert.Equal(BuildingState.preConstruct, w.state);
		Assert.Equal(0, gp.freeInhabitants);
		// the one villager builds it: a second one is refused
		OpenShop();
		// freeInhabitants is 0 while the first workshop waits for its builder, so a second one is
		// refused with the dialog below.
		Assert.Null(Buy("Workshop"));
		Assert.Equal("Not enough free villagers to build\nthis.", Of<ConstructGUI>("guiConstruct").mDialogText.text);
		Key();
		Assert.False(Of<ConstructGUI>("guiConstruct").mDialog.activeSelf);
		Host.ClickOn(Of<ConstructGUI>("guiConstruct").backButton.gameObject, shop);
		// The construction shows children 1, 2 and 3 of inConstrcutObject in turn, checked at the
		// start of Construct, 12 s later and 10 s after that.
		Assert.True(Host.RunUntil(() => w.state == BuildingState.Construct, 20));
		Assert.True(w.inConstrcutObject.transform.GetChild(1).gameObject.activeSelf);
		Host.Run(12);
		Assert.True(w.inConstrcutObject.transform.GetChild(2).gameObject.activeSelf);
		Host.Run(10);
		Assert.True(w.inConstrcutObject.transform.GetChild(3).gameObject.activeSelf);
		Assert.True(Host.RunUntil(() => w.state == BuildingState.Ready, 25));
		Assert.True(w.constructedObject.activeSelf);
		Assert.False(w.inConstrcutObject.activeSelf);
		Assert.Equal(1, gp.freeInhabitants);
		Assert.Contains(GameObject.FindObjectsOfType(typeof(Inhabitant)), i => i.name.StartsWith("InhabitantGalletoni"));
		// State 10 is the state a finished mission reaches, as in the road test.
		Assert.True(Host.RunUntil(() => abrogio.state == 10, 5));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void TheShopsTabsFillTheListTheFourthOpensOnlyAfterAHoldAndTheListSnapsBack()
	{
		Village();
		OpenShop();
		Assert.Equal("Easel", Find("tile_DoVinci").GetComponent<GenericButton_Building>().ojbMat02.material.mainTexture.name);
		var sections = Of<ConstructGUI_sections>("guiConstruct");
		ScrollView_shop list = sections.scrollShop;
		Click("section02", shop);
		Assert.True(list.tiersS2[0].activeSelf && !list.tiersS1[0].activeSelf);
		Assert.Equal("0H 1M 0S", list.tiersS2[0].GetComponent<GenericButton_Building>().timeToPlay.text);
		Click("section03", shop);
		Assert.True(list.tiersS3[0].activeSelf && !list.tiersS2[0].activeSelf);
		Click("section04", shop);
		Host.Run(1.5f);
		// A plain click on the fourth tab does not open its list.
		Assert.False(list.tiersS4[0].activeSelf);
		Host.PressOn(Find("section04"), shop);
		Host.Run(1);
		// One second into a press the hold bar is about half full (0.4 to 0.6), and the tab is
		// still closed.
		Assert.InRange(sections.barraDialog.localScale.x, 0.4f, 0.6f);
		Assert.False(list.tiersS4[0].activeSelf);
		Host.Run(1.2f);
		Host.Release();
		Host.Run(0.3f);
		// After 2.2 s of holding and a release the fourth list shows in place of the third.
		Assert.True(list.tiersS4[0].activeSelf && !list.tiersS3[0].activeSelf);
		Click("section01", shop);
		Host.Run(1);
		Transform top = list.mScroll.childrenTopPos;
		float y0 = top.position.y;
		Vector3 at = Host.ScreenPointOf(list.tiersS1[1], shop);
		Host.Press(at);
		Host.Run(0.2f);
		Host.MoveMouse(at + new Vector3(0, 10, 0));
		Host.Frame();
		// Pressing on a tile and moving the pointer 10 pixels up scrolls the list's top up by more
		// than 0.1.
		Assert.True(top.position.y > y0 + 0.1f);
		Host.Release();
		Host.Run(2);
		// Two seconds after the release the list is back at its starting height, to 2 decimals.
		Assert.Equal(y0, top.position.y, 2);
		// The press and drag on a tile bought nothing.
		Assert.Null(gp.lastBuilding);
		Host.ClickOn(Of<ConstructGUI>("guiConstruct").backButton.gameObject, shop);
		Assert.True(Host.RunUntil(() => world.enabled && !shop.enabled && gp.currentPopUpLevel == 1, 3));
		Assert.Empty(Host.errors);
	}

	void Refused(string prefab, string text, int left = 0)
	{
		Assert.Null(Buy(prefab));
		// Newlines are dropped so the message compares the same however it is wrapped; left is how
		// many objects tagged with the prefab name exist afterwards.
		Assert.Equal(text, Of<ConstructGUI>("guiConstruct").mDialogText.text.Replace("\n", " "));
		Assert.Equal(left, GameObject.FindGameObjectsWithTag(prefab).Length);
		Key();
	}

	[Fact]
	public void TheShopRefusesWhatCannotBeBuiltAndUnlocksATileOnLevelUp()
	{
		Village();
		// With no coins and no gems the cheapest refusal, coins, is shown first.
		gp.soft_money = gp.hard_money = 0;
		gp.canGallatec = true;
		OpenShop();
		Refused("Workshop", "Not enough coins to build this.");
		Click("section02", shop);
		var school = Find("tile_School").GetComponent<GenericButton_Building>();
		Assert.Equal("Level 2", school.priceText.text);
		Assert.True(school.lockObject.activeSelf);
		// A locked tile buys nothing and opens no dialog either.
		Assert.Null(Buy("School"));
		Assert.False(Of<ConstructGUI>("guiConstruct").mDialog.activeSelf);
		gp.experience = 50;
		// Calls the level-up hooks directly with experience at 50.
		Of<SceneManager>("SM").levelUpDelegate(); // as InGameGUI.updateLevelStats does once the shop is closed
		Assert.Single(Of<SceneManager>("SM").levelUpDelegate.GetInvocationList(), d => ReferenceEquals(d.Target, school)); // hooked once, though shown again
		// Unlocked, the tile shows its price, 5, in place of the level it needs.
		Assert.Equal("5", school.priceText.text);
		Assert.False(school.lockObject.activeSelf);
		Refused("School", "Not enough gems to build this.");
		gp.hard_money = 5;
		// With 5 gems a School is stood in the village, so the next purchase meets the once-only
		// rule and one School remains.
		Stand("School", new Vector3(-6, 0, 0));
		Refused("School", "This building can only be built once", 1);
		// a new game turns Gallatec's house off again while its tile stays open
		Click("section01", shop);
		gp.canGallatec = false;
		gp.soft_money = 5;
		// With canGallatec false the tile buys nothing and shows no dialog, and only the existing
		// house carries the tag.
		Assert.Null(Buy("GallatecHouse"));
		Assert.Single(GameObject.FindGameObjectsWithTag("GallatecHouse"));
		Assert.False(Of<ConstructGUI>("guiConstruct").mDialog.activeSelf);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void MinigameHouseMenusLoadOnlyTheirOwnGame()
	{
		Village();
		Building school = Put("School", new Vector3(-6, 0, 0));
		Building house = Of<Building>("CalimeroHouse");
		// A press held 0.4 s and released opens no menu; GameObject.Find only finds active
		// objects, so a false result means no specialButton is shown.
		Host.PressOn(school.transform.Find("click").gameObject, world);
		Host.Run(0.4f);
		Host.Release();
		Host.Run(1);
		Assert.False(Find("specialButton"));
		Tap(school);
		Assert.Contains("School", Host.TextsShown());
		Assert.True(Find("specialButton").activeInHierarchy);
		Click("closeButton", gui);
		Host.Run(0.5f);
		Tap(house);
		Assert.Contains("Calimero's House", Host.TextsShown());
		Click("specialButton", gui);
		// At the village's starting experience the house's special button loads no level.
		Assert.Single(Host.levelsLoaded);
		gp.experience = 10;
		Click("specialButton", gui);
		Assert.Equal("carretaSelectLevel", Host.levelsLoaded.Last());
		// Playing puts the house into Waiting; the school, never played, stays Ready.
		Assert.Equal(BuildingState.Waiting, house.state);
		Assert.Equal(BuildingState.Ready, school.state);
		Assert.False(gp.miniGameFromMainGUI);
	}

	[Fact]
	public void PrisonMovingCompanyAndSpringboardCountDownThenLoadTheirOwnGame()
	{
		// Each tuple gives the prefab, the title its menu shows and the level its special button
		// loads; each round restarts the game.
		foreach (var (prefab, title, level) in new[] { ("Prision", "Prison", "moleSelectLevel"), ("MovingCompany", "Moving Company", "gioSelectLevel"), ("SpringBoardHill", "Springboard Hill", "flappySelectLevel") })
		{
			Restart();
			Village();
			Building house = Put(prefab, new Vector3(6, 0, 0));
			house.state = BuildingState.Waiting;
			house.currentTimeToWait = 50;
			gp.experience = 10;
			Tap(house);
			Assert.Contains(title, Host.TextsShown());
			Assert.Contains("Remaining 0H 0M 9S", Host.TextsShown());
			// While the house waits, its menu has no special button; it comes back once the state
			// is Ready.
			Assert.False(Find("specialButton"));
			Assert.True(Host.RunUntil(() => house.state == BuildingState.Ready, 10));
			Host.Run(1);
			Tap(house);
			Click("specialButton", gui);
			Assert.Equal(new[] { "test_cam04", level }, Host.levelsLoaded);
			Assert.Empty(Host.errors);
		}
	}

	[Fact]
	public void TappingTheHiddenTreeSendsTheFindEventAndItsObjectIsFound()
	{
		SimpleMission find = Village("Jojo");
		var search = Of<searchOnNoEdit>("Dec_noEdit");
		// Seeds 0 to 39 each make SelectNew choose one object; across them exactly three different
		// objects are chosen.
		var picked = Enumerable.Range(0, 40).Select(i => { UnityEngine.Random.seed = i; search.SelectNew(); return search.mSelectedObject; }).Distinct().Count();
		Assert.Equal(3, picked);
		// other is whichever of the first two children was not selected.
		Transform selected = search.mSelectedObject, other = selected == search.transform.GetChild(0) ? search.transform.GetChild(1) : search.transform.GetChild(0);
		Host.ClickOn(other.Find("click").gameObject, world);
		Host.Run(3);
		// Tapping the wrong tree leaves the find mission at 2 and puts a particle 4 units above
		// that tree.
		Assert.Equal(2, find.state);
		var star = System.Array.Find(GameObject.FindObjectsOfType(typeof(ParticleSystem)), p => p.name.StartsWith("arbolTocarParticle(Clone)"));
		Assert.Equal(other.position + Vector3.up * 4, ((ParticleSystem)star).transform.position);
		Host.ClickOn(selected.Find("click").gameObject, world);
		Host.Run(1);
		var found = (Obj_Reward)GameObject.FindObjectOfType(typeof(Obj_Reward));
		Assert.Equal(3, found.codeName);
		// Clicking the reward's Cube child picks it up and ends the mission at 10.
		Host.ClickOn(found.transform.Find("Cube").gameObject, world);
		Host.Run(4);
		Assert.Equal(10, find.state);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void TappingABuildingUnderConstructionShowsItsInfoAndHardMoneySkipsIt()
	{
		SimpleMission skip = Village("Gallatec", 1);
		Building g = Of<Building>("GallatecHouse");
		g.state = BuildingState.Construct;
		gp.hard_money = 2;
		Tap(g);
		Assert.True(Find("infoMode").activeInHierarchy);
		Assert.Equal(2, gp.currentPopUpLevel);
		Assert.Contains("Remaining 0H 0M 9S", Host.TextsShown());
		// The skip costs 3 gems; with 2 the first press changes nothing, with 5 it pays 3 and
		// leaves 2.
		Assert.Equal("3", Find("skipPrice").GetComponent<TextMesh>().text);
		Assert.Equal("GallatecHouse", Find("infoMode/picture").GetComponent<Renderer>().material.mainTexture.name);
		// The progress bar stands between 0.05 and 0.15 of its full width.
		Assert.InRange(Find("infoMode/bar").transform.localScale.x, 0.05f, 0.15f);
		Click("hardMoneyButton", gui);
		Assert.Equal(2, gp.hard_money);
		Assert.Equal(BuildingState.Construct, g.state);
		gp.hard_money = 5;
		Click("hardMoneyButton", gui);
		Assert.Equal(2, gp.hard_money);
		Assert.Equal(BuildingState.Ready, g.state);
		Host.Run(0.5f);
		Assert.False(Of<MoveObject>("CamMove").infoModeObj.activeSelf);
		Assert.Equal(1, gp.currentPopUpLevel);
		Host.Run(3);
		Assert.Equal(10, skip.state);
		Assert.True(Of<MissionManager>("MissionManager").popUp.activeSelf);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ABuildingMakesAnObjectChosenFromItsMenuAndAWaitingOneCountsDown()
	{
		Village();
		Building v = Put("DoVinci", new Vector3(6, 0, 0));
		gp.soft_money = 10;
		gp.hard_money = 1;
		Tap(v);
		ClickBuilding cb = Of<ClickBuilding>("CamMove");
		Assert.True(cb.objectInfoMode.activeInHierarchy);
		Assert.Equal(new[] { "Brush", "Easel", "Paper", "Statue" }, cb.plantButtons.Select(p => p.nameText.text));
		Assert.Equal(new[] { "5", "2", "Free", "1" }, cb.plantButtons.Select(p => p.costText.text));
		Assert.Equal(new[] { "Level1", "Level1", "Level1", "Level5" }, cb.plantButtons.Select(p => p.levelText.text));
		// Only the Statue, which needs level 5, shows its lock.
		Assert.Equal(new[] { false, false, false, true }, cb.plantButtons.Select(p => p.lockedRender.activeSelf));
		Assert.Equal("0H 0M 20S", cb.plantButtons[0].timeText.text);
		Assert.Equal("Easel", cb.plantButtons[1].mTextureRenderer.material.mainTexture.name);
		// Neither the locked Statue nor the Easel starts work; Brush does and takes 5 coins, 10 →
		// 5.
		Click("kind04", gui);
		Click("kind02", gui);
		Assert.Equal(BuildingState.Ready, v.state);
		Click("kind01", gui);
		Assert.Equal(BuildingState.Working, v.state);
		Assert.Equal(5, gp.soft_money);
		Host.Run(0.5f);
		Assert.False(cb.buildingModeObj.activeSelf);
		Assert.Equal(1, gp.currentPopUpLevel);
		Tap(v);
		Assert.True(Of<MoveObject>("CamMove").infoModeObj.activeSelf);
		// The Brush's 20 s have run down to 19 s by the time the building is tapped again.
		Assert.Contains("Remaining 0H 0M 19S", Host.TextsShown());
		Assert.Equal("Brush", cb.mTextureRenderer.material.mainTexture.name);
		Click("closeInfoButton", gui);
		Tap(v);
		// The hard money button spends the single gem, 1 → 0, and the object is ready to collect.
		Click("hardMoneyButton", gui);
		Assert.Equal(0, gp.hard_money);
		Host.Run(0.5f);
		Assert.Equal(BuildingState.RewardObject, v.state);
		Tap(v);
		// Collecting puts the building back to Ready and leaves one XP reward worth 4.
		Assert.Equal(BuildingState.Ready, v.state);
		Assert.Equal(4, Assert.Single(GameObject.FindObjectsOfType(typeof(XP_Reward)).Cast<XP_Reward>()).amount_xp);
		// Gallatec's house waits once tapped, then counts down
		Building house = Of<Building>("GallatecHouse");
		Tap(house);
		Assert.Equal(BuildingState.Waiting, house.state);
		Tap(house);
		Assert.Contains("Remaining 0H 0M 58S", Host.TextsShown());
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void EditModeMovesABuildingWhereItFitsAndRemovesItForItsPrice()
	{
		Village();
		Building a = Put("Workshop", new Vector3(6, 0, 0));
		Building b2 = Put("Workshop", new Vector3(-6, 0, 0));
		MoveObject mo = Of<MoveObject>("CamMove");
		gp.soft_money = 10;
		Click("constructEditButton", gui);
		Host.Run(0.5f);
		Assert.True(mo.inEditMode && mo.editRemoveModeObj01.activeSelf && mo.editModeObj.activeSelf);
		// The first child of Dec_noEdit, tapped in edit mode, is not selected.
		Tap(Of<searchOnNoEdit>("Dec_noEdit").transform.GetChild(0).GetComponent<Building>());
		Assert.Null(gp.lastBuilding);
		Tap(a);
		Assert.Equal(a.gameObject, gp.lastBuilding);
		// Removing the workshop costs 3, so the coins later go 10 → 7.
		Assert.Equal("Remove Cost : 3", mo.costText.text);
		Assert.True(a.placingObject.gameObject.activeSelf);
		Drag(a, new Vector3(-6, 0, 0), world);
		Assert.Equal(new Vector3(-6, 0, 0), a.transform.position);
		// Dropped on the other workshop's spot, (-6, 0, 0), the placing marker turns red; at (2,
		// 0, 8) it turns green and OK places it.
		Assert.Equal(Color.red.r, a.placingObject.GetComponent<Renderer>().material.color.r);
		Click("okEditButton", gui);
		Click("closeEditRemoveButton", gui);
		Assert.True(mo.inEditMode);
		Drag(a, new Vector3(2, 0, 8), world);
		Assert.Equal(new Vector3(2, 0, 8), a.transform.position);
		Assert.Equal(Color.green.g, a.placingObject.GetComponent<Renderer>().material.color.g);
		Click("okEditButton", gui);
		Assert.True(gp.lastBuilding == null && mo.inEditMode);
		Assert.False(a.placingObject.gameObject.activeSelf);
		Click("closeEditRemoveButton", gui);
		Host.Run(0.5f);
		Assert.True(mo.playModeObj.activeSelf && !mo.inEditMode);
		Click("constructEditButton", gui);
		Host.Run(0.5f);
		Tap(a);
		Click("cancelEditButton", gui);
		Assert.True(mo.editRemoveModeObj03.activeSelf);
		Click("removeCancel", gui);
		// Cancelling the removal keeps the workshop and goes back to the edit/remove menu.
		Assert.True(mo.editRemoveModeObj01.activeSelf && !mo.editRemoveModeObj03.activeSelf && a);
		Click("cancelEditButton", gui);
		Click("removeOk", gui);
		Host.Run(0.5f);
		// Unity's bool operator makes a destroyed object false, so this checks the workshop is
		// gone while the other one remains.
		Assert.False(a);
		Assert.Equal(7, gp.soft_money);
		Assert.False(mo.inEditMode);
		Assert.True(b2);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ThePoliceGameHidesPotCotAndMotAndPaysForEachOneFound()
	{
		Village();
		Inhabitant[] pjs = new[] { "Pot", "Cot", "Mot" }.Select(pj => Of<Inhabitant>("Inhabitant" + pj)).ToArray();
		Building police = Put("PoliceDep", new Vector3(0, 0, 6));
		gp.soft_money = 0;
		Tap(police);
		Assert.Contains("Police Station", Host.TextsShown());
		Assert.Contains("PotCotMot Game", Host.TextsShown());
		Click("specialButton", gui);
		Host.Run(0.5f);
		Assert.Equal(BuildingState.InGame, police.state);
		// Ordered by numCollider so spots[i] is the hiding place of pjs[i], Pot, Cot and Mot in
		// turn.
		var spots = GameObject.FindObjectsOfType(typeof(colliderPotCotMot)).Cast<colliderPotCotMot>().OrderBy(c => c.numCollider).ToArray();
		Assert.Equal(3, spots.Length);
		Tap(police);
		// While the police game runs, the building's menu offers no special button.
		Assert.False(Of<ClickBuilding>("CamMove").specialButton.gameObject.activeSelf);
		Click("closeButton", gui);
		Host.Run(1.5f);
		for (int i = 0; i < 3; i++)
		{
			// Each character stands within 0.2 of its spot; clicking the spot shows its first
			// child, turns off its collider and marks it finished.
			Assert.InRange(Vector3.Distance(pjs[i].mesh.position, spots[i].transform.position), 0, 0.2f);
			Host.ClickOn(spots[i].gameObject, world);
			Host.Run(0.5f);
			Assert.True(spots[i].transform.GetChild(0).GetComponent<Renderer>().enabled);
			Assert.False(spots[i].GetComponent<Collider>().enabled);
			Assert.True(spots[i].finished);
		}
		Host.Run(2);
		// Finding all three takes the coins from 0 to 15, and the spots are destroyed.
		Assert.Equal(15, gp.soft_money);
		Assert.Equal(BuildingState.Waiting, police.state);
		Assert.False(spots[0]);
		Assert.Empty(Host.errors);
	}

	/// <summary>
	/// The road's border renderers in the order Right, Left, Up, Down.
	/// </summary>
	static bool[] Borders(Building road) { return new[] { "Right", "Left", "Up", "Down" }.Select(n => road.transform.Find(n).GetComponent<Renderer>().enabled).ToArray(); }

	Building FirstRoad(string pj = null)
	{
		Village(pj);
		// Each road costs 2 coins: 10 → 8 after the first and 6 after the second.
		gp.soft_money = 10;
		OpenShop();
		Click("section03", shop);
		Building r1 = Buy("Road");
		Place(r1);
		Host.Run(1);
		// Once a road is placed the next one is offered at once, in edit mode, 2 units along x:
		// (2, 0, 0), then (4, 0, 0).
		return r1;
	}

	[Fact]
	public void AfterARoadIsLaidEachHudButtonAnswersOncePerClick()
	{
		FirstRoad();
		// Cancelling drops the road that was offered next, so the HUD is back in play mode.
		Click("cancelEditButton", gui);
		Click("pauseButton", gui);
		Assert.True(Of<InGameGUI>("guiCam").pauseMenu.activeSelf);
		// The pause menu raises the popup level to 5.
		Assert.Equal(5, gp.currentPopUpLevel);
	}

	[Fact]
	public void RoadsArePaidLaidOneAfterAnotherAndJoinTheirBorders()
	{
		Building r1 = FirstRoad("Gigi");
		Assert.Equal(8, gp.soft_money);
		Assert.Equal(BuildingState.Ready, r1.state);
		Building r2 = gp.lastBuilding.GetComponent<Building>();
		Assert.Equal(new Vector3(2, 0, 0), r2.transform.position);
		Assert.True(Of<MoveObject>("CamMove").inEditMode);
		Place(r2);
		Host.Run(1.5f);
		Assert.Equal(6, gp.soft_money);
		// Where the two roads meet their borders are hidden: r1 turns off its Left border, r2 both
		// its Right and Left.
		Assert.Equal(new[] { true, false, true, true }, Borders(r1));
		Assert.Equal(new[] { false, false, true, true }, Borders(r2));
		Read(Of<MissionManager>("MissionManager").popUp); // Gigi's mission for a road is done
		Assert.Equal(10, Mission("Gigi").state);
		Building r3 = gp.lastBuilding.GetComponent<Building>();
		Click("rotateButton", gui);
		Host.Run(1);
		// Each press of rotateButton turns the road 90 degrees: 90 after one, 270 after three, 0
		// after the fourth.
		Assert.Equal(90, r3.transform.eulerAngles.y, 3);
		Assert.Equal(new Vector3(4, 0, 0), r3.transform.position);
		for (int i = 0; i < 2; i++) { Click("rotateButton", gui); Host.Run(1); }
		Host.ClickOn(Find("rotateButton"), gui);
		Host.Run(1, 0.1f); // at 10 fps the turn from 270 steps past 360, and still ends
		Assert.Equal(0, r3.transform.eulerAngles.y, 3);
		Click("cancelEditButton", gui);
		Host.Run(0.5f);
		// Cancelling destroys the unplaced third road and charges nothing, so the coins stay at 6.
		Assert.False(r3);
		Assert.False(Of<MoveObject>("CamMove").inEditMode);
		Assert.Equal(6, gp.soft_money);
		Assert.Empty(Host.errors);
	}
}
