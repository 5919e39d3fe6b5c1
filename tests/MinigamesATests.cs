// The minigame select screens (all five games) with their how-to slides, whack-a-mole and memory cards.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the five minigame select screens, their how-to slides, whack-a-mole and the memory cards
/// through the simulated Host, and checks what the player sees and what gets stored. Each test
/// first sets fields on the shared GameProgress, then loads a level and feeds clicks, keys, touches
/// and elapsed time. It asserts on texts, components, PlayerPrefs and Host.levelsLoaded. Per-game
/// fields are reached by reflection from the game prefix in the screens table, so one loop body
/// covers all five games. Click wraps each input in a frame before and after, so handlers have run
/// by the time the assertions read the scene.
/// </summary>
public class MinigamesATests : Game
{
	// select level, the game's name in GameProgress, the level its slides load, village levels that unlock levels 2-4
	static readonly (string select, string game, string play, int[] unlock)[] screens =
	{
		("carretaSelectLevel", "mineCart", "carretaGame02", new[] { 3, 6, 8 }),
		("moleSelectLevel", "mole", "mole_game", new[] { 17, 18, 19 }),
		("flappySelectLevel", "flappy", "flappyGame", new[] { 13, 15, 17 }),
		("gioSelectLevel", "gio", "giobattaGame", new[] { 7, 9, 12 }),
		("memorySelectLevel", "memory", "memory_game", new[] { 12, 13, 15 }),
	};

	/// <summary>
	/// The single GameProgress instance taken from GameGlobal; SetField, Field and the tests change
	/// it directly and rely on the loaded levels reading the same object.
	/// </summary>
	readonly GameProgress progress;

	public MinigamesATests()
	{
		// Cleared before anything else, so the test does not start with this static flag left set.
		LevelSerializer.IsDeserializing = false;
		progress = GameGlobal.GetInstance().gameProgress;
		// One frame runs before any test step changes progress or loads a level.
		Host.Frame();
	}

	static GameObject Find(string name) { return GameObject.Find(name); }
	static Camera Cam(string name) { return Find(name).GetComponent<Camera>(); }
	static string TextOf(string name) { return Find(name).GetComponent<TextMesh>().text; }
	/// <summary>
	/// The frame before lets a newly loaded scene create the button, and the frame after lets the
	/// click be handled before the caller asserts.
	/// </summary>
	static void Click(string button, string cam = "guiCam") { Host.Frame(); Host.ClickOn(Find(button), Cam(cam)); Host.Frame(); }
	/// <summary>
	/// The name is built from the game prefix, e.g. "mole" + "Level" gives moleLevel; GetField
	/// returns null for a misspelt name, so SetValue then throws NullReferenceException.
	/// </summary>
	void SetField(string name, object value) { typeof(GameProgress).GetField(name).SetValue(progress, value); }
	object Field(string name) { return typeof(GameProgress).GetField(name).GetValue(progress); }
	/// <summary>
	/// Index i finds the button one higher, e.g. Lock(1) is child "lock01" of "level02Button", so
	/// Lock(1..3) are the locks of levels 2 to 4.
	/// </summary>
	static GameObject Lock(int i) { return Find("level0" + (i + 1) + "Button").transform.Find("lock0" + i).gameObject; }
	void Load(string level) { Host.LoadLevel(level); Host.Frame(); }

