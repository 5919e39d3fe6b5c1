// Stand-in for the Google Play OBB Downloader plugin's GooglePlayDownloader (in the game's modified form,
// which adds GetMainOBBPath_ifNoExist and resetPath). A device service: on this desktop stand-in there is
// no external storage and no Google Play. The "expansion folder" is a folder under
// Application.persistentDataPath; the main/patch .obb files are found there only if they exist (the game
// writes the main one itself when it downloads from its own server, or a test places it); FetchOBB starts
// no download, so nothing appears by itself. File names follow the game's own server URL
// (_DownloadOBB.serverUrl ".../main.2.com.example.game.obb": version 2, package com.example.game).
using System.IO;
using UnityEngine;

public static class GooglePlayDownloader
{
	const string Package = "com.example.game";
	const string VersionCode = "2";
	const string MainFileName = "main." + VersionCode + "." + Package + ".obb";
	const string PatchFileName = "patch." + VersionCode + "." + Package + ".obb";

	static string cachedPath;     // the expansion folder, as last worked out
	static string cachedFrom;     // the persistentDataPath it was worked out from

	/// <summary>The expansion-file folder: &lt;persistentDataPath&gt;/Android/obb/com.example.game.
	/// Worked out once and kept until resetPath() (or until persistentDataPath changes). Not created here.</summary>
	public static string GetExpansionFilePath()
	{
		string root = Application.persistentDataPath;
		if (cachedPath == null || cachedFrom != root)
		{
			cachedFrom = root;
			cachedPath = Path.Combine(root, "Android", "obb", Package);
		}
		return cachedPath;
	}

	/// <summary>The main .obb file's path in expansionFilePath when that file exists, else null.</summary>
	public static string GetMainOBBPath(string expansionFilePath)
	{
		return Existing(expansionFilePath, MainFileName);
	}

	/// <summary>The patch .obb file's path in expansionFilePath when that file exists, else null.</summary>
	public static string GetPatchOBBPath(string expansionFilePath)
	{
		return Existing(expansionFilePath, PatchFileName);
	}

	/// <summary>Where the main .obb file is (or would be) in expansionFilePath, whether or not it exists.</summary>
	public static string GetMainOBBPath_ifNoExist(string expansionFilePath)
	{
		if (expansionFilePath == null) return null;
		return Path.Combine(expansionFilePath, MainFileName);
	}

	/// <summary>Asks Google Play for the expansion files. There is no Google Play here: nothing is started
	/// and no file will appear because of it. The request is only counted (FetchOBBRequests).</summary>
	public static void FetchOBB()
	{
		FetchOBBRequests++;
	}

	/// <summary>Forgets the cached expansion folder; the next GetExpansionFilePath works it out again.</summary>
	public static void resetPath()
	{
		cachedPath = null;
		cachedFrom = null;
	}

	/// <summary>Stand-in only (not plugin API): how many times FetchOBB was called.</summary>
	public static int FetchOBBRequests { get; private set; }

	static string Existing(string folder, string fileName)
	{
		if (folder == null) return null;
		string path = Path.Combine(folder, fileName);
		return File.Exists(path) ? path : null;
	}
}
