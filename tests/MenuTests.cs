// The main menu (play, minigames, options, reset, help and Facebook gates) and the outside services
// (in-app store, friends' cities, the expansion-file download).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

/// <summary>
/// Tests of the main menu, the in-app store, friends' cities and the expansion-file download. Each
/// test starts from the fresh player that Game sets up. The fields are filled by OpenMenu, and Shop
/// and Visit replace cam. Click and Hold always aim through whichever camera was stored last.
/// </summary>
public class MenuTests : Game
{
	mainScreenManager menu;
	Camera cam;
	GameProgress progress;

	/// <summary>
	/// The 1.2 s run lets the menu scene start before its manager and the menuCamera are looked up.
	/// It then reads the running game's progress from GameGlobal.
	/// </summary>
	void OpenMenu()
	{
		Host.LoadLevel("00Main_Calimero");
		Host.Run(1.2f);
		menu = (mainScreenManager)Object.FindObjectOfType(typeof(mainScreenManager));
		cam = GameObject.Find("menuCamera").GetComponent<Camera>();
		progress = GameGlobal.GetInstance().gameProgress;
	}

	/// <summary>
	/// The 0.1 s after the tap lets the button's reaction happen before the caller's next assert.
	/// </summary>
	void Click(GenericButton b) { Host.ClickOn(b.gameObject, cam); Host.Run(0.1f); }

	/// <summary>
	/// Hold presses for the given time, releases, and then runs one frame so a handler that reacts
	/// on release sees it. The parental gates below show this: a 0.8 s or 1.2 s hold is too short,
	/// while a 2.3 s hold passes.
	/// </summary>
	void Hold(GenericButton b, float seconds) { Host.PressOn(b.gameObject, cam); Host.Run(seconds); Host.Release(); Host.Frame(); }

	/// <summary>
	/// Loaded returns false, rather than failing, when the level is not loaded within 5 s, so
	/// callers wrap it in Assert.True.
	/// </summary>
	bool Loaded(string level) { return Host.RunUntil(() => Application.loadedLevelName == level, 5); }

	[Fact]
	public void PlayWithNoSaveStartsTheVillageAfterTheFade()
	{
		OpenMenu();
		// The flag is set beforehand so the last asserts can show that Play clears it.
		progress.miniGameFromMainGUI = true;
		Click(menu.playButton);
		// The play button's collider is off right after the tap, so another tap during the fade
		// finds nothing to hit.
		Assert.False(menu.playButton.collider.enabled);
		TransNegro fade = GameObject.FindGameObjectWithTag("transNegro").GetComponent<TransNegro>();
		// The village loads only after the black fade has finished, and the fade is given at most
		// 3 s.
		Assert.True(Host.RunUntil(() => fade.isBlack, 3));
		Assert.True(Loaded("test_cam04"));
		Assert.True(progress.loadingCam.enabled);
		Assert.Equal(1, progress.currentPopUpLevel);
		Assert.False(progress.miniGameFromMainGUI);
		Assert.Equal("test_cam04", Application.loadedLevelName);
	}

	[Fact]
	public void PlayWithASaveRestoresTheSavedVillage()
	{
		// Calimero's house is moved off its tutorial plate at (30, 0, 6) to (6, 0, 2), so the
		// position found after Play can only come from the save.
		VillageAfterTutorial();
		GameObject.FindGameObjectWithTag("CalimeroHouse").transform.position = new Vector3(6, 0, 2);
		InGameGUI hud = GameObject.FindGameObjectWithTag("guiCam").GetComponent<InGameGUI>();
		Host.ClickOn(hud.pauseButton.gameObject, hud.imGameGUICam);
		Host.Run(0.2f);
		// Save in the pause menu returns to the main menu, which Loaded waits for.
		Host.ClickOn(hud.pauseMenu.GetComponent<pausemenu_mainGame>().saveButton.gameObject, hud.imGameGUICam);
		Assert.True(Loaded("00Main_Calimero"));
		OpenMenu();
		Click(menu.playButton);
		Assert.True(Loaded("test_cam04"));
		// The position is read only once IsDeserializing is false again, when the saved village
		// has been placed.
		Assert.True(Host.RunUntil(() => !LevelSerializer.IsDeserializing, 2));
		Assert.Equal(new Vector3(6, 0, 2), GameObject.FindGameObjectWithTag("CalimeroHouse").transform.position);
		Assert.Equal(1, progress.currentPopUpLevel);
	}