	[Fact]
	public void SelectScreensSetTheLevelAndShowItsNameNumberBestScoreAndBadge()
	{
		foreach (var s in screens)
		{
			// Stored level 3 and best scores for levels 2 and 3 (7 and 4), so the screen has a
			// different name, number and score to show for each level.
			SetField(s.game + "Level", 3);
			SetField(s.game + "Score02", 7);
			SetField(s.game + "Score03", 4);
			Load(s.select);
			// Level 3 shows "Hard", its number and Score03's 4.
			Assert.Equal(new[] { "Hard", "3", "4" }, new[] { TextOf("Easy_Text"), TextOf("level_X_num_Text"), TextOf("Stars_count_Text") });
			Assert.Equal("level03", Find("levelBadge").GetComponent<Renderer>().sharedMaterial.name);
			Assert.True(GameGlobal.GetInstance().mMusic.running);
			// On entry the loading camera is off and the level 2 lock is hidden.
			Assert.False(progress.loadingCam.enabled);
			Assert.False(Lock(1).activeSelf);

			// Choosing level 2 writes it back into progress and switches the texts to Score02's 7.
			Click("level02Button");
			Assert.Equal(2, Field(s.game + "Level"));
			Assert.Equal(new[] { "Medium", "2", "7" }, new[] { TextOf("Easy_Text"), TextOf("level_X_num_Text"), TextOf("Stars_count_Text") });
			// The chosen level's overlay is hidden, while level 3's is shown again.
			Assert.False(Find("transparent02").GetComponent<Renderer>().enabled);
			Assert.True(Find("transparent03").GetComponent<Renderer>().enabled);
			Assert.Equal("textScaleUp", Find("Easy_Text_parent").GetComponent<Animator>().currentState);
			Click("level04Button");
			// Level 4 is named "Hard+"; its score text is not checked.
			Assert.Equal(new[] { "Hard+", "4" }, new[] { TextOf("Easy_Text"), TextOf("level_X_num_Text") });
			Click("level01Button");
			Assert.Equal("Easy", TextOf("Easy_Text"));
			// The badge stays level03 after choosing levels 2, 4 and 1.
			Assert.Equal("level03", Find("levelBadge").GetComponent<Renderer>().sharedMaterial.name);
		}
		Assert.Empty(Host.errors);
	}

	static TutorialMiniGames Tuto() { return Find("tutorial").GetComponent<TutorialMiniGames>(); }
	/// <summary>
	/// Only x changes and y stays at 320; each touch phase gets its own frame so the tutorial sees
	/// them one at a time.
	/// </summary>
	static void Finger(float x, TouchPhase phase) { Host.Touches(new Touch { position = new Vector2(x, 320), phase = phase }); Host.Frame(); }
	/// <summary>
	/// A move from right to left (600 to 400) pages forward, and left to right pages back.
	/// </summary>
	static void Swipe(float fromX, float toX) { Finger(fromX, TouchPhase.Began); Finger(toX, TouchPhase.Moved); Finger(toX, TouchPhase.Ended); }
	/// <summary>
	/// Gives the slide index after one frame with the key down; the key is released without a
	/// further frame.
	/// </summary>
	static int Key(KeyCode key) { Host.KeyDown(key); Host.Frame(); Host.KeyUp(key); return Tuto().currentScreen; }
	/// <summary>
	/// Polls until the most recently loaded level is the one named, for at most the given seconds
	/// (3 by default).
	/// </summary>
	static bool Asked(string level, float seconds = 3) { return Host.RunUntil(() => Host.levelsLoaded.LastOrDefault() == level, seconds); }

	[Fact]
	public void PlayShowsTheHowToSlidesThatPageByKeysAndSwipesAndATopPressLoadsTheGame()
	{
		foreach (var s in screens)
		{
			Load(s.select);
			TutorialMiniGames tuto = Tuto();
			Click("playButton");
			// After 0.7 s slide 1 is current and centred at x 0, and the GUI camera is off, so the
			// select buttons no longer take clicks.
			Host.Run(0.7f);
			Assert.Equal(1, tuto.currentScreen);
			Assert.Equal(0, tuto.screens[1].localPosition.x, 2);
			Assert.False(Cam("guiCam").enabled);
			// Traced: Right 1→2, D 2→3, Right stays 3, A 3→2, Left 2→1, Left stays 1, so paging
			// stops at slides 1 and 3.
			Assert.Equal(new[] { 2, 3, 3, 2, 1, 1 }, new[] { KeyCode.RightArrow, KeyCode.D, KeyCode.RightArrow, KeyCode.A, KeyCode.LeftArrow, KeyCode.LeftArrow }.Select(Key));
			Swipe(600, 400);
			Assert.Equal(2, tuto.currentScreen);
			Host.Frame();
			// The click sound is checked one frame after the swipe.
			Assert.True(Find("g_click").GetComponent<AudioSource>().isPlaying);
			Host.Run(1);
			// After 1 s the current slide has the lowest local z of all slides and sits centred.
			Assert.Equal(tuto.screens[2], tuto.screens.OrderBy(t => t.localPosition.z).First());
			Assert.Equal(0, tuto.screens[2].localPosition.x, 2);
			Swipe(400, 600);
			Assert.Equal(1, tuto.currentScreen);

			// A press high on the screen, released without moving, asks for the game level, once
			// only, and stops the menu music.
			Host.Press(new Vector3(480, 500));
			Host.Frame();
			Host.Release();
			Assert.True(Asked(s.play));
			Assert.Single(Host.levelsLoaded, s.play);
			Assert.False(GameGlobal.GetInstance().mMusic.running);
			// Cleared so that the next game's Asked and Single see only their own load.
			Host.levelsLoaded.Clear();
		}
	}

