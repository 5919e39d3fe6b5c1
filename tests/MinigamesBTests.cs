// Flappy, the mine cart and Giobatta's deliveries, played through their levels as a player would.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Plays flappy, the mine cart and Giobatta's truck through Host input, and checks positions,
/// speeds, star counts, HUD texts and the saved results. Play takes the shared GameProgress, runs a
/// frame, lets the test set the game's level and loads the scene; TakeOff and Launch build on Play
/// to bring each run to a known moment. RewardShownAndSaved, ContinueGoesToTheVillage and
/// PauseHoldsResumeGoesOnRestartReplaysAndHomeLoads are shared by several games and read the
/// progress field, so Play must run before them. Movement and reward amounts are checked against
/// elapsed simulated time, which is why most waits are RunUntil calls with explicit limits.
/// </summary>
public class MinigamesBTests : Game
{
	/// <summary>
	/// Null until Play runs; the shared check helpers read it, so they only work after Play.
	/// </summary>
	GameProgress progress;

	/// <summary>The player has chosen the level of a game (as its select screen does) and the game's level is loaded.</summary>
	GameProgress Play(string levelName, System.Action<GameProgress> chooseLevel)
	{
		progress = GameGlobal.GetInstance().gameProgress;
		Host.Frame();
		// The level is set on progress before LoadLevel, as the select screen would do.
		chooseLevel(progress);
		Host.LoadLevel(levelName);
		Host.Frame();
		return progress;
	}

	static GameObject Find(string name) { return GameObject.Find(name); }
	/// <summary>
	/// The key is held for exactly one frame.
	/// </summary>
	static void Key(KeyCode key) { Host.KeyDown(key); Host.Frame(); Host.KeyUp(key); }

	[Fact]
	public void FlappyRunUpFillsTheTakeOffBarAndTakesOffWithTheLandingModeItReached()
	{
		Play("flappyGame", p => p.flappyLevel = 4);
		Transform bird = GameObject.FindGameObjectWithTag("GameController").transform, bar = Find("landingBar").transform;
		GameObject landingGui = bar.parent.gameObject;
		// Level 4 shows only the fourth character mesh.
		Assert.Equal(new[] { false, false, false, true }, new[] { "pj01", "pj02", "pj03", "pj04" }.Select(n => bird.Find(n).gameObject.activeSelf));
		Host.Run(1);
		// Without a key the bird stays at x 0 and idles.
		Assert.Equal(0, bird.position.x, 3);
		Assert.True(bird.GetComponentInChildren<Animation>().IsPlaying("Idle"));

		// The first Space starts the run up and the RunFly animation.
		Key(KeyCode.Space);
		Host.Frame();
		Assert.True(bird.position.x > 0);
		Assert.True(bird.GetComponentInChildren<Animation>().IsPlaying("RunFly"));
		// Six quick presses fill the bar above 1; left alone for a second it sinks again.
		for (int i = 0; i < 6; i++) Key(KeyCode.Space);
		Host.Run(0.3f);
		float filled = bar.localScale.y;
		Assert.True(filled > 1);
		Host.Run(1);
		Assert.True(bar.localScale.y < filled);

		// Watching the bar, keep it between 6 and 7 (the best landing) until the take-off trigger.
		float shown = bar.localScale.y;
		while (bird.position.x < 40)
		{
			float numKeys = 0;
			// Extrapolates the bar's change three times forward; e.g. shown 5 and now 5.4 give 5 +
			// 0.4 × 3 = 6.2, so no key is pressed; an unchanged bar gives 0 and a press.
			if (bar.localScale.y != shown) numKeys = shown + (bar.localScale.y - shown) * 3;
			shown = bar.localScale.y;
			if (numKeys < 6.2f) Key(KeyCode.Space); else Host.Frame();
		}
		Host.Frame();
		// At take-off the landing GUI is hidden; with the landing mode reached here the bird rises
		// 10 units in the next second.
		Assert.False(landingGui.activeSelf);
		float y = bird.position.y;
		Host.Run(1);
		Assert.Equal(10, bird.position.y - y, 0);
		Assert.True(bird.GetComponentInChildren<Animation>().IsPlaying("Fly"));
	}

	/// <summary>Starts the run with one key and lets the bird run up, take off and reach free flight.</summary>
	flappyController TakeOff(int level)
	{
		Play("flappyGame", p => p.flappyLevel = level);
		flappyController bird = GameObject.FindGameObjectWithTag("GameController").GetComponent<flappyController>();
		Host.Frame();
		Key(KeyCode.Space);
		// gameStage 1 is free flight, reached within 8 s from a single key.
		Assert.True(Host.RunUntil(() => bird.gameStage == 1, 8));
		return bird;
	}

