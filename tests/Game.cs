// Test helper: a fresh player for each test, with its own data folder, and the game's statics cleared.
using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public abstract class Game : IDisposable
{
	protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "calimero-tests", Guid.NewGuid().ToString("N"));

	protected Game() { Restart(); }

	/// <summary>A new run of the player on the same data folder, as when the game is started again.</summary>
	protected void Restart()
	{
		Host.Reset(dataPath);
		UnityEngine.Random.seed = 1;
		GameGlobal.Instance = null;
		LevelSerializer.IsDeserializing = false;
		FacebookCombo.FakeReset();
		ElverixIAPMAnager.FakeReset();
		Scenes.Register();
	}

	/// <summary>Drags a building by its "click" collider to a point on the ground, as a finger does.</summary>
	protected static void Drag(Building b, Vector3 to, Camera world)
	{
		Host.PressOn(b.transform.Find("click").gameObject, world);
		Host.Run(0.3f);
		Host.MoveMouse(world.WorldToScreenPoint(to));
		Host.Run(0.5f);
		Host.Release();
		Host.Run(1.5f);
	}

	public void Dispose()
	{
		Host.Reset(dataPath);
		if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
	}
}
