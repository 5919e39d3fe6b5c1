// Stand-in for the Unity Serializer plugin: what a saved object holds and how it is put back.
// Written per stored object: name, path (each level "name[i]", i = its rank among same-named siblings), the Resources
// prefab it came from (name before "(Clone)", else a script's prefabName, when Resources.Load finds it), tag, layer,
// activeSelf, local position/rotation/scale, and for each MonoBehaviour its type, enabled and stored fields.
// On load an entry is matched to the object at its path (not to a run-time copy "...(Clone)": the plugin matches by Id,
// and a copy has a new one); if there is none it is recreated under the object at its
// parent path: from its prefab's root without the prefab's children (only sub-objects that are themselves saved are
// kept: the game's scripts graft a fresh prefab's children on restored objects), or as an empty object. New objects
// stay inactive until their scripts and fields are in place, so they wake up seeing the restored state.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using UnityEngine;
using Object = UnityEngine.Object;

internal static class Snapshot
{
	/// <summary>The scene's objects, active or not, from their root objects down, depth first.</summary>
	internal sealed class Scene
	{
		internal readonly List<GameObject> order = new List<GameObject>();
		internal readonly Dictionary<GameObject, string> path = new Dictionary<GameObject, string>(ReferenceEqualityComparer.Instance);
		internal readonly Dictionary<string, GameObject> byPath = new Dictionary<string, GameObject>();

		internal static Scene Walk()
		{
			var s = new Scene();
			var roots = Resources.FindObjectsOfTypeAll(typeof(Transform)).Cast<Transform>().Select(t => t.root).Distinct();
			foreach (var seg in Segments(roots)) s.Add(seg.Key, seg.Value);
			return s;
		}

		void Add(Transform t, string p)
		{
			if (path.ContainsKey(t.gameObject)) return;
			order.Add(t.gameObject); path[t.gameObject] = p; byPath[p] = t.gameObject;
			foreach (var seg in Segments(t.Cast<Transform>())) Add(seg.Key, p + "/" + seg.Value);
		}

		internal string PathOf(Transform t)
		{
			string p;
			if (path.TryGetValue(t.gameObject, out p)) return p;
			if (t.parent == null) return t.name + "[0]";
			return PathOf(t.parent) + "/" + Segments(t.parent.Cast<Transform>()).First(s => s.Key == t).Value;
		}
	}

	internal static IEnumerable<KeyValuePair<Transform, string>> Segments(IEnumerable<Transform> siblings)
	{
		var count = new Dictionary<string, int>();
		foreach (Transform t in siblings)
		{
			int n;
			count.TryGetValue(t.name, out n);
			count[t.name] = n + 1;
			yield return new KeyValuePair<Transform, string>(t, t.name + "[" + n + "]");
		}
	}

	static string ParentPath(string p) { int i = p.LastIndexOf('/'); return i < 0 ? null : p.Substring(0, i); }

	internal static IEnumerable<Transform> SelfAndDescendants(Transform t)
	{
		yield return t;
		foreach (Transform c in t)
			foreach (Transform d in SelfAndDescendants(c)) yield return d;
	}

	internal static void SendToScripts(IEnumerable<GameObject> objects, string message)
	{
		foreach (GameObject g in objects.ToList())
			if (g) g.SendMessage(message, SendMessageOptions.DontRequireReceiver);
	}

	static IEnumerable<MonoBehaviour> StoredScripts(GameObject g)
	{
		return g.GetComponents(typeof(MonoBehaviour)).Cast<MonoBehaviour>()
			.Where(mb => !mb.GetType().IsDefined(typeof(DoNotSerializeAttribute), true));
	}

