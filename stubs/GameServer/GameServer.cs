// Stand-in for the game's own server, which keeps the players' villages: a friend's by its Facebook id, and a
// featured one. No network is reached: a village is the file <CALIMERO_SERVER_ROOT>/<id>.village (a tree written
// by LevelSerializer.SaveObjectTreeToFile); the featured village has the id "featured". An answer arrives
// AnswerSeconds after the request, as over a network. Not the game's code: the game's GameProgress asks it.
using System;
using System.IO;
using UnityEngine;

public static class GameServer
{
	/// <summary>How long the server takes to answer.</summary>
	public static float AnswerSeconds = 2;

	/// <summary>A pending answer: isDone once it has arrived; then text (the village) or error.</summary>
	public class Request
	{
		readonly float arrival = Time.realtimeSinceStartup + AnswerSeconds;
		readonly string text_, error_;
		internal Request(string text, string error) { text_ = text; error_ = error; }
		public bool isDone { get { return Time.realtimeSinceStartup >= arrival; } }
		public string text { get { return isDone ? text_ : null; } }
		public string error { get { return isDone ? error_ : null; } }
	}

	/// <summary>Asks for the village saved under id.</summary>
	public static Request GetVillage(string id)
	{
		string root = Environment.GetEnvironmentVariable("CALIMERO_SERVER_ROOT");
		string file = string.IsNullOrEmpty(root) ? null : Path.Combine(root, id + ".village");
		if (file == null || !File.Exists(file)) return new Request(null, "No village for " + id);
		return new Request(File.ReadAllText(file), null);
	}

	/// <summary>Asks for the featured village.</summary>
	public static Request GetFeaturedVillage() { return GetVillage("featured"); }
}
