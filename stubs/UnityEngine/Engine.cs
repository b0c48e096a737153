// Stand-in for the Unity engine (not Unity): the player loop. It registers scenes and assets for
// the host, loads scenes, runs frames of 1/60 s and sends Unity's messages by name in Unity's
// order (Awake, OnEnable, Start, FixedUpdate, physics contacts, Update, invokes and coroutines,
// LateUpdate, OnGUI, end-of-frame coroutines, destruction, scene switches). An exception thrown by
// a script is logged and the frame goes on, as in the Unity player.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 1f / 60f;

		/// <summary>Where Debug.Log writes; the game's log.</summary>
		public static TextWriter Log = Console.Out;
		/// <summary>Every exception a script threw, in order.</summary>
		public static readonly List<Exception> Errors = new List<Exception>();
		public static bool QuitRequested;
		/// <summary>True while the host makes prefabs and other assets: they stay out of the scene.</summary>
		public static bool MakingAssets;

		internal static readonly List<GameObject> roots = new List<GameObject>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<KeyValuePair<string, Object>> assets = new List<KeyValuePair<string, Object>>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> pendingStarts = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<KeyValuePair<double, Object>> destroys = new List<KeyValuePair<double, Object>>();
		static readonly List<System.Action> later = new List<System.Action>();
		static bool building;
		static AsyncOperation pendingLoad;
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static readonly List<string> guiClicks = new List<string>();
		/// <summary>What OnGUI drew in the last frame: labels, buttons and textures.</summary>
		public static readonly List<string> Gui = new List<string>();

		internal static float deltaTime, time, fixedTime, unscaledTime, timeScale = 1;
		internal static bool inFixed;
		internal static int frameCount;
		internal static string loadedLevel = "";

		/// <summary>Forgets every scene, asset and object: a new player with the given seed.</summary>
		public static void Reset(int seed)
		{
			foreach (GameObject go in roots.ToArray()) DestroyNow(go);
			roots.Clear(); scenes.Clear(); assets.Clear(); behaviours.Clear(); pendingStarts.Clear();
			coroutines.Clear(); invokes.Clear(); destroys.Clear(); later.Clear(); keys.Clear(); guiClicks.Clear();
			Gui.Clear(); Errors.Clear();
			pendingLoad = null; building = false;
			deltaTime = time = fixedTime = unscaledTime = 0; timeScale = 1; frameCount = 0; loadedLevel = "";
			QuitRequested = false; MakingAssets = false;
			Physics.Reset();
			Random.InitState(seed);
		}

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		/// <summary>Assets under a Resources path; LoadAll gives them in this order.</summary>
		public static void RegisterAsset(string path, Object asset) { assets.Add(new KeyValuePair<string, Object>(path, asset)); }

		internal static IEnumerable<Object> Assets(string path, bool folder)
		{
			foreach (var pair in assets)
				if (folder ? pair.Key.StartsWith(path + "/") : pair.Key == path) yield return pair.Value;
		}

		public static string LoadedScene { get { return loadedLevel; } }

		public static void LoadScene(string name)
		{
			Action build;
			if (!scenes.TryGetValue(name, out build)) throw new ArgumentException("Scene '" + name + "' is not registered");
			foreach (GameObject go in roots.ToArray())
				if (!go.keep) DestroyNow(go);
			loadedLevel = name;
			List<GameObject> kept = new List<GameObject>(roots);
			building = true;
			try { build(); }
			finally { building = false; }
			// As in Unity, Awake and OnEnable run once the whole scene is there.
			foreach (GameObject go in roots.ToArray())
				if (!kept.Contains(go) && go.activeInHierarchy) Activate(go, true);
		}

		internal static AsyncOperation RequestLoad(string name)
		{
			pendingLoad = new AsyncOperation(name);
			return pendingLoad;
		}

		/// <summary>Runs one frame of 1/60 s of real time.</summary>
		public static void Frame()
		{
			frameCount++;
			unscaledTime += FrameTime;
			deltaTime = FrameTime * timeScale;
			time += deltaTime;
			RunStarts();
			while (fixedTime + Time.fixedDeltaTime <= time + 1e-6f)
			{
				fixedTime += Time.fixedDeltaTime;
				inFixed = true;
				Broadcast("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
				inFixed = false;
			}
			Broadcast("Update");
			RunLater();
			RunInvokes();
			RunCoroutines(false);
			Broadcast("LateUpdate");
			Gui.Clear();
			// Here OnGUI runs once per frame; Unity may call it several times per frame, once for
			// each GUI event.
			Broadcast("OnGUI");
			guiClicks.Clear();
			RunCoroutines(true);
			RunDestroys();
			keys.Clear();
			if (pendingLoad != null && pendingLoad.allowSceneActivation)
			{
				AsyncOperation op = pendingLoad;
				pendingLoad = null;
				LoadScene(op.scene);
				op.isDone = true;
			}
		}

		public static void Frames(int count)
		{
			for (int i = 0; i < count && !QuitRequested; i++) Frame();
		}

		public static void PressKey(KeyCode key) { keys.Add(key); }

		public static void ClickGui(string text) { guiClicks.Add(text); }

		/// <summary>Sends OnApplicationPause to every active script, as the player does.</summary>
		public static void ApplicationPause(bool paused)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (Live(mb)) Call(mb, "OnApplicationPause", paused);
		}

		/// <summary>Runs an action on the next frame, after Update.</summary>
		public static void Later(System.Action action) { later.Add(action); }

		/// <summary>Runs a callback as the player runs script code: an exception is logged, not thrown.</summary>
		public static void Guard(System.Action action)
		{
			try { action(); }
			catch (Exception e) { Report(e); }
		}

		static void Report(Exception e)
		{
			if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			Errors.Add(e);
			Log.WriteLine("Exception: " + e);
		}

		public static IEnumerable<GameObject> AllObjects()
		{
			foreach (GameObject root in roots.ToArray())
				foreach (GameObject go in Walk(root.transform)) yield return go;
		}

		static IEnumerable<GameObject> Walk(Transform t)
		{
			yield return t.gameObject;
			foreach (Transform child in t.children.ToArray())
				foreach (GameObject go in Walk(child)) yield return go;
		}

		#region Messages

		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		static MethodInfo Method(Type type, string name, object arg)
		{
			string key = type.FullName + "." + name + (arg == null ? "" : ":" + arg.GetType().Name);
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name) continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 0 || ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg)))
					{
						if (found == null || ps.Length == 1 && arg != null) found = m;
					}
				}
			methods[key] = found;
			return found;
		}

		internal static bool Call(MonoBehaviour mb, string name, object arg = null)
		{
			MethodInfo m = Method(mb.GetType(), name, arg);
			if (m == null) return false;
			try
			{
				object result = m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
				// Here, any message method that returns IEnumerator starts as a coroutine,
				// including Awake and Update; Unity allows this only for some messages, such as
				// Start.
				if (result is IEnumerator routine) StartCoroutine(mb, routine);
			}
			catch (Exception e) { Report(e); }
			return true;
		}

		static bool Live(MonoBehaviour mb) { return !mb.destroyed && mb.gameObject.activeInHierarchy; }

		static void Broadcast(string message)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.started && mb.enabled && Live(mb)) Call(mb, message);
		}

		internal static void Send(GameObject go, string message, object arg)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed) Call(mb, message, arg);
		}

		internal static void Added(Component c)
		{
			if (c.gameObject.activeInHierarchy) Activate(c, true);
		}

		internal static void ActiveChanged(GameObject go, bool active)
		{
			if (!building) Activate(go, active);
		}

		static void Activate(GameObject go, bool active)
		{
			foreach (Component c in go.components.ToArray()) Activate(c, active);
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf && !child.destroyed) Activate(child.gameObject, active);
		}

		static void Activate(Component c, bool active)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || mb.destroyed || building) return;
			if (active)
			{
				if (!mb.awoken)
				{
					mb.awoken = true;
					behaviours.Add(mb);
					Call(mb, "Awake");
					if (mb.destroyed || !mb.gameObject.activeInHierarchy) return;
				}
				if (mb.enabled) EnabledChanged(mb, true);
			}
			else
			{
				StopCoroutines(mb);
				if (mb.enabled && mb.awoken) Call(mb, "OnDisable");
			}
		}

		internal static void EnabledChanged(Behaviour b, bool enabled)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || !mb.awoken) return;
			if (enabled)
			{
				Call(mb, "OnEnable");
				if (!mb.started && !pendingStarts.Contains(mb)) pendingStarts.Add(mb);
			}
			else Call(mb, "OnDisable");
		}

		static void RunStarts()
		{
			while (true)
			{
				MonoBehaviour next = pendingStarts.Find(mb => !mb.started && mb.enabled && Live(mb));
				if (next == null) break;
				pendingStarts.Remove(next);
				next.started = true;
				Call(next, "Start");
			}
			pendingStarts.RemoveAll(mb => mb.destroyed || mb.started);
		}

		static void RunLater()
		{
			System.Action[] due = later.ToArray();
			later.Clear();
			foreach (System.Action action in due) Guard(action);
		}

		#endregion

		#region Invokes and coroutines

		class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public double due;
			public float repeat;
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat)
		{
			invokes.Add(new Invocation { owner = owner, method = method, due = time + delay, repeat = repeat });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method));
		}

		static void RunInvokes()
		{
			foreach (Invocation inv in invokes.ToArray())
			{
				if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
				if (inv.due > time + 1e-6 || !invokes.Contains(inv)) continue;
				if (inv.repeat > 0) inv.due += inv.repeat;
				else invokes.Remove(inv);
				if (inv.owner.gameObject.activeInHierarchy) Call(inv.owner, inv.method);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in coroutines.ToArray())
				if (co.owner == owner) { co.done = true; coroutines.Remove(co); }
		}

		static void Step(Coroutine co)
		{
			if (co.done) return;
			co.wait = null;
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e) { Report(e); more = false; }
			if (co.done) return;
			if (!more)
			{
				co.done = true;
				coroutines.Remove(co);
				return;
			}
			object wait = co.routine.Current;
			if (wait is IEnumerator nested) wait = StartCoroutine(co.owner, nested);
			co.wait = wait;
			co.frame = frameCount;
			if (wait is WaitForSeconds w) co.resume = time + w.seconds;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done) continue;
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; coroutines.Remove(co); continue; }
				object wait = co.wait;
				bool ready;
				if (wait is WaitForEndOfFrame) ready = endOfFrame;
				else if (endOfFrame) ready = false;
				else if (wait is WaitForSeconds) ready = time + 1e-6 >= co.resume;
				else if (wait is Coroutine inner) ready = inner.done;
				else ready = co.frame < frameCount;
				if (ready) Step(co);
			}
		}

		#endregion

		#region Creation and destruction

		/// <summary>
		/// Instantiate: clones a hierarchy with its components. Serialized fields (public or
		/// [SerializeField]) are copied, the stand-ins' own state too; references inside the
		/// hierarchy point to the clone's objects, lists and arrays are copied.
		/// </summary>
		internal static Object Clone(Object original)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			bool making = MakingAssets;
			MakingAssets = false;
			GameObject copy = CloneObject(source.transform, null, map);
			MakingAssets = making;
			copy.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
			foreach (GameObject go in Walk(copy.transform)) go.building = false;
			if (copy.activeInHierarchy) Activate(copy, true);
			return original is GameObject ? copy : map[original];
		}

		static GameObject CloneObject(Transform source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name);
			go.building = true;
			go.tag = source.gameObject.tag;
			go.layer = source.gameObject.layer;
			if (!source.gameObject.activeSelf) go.SetActive(false);
			if (parent != null) go.transform.SetParent(parent, false);
			go.transform.localPosition = source.localPosition;
			go.transform.localRotation = source.localRotation;
			go.transform.localScale = source.localScale;
			map[source.gameObject] = go;
			map[source] = go.transform;
			foreach (Component c in source.gameObject.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.gameObject = go;
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.children)
				if (!child.destroyed) CloneObject(child, go.transform, map);
			return go;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
			{
				bool stub = t.Assembly == typeof(Engine).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || f.IsInitOnly) continue;
					if (!stub && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object found;
			if (value is Object o) return map.TryGetValue(o, out found) ? found : o;
			if (value is Array array)
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Remap(item, map));
				return copy;
			}
			if (value is ICloneable cloneable && !(value is string)) return cloneable.Clone();
			return value;
		}

		internal static void Destroy(Object obj, float delay)
		{
			destroys.Add(new KeyValuePair<double, Object>(time + delay, obj));
		}

		static void RunDestroys()
		{
			foreach (var pair in destroys.ToArray())
			{
				if (pair.Key > time + 1e-6) continue;
				destroys.Remove(pair);
				if (!pair.Value.destroyed) DestroyNow(pair.Value);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj is GameObject go)
			{
				if (go.activeInHierarchy && go.InScene) Activate(go, false);
				List<GameObject> all = new List<GameObject>(Walk(go.transform));
				foreach (GameObject g in all) g.destroyed = true;
				foreach (GameObject g in all)
					foreach (Component c in g.components.ToArray()) Release(c);
				if (go.transform.parentT != null) go.transform.parentT.children.Remove(go.transform);
				roots.Remove(go);
			}
			else if (obj is Component c && !(c is Transform))
			{
				if (c is MonoBehaviour mb && mb.enabled && c.gameObject.activeInHierarchy) Activate(c, false);
				Release(c);
				c.gameObject.components.Remove(c);
			}
		}

		static void Release(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				if (mb.awoken) Call(mb, "OnDestroy");
				StopCoroutines(mb);
				CancelInvoke(mb, null);
				behaviours.Remove(mb);
			}
			c.destroyed = true;
		}

		#endregion
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal double resume;
		internal int frame;
		internal bool done;
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class AsyncOperation : YieldInstruction
	{
		internal readonly string scene;
		public bool allowSceneActivation = true;
		public bool isDone;
		internal AsyncOperation(string scene) { this.scene = scene; }
		/// <summary>
		/// Here progress reads 0.9 from the start until the scene loads, whereas Unity's rises
		/// while loading and stops at 0.9 only while activation waits.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0.9f; } }
	}
}
