// Stand-in for the Unity Serializer plugin: saves the level's stored objects into a string and loads them back.
// An object is stored when it carries a UniqueIdentifier (StoreInformation is one); see Snapshot.cs for what is
// written for it and how it is found or recreated on load, and Values.cs for the field values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Object = UnityEngine.Object;

public class UniqueIdentifier : MonoBehaviour
{
	public string Id = Guid.NewGuid().ToString();
}

public class StoreInformation : UniqueIdentifier { }

/// <summary>Runs a load: LoadSavedLevel returns it at once; LoadObjectTreeFromFile hands it to its callback with
/// Last = the restored root. showGUI would show the plugin's loading screen; this stand-in draws none.</summary>
public class LevelLoader : MonoBehaviour
{
	public GameObject Last;
	public bool showGUI = true;
}

public static class LevelSerializer
{
	public static bool IsDeserializing;
	/// <summary>Saved games by name. The game only clears it; SerializeLevel does not add to it.</summary>
	public static Dictionary<string, object> SavedGames = new Dictionary<string, object>();

	public static string SerializeLevel() { return SerializeLevel(false); }

	/// <summary>The level's name and every stored object of it (urgent changes nothing here: it is always done at once).</summary>
	public static string SerializeLevel(bool urgent)
	{
		Snapshot.Scene scene = Snapshot.Scene.Walk();
		List<GameObject> stored = scene.order.Where(g => g.GetComponent(typeof(UniqueIdentifier))).ToList();
		Snapshot.SendToScripts(stored, "OnSerializing");
		var doc = new JsonObject { ["level"] = Application.loadedLevelName, ["objects"] = Snapshot.Write(stored, scene) };
		return doc.ToJsonString();
	}

	/// <summary>Loads the saved level through Application.LoadLevel and restores its stored objects once it is there.</summary>
	public static LevelLoader LoadSavedLevel(string data)
	{
		JsonObject doc = JsonNode.Parse(data).AsObject();
		string level = (string)doc["level"];
		IsDeserializing = true;
		var before = new HashSet<GameObject>(Snapshot.Scene.Walk().order, ReferenceEqualityComparer.Instance);
		var go = new GameObject("LevelLoader");
		Object.DontDestroyOnLoad(go);
		LevelLoader loader = go.AddComponent<LevelLoader>();
		var marker = new GameObject("LevelSerializer loading " + level); // goes away with the old scene
		Application.LoadLevel(level);
		loader.StartCoroutine(RestoreLevel(loader, level, doc["objects"].AsArray(), marker, before));
		return loader;
	}

	static IEnumerator RestoreLevel(LevelLoader loader, string level, JsonArray objects, GameObject marker, HashSet<GameObject> before)
	{
		// The level is loaded at the end of a frame; when the marker is gone its objects exist and have had Awake.
		while (marker != null || Application.loadedLevelName != level) yield return null;
		GameObject[] restored = new GameObject[0];
		try
		{
			Snapshot.Scene scene = Snapshot.Scene.Walk();
			var matched = new HashSet<GameObject>(ReferenceEqualityComparer.Instance);
			restored = Snapshot.Restore(objects, scene, matched);
			// Stored objects the level built again but that were gone when the game was saved.
			foreach (GameObject g in scene.order)
				if (g && !matched.Contains(g) && !before.Contains(g) && g.GetComponent(typeof(UniqueIdentifier))) Object.Destroy(g);
			loader.Last = restored.LastOrDefault(g => g);
		}
		catch (Exception e) { Debug.LogException(e); }
		yield return null; // recreated objects get Start while IsDeserializing is still true
		IsDeserializing = false;
		Snapshot.SendToScripts(restored, "OnDeserialized");
		Object.Destroy(loader.gameObject);
	}

	/// <summary>Writes root and its stored descendants to persistentDataPath/filename.</summary>
	public static void SaveObjectTreeToFile(string filename, GameObject root)
	{
		Snapshot.Scene scene = Snapshot.Scene.Walk();
		string rootPath = scene.PathOf(root.transform);
		List<GameObject> stored = Snapshot.SelfAndDescendants(root.transform).Select(t => t.gameObject)
			.Where(g => g == root || g.GetComponent(typeof(UniqueIdentifier))).ToList();
		Snapshot.SendToScripts(stored, "OnSerializing");
		var doc = new JsonObject { ["root"] = rootPath, ["objects"] = Snapshot.Write(stored, scene) };
		string file = Path.Combine(Application.persistentDataPath, filename);
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		File.WriteAllText(file, doc.ToJsonString());
	}

	/// <summary>Recreates a saved tree as new objects (next to the objects it was saved from, which are left alone),
	/// then calls onComplete with a LevelLoader whose Last is the new root.</summary>
	public static void LoadObjectTreeFromFile(string filename, Action<LevelLoader> onComplete)
	{
		JsonObject doc = JsonNode.Parse(File.ReadAllText(Path.Combine(Application.persistentDataPath, filename))).AsObject();
		bool was = IsDeserializing;
		IsDeserializing = true;
		GameObject[] restored;
		try { restored = Snapshot.Restore(doc["objects"].AsArray(), Snapshot.Scene.Walk(), null); }
		finally { IsDeserializing = was; }
		Snapshot.SendToScripts(restored, "OnDeserialized");
		var go = new GameObject("LevelLoader");
		LevelLoader loader = go.AddComponent<LevelLoader>();
		loader.Last = restored.Length > 0 ? restored[0] : null;
		if (onComplete != null) onComplete(loader);
		Object.Destroy(go);
	}
}