	[Fact]
	public void FlappyFlightJumpsFallsPicksStarsAndIsSlowedByObstacles()
	{
		flappyController bird = TakeOff(1);
		Transform t = bird.transform;
		CarretaSM sm = GameObject.FindGameObjectWithTag("SM").GetComponent<CarretaSM>();
		float y = t.position.y, x = t.position.x;
		Host.Run(0.3f);
		// Without a key the bird sinks.
		Assert.True(t.position.y < y);
		Assert.Equal(x + 3, t.position.x, 1); // 10 a second along x
		y = t.position.y;
		Key(KeyCode.Space);
		Host.Run(0.2f);
		// One Space lifts it more than 1 unit within 0.2 s.
		Assert.True(t.position.y > y + 1);
		Host.Run(3);
		Assert.Equal(-5, t.position.y); // the floor of the flight
		// Stars picked during these seconds are counted by the CarretaSM and shown in
		// estrellasText.
		Assert.True(sm.startsCount >= 2);
		Assert.Equal("" + sm.startsCount, Find("estrellasText").GetComponent<TextMesh>().text);

		// Climbing to the ceiling (13) runs into an obstacle (layer 9, at 11-15): slowed, blinking, no stars for a while.
		while (bird.canPickStars) { Key(KeyCode.Space); Host.Run(0.2f); Assert.InRange(t.position.y, -5, 13); }
		Assert.Equal("caliAlpha0", bird.caliMesh.sharedMaterial.name);
		x = t.position.x;
		int stars = sm.startsCount;
		Host.Run(0.5f);
		// Slowed: 1 to 3 units in 0.5 s, instead of 5 at full speed.
		Assert.InRange(t.position.x - x, 1, 3);
		Assert.True(Host.RunUntil(() => bird.canPickStars, 8));
		// Recovery comes more than 40 units later; no star is taken before it, and the material is
		// back to normal.
		Assert.True(t.position.x - x > 40);
		Assert.Equal(stars, sm.startsCount);
		Assert.Equal("cali0", bird.caliMesh.sharedMaterial.name);
		Assert.True(Host.RunUntil(() => sm.startsCount > stars, 3));
		Assert.Empty(Host.errors);
	}

	static Transform[] FlappySections()
	{
		// Each section is the parent of a setMovableTrack_Flappy, sorted by x, so the list follows
		// the track order.
		return Object.FindObjectsOfType(typeof(setMovableTrack_Flappy)).Cast<Component>().Select(c => c.transform.parent).OrderBy(s => s.position.x).ToArray();
	}

	[Fact]
	public void FlappyTrackLaysTenSectionsOfTheLevelRecyclesThePassedOnesAndEndsWithTheFinish()
	{
		flappyController bird = TakeOff(2);
		Transform[] laid = FlappySections();
		Assert.Equal(10, laid.Length);
		// The eighth of the ten sections laid at the start has the emptySpeed tag.
		Assert.Equal(new[] { "bs01", "bs01", "bs01", "bs01", "bs01", "bs01", "bs01", "emptySpeed", "bs01", "bs01" }, laid.Select(s => s.tag));
		Vector3 end = Find("emptyTrack").transform.Find("ref2").position;
		// Chained: each section's ref1 sits on the previous ref2, starting from emptyTrack's ref2.
		foreach (Transform s in laid) { Assert.Equal(end, s.Find("ref1").position); end = s.Find("ref2").position; }
		Assert.Null(Find("emptyFinish"));

		bird.speed = 30; // the level's pace, quickened
		Assert.True(Host.RunUntil(() => Find("emptyFinish") != null, 20));
		// The finish joins the track at x 460.
		Assert.Equal(new Vector3(460, 0, 0), Find("emptyFinish").transform.Find("ref1").position);
		Assert.True(laid.Count(s => s.position.x >= 260) >= 4); // passed sections laid again in the second round
		// Once recycled, the sections also include emptySpeed2.
		Assert.Equal(new[] { "bs01", "emptySpeed", "emptySpeed2" }, FlappySections().Select(s => s.tag).Distinct().OrderBy(n => n));
		Assert.Empty(Host.errors);
	}

	static string TextOf(string name) { return Find(name).GetComponent<TextMesh>().text; }
	/// <summary>
	/// A frame before and after the click, as in the other test file, so the button exists and the
	/// click is handled.
	/// </summary>
	static void Click(string button) { Host.Frame(); Host.ClickOn(Find(button), Find("guiCam").GetComponent<Camera>()); Host.Frame(); }

	[Fact]
	public void FlappyFinishGlidesDownThenSavesTheBestScoreAndWinningsAndContinueGoesToTheVillage()
	{
		flappyController bird = TakeOff(3);
		CarretaSM sm = GameObject.FindGameObjectWithTag("SM").GetComponent<CarretaSM>();
		bird.speed = 30;
		// gameStage 2 is the finish; Target is detached from its parent by then.
		Assert.True(Host.RunUntil(() => bird.gameStage == 2, 25));
		Assert.Null(Find("Target").transform.parent);
		Host.Run(3);
		float x = bird.transform.position.x;
		Host.Run(0.5f);
		// After 3 s of gliding the bird is stopped, near y -1, and the hay animator is in HayEnd.
		Assert.Equal(x, bird.transform.position.x, 0);
		Assert.InRange(bird.transform.position.y, -1.2f, -0.8f);
		Assert.Equal("HayEnd", Find("hayEnd").GetComponent<Animator>().currentState);
		progress.flappyScore03 = sm.startsCount + 1; // the best of an earlier run, above this one's score
		// The expected best is the higher earlier score, so the stored best must not be
		// overwritten.
		RewardShownAndSaved(sm.startsCount, 2.5f, 5, 3, "Hard", "flappy", sm.startsCount + 1);
		ContinueGoesToTheVillage();
	}

