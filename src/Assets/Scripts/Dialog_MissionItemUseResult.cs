/*
 * Shows the result after an item was used: its icon, a message, the current action points and how
 * many of the item remain. These values are read from the user data, and only the item ID is
 * passed in. Each button calls CloseProc, which destroys the view and then passes its flag to
 * didEnd: true from the mission button and false from the close button. A shared lock ignores
 * every tap after the first.
 */
using UnityEngine;
using System;
using PELDETRO;
using PELDETRO.Net;

/// <summary>
/// @brief ミッションのアイテム使用結果ダイアログ
/// </summary>
public class Dialog_MissionItemUseResult : MCView
{
	bool m_bButtonLock = false;
	Action<bool> m_didEnd;
		
	/// <summary>
	/// @brief 生成する
	/// </summary>
	public static Dialog_MissionItemUseResult Create( int itemId,Action<bool> didEnd )
	{
		GameObject target = (GameObject)GameObject.Instantiate(Resources.Load("_Mission/Dialog_MissionItemUseResult"));
		Dialog_MissionItemUseResult view = target.GetComponent<Dialog_MissionItemUseResult>();
		view.Init( itemId,didEnd );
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
		// Only the ID is known here, so a new Item is built to get its name.
		Item item = new Item(itemId);
		
		this.Sprites["ItemIcon"].spriteName = Item.GetSpriteName( itemId );
		this.Labels["PGM_Message"].text = string.Format( Localization.instance["MISSION_EMPTY_ITEM_USED"], item.Name );
		this.Labels["PGM_Ap"].text = sync.ActionPointWithRecovery.ToString();
		this.Labels["PGM_Num"].text = myUser.ItemList.GetHaveCount(itemId).ToString(); 
		// When action points are full, the close button is disabled, which leaves only the mission
		// button, and that reports true.
		if( sync.IsFullRecoveryOfActionPoint == true )
		{
			this.InitInternalButton();
			this.Buttons["CloseButton"].SetEnable(false);
		}
	}
	/// <summary>
	/// @brief 閉じる
	/// </summary>
	void CloseProc(bool bCloseTopMenu)
	{
		GameObject.Destroy(gameObject);
		if( m_didEnd != null )
			m_didEnd(bCloseTopMenu);
	}
	/// <summary>
	/// @brief ミッションに戻るボタンを押した関数
	/// </summary>
	void DidTapMission()
	{
		if( m_bButtonLock == true )
			return;
		m_bButtonLock = true;
		this.CloseProc(true);
	}
	/// <summary>
	/// @brief 閉じるボタンを押した関数
	/// </summary>
	void DidTapClose()
	{
		if( m_bButtonLock == true )
			return;
		m_bButtonLock = true;
		this.CloseProc(false);
	}
}
