/*
 * Runs one gacha draw. Run stores the gacha, the payment type and the completion callback. A free
 * time-limited gacha sends the draw request at once; any other gacha shows the configuration
 * dialog, where Yes sends the request and No reports false. When the response arrives, the dialog
 * closes and the callback is called with the outcome, then cleared. RunNext repeats the draw with
 * the stored gacha and type, and LastResult reads the last draw response back from the network
 * cache.
 */
using System;
using System.Collections.Generic;
using PELDETRO;
using PELDETRO.Net;
using UnityEngine;

public class ExecSpecialGacha : IDisposable
{
	public enum ExecType
	{
		None = -1,
		Point = 1,
		/// <summary>
		/// Implicitly 2, one more than Point.
		/// </summary>
		Ticket,
	}

	GameObject m_dialogGo;
	Action<bool> m_didEnd;

	public Gacha Gacha { get; private set; }
	public ExecType Type { get; private set; }
	public List<KeyValuePair<ServerClassCode, IMsgPack>> LastResult
	{
		get
		{
			return YTSNetManager.SharedInstance.NetCaches[NetCommand.REQ_API_DRAW_GACHA_LOTS];
		}
	}

	#region IDisposable
	public void Dispose()
	{
		DisposeDialog();
		m_didEnd = null;
	}
	#endregion

	public bool IsCanRun
	{
		get {
			var user = YTSApp.SharedInstance.MyUser;

			switch(Type)
			{
				case ExecType.Point:
					// For these two gacha types, a point run also requires IsTimesLimited to be
					// false.
					if (Gacha.Type == GachaType.YC_TIMES_LIMITED || Gacha.Type == GachaType.TIME_LIMITED)
					{
						return !Gacha.IsTimesLimited && user.IsCanExecGachaForPoint(Gacha);
					}
					else
					{
						return user.IsCanExecGachaForPoint(Gacha);
					}
				case ExecType.Ticket:
					if (Gacha.Type == GachaType.TIME_LIMITED)
					{
						return !Gacha.IsTimesLimited && user.IsCanExecGachaForTicket(Gacha);
					}
					else
					{
						return user.IsCanExecGachaForTicket(Gacha);
					}
				default:
					break;
			}
			return false;
		}
	}

	public void RunPoint(Gacha gacha, Action<bool> didEnd)
	{
		Run(gacha, ExecType.Point, didEnd);
	}

	public void RunTicket(Gacha gacha, Action<bool> didEnd)
	{
		Run(gacha, ExecType.Ticket, didEnd);
	}

	public void Run(Gacha gacha, ExecType type, Action<bool> didEnd)
	{
		Gacha = gacha;
		Type = type;
		m_didEnd = didEnd;

		if (Gacha.Type == GachaType.TIME_LIMITED && Gacha.IsFree)
		{
			ExecGachaLots(type);
			return;
		}

		m_dialogGo = GameObject.Instantiate(Resources.Load("_Scout/Dialog_ScoutConfiguration")) as GameObject;
		var con = m_dialogGo.GetComponent<Dialog_ScoutConfiguration>();
		con.Init(Gacha, type);

		var view = m_dialogGo.GetComponent<View_DialogYesNo>();
		// Yes does not close the dialog here; the request callback disposes it once the server
		// answers.
		view.DidTapYesEvent += () => ExecGachaLots(type);
		view.DidTapNoEvent += () =>
			{
				DisposeDialog();
				m_didEnd(false);
				m_didEnd = null;
			};
	}

	void DisposeDialog()
	{
		if (null == m_dialogGo)
			return;

		GameObject.Destroy(m_dialogGo);
		m_dialogGo = null;
	}

	void ExecGachaLots(ExecType type)
	{
		var req = NetCommand.REQ_API_DRAW_GACHA_LOTS.ToRequest() as ReqApiDrawGachaLots;
		req.gacha_id = Gacha.ID;
		// The enum value is sent directly, so Point sends 1 and Ticket sends 2.
		req.use_type = (int)type;
		req.ConnectToServer((res) =>
			{
				DisposeDialog();

				var success = (false == res.IsError);

				// An invalid-term error starts navigation back to the scout scene without waiting
				// for it, then reports failure.
				if (false == success && res.ResultCode == ServerResultCode.ERR_GACHA_TERM_INVALID)
				{
					YTSScreenNavigator.SharedInstance.GoToSceneScout((bGoToSceneSuccess) =>
						{
						});

					m_didEnd(false);
					m_didEnd = null;
					return;
				}

				if (success)
				{
					// A success response that lacks the draw result or the gained-item list counts
					// as invalid. An error dialog is shown, and failure is reported when that
					// dialog closes.
					if (null == res.ResultObjects.Find(i => ServerClassCode.RocDrawGachaLots == i.Key).Value ||
						null == res.ResultObjects.Find(i => ServerClassCode.RocGachaGainItemList == i.Key).Value)
					{
						YTSNetManager.DispInvalidROErrorDialog(() =>
							{
								m_didEnd(false);
								m_didEnd = null;
							});
						return;
					}
				}

				m_didEnd(success);
				m_didEnd = null;
			});
	}

	public void RunNext(Action<bool> didEnd)
	{
		Run(Gacha, Type, didEnd);
	}
}
