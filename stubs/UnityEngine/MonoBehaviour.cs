// Stand-in for the Unity engine (UnityEngine.MonoBehaviour, coroutines and yield instructions): written from the calls
// in src/; not Unity's code. The frame loop that drives them is EngineLoop (EngineLoop.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>A script component. Unity's messages (Awake, OnEnable, Start, Update, LateUpdate, FixedUpdate, OnDisable,
	/// OnDestroy, OnApplicationPause, OnApplicationQuit) are found by reflection on the subclass, whatever their access.</summary>
	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken, m_Started, m_StartQueued, m_Live;

		public Coroutine StartCoroutine(IEnumerator routine) => Coroutines.Start(this, routine, null);
		/// <summary>Starts the coroutine method of that name (0 or 1 parameter); StopCoroutine(name) stops it.</summary>
		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			var m = Lifecycle.FindMethod(GetType(), methodName, value == null ? -1 : 1);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			var routine = Lifecycle.Invoke(this, m, value) as IEnumerator;
			return routine == null ? null : Coroutines.Start(this, routine, methodName);
		}
		/// <summary>Stops the coroutines that StartCoroutine(methodName) started.</summary>
		public void StopCoroutine(string methodName) => Coroutines.Stop(co => co.m_Owner == this && co.m_Method == methodName);
		public void StopAllCoroutines() => Coroutines.Stop(co => co.m_Owner == this);

		/// <summary>Calls the method of that name after time seconds (of frame time).</summary>
		public void Invoke(string methodName, float time) => Invokes.Add(this, methodName, time, -1);
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Invokes.Add(this, methodName, time, repeatRate);
		public void CancelInvoke() => Invokes.Cancel(this, null);
		public void CancelInvoke(string methodName) => Invokes.Cancel(this, methodName);
	}

	public class YieldInstruction { }
	/// <summary>Resumes the coroutine once that many seconds of frame time have passed.</summary>
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}
	/// <summary>Resumes the coroutine at the end of the frame, after LateUpdate.</summary>
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	/// <summary>Resumes the coroutine in the fixed step at the start of the next frame.</summary>
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	/// <summary>Something that finishes later (a level load, an unload); the stand-in finishes them at once.</summary>
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; } = true;
	}

	/// <summary>A running coroutine; yielding it from another coroutine waits for its end.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal string m_Method;
		internal object m_Wait;              // what it yielded last
		internal double m_ResumeAt;          // for WaitForSeconds
		internal int m_Frame;                // frame in which it yielded
		internal Coroutine m_Child;          // nested IEnumerator started for it
		internal bool m_Done;
	}

	static class Coroutines
	{
		static readonly List<Coroutine> s_Running = new List<Coroutine>();

		internal static void Reset() => s_Running.Clear();
		static bool Alive(MonoBehaviour mb) => mb != null && mb.gameObject != null && mb.gameObject.activeInHierarchy;

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string method)
		{
			if (routine == null) return null;
			var co = new Coroutine { m_Owner = owner, m_Routine = routine, m_Method = method };
			if (!Alive(owner))
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner?.name + "' is inactive!");
				co.m_Done = true;
				return co;
			}
			s_Running.Add(co);
			Advance(co);
			return co;
		}

		internal static void Stop(Func<Coroutine, bool> which)
		{
			foreach (var co in s_Running.Where(which).ToArray()) Finish(co);
		}

		/// <summary>Runs it on to its next yield and records what it waits for.</summary>
		static void Advance(Coroutine co)
		{
			while (!co.m_Done)
			{
				bool moved;
				try { moved = co.m_Routine.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); moved = false; }
				if (co.m_Done) return;                      // stopped from inside
				if (!moved) { Finish(co); return; }
				var y = co.m_Routine.Current;
				co.m_Frame = EngineLoop.CurrentFrame;
				if (y is IEnumerator nested)
				{
					co.m_Child = Start(co.m_Owner, nested, null);
					y = co.m_Child;
				}
				if (y is Coroutine c && c.m_Done) continue;  // finished already: go on at once
				co.m_Wait = y;
				if (y is WaitForSeconds w) co.m_ResumeAt = Time.s_Time + w.m_Seconds;
				return;
			}
		}

		static void Finish(Coroutine co)
		{
			if (co.m_Done) return;
			co.m_Done = true;
			s_Running.Remove(co);
			if (co.m_Child != null) Finish(co.m_Child);
			foreach (var waiter in s_Running.Where(w => w.m_Wait == co).ToArray())
			{
				waiter.m_Wait = null; waiter.m_Child = null;
				Advance(waiter);
			}
		}

		enum Phase { Fixed, Main, EndOfFrame }
		internal static void RunFixed() => Run(Phase.Fixed);
		internal static void RunMain() => Run(Phase.Main);
		internal static void RunEndOfFrame() => Run(Phase.EndOfFrame);

		static void Run(Phase phase)
		{
			int frame = EngineLoop.CurrentFrame;
			foreach (var co in s_Running.ToArray())
			{
				if (co.m_Done) continue;
				if (!Alive(co.m_Owner)) { Finish(co); continue; }
				var w = co.m_Wait;
				bool ready;
				switch (w)
				{
					case WaitForEndOfFrame _: ready = phase == Phase.EndOfFrame && co.m_Frame <= frame; break;
					case WaitForFixedUpdate _: ready = phase == Phase.Fixed && co.m_Frame < frame; break;
					case WaitForSeconds _: ready = phase == Phase.Main && Time.s_Time + 1e-6 >= co.m_ResumeAt; break;
					case Coroutine _: ready = false; break;
					case WWW www: ready = phase == Phase.Main && www.isDone; break;
					case AsyncOperation op: ready = phase == Phase.Main && op.isDone && co.m_Frame < frame; break;	// as Unity: not before the next frame
					default: ready = phase == Phase.Main && co.m_Frame < frame; break;
				}
				if (ready) { co.m_Wait = null; Advance(co); }
			}
		}
	}

	static class Invokes
	{
		sealed class Entry { public MonoBehaviour owner; public string method; public double at; public float repeat; public int frame; }
		static readonly List<Entry> s_List = new List<Entry>();

		internal static void Reset() => s_List.Clear();
		internal static void Add(MonoBehaviour owner, string method, float time, float repeat) =>
			s_List.Add(new Entry { owner = owner, method = method, at = Time.s_Time + time, repeat = repeat, frame = EngineLoop.CurrentFrame });
		internal static void Cancel(MonoBehaviour owner, string method) => s_List.RemoveAll(e => e.owner == (object)owner && (method == null || e.method == method));

		internal static void Run()
		{
			int frame = EngineLoop.CurrentFrame;
			foreach (var e in s_List.ToArray())
			{
				if (!s_List.Contains(e)) continue;
				if (e.owner.m_Destroyed) { s_List.Remove(e); continue; }
				if (e.frame >= frame || Time.s_Time + 1e-6 < e.at) continue;
				if (e.repeat >= 0) { e.at += Math.Max(e.repeat, 1e-3); e.frame = frame; } else s_List.Remove(e);
				var m = Lifecycle.FindMethod(e.owner.GetType(), e.method, 0);
				if (m == null) { Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called."); continue; }
				Lifecycle.Invoke(e.owner, m, null);
			}
		}
	}
}
