// The game's start and the ground every screen stands on: the global state, translation, fades, music, buttons.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Covers the start-up scenes and the shared objects every screen uses: GameGlobal and its
/// GameProgress, Translate, loopMusic, the black fade and GenericButton.
/// </summary>
public class StartTests : Game
{
	static TransNegro Fade() { return GameObject.FindGameObjectWithTag("transNegro").GetComponent<TransNegro>(); }

	[Fact]
	public void StartGoesFromTheObbCheckThroughTheSplashToTheMainMenu()
	{
		// The OBB check scene draws only its background for a while, then loads the splash by
		// itself.
		Host.LoadLevel("_DownloadOBB");
		Host.Run(4);
		Assert.Equal("_DownloadOBB", Application.loadedLevelName);
		Assert.Equal("background", GUI.drawn.Single().Value.name);
		Assert.True(Host.RunUntil(() => Application.loadedLevelName == "000splash", 2));
		Host.Frame();
		// Translate returns "Init" here, just as it returns any key it does not hold.
		Assert.Equal("Init", GameGlobal.GetInstance().mTranslate.translate("Init"));
		Assert.True(Host.RunUntil(() => Application.loadedLevelName == "00Main_Calimero", 5));
		// The main menu counts as ready once the fade has cleared and the music runs.
		Assert.True(Host.RunUntil(() => !Fade().isBlack && GameGlobal.GetInstance().mMusic.running, 5));
		Assert.Equal(new[] { "_DownloadOBB", "000splash", "00Main_Calimero" }, Host.levelsLoaded);
		Assert.Contains("Play", Host.TextsShown());
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void GameGlobalKeepsTheSceneSingletonElseMakesOneFromResources()
	{
		GameObject sceneSingleton = null;
		// When the scene carries its own GameGlobal prefab, GetInstance adopts that object and its
		// GameProgress.
		Host.Scene(() => sceneSingleton = Scenes.GameGlobalPrefab());
		Assert.Same(sceneSingleton, GameGlobal.GetInstance().singletonObject);
		Assert.Same(sceneSingleton.GetComponent<GameProgress>(), GameGlobal.GetInstance().gameProgress);

		// After Restart there is no scene singleton, so GetInstance builds "00_GameGlobal" at (0,
		// 10, 0) with Translate and loopMusic on it. Later calls return the same instance.
		Restart();
		GameGlobal global = GameGlobal.GetInstance();
		Assert.Equal("00_GameGlobal", global.singletonObject.name);
		Assert.Equal(new Vector3(0, 10, 0), global.singletonObject.transform.position);
		Assert.Same(global.singletonObject.GetComponent<Translate>(), global.mTranslate);
		Assert.Same(global.singletonObject.GetComponent<loopMusic>(), global.mMusic);
		Assert.Same(global, GameGlobal.GetInstance());
	}

	[Fact]
	public void ProgressLoadsWhatAnEarlierRunSaved()
	{
		GameProgress progress = GameGlobal.GetInstance().gameProgress;
		// One frame lets the progress load before isReady is checked.
		Host.Frame();
		Assert.True(progress.isReady);
		Assert.Equal(1, progress.moleLevel);
		progress.moleLevel = 3;
		progress.moleScore02 = 120;
		// saveData_mole and saveData_gio write their values, and the language is set straight in
		// PlayerPrefs. After Restart all three come back, while the unsaved flappyLevel stays 1
		// and hard_money stays 10.
		progress.saveData_mole();
		progress.gioScore04 = 7;
		progress.saveData_gio();
		PlayerPrefs.SetString("mForcedLanguage", "Italian");

		Restart();
		progress = GameGlobal.GetInstance().gameProgress;
		Host.Frame();
		Assert.Equal(3, progress.moleLevel);
		Assert.Equal(120, progress.moleScore02);
		Assert.Equal(7, progress.gioScore04);
		Assert.Equal(1, progress.flappyLevel);
		Assert.Equal("Italian", progress.mForcedLanguage);
		Assert.Equal(10, progress.hard_money);
	}

	[Fact]
	public void LevelCurveTimesAndReset()
	{
		GameProgress progress = GameGlobal.GetInstance().gameProgress;
		Host.Frame();
		// The thresholds grow by 50, 100, 200 and 400. So 49 is level 1, 50 is level 2, 149 is
		// still level 2 and 150 is level 3.
		Assert.Equal(new[] { 0f, 50, 150, 350, 750 }, Enumerable.Range(1, 5).Select(progress.minExpWithLevel));
		Assert.Equal(new[] { 1, 2, 2, 3, 4 }, new[] { 49, 50, 149, 150, 350 }.Select(progress.levelWithExp));
		progress.experience = 200;
		Assert.Equal(3, progress.getLevel());
		Assert.Equal(3, progress.level);
		// 3725 s is 3600 + 120 + 5, that is 1 h, 2 min and 5 s.
		Assert.Equal("1H 2M 5S", progress.toHHMMSS(3725));

		progress.soft_money = 500;
		progress.memoryLevel = 4;
		progress.currentPopUpLevel = 3;
		// The frame after RestoreInitValues lets the reset values settle before they are checked.
		progress.RestoreInitValues();
		Host.Frame();
		Assert.Equal(10, progress.soft_money);
		Assert.Equal(0, progress.experience);
		Assert.Equal(1, progress.memoryLevel);
		Assert.Equal(0, progress.currentPopUpLevel);
		Assert.Equal(1, progress.doubleExperience);
	}

	[Fact]
	public void TranslateAnswersFromTheShippedTableInTheChosenLanguage()
	{
		Translate translate = GameGlobal.GetInstance().mTranslate;
		GameProgress progress = GameGlobal.GetInstance().gameProgress;
		// Before the first frame, no table is loaded and translate answers null.
		Assert.Null(translate.translate("Easy"));
		Host.Frame();
		Assert.Equal("Medium", translate.translate("Medium"));
		Assert.Equal("Do you want to\nconnect to Facebook?", translate.translate("Facebook_text_connect"));
		Assert.Equal("no such key", translate.translate("no such key"));
		// An empty key gives null, while an unknown key comes back unchanged.
		Assert.Null(translate.translate(""));

		// With French as the system language and no forced language, the key comes back as it is.
		// Forcing English gives the text, and with "none" forced and Polish as the system language
		// the English text is given too.
		Host.systemLanguage = SystemLanguage.French;
		Assert.Equal("Facebook_text_connect", translate.translate("Facebook_text_connect"));
		progress.mForcedLanguage = "English";
		Assert.Equal("Do you want to\nconnect to Facebook?", translate.translate("Facebook_text_connect"));
		progress.mForcedLanguage = "none";
		Host.systemLanguage = SystemLanguage.Polish;
		Assert.Equal("Do you want to\nconnect to Facebook?", translate.translate("Facebook_text_connect"));
	}

	[Fact]
	public void FadesDriveTheTransitionAnimationAndIsBlack()
	{
		TransNegro fade = null;
		// autoPlay is off, so the fade only moves when one of the coroutines below is started.
		Host.Scene(() => { fade = Scenes.Fade(); fade.autoPlay = false; });
		Host.Frame();
		Assert.True(fade.isBlack);
		Assert.True(fade.mRender.enabled);

		// BlackToNormal is still black after half a second and clears within the next second. A
		// little later the renderer and camera are switched off.
		fade.StartCoroutine(fade.BlackToNormal());
		Host.Run(0.5f);
		Assert.True(fade.isBlack);
		Assert.True(Host.RunUntil(() => !fade.isBlack, 1));
		Host.Run(0.6f);
		Assert.False(fade.mRender.enabled);
		Assert.False(fade.mCamera.enabled);

		// NormalToBlack turns the renderer on at once but only counts as black once the fade ends.
		fade.StartCoroutine(fade.NormalToBlack());
		Host.Run(0.3f);
		Assert.False(fade.isBlack);
		Assert.True(fade.mRender.enabled);
		Assert.True(Host.RunUntil(() => fade.isBlack, 2));
		Host.Run(0.5f);
		Assert.True(fade.mRender.enabled && fade.mCamera.enabled); // and stays black

		// ForceWhite clears at once, with no fade.
		fade.StartCoroutine(fade.ForceWhite());
		Host.Run(0.2f);
		Assert.False(fade.isBlack);
		Assert.False(fade.mRender.enabled);

		fade.StartCoroutine(fade.NormalToBlackToNormal());
		Assert.True(Host.RunUntil(() => fade.isBlack, 2));
		Assert.True(Host.RunUntil(() => !fade.isBlack, 3));
		Assert.False(fade.mRender.enabled);

		// ForceBlack started in the middle of BlackToNormal wins: two seconds later the screen is
		// still black.
		fade.StartCoroutine(fade.BlackToNormal());
		Host.Run(0.2f);
		fade.StartCoroutine(fade.ForceBlack());
		Host.Run(2);
		Assert.True(fade.isBlack);
		Assert.True(fade.mRender.enabled);
	}

	[Fact]
	public void MusicPlaysTheBaseLoopsAndStopFadesThemOut()
	{
		loopMusic music = GameGlobal.GetInstance().mMusic;
		// mStart sets running before its first frame runs.
		music.StartCoroutine(music.mStart());
		Assert.True(music.running);
		Host.Frame();
		Assert.True(music.baseA.isPlaying || music.baseB.isPlaying);
		Host.Run(8);
		Assert.Contains(new[] { music.baseA, music.baseB, music.base01, music.base02 }, s => s.isPlaying);

		// Stop clears running at once. Within a second, all four loops are stopped at zero volume.
		music.StartCoroutine(music.Stop());
		Assert.False(music.running);
		Host.Run(1);
		Assert.All(new[] { music.baseA, music.baseB, music.base01, music.base02 }, s => { Assert.False(s.isPlaying); Assert.True(s.volume <= 0); });
	}

	[Fact]
	public void ButtonsFireOnReleaseOverThemAndOnlyWhenAllowed()
	{
		Camera cam = null;
		GenericButton button = null;
		Host.Scene(() =>
		{
			cam = Scenes.GuiCamera("cam");
			Scenes.Sound("g_click", null, "g_click");
			button = Scenes.Button("button", cam, null, new Vector3(3, 2, 0), 1);
		});
		GameProgress progress = GameGlobal.GetInstance().gameProgress;
		int clicks = 0, presses = 0;
		button.clickDelegate += () => clicks++;
		button.start_clickDelegate += () => presses++;
		Host.Frame();
		// Clicks the button with the test camera, runs a frame and returns the running count of
		// clicks.
		System.Func<int> click = () => { Host.ClickOn(button.gameObject, cam); Host.Frame(); return clicks; };

		// A press fires start_clickDelegate at once and the button shrinks while held, but the
		// click only fires on release.
		Host.PressOn(button.gameObject, cam);
		Host.Frame();
		Assert.Equal(1, presses);
		Assert.True(button.isPressed);
		Host.Run(0.5f);
		Assert.True(button.transform.localScale.x < 1);
		Host.Release();
		Host.Run(0.1f);
		Assert.Equal(1, clicks);
		Assert.False(button.isPressed);

		Host.PressOn(button.gameObject, cam);
		Host.Frame();
		// Moving off the button before the release cancels the click.
		Host.MoveMouse(Vector3.zero);
		Host.Release();
		Host.Run(0.1f);
		Assert.Equal(1, clicks);

		// A popup level of 2 blocks the click, and so do invalidateButton, a disabled camera and
		// two touches. Only the final click counts, which brings the total to 2.
		progress.currentPopUpLevel = 2;
		Assert.Equal(1, click());
		progress.currentPopUpLevel = 1;
		button.invalidateButton = true;
		Assert.Equal(1, click());
		button.invalidateButton = false;
		cam.enabled = false;
		Assert.Equal(1, click());
		cam.enabled = true;
		Host.Touches(new Touch { fingerId = 0 }, new Touch { fingerId = 1 });
		Assert.Equal(1, click());
		Host.Touches();
		Assert.Equal(2, click());
	}
}
