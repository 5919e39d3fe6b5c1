// Test helper: a fresh player for each test, with its own data folder, and the game's statics cleared.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets a new instance and so its own data folder. Tests run one at a time because
/// Restart and Dispose reset statics that every test shares.
/// </summary>
public abstract class Game : IDisposable
{
	/// <summary>
	/// The "N" format gives 32 hex digits with no dashes, so no two instances share a folder under
	/// the temp path.
	/// </summary>
	protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "calimero-tests", Guid.NewGuid().ToString("N"));

	protected Game() { Restart(); }

	/// <summary>A new run of the player on the same data folder, as when the game is started again.</summary>
	protected void Restart()
	{
		Host.Reset(dataPath);
		// A fixed seed makes random choices, such as which mole rises, repeat from run to run.
		UnityEngine.Random.seed = 1;
		GameGlobal.Instance = null;
		// A test that stops during a load could leave this flag set for the next run.
		LevelSerializer.IsDeserializing = false;
		FacebookCombo.FakeReset();
		ElverixIAPMAnager.FakeReset();
		Scenes.Register();
	}

	/// <summary>A new game's Play: the main menu, then Play, until the village that Play loads stands.</summary>
	protected static void Play()
	{
		Host.LoadLevel("00Main_Calimero");
		Host.Run(1.2f);
		var menu = (mainScreenManager)Object.FindObjectOfType(typeof(mainScreenManager));
		Host.ClickOn(menu.playButton.gameObject, Camera.main);
		Xunit.Assert.True(Host.RunUntil(() => Application.loadedLevelName == "test_cam04", 5));
	}

	/// <summary>A new game's Play, with tutorial chain A's first dialog read through: it shows at popup level 100, a key
	/// press more than 1 s after each page turns it, and then the tutorial waits for the construct button at level 1.</summary>
	protected static void NewGame()
	{
		Play();
		GameProgress gp = GameGlobal.GetInstance().gameProgress;
		Xunit.Assert.True(Host.RunUntil(() => Host.TextsShown().Contains("tutorial01 page 1"), 5));
		Xunit.Assert.Equal(100, gp.currentPopUpLevel);
		// Bounded at 10 pages so a stuck dialog fails the assert below rather than looping. The
		// 1.2 s wait puts each press more than 1 s after the page turned, and the key goes down
		// and up in separate frames.
		for (int i = 0; i < 10 && gp.currentPopUpLevel != 1; i++) { Host.Run(1.2f); Host.KeyDown(KeyCode.Space); Host.Frame(); Host.KeyUp(KeyCode.Space); Host.Frame(); }
		Xunit.Assert.Equal(1, gp.currentPopUpLevel);
	}

	/// <summary>A building of the village as a save holds it: the prefab standing ready at a point.</summary>
	protected static Building Stand(string prefab, Vector3 at)
	{
		Building b = null;
		Host.Scene(() =>
		{
			b = ((GameObject)Object.Instantiate(Resources.Load(prefab))).GetComponent<Building>();
			b.transform.position = at;
			b.state = BuildingState.Ready;
		});
		return b;
	}

	/// <summary>The village that Play loads, as a save holds it once the tutorial is done: Calimero's and Gallatec's houses
	/// stand (at the tutorial's plates), so no tutorial chain starts.</summary>
	protected static void VillageAfterTutorial(float seconds = 2.5f)
	{
		LevelSerializer.IsDeserializing = false;
		Host.LoadLevel("test_cam04");
		// These are the tutorial's plates, so no tutorial chain starts.
		Stand("CalimeroHouse", new Vector3(30, 0, 6));
		Stand("GallatecHouse", new Vector3(26, 0, 16));
		Host.Run(seconds);
	}

	/// <summary>Drags a building by its "click" collider to a point on the ground, as a finger does.</summary>
	protected static void Drag(Building b, Vector3 to, Camera world)
	{
		Host.PressOn(b.transform.Find("click").gameObject, world);
		// The pauses between press, move and release make the gesture read as a hold and a drag,
		// not a tap.
		Host.Run(0.3f);
		Host.MoveMouse(world.WorldToScreenPoint(to));
		Host.Run(0.5f);
		Host.Release();
		Host.Run(1.5f);
	}

	public void Dispose()
	{
		// AnasVillageOnTheServer sets this for the length of a test. Clearing it keeps the next
		// test off a server folder that is deleted just below.
		Environment.SetEnvironmentVariable("CALIMERO_SERVER_ROOT", null);
		Host.Reset(dataPath);
		// Directory.Delete throws on a missing folder, hence the check. The true flag removes
		// everything inside.
		if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
	}
}
