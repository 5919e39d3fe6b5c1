// Starts Calimero as Unity's desktop player would: the first level, then each level the game loads, printing
// the levels loaded and the texts shown, until the main menu stands.
using System;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		Host.Reset();
		Scenes.Register();
		Host.LoadLevel("_DownloadOBB");
		int printedLevels = 0;
		string lastTexts = null;
		bool drewBackground = false;
		bool menuReady = Host.RunUntil(() =>
		{
			while (printedLevels < Host.levelsLoaded.Count) Console.WriteLine("level loaded: " + Host.levelsLoaded[printedLevels++]);
			string texts = string.Join(" | ", Host.TextsShown());
			if (texts != lastTexts && texts.Length > 0) Console.WriteLine("shown: " + texts);
			lastTexts = texts;
			if (Application.loadedLevelName == "_DownloadOBB" && GUI.drawn.Count > 0 && !drewBackground)
			{
				drewBackground = true;
				Console.WriteLine("drawn: " + GUI.drawn[0].Value.name);
			}
			var fade = GameObject.FindGameObjectWithTag("transNegro");
			return Application.loadedLevelName == "00Main_Calimero" && fade && !fade.GetComponent<TransNegro>().isBlack
				&& GameGlobal.GetInstance().mMusic.running;
		}, 60);
		foreach (string e in Host.errors.Distinct()) Console.Error.WriteLine("error: " + e);
		Console.WriteLine(menuReady ? "main menu ready" : "main menu not reached");
		return menuReady ? 0 : 1;
	}
}
