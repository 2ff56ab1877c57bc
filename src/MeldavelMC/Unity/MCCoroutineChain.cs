/*
 * Run drains the queue by stepping each enumerator by hand and passing on whatever it yields, so
 * Unity waits on those values. m_runId is a generation number: Reset increments it, and a Run
 * started earlier sees the change at its next step and ends. Coroutines pushed while Run is going
 * are picked up, because the queue is checked again after each one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// コルーチンを積んだ順に1つずつ実行する. StartCoroutine(chain.Run()) で流し、Reset で残りを捨てて止める.
/// </summary>
public class MCCoroutineChain : MonoBehaviour
{
	readonly Queue<IEnumerator> m_queue = new Queue<IEnumerator>();
	int m_runId;

	public void Push(IEnumerator coroutine)
	{
		m_queue.Enqueue(coroutine);
	}

	/// <summary>
	/// 積んだコルーチンを順に最後まで実行する.
	/// </summary>
	public IEnumerator Run()
	{
		int runId = m_runId;
		while (runId == m_runId && m_queue.Count > 0)
		{
			IEnumerator current = m_queue.Dequeue();
			// The id is checked before each MoveNext, so once Reset is called the current
			// coroutine is not advanced again.
			while (runId == m_runId && current.MoveNext())
			{
				yield return current.Current;
			}
		}
	}

	/// <summary>
	/// 積んだコルーチンを順に最後まで実行し、終わったら didEnd を呼ぶ(Reset で止められた時は呼ばない).
	/// </summary>
	public IEnumerator Run(System.Action didEnd)
	{
		int runId = m_runId;
		IEnumerator run = Run();
		while (run.MoveNext())
		{
			yield return run.Current;
		}
		// This Run captured the same id as the inner Run, so a Reset during the chain ends the
		// inner loop early and also skips didEnd here.
		if (runId == m_runId && didEnd != null)
		{
			didEnd();
		}
	}

	/// <summary>
	/// 積んだものを捨て、実行中の Run を次の区切りで止める.
	/// </summary>
	public void Reset()
	{
		m_queue.Clear();
		++m_runId;
	}
}
