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
}
