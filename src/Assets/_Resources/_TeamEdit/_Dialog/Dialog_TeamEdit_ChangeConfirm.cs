/*
 * Shows a card detail for an assigned player with buttons to change, mix or close. Create
 * instantiates the prefab, and Init must follow with the shared data, player and an end callback.
 * That callback receives true from DidTapChange and false from DidTapClose, and both destroy the
 * dialog. Start waits for the player, then disables Change for a position-locked card and Mix when
 * the card cannot be a base.
 */
using UnityEngine;
using System.Collections;
using PELDETRO;

/// <summary>
/// チーム編成 : 入れ替え確認
/// </summary>
public class Dialog_TeamEdit_ChangeConfirm : MCView
{
	#region Publicプロパティ
	/// <summary>カード</summary>
	public GameObject CardAnchor;
	#endregion

	#region private プロパティ
	/// <summary>共通データ</summary>
	TeamEditData m_commonData;

	/// <summary>編成済みのプレイヤー</summary>
	PELDETRO.OwnPlayerCard m_player;

	/// <summary>返却先アクション</summary>
	System.Action<bool> m_didEnd;

	/// <summary>外部通知</summary>
	public System.Action DidTapChangeEvent;

	/// <summary>表裏カード</summary>
	View_CardDetail m_card;
	#endregion

	/// <summary>
	/// 入れ替え確認を開く
	/// </summary>
	public static Dialog_TeamEdit_ChangeConfirm Create()
	{
		GameObject go = Instantiate( Resources.Load( "_TeamEdit/_Dialog/Dialog_TeamEdit_ChangeConfirm" ) ) as GameObject;
		return go.GetComponent<Dialog_TeamEdit_ChangeConfirm>();
	}

	protected override void OnDestroy()
	{
		this.m_didEnd = null;
		this.DidTapChangeEvent = null;
		base.OnDestroy();
	}

	#region 初期化
	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="player">編成する対象の選手</param>
	/// <param name="didEnd">終了時に通知（対象の選手を編成する）</param>
	public void Init( TeamEditData commonData, OwnPlayerCard player, System.Action<bool> didEnd)
	{
		this.m_commonData = commonData;
		this.m_player = player;
		this.m_didEnd = didEnd;
	}

	IEnumerator Start()
	{
		// Create returns before Init, so Start waits for the player before building buttons and
		// the card.
		while( this.m_player == null )
			yield return null;

		InitInternalButton();

		// 枠固定であれば無効化
		Buttons[ "Change" ].GetComponent<UIButton>().isEnabled = !this.m_player.IsPosLock;

		// 力を合わせるが有効か無効を求める
		Buttons[ "Mix" ].GetComponent<UIButton>().isEnabled = CardMixHelper.IsSelectableNormalBaseCardByCardAndItem( this.m_player );

		// カードを作る
		m_card = View_CardDetail.Create( this.m_player );
		// The dialog's own reverse handler is used instead, which is ignored during the tutorial.
		m_card.DisposeReverseButton();
		MCUIManager.AddChild( this.CardAnchor, m_card.gameObject );
	}
	#endregion

	/// <summary>
	/// カードを裏返すとき
	/// </summary>
	void DidTapReverse()
	{
		if( YTSApp.SharedInstance.IsTutorial )
			return;
		m_card.DidTapReverse();
	}

	/// <summary>
	/// 枠変えのとき
	/// </summary>
	public void DidTapChange()
	{
		// 外部通知
		if( this.DidTapChangeEvent != null )
			this.DidTapChangeEvent();

		// 閉じるのと一緒に通知
		m_didEnd( true );

		// 自身を削除
		Destroy( gameObject );
	}

	/// <summary>
	/// 力を合わせるになった時
	/// </summary>
	void DidTapMix()
	{
		CardAnchor.gameObject.SetActive( false );
		// While the check runs, the card is hidden and the dialog shifted 800 units aside. Both
		// are undone if the check fails, unless the result is GoToTeamColor, which closes the
		// dialog.
		transform.Translate( 800, 0, 0 );
		TeamEditUpdateControllerFromDock.CheckAndRun( m_commonData, ( bool bCanGo, TeamEditUpdateController.Result res ) =>
		{
			// The check can finish after the dialog is gone, so a destroyed dialog ignores the
			// result.
			if( this.IsDestroyed )
				return;
			
			if( bCanGo )
			{
				// The dialog closes first with false, then navigates with a boot mode. Pitcher
				// stays Pitcher and any other mode returns to Fielder, together with the set
				// source being edited, so the team edit scene reopens there.
				DidTapClose();

				//このモードを抜けたときに、どこに戻るか
				TeamEditData.Mode bootMode = m_commonData.NowMode == TeamEditData.Mode.Pitcher ? TeamEditData.Mode.Pitcher : TeamEditData.Mode.Fielder;
				//今編集しているセット
				PELDETRO.TeamSet.SetSourceType bootSetType = this.m_commonData.NowSetSourceType;
				//力を合わせるを起動
				YTSScreenNavigator.SharedInstance.GoToCardMixWithBaseCard( m_player, ( System.Action<bool> callback ) =>
				{
					TeamEditSController next = YTSScreenNavigator.SharedInstance.GoToSceneTeamEdit( callback, bootMode );
					next.BootSetSourceType = bootSetType;
				} );
			}
			else
			{
				if( res == TeamEditUpdateController.Result.GoToTeamColor )
					DidTapClose();
				else
				{
					CardAnchor.gameObject.SetActive( true );
					transform.Translate( -800, 0, 0 );
				}
			}
		} );
	}

	/// <summary>
	/// 戻る時
	/// </summary>
	void DidTapClose()
	{
		m_didEnd( false );
		Destroy( gameObject );

		// The duplicate-name check runs on the shared team set after the callback and the destroy
		// request.
		TeamEditUpdateController.CheckSamePlayerNameError( m_commonData.TeamSet );
	}
}
