// Flappy, the mine cart and Giobatta's deliveries, played through their levels as a player would.
using System.Linq;
using UnityEngine;
using Xunit;

public class MinigamesBTests : Game
{
	GameProgress progress;

	/// <summary>The player has chosen the level of a game (as its select screen does) and the game's level is loaded.</summary>
	GameProgress Play(string levelName, System.Action<GameProgress> chooseLevel)
	{
		progress = GameGlobal.GetInstance().gameProgress;
		Host.Frame();
		chooseLevel(progress);
		Host.LoadLevel(levelName);
		Host.Frame();
		return progress;
	}

	static GameObject Find(string name) { return GameObject.Find(name); }
	static void Key(KeyCode key) { Host.KeyDown(key); Host.Frame(); Host.KeyUp(key); }

	[Fact]
	public void FlappyRunUpFillsTheTakeOffBarAndTakesOffWithTheLandingModeItReached()
	{
		Play("flappyGame", p => p.flappyLevel = 4);
		Transform bird = GameObject.FindGameObjectWithTag("GameController").transform, bar = Find("landingBar").transform;
		GameObject landingGui = bar.parent.gameObject;
		Assert.Equal(new[] { false, false, false, true }, new[] { "pj01", "pj02", "pj03", "pj04" }.Select(n => bird.Find(n).gameObject.activeSelf));
		Host.Run(1);
		Assert.Equal(0, bird.position.x, 3);
		Assert.True(bird.GetComponentInChildren<Animation>().IsPlaying("Idle"));

		Key(KeyCode.Space);
		Host.Frame();
		Assert.True(bird.position.x > 0);
		Assert.True(bird.GetComponentInChildren<Animation>().IsPlaying("RunFly"));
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
			if (bar.localScale.y != shown) numKeys = shown + (bar.localScale.y - shown) * 3;
			shown = bar.localScale.y;
			if (numKeys < 6.2f) Key(KeyCode.Space); else Host.Frame();
		}
		Host.Frame();
		Assert.False(landingGui.activeSelf);
		float y = bird.position.y;
		Host.Run(1);
		Assert.Equal(10, bird.position.y - y, 0);
		Assert.True(bird.GetComponentInChildren<Animation>().IsPlaying("Fly"));
	}

	[Fact]
	public void MineCartLaunchesAtSpeed25AndTheCameraStartsFollowing()
	{
		Play("carretaGame02", p => p.mineCartLevel = 2);
		CarretaController cart = GameObject.FindGameObjectWithTag("GameController").GetComponent<CarretaController>();
		Transform cam = Camera.main.transform;
		Assert.Equal(new[] { false, true, false, false }, cart.pjObjects.Select(o => o.activeSelf));
		Host.Run(1.2f);
		Assert.True(cart.caliAnims[1].IsPlaying("Start"));
		Assert.True(cart.transform.position.x < 1);
		Assert.True(Host.RunUntil(() => cart.punchAnim.GetBool("start"), 2));
		Assert.True(Host.RunUntil(() => Host.TextsShown().Contains("Speed 25"), 1));
		Vector3 camAt = cam.position;
		Host.Run(1);
		Assert.InRange(cart.transform.position.x, 20, 30);
		Assert.Equal(0.5f, cart.transform.position.y, 1);
		Assert.True(cam.position.x > camAt.x + 10);
		Assert.True(Find("speed01").GetComponent<Renderer>().enabled);
		Assert.Empty(Host.errors);
	}

	/// <summary>Steers the truck with the arrow keys: along x until level with the target, then along z to it.</summary>
	static void DriveTo(Transform truck, Vector3 target)
	{
		Key(target.x > truck.position.x ? KeyCode.RightArrow : KeyCode.LeftArrow);
		Assert.True(Host.RunUntil(() => Mathf.Abs(target.x - truck.position.x) < 0.3f, 10));
		Key(target.z > truck.position.z ? KeyCode.UpArrow : KeyCode.DownArrow);
		Assert.True(Host.RunUntil(() => Mathf.Abs(target.z - truck.position.z) < 0.3f, 10));
	}

	[Fact]
	public void GiobattaPicksUpAPackageAndDeliversItAtTheDestination()
	{
		Play("giobattaGame", p => p.gioLevel = 1);
		giobattaManager manager = GameObject.FindGameObjectWithTag("SM").GetComponent<giobattaManager>();
		Transform truck = GameObject.FindGameObjectWithTag("GameController").transform;
		GUIGiobattaIngame hud = GameObject.FindGameObjectWithTag("guiCam").GetComponent<GUIGiobattaIngame>();
		Assert.Equal(new Vector3(-6, 0.5f, -6), truck.position);
		Assert.True(Find("level01").activeSelf);
		Assert.Null(Find("level02"));
		Assert.Contains("♥♥♥", Host.TextsShown());
		Assert.True(Host.RunUntil(() => Object.FindObjectsOfType(typeof(Package)).Length >= 2, 5));

		Package package = Object.FindObjectsOfType(typeof(Package)).Cast<Package>().Last();
		DriveTo(truck, package.transform.position);
		Assert.True(Host.RunUntil(() => !package, 1));
		Assert.True(manager.numPackages >= 1);
		Assert.True(hud.packages[0].activeSelf);
		DriveTo(truck, new Vector3(6, 0.5f, -6));
		Assert.True(Host.RunUntil(() => manager.startsCount > 0, 1)); // with any picked up on the way
		Assert.Equal(0, manager.numPackages);
		Assert.Contains("+" + manager.startsCount, Host.TextsShown());
		Assert.Equal("" + manager.startsCount, hud.estrellasText.text);
		Assert.False(hud.packages[0].activeSelf);
		Assert.True(manager.fuel < 100);
		// The first package, laid before the generator has its sounds (GiobattaGenerator.cs:33 vs :35), throws on the
		// stand-in, whose navigation area holds every point (the origin too).
		Assert.All(Host.errors, e => Assert.Contains("GiobattaGenerator.generateOne", e));
	}
}
