/*
 * Keeps requests in a waiting list ordered by priority and runs them from Update, each frame first
 * closing the running ones that finished or timed out and then starting waiting ones until four
 * are in flight. A request moves from m_waiting to m_connecting, then through End to EventDidEnd
 * and its DidLoad. Stop removes matching requests from both lists, so an Update pass skips any
 * that a callback stopped. Awake creates HttpHeaders, so it must run before anything reads or
 * fills that dictionary.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using MeldavelMC.Unity.Net;

/// <summary>
/// HTTP 通信の管理(UnityEngine.WWW).
/// StartConnect で通信待ちに積み、毎フレーム 優先度の高い順(同じ優先度は積んだ順)に最大 MaxConnectCount 本まで通信する.
/// 開始時に EventWillStart(info)(タイムアウト等をここで決める)、
/// 終了時に EventDidEnd(con, 続き) を呼ぶ. 続きを呼ぶと info の didLoad(con) が呼ばれる. EventDidEnd が無ければすぐ didLoad.
/// TimeoutDuration 秒(実時間)で終わらない通信はエラー(timeout)で終わる. StopFor*/StopAll で止めた通信のコールバックは呼ばない.
/// </summary>
public class MCNetManager : MonoBehaviour
{
	/// <summary>
	/// 同時に通信する数.
	/// </summary>
	public const int MaxConnectCount = 4;

	/// <summary>
	/// State for one running request. Clock starts when the WWW is created, so the timeout counts
	/// real time from the start of the transfer, not time spent waiting in the queue.
	/// </summary>
	class Connecting
	{
		public MCNetConnectInfo Info;
		public WWW WWW;
		public Stopwatch Clock;
	}

	public static MCNetManager SharedInstance { get; private set; }

	/// <summary>
	/// すべての通信に付ける HTTP ヘッダ.
	/// </summary>
	public Dictionary<string, string> HttpHeaders { get; private set; }

	public event Action<MCNetConnectInfo> EventWillStart;
	public event Action<MCNetConnection, Action> EventDidEnd;

	readonly List<MCNetConnectInfo> m_waiting = new List<MCNetConnectInfo>();
	readonly List<Connecting> m_connecting = new List<Connecting>();

	void Awake()
	{
		SharedInstance = this;
		HttpHeaders = new Dictionary<string, string>();
	}

	void OnDestroy()
	{
		StopAll();
		if (SharedInstance == this)
		{
			SharedInstance = null;
		}
	}

	#region 開始

	public void StartConnect(MCNetConnectInfo info)
	{
		// 優先度の高い順. 同じ優先度は後ろへ.
		int index = m_waiting.FindIndex(i => i.Priority < info.Priority);
		// The new entry goes before the first one with a lower priority. Example: the waiting
		// priorities are [5, 3, 3]. A new 3 finds no lower entry, so index is -1 and it is
		// appended after the other 3s. A new 4 is inserted at index 1, ahead of both 3s.
		if (index < 0)
		{
			m_waiting.Add(info);
		}
		else
		{
			m_waiting.Insert(index, info);
		}
	}

	/// <summary>
	/// GET で通信する.
	/// </summary>
	public void StartConnectGet(string tag, int priority, string url, string dataType, Action<MCNetConnection> didLoad)
	{
		StartConnect(new MCNetConnectInfo(url, didLoad)
		{
			Tag = tag,
			Priority = priority,
			DataType = dataType,
		});
	}

	#endregion

	#region 中断

	public void StopForTag(string tag)
	{
		Stop(i => i.Tag == tag);
	}

	public void StopForDataType(string dataType)
	{
		Stop(i => i.DataType == dataType);
	}

	public void StopAll()
	{
		Stop(i => true);
	}

	void Stop(Predicate<MCNetConnectInfo> match)
	{
		m_waiting.RemoveAll(match);
		// FindAll builds a separate list, so removing from m_connecting inside this loop is
		// allowed. No End is called for these entries, so their DidLoad never runs.
		foreach (Connecting c in m_connecting.FindAll(c => match(c.Info)))
		{
			m_connecting.Remove(c);
			c.WWW.Dispose();
		}
	}

	#endregion

	void Update()
	{
		// 終わった通信
		foreach (Connecting c in m_connecting.ToArray())
		{
			string error;
			// The loop walks a ToArray snapshot, so callbacks fired by End can start or stop
			// requests without breaking it. An empty error string from WWW counts as success
			// (null).
			if (c.WWW.isDone)
			{
				error = string.IsNullOrEmpty(c.WWW.error) ? null : c.WWW.error;
			}
			else if (c.Clock.Elapsed.TotalSeconds > c.Info.TimeoutDuration)
			{
				error = "timeout";
				c.WWW.Dispose();
			}
			else
			{
				continue;
			}
			if (!m_connecting.Remove(c))
			{
				continue;	// コールバック中に止められた
			}
			End(new MCNetConnection(c.Info, c.WWW, error));
		}

		// 通信を始める
		while (m_connecting.Count < MaxConnectCount && m_waiting.Count > 0)
		{
			// Index 0 holds the highest priority, and among equal priorities the one queued first,
			// because of how StartConnect inserts.
			MCNetConnectInfo info = m_waiting[0];
			m_waiting.RemoveAt(0);
			if (EventWillStart != null)
			{
				EventWillStart(info);
			}
			// Each request gets its own copy of the shared headers, so changing HttpHeaders later
			// does not alter the dictionary handed to a request that has already started.
			var headers = new Dictionary<string, string>(HttpHeaders);
			m_connecting.Add(new Connecting()
			{
				Info = info,
				WWW = new WWW(info.Url, info.PostData, headers),
				Clock = Stopwatch.StartNew(),
			});
		}
	}

	void End(MCNetConnection con)
	{
		// didEnd wraps DidLoad so an EventDidEnd handler can delay it. If a handler never invokes
		// the action, DidLoad is never called.
		Action didEnd = () =>
		{
			if (con.Info.DidLoad != null)
			{
				con.Info.DidLoad(con);
			}
		};
		if (EventDidEnd != null)
		{
			EventDidEnd(con, didEnd);
		}
		else
		{
			didEnd();
		}
	}
}
