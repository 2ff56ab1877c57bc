/*
 * Shows a confirmation dialog for spending one owned item to recover action points, with a preview
 * of the item count and action points before and after. Create instantiates the prefab and calls
 * Init, which looks up the item by ID in the user's item list. DidTapUse sends a request to use
 * one item; on success it opens Dialog_MissionItemUseResult with the same callback and then
 * destroys itself. Both button handlers share m_bButtonLock, so taps are ignored until a request
 * fails. didEnd gets true when the item is missing or action points are already full, and false
 * when the user closes the dialog.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using PELDETRO;
using PELDETRO.Net;

/// <summary>
/// @brief ミッションのアイテム使用ダイアログ
/// </summary>
public class Dialog_MissionItemUse : MCView
{
	Item m_item;
	bool m_bButtonLock = false;
	Action<bool> m_didEnd;
		
	/// <summary>
	/// @brief 生成する
	/// </summary>
	public static Dialog_MissionItemUse Create(int itemId, Action<bool> didEnd)
	{
		GameObject target = (GameObject)GameObject.Instantiate(Resources.Load("_Mission/Dialog_MissionItemUse"));
		Dialog_MissionItemUse view = target.GetComponent<Dialog_MissionItemUse>();
		view.Init( itemId, didEnd );
		return view;
	}
	/// <summary>
	/// @brief 初期化する
	/// </summary>
	void Init(int itemId,Action<bool> didEnd )
	{
		m_didEnd = didEnd;
		
		this.InitInternalLabel();
		this.InitInternalSprite();
		
		MyUserInfo myUser = YTSApp.SharedInstance.MyUser;
		RocPlayerSync sync = myUser.Info.Static;
		// If the user holds no item with this ID, the callback gets true and the view is destroyed
		// before any label is set, so Create returns a view that is already being destroyed.
		m_item = Array.Find(myUser.ItemList.List, (i) => { return i.ID == itemId; });
		if( m_item == null )
		{
			if( m_didEnd != null )
				m_didEnd(true);
			this.CloseProc();
			return;
		}

        
		this.Sprites["ItemIcon"].spriteName = m_item.SpriteName ;
		this.Labels["PGM_Message"].text = string.Format( Localization.instance["MISSION_EMPTY_ITEM_USE"], m_item.Name );
		this.Labels["PGM_numBeforeText"].text = m_item.Count.ToString();
		this.Labels["PGM_numAfterText"].text = (m_item.Count-1).ToString();
		this.Labels["PGM_ApBefore"].text = sync.ActionPointWithRecovery.ToString();
		// Recovery is Value0 percent of the maximum, clamped to 0..MaxActionPoint. For example,
		// with 30 current, a maximum of 100 and Value0 of 50, the result is 30+50*100/100 = 80;
		// with 70 current it shows 100.
		this.Labels["PGM_ApAfter"].text = Mathf.Clamp(sync.ActionPointWithRecovery+m_item.Value0* sync.MaxActionPoint/100, 0, sync.MaxActionPoint).ToString();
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
		// When action points are already full, no request is sent and the lock stays set. The
		// notice's close handler reports true and closes this dialog.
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
		ReqApiUseItem request = NetCommand.REQ_API_USE_ITEM.ToRequest() as ReqApiUseItem;
		request.item_index = m_item.Index;
		request.item_count = 1;
		request.ConnectToServer((res) =>
		{
			// The response can arrive after this dialog has been destroyed, and then it is
			// ignored.
			if( this.IsDestroyed == true )
				return;
			if( res.IsError == true )
			{
				// Releasing the lock lets the user tap again, and the dialog stays open.
				m_bButtonLock = false;
				return;
			}
			// The callback is passed on to the result dialog instead of being called here.
			Dialog_MissionItemUseResult.Create(m_item.ID, m_didEnd );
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
		if( m_didEnd != null )
			m_didEnd(false);
		this.CloseProc();
	}
}
