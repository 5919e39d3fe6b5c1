// Stand-in for the Unity engine: the player loop. Keeps the scene's objects, sends the messages Unity sends
// (found by name through reflection), runs coroutines, copies objects for Instantiate, destroys them at the end
// of the frame, and loads levels with the builders the host registered (see Host.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<float, Object>> pendingDestroy = new List<KeyValuePair<float, Object>>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		internal static bool deferring, buildingAsset;
		internal static string pendingLevel;
		internal static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
		internal static readonly List<string> levelOrder = new List<string>();
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static float fixedAccumulator;

		internal static void Reset()
		{
			foreach (GameObject g in objects.ToArray()) MarkDestroyed(g);
			objects.Clear(); coroutines.Clear(); pendingDestroy.Clear();
			levels.Clear(); levelOrder.Clear(); prefabs.Clear();
			pendingLevel = null; deferring = buildingAsset = false; fixedAccumulator = 0;
		}

		// ---- messages ----
		internal static MethodInfo FindMethod(Type type, string name, int args)
		{
			var key = (type, name, args);
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args && !x.IsGenericMethod);
			return methods[key] = m;
		}

		internal static bool Message(MonoBehaviour mb, string name, params object[] args)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, args.Length);
			if (m == null && args.Length > 0) { m = FindMethod(mb.GetType(), name, 0); args = new object[0]; }
			if (m == null) return false;
			object r;
			try { r = m.Invoke(mb, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return true; }
			catch (ArgumentException e) { Debug.LogException(e); return true; }
			if (r is IEnumerator) StartCoroutine(mb, (IEnumerator)r, null);
			return true;
		}

		internal static void Broadcast(string name, params object[] args)
		{
			foreach (MonoBehaviour mb in Behaviours().ToArray())
				if (mb && mb.started && mb.enabled && mb.gameObject.activeInHierarchy) Message(mb, name, args);
		}

		static IEnumerable<MonoBehaviour> Behaviours()
		{
			foreach (GameObject g in objects.ToArray())
				if (g && g.activeInHierarchy)
					foreach (Component c in g.components.ToArray())
						if (c is MonoBehaviour) yield return (MonoBehaviour)c;
		}

		/// <summary>Scene objects of a type (GameObjects or components), as Unity's typed arrays.</summary>
		internal static Object[] Find(Type type, bool includeInactive)
		{
			var live = objects.Where(g => g && (includeInactive || g.activeInHierarchy));
			return (Object[])Typed(typeof(GameObject).IsAssignableFrom(type) ? live.Cast<Object>()
				: live.SelectMany(g => g.components).Where(c => c && type.IsInstanceOfType(c)), type);
		}

		internal static System.Array Typed(IEnumerable<Object> items, Type type)
		{
			var list = items.ToList();
			System.Array a = System.Array.CreateInstance(type, list.Count);
			for (int i = 0; i < list.Count; i++) a.SetValue(list[i], i);
			return a;
		}

		// ---- components and activation ----
		internal static Component Attach(GameObject go, Component c)
		{
			c.owner = go;
			go.components.Add(c);
			foreach (RequireComponent rc in c.GetType().GetCustomAttributes(typeof(RequireComponent), true))
				if (!go.GetComponent(rc.type)) go.AddComponent(rc.type);
			c.OnAttach();
			if (!deferring && go.activeInHierarchy) Awaken(c);
			return c;
		}

		static void Awaken(Component c)
		{
			if (c.live || c.destroyed) return;
			c.live = true;
			if (c is MonoBehaviour) { ((MonoBehaviour)c).awoken = true; Message((MonoBehaviour)c, "Awake"); }
			if (c is Behaviour && ((Behaviour)c).enabled && !c.destroyed && c.gameObject.activeInHierarchy) Enable((Behaviour)c);
		}

		/// <summary>Awakes what is not awake yet: every object, or (as Instantiate does) only root's tree.</summary>
		internal static void AwakenAll(GameObject root = null)
		{
			foreach (GameObject g in (root ? root.transform.SelfAndDescendants().Select(t => t.gameObject) : objects).ToArray())
				if (g && g.activeInHierarchy)
					foreach (Component c in g.components.ToArray()) Awaken(c);
		}

		internal static void Enable(Behaviour b)
		{
			b.EngineEnable();
			if (b is MonoBehaviour) Message((MonoBehaviour)b, "OnEnable");
		}

		internal static void Disable(Behaviour b)
		{
			b.EngineDisable();
			if (b is MonoBehaviour) Message((MonoBehaviour)b, "OnDisable");
		}

		internal static void ChangeActive(GameObject go, Action change)
		{
			var subtree = go.transform.SelfAndDescendants().ToList();
			var before = subtree.Select(t => t.gameObject.activeInHierarchy).ToList();
			change();
			if (deferring || go.isAsset) return;
			for (int i = 0; i < subtree.Count; i++)
			{
				GameObject g = subtree[i].gameObject;
				bool now = g.activeInHierarchy;
				if (before[i] && !now)
				{
					foreach (Component c in g.components.ToArray())
						if (c.live && c is Behaviour && ((Behaviour)c).enabled) Disable((Behaviour)c);
					StopCoroutines(g);
				}
				else if (!before[i] && now)
					foreach (Component c in g.components.ToArray())
						if (!c.live) Awaken(c);
						else if (c is Behaviour && ((Behaviour)c).enabled) Enable((Behaviour)c);
			}
		}

		// ---- instantiate ----
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null) return original.Copy();
			var map = new Dictionary<object, object>();
			bool wasDeferring = deferring, wasAsset = buildingAsset;
			deferring = true; buildingAsset = false;
			GameObject copy;
			try
			{
				copy = CopyTree(src, map);
				copy.name = src.name + "(Clone)";
				foreach (var pair in map.ToArray())
					if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
			}
			finally { deferring = wasDeferring; buildingAsset = wasAsset; }
			if (position.HasValue) { copy.transform.position = position.Value; copy.transform.rotation = rotation.Value; }
			if (!deferring) AwakenAll(copy);
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
		{
			var g = new GameObject(src.name) { tag = src.tag, layer = src.layer, activeFlag = src.activeFlag };
			map[src] = g;
			map[src.transform] = g.transform;
			g.transform.localPosition = src.transform.localPosition;
			g.transform.localRotation = src.transform.localRotation;
			g.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components)
				if (!(c is Transform) && c)
				{
					Component n = (Component)Activator.CreateInstance(c.GetType(), true);
					n.owner = g; g.components.Add(n);
					map[c] = n;
				}
			foreach (Transform child in src.transform.children)
			{
				GameObject cg = CopyTree(child.gameObject, map);
				cg.transform.parentT = g.transform;
				g.transform.children.Add(cg.transform);
			}
			return g;
		}

		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
		static readonly Assembly engineAssembly = typeof(Engine).Assembly;

		static FieldInfo[] SerializedFields(Type type)
		{
			FieldInfo[] r;
			if (fieldCache.TryGetValue(type, out r)) return r;
			var list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || f.IsInitOnly || f.FieldType.IsSubclassOf(typeof(Delegate))) continue;
					bool engineType = t.Assembly == engineAssembly && typeof(Object).IsAssignableFrom(t);
					if (engineType || f.IsPublic || f.IsDefined(typeof(SerializeField), false))
						if (engineType || Serializable(f.FieldType)) list.Add(f);
				}
			return fieldCache[type] = list.ToArray();
		}

		internal static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			// Jagged arrays and lists of lists count as serializable here, so Instantiate copies
			// them; Unity does not serialize nested containers.
			if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			if (t.Assembly == engineAssembly && t.IsValueType) return true;
			return t.IsSerializable && !typeof(IEnumerable).IsAssignableFrom(t) && !t.IsAbstract;
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in SerializedFields(from.GetType()))
				f.SetValue(to, CopyValue(f.GetValue(from), map));
		}

		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
			if (v is Object) { object m; return map.TryGetValue(v, out m) ? m : v; }
			if (v is Array)
			{
				var a = (Array)v;
				var n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
				return n;
			}
			if (v is IList && v.GetType().IsGenericType)
			{
				var n = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in (IList)v) n.Add(CopyValue(e, map));
				return n;
			}
			if (v.GetType().IsValueType && v.GetType().Assembly == engineAssembly) return v;
			object copy = Activator.CreateInstance(v.GetType(), true);
			CopyFields(v, copy, map);
			return copy;
		}

		// ---- destroy ----
		internal static void Destroy(Object obj, float t)
		{
			if (!obj) return;
			pendingDestroy.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
		}

		internal static void ProcessDestroys(bool all)
		{
			var due = pendingDestroy.Where(p => all || p.Key <= Time.time).ToList();
			foreach (var p in due) { pendingDestroy.Remove(p); DestroyNow(p.Value); }
		}

		internal static void DestroyNow(Object obj)
		{
			if (!obj) return;
			if (obj is GameObject)
			{
				var go = (GameObject)obj;
				var all = go.transform.SelfAndDescendants().Select(t => t.gameObject).ToList();
				foreach (GameObject g in all)
					if (g.activeInHierarchy)
						foreach (Component c in g.components.ToArray())
							if (c.live && c is Behaviour && ((Behaviour)c).enabled) Disable((Behaviour)c);
				foreach (GameObject g in all)
					foreach (Component c in g.components.ToArray())
						if (c is MonoBehaviour && ((MonoBehaviour)c).awoken) Message((MonoBehaviour)c, "OnDestroy");
				if (go.transform.parentT != null) go.transform.parentT.children.Remove(go.transform);
				foreach (GameObject g in all) MarkDestroyed(g);
			}
			else if (obj is Component)
			{
				var c = (Component)obj;
				if (c is Transform) { Debug.LogError("Can't destroy Transform component."); return; }
				if (c.live && c is Behaviour && ((Behaviour)c).enabled && c.gameObject.activeInHierarchy) Disable((Behaviour)c);
				if (c is MonoBehaviour && ((MonoBehaviour)c).awoken) Message((MonoBehaviour)c, "OnDestroy");
				c.gameObject.components.Remove(c);
				c.destroyed = true;
				StopCoroutines(c);
			}
			else obj.destroyed = true;
		}

		static void MarkDestroyed(GameObject g)
		{
			g.destroyed = true;
			foreach (Component c in g.components) c.destroyed = true;
			objects.Remove(g);
			StopCoroutines(g);
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (routine == null) return null;
			if (!owner || !owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + (owner ? owner.name : "") + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = owner, routine = routine, methodName = name };
			coroutines.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			while (true)
			{
				bool more;
				try { more = co.routine.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); more = false; }
				if (!more || co.done) { Finish(co); return; }
				object y = co.routine.Current;
				int frame = Time.frameCount;
				co.phase = 0;
				if (y is WaitForSeconds)
				{
					float until = Time.time + ((WaitForSeconds)y).seconds;
					co.wait = () => Time.frameCount > frame && Time.time >= until;
				}
				else if (y is WaitForEndOfFrame) { co.phase = 2; co.wait = () => true; }
				else if (y is WaitForFixedUpdate) { co.phase = 1; co.wait = () => true; }
				else if (y is Coroutine || y is IEnumerator)
				{
					Coroutine child = y as Coroutine ?? StartCoroutine(co.owner, (IEnumerator)y, null);
					if (child == null || child.done) continue;
					co.wait = () => child.done;
				}
				else if (y is WWW) { var w = (WWW)y; co.wait = () => Time.frameCount > frame && w.isDone; }
				else co.wait = () => Time.frameCount > frame;
				// as Unity's delayed calls: a coroutine resumes after those that yielded before it
				coroutines.Remove(co); coroutines.Add(co);
				return;
			}
		}

		static void Finish(Coroutine co) { co.done = true; coroutines.Remove(co); }

		internal static void ResumeCoroutines(int phase)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done || co.phase != phase) continue;
				if (!co.owner || !co.owner.gameObject.activeInHierarchy) { Finish(co); continue; }
				if (co.wait()) Step(co);
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner, object key)
		{
			foreach (Coroutine co in coroutines.ToArray())
				if (co.owner == owner && (key == null || (key as string) == co.methodName || key == co.routine)) Finish(co);
		}
		static void StopCoroutines(GameObject g) { foreach (Coroutine co in coroutines.ToArray()) if (ReferenceEquals(co.owner.owner, g)) Finish(co); }
		static void StopCoroutines(Component c) { foreach (Coroutine co in coroutines.ToArray()) if (ReferenceEquals(co.owner, c)) Finish(co); }

		internal static IEnumerator Invoke(MonoBehaviour mb, string name, float time)
		{
			yield return new WaitForSeconds(time);
			Message(mb, name);
		}

		// ---- the frame ----
		internal static void Frame(float dt)
		{
			Time.BeginFrame(dt);
			fixedAccumulator += Time.deltaTime;
			while (fixedAccumulator >= Time.fixedDeltaTime)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.inFixedStep = true;
				try
				{
					Starts();
					Broadcast("FixedUpdate");
					Physics.Step(Time.fixedDeltaTime);
					ResumeCoroutines(1);
				}
				finally { Time.inFixedStep = false; }
			}
			Starts();
			Broadcast("Update");
			ResumeCoroutines(0);
			ProcessDestroys(false);
			foreach (GameObject g in objects.ToArray())
				if (g && g.activeInHierarchy)
					foreach (Component c in g.components.ToArray())
						if (c && (!(c is Behaviour) || ((Behaviour)c).enabled)) c.EngineTick(Time.deltaTime);
			Broadcast("LateUpdate");
			Renderer.UpdateVisibility();
			GUI.drawn.Clear();
			// OnGUI is sent once per frame here; Unity sends it at least for a layout and a
			// repaint event, and again for each input event.
			Broadcast("OnGUI");
			ResumeCoroutines(2);
			ProcessDestroys(false);
			Input.EndFrame();
			if (pendingLevel != null) { string l = pendingLevel; pendingLevel = null; LoadLevelNow(l); }
		}

		static void Starts()
		{
			foreach (MonoBehaviour mb in Behaviours().ToArray())
				if (mb && mb.awoken && !mb.started && mb.enabled && mb.gameObject.activeInHierarchy && !Doomed(mb))
				{
					mb.started = true;
					Message(mb, "Start");
				}
		}

		/// <summary>Destroyed this frame: such a script gets no Start, as in Unity.</summary>
		static bool Doomed(MonoBehaviour mb)
		{
			foreach (var p in pendingDestroy)
				if (p.Key <= Time.time)
					for (Transform t = mb.transform; t != null; t = t.parent)
						if (ReferenceEquals(p.Value, mb) || ReferenceEquals(p.Value, t.gameObject)) return true;
			return false;
		}

		internal static void LoadLevelNow(string name)
		{
			ProcessDestroys(true);
			// Root objects are destroyed and the loaded level's name set before the builder
			// lookup, so an unknown level still empties the scene here; in Unity such a load only
			// logs the error.
			foreach (GameObject g in objects.ToArray())
				if (g && g.transform.parent == null && !g.keepOnLoad) DestroyNow(g);
			Application.loadedLevelName = name;
			Application.loadedLevel = levelOrder.IndexOf(name);
			Host.levelsLoaded.Add(name);
			Action build;
			if (levels.TryGetValue(name, out build)) Build(build);
			else Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
		}

		internal static void Build(Action build)
		{
			bool was = deferring;
			deferring = true;
			try { build(); }
			finally { deferring = was; }
			if (!deferring) AwakenAll();
		}
	}
}
