/*
 * Shows a confirmation dialog for spending cheer points on the recovery entry held in m_param. It
 * previews cheer points and action points before and after, and shows how many uses remain.
 * DidTapUse sends a use request for the entry's item template; on success it opens
 * Dialog_MissionPointUseResult with the same entry and callback, then destroys itself. A shared
 * lock ignores taps until a request fails. When action points are full, a notice reports true
 * through didEnd, and the close button destroys the dialog without calling didEnd.
 */
using UnityEngine;
using PELDETRO;
using PELDETRO.Net;
using System;

/// <summary>
/// @brief ミッションのパワーポイント使用ダイアログ
/// </summary>
public class Dialog_MissionPointUse : MCView
{
	Tm_cheer_point_use_item_list_list m_param;
	bool m_bButtonLock = false;
	Action<bool> m_didEnd;
		
	/// <summary>
	/// @brief 生成する
	/// </summary>
	public static Dialog_MissionPointUse Create(Tm_cheer_point_use_item_list_list param, Action<bool> didEnd)
	{
		GameObject target = (GameObject)GameObject.Instantiate(Resources.Load("_Mission/Dialog_MissionPointUse"));
		Dialog_MissionPointUse view = target.GetComponent<Dialog_MissionPointUse>();
		view.Init( param, didEnd );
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
		// The recovery percentage comes from the item template that the entry refers to, not from
		// an owned item.
		Item paramItem = new Item(m_param.item_template_id);
		
		this.Labels["PGM_Message"].text = string.Format( Localization.instance["MISSION_EMPTY_POINT_USE"],sync.CheerPointCount1day );
		this.Labels["PGM_numBeforeText"].text = sync.CheerPoint.ToString();
		// The after value is the current balance minus the entry's use_cheer_point.
		this.Labels["PGM_numAfterText"].text = (sync.CheerPoint-m_param.use_cheer_point).ToString();
		this.Labels["PGM_ApBefore"].text = sync.ActionPointWithRecovery.ToString();
		// Here MaxActionPoint is multiplied by Value0 before dividing. For example, with a maximum
		// of 120, Value0 of 25 and 40 current, the result is 40+3000/100 = 70, clamped to 0..120.
		this.Labels["PGM_ApAfter"].text = Mathf.Clamp(sync.ActionPointWithRecovery+ sync.MaxActionPoint*paramItem.Value0/100, 0, sync.MaxActionPoint ).ToString();
		this.Labels["PGM_remaining"].text = string.Format( Localization.instance["MISSION_EMPTY_POINT_LEFT"], sync.NumUsesCheerPoint );
	}
	/// <summary>
	/// @brief 閉じる
	/// </summary>
	void CloseProc()
	{
		GameObject.Destroy(gameObject);
	}
	/// <summary>
	/// @brief 使用ボタンを押した関数
	/// </summary>
	void DidTapUse()
	{
		if( m_bButtonLock == true )
			return;
		m_bButtonLock = true;
		if( YTSApp.SharedInstance.MyUser.Info.Static.IsFullRecoveryOfActionPoint == true )
		{
			View_DialogClose view = CommonDialogFactory.CreateSystemWithClose();
			view.Init( Localization.instance["MISSION_EMPTY_ERROR_FULL"],()=>{
				if( m_didEnd != null )
					m_didEnd(true);
				this.CloseProc();
			} );
			return;
		}
		ReqApiUseCheerPoint request = NetCommand.REQ_API_USE_CHEER_POINT.ToRequest() as ReqApiUseCheerPoint;
		request.use_item_id = m_param.item_template_id;

		request.ConnectToServer((res) =>
		{
			// Ignores a response that arrives after the dialog has been destroyed.
			if( this.IsDestroyed == true )
				return;
			if( res.IsError == true )
			{
				// On error the lock is released so the user can try again.
				m_bButtonLock = false;
				return;
			}
			Dialog_MissionPointUseResult.Create(m_param,m_didEnd);
			this.CloseProc();
		} );
	}
	/// <summary>
	/// @brief 閉じるボタンを押した関数
	/// </summary>
	void DidTapClose()
	{
		if( m_bButtonLock == true )
			return;
		m_bButtonLock = true;
		this.CloseProc();
	}
}
