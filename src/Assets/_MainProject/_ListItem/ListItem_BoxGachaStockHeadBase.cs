/*
 * A collapsible header. Start sets up the UI, wires OpenButton and calls the overridable Init;
 * each tap flips m_openFlag, passes the new state to View_BoxGachaTop and swaps the background
 * sprite.
 */
using UnityEngine;
using PELDETRO.Net;

public class ListItem_BoxGachaStockHeadBase : MCView
{
	/// <summary>
	/// 開くフラグ
	/// </summary>
	private bool m_openFlag;
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	/// <summary>
	/// 初期化
	/// </summary>
	private void Start () {
		InitInternalLabel();
		InitInternalSprite();
		InitInternalButton();

		//開くボタン
		Buttons["OpenButton"].target = gameObject;
		Buttons["OpenButton"].functionName = "DidTapOpen";
		
		// Init runs after the internal setup and button wiring, so a subclass's Init can use the
		// labels already.
		Init ();
	}

	/// <summary>
	/// 初期化
	/// </summary>
	protected virtual void Init ()
	{
		name = "ListItem_BoxGachaStockHead";
	}

	/// <summary>
	/// 開くボタン
	/// </summary>
	private void DidTapOpen ()
	{
		// The flag starts false, so the first tap opens.
		m_openFlag = m_openFlag ? false : true;
		View_BoxGachaTop.SharedInstance.DidTapOpen (m_openFlag);

		if (m_openFlag) {
			Sprites["Background"].spriteName = "Roster_MemberList_PlayerDialogBtn0x";
		} else {
			Sprites["Background"].spriteName = "Roster_MemberList_PlayerDialogBtn0";
		}
	}
}
