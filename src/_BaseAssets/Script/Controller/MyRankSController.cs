/*
 * Opens the player's own ranking screen for a ranking-bonus mode on top of the current scene. Open
 * builds a root object with a fixed 960-high UIRoot and hands over to InitInternal. InitInternal
 * runs OnInit, which chains two requests (own ranking, then next ranker) into a RankingBonusData.
 * On success OnDispStart builds Screen_MyRank from resources; on any failure the close callback
 * runs instead.
 */
using System;
using UnityEngine;
using PELDETRO;
using PELDETRO.Net;
using PELDETRO.RankBonus;

public class MyRankSController : MCScreenController
{
	Action m_didClose;
	/// <summary>
	/// Runs on close only when the event term has ended by then; may be null.
	/// </summary>
	Action m_didLimitOutInClose;
	PELDETRO.RankBonus.Mode m_mode;
	RankingBonusData m_data;

	protected override void OnDestroy()
	{
		Resources.UnloadUnusedAssets();
		base.OnDestroy();
	}

	public static MyRankSController Open(Action didClose, Mode mode, Action didLimitOutInClose = null)
	{
		// OwnerVS mode builds nothing and returns null, so callers must handle a null result.
		if (mode == Mode.OwnerVS)
			return null;

		GameObject go = new GameObject("MyRank");
		UIRoot root = go.AddComponent<UIRoot>();
		root.automatic = false;
		root.manualHeight = 960;
		go.AddComponent<DestroyWhenSceneWillLoad>();
		MyRankSController ctrl = go.AddComponent<MyRankSController>();
		ctrl.InitInternal(didClose, mode, didLimitOutInClose);
		return ctrl;
	}

	private void InitInternal(Action didClose, Mode mode, Action didLimitOutInClose)
	{
		m_didClose = didClose;
		m_didLimitOutInClose = didLimitOutInClose;
		m_mode = mode;
		OnInit((bSuccess) =>
			{
				if (bSuccess)
				{
					OnDispStart();
				}
				else
				{
					m_didClose();
				}
			});
	}

	public override void OnInit(Action<bool> didEnd)
	{
		RankBonusHelper.RequestToOwnRankingInfo((bSuccess, ro) =>
			{
				if (!bSuccess)
				{
					didEnd(false);
				}
				else
				{
					// The second request starts only after the first succeeds and is given its
					// result ro; a failure at either step ends with didEnd(false).
					RankBonusHelper.RequestNextRankerInfo(ro, (bSuccess2, ro_nextData) =>
						{
							if (!bSuccess2)
							{
								didEnd(false);
							}
							else
							{
								m_data = new RankingBonusData(ro, m_mode, true, ro_nextData);
								didEnd(true);
							}
						}, m_mode);
				}
			}, m_mode, true);
	}

	public override void OnDispStart()
	{
		// Outside the event term an error dialog offers a jump to My Page, while this controller
		// closes and disposes at once instead of building the view.
		if (!m_data.IsEventTerm)
		{
			CommonDialogFactory.CreateSystemErrorWithClose().Init(Localization.instance["MY_RANK_ERROR"], () =>
				{
					YTSScreenNavigator.SharedInstance.GoToSceneMypage((bSuccess) =>
						{
						});
				});
			m_didClose();
			this.Dispose();
			return;
		}

		var go = MCUIManager.CreateChildFromResources(gameObject, "_MyRank/Screen_MyRank", typeof(GameObject)) as GameObject;
		Screen_MyRank view = go.GetComponent<Screen_MyRank>();
		view.Init(() =>
			{
				// The limit-out callback fires only if the term has ended by the time the view
				// closes; Dispose runs before the close callback.
				if (!m_data.IsEventTerm && m_didLimitOutInClose != null)
				{
					m_didLimitOutInClose();
				}
				this.Dispose();
				m_didClose();
			}, m_data);
	}
};