	[Fact]
	public void ATapAfterASwipeBackPagesForward()
	{
		foreach (var s in screens)
		{
			Load(s.select);
			Click("playButton");
			Host.Run(0.7f);
			// Starts from slide 3, so the backward swipe and the tap that follows each have
			// somewhere to go.
			Assert.Equal(new[] { 2, 3 }, new[] { KeyCode.RightArrow, KeyCode.D }.Select(Key));
			Swipe(400, 600);
			Assert.Equal(2, Tuto().currentScreen);
			// A touch that begins and ends at the same x, right after a backward swipe, still
			// pages forward (2 to 3).
			Finger(400, TouchPhase.Began);
			Finger(400, TouchPhase.Ended);
			Assert.Equal(3, Tuto().currentScreen);
		}
	}

	[Fact]
	public void FromTheVillageLevelsAboveThePlayersLevelAreLockedAndTheirPlayDoesNothing()
	{
		// False makes the screens behave as if opened from the village, where the player's village
		// level decides which levels are open.
		progress.miniGameFromMainGUI = false;
		foreach (var s in screens)
		{
			// Experience one point above the minimum for unlock[1], so levels 2 and 3 are open and
			// level 4 is locked, even though level 4 is stored as the current level.
			progress.experience = progress.minExpWithLevel(s.unlock[1]) + 1;
			SetField(s.game + "Level", 4);
			Load(s.select);
			Assert.Equal(new[] { false, false, true }, new[] { 1, 2, 3 }.Select(i => Lock(i).activeSelf));
			Click("playButton");
			Host.Run(0.7f);
			// With a locked level selected, Play leaves the slides at screen 0.
			Assert.Equal(0, Tuto().currentScreen);
			// After picking the open level 3, Play reaches slide 1.
			Click("level03Button");
			Click("playButton");
			Host.Run(0.7f);
			Assert.Equal(1, Tuto().currentScreen);
		}
	}

	[Fact]
	public void HomeGoesBackToTheMenuOrToTheSavedVillage()
	{
		// With experience 1 the memory select screen has no home button at all.
		progress.experience = 1;
		Load("memorySelectLevel");
		Assert.Null(Find("homeButton"));
		// At experience 0 home leads to the main menu level.
		progress.experience = 0;
		foreach (var s in screens)
		{
			Load(s.select);
			Click("homeButton");
			Assert.True(Asked("00Main_Calimero"));
		}
		progress.miniGameFromMainGUI = false;
		// In village mode home loads the level named in the saved game JSON, and the pop-up level
		// is set to 1.
		PlayerPrefs.SetString("SavedGame", "{\"level\":\"test_cam04\",\"objects\":[]}");
		foreach (var s in screens)
		{
			Load(s.select);
			Click("homeButton");
			Assert.True(Asked("test_cam04"));
			Assert.Equal(1, progress.currentPopUpLevel);
		}
	}

