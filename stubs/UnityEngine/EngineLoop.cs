// Stand-in for the Unity engine's player loop and scene: written for the host (examples/Boot) and the tests; not Unity's
// code. EngineLoop.Step() runs one frame; the scene lists the GameObjects; Lifecycle calls the scripts' messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>A component that has something to show on the screen (a label's text, a sprite's name).</summary>
	public interface IScreenText
	{
		string ScreenText { get; }
	}

	/// <summary>The frame loop: one Step() is one frame of 1/30 s of frame time.</summary>
	public static class EngineLoop
	{
		public const float FrameTime = 1f / 30f;
		static readonly List<Task> s_Pending = new List<Task>();
		static bool s_InFrame;
		static int s_Frame;

		/// <summary>Set by Application.Quit.</summary>
		public static bool QuitRequested { get; internal set; }
		/// <summary>Frame number that is running (or the next to run, between frames).</summary>
		internal static int CurrentFrame => s_InFrame ? s_Frame : s_Frame - 1;

		/// <summary>Lets the loop wait (up to one frame of real time per Step) for work another thread finishes, e.g. an HTTP request.</summary>
		public static void Track(Task task) { lock (s_Pending) s_Pending.Add(task); }

		/// <summary>Runs one frame: Start of new scripts, FixedUpdate, Update, Invokes, coroutines, LateUpdate, end of frame, destroys.</summary>
		public static void Step()
		{
			Task[] pending;
			lock (s_Pending) { s_Pending.RemoveAll(t => t.IsCompleted); pending = s_Pending.ToArray(); }
			if (pending.Length > 0) Task.WaitAny(pending, (int)(FrameTime * 1000));
			s_InFrame = true;
			try
			{
				Time.SetFrame(s_Frame);
				Lifecycle.RunStarts();
				Lifecycle.Broadcast("FixedUpdate");
				Coroutines.RunFixed();
				Lifecycle.Broadcast("Update");
				Invokes.Run();
				Coroutines.RunMain();
				Lifecycle.Broadcast("LateUpdate");
				Coroutines.RunEndOfFrame();
				Scene.EndOfFrame();
				Input.s_Pressed.Clear();
			}
			finally { s_InFrame = false; s_Frame++; }
		}

		public static void RunFrames(int n)
		{
			for (int i = 0; i < n && !QuitRequested; i++) Step();
		}

		/// <summary>Steps until cond holds (true) or maxFrames have run or the application quit (false).</summary>
		public static bool RunUntil(Func<bool> cond, int maxFrames)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (cond()) return true;
				if (QuitRequested) return false;
				Step();
			}
			return cond();
		}

		/// <summary>Destroys every object and clears the scene, coroutines, invokes, loaded resources, the clock, the Java call record and the device's clock setting.</summary>
		public static void Reset()
		{
			foreach (var g in Scene.Roots().ToArray()) Scene.DestroyNow(g);
			Scene.Clear();
			Coroutines.Reset();
			Invokes.Reset();
			Lifecycle.Reset();
			Resources.Clear();
			lock (s_Pending) s_Pending.Clear();
			s_Frame = 0;
			Time.SetFrame(0);
			QuitRequested = false;
			lock (AndroidJavaObject.Calls) AndroidJavaObject.Calls.Clear();
			DeviceClock.Reset();
		}

		/// <summary>The renderer stand-in: the active GameObject tree, indented, each object with what its components show.</summary>
		public static string DumpScreen()
		{
			var sb = new StringBuilder();
			foreach (var r in Scene.Roots()) Dump(r, 0, sb);
			return sb.ToString();
		}
		static void Dump(GameObject g, int depth, StringBuilder sb)
		{
			if (!g.activeInHierarchy) return;
			sb.Append(' ', depth * 2).Append(g.name);
			var texts = TextsOf(g).ToList();
			if (texts.Count > 0) sb.Append(": ").Append(string.Join(" | ", texts.Select(s => s.Replace("\n", "\\n"))));
			sb.Append('\n');
			foreach (var ch in g.transform.m_Children.ToArray()) Dump(ch.m_GameObject, depth + 1, sb);
		}

		/// <summary>Sends OnApplicationPause(paused) to the active scripts, as a device does when the app goes to the background.</summary>
		public static void SendApplicationPause(bool paused) => Lifecycle.Broadcast("OnApplicationPause", paused);

		/// <summary>The active GameObjects in screen order (as DumpScreen prints them: each root, then its children depth first).</summary>
		public static List<GameObject> ScreenObjects()
		{
			var list = new List<GameObject>();
			foreach (var r in Scene.Roots()) Collect(r, list);
			return list;
		}
		static void Collect(GameObject g, List<GameObject> list)
		{
			if (!g.activeInHierarchy) return;
			list.Add(g);
			foreach (var ch in g.transform.m_Children.ToArray()) Collect(ch.m_GameObject, list);
		}

		/// <summary>The texts that an active object and its active children show (labels' texts), as DumpScreen prints them.</summary>
		public static IEnumerable<string> ShownTexts(GameObject g)
		{
			var list = new List<GameObject>();
			Collect(g, list);
			return list.SelectMany(TextsOf);
		}

		/// <summary>What the object's own enabled components show (labels' texts, sprites' names).</summary>
		static IEnumerable<string> TextsOf(GameObject g) => g.m_Components.Where(c => !c.m_Destroyed && !(c is Behaviour b && !b.enabled)).OfType<IScreenText>()
			.Select(c => c.ScreenText).Where(s => !string.IsNullOrEmpty(s));

		/// <summary>Holds a key of the device (the back key is KeyCode.Escape) down for the next frame, as a press and release.</summary>
		public static void PressKey(KeyCode key) => Input.s_Pressed.Add(key);
	}

	/// <summary>The GameObjects that are in the scene (not prefab assets), in creation order.</summary>
	static class Scene
	{
		static readonly List<GameObject> s_Objects = new List<GameObject>();
		static readonly HashSet<GameObject> s_Known = new HashSet<GameObject>(ReferenceEqualityComparer.Instance);
		static readonly List<Object> s_DestroyQueue = new List<Object>();
		internal static bool s_LoadLevelPending;
		internal static string s_PendingLevel;

		internal static void Register(GameObject g) { if (s_Known.Add(g)) s_Objects.Add(g); }
		static void Unregister(GameObject g) { if (s_Known.Remove(g)) s_Objects.Remove(g); }
		internal static IEnumerable<GameObject> All() => s_Objects.Where(g => !g.m_Destroyed).ToArray();
		internal static IEnumerable<GameObject> Roots() => All().Where(g => g.transform.m_Parent == null);
		internal static void Clear() { s_Objects.Clear(); s_Known.Clear(); s_DestroyQueue.Clear(); s_LoadLevelPending = false; s_PendingLevel = null; }

		/// <summary>Moves a GameObject and its children into the scene or out of it (when parented under a prefab asset).</summary>
		internal static void MoveInto(GameObject g, bool inScene)
		{
			foreach (var x in g.Walk(true).ToArray())
			{
				x.m_InScene = inScene;
				if (inScene) Register(x); else Unregister(x);
			}
		}

		internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive = false)
		{
			foreach (var g in All())
			{
				if (!includeInactive && !g.activeInHierarchy) continue;
				if (type.IsInstanceOfType(g)) yield return g;
				foreach (var c in g.m_Components.ToArray()) if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
			}
		}

		internal static void QueueDestroy(Object o)
		{
			if (o is GameObject g && !g.m_InScene || o is Component c && c.m_GameObject != null && !c.m_GameObject.m_InScene)
				return;                                      // prefab assets are not destroyed
			if (!s_DestroyQueue.Contains(o)) s_DestroyQueue.Add(o);
		}

		internal static void EndOfFrame()
		{
			if (s_LoadLevelPending)
			{
				s_LoadLevelPending = false;
				foreach (var r in Roots().Where(r => !r.m_KeepOnLoad)) QueueDestroy(r);
			}
			while (s_DestroyQueue.Count > 0)
			{
				var o = s_DestroyQueue[0];
				s_DestroyQueue.RemoveAt(0);
				DestroyNow(o);
			}
			if (s_PendingLevel != null)
			{
				var level = s_PendingLevel;
				s_PendingLevel = null;
				Application.LoadLevelAdditive(level);
			}
		}

		internal static void DestroyNow(Object o)
		{
			if (o.m_Destroyed) return;
			switch (o)
			{
				case GameObject g:
					if (g.activeInHierarchy) Lifecycle.HierarchyActivation(g, false);
					foreach (var ch in g.transform.m_Children.ToArray()) DestroyNow(ch.m_GameObject);
					foreach (var c in g.m_Components.ToArray()) DestroyComponent(c, false);
					g.transform.m_Parent?.m_Children.Remove(g.transform);
					g.m_Destroyed = true;
					Unregister(g);
					break;
				case Transform t:
					Debug.LogError("Destroying the transform component is not allowed (" + t.name + ").");
					break;
				case Component c:
					DestroyComponent(c, true);
					break;
				default:
					o.m_Destroyed = true;
					break;
			}
		}

		static void DestroyComponent(Component c, bool alone)
		{
			if (c.m_Destroyed) return;
			if (c is MonoBehaviour mb)
			{
				if (alone && mb.m_Live) Lifecycle.Deactivate(mb, true);
				Coroutines.Stop(co => co.m_Owner == mb);
				Invokes.Cancel(mb, null);
				if (mb.m_Awoken) Lifecycle.Call(mb, "OnDestroy");
			}
			c.m_Destroyed = true;
			if (alone) c.m_GameObject.m_Components.Remove(c);
		}
	}

	/// <summary>Calls the scripts' messages in the order Unity does.</summary>
	static class Lifecycle
	{
		static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();
		static readonly List<MonoBehaviour> s_StartQueue = new List<MonoBehaviour>();

		/// <summary>A method of the script class or its bases with that name; paramCount -1 = 0 or 1 parameters.</summary>
		internal static MethodInfo FindMethod(Type type, string name, int paramCount)
		{
			var key = (type, name, paramCount);
			lock (s_Methods)
			{
				if (s_Methods.TryGetValue(key, out var found)) return found;
				for (var t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
					found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(m => m.Name == name && !m.IsGenericMethodDefinition)
						.OrderBy(m => m.GetParameters().Length)
						.FirstOrDefault(m => paramCount < 0 ? m.GetParameters().Length <= 1 : m.GetParameters().Length == paramCount);
				return s_Methods[key] = found;
			}
		}

		internal static object Invoke(MonoBehaviour mb, MethodInfo m, object arg)
		{
			try { return m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg }); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			catch (ArgumentException e) { Debug.LogException(e); }
			return null;
		}

		/// <summary>Calls a message if the script has it; a message that returns IEnumerator runs as a coroutine.</summary>
		internal static bool Call(MonoBehaviour mb, string name, object arg = null, int paramCount = 0)
		{
			var m = FindMethod(mb.GetType(), name, paramCount);
			if (m == null) return false;
			if (Invoke(mb, m, arg) is IEnumerator e && mb.gameObject.activeInHierarchy) Coroutines.Start(mb, e, null);
			return true;
		}

		/// <summary>SendMessage: prefers the method form that fits the argument (one parameter when one is given).</summary>
		internal static bool SendTo(MonoBehaviour mb, string name, object arg) =>
			FindMethod(mb.GetType(), name, arg == null ? 0 : 1) != null ? Call(mb, name, arg, arg == null ? 0 : 1) : Call(mb, name, arg, -1);

		/// <summary>A component on an object active in the scene: Awake once, then OnEnable if enabled, and Start is queued.</summary>
		internal static void Activate(Component c)
		{
			if (!(c is MonoBehaviour mb) || mb.m_Destroyed) return;
			if (!mb.m_Awoken) { mb.m_Awoken = true; Call(mb, "Awake"); }
			if (mb.m_Destroyed || !mb.gameObject.activeInHierarchy || !mb.enabled || mb.m_Live) return;
			mb.m_Live = true;
			Call(mb, "OnEnable");
			if (!mb.m_Started && !mb.m_StartQueued) { mb.m_StartQueued = true; s_StartQueue.Add(mb); }
		}

		/// <summary>OnDisable; coroutines stop when the object itself goes inactive (not when only the script is disabled).</summary>
		internal static void Deactivate(MonoBehaviour mb, bool objectInactive)
		{
			if (objectInactive) Coroutines.Stop(co => co.m_Owner == mb);
			if (!mb.m_Live) return;
			mb.m_Live = false;
			Call(mb, "OnDisable");
		}

		/// <summary>The object went active or inactive in the hierarchy: tells every script below it.</summary>
		internal static void HierarchyActivation(GameObject root, bool active)
		{
			foreach (var g in Below(root).ToArray())
				foreach (var c in g.m_Components.ToArray())
				{
					if (active) { if (g.activeInHierarchy) Activate(c); }
					else if (c is MonoBehaviour mb) Deactivate(mb, true);
				}
		}

		/// <summary>The object and those below it that are active themselves.</summary>
		static IEnumerable<GameObject> Below(GameObject g)
		{
			if (g.m_Destroyed) yield break;
			yield return g;
			foreach (var ch in g.transform.m_Children.ToArray())
				if (ch.m_GameObject.m_Active)
					foreach (var x in Below(ch.m_GameObject)) yield return x;
		}

		internal static void RunStarts()
		{
			for (int guard = 0; s_StartQueue.Count > 0 && guard < 100; guard++)
			{
				var batch = s_StartQueue.ToArray();
				s_StartQueue.Clear();
				foreach (var mb in batch)
				{
					mb.m_StartQueued = false;
					if (mb.m_Destroyed || mb.m_Started || !mb.m_Live) continue;
					mb.m_Started = true;
					Call(mb, "Start");
				}
			}
		}

		/// <summary>Calls a message on every live, started script of the scene.</summary>
		internal static void Broadcast(string name, object arg = null)
		{
			int pc = arg == null ? 0 : 1;
			foreach (var g in Scene.All())
				foreach (var c in g.m_Components.ToArray())
					if (c is MonoBehaviour mb && mb.m_Live && !mb.m_Destroyed && (mb.m_Started || pc == 1) && FindMethod(mb.GetType(), name, pc) != null)
						Call(mb, name, arg, pc);
		}

		internal static void Reset() => s_StartQueue.Clear();
	}
}