	/// <summary>The reward screen comes within the given time; its texts, the best score and level saved, and the winnings for the village.</summary>
	void RewardShownAndSaved(int stars, float within, int miniGame, int level, string difficulty, string game, int best = 0)
	{
		// The reward screen must not be up yet, so this is called before the round ends.
		Assert.Null(Find("rewardScreen"));
		Assert.True(Host.RunUntil(() => Find("rewardScreen") != null, within));
		Assert.Null(Find("GUI_inGame"));
		// Waits until accumulatedMiniGame holds the value expected for this game.
		Assert.True(Host.RunUntil(() => progress.accumulatedMiniGame == miniGame, 8));
		// Needs more than ten stars.
		Assert.True(stars > 10);
		// Traced: e.g. 12 stars at level 3 show "12" and "+36".
		Assert.Equal(new[] { "" + stars, "+" + stars * level, difficulty, "" + level }, new[] { "stars_count_Text", "total_num_Text", "easy_text", "level_X_numText" }.Select(TextOf));
		// The stored best is the higher of this score and the earlier best, which is 0 by default,
		// so the score itself is expected then.
		Assert.Equal(new[] { System.Math.Max(stars, best), level }, new[] { PlayerPrefs.GetInt(game + "Score0" + level), PlayerPrefs.GetInt(game + "Level") });
		// Winnings are soft money only: stars × level, with no hard money and no experience.
		Assert.Equal(new[] { stars * level, 0, 0, level }, new[] { progress.accumulatedSoftMoney, progress.accumulatedHardMoney, progress.accumulatedExperience, progress.accumulatedLevelMiniGame });
	}

