/*
 * Shows the result after cheer points were spent, reading the new balance, action points and
 * remaining uses from the user data. The mission button calls didEnd with true and closes. The
 * once-more button opens a new Dialog_MissionPointUse with the same entry and callback, so the use
 * and result dialogs can alternate until the user returns. Both handlers share one lock, so only
 * the first tap counts.
 */
using UnityEngine;
using PELDETRO;
using PELDETRO.Net;
using System;

/// <summary>
/// @brief ミッションのパワーポイント使用結果ダイアログ
/// </summary>
public class Dialog_MissionPointUseResult : MCView
{
	Tm_cheer_point_use_item_list_list m_param;
	bool m_bButtonLock = false;
	Action<bool> m_didEnd;
		
	/// <summary>
	/// @brief 生成する
	/// </summary>
	public static Dialog_MissionPointUseResult Create(Tm_cheer_point_use_item_list_list param, Action<bool> didEnd)
	{
		GameObject target = (GameObject)GameObject.Instantiate(Resources.Load("_Mission/Dialog_MissionPointUseResult"));
		Dialog_MissionPointUseResult view = target.GetComponent<Dialog_MissionPointUseResult>();
		view.Init( param,didEnd );
		return view;
	}
	/// <summary>
	/// @brief 初期化する
	/// </summary>
	void Init(Tm_cheer_point_use_item_list_list param,Action<bool> didEnd )
	{
		m_param = param;
		m_didEnd = didEnd;
		
		this.InitInternalLabel();
		
		RocPlayerSync sync = YTSApp.SharedInstance.MyUser.Info.Static;
		
		this.Labels["PGM_Message"].text = Localization.instance["MISSION_EMPTY_POINT_USED"];
		this.Labels["PGM_Point"].text = sync.CheerPoint.ToString();
		this.Labels["PGM_Ap"].text = sync.ActionPointWithRecovery.ToString();
		this.Labels["PGM_Left"].text = string.Format( Localization.instance["MISSION_EMPTY_POINT_LEFT"], sync.NumUsesCheerPoint );
		// Once more is disabled when action points are full, the use limit has been reached, or
		// the balance is below the entry's cost. For example, 40 points against a cost of 50
		// disables it.
		if( sync.IsFullRecoveryOfActionPoint == true || sync.IsLimitUseCheerPoint == true || sync.CheerPoint < m_param.use_cheer_point )
		{
			this.InitInternalButton();
			this.Buttons["OnceMoreButton"].SetEnable(false);
		}
	}
	/// <summary>
	/// @brief 閉じる
	/// </summary>
	void CloseProc()
	{
		GameObject.Destroy(gameObject);
	}
	/// <summary>
	/// @brief ミッションに戻る
	/// </summary>
	void DidTapMission()
	{
		if( m_bButtonLock == true )
			return;
		m_bButtonLock = true;
		if( m_didEnd != null )
			m_didEnd(true);
		this.CloseProc();
	}
	/// <summary>
	/// @brief もう一度ボタンを押した関数
	/// </summary>
	void DidTapOnceMore()
	{
		if( m_bButtonLock == true )
			return;
		m_bButtonLock = true;
		Dialog_MissionPointUse.Create(m_param ,m_didEnd);
		this.CloseProc();
	}
}