	// ---- whack-a-mole ----
	static moleManager Moles() { return Find("SM").GetComponent<moleManager>(); }
	/// <summary>
	/// The mole is the first child of the hole's placement transform, or null when the hole is
	/// empty.
	/// </summary>
	static GameObject MoleIn(molePlatform hole) { return hole.toPlaceObject.childCount > 0 ? hole.toPlaceObject.GetChild(0).gameObject : null; }
	/// <summary>Runs until a mole of that name can be hit, and gives it.</summary>
	static GameObject WaitForMole(string name, float seconds = 30)
	{
		GameObject found = null;
		// A match must be a clone of that prefab, risen above y -0.5, in state 0 and with its
		// collider on; found is assigned inside the predicate, so it holds the hit mole, or stays
		// null if the time runs out.
		Host.RunUntil(() => (found = Moles().platforms.Select(MoleIn).FirstOrDefault(m => m && m.name == name + "(Clone)"
			&& m.transform.position.y > -0.5f && m.GetComponent<moleGeneric>().state == 0 && m.GetComponent<Collider>().enabled)) != null, seconds);
		return found;
	}
	moleManager StartMoles(int seed, int level)
	{
		// A fixed seed makes Unity's random numbers, and so the order of mole kinds, repeat on
		// every run of the test.
		UnityEngine.Random.seed = seed;
		progress.moleLevel = level;
		Load("mole_game");
		return Moles();
	}
	static void Hit(GameObject mole) { Host.ClickOn(mole, Cam("Main Camera")); }

