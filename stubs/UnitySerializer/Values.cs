// Stand-in for the Unity Serializer plugin: the field values it stores, as JSON.
// Stored fields of a MonoBehaviour (its own class and bases up to MonoBehaviour): public ones and [SerializeThis]
// ones; never [DoNotSerialize], [System.NonSerialized], static, readonly, nor of other types than: primitives, string,
// enums, Vector2/Vector3/Quaternion/Color/Rect, GameObject/Component references, object, arrays and List<T> of those,
// UnityScript.Lang.Array. A reference is written as {"ref": saved object index} or {"path": scene path}, plus the
// component type and rank; references to assets (prefabs, materials, textures...) are not written, so the field
// keeps the value it has. Inside object-typed slots, numbers, enums, structs and lists carry their type ("t").
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;
using Object = UnityEngine.Object;

internal static class Values
{
	static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
	static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();
	static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

	internal static FieldInfo[] Fields(Type type)
	{
		FieldInfo[] r;
		if (fieldCache.TryGetValue(type, out r)) return r;
		var list = new List<FieldInfo>();
		for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if ((f.IsPublic || f.IsDefined(typeof(SerializeThis), true)) && !f.IsDefined(typeof(DoNotSerializeAttribute), true)
					&& !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && Storable(f.FieldType) && list.All(x => x.Name != f.Name))
					list.Add(f);
		return fieldCache[type] = list.ToArray();
	}

