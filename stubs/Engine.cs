// Stand-in for the Unity engine: the frame loop, scenes, messages, coroutines, time, input and logging.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> objs = new List<GameObject>();
		internal static List<Component> comps = new List<Component>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static List<(Object obj, double at)> doomed = new List<(Object, double)>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
		static bool building;
		internal static double now;
		internal static int frame;
		internal static string activeScene = "", pendingScene;

		public static void RegisterScene(string name, Action build) => scenes[name] = build;

		public static GameObject MakeAsset(GameObject go) { go.isAsset = true; return go; }

		public static IEnumerable<GameObject> Objects => objs.Where(g => !g.destroyed && !g.Asset).ToList();

		public static GameObject Find(string name) => objs.FirstOrDefault(g => g.name == name && !g.destroyed && g.activeInHierarchy && !g.Asset);

		public static void RunSeconds(float s)
		{
			for (int i = (int)Math.Ceiling(s / Time.deltaTime - 1e-4); i > 0; i--) Frame();
		}

		public static void Frame()
		{
			frame++;
			Triggers();
			foreach (var c in comps.ToArray())
				if (c is MonoBehaviour m && m.enabledSent && !m.started) { m.started = true; Send(m, "Start"); }
			foreach (var c in comps.ToArray())
				if (c is MonoBehaviour m && m.enabledSent && m.started) Send(m, "Update");
			foreach (var c in comps.ToArray())
			{
				if (c is Animator a && a.enabledSent && a.applyRootMotion)
					a.transform.position += a.transform.forward * a.GetFloat(a.rootMotionParameter) * a.rootMotionSpeed * Time.deltaTime;
				if (c is AI.NavMeshAgent n && n.enabledSent) n.Walk();
			}
			foreach (var co in coroutines.ToArray())
				if (!co.done && co.lastFrame != frame && (co.waitFor == null || co.waitFor.done) && now + 1e-6 >= co.waitUntil) Step(co);
			coroutines.RemoveAll(co => co.done);
			foreach (var d in doomed.ToArray())
				if (d.at <= now + 1e-6) { doomed.Remove(d); DestroyNow(d.obj); }
			Input.Clear();
			if (pendingScene != null) LoadNow();
			now += Time.deltaTime;
		}

		static void LoadNow()
		{
			string name = pendingScene;
			pendingScene = null;
			if (!scenes.TryGetValue(name, out var build))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered.");
				return;
			}
			foreach (var g in objs.ToArray())
				if (g.transform.parentT == null) DestroyNow(g);
			objs.Clear(); comps.Clear(); coroutines.Clear(); doomed.Clear(); touching.Clear();
			activeScene = name;
			building = true;
			try { build(); }
			catch (Exception e) { Debug.LogException(e); }
			finally { building = false; }
			foreach (var c in comps.ToArray()) Sync(c);
		}

		// Brings a component's Awake/OnEnable/OnDisable up to date with its object's state.
		internal static void Sync(Component c)
		{
			if (building || c.destroyed) return;
			if (!c.Live)
			{
				if (c.enabledSent) { c.enabledSent = false; Send(c, "OnDisable"); }
				if (c is MonoBehaviour m) StopCoroutines(m);
				return;
			}
			if (!c.awoken) { c.awoken = true; Send(c, "Awake"); }
			bool on = c.Live && (!(c is Behaviour b) || b.enabled);
			if (on && !c.enabledSent) { c.enabledSent = true; Send(c, "OnEnable"); }
			else if (!on && c.enabledSent) { c.enabledSent = false; Send(c, "OnDisable"); }
		}

		internal static void SyncTree(GameObject g)
		{
			if (building) return;
			foreach (var c in g.components.ToArray()) Sync(c);
			foreach (var t in g.transform.children.ToArray()) SyncTree(t.gameObject);
		}

		internal static void Destroy(Object obj, float t)
		{
			if (obj != null) doomed.Add((obj, now + t));
		}

		static void DestroyNow(Object o)
		{
			if (o is null || o.destroyed) return;
			if (o is GameObject g)
			{
				g.transform.parentT?.children.Remove(g.transform);
				Kill(g);
			}
			else if (o is Component c) { if (!(c is Transform)) Kill(c); }
			else o.destroyed = true;
		}

		static void Kill(GameObject g)
		{
			foreach (var c in g.components.ToArray()) Kill(c);
			foreach (var t in g.transform.children.ToArray()) Kill(t.gameObject);
			g.destroyed = true;
			objs.Remove(g);
		}

		static void Kill(Component c)
		{
			if (c.destroyed) return;
			if (c.enabledSent) { c.enabledSent = false; Send(c, "OnDisable"); }
			if (c is MonoBehaviour m) StopCoroutines(m);
			c.destroyed = true;
			comps.Remove(c);
			if (!(c is Transform)) c.gameObject.components.Remove(c);
		}

		// Calls the named message (private or public, on the type or a base type) and logs what it throws.
		internal static void Send(Component c, string message, object arg = null)
		{
			if (!(c is MonoBehaviour)) return;
			var key = (c.GetType(), message);
			if (!messages.TryGetValue(key, out var method))
			{
				for (var t = c.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(mi => mi.Name == message && mi.GetParameters().Length <= 1);
				messages[key] = method;
			}
			if (method == null) return;
			try { method.Invoke(c, method.GetParameters().Length == 0 ? null : new[] { arg }); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
		}

		// Each active CharacterController against each enabled trigger box: enter and exit messages to both objects.
		static void Triggers()
		{
			var hits = new HashSet<(Collider, Collider)>();
			foreach (var a in comps.ToArray())
				if (a is CharacterController cc && cc.enabled && cc.Live)
					foreach (var b in comps.ToArray())
						if (b is BoxCollider box && box.isTrigger && box.enabled && box.Live && Physics.Overlap(cc.Min, cc.Max, box.Min, box.Max))
							hits.Add((cc, box));
			foreach (var p in hits)
				if (!touching.Contains(p)) Tell(p.Item1, p.Item2, "OnTriggerEnter");
			foreach (var p in touching)
				if (!hits.Contains(p) && !p.Item1.destroyed && !p.Item2.destroyed) Tell(p.Item1, p.Item2, "OnTriggerExit");
			touching = hits;
		}

		static void Tell(Collider a, Collider b, string message)
		{
			foreach (var c in b.gameObject.components.ToArray()) Send(c, message, a);
			foreach (var c in a.gameObject.components.ToArray()) Send(c, message, b);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine { owner = owner };
			co.stack.Push(routine);
			coroutines.Add(co);
			Step(co);
			return co;
		}

		static void StopCoroutines(MonoBehaviour m)
		{
			foreach (var co in coroutines)
				if (ReferenceEquals(co.owner, m)) co.done = true;
		}

		// Runs a coroutine to its next yield: null waits a frame, WaitForSeconds its time, an IEnumerator runs inside, a Coroutine is waited for.
		static void Step(Coroutine co)
		{
			co.lastFrame = frame; co.waitFor = null; co.waitUntil = 0;
			try
			{
				while (co.stack.Count > 0 && !co.done)
				{
					var top = co.stack.Peek();
					if (!top.MoveNext()) { co.stack.Pop(); continue; }
					if (top.Current is IEnumerator inner) { co.stack.Push(inner); continue; }
					if (top.Current is WaitForSeconds w) co.waitUntil = now + w.seconds;
					else if (top.Current is Coroutine c) co.waitFor = c;
					return;
				}
			}
			catch (Exception e) { Debug.LogException(e); }
			co.done = true;
		}
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		internal double waitUntil;
		internal Coroutine waitFor;
		internal int lastFrame;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Time
	{
		public static float deltaTime => 0.05f;
		public static float time => (float)Engine.now;
		public static int frameCount => Engine.frame;
	}

	public enum KeyCode
	{
		None, L, P, W
	}

	public static class Input
	{
		static Dictionary<string, float> axes = new Dictionary<string, float>();
		static HashSet<string> buttons = new HashSet<string>();
		static HashSet<KeyCode> keys = new HashSet<KeyCode>();

		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0;
		public static bool GetButtonDown(string buttonName) => buttons.Contains(buttonName);
		public static bool GetKeyDown(KeyCode key) => keys.Contains(key);

		public static void PressButton(string buttonName) => buttons.Add(buttonName);
		public static void PressKey(KeyCode key) => keys.Add(key);
		public static void SetAxis(string axisName, float value) => axes[axisName] = value;
		internal static void Clear() { buttons.Clear(); keys.Clear(); }
	}

	public static class Debug
	{
		public static void Log(object message) => Console.Out.WriteLine(message ?? "Null");
		public static void LogError(object message) => Console.Out.WriteLine("Error: " + (message ?? "Null"));
		public static void LogException(Exception exception) => Console.Out.WriteLine("Exception: " + exception);
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
		public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
	}
}