	[Fact]
	public void MinigamesPanelSlidesAndEachGameLoadsItsSelectLevel()
	{
		// The levels are in the same order as the buttons at 178, and index i ties each button to
		// its level.
		string[] levels = { "carretaSelectLevel", "moleSelectLevel", "flappySelectLevel", "gioSelectLevel", "memorySelectLevel" };
		for (int i = 0; i < levels.Length; i++)
		{
			// Each minigame load leaves the menu, so the menu is loaded again on every pass.
			OpenMenu();
			Click(menu.miniGamesButton);
			Host.Run(1);
			// One second after the tap, the pivot has slid up to y 20. The back button slides it
			// down to 0, and this is checked on the first pass only.
			Assert.Equal(20, menu.pivot.localPosition.y);
			if (i == 0)
			{
				Click(menu.backMiniGamesButton);
				Host.Run(1);
				Assert.Equal(0, menu.pivot.localPosition.y);
				Click(menu.miniGamesButton);
				Host.Run(1);
			}
			// It is cleared so the assert after the tap shows that the minigame button itself sets
			// it.
			progress.miniGameFromMainGUI = false;
			GenericButton game = new[] { menu.mineCartButton, menu.moleButton, menu.flappyButton, menu.giobattaButton, menu.memoryButton }[i];
			Click(game);
			Assert.True(progress.miniGameFromMainGUI);
			Assert.True(Loaded(levels[i]));
		}
		// Host.levelsLoaded keeps every level loaded in the test, in order. Filtered to the select
		// levels, it must equal the list exactly, so no button loaded another game's level or
		// loaded one twice.
		Assert.Equal(levels, Host.levelsLoaded.Where(l => l.EndsWith("SelectLevel")));
	}

	[Fact]
	public void OptionsPanelSlidesSidewaysAndBack()
	{
		OpenMenu();
		Click(menu.optionsButton);
		Host.Run(1);
		// Options moves the pivot to x -30 and sets state 1, and Back restores both to 0.
		Assert.Equal(-30, menu.pivot.localPosition.x);
		Assert.Equal(1, menu.state);
		Click(menu.optionsBackButton);
		Host.Run(1);
		Assert.Equal(0, menu.pivot.localPosition.x);
		Assert.Equal(0, menu.state);
	}

	[Fact]
	public void ResetClearsEverythingAndANewRunStartsFromNothing()
	{
		OpenMenu();
		// Money, a saved mole level, a SavedGame key, a LevelSerializer entry and a file in the
		// data folder are all seeded, so the reset can be checked against each kind of store.
		progress.soft_money = 500;
		progress.moleLevel = 3;
		progress.saveData_mole();
		PlayerPrefs.SetString("SavedGame", "{}");
		PlayerPrefs.Save();
		LevelSerializer.SavedGames["old"] = "x";
		string file = Path.Combine(dataPath, "village.dat");
		File.WriteAllText(file, "saved");
		Click(menu.optionsButton);
		Host.Run(1);
		Click(menu.resetButton);
		// The reset reloads the main menu, making two loads in all: the one from OpenMenu and the
		// reload.
		Assert.True(Host.RunUntil(() => Host.levelsLoaded.Count == 2, 1));
		Assert.Equal("00Main_Calimero", Application.loadedLevelName);
		Assert.False(PlayerPrefs.HasKey("SavedGame"));
		Assert.Empty(LevelSerializer.SavedGames);
		Assert.False(File.Exists(file));
		// After the reset, soft money is back to 10, the same amount a new game has in the Mill
		// tests.
		Assert.Equal(10, progress.soft_money);

		// Restart begins a new run on the same data folder. moleLevel 1 then shows that the saved
		// 3 was removed from disk, not only from memory.
		Restart();
		OpenMenu();
		Assert.Equal(1, progress.moleLevel);
		Assert.False(PlayerPrefs.HasKey("SavedGame"));
	}

