// Save and resume through the village that Play loads: what a load brings back, the time away after a restart,
// minigame winnings on the way home, the music after a round, and moving a road.
using System;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

public class SaveTests : Game
{
	/// <summary>
	/// Looked up on every use, so after Restart a test reads the progress of the running game
	/// rather than a reference it kept from before.
	/// </summary>
	static GameProgress progress { get { return GameGlobal.GetInstance().gameProgress; } }
	static InGameGUI hud { get { return GameObject.FindGameObjectWithTag("guiCam").GetComponent<InGameGUI>(); } }
	static Camera Cam(string tag) { return GameObject.FindGameObjectWithTag(tag).GetComponent<Camera>(); }
	/// <summary>
	/// The 0.2 s run lets the button's response land before the next step looks at the result.
	/// </summary>
	static void Click(string name, Camera cam) { Host.ClickOn(GameObject.Find(name), cam); Host.Run(0.2f); }

	/// <summary>Build on the HUD, then the building's tile (on its tab, if given): it waits to be placed.</summary>
	static Building Buy(string prefab, string tab = null)
	{
		Click("constructButton", hud.imGameGUICam);
		Host.Run(3);
		Camera shop = Cam("guiConstruct");
		if (tab != null) Click(tab, shop);
		Click("tile_" + prefab, shop);
		Host.Run(3.5f);
		// lastBuilding is whatever the tile just spawned, so this is only the bought building if
		// nothing else was built in between.
		return progress.lastBuilding.GetComponent<Building>();
	}