	static string PrefabOf(GameObject g)
	{
		int i = g.name.IndexOf("(Clone)");
		var names = new List<string>();
		if (i > 0) names.Add(g.name.Substring(0, i));
		foreach (MonoBehaviour mb in StoredScripts(g))
		{
			FieldInfo f = mb.GetType().GetField("prefabName", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (f != null && f.FieldType == typeof(string)) names.Add((string)f.GetValue(mb));
		}
		return names.FirstOrDefault(n => !string.IsNullOrEmpty(n) && Resources.Load(n, typeof(GameObject)) != null);
	}

	internal static JsonArray Write(List<GameObject> stored, Scene scene)
	{
		var writer = new Values.Writer(stored, scene);
		var list = new JsonArray();
		foreach (GameObject g in stored)
		{
			var scripts = new JsonArray();
			foreach (MonoBehaviour mb in StoredScripts(g))
			{
				var fields = new JsonObject();
				foreach (FieldInfo f in Values.Fields(mb.GetType()))
				{
					JsonNode n;
					if (writer.TryEncode(f.GetValue(mb), f.FieldType, out n)) fields[f.Name] = n;
				}
				scripts.Add(new JsonObject { ["type"] = mb.GetType().FullName, ["enabled"] = mb.enabled, ["fields"] = fields });
			}
			Transform t = g.transform;
			Vector3 p = t.localPosition, s = t.localScale;
			Quaternion r = t.localRotation;
			list.Add(new JsonObject
			{
				["name"] = g.name, ["path"] = scene.PathOf(t), ["prefab"] = PrefabOf(g), ["tag"] = g.tag, ["layer"] = g.layer,
				["active"] = g.activeSelf, ["transform"] = Values.Floats(p.x, p.y, p.z, r.x, r.y, r.z, r.w, s.x, s.y, s.z),
				["scripts"] = scripts,
			});
		}
		return list;
	}

	/// <summary>Puts saved objects back. With matched (a level load) an entry takes the object found at its path;
	/// without it (a tree load) every entry is a new object.</summary>
	internal static GameObject[] Restore(JsonArray objects, Scene scene, HashSet<GameObject> matched)
	{
		var gos = new GameObject[objects.Count];
		var entries = objects.Select(o => o.AsObject()).ToArray();
		var local = new Dictionary<string, GameObject>();
		var savedPaths = new HashSet<string>(entries.Select(e => (string)e["path"]));
		System.Func<string, GameObject> find = p =>
		{
			GameObject g;
			return p == null ? null : local.TryGetValue(p, out g) || scene.byPath.TryGetValue(p, out g) ? g : null;
		};

		for (int i = 0; i < entries.Length; i++)
		{
			string p = (string)entries[i]["path"];
			GameObject go;
			if (!local.TryGetValue(p, out go) && (matched == null || !scene.byPath.TryGetValue(p, out go) || go.name.EndsWith("(Clone)") || !matched.Add(go))) go = null;
			if (go == null)
			{
				go = Create(entries[i], find(ParentPath(p)));
				Prune(go.transform, p, savedPaths, local);
			}
			gos[i] = go;
			local[p] = go;
		}

		var scripts = new List<KeyValuePair<MonoBehaviour, JsonObject>>();
		for (int i = 0; i < entries.Length; i++)
		{
			var seen = new Dictionary<System.Type, int>();
			foreach (JsonObject s in entries[i]["scripts"].AsArray())
			{
				System.Type type = Values.FindType((string)s["type"]);
				if (type == null || !typeof(MonoBehaviour).IsAssignableFrom(type)) continue;
				int k;
				seen.TryGetValue(type, out k);
				seen[type] = k + 1;
				Component c = gos[i].GetComponents(type).Where(x => x.GetType() == type).ElementAtOrDefault(k) ?? gos[i].AddComponent(type);
				scripts.Add(new KeyValuePair<MonoBehaviour, JsonObject>((MonoBehaviour)c, s));
			}
		}

		var reader = new Values.Reader(gos, find);
		for (int i = 0; i < entries.Length; i++)
		{
			GameObject g = gos[i];
			g.tag = (string)entries[i]["tag"];
			g.layer = (int)entries[i]["layer"];
			float[] t = Values.ToFloats(entries[i]["transform"]);
			g.transform.localPosition = new Vector3(t[0], t[1], t[2]);
			g.transform.localRotation = new Quaternion(t[3], t[4], t[5], t[6]);
			g.transform.localScale = new Vector3(t[7], t[8], t[9]);
		}
		foreach (var pair in scripts)
		{
			MonoBehaviour mb = pair.Key;
			foreach (var field in pair.Value["fields"].AsObject())
			{
				FieldInfo f = Values.Fields(mb.GetType()).FirstOrDefault(x => x.Name == field.Key);
				object v;
				if (f != null && reader.TryDecode(field.Value, f.FieldType, out v)) f.SetValue(mb, v);
			}
			mb.enabled = (bool)pair.Value["enabled"];
		}
		for (int i = 0; i < entries.Length; i++) gos[i].SetActive((bool)entries[i]["active"]);
		return gos;
	}

	static GameObject Create(JsonObject e, GameObject parent)
	{
		string prefabName = (string)e["prefab"];
		GameObject prefab = prefabName != null ? Resources.Load(prefabName, typeof(GameObject)) as GameObject : null;
		GameObject go;
		if (prefab != null)
		{
			bool was = prefab.activeSelf;
			prefab.SetActive(false); // so the copy is made inactive
			try { go = (GameObject)Object.Instantiate(prefab); }
			finally { prefab.SetActive(was); }
		}
		else
		{
			go = new GameObject();
			go.SetActive(false);
		}
		go.name = (string)e["name"];
		if (parent != null) go.transform.SetParent(parent.transform, false);
		return go;
	}

	/// <summary>Removes from a recreated object the sub-objects its save does not hold; keeps (and records) the rest.</summary>
	static void Prune(Transform t, string p, HashSet<string> saved, Dictionary<string, GameObject> local)
	{
		foreach (var seg in Segments(t.Cast<Transform>()).ToList())
		{
			string cp = p + "/" + seg.Value;
			if (saved.Contains(cp) || saved.Any(s => s.StartsWith(cp + "/")))
			{
				local[cp] = seg.Key.gameObject;
				Prune(seg.Key, cp, saved, local);
			}
			else Object.DestroyImmediate(seg.Key.gameObject);
		}
	}
}