	[Fact]
	public void HelpOpensOnlyAfterHoldingTheParentalGate()
	{
		OpenMenu();
		Animator gate = menu.kidsDialog.GetComponent<Animator>();
		// A 0.8 s hold only shows the gate: the dialog moves to x 15 and the bar grows past 0.3.
		// The gate then plays UnShow, the bar drops back to 0, and no page opens.
		Hold(menu.helpButton, 0.8f);
		Assert.Equal(15, menu.kidsDialog.transform.parent.localPosition.x);
		Assert.True(menu.barraDialog.localScale.x > 0.3f);
		Host.Run(1.2f);
		Assert.Equal("UnShow", gate.currentState);
		Assert.Equal(0, menu.barraDialog.localScale.x);
		Assert.Empty(Host.openedUrls);

		// A 2.3 s hold passes the gate and opens the help page exactly once, then the gate hides
		// again.
		Hold(menu.helpButton, 2.3f);
		Assert.Equal(new[] { "http://203.0.113.10/calimero/calimero_web/help.htm" }, Host.openedUrls);
		Assert.Equal("UnShow", gate.currentState);
	}

	[Fact]
	public void FacebookGateAsksForALoginOrClosesOnExit()
	{
		OpenMenu();
		DialogResponse dialog = menu.mDialog.GetComponent<DialogResponse>();
		// With no login yet, passing the gate shows the connect dialog at popup level 20.
		Hold(menu.faceBookButton, 2.3f);
		Assert.True(menu.mDialog.activeSelf);
		Assert.Equal(20, progress.currentPopUpLevel);
		Assert.Equal("Do you want to\nconnect to\nFacebook?", dialog.mText.text);

		// Exit closes the dialog, sets popup level 0 and sends no login request.
		Click(dialog.exitButton);
		Host.Run(1);
		Assert.False(menu.mDialog.activeSelf);
		Assert.Equal(0, progress.currentPopUpLevel);
		Assert.Empty(FacebookCombo.LoginRequests);

		Hold(menu.faceBookButton, 2.3f);
		Assert.True(menu.mDialog.activeSelf);
		// The dialog's own Facebook button has the same gate. The 1.2 s hold sends nothing, and
		// the 2.3 s hold sends one login request for email and user_friends and closes the dialog.
		Hold(dialog.faceBookButton, 1.2f);
		Host.Run(1.5f);
		Assert.Empty(FacebookCombo.LoginRequests);
		Hold(dialog.faceBookButton, 2.3f);
		Host.Run(1);
		Assert.Equal(new[] { "email", "user_friends" }, FacebookCombo.LoginRequests.Single());
		Assert.False(menu.mDialog.activeSelf);
		Assert.Equal(0, progress.currentPopUpLevel);
		// Once the login has completed, passing the menu gate again shows no dialog and sends no
		// second request.
		Assert.True(FacebookCombo.FakeLoginCompleted());
		Hold(menu.faceBookButton, 2.3f);
		Assert.False(menu.mDialog.activeSelf);
		Assert.Equal(0, progress.currentPopUpLevel);
		Assert.Single(FacebookCombo.LoginRequests);
	}

	[Fact]
	public void OnAPhoneTheMenuReloadsOnceAtSixtyFramesASecond()
	{
		// The platform is set before the menu loads so its start-up sees a phone. The frame rate
		// is set to -1 so that 60 can only have come from the menu.
		Host.platform = RuntimePlatform.Android;
		Application.targetFrameRate = -1;
		OpenMenu();
		Host.Run(0.5f);
		// On a phone the menu loads itself once more, so the list holds it twice, and the options
		// panel still slides after that reload.
		Assert.Equal(new[] { "00Main_Calimero", "00Main_Calimero" }, Host.levelsLoaded);
		Assert.Equal(60, Application.targetFrameRate);
		Click(menu.optionsButton);
		Host.Run(1);
		Assert.Equal(-30, menu.pivot.localPosition.x);
	}

	/// <summary>In the village, Build opens the shop; holding its tab 4 for 2 s (the parental gate) shows the store.</summary>
	Camera Shop()
	{
		// progress is read here because the village may come from NewGame or VillageAfterTutorial
		// without OpenMenu having run.
		progress = GameGlobal.GetInstance().gameProgress;
		InGameGUI hud = GameObject.FindGameObjectWithTag("guiCam").GetComponent<InGameGUI>();
		Host.ClickOn(hud.constructButton.gameObject, hud.imGameGUICam);
		// cam becomes the construct camera so that Hold below presses the tab through it.
		cam = GameObject.FindGameObjectWithTag("guiConstruct").GetComponent<Camera>();
		Assert.True(Host.RunUntil(() => cam.enabled, 3));
		Host.Run(1);
		Hold(cam.GetComponent<ConstructGUI_sections>().section04Button, 2.3f);
		return cam;
	}