	[Fact]
	public void AGameSavedWithThePauseMenuOpenAnswersTheHudAfterARestart()
	{
		VillageAfterTutorial();
		Click("pauseButton", hud.imGameGUICam);
		// The open pause menu holds the popup level at 5; the save made under it must not bring
		// that level back and keep the HUD shut.
		Assert.Equal(5, progress.currentPopUpLevel);
		Restart();
		Play();
		// The HUD is only touched once the saved village has finished loading, since objects
		// looked up earlier may be replaced by the load.
		Assert.True(Host.RunUntil(() => !LevelSerializer.IsDeserializing, 3));
		Host.Run(2);
		Click("constructButton", hud.imGameGUICam);
		Assert.True(Host.RunUntil(() => Cam("guiConstruct").enabled, 3));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void AWorkshopUnderConstructionResumesAfterARestartAtTheTimeAwayOnce()
	{
		VillageAfterTutorial();
		Building shop = Buy("Workshop");
		Drag(shop, new Vector3(-10, 0, -18), Camera.main);
		Click("okEditButton", hud.imGameGUICam);
		Assert.True(Host.RunUntil(() => shop.state == BuildingState.Construct, 20));
		Host.Pause(true);
		// Set while paused so that the resume measures the 5 s from this time. The "R" format is
		// what the replacement below searches for in the save.
		progress.lastTime = DateTime.Now.AddSeconds(-5).ToString("R");
		Host.Pause(false); // a resume after 5 s away
		Host.Run(3);
		Click("pauseButton", hud.imGameGUICam);
		// Read after the pause click, which writes the save, so this is the time the save holds.
		float saved = shop.currentTimeToConstruct;
		string save = PlayerPrefs.GetString("SavedGame");
		// This works only while the save string holds lastTime verbatim in the same "R" text;
		// otherwise the replace changes nothing and the range below fails.
		PlayerPrefs.SetString("SavedGame", save.Replace(progress.lastTime, DateTime.Now.AddSeconds(-10).ToString("R"))); // saved 10 s ago
		Restart();
		Play();
		Assert.True(Host.RunUntil(() => !LevelSerializer.IsDeserializing, 3));
		shop = GameObject.FindGameObjectWithTag("Workshop").GetComponent<Building>();
		Host.Run(2);
		Assert.InRange(shop.currentTimeToConstruct, saved + 10, saved + 15); // 10 s away, 2 s played, and the real time the restart takes
		Assert.Empty(Host.errors);
	}

	/// <summary>From Calimero's house to the mine cart's levels.</summary>
	static void ToTheMinecart()
	{
		VillageAfterTutorial();
		progress.experience = 10;
		Host.ClickOn(GameObject.FindGameObjectWithTag("CalimeroHouse").transform.Find("click").gameObject, Camera.main);
		Host.Run(1);
		Click("specialButton", hud.imGameGUICam);
		Assert.True(Host.RunUntil(() => Application.loadedLevelName == "carretaSelectLevel", 3));
		Host.Run(1);
	}

	[Fact]
	public void AMinigamesWinningsDropAtItsHouseOnTheWayBackAndArePaid()
	{
		ToTheMinecart();
		progress.accumulatedSoftMoney = 6; // a round won, as the mine cart's end sets it (GUICarreta.cs:386-390)
		progress.accumulatedMiniGame = progress.accumulatedLevelMiniGame = 1;
		Click("homeButton", Cam("guiCam"));
		Assert.True(Host.RunUntil(() => Application.loadedLevelName == "test_cam04", 3));
		Obj_Reward drop = null;
		// The assignment inside the condition keeps the reward found, and the wait ends as soon as
		// it is not null.
		Assert.True(Host.RunUntil(() => drop = (Obj_Reward)Object.FindObjectOfType(typeof(Obj_Reward)), 8));
		Assert.Equal(GameObject.FindGameObjectWithTag("CalimeroHouse").transform.position, drop.transform.position);
		// 16 is the village's starting 10 plus the 6 won.
		Assert.True(Host.RunUntil(() => progress.soft_money == 16, 5));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void TheVillageMusicIsHeardAgainAfterAMinigameRoundAndContinue()
	{
		ToTheMinecart();
		Click("playButton", Cam("guiCam"));
		Host.Run(0.7f);
		Host.Press(new Vector3(480, 500)); // the ride: the music stops
		Host.Frame();
		Host.Release();
		Assert.True(Host.RunUntil(() => Application.loadedLevelName == "carretaGame02", 3));
		Host.Run(3);
		for (int i = 0; i < 2; i++) { Host.KeyDown(KeyCode.D); Host.Frame(); Host.KeyUp(KeyCode.D); Host.Frame(); } // full speed to the track's end
		Assert.True(Host.RunUntil(() => GameObject.Find("rewardScreen") && progress.accumulatedMiniGame == 1, 40, 1 / 15f));
		Click("continueRewardButton", Cam("guiCam"));
		Assert.True(Host.RunUntil(() => Application.loadedLevelName == "test_cam04", 3));
		loopMusic music = GameGlobal.GetInstance().mMusic;
		Host.Run(3);
		// Volume 1 is required as well, so a loop still faded out from the ride does not count as
		// heard.
		Assert.Contains(new[] { music.baseA, music.baseB, music.base01, music.base02 }, s => s.isPlaying && s.volume == 1);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ARoadMovedAwayFromItsNeighbourIsPutBackOnFreeGround()
	{
		VillageAfterTutorial();
		Camera gui = hud.imGameGUICam;
		Drag(Buy("Road", "section03"), new Vector3(10, 0, -18), Camera.main);
		Click("okEditButton", gui);
		Host.Run(1);
		// After the first road is confirmed, another road is offered at once, and lastBuilding now
		// points to it.
		Building road = progress.lastBuilding.GetComponent<Building>(); // put beside the first
		Click("okEditButton", gui);
		Host.Run(1);
		Click("cancelEditButton", gui); // no third
		Host.Run(1);
		Click("constructEditButton", gui);
		Host.Run(0.5f);
		Host.ClickOn(road.transform.Find("click").gameObject, Camera.main);
		Host.Run(1);
		Drag(road, new Vector3(0, 0, -18), Camera.main);
		Click("closeEditRemoveButton", gui);
		Host.Run(0.5f);
		Assert.False(GameObject.FindGameObjectWithTag("CamMove").GetComponent<MoveObject>().inEditMode);
		Assert.Equal(new Vector3(0, 0, -18), road.transform.position);
		// The placing marker hidden shows the road settled where it was dropped, not left waiting
		// for a free spot.
		Assert.False(road.placingObject.gameObject.activeSelf);
		Assert.Empty(Host.errors);
	}
}
