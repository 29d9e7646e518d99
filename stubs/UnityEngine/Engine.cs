// Stand-in for the Unity player's own work: object registry, messages by name, Invoke, coroutines,
// the frame loop, scenes and prefabs. The public class Host holds the host-side entry points.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static bool buildingAsset, holding;
		static List<GameObject> held = new List<GameObject>();
		static List<KeyValuePair<Object, float>> toDestroy = new List<KeyValuePair<Object, float>>();
		static List<Invocation> invokes = new List<Invocation>();
		static List<Routine> routines = new List<Routine>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static Dictionary<string, Type> types = new Dictionary<string, Type>();

		class Invocation { public MonoBehaviour target; public string method; public float due; }
		class Routine { public MonoBehaviour owner; public IEnumerator body; public object wait; public Coroutine handle; }

		internal static void Register(GameObject go)
		{
			if (go.isAsset) return;
			objects.Add(go);
			if (holding) held.Add(go);
		}

		// Scripts on a live, active object wake at once; a scene being built and an asset wait.
		internal static bool Awake(GameObject go) { return !go.isAsset && !go.destroyed && go.activeSelf && !held.Contains(go); }

		internal static void Wake(MonoBehaviour mb)
		{
			if (!mb.awoken)
			{
				mb.awoken = true;
				Send(mb, "Awake", null);
			}
			if (mb.enabled && !mb.destroyed && mb.gameObject.activeSelf) Send(mb, "OnEnable", null);
		}

		internal static IEnumerable<T> Live<T>() where T : Component
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.activeSelf)
					foreach (Component c in go.components.ToArray())
						if (c is T && !c.destroyed) yield return (T)c;
		}

		internal static Type FindType(string name)
		{
			Type t;
			if (!types.TryGetValue(name, out t))
			{
				t = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null).ToArray(); } })
					.FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x));
				types[name] = t;
			}
			if (t == null) throw new ArgumentException("No component type named " + name);
			return t;
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + "." + name;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
			return methods[key] = m;
		}

		// A message by name, private included; a script's exception is logged and the frame goes on, as in Unity.
		internal static void Send(MonoBehaviour mb, string message, object arg)
		{
			MethodInfo m = FindMethod(mb.GetType(), message);
			if (m == null) return;
			try
			{
				object r = m.Invoke(mb, m.GetParameters().Length == 1 ? new object[] { arg } : null);
				if (r is IEnumerator) StartCoroutine(mb, (IEnumerator)r);
			}
			catch (TargetInvocationException e)
			{
				Host.errors.Add(e.InnerException);
				Debug.LogError(e.InnerException);
			}
		}

		// Public lists and arrays of a new component are never null (as after Unity's deserialisation).
		internal static void FillLists(Component c)
		{
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				if (f.GetValue(c) != null) continue;
				if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
				else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
			}
		}

		internal static void AddInvoke(MonoBehaviour mb, string method, float delay)
		{
			invokes.Add(new Invocation { target = mb, method = method, due = Time.time + delay });
		}

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator body)
		{
			Routine r = new Routine { owner = mb, body = body, handle = new Coroutine() };
			routines.Add(r);
			Step(r);
			return r.handle;
		}

		internal static void StopCoroutines(MonoBehaviour mb) { routines.RemoveAll(r => r.owner == mb || ReferenceEquals(r.owner, mb)); }

		static bool Ready(Routine r)
		{
			if (r.wait is WaitForSeconds) return Time.time >= ((WaitForSeconds)r.wait).until;
			if (r.wait is AsyncOperation) return ((AsyncOperation)r.wait).isDone;
			// Any other yielded value, a nested Coroutine included, resumes the routine on the
			// next frame; in Unity, yielding a Coroutine waits until that coroutine has finished,
			// and WaitForFixedUpdate or WaitForEndOfFrame resume at their own points.
			return true;
		}

		static void Step(Routine r)
		{
			bool more;
			try { more = r.body.MoveNext(); }
			catch (Exception e) { Host.errors.Add(e); Debug.LogError(e); more = false; }
			if (!more) { routines.Remove(r); return; }
			r.wait = r.body.Current;
			if (r.wait is WaitForSeconds) ((WaitForSeconds)r.wait).until = Time.time + ((WaitForSeconds)r.wait).seconds;
		}

		/// <summary>
		/// Only the object's own activeSelf is checked, not its parents', so a script under an
		/// inactive parent still starts and gets its messages; in Unity a script runs only when its
		/// object is active in the hierarchy.
		/// </summary>
		static bool Runs(MonoBehaviour mb) { return !mb.destroyed && mb.awoken && mb.enabled && mb.gameObject.activeSelf && !mb.gameObject.destroyed; }

		static IEnumerable<MonoBehaviour> Scripts() { return Live<MonoBehaviour>().ToArray(); }

		// As in Unity's player loop, every script due to start starts (those added by a Start too)
		// before the pass sends its message to any script.
		static void Call(string message)
		{
			for (bool any = true; any; )
			{
				any = false;
				foreach (MonoBehaviour mb in Scripts())
					if (Runs(mb) && !mb.started && !Doomed(mb.gameObject)) { mb.started = any = true; Send(mb, "Start", null); }
			}
			if (message == null) return;
			foreach (MonoBehaviour mb in Scripts())
				if (Runs(mb) && mb.started) Send(mb, message, null);
		}

		static float fixedTime;

		internal static void Frame(float dt)
		{
			Input.NextFrame();
			Time.realtimeSinceStartup += dt;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			Call(null);
			float frameDelta = Time.deltaTime;
			// No cap on the fixed steps caught up in one frame; Unity limits the time advanced by
			// a frame with Time.maximumDeltaTime, so a long dt here runs more FixedUpdate passes
			// than the player would.
			while (Time.timeScale > 0 && fixedTime + Time.fixedDeltaTime <= Time.time)
			{
				fixedTime += Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Call("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
			}
			if (Time.timeScale <= 0) fixedTime = Time.time;
			Time.deltaTime = frameDelta;
			Call("Update");
			foreach (Invocation i in invokes.Where(x => x.due <= Time.time).ToArray())
			{
				invokes.Remove(i);
				if (!i.target.destroyed && i.target.gameObject.activeSelf) Send(i.target, i.method, null);
			}
			foreach (Routine r in routines.ToArray())
				if (routines.Contains(r) && Ready(r)) Step(r);
			Call("LateUpdate");
			EndOfFrame();
		}

		// An object whose destruction is due at the end of this frame starts no scripts.
		static bool Doomed(GameObject go) { return toDestroy.Exists(d => d.Value <= Time.time && (d.Key == go || d.Key == go.transform.root.gameObject)); }

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			toDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		static void EndOfFrame()
		{
			foreach (KeyValuePair<Object, float> d in toDestroy.ToArray())
				if (d.Value <= Time.time) { toDestroy.Remove(d); DestroyNow(d.Key); }
			if (Application.pending != null) LoadNow();
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go == null)
			{
				Component c = (Component)obj;
				Retire(c);
				c.gameObject.components.Remove(c);
				return;
			}
			foreach (Transform child in go.transform) DestroyNow(child.gameObject);
			foreach (Component c in go.components.ToArray()) Retire(c);
			go.destroyed = true;
			if (go.transform.parentT != null) go.transform.parentT.children.Remove(go.transform);
			objects.Remove(go);
		}

		static void Retire(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && mb.awoken)
			{
				if (mb.enabled && mb.gameObject.activeSelf) Send(mb, "OnDisable", null);
				Send(mb, "OnDestroy", null);
			}
			if (mb != null) { StopCoroutines(mb); invokes.RemoveAll(i => i.target == mb); }
			c.destroyed = true;
		}

		// Scenes and prefabs, registered by the host.
		internal static List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		internal static Dictionary<string, Func<Object>> assets = new Dictionary<string, Func<Object>>();
		static Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		static void LoadNow()
		{
			int index = Application.pending.Value;
			AsyncOperation op = Application.pendingOperation;
			Application.pending = null;
			Application.pendingOperation = null;
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parentT == null && !go.keepOnLoad) DestroyNow(go);
			Physics.Reset();
			Application.loadedLevel = index;
			Application.loadedLevelName = scenes[index].Key;
			Debug.Log("Loaded scene " + scenes[index].Key);
			holding = true;
			try { scenes[index].Value(); }
			finally { holding = false; }
			GameObject[] built = held.ToArray();
			held.Clear();
			foreach (GameObject go in built)
				if (!go.destroyed && go.activeSelf)
					foreach (Component c in go.components.ToArray())
						if (c is MonoBehaviour) Wake((MonoBehaviour)c);
			if (op != null) op.isDone = true;
		}

		internal static Object Asset(string path)
		{
			Object o;
			if (loaded.TryGetValue(path, out o)) return o;
			Func<Object> build;
			if (!assets.TryGetValue(path, out build)) return null;
			buildingAsset = true;
			try { o = build(); }
			finally { buildingAsset = false; }
			return loaded[path] = o;
		}

		// Instantiate: a copy of the hierarchy, public fields copied and references into it remapped.
		internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<GameObject> made = new List<GameObject>();
			GameObject copy = CopyTree(original, null, map, made);
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields((Component)pair.Key, (Component)pair.Value, map);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (GameObject go in made)
				if (Awake(go))
					foreach (Component c in go.components.ToArray())
						if (c is MonoBehaviour) Wake((MonoBehaviour)c);
			return copy;
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<GameObject> made)
		{
			bool wasAsset = buildingAsset;
			buildingAsset = false;
			GameObject go = new GameObject(src.name);
			buildingAsset = wasAsset;
			go.tag = src.tag;
			go.activeSelf = src.activeSelf;
			map[src] = go;
			map[src.transform] = go.transform;
			if (parent != null) { go.transform.parentT = parent; parent.children.Add(go.transform); }
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(n);
				map[c] = n;
			}
			made.Add(go);
			foreach (Transform child in src.transform) CopyTree(child.gameObject, go.transform, map, made);
			return go;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			// The game's scripts copy their public fields; engine and plugin components their whole state.
			bool whole = from.GetType().Assembly == typeof(Engine).Assembly || from.GetType().Assembly.GetName().Name == "Plugins";
			for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (f.IsPublic || whole) f.SetValue(to, Remap(f.GetValue(from), map));
			if (from is Behaviour) ((Behaviour)to).enabled = ((Behaviour)from).enabled;
			// Each copy's renderer has a material of its own, as renderer.material gives in Unity.
			if (from is Renderer) ((Renderer)to).material = new Material { color = ((Renderer)from).material.color };
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			Object o = v as Object;
			if (o != null) { Object m; return map.TryGetValue(o, out m) ? m : o; }
			IList list = v as IList;
			if (list == null) return v;
			IList copy = v is Array ? (IList)Array.CreateInstance(v.GetType().GetElementType(), list.Count) : (IList)Activator.CreateInstance(v.GetType());
			for (int i = 0; i < list.Count; i++)
			{
				if (v is Array) copy[i] = Remap(list[i], map);
				else copy.Add(Remap(list[i], map));
			}
			return copy;
		}

		internal static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parentT == null) DestroyNow(go);
			objects.Clear();
			held.Clear();
			toDestroy.Clear();
			invokes.Clear();
			routines.Clear();
			scenes.Clear();
			assets.Clear();
			loaded.Clear();
			Physics.Reset();
			fixedTime = 0;
		}
	}

	// Host-side entry points: what the Unity player does itself (not part of Unity's API).
	public static class Host
	{
		public static List<Exception> errors = new List<Exception>();

		// Scenes in build order; the builder runs with Awake held back until the scene is complete.
		public static void AddScene(string name, Action build) { Engine.scenes.Add(new KeyValuePair<string, Action>(name, build)); }
		// Assets for Resources.Load(path); built on first load, never woken or updated.
		public static void AddPrefab(string path, Func<Object> build) { Engine.assets[path] = build; }

		// Loads the first scene, as the player does on start.
		public static void Start() { Application.LoadLevel(0); Engine.Frame(0); }

		// One frame of dt seconds of real time.
		public static void Frame(float dt) { Engine.Frame(dt); }
		public static void Run(float seconds, float dt) { for (float t = 0; t < seconds; t += dt) Engine.Frame(dt); }

		// A button press as EZ GUI delivers it: the handler invoked by name on its script.
		public static void Press(MonoBehaviour script, string method) { Engine.Send(script, method, null); }

		public static void SetScreen(int width, int height, float dpi) { Screen.width = width; Screen.height = height; Screen.dpi = dpi; }

		// Input for the next frame.
		public static void Touch(params Touch[] touches) { Input.next = touches; }
		public static void Key(KeyCode key) { Input.nextKey = key; }

		// Everything gone (DontDestroyOnLoad included), scenes and prefabs forgotten, clock and services back to their start.
		public static void Reset()
		{
			Engine.Reset();
			errors.Clear();
			Time.time = Time.realtimeSinceStartup = Time.deltaTime = 0;
			Time.timeScale = 1;
			AudioListener.volume = 1;
			Application.Reset();
			Input.next = null;
			Input.NextFrame();
		}
	}
}