	/// <summary>
	/// The button is found by GameObject name, so that name must be unique in the loaded scenes.
	/// </summary>
	static T StoreButton<T>(string name) where T : GenericButton { return GameObject.Find(name).GetComponent<T>(); }

	[Fact]
	public void StoreButtonsShowTheStoreListAndATapOnlyAsksToBuy()
	{
		NewGame();
		Shop();
		// Eight store buttons named inapp001 to inapp008; progress.mButtons_inapp holds the same
		// buttons in the same order.
		var store = Enumerable.Range(1, 8).Select(i => StoreButton<GenericButton_InApp>("inapp00" + i)).ToArray();
		Assert.Equal(store, progress.mButtons_inapp);
		Assert.True(StoreButton<GenericButton_InApp_fake>("free").gameObject.activeInHierarchy);
		// With the store tab shown, the shop's building tiles, such as tile_CalimeroHouse, are not
		// in the scene.
		Assert.Null(GameObject.Find("tile_CalimeroHouse"));
		GenericButton_InApp gems = store[1], coins = store[4];
		// Until a product list arrives, the title and real price show "---", while the price text
		// already shows the item's amount.
		Assert.Equal(new[] { "---", "25", "---" }, new[] { gems.titleText.text, gems.priceText.text, gems.realPriceText.text });
		Assert.True(gems.hardMRender.enabled && !gems.softMRender.enabled);
		Assert.True(coins.softMRender.enabled && !coins.hardMRender.enabled);

		// Only the buttons whose product ids appear in the list get a title and price. "Bag of
		// gems (Calimero)" is shown as "Bag of gems ", without the parenthesised part and with its
		// trailing space kept.
		ElverixIAPMAnager.FakeProductListReceived(new List<IAPProduct> {
			new IAPProduct { productId = "com.calimero.tier002", title = "Bag of gems (Calimero)", price = "0,99 EUR" },
			new IAPProduct { productId = "com.calimero.tier005", title = "Coins", price = "1,99 EUR" } });
		Host.Run(0.2f);
		Assert.Equal(new[] { "Bag of gems ", "0,99 EUR" }, new[] { gems.titleText.text, gems.realPriceText.text });
		Assert.Equal(new[] { "Coins", "1,99 EUR" }, new[] { coins.titleText.text, coins.realPriceText.text });
		// The eighth button got no product, so it keeps "---".
		Assert.Equal(new[] { "---", "---" }, new[] { store[7].titleText.text, store[7].realPriceText.text });

		// A tap only records a purchase request with the product id, and neither hard nor soft
		// money changes.
		int hard = progress.hard_money, soft = progress.soft_money;
		Click(gems);
		Click(coins);
		Host.Run(1);
		Assert.Equal(new[] { "com.calimero.tier002", "com.calimero.tier005" }, ElverixIAPMAnager.PurchaseRequests);
		Assert.Equal(hard, progress.hard_money);
		Assert.Equal(soft, progress.soft_money);
	}

	[Fact]
	public void FreeStoreButtonGivesItsAmount()
	{
		VillageAfterTutorial();
		Shop();
		var free = StoreButton<GenericButton_InApp_fake>("free");
		// The free button shows fixed texts and pays soft money. A single tap adds its 10 right
		// away.
		Assert.Equal(new[] { "Fake Title", "10", "ES GRATIS!!" }, new[] { free.titleText.text, free.priceText.text, free.realPriceText.text });
		Assert.True(free.softMRender.enabled && !free.hardMRender.enabled);
		int soft = progress.soft_money;
		Click(free);
		Assert.Equal(soft + 10, progress.soft_money);
	}

	[Fact]
	public void ExpansionFileOnAndroidIsFoundOrFetchedFromGooglePlay()
	{
		Host.platform = RuntimePlatform.Android;
		GooglePlayDownloader.resetPath();
		// This is the path where the main expansion file is expected. With a file there,
		// _DownloadOBB moves on to 000splash within one frame.
		string obb = GooglePlayDownloader.GetMainOBBPath_ifNoExist(GooglePlayDownloader.GetExpansionFilePath());
		Directory.CreateDirectory(Path.GetDirectoryName(obb));
		File.WriteAllText(obb, "obb");
		Host.LoadLevel("_DownloadOBB");
		Host.Frame();
		Assert.Equal("000splash", Application.loadedLevelName);

		// With the file gone, the level asks for one fetch and stays put, then loads the splash as
		// soon as the file appears.
		File.Delete(obb);
		int fetches = GooglePlayDownloader.FetchOBBRequests;
		Host.LoadLevel("_DownloadOBB");
		Host.Run(2);
		Assert.Equal(fetches + 1, GooglePlayDownloader.FetchOBBRequests);
		Assert.Equal("_DownloadOBB", Application.loadedLevelName);
		File.WriteAllText(obb, "obb");
		Assert.True(Loaded("000splash"));
	}

