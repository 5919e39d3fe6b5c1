// The minigame select screens (all five games) with their how-to slides, whack-a-mole and memory cards.
using System.Linq;
using UnityEngine;
using Xunit;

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

	readonly GameProgress progress;

	public MinigamesATests()
	{
		LevelSerializer.IsDeserializing = false;
		progress = GameGlobal.GetInstance().gameProgress;
		Host.Frame();
	}

	static GameObject Find(string name) { return GameObject.Find(name); }
	static Camera Cam(string name) { return Find(name).GetComponent<Camera>(); }
	static string TextOf(string name) { return Find(name).GetComponent<TextMesh>().text; }
	static void Click(string button, string cam = "guiCam") { Host.ClickOn(Find(button), Cam(cam)); Host.Frame(); }
	void SetField(string name, object value) { typeof(GameProgress).GetField(name).SetValue(progress, value); }
	object Field(string name) { return typeof(GameProgress).GetField(name).GetValue(progress); }
	static GameObject Lock(int i) { return Find("level0" + (i + 1) + "Button").transform.Find("lock0" + i).gameObject; }
	void Load(string level) { Host.LoadLevel(level); Host.Frame(); }

	[Fact]
	public void SelectScreensSetTheLevelAndShowItsNameNumberBestScoreAndBadge()
	{
		foreach (var s in screens)
		{
			SetField(s.game + "Level", 3);
			SetField(s.game + "Score02", 7);
			SetField(s.game + "Score03", 4);
			Load(s.select);
			Assert.Equal(new[] { "Hard", "3", "4" }, new[] { TextOf("Easy_Text"), TextOf("level_X_num_Text"), TextOf("Stars_count_Text") });
			Assert.Equal("level03", Find("levelBadge").GetComponent<Renderer>().sharedMaterial.name);
			Assert.True(GameGlobal.GetInstance().mMusic.running);
			Assert.False(progress.loadingCam.enabled);
			Assert.False(Lock(1).activeSelf);

			Click("level02Button");
			Assert.Equal(2, Field(s.game + "Level"));
			Assert.Equal(new[] { "Medium", "2", "7" }, new[] { TextOf("Easy_Text"), TextOf("level_X_num_Text"), TextOf("Stars_count_Text") });
			Assert.False(Find("transparent02").GetComponent<Renderer>().enabled);
			Assert.True(Find("transparent03").GetComponent<Renderer>().enabled);
			Assert.Equal("textScaleUp", Find("Easy_Text_parent").GetComponent<Animator>().currentState);
			Click("level04Button");
			Assert.Equal(new[] { "Hard+", "4" }, new[] { TextOf("Easy_Text"), TextOf("level_X_num_Text") });
			Click("level01Button");
			Assert.Equal("Easy", TextOf("Easy_Text"));
			Assert.Equal("level03", Find("levelBadge").GetComponent<Renderer>().sharedMaterial.name);
		}
		Assert.Empty(Host.errors);
	}

	static TutorialMiniGames Tuto() { return Find("tutorial").GetComponent<TutorialMiniGames>(); }
	static void Swipe(float fromX, float toX)
	{
		Host.Touches(new Touch { position = new Vector2(fromX, 320), phase = TouchPhase.Began });
		Host.Frame();
		Host.Touches(new Touch { position = new Vector2(toX, 320), phase = TouchPhase.Moved });
		Host.Frame();
		Host.Touches(new Touch { position = new Vector2(toX, 320), phase = TouchPhase.Ended });
		Host.Frame();
	}
	static int Key(KeyCode key) { Host.KeyDown(key); Host.Frame(); Host.KeyUp(key); return Tuto().currentScreen; }
	static bool Asked(string level, float seconds = 3) { return Host.RunUntil(() => Host.levelsLoaded.Last() == level, seconds); }

	[Fact]
	public void PlayShowsTheHowToSlidesThatPageByKeysAndSwipesAndATopPressLoadsTheGame()
	{
		foreach (var s in screens)
		{
			Load(s.select);
			TutorialMiniGames tuto = Tuto();
			Click("playButton");
			Host.Run(0.7f);
			Assert.Equal(1, tuto.currentScreen);
			Assert.Equal(0, tuto.screens[1].localPosition.x, 2);
			Assert.False(Cam("guiCam").enabled);
			Assert.Equal(new[] { 2, 3, 3, 2, 1, 1 }, new[] { KeyCode.RightArrow, KeyCode.D, KeyCode.RightArrow, KeyCode.A, KeyCode.LeftArrow, KeyCode.LeftArrow }.Select(Key));
			Swipe(600, 400);
			Assert.Equal(2, tuto.currentScreen);
			Host.Frame();
			Assert.True(Find("g_click").GetComponent<AudioSource>().isPlaying);
			Host.Run(1);
			Assert.Equal(tuto.screens[2], tuto.screens.OrderBy(t => t.localPosition.z).First());
			Assert.Equal(0, tuto.screens[2].localPosition.x, 2);
			Swipe(400, 600);
			Assert.Equal(1, tuto.currentScreen);

			Host.Press(new Vector3(480, 500));
			Host.Frame();
			Host.Release();
			Assert.True(Asked(s.play));
			Assert.Single(Host.levelsLoaded, s.play);
			Assert.False(GameGlobal.GetInstance().mMusic.running);
			Host.levelsLoaded.Clear();
		}
	}

	[Fact]
	public void FromTheVillageLevelsAboveThePlayersLevelAreLockedAndTheirPlayDoesNothing()
	{
		progress.miniGameFromMainGUI = false;
		foreach (var s in screens)
		{
			progress.experience = progress.minExpWithLevel(s.unlock[1]) + 1;
			SetField(s.game + "Level", 4);
			Load(s.select);
			Assert.Equal(new[] { false, false, true }, new[] { 1, 2, 3 }.Select(i => Lock(i).activeSelf));
			Click("playButton");
			Host.Run(0.7f);
			Assert.Equal(0, Tuto().currentScreen);
			Click("level03Button");
			Click("playButton");
			Host.Run(0.7f);
			Assert.Equal(1, Tuto().currentScreen);
		}
	}

	[Fact]
	public void HomeGoesBackToTheMenuOrToTheSavedVillage()
	{
		progress.experience = 1;
		Load("memorySelectLevel");
		Assert.Null(Find("homeButton"));
		progress.experience = 0;
		foreach (var s in screens)
		{
			Load(s.select);
			Click("homeButton");
			Assert.True(Asked("00Main_Calimero"));
		}
		progress.miniGameFromMainGUI = false;
		PlayerPrefs.SetString("SavedGame", "{\"level\":\"test_cam04\",\"objects\":[]}");
		foreach (var s in screens)
		{
			Load(s.select);
			Click("homeButton");
			Assert.True(Asked("test_cam04"));
			Assert.Equal(1, progress.currentPopUpLevel);
		}
	}
}
