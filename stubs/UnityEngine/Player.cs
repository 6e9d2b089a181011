// Stand-in for the Unity player loop: the scene's objects, the frame (Start, FixedUpdate, physics, Update,
// coroutines, LateUpdate, OnGUI, destruction), life-cycle calls by name, Instantiate and scene loading.
// The Host drives it: registers scene builders, loads a scene and runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Player
	{
		private static List<GameObject> objects = new List<GameObject>();
		private static List<Coroutine> coroutines = new List<Coroutine>();
		private static List<KeyValuePair<Object, float>> toDestroy = new List<KeyValuePair<Object, float>>();
		private static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		private static List<string> sceneNames = new List<string>();
		private static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		private static List<KeyValuePair<string, bool>> pendingLevels = new List<KeyValuePair<string, bool>>();

		private static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

		public static IEnumerable<GameObject> Objects { get { return objects.Where(g => !g.destroyed).ToList(); } }

		internal static void Register(GameObject go) { objects.Add(go); }

		// turns a built object into a prefab asset: out of the scene, active, to be instantiated
		public static GameObject Prefab(GameObject go)
		{
			if (go.transform.parent == null) prefabs[go.name] = go;
			objects.Remove(go);
			foreach (Transform child in go.transform.children) Prefab(child.gameObject);
			go.SetActiveSilently(true);
			return go;
		}

		internal static GameObject FindPrefab(string name)
		{
			GameObject go;
			return prefabs.TryGetValue(name, out go) ? go : null;
		}

		public static void RegisterScene(string name, Action build)
		{
			if (!scenes.ContainsKey(name)) sceneNames.Add(name);
			scenes[name] = build;
		}

		// as in Unity, a level loads at the end of the frame
		internal static void LoadLevel(string name, bool add)
		{
			pendingLevels.Add(new KeyValuePair<string, bool>(name, add));
		}

		// loads a scene at once: what the Host calls to start one
		public static void LoadScene(string name) { LoadScene(name, false); }

		private static void LoadScene(string name, bool add)
		{
			if (!scenes.ContainsKey(name))
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			if (!add)
			{
				foreach (GameObject go in Objects.Where(g => !g.transform.root.gameObject.keepOnLoad))
					DestroyNow(go);
				coroutines.RemoveAll(c => c.owner.gameObject.destroyed);
				Physics.contacts.Clear();
				Application.loadedLevelName = name;
				Application.loadedLevel = sceneNames.IndexOf(name);
			}
			Console.WriteLine("[scene] " + name + " loaded");
			scenes[name]();
			if (!add)
				foreach (MonoBehaviour b in Behaviours())
					Call(b, "OnLevelWasLoaded", Application.loadedLevel);
		}

		public static void RunFrame()
		{
			Time.frameCount++;
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour b in Behaviours())
				if (!b.started && b.enabled)
				{
					b.started = true;
					Call(b, "Start");
				}
			foreach (MonoBehaviour b in Behaviours())
				Call(b, "FixedUpdate");
			Physics.Simulate();
			foreach (MonoBehaviour b in Behaviours())
				Call(b, "Update");
			RunCoroutines();
			foreach (MonoBehaviour b in Behaviours())
				Call(b, "LateUpdate");
			GUI.drawn.Clear();
			foreach (MonoBehaviour b in Behaviours())
				Call(b, "OnGUI");
			foreach (var d in toDestroy.Where(d => d.Value <= Time.time).ToList())
			{
				toDestroy.Remove(d);
				DestroyNow(d.Key);
			}
			objects.RemoveAll(g => g.destroyed);
			Input.EndFrame();
			Network.Pump();
			foreach (var level in pendingLevels.ToList())
			{
				pendingLevels.Remove(level);
				LoadScene(level.Key, level.Value);
			}
		}

		public static void Quit()
		{
			foreach (MonoBehaviour b in Behaviours())
				Call(b, "OnApplicationQuit");
		}

		private static List<MonoBehaviour> Behaviours()
		{
			return Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>())
				.Where(b => !b.destroyed && b.enabled).ToList();
		}

		internal static void Awake(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || b.awoken) return;
			b.awoken = true;
			Call(b, "Awake");
		}

		internal static void AwakeTree(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.components.ToList()) Awake(c);
			foreach (Transform child in go.transform.children.ToList()) AwakeTree(child.gameObject);
		}

		// calls a life-cycle or message method by name; an IEnumerator one runs as a coroutine
		public static void Call(MonoBehaviour b, string name, params object[] args)
		{
			IEnumerator routine = Invoke(b, name, args) as IEnumerator;
			if (routine != null) StartCoroutine(b, routine);
		}

		internal static object Invoke(MonoBehaviour b, string name, params object[] args)
		{
			MethodInfo m = FindMethod(b.GetType(), name, args.Length);
			if (m == null) return null;
			try
			{
				int n = m.GetParameters().Length;
				return m.Invoke(b, n == 0 ? null : args.Take(n).Concat(Enumerable.Repeat<object>(null, Math.Max(0, n - args.Length))).ToArray());
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		// the overload taking as many arguments as are given, else the one taking fewest
		private static MethodInfo FindMethod(Type type, string name, int count)
		{
			string key = type.FullName + "." + name + "/" + count;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name).OrderBy(x => x.GetParameters().Length != count).ThenBy(x => x.GetParameters().Length).FirstOrDefault();
			methods[key] = m;
			return m;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner };
			if (routine == null) { c.done = true; return c; }
			c.routines.Push(routine);
			Step(c);
			if (!c.done) coroutines.Add(c);
			return c;
		}

		private static void RunCoroutines()
		{
			foreach (Coroutine c in coroutines.ToList())
			{
				if (c.done || c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
				if (c.frame == Time.frameCount || Time.time < c.waitUntil - 1e-4f || (c.waitFor != null && !c.waitFor.done)) continue;
				Step(c);
			}
			coroutines.RemoveAll(c => c.done);
		}

		private static void Step(Coroutine c)
		{
			c.waitFor = null;
			c.frame = Time.frameCount;
			while (c.routines.Count > 0)
			{
				IEnumerator r = c.routines.Peek();
				bool more;
				try { more = r.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); c.done = true; return; }
				if (!more) { c.routines.Pop(); continue; }
				object y = r.Current;
				if (y is WaitForSeconds) c.waitUntil = Time.time + ((WaitForSeconds)y).seconds;
				else if (y is Coroutine) c.waitFor = (Coroutine)y;
				else if (y is IEnumerator) { c.routines.Push((IEnumerator)y); continue; }
				return;
			}
			c.done = true;
		}

		internal static void QueueDestroy(Object obj, float when)
		{
			toDestroy.Add(new KeyValuePair<Object, float>(obj, when));
		}

		private static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			GameObject go = obj as GameObject;
			if (go == null)
			{
				Component c = (Component)obj;
				if (c is MonoBehaviour) Call((MonoBehaviour)c, "OnDestroy");
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				return;
			}
			foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
				if (b.awoken) Call(b, "OnDestroy");
			foreach (Component c in go.components) c.destroyed = true;
			go.destroyed = true;
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
		}

		// Instantiate: a deep copy of the object's hierarchy, references inside it pointing at the copies
		internal static Object Clone(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = (GameObject)original;
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject copy = CopyTree(source, map, null);
			copy.name = source.name + "(Clone)";
			foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
				FixReferences(pair.Value, map);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			AwakeTree(copy);
			return copy;
		}

		private static GameObject CopyTree(GameObject source, Dictionary<object, object> map, Transform parent)
		{
			GameObject copy = new GameObject(source.name);
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.tag = source.tag;
			copy.SetActiveSilently(source.activeSelf);
			copy.transform.parent = parent;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components.Where(c => !(c is Transform) && !c.destroyed))
			{
				Component cc = (Component)c.ShallowCopy();
				cc.gameObject = copy;
				MonoBehaviour b = cc as MonoBehaviour;
				if (b != null) { b.awoken = false; b.started = false; }
				copy.components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in source.transform.children.Where(t => !t.destroyed))
				CopyTree(child.gameObject, map, copy.transform);
			return copy;
		}

		private static void FixReferences(object component, Dictionary<object, object> map)
		{
			for (Type t = component.GetType(); t != null && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(component);
					if (v != null && map.ContainsKey(v)) f.SetValue(component, map[v]);
				}
		}
	}
}