	[Fact]
	public void ExpansionFileFromTheOwnServerIsDownloadedThenTheSplashLoads()
	{
		Host.platform = RuntimePlatform.Android;
		GooglePlayDownloader.resetPath();
		string www = Path.Combine(dataPath, "www");
		Directory.CreateDirectory(Path.Combine(www, "files.example", "expansion"));
		File.WriteAllText(Path.Combine(www, "files.example", "expansion", "main.2.com.example.game.obb"), "expansion data");
		_DownloadOBB obb = null;
		Host.Scene(() => obb = Scenes.DownloadOBBOwnServer());
		// Without the variable the progress screen stays hidden, no level loads and no expansion
		// file is written.
		Assert.False(obb.screen01.activeSelf);
		Host.Run(2);
		Assert.Equal("", Application.loadedLevelName);
		Assert.Null(GooglePlayDownloader.GetMainOBBPath(GooglePlayDownloader.GetExpansionFilePath()));

		Environment.SetEnvironmentVariable("CALIMERO_WWW_ROOT", www);
		// The finally block clears the variable even if an assert fails, since Dispose clears only
		// CALIMERO_SERVER_ROOT.
		try
		{
			Host.Scene(() => obb = Scenes.DownloadOBBOwnServer());
			Host.Run(0.5f);
			Assert.True(obb.screen01.activeSelf);
			Assert.StartsWith("Downloading... ", obb.textObject.GetComponent<TextMesh>().text);
			// Partway through the download, the bar's z scale lies between 0.2 and 0.8. Once the
			// splash loads, the expansion file holds the served text.
			Assert.InRange(obb.loadingBar.localScale.z, 0.2f, 0.8f);
			Assert.True(Loaded("000splash"));
			Assert.Equal("expansion data", File.ReadAllText(GooglePlayDownloader.GetMainOBBPath(GooglePlayDownloader.GetExpansionFilePath())));
		}
		finally { Environment.SetEnvironmentVariable("CALIMERO_WWW_ROOT", null); }
	}

	/// <summary>The player's village, with the server (CALIMERO_SERVER_ROOT, set until Dispose) keeping the village of a
	/// friend, Ana (a Workshop at (-10, 0, -18) and a School at (4, 0, 2)), as her id and as the featured one.</summary>
	void AnasVillageOnTheServer()
	{
		// The server folder sits inside the data folder, so Dispose deletes it with everything
		// else.
		string server = Path.Combine(dataPath, "server");
		Directory.CreateDirectory(server);
		VillageAfterTutorial();
		progress = GameGlobal.GetInstance().gameProgress;
		GameObject ana = null;
		// Both buildings are parented under one object so they are saved as one tree. The relative
		// path lands in dataPath/server, as the copy below shows.
		Host.Scene(() => ana = new GameObject("ana"));
		Stand("Workshop", new Vector3(-10, 0, -18)).transform.parent = ana.transform;
		Stand("School", new Vector3(4, 0, 2)).transform.parent = ana.transform;
		LevelSerializer.SaveObjectTreeToFile("server/1234.village", ana);
		File.Copy(Path.Combine(server, "1234.village"), Path.Combine(server, "featured.village"));
		// The tree is destroyed so Ana's buildings do not stay in the player's village; Home
		// checks that the Workshop is gone.
		Object.DestroyImmediate(ana);
		Environment.SetEnvironmentVariable("CALIMERO_SERVER_ROOT", server);
	}