	[Fact]
	public void AMoleRoundRaisesMolesForAWhileAndEndsWhenTheTimeRunsOut()
	{
		moleManager manager = StartMoles(1, 1);
		// For the first 1.9 s no hole has a mole, and the timer shows 198.
		Host.Run(1.9f);
		Assert.All(manager.platforms, p => Assert.Null(MoleIn(p)));
		Assert.Equal("198", TextOf("timeText"));
		Assert.True(Host.RunUntil(() => manager.platforms.Any(p => p.moleState == molePlatformState.Up), 1.5f));
		molePlatform hole = manager.platforms.First(p => p.moleState == molePlatformState.Up);
		GameObject mole = MoleIn(hole);
		Assert.Equal(0, mole.transform.position.y, 3);
		Assert.True(mole.GetComponent<Collider>().enabled);
		// Traced from the checks: mole_03 stays up about 1 s and other kinds about 3 s before the
		// hole starts moving down.
		float stay = mole.name == "mole_03(Clone)" ? 1 : 3;
		Host.Run(stay - 0.2f);
		Assert.Equal(molePlatformState.Up, hole.moleState);
		Host.Run(0.3f);
		Assert.Equal(molePlatformState.MovingDown, hole.moleState);
		Host.Run(1.2f);
		// A destroyed GameObject compares as false through Unity's bool operator, so this checks
		// that the mole was destroyed.
		Assert.False(mole);
		Assert.Equal(-3, hole.transform.position.y, 3);

		// With 3 s left the reward screen replaces the in-game GUI within 4 s, and the clock stops
		// at exactly 0.
		manager.totalTime = 3;
		Assert.True(Host.RunUntil(() => Find("rewardScreen") != null, 4));
		Assert.Null(Find("GUI_inGame"));
		Assert.Equal(0, manager.totalTime);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void HitMolesGiveStarsByKindAndTheRedMoleTakesTime()
	{
		moleManager manager = StartMoles(2, 2);
		// mole_01 gives one star on one hit; the shadow text repeats the count.
		GameObject mole = WaitForMole("mole_01");
		Hit(mole);
		Host.Run(0.4f);
		Assert.Equal(new[] { "1", "1" }, new[] { TextOf("estrellasText"), TextOf("shadow") });
		Assert.True(Host.RunUntil(() => !mole, 2.5f));

		mole = WaitForMole("mole_02");
		// mole_02 needs two hits: the star count stays 1 after the first hit and becomes 2 after
		// the second.
		Hit(mole);
		Host.Run(0.4f);
		Assert.Equal("1", TextOf("estrellasText"));
		Hit(mole);
		Host.Run(0.1f);
		Assert.Equal("2", TextOf("estrellasText"));

		mole = WaitForMole("mole_04");
		Hit(mole);
		Host.Run(0.4f);
		Assert.Equal("3", TextOf("estrellasText"));

		mole = WaitForMole("mole_03");
		// mole_03 takes 5 s off the clock at once (compared to 0 decimals), turns the timer red
		// and shows lessObject; both are undone within 2.1 s, and it adds no star.
		float before = manager.totalTime;
		Hit(mole);
		Host.Frame();
		Assert.Equal(before - 5, manager.totalTime, 0);
		Assert.Equal(Color.red, Find("timeText").GetComponent<TextMesh>().color);
		Assert.NotNull(Find("lessObject"));
		Host.Run(2.1f);
		Assert.Equal(Color.white, Find("timeText").GetComponent<TextMesh>().color);
		Assert.Null(Find("lessObject"));
		Assert.Equal(3, manager.startsCount);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void TheThreeMole07GiveTheirStarsOnlyWhenHitInOrder()
	{
		moleManager manager = StartMoles(4, 4);
		// Waits for a, b and c in turn, then hits them in that order.
		GameObject[] trio = new[] { "a", "b", "c" }.Select(x => WaitForMole("mole_07" + x)).ToArray();
		foreach (GameObject m in trio) Hit(m);
		Host.Run(0.2f);
		Assert.Equal(3, manager.startsCount);
		// Each mole of the trio takes state 100 once the trio is complete, and the three stars are
		// counted.
		Assert.All(trio, m => Assert.Equal(100, m.GetComponent<mole07>().state));
		Assert.True(Host.RunUntil(() => trio.All(m => !m), 1.5f));

		// Hit in reverse order, the trio is reset to state 0, their holes stay Up, and the star
		// count stays at 3.
		trio = new[] { "c", "b", "a" }.Select(x => WaitForMole("mole_07" + x)).ToArray();
		foreach (GameObject m in trio) Hit(m);
		Host.Run(1.5f);
		Assert.All(trio, m => Assert.Equal(0, m.GetComponent<mole07>().state));
		Assert.All(trio, m => Assert.Equal(molePlatformState.Up, m.transform.parent.parent.GetComponent<molePlatform>().moleState));
		Assert.Equal("3", TextOf("estrellasText"));
		Assert.Empty(Host.errors);
	}

	/// <summary>Ends the round now (as if its time ran out) and waits for the reward to be counted.</summary>
	void EndRound(System.Action runOut)
	{
		runOut();
		Assert.True(Host.RunUntil(() => Find("rewardScreen") != null, 6));
		// accumulatedMiniGame leaving -1 marks the reward as recorded in progress.
		Assert.True(Host.RunUntil(() => progress.accumulatedMiniGame != -1, 6));
	}

	[Fact]
	public void TheMoleResultSavesTheBestScoreAndWinningsAndContinueReplaysOrGoesToTheVillage()
	{
		// An earlier best of 1 for level 2, below this round's score.
		progress.moleScore02 = 1;
		StartMoles(2, 2);
		Hit(WaitForMole("mole_01"));
		Hit(WaitForMole("mole_04"));
		Host.Run(0.3f);
		EndRound(() => Moles().totalTime = 0.1f);
		// Traced: mole_01 and mole_04 give 2 stars, times level 2 gives "+4".
		Assert.Equal(new[] { "2", "+4", "Medium", "2" }, new[] { "stars_count_Text", "total_num_Text", "easy_text", "level_X_numText" }.Select(TextOf));
		Assert.Equal(new[] { 2, 2 }, new[] { PlayerPrefs.GetInt("moleScore02"), PlayerPrefs.GetInt("moleLevel") });
		// The new best 2 replaces 1 in both PlayerPrefs and progress; soft money is 2 × 2.
		Assert.Equal(new[] { 2, 4, 3, 2 }, new[] { progress.moleScore02, progress.accumulatedSoftMoney, progress.accumulatedMiniGame, progress.accumulatedLevelMiniGame });
		Host.levelsLoaded.Clear();
		// Opened from the minigames menu, continue replays the same game.
		Click("continueRewardButton");
		Assert.True(Asked("mole_game"));

		progress.miniGameFromMainGUI = false;
		PlayerPrefs.SetString("SavedGame", "{\"level\":\"test_cam04\",\"objects\":[]}");
		Host.Frame();
		// The replayed round is also cut to 0.1 s; it is played in village mode.
		Moles().totalTime = 0.1f;
		Assert.True(Host.RunUntil(() => Find("rewardScreen") != null, 3));
		Click("continueRewardButton");
		Host.Run(1.5f);
		// Even in village mode, this continue reloads mole_game.
		Assert.Equal("mole_game", Host.levelsLoaded.Last());
		// The round that is now loaded must reach its reward screen without any change, within
		// EndRound's waits.
		EndRound(() => { });
		// A round with no stars keeps the stored best of 2 and adds no soft money.
		Assert.Equal(2, PlayerPrefs.GetInt("moleScore02"));
		Assert.Equal(0, progress.accumulatedSoftMoney);
		Click("continueRewardButton");
		Assert.True(Asked("test_cam04"));
		Assert.Equal(1, progress.currentPopUpLevel);
	}

	[Fact]
	public void MolePauseStopsTimeAndItsMenuResumesRestartsOrGoesHome()
	{
		Load("mole_game");
		moleManager manager = Moles();
		Click("pauseButton");
		// Pause sets the time scale to 0.0001, not 0, so time barely moves and the clock holds to
		// 2 decimals over 1 s.
		Assert.Equal(0.0001f, Time.timeScale);
		Assert.NotNull(Find("GUI_pauseMenu"));
		float left = manager.totalTime;
		Host.Run(1);
		Assert.Equal(left, manager.totalTime, 2);
		Click("resumePauseButton");
		Assert.Equal(1, Time.timeScale);
		Assert.Null(Find("GUI_pauseMenu"));
		Host.Run(0.5f);
		// After resume, 0.5 s takes more than 0.4 s off the clock.
		Assert.True(manager.totalTime < left - 0.4f);

		Host.levelsLoaded.Clear();
		Click("pauseButton");
		// The restart button name is spelt "resart" in the scene.
		Click("resartPauseButton");
		Assert.True(Asked("mole_game"));
		Host.Frame();
		Click("pauseButton");
		Click("homePauseButton");
		Assert.True(Asked("moleSelectLevel"));
		Assert.Empty(Host.errors);
	}

	// ---- memory cards ----
	static generateCards Deck() { return Find("SM").GetComponent<generateCards>(); }
	/// <summary>
	/// Cards at x 50 or beyond are left out, so only the cards on the board are counted.
	/// </summary>
	static Carta[] Cards() { return Object.FindObjectsOfType(typeof(Carta)).Cast<Carta>().Where(c => c.transform.position.x < 50).ToArray(); }
	static void Turn(Carta card) { Host.ClickOn(card.gameObject, Cam("Main Camera")); }
	/// <summary>
	/// The angle difference is brought into 0..360 (C# % can be negative), then must lie within 1°
	/// of 0; e.g. 359.5 against 0 gives d 359.5, which counts.
	/// </summary>
	static bool Facing(Carta card, float y) { float d = ((card.transform.localEulerAngles.y - y) % 360 + 360) % 360; return d < 1 || d > 359; }
	static Texture PictureOf(Carta card) { return card.imageRenderer.material.mainTexture; }

	[Fact]
	public void TheDealGivesShuffledPairsShowsThemByLevelThenStartsTheClock()
	{
		// Each tuple gives level, number of cards and preview seconds; levels 2 and 4 show the
		// cards for only 0.25 s.
		foreach (var (level, cards, shown) in new[] { (1, 6, 1f), (2, 6, 0.25f), (3, 8, 1f), (4, 8, 0.25f) })
		{
			progress.memoryLevel = level;
			Load("memory_game");
			// Allows 0.1 s per dealt card plus 1.2 s, e.g. 6 cards need 1.8 s.
			Host.Run(0.1f * cards + 1.2f);
			Assert.Equal(cards, Cards().Length);
			Assert.All(Cards(), c => Assert.True(Facing(c, 0)));
			// Each pairId groups exactly two cards with the same texture, and cards/2 textures are
			// distinct, so no picture repeats across pairs.
			Assert.All(Cards().GroupBy(c => c.pairId), p => { Assert.Equal(2, p.Count()); Assert.Equal(PictureOf(p.First()), PictureOf(p.Last())); });
			Assert.Equal(cards / 2, Cards().Select(PictureOf).Distinct().Count());
			Assert.False(Deck().isReady);
			// During the preview the clock stays at 40; it starts when the deck is ready and the
			// cards have turned to 180°.
			Host.Run(shown - 0.1f);
			Assert.Equal("40", TextOf("timeText"));
			Assert.True(Host.RunUntil(() => Deck().isReady, 0.7f));
			Assert.All(Cards(), c => Assert.True(Facing(c, 180)));
			Host.Run(1);
			Assert.Equal("39", TextOf("timeText"));
		}
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void MatchingCardsStayTurnedAndGiveAStarAndAClearedBoardGivesFiveMoreAndANewDeal()
	{
		progress.memoryLevel = 1;
		Load("memory_game");
		Assert.True(Host.RunUntil(() => Deck().isReady, 5));
		Carta[] cards = Cards();
		// other has a different pairId, so it cannot match first.
		Carta first = cards[0], other = cards.First(c => c.pairId != first.pairId);
		Turn(first);
		Turn(other);
		Host.Run(0.6f);
		// A mismatch shows both cards (state 1), turns them back to 0 after about 1.2 s in all,
		// and gives no star.
		Assert.Equal(new[] { 1, 1 }, new[] { first.state, other.state });
		Host.Run(0.6f);
		Assert.Equal(new[] { 0, 0 }, new[] { first.state, other.state });
		Assert.Equal("0", TextOf("estrellasText"));

		// Each matched pair stays at state 2 and gives one star.
		foreach (var pair in cards.GroupBy(c => c.pairId))
		{
			foreach (Carta c in pair) Turn(c);
			Host.Run(0.6f);
			Assert.All(pair, c => Assert.Equal(2, c.state));
		}
		// Traced: 6 cards give 3 pairs, so 3 stars plus 5 for clearing the board is 8.
		Assert.Equal("8", TextOf("estrellasText"));
		Assert.NotNull(Find("plusText"));
		Assert.True(Host.RunUntil(() => Deck().isReady, 5));
		Assert.Equal(6, Cards().Length);
		// The new deal has 6 new card objects; old cards are not reused on the board.
		Assert.DoesNotContain(cards[0], Cards());
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void TheMemoryResultSavesTheBestScoreAndWinningsAndItsButtonsWork()
	{
		// Level 3 has 8 cards; only one pair is matched, so the score is 1.
		progress.memoryLevel = 3;
		Load("memory_game");
		Assert.True(Host.RunUntil(() => Deck().isReady, 5));
		foreach (Carta c in Cards().GroupBy(c => c.pairId).First()) Turn(c);
		Host.Run(0.6f);
		EndRound(() => Find("SM").GetComponent<CardsManager>().totalTime = 0.1f);
		// Traced: 1 star times level 3 gives "+3", named "Hard".
		Assert.Equal(new[] { "1", "+3", "Hard", "3" }, new[] { "stars_count_Text", "total_num_Text", "easy_text", "level_X_numText" }.Select(TextOf));
		Assert.Equal(new[] { 1, 3 }, new[] { PlayerPrefs.GetInt("memoryScore03"), PlayerPrefs.GetInt("memoryLevel") });
		Assert.Equal(new[] { 3, 4, 3 }, new[] { progress.accumulatedSoftMoney, progress.accumulatedMiniGame, progress.accumulatedLevelMiniGame });
		Host.levelsLoaded.Clear();
		Click("continueRewardButton");
		Assert.True(Asked("memory_game"));

		Host.Frame();
		Click("pauseButton");
		Assert.Equal(0.0001f, Time.timeScale);
		Click("resumePauseButton");
		Assert.Equal(1, Time.timeScale);
		// The replayed round, paused and resumed, ends with no stars and keeps the stored best of
		// 1.
		EndRound(() => Find("SM").GetComponent<CardsManager>().totalTime = 0);
		Assert.Equal(1, PlayerPrefs.GetInt("memoryScore03"));
		// The reward screen's home button leads to the memory select screen.
		Click("homeButton");
		Assert.True(Asked("memorySelectLevel"));
		Assert.Empty(Host.errors);
	}
}
