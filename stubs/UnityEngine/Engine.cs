// Stand-in for the Unity engine's player loop (written for this project): the frame loop, script messages,
// coroutines, Invoke, destruction and the scene and resource registries the host fills. Not a Unity API:
// the host and the tests drive the game through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Component> deferred = new List<Component>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static int building;
		static float fixedTime;

		public static bool HasQuit { get; private set; }
		public static int FrameCount { get; private set; }

		class InvokeEntry { public MonoBehaviour owner; public string method; public float time, repeat; }

		// ---- the host's part ----

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }
		public static void RegisterResource(string path, Object asset) { resources[path] = asset; }

		// A prefab: an object kept out of the scene (no messages, not found) until it is instantiated.
		public static GameObject Prefab(string name)
		{
			GameObject go = new GameObject(name, false);
			go.isAsset = true;
			return go;
		}

		// Builds a scene by name now (as the first scene of the player).
		public static void LoadScene(string name) { Load(name, false); }

		public static void Reset()
		{
			foreach (GameObject go in objects.Where(g => g.transform.parent == null).ToArray()) DestroyNow(go);
			objects.Clear(); deferred.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear(); loads.Clear();
			scenes.Clear(); resources.Clear();
			HasQuit = Application.quitting = false; FrameCount = 0; fixedTime = 0f; building = 0;
			Time.Reset();
			Input.Reset();
			Screen.SetResolution(960, 640, false);
			PlayerPrefs.Reload();
		}

		/// <summary>
		/// Time moves only by the dt given to each Step, whereas Unity advances by elapsed real
		/// time.
		/// </summary>
		public static void Step(float dt = 1f / 30f)
		{
			Time.Advance(dt);
			ForEachBehaviour(b => { if (!b.started) { b.started = true; Call(b, "Start", null); } });
			fixedTime += Time.deltaTime;
			while (fixedTime >= Time.fixedDeltaTime)
			{
				fixedTime -= Time.fixedDeltaTime;
				Time.inFixedStep = true;
				ForEachBehaviour(b => Call(b, "FixedUpdate", null));
				Time.inFixedStep = false;
				Rigidbody.Integrate();
				Resume(y => y is WaitForFixedUpdate);
			}
			// Step itself never sends OnGUI or rendering messages, which Unity sends every frame.
			ForEachBehaviour(b => Call(b, "Update", null));
			foreach (InvokeEntry e in invokes.ToArray())
			{
				if (!invokes.Contains(e) || e.time > Time.time) continue;
				if (e.owner == null) { invokes.Remove(e); continue; }
				if (e.repeat < 0f) invokes.Remove(e); else e.time += Math.Max(e.repeat, 0.0001f);
				Call(e.owner, e.method, null);
			}
			Resume(y => y == null || y is WaitForSeconds && Time.time >= ((WaitForSeconds)y).resumeAt
				|| y is Coroutine && ((Coroutine)y).finished || y is AsyncOperation && ((AsyncOperation)y).isDone
				|| !(y is YieldInstruction || y is AsyncOperation));
			ForEachBehaviour(b => Call(b, "LateUpdate", null));
			foreach (KeyValuePair<Object, float> d in destroyQueue.ToArray())
				if (d.Value <= Time.time) { destroyQueue.Remove(d); DestroyNow(d.Key); }
			foreach (AsyncOperation op in loads.ToArray())
			{
				// A queued load always finishes on the fourth Step after it was queued, however
				// much the scene holds, whereas in Unity the time depends on the loading work.
				op.progress += 0.25f;
				if (op.progress < 1f) continue;
				loads.Remove(op);
				Load(op.scene, op.additive);
				op.isDone = true;
			}
			if (Application.quitting && !HasQuit)
			{
				HasQuit = true;
				ForEachBehaviour(b => Call(b, "OnApplicationQuit", null));
				PlayerPrefs.Save();
			}
			FrameCount++;
		}

		// Sends a message to every active script, as the engine does for OnApplicationPause and the like.
		public static void SendToAll(string method, object value)
		{
			ForEachBehaviour(b => Call(b, method, value));
		}

		// ---- scenes ----

		internal static AsyncOperation QueueLoad(string name, bool additive)
		{
			AsyncOperation op = new AsyncOperation { scene = name, additive = additive };
			loads.Add(op);
			return op;
		}

		static void Load(string name, bool additive)
		{
			Action build;
			if (!scenes.TryGetValue(name, out build))
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			if (!additive)
			{
				foreach (GameObject go in SceneObjects().Where(g => g.transform.parent == null && !g.keepOnLoad)) DestroyNow(go);
				Time.LevelLoaded();
			}
			Debug.Log("Scene loaded: " + name);
			building++;
			try { build(); }
			finally { building--; }
			if (building > 0) return;
			Component[] waking = deferred.ToArray();
			deferred.Clear();
			foreach (Component c in waking) Wake(c);
		}

		// ---- objects ----

		public static GameObject[] SceneObjects()
		{
			return objects.Where(g => !g.destroyed && !g.transform.root.gameObject.isAsset).ToArray();
		}

		static bool IsAsset(GameObject go) { return go.transform.root.gameObject.isAsset; }

		internal static void Created(GameObject root)
		{
			foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
			{
				if (!objects.Contains(t.gameObject)) objects.Add(t.gameObject);
				foreach (Component c in t.gameObject.components.ToArray()) ComponentAdded(c);
			}
		}

		internal static void ComponentAdded(Component c)
		{
			if (building > 0) deferred.Add(c); else Wake(c);
		}

		static void Wake(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || b.awoken || b.destroyed || !b.gameObject.activeInHierarchy || IsAsset(b.gameObject)) return;
			b.awoken = true;
			Call(b, "Awake", null);
			if (b.enabled && b.gameObject.activeInHierarchy && !b.destroyed) Call(b, "OnEnable", null);
		}

		internal static void ActiveChanged(GameObject go, bool active)
		{
			if (IsAsset(go) || building > 0 && active) return;
			foreach (MonoBehaviour b in go.GetComponentsInChildren<MonoBehaviour>(true))
			{
				if (b.gameObject.activeInHierarchy != active) continue;
				if (active)
				{
					if (!b.awoken) Wake(b);
					else if (b.enabled) Call(b, "OnEnable", null);
				}
				else if (b.awoken)
				{
					if (b.enabled) Call(b, "OnDisable", null);
					StopCoroutines(b, c => true);
				}
			}
		}

		internal static void EnabledChanged(Behaviour c, bool enabled)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null && b.awoken && b.gameObject.activeInHierarchy) Call(b, enabled ? "OnEnable" : "OnDisable", null);
		}

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				Transform[] all = go.GetComponentsInChildren<Transform>(true);
				foreach (Transform t in all)
					foreach (Component c in t.gameObject.components.ToArray()) DestroyComponent(c, false);
				foreach (Transform t in all) { t.gameObject.destroyed = true; objects.Remove(t.gameObject); }
				go.transform.SetParentLocal(null);
				return;
			}
			Component component = obj as Component;
			if (component != null && !(component is Transform)) DestroyComponent(component, true);
			else if (component == null) obj.destroyed = true;
		}

		static void DestroyComponent(Component c, bool detach)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null && b.awoken)
			{
				if (b.enabled && b.gameObject.activeInHierarchy) Call(b, "OnDisable", null);
				Call(b, "OnDestroy", null);
			}
			c.destroyed = true;
			if (b != null) { StopCoroutines(b, x => true); invokes.RemoveAll(e => e.owner == b); }
			if (detach) c.gameObject.components.Remove(c);
		}

		static void ForEachBehaviour(Action<MonoBehaviour> action)
		{
			foreach (GameObject go in SceneObjects())
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour b = c as MonoBehaviour;
					if (b != null && b.awoken && b.enabled && !b.destroyed && go.activeInHierarchy) action(b);
				}
		}

		// ---- messages ----

		static readonly Dictionary<string, MethodInfo[]> methods = new Dictionary<string, MethodInfo[]>();

		static MethodInfo[] Methods(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo[] found;
			if (methods.TryGetValue(key, out found)) return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1 && !list.Any(o => o.GetBaseDefinition() == m.GetBaseDefinition())));
			return methods[key] = list.ToArray();
		}

		// Calls a script method by name, as SendMessage does; false when the script has none.
		internal static bool Call(MonoBehaviour b, string name, object value)
		{
			if (!Methods(b.GetType(), name).Any()) return false;
			object result = Invoke(b, name, value);
			if (result is IEnumerator && name == "Start") StartCoroutine(b, (IEnumerator)result, null);
			return true;
		}

		internal static object Invoke(MonoBehaviour b, string name, object value)
		{
			MethodInfo[] candidates = Methods(b.GetType(), name);
			MethodInfo m = candidates.FirstOrDefault(x => x.GetParameters().Length == (value == null ? 0 : 1)) ?? candidates.FirstOrDefault();
			if (m == null) { Debug.LogError("Trying to call method " + b.GetType().Name + "." + name + " that does not exist."); return null; }
			ParameterInfo[] ps = m.GetParameters();
			try { return m.Invoke(b, ps.Length == 0 ? null : new[] { value ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) }); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
		}

		// ---- coroutines and Invoke ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			c.frame = FrameCount;
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (!more || c.finished) { Finish(c); return; }
			object y = c.routine.Current;
			if (y is WaitForSeconds) ((WaitForSeconds)y).resumeAt = Time.time + ((WaitForSeconds)y).seconds;
			if (y is IEnumerator) y = StartCoroutine(c.owner, (IEnumerator)y, null);
			c.waitingFor = y;
		}

		static void Finish(Coroutine c) { c.finished = true; coroutines.Remove(c); }

		static void Resume(Func<object, bool> ready)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.finished) continue;
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { Finish(c); continue; }
				if (c.frame != FrameCount && ready(c.waitingFor)) Advance(c);
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (Coroutine c in coroutines.Where(x => x.owner == owner && which(x)).ToArray()) Finish(c);
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			invokes.Add(new InvokeEntry { owner = owner, method = method, time = Time.time + time, repeat = repeat });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			invokes.RemoveAll(e => e.owner == owner && (method == null || e.method == method));
		}

		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			return invokes.Any(e => e.owner == owner && e.method == method);
		}
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal object waitingFor;
		internal bool finished;
		internal int frame;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds, resumeAt;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		internal string scene;
		internal bool additive;
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
	}
}