	/// <summary>Continue, when the round was started from the village, goes back to the saved village.</summary>
	void ContinueGoesToTheVillage()
	{
		// Village mode and a saved game are set just before the click, so continue leads to the
		// saved level and sets the pop-up level to 1.
		progress.miniGameFromMainGUI = false;
		PlayerPrefs.SetString("SavedGame", "{\"level\":\"test_cam04\",\"objects\":[]}");
		Click("continueRewardButton");
		Assert.True(Host.RunUntil(() => Host.levelsLoaded.LastOrDefault() == "test_cam04", 3));
		Assert.Equal(1, progress.currentPopUpLevel);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void FlappyPauseStopsTheRunResumeGoesOnRestartReplaysAndHomeGoesToTheSelectScreen()
	{
		Play("flappyGame", p => p.flappyLevel = 1);
		Transform bird = GameObject.FindGameObjectWithTag("GameController").transform;
		Key(KeyCode.Space);
		Host.Run(0.5f);
		PauseHoldsResumeGoesOnRestartReplaysAndHomeLoads(bird, 1, 2, "flappyGame", "flappySelectLevel");
	}

	/// <summary>
	/// gained is the least distance the runner must cover in the 0.5 s after resume; precision is
	/// the number of decimals to which x must hold while paused.
	/// </summary>
	void PauseHoldsResumeGoesOnRestartReplaysAndHomeLoads(Transform runner, float gained, int precision, string game, string select)
	{
		Click("pauseButton");
		Assert.True(Find("GUI_pauseMenu").activeSelf);
		// While paused the pop-up level is 2.
		Assert.Equal(2, progress.currentPopUpLevel);
		float x = runner.position.x;
		Host.Run(1);
		Assert.Equal(x, runner.position.x, precision);
		Click("resumePauseButton");
		Assert.Null(Find("GUI_pauseMenu"));
		Host.Run(0.5f);
		Assert.True(runner.position.x > x + gained);

		Click("pauseButton");
		Click("resartPauseButton");
		// Restart must be the second load of the game level, after the one in Play, so
		// levelsLoaded must hold no other earlier load of it.
		Assert.True(Host.RunUntil(() => Host.levelsLoaded.LastOrDefault() == game && Host.levelsLoaded.Count(l => l == game) == 2, 3));
		// Restart leaves time running at normal scale.
		Assert.Equal(1, Time.timeScale);
		Host.Frame();
		Click("pauseButton");
		Click("homePauseButton");
		Assert.True(Host.RunUntil(() => Host.levelsLoaded.LastOrDefault() == select, 3));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void MineCartLaunchesAtSpeed25AndTheCameraStartsFollowing()
	{
		Play("carretaGame02", p => p.mineCartLevel = 2);
		CarretaController cart = GameObject.FindGameObjectWithTag("GameController").GetComponent<CarretaController>();
		Transform cam = Camera.main.transform;
		// Level 2 shows only the second character object.
		Assert.Equal(new[] { false, true, false, false }, cart.pjObjects.Select(o => o.activeSelf));
		Host.Run(1.2f);
		Assert.True(cart.caliAnims[1].IsPlaying("Start"));
		Assert.True(cart.transform.position.x < 1);
		// The start animation plays while the cart stays near x 0; the punch animator's start flag
		// then launches it at 25.
		Assert.True(Host.RunUntil(() => cart.punchAnim.GetBool("start"), 2));
		Assert.True(Host.RunUntil(() => Host.TextsShown().Contains("Speed 25"), 1));
		Vector3 camAt = cam.position;
		Host.Run(1);
		// At 25 a second the cart covers 20 to 30 units in 1 s on the rail at y 0.5, with the
		// camera following more than 10 units behind.
		Assert.InRange(cart.transform.position.x, 20, 30);
		Assert.Equal(0.5f, cart.transform.position.y, 1);
		Assert.True(cam.position.x > camAt.x + 10);
		Assert.True(Find("speed01").GetComponent<Renderer>().enabled);
		Assert.Empty(Host.errors);
	}

	/// <summary>Launches the cart on a level and waits until it rides at 25.</summary>
	CarretaController Launch(int level)
	{
		Play("carretaGame02", p => p.mineCartLevel = level);
		CarretaController cart = GameObject.FindGameObjectWithTag("GameController").GetComponent<CarretaController>();
		// The cart is ready for input once it rides at speed 25 on the ground, within 4 s.
		Assert.True(Host.RunUntil(() => cart.speed == 25 && cart.isGrounded, 4));
		return cart;
	}

	/// <summary>A finger drawn across the swipe pad by dx pixels and lifted.</summary>
	static void Swipe(float dx)
	{
		// The pad's screen point comes from camera2D, so the touch lands on the pad.
		Vector3 at = Host.ScreenPointOf(Find("swipePad"), Find("camera2D").GetComponent<Camera>());
		foreach (var (x, phase) in new[] { (at.x, TouchPhase.Began), (at.x + dx, TouchPhase.Moved), (at.x + dx, TouchPhase.Ended) })
		{
			Host.Touches(new Touch { position = new Vector2(x, at.y), phase = phase });
			Host.Frame();
		}
		// An empty Touches call and a frame clear the finger, so no touch is left over for the
		// next input.
		Host.Touches();
		Host.Frame();
	}

	[Fact]
	public void MineCartSwipesAndKeysStepTheSpeedSpaceJumpsAndStarsAddToTheScore()
	{
		CarretaController cart = Launch(1);
		CarretaSM sm = GameObject.FindGameObjectWithTag("SM").GetComponent<CarretaSM>();
		string[] lights = { "speed01", "speed02", "speed03" };
		System.Func<bool[]> lit = () => lights.Select(n => Find(n).GetComponent<Renderer>().enabled).ToArray();
		// Traced steps: swipe right 25→30, Right 30→40, Right stays 40, A 40→30, swipe left 30→25,
		// Left stays 25.
		Swipe(100);
		Assert.Equal(30, cart.speed);
		Host.Frame();
		Assert.Equal("Speed 30", TextOf("speedText"));
		// One light per step: speed01 at 25, speed02 at 30, speed03 at 40.
		Assert.Equal(new[] { false, true, false }, lit());
		Key(KeyCode.RightArrow);
		Host.Frame();
		Assert.Equal(40, cart.speed);
		// The rigidbody's x velocity follows the chosen speed.
		Assert.Equal(40, cart.GetComponent<Rigidbody>().velocity.x, 1);
		Assert.Equal(new[] { false, false, true }, lit());
		Key(KeyCode.RightArrow); // no step above 40
		Key(KeyCode.A);
		Assert.Equal(30, cart.speed);
		Swipe(-100);
		Assert.Equal(25, cart.speed);
		Key(KeyCode.LeftArrow); // none below 25
		Host.Frame();
		// The speed text and its first child both show the value.
		Assert.Equal(new[] { "Speed 25", "Speed 25" }, new[] { TextOf("speedText"), Find("speedText").transform.GetChild(0).GetComponent<TextMesh>().text });
		Assert.Equal(new[] { true, false, false }, lit());

		float y = cart.transform.position.y;
		Key(KeyCode.Space);
		Host.Run(0.4f);
		// A jump lifts the cart more than 2 units in 0.4 s; Space in the air does nothing, and the
		// cart lands back at the same height.
		Assert.True(cart.transform.position.y > y + 2);
		Assert.False(cart.isGrounded);
		Key(KeyCode.Space); // not in the air
		Assert.True(Host.RunUntil(() => cart.isGrounded, 1));
		Host.Run(0.5f);
		Assert.Equal(y, cart.transform.position.y, 1);

		int stars = sm.startsCount;
		Host.Run(2.5f);
		// At least two stars are picked in 2.5 s on level 1.
		Assert.True(sm.startsCount >= stars + 2);
		Assert.Equal("" + sm.startsCount, TextOf("estrellasText"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void MineCartRockCrashSlowsItAndBlocksStarsAndAHoleDropsItBackAtTheSafePoint()
	{
		CarretaController cart = Launch(2);
		CarretaSM sm = GameObject.FindGameObjectWithTag("SM").GetComponent<CarretaSM>();
		Assert.True(Host.RunUntil(() => cart.caerObstacle, 3));
		// A rock drops the speed to 2 and turns the material to caliAlpha1.
		Assert.InRange(cart.transform.position.x, 50, 52); // at the first rock
		Assert.Equal(2, cart.speed, 0);
		Assert.Equal("caliAlpha1", cart.caliMesh.sharedMaterial.name);
		int stars = sm.startsCount;
		Assert.True(Host.RunUntil(() => cart.speed == 25, 3.1f));
		Assert.True(cart.transform.position.x > 72); // past the next star and through the next rock
		// Until canPickStars returns, stars passed are not counted.
		Assert.Equal(stars, sm.startsCount);
		Assert.True(Host.RunUntil(() => cart.canPickStars, 6));
		Assert.Equal("cali1", cart.caliMesh.sharedMaterial.name);
		// The jump is timed where x % 30 is between 12 and 16, e.g. x 103 gives 13.
		Assert.True(Host.RunUntil(() => cart.transform.position.x % 30 > 12 && cart.transform.position.x % 30 < 16, 2));
		Key(KeyCode.Space); // over the next rock, to the next star
		Assert.True(Host.RunUntil(() => sm.startsCount > stars, 2));
		Assert.False(cart.caerObstacle);
		// The wall is placed 4 units ahead of the cart.
		float wall = cart.transform.position.x + 4;
		Host.Scene(() => Scenes.Box("wall", null, new Vector3(wall, 0.5f, 0), new Vector3(1, 1, 4), 8)); // a raised rail (layer 8) ahead
		Assert.True(Host.RunUntil(() => cart.caerObstacle, 1)); // hit head-on
		Assert.Equal(2, cart.speed, 0);
		Assert.False(cart.canPickStars);
		Assert.True(Host.RunUntil(() => cart.speed == 25, 3.1f));
		Assert.InRange(cart.transform.position.x, wall - 1.1f, wall - 0.9f); // unlike a rock, the wall holds the cart
		Key(KeyCode.Space); // until it jumps over
		// Once jumped, the cart clears the wall by 5 units and lands.
		Assert.True(Host.RunUntil(() => cart.transform.position.x > wall + 5 && cart.isGrounded, 2));

		cart = Launch(3);
		Assert.True(Host.RunUntil(() => cart.caerObstacle, 3));
		// Level 3 has a hole at x 43 to 45; the cart falls below y -5, then is put back at (55,
		// 0.5, 0).
		Assert.InRange(cart.transform.position.x, 43, 45); // over the hole
		Host.Run(1.5f);
		Assert.True(cart.transform.position.y < -5);
		Assert.True(Host.RunUntil(() => cart.transform.position.y > 0, 1));
		Assert.Equal(new Vector3(55, 0.5f, 0), cart.transform.position);
		Host.Run(1.5f);
		Assert.Equal(55, cart.transform.position.x, 1); // held there for 2 s
		Host.Run(1);
		Assert.True(cart.transform.position.x > 60);
		Assert.Equal(0.5f, cart.transform.position.y, 1);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void MineCartTrackEndsWithTheFinishThatStopsTheCartSavesTheBestScoreAndWinningsAndContinueGoesToTheVillage()
	{
		CarretaController cart = Launch(1);
		CarretaSM sm = GameObject.FindGameObjectWithTag("SM").GetComponent<CarretaSM>();
		// Sections are the parents of setMovableTrack components, sorted by x; the first starts at
		// x 30.
		Transform[] laid = Object.FindObjectsOfType(typeof(setMovableTrack)).Cast<Component>().Select(c => c.transform.parent).OrderBy(s => s.position.x).ToArray();
		Assert.Equal(new[] { "bs00", "bs00", "bs00", "bs00", "bs00", "bs00", "bs00", "emptySpeed", "bs00", "bs00" }, laid.Select(s => s.tag));
		Assert.Equal(new Vector3(30, 0, 0), laid[0].Find("ref1").position);
		Assert.Null(Find("emptyFinish"));
		Key(KeyCode.D);
		Key(KeyCode.D);
		// Two D presses come before the wait; the third argument is passed to RunUntil as it
		// stands.
		Assert.True(Host.RunUntil(() => Find("emptyFinish") != null, 16, 1 / 15f));
		// The finish joins at x 630, and at least four passed sections have been laid again beyond
		// x 330.
		Assert.Equal(new Vector3(630, 0, 0), Find("emptyFinish").transform.Find("ref1").position);
		Assert.True(laid.Count(s => s.position.x >= 330) >= 4); // passed sections laid again
		// The finish brings the cart below speed 1, and it then holds its x.
		Assert.True(Host.RunUntil(() => cart.speed < 1, 4));
		float x = cart.transform.position.x;
		Host.Run(0.5f);
		Assert.Equal(x, cart.transform.position.x, 0);
		// Level 1 gives "Easy", winnings of stars × 1, and accumulatedMiniGame 1.
		RewardShownAndSaved(sm.startsCount, 1.5f, 1, 1, "Easy", "mineCart");
		ContinueGoesToTheVillage();
	}

	[Fact]
	public void MineCartPauseStopsTheRideResumeGoesOnRestartReplaysAndHomeGoesToTheSelectScreen()
	{
		CarretaController cart = Launch(1);
		// At 25 a second the cart must gain more than 10 in 0.5 s; x must hold to 1 decimal while
		// paused.
		PauseHoldsResumeGoesOnRestartReplaysAndHomeLoads(cart.transform, 10, 1, "carretaGame02", "carretaSelectLevel");
	}

	[Fact]
	public void MineCartLoopWidensTheCameraAndIsClimbedAt40ElseTheCartFallsAndRestartsAt25()
	{
		CarretaController cart = Launch(4);
		SmoothFollow follow = Camera.main.GetComponent<SmoothFollow>();
		ParticleEmitter dust = Find("dust").GetComponent<ParticleEmitter>();
		Host.Frame();
		Assert.True(dust.emit);
		// At 25 the dust moves at -2.5 on local x.
		Assert.Equal(-2.5f, dust.localVelocity.x, 2); // with the speed
		Key(KeyCode.RightArrow);
		// Two Right presses take the cart to 40 before the loop.
		Key(KeyCode.RightArrow);
		Assert.True(Host.RunUntil(() => cart.inLoop, 2));
		Assert.Contains(Object.FindObjectsOfType(typeof(activeLoopParticle)).Cast<Component>(), c => c.GetComponent<ParticleSystem>().isPlaying);
		// In the loop a loop particle system plays and the camera pulls back to distance 60.
		Assert.True(Host.RunUntil(() => follow.distance == 60, 1));
		Assert.True(Host.RunUntil(() => !cart.inLoop, 2)); // over the top and out
		Assert.True(cart.transform.position.y > 22);
		// Over the top the cart passes y 22; after leaving the loop the camera returns to distance
		// 40, and the speed stays 40.
		Assert.True(Host.RunUntil(() => cart.speed == 40 && follow.distance == 40, 2));

		cart = Launch(4); // at 25: set to 30 in the loop, it runs out of speed on the way up
		// Single throws unless exactly one activeCollider floor sits at x 30.
		Transform floor = Object.FindObjectsOfType(typeof(activeCollider)).Cast<Component>().Select(c => c.transform.parent).Single(f => f.position.x == 30);
		// dontMove marks the stall, between y 5 and 20.
		Assert.True(Host.RunUntil(() => cart.dontMove, 3));
		Assert.InRange(cart.transform.position.y, 5, 20);
		Assert.True(Host.RunUntil(() => floor.localPosition.y < -1, 1)); // the floor collapses
		// The cart lands back on the rail at 25, and the floor returns to its local origin and
		// rotation.
		Assert.True(Host.RunUntil(() => cart.speed == 25 && cart.isGrounded, 5));
		Assert.InRange(cart.transform.position.y, 0.4f, 0.7f);
		Assert.True(Host.RunUntil(() => floor.localPosition == Vector3.zero && floor.localRotation == Quaternion.identity, 1)); // and comes back
		Assert.Empty(Host.errors);
	}

	/// <summary>Steers the truck with the arrow keys: along x until level with the target, then along z to it (or z first).</summary>
	static void DriveTo(Transform truck, Vector3 target, bool zFirst = false)
	{
		// Runs twice: axis 0 then 2, or 2 then 0 when zFirst, since 2 - axis swaps 0 and 2.
		for (int axis = zFirst ? 2 : 0, n = 0; n < 2; n++, axis = 2 - axis)
		{
			int a = axis;
			// One key per axis picks the direction by sign, Right/Left for x and Up/Down for z;
			// the truck keeps going until it is within 0.3 on that axis, up to 10 s.
			Key(target[a] > truck.position[a] ? (a == 0 ? KeyCode.RightArrow : KeyCode.UpArrow) : (a == 0 ? KeyCode.LeftArrow : KeyCode.DownArrow));
			Assert.True(Host.RunUntil(() => Mathf.Abs(target[a] - truck.position[a]) < 0.3f, 10));
		}
	}

	[Fact]
	public void GiobattaPicksUpAPackageAndDeliversItAtTheDestination()
	{
		Play("giobattaGame", p => p.gioLevel = 1);
		giobattaManager manager = GameObject.FindGameObjectWithTag("SM").GetComponent<giobattaManager>();
		Transform truck = GameObject.FindGameObjectWithTag("GameController").transform;
		GUIGiobattaIngame hud = GameObject.FindGameObjectWithTag("guiCam").GetComponent<GUIGiobattaIngame>();
		// Level 1 starts the truck at (-6, 0.5, -6) with three hearts, and only the level01 layout
		// is active.
		Assert.Equal(new Vector3(-6, 0.5f, -6), truck.position);
		Assert.True(Find("level01").activeSelf);
		Assert.Null(Find("level02"));
		Assert.Contains("♥♥♥", Host.TextsShown());
		Assert.True(Host.RunUntil(() => Object.FindObjectsOfType(typeof(Package)).Length >= 2, 5));

		Package package = Object.FindObjectsOfType(typeof(Package)).Cast<Package>().Last();
		DriveTo(truck, package.transform.position, true); // up the free side, then across
		// The package is destroyed when the truck reaches it, and the HUD's first package icon
		// lights.
		Assert.True(Host.RunUntil(() => !package, 1));
		Assert.True(manager.numPackages >= 1);
		Assert.True(hud.packages[0].activeSelf);
		// (6, 0.5, -6) is the drop point used for delivering.
		DriveTo(truck, new Vector3(6, 0.5f, -6));
		Assert.True(Host.RunUntil(() => manager.startsCount > 0, 1)); // with any picked up on the way
		Assert.Equal(0, manager.numPackages);
		// Delivery empties the load, shows "+" and the new star count, clears the icon, and has
		// used some fuel.
		Assert.Contains("+" + manager.startsCount, Host.TextsShown());
		Assert.Equal("" + manager.startsCount, hud.estrellasText.text);
		Assert.False(hud.packages[0].activeSelf);
		Assert.True(manager.fuel < 100);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void GiobattaTruckTurnsBySwipeOrKeyOnceTheWayIsFreeAtTheLevelsSpeed()
	{
		Play("giobattaGame", p => p.gioLevel = 3);
		Transform truck = GameObject.FindGameObjectWithTag("GameController").transform;
		Assert.True(Find("level03").activeSelf);
		Assert.Null(Find("level01"));
		Pacman01 ghost = (Pacman01)Object.FindObjectOfType(typeof(Pacman01));
		// On level 3 the green ghost's agent runs at 4.
		Assert.Equal(4, ghost.GetComponent<NavMeshAgent>().speed);

		Vector3 at = new Vector3(100, 100, 0);
		Host.Press(at);
		Host.Frame();
		// A mouse drag of 5% of the screen width in 2/30 s counts as a swipe to the right.
		Host.MoveMouse(at + new Vector3(Screen.width * 0.05f, 0, 0)); // a swipe to the right
		Host.Run(2 / 30f);
		Host.Release();
		Host.Run(0.5f);
		float x = truck.position.x;
		Host.Run(0.5f);
		Assert.InRange(truck.position.x - x, 2.6f, 2.9f); // 5.5 a second
		// The truck keeps to z -6 while driving along x.
		Assert.Equal(-6, truck.position.z, 2);

		// Under the block in the middle (x -2..2) the turn up waits until the way is free.
		Assert.True(Host.RunUntil(() => truck.position.x > -1, 1));
		// Up is pressed at x -1, but the truck only turns once it is at x 2 to 3.
		Key(KeyCode.UpArrow);
		Assert.True(Host.RunUntil(() => truck.position.z > -5.8f, 2));
		Assert.InRange(truck.position.x, 2, 3);
		Host.Run(4);
		Assert.InRange(truck.position.z, 9.2f, 9.5f); // stopped short of the wall
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void GiobattaResultAtTheEndOfTimeSavesTheBestScoreAndWinningsAndPauseContinueAndHomeWork()
	{
		Play("giobattaGame", p => p.gioLevel = 2);
		giobattaManager manager = GameObject.FindGameObjectWithTag("SM").GetComponent<giobattaManager>();
		Transform truck = GameObject.FindGameObjectWithTag("GameController").transform;
		Click("pauseButton");
		float time = manager.totalTime;
		Host.Run(1);
		// While paused the round clock holds to 2 decimals.
		Assert.Equal(time, manager.totalTime, 2);
		Click("resumePauseButton");
		Package package = null; // one the block in the middle does not stand in the way of
		Assert.True(Host.RunUntil(() => (package = Object.FindObjectsOfType(typeof(Package)).Cast<Package>().FirstOrDefault(p => p.transform.position.z < -5.5f || p.transform.position.x < -2.5f)) != null, 10));
		// When the package is left of the block (x < -2.5), z is driven first.
		DriveTo(truck, package.transform.position, package.transform.position.x < -2.5f);
		DriveTo(truck, new Vector3(6, 0.5f, -6));
		Assert.True(Host.RunUntil(() => manager.startsCount > 0, 1));
		int score = manager.startsCount;

		manager.totalTime = 0.5f; // the round's last moment
		Assert.True(Host.RunUntil(() => Find("rewardScreen") != null, 1));
		// Giobatta records accumulatedMiniGame 2.
		Assert.True(Host.RunUntil(() => progress.accumulatedMiniGame == 2, 8));
		// Traced: the score times level 2 gives the "+" text and the soft money.
		Assert.Equal(new[] { "" + score, "+" + score * 2, "Medium", "2" }, new[] { "stars_count_Text", "total_num_Text", "easy_text", "level_X_numText" }.Select(TextOf));
		Assert.Equal(new[] { score, 2 }, new[] { PlayerPrefs.GetInt("gioScore02"), PlayerPrefs.GetInt("gioLevel") });
		Assert.Equal(new[] { score * 2, 2 }, new[] { progress.accumulatedSoftMoney, progress.accumulatedLevelMiniGame });

		Host.levelsLoaded.Clear();
		Click("continueRewardButton"); // from the minigames menu: play again
		Assert.True(Host.RunUntil(() => Host.levelsLoaded.LastOrDefault() == "giobattaGame", 3));
		Host.Frame();
		Click("pauseButton");
		Click("homePauseButton");
		Assert.True(Host.RunUntil(() => Host.levelsLoaded.LastOrDefault() == "gioSelectLevel", 3));
		// Going home from the pause menu leaves the stored best as it was.
		Assert.Equal(score, PlayerPrefs.GetInt("gioScore02"));
		Assert.Empty(Host.errors);
	}
	[Fact]
	public void GiobattaFuelDrainsWithSpeedThePumpRefillsItAndEmptyFuelCostsALifeTheLoadAndThePositionUntilTheRoundEnds()
	{
		Play("giobattaGame", p => p.gioLevel = 1);
		giobattaManager manager = GameObject.FindGameObjectWithTag("SM").GetComponent<giobattaManager>();
		Transform truck = GameObject.FindGameObjectWithTag("GameController").transform, pump = Find("pumpMarker").transform;
		GUIGiobattaIngame hud = GameObject.FindGameObjectWithTag("guiCam").GetComponent<GUIGiobattaIngame>();
		float fuel = manager.fuel;
		Host.Run(1);
		// Standing still drains fuel at 3 a second.
		Assert.Equal(fuel - 3, manager.fuel, 1); // standing: 3 a second
		Key(KeyCode.RightArrow);
		Host.Run(0.5f);
		fuel = manager.fuel;
		Host.Run(1);
		Assert.Equal(fuel - 1.6f, manager.fuel, 1); // at 4 a second: v²·0.1
		// The oil bar's x scale is fuel / 100, and the rounded clock appears among the texts
		// shown.
		Assert.Equal(manager.fuel / 100, hud.oilBarra.localScale.x, 2);
		Assert.Contains("" + Mathf.RoundToInt(manager.totalTime), Host.TextsShown());

		Package package = null; // one the block in the middle does not stand in the way of
		Assert.True(Host.RunUntil(() => (package = Object.FindObjectsOfType(typeof(Package)).Cast<Package>().FirstOrDefault(p => p.transform.position.z < -5.5f || p.transform.position.x < -2.5f)) != null, 10));
		DriveTo(truck, package.transform.position, package.transform.position.x < -2.5f);
		Assert.True(Host.RunUntil(() => manager.numPackages > 0, 1));
		manager.fuel = 30; // running low: the pumps call
		Host.Run(0.1f);
		// Low fuel raises the pump marker to y 0.8.
		Assert.Equal(0.8f, pump.position.y, 2);
		// From (-6, 0.5, 3), the truck keeps moving up through the pump.
		DriveTo(truck, new Vector3(-6, 0.5f, 3));
		fuel = manager.fuel;
		Host.Run(1.5f); // through the pump (z 4.5-7.5) at 4 a second: +50 a second
		// The range allows for the drain during the 1.5 s and for the time spent outside the pump.
		Assert.InRange(manager.fuel - fuel, 32, 36);
		// With fuel refilled the pump marker sinks again, and the load is kept.
		Assert.True(Host.RunUntil(() => pump.position.y < 0.7f, 2));
		Assert.True(hud.packages[0].activeSelf);

		manager.fuel = 1; // a while later, standing by the wall
		Assert.True(Host.RunUntil(() => manager.fuel <= 0, 1));
		Host.Frame();
		// Empty fuel shows outOfFuel; within 2.2 s a life is lost.
		Assert.True(Find("outOfFuel").activeSelf);
		Assert.True(Host.RunUntil(() => manager.life == 2, 2.2f));
		Host.Frame();
		// The lost life refills the tank to 100, drops the load, puts the truck back at its start
		// and leaves two hearts.
		Assert.Equal(new[] { 100f, 0 }, new[] { manager.fuel, manager.numPackages });
		Assert.False(hud.packages[0].activeSelf);
		Assert.Equal(new Vector3(-6, 0.5f, -6), truck.position);
		Assert.Contains("♥♥", Host.TextsShown());
		Assert.DoesNotContain("♥♥♥", Host.TextsShown());

		// Losing the last life ends the round: the reward screen comes within 3 s with life 0.
		manager.fuel = manager.life = 1; // the last life on the last drop
		Assert.True(Host.RunUntil(() => Find("rewardScreen") != null, 3));
		Assert.Equal(0, manager.life);
		Assert.True(Host.RunUntil(() => progress.accumulatedMiniGame == 2, 8));
		Assert.Empty(Host.errors);
	}

	/// <summary>
	/// Gives null when no ghost of that type exists; the component test uses Unity's bool
	/// conversion.
	/// </summary>
	static NavMeshAgent Ghost(System.Type type) { Component ghost = (Component)Object.FindObjectOfType(type); return ghost ? ghost.GetComponent<NavMeshAgent>() : null; }

	[Fact]
	public void GiobattaGhostsComeOnTheLevelsScheduleGreenWandersRedChasesAndScattersYellowHeadsAheadAndATouchCostsALife()
	{
		Play("giobattaGame", p => p.gioLevel = 3);
		float start = Time.time;
		giobattaManager manager = GameObject.FindGameObjectWithTag("SM").GetComponent<giobattaManager>();
		truckController truck = GameObject.FindGameObjectWithTag("GameController").GetComponent<truckController>();
		Transform t = truck.transform;
		NavMeshAgent green = Ghost(typeof(Pacman01)), red = null, yellow = null;
		// At the start of level 3 only the green ghost exists.
		Assert.Equal(new NavMeshAgent[] { null, null }, new[] { Ghost(typeof(PacmanRED)), Ghost(typeof(PacmanYellow)) });
		Key(KeyCode.UpArrow); // the truck drives up to the wall and waits there
		Vector3 point = green.destination;
		Assert.True(Host.RunUntil(() => Vector3.Distance(green.transform.position, point) < 1, 10)); // reached,
		// Once green reaches its point, it takes a new destination within 0.2 s.
		Assert.True(Host.RunUntil(() => Vector3.Distance(green.destination, point) > 1, 0.2f)); // then off to another random point

		Assert.True(Host.RunUntil(() => (red = Ghost(typeof(PacmanRED))) != null, 18));
		// Red appears 18 s into the round (within 0.1 s).
		Assert.InRange(Time.time - start, 18, 18.1f);
		PacmanRED redGhost = red.GetComponent<PacmanRED>();
		Assert.True(Host.RunUntil(() => redGhost.state == PacmamState.Chase && red.velocity.sqrMagnitude > 2, 5));
		Host.Frame();
		// While chasing, red's destination is 0.5 ahead of the truck, along its mesh's forward.
		Assert.True(Vector3.Distance(t.position + truck.mesh.forward * 0.5f, red.destination) < 0.01f);
		Assert.True(Host.RunUntil(() => redGhost.state == PacmamState.Scatter, 15));
		Host.Frame();
		// In scatter its destination is more than 1 unit from the truck.
		Assert.True(Vector3.Distance(t.position, red.destination) > 1);
		Assert.True(Host.RunUntil(() => Vector3.Distance(t.position, red.transform.position) < 1, 15));
		// Touching a ghost costs a life within 2.2 s.
		Assert.True(Host.RunUntil(() => manager.life == 2, 2.2f));

		Assert.True(Host.RunUntil(() => (yellow = Ghost(typeof(PacmanYellow))) != null, 36 - (Time.time - start)));
		// Yellow appears at 36 s.
		Assert.InRange(Time.time - start, 36, 36.1f);
		Host.Run(0.2f);
		// Yellow's destination is 5 units ahead of the truck.
		Assert.True(Vector3.Distance(t.position + truck.mesh.forward * 5, yellow.destination) < 0.01f);
		Assert.Empty(Host.errors);
	}
}