	/// <summary>Build, tab 5, then Ana's row (or Featured) until her city is shown, with the visit's HUD as cam.</summary>
	void Visit(string city)
	{
		InGameGUI hud = GameObject.FindGameObjectWithTag("guiCam").GetComponent<InGameGUI>();
		Host.ClickOn(hud.constructButton.gameObject, hud.imGameGUICam);
		Assert.True(Host.RunUntil(() => hud.constructCam.enabled, 3)); // the HUD answers
		Host.Run(2);
		cam = hud.constructCam;
		// Tab 5 loads test_cam04_server, and cam then switches to that scene's construct camera.
		Click(GameObject.Find("section05").GetComponent<GenericButton>());
		Assert.True(Loaded("test_cam04_server"));
		Host.Run(0.2f);
		cam = GameObject.Find("constructCamera").GetComponent<Camera>();
		if (city == "featured") Click(GameObject.Find("featuredButton").GetComponent<GenericButton>());
		else
		{
			((ScrollView_facebook)Object.FindObjectOfType(typeof(ScrollView_facebook))).addFriend("Ana", city); // as the friends list comes
			// One frame lets the new row show Ana's name before her tile, found by its f_id, is
			// tapped.
			Host.Frame();
			Assert.Contains("Ana", Host.TextsShown());
			Click(Object.FindObjectsOfType(typeof(FacebookTier)).Cast<FacebookTier>().Single(t => t.f_id == city).GetComponent<GenericButton>());
		}
		// serverLoading is true right after the tap and turns false once the village is placed.
		// cam then becomes the visit's HUD camera so Home can tap its exit button.
		Assert.True(progress.serverLoading);
		Assert.True(Host.RunUntil(() => !progress.serverLoading, 4));
		Host.Run(0.5f);
		cam = GameObject.Find("guiCamera").GetComponent<Camera>();
	}

	/// <summary>The visit's Exit: the player's own village is back, without Ana's Workshop.</summary>
	void Home()
	{
		Click(GameObject.Find("exitButton").GetComponent<GenericButton>());
		Assert.True(Loaded("test_cam04"));
		// The 3 s run lets the player's own village be restored before the checks.
		Host.Run(3);
		Assert.NotNull(GameObject.FindGameObjectWithTag("CalimeroHouse"));
		Assert.Null(Object.FindObjectOfType(typeof(BuildingWorkshop)));
	}

	[Fact]
	public void FriendsCitiesShowAFriendsOrTheFeaturedVillageAndGoBackHome()
	{
		AnasVillageOnTheServer();
		// Both cities load the same saved tree, so each must show both buildings exactly once, and
		// inside the screen.
		foreach (string city in new[] { "1234", "featured" })
		{
			Visit(city);
			foreach (Vector3 at in new[] { new Vector3(-10, 0, -18), new Vector3(4, 0, 2) })
			{
				Assert.Single(Object.FindObjectsOfType(typeof(Building)).Cast<Building>(), b => b.transform.position == at);
				Assert.True(new Rect(0, 0, Screen.width, Screen.height).Contains(Camera.main.WorldToScreenPoint(at)));
			}
			Assert.DoesNotContain("Loading...", Host.TextsShown());
			Assert.True(!progress.loadingCam.enabled && Time.timeScale == 1);
			float x = Camera.main.transform.position.x;
			// A 200-pixel drag to the right, from x 480 to 680, must move the camera more than 5
			// units towards negative x.
			Host.Press(new Vector3(480, 320));
			Host.Run(0.2f);
			Host.MoveMouse(new Vector3(680, 320));
			Host.Run(0.5f);
			Host.Release();
			Host.Run(1);
			Assert.True(Camera.main.transform.position.x < x - 5); // dragged right: the view goes left
			Home();
		}
		// After both visits the player's HUD still opens the shop, and no error was logged during
		// the whole test.
		InGameGUI hud = GameObject.FindGameObjectWithTag("guiCam").GetComponent<InGameGUI>();
		Host.ClickOn(hud.constructButton.gameObject, hud.imGameGUICam);
		Assert.True(Host.RunUntil(() => hud.constructCam.enabled, 3)); // the HUD answers
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void APauseDuringAVisitKeepsThePlayersSaveAndExitBringsHerVillageBack()
	{
		AnasVillageOnTheServer();
		Visit("1234");
		// The player's own save, which holds her house, must stay unchanged through a pause and
		// resume during the visit.
		string saved = PlayerPrefs.GetString("SavedGame");
		Assert.Contains("CalimeroHouse", saved);
		Host.Pause(true);
		Host.Run(1);
		Host.Pause(false);
		Host.Run(3);
		Assert.Equal(saved, PlayerPrefs.GetString("SavedGame"));
		Home();
		Assert.Empty(Host.errors);
	}
}