	static bool Storable(Type t)
	{
		if (t == typeof(IntPtr) || t == typeof(UIntPtr)) return false;
		if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(object) || IsUnityStruct(t)) return true;
		if (t == typeof(GameObject) || t == typeof(Object) || typeof(Component).IsAssignableFrom(t) || t == typeof(UnityScript.Lang.Array)) return true;
		if (t.IsArray) return t.GetArrayRank() == 1 && Storable(t.GetElementType());
		return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Storable(t.GetGenericArguments()[0]);
	}

	static bool IsUnityStruct(Type t)
	{
		return t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Quaternion) || t == typeof(Color) || t == typeof(Rect);
	}

	static Type ElementType(Type t)
	{
		return t.IsArray ? t.GetElementType() : t.IsGenericType ? t.GetGenericArguments()[0] : typeof(object);
	}

	internal static Type FindType(string name)
	{
		Type t;
		if (name == null) return null;
		if (typeCache.TryGetValue(name, out t)) return t;
		t = Type.GetType(name) ?? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(x => x != null);
		return typeCache[name] = t;
	}

	static JsonNode Num(double d) { return double.IsFinite(d) ? JsonValue.Create(d) : JsonValue.Create(d.ToString("R", Inv)); }
	static JsonNode Num(float f) { return float.IsFinite(f) ? JsonValue.Create(f) : JsonValue.Create(f.ToString("R", Inv)); }
	static double Num(JsonNode n) { return n.GetValueKind() == JsonValueKind.String ? double.Parse((string)n, Inv) : n.GetValue<double>(); }

	internal static JsonArray Floats(params float[] f) { return new JsonArray(f.Select(Num).ToArray()); }
	internal static float[] ToFloats(JsonNode n) { return n.AsArray().Select(x => (float)Num(x)).ToArray(); }

	internal sealed class Writer
	{
		readonly Dictionary<GameObject, int> entry = new Dictionary<GameObject, int>(ReferenceEqualityComparer.Instance);
		readonly Snapshot.Scene scene;

		internal Writer(List<GameObject> stored, Snapshot.Scene scene)
		{
			this.scene = scene;
			for (int i = 0; i < stored.Count; i++) entry[stored[i]] = i;
		}

		/// <summary>False when the value is not stored (an asset reference, an unsupported type).</summary>
		internal bool TryEncode(object v, Type declared, out JsonNode node)
		{
			node = null;
			if (v == null || v is Object && !(Object)v) return true;
			if (v is Object) return TryRef((Object)v, out node);
			if (v is string) { node = (string)v; return true; }
			if (v is bool) { node = (bool)v; return true; }
			JsonNode inner;
			if (!TryPlain(v, out inner)) return false;
			node = declared == typeof(object) ? new JsonObject { ["t"] = v.GetType().FullName, ["v"] = inner } : inner;
			return true;
		}

		bool TryPlain(object v, out JsonNode n)
		{
			n = null;
			Type t = v.GetType();
			if (t.IsEnum) n = Convert.ToInt64(v);
			else if (v is float) n = Num((float)v);
			else if (v is double) n = Num((double)v);
			else if (v is char) n = (int)(char)v;
			else if (t.IsPrimitive && !(v is IntPtr) && !(v is UIntPtr)) n = JsonValue.Create(Convert.ToDecimal(v));
			else if (v is Vector2) { var a = (Vector2)v; n = Floats(a.x, a.y); }
			else if (v is Vector3) { var a = (Vector3)v; n = Floats(a.x, a.y, a.z); }
			else if (v is Quaternion) { var a = (Quaternion)v; n = Floats(a.x, a.y, a.z, a.w); }
			else if (v is Color) { var a = (Color)v; n = Floats(a.r, a.g, a.b, a.a); }
			else if (v is Rect) { var a = (Rect)v; n = Floats(a.x, a.y, a.width, a.height); }
			else if (v is IList && Storable(t))
			{
				var arr = new JsonArray();
				Type et = ElementType(t);
				foreach (object e in (IList)v)
				{
					JsonNode en;
					arr.Add(TryEncode(e, et, out en) ? en : null);
				}
				n = arr;
			}
			return n != null;
		}

		bool TryRef(Object o, out JsonNode node)
		{
			node = null;
			GameObject go = o is Component ? ((Component)o).gameObject : o as GameObject;
			if (go == null) return false;
			var r = new JsonObject();
			int i;
			string p;
			if (entry.TryGetValue(go, out i)) r["ref"] = i;
			else if (scene.path.TryGetValue(go, out p)) r["path"] = p;
			else return false; // a prefab or another object that is not in the scene
			if (o is Component)
			{
				r["c"] = o.GetType().FullName;
				r["n"] = Array.IndexOf(go.GetComponents(o.GetType()).Where(c => c.GetType() == o.GetType()).ToArray(), o);
			}
			node = r;
			return true;
		}
	}

	internal sealed class Reader
	{
		readonly GameObject[] entries;
		readonly Func<string, GameObject> find;

		internal Reader(GameObject[] entries, Func<string, GameObject> find) { this.entries = entries; this.find = find; }

		internal bool TryDecode(JsonNode n, Type t, out object v)
		{
			v = null;
			if (n == null) { if (t.IsValueType) v = Activator.CreateInstance(t); return true; }
			var o = n as JsonObject;
			if (o != null && o.ContainsKey("t"))
			{
				Type tt = FindType((string)o["t"]);
				return tt != null && t.IsAssignableFrom(tt) && TryDecode(o["v"], tt, out v);
			}
			if (o != null) { v = Resolve(o); if (v != null && !t.IsInstanceOfType(v)) v = null; return true; }
			var a = n as JsonArray;
			if (a != null)
			{
				if (IsUnityStruct(t))
				{
					float[] f = ToFloats(a);
					if (t == typeof(Vector2)) v = new Vector2(f[0], f[1]);
					else if (t == typeof(Vector3)) v = new Vector3(f[0], f[1], f[2]);
					else if (t == typeof(Quaternion)) v = new Quaternion(f[0], f[1], f[2], f[3]);
					else if (t == typeof(Color)) v = new Color(f[0], f[1], f[2], f[3]);
					else v = new Rect(f[0], f[1], f[2], f[3]);
					return true;
				}
				Type et = ElementType(t);
				var items = new object[a.Count];
				for (int i = 0; i < a.Count; i++) TryDecode(a[i], et, out items[i]);
				if (t.IsArray)
				{
					Array arr = Array.CreateInstance(et, a.Count);
					for (int i = 0; i < a.Count; i++) arr.SetValue(items[i], i);
					v = arr;
				}
				else if (typeof(IList).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface)
				{
					var list = (IList)Activator.CreateInstance(t);
					foreach (object item in items) list.Add(item);
					v = list;
				}
				return v != null;
			}
			JsonValueKind kind = n.GetValueKind();
			if (t == typeof(string) || t == typeof(object) && kind == JsonValueKind.String) v = (string)n;
			else if (t == typeof(bool) || t == typeof(object) && (kind == JsonValueKind.True || kind == JsonValueKind.False)) v = (bool)n;
			else if (t.IsEnum) v = Enum.ToObject(t, (long)Num(n));
			else if (t == typeof(float)) v = (float)Num(n);
			else if (t == typeof(double)) v = Num(n);
			else if (t == typeof(char)) v = (char)(int)Num(n);
			else if (t.IsPrimitive) v = Convert.ChangeType(n.GetValue<decimal>(), t, Inv);
			return v != null;
		}

		object Resolve(JsonObject o)
		{
			GameObject go = o.ContainsKey("ref") ? entries[(int)o["ref"]] : o.ContainsKey("path") ? find((string)o["path"]) : null;
			if (go == null) return null;
			if (!o.ContainsKey("c")) return go;
			Type ct = FindType((string)o["c"]);
			return ct == null ? null : go.GetComponents(ct).Where(c => c.GetType() == ct).ElementAtOrDefault((int)o["n"]);
		}
	}
}
