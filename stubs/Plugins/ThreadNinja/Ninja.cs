// Stand-in for CielaSpike Thread Ninja (StartCoroutineAsync, Ninja.JumpToUnity / JumpBack): written from the calls in src/
// (View_GachaLineupData, TeamRecommendSController); not the plug-in's code. The engine stand-in has one thread, so the
// coroutine runs on the frame loop as an ordinary coroutine: the jump markers are passed over at once, every other
// yield is handed on to the engine.
using System.Collections;
using UnityEngine;

namespace CielaSpike
{
	public static class Ninja
	{
		/// <summary>Yield this to continue on the main (Unity) thread.</summary>
		public static readonly object JumpToUnity = new object();
		/// <summary>Yield this to continue on the background thread.</summary>
		public static readonly object JumpBack = new object();
	}

	public static class ThreadNinjaMonoBehaviourExtensions
	{
		public static Coroutine StartCoroutineAsync(this MonoBehaviour behaviour, IEnumerator routine)
		{
			return behaviour.StartCoroutine(Run(routine));
		}

		static IEnumerator Run(IEnumerator routine)
		{
			while (routine.MoveNext())
			{
				object current = routine.Current;
				// Unlike Thread Ninja, nothing here leaves the main thread.
				if (current == Ninja.JumpToUnity || current == Ninja.JumpBack) continue;
				yield return current;
			}
		}
	}
}
