/*
 * Displays one row of the fielder batting order: name, batting side, condition, three batting
 * ranks and values, and a small card under CardAnchor. Init wires the shared TeamEditData and
 * subscribes to its detail toggle. Start waits for that data, records the card anchor's resting x
 * for the slide animation, fills the row and requests the card asynchronously. The owner swaps
 * rows with ChangeMember, marks selection with SetSelectCursor and DeleteSelectCursor, and
 * receives taps as OrderNumber through DidTapDelegate.
 */
using UnityEngine;
using System.Collections;
using PELDETRO;

/// <summary>
/// チーム編成（野手）のリスト項目
/// </summary>
public class View_TeamEdit_BatterListItem : MCView
{
	/// <summary>あるタイミングで横に流れるように動作する（この値は方向）</summary>
	const float ANIM_MOVE_X = -160f;

	#region Public プロパティ
	/// <summary>カードを置くアンカー</summary>
	public GameObject CardAnchor = null;

	/// <summary>詳細モード要素のルート</summary>
	public GameObject DetailOn_Root;

	/// <summary>通常モード要素のルート</summary>
	public GameObject DetailOff_Root;

	/// <summary>選手状態マーク</summary>
	public UISprite Condition;

	/// <summary>ライン（選択状態のマーク）</summary>
	public UISprite LineMark;

	/// <summary>内部で使われるオーダー番号（必ず、左メニュの一番上は0としてここに入れること）</summary>
	public int OrderNumber;

	/// <summary>タップ通知先</summary>
	public System.Action<int> DidTapDelegate;
	#endregion

	#region private プロパティ
	/// <summary>選択されたときに出ているカーソル</summary>
	GameObject m_selectCursorGo;

	/// <summary>アニメーションを制御する</summary>
	private TweenPosition m_tween;

	/// <summary>アニメーション用</summary>
	float m_animStartPosX;
	#endregion

	#region 共通データ
	/// <summary>共通データ</summary>
	TeamEditData m_commonData;

	/// <summary>オーナーカードの情報（要するに、PlayerCardの処理済み） </summary>
	PELDETRO.OwnPlayerCard m_player;
	#endregion

	#region 外部から呼ばれる処理
	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="data">共通データ</param>
	/// <param name="memberInfo">オーナーカード情報</param>
	public void Init( TeamEditData data, PELDETRO.OwnPlayerCard memberInfo )
	{
		InitInternalLabel();
		InitInternalButton();
		InitInternalSprite();

		m_player = memberInfo;

		m_commonData = data;
		// Each Init adds a subscription, and OnDestroy removes it, so Init is meant to run once
		// per row.
		m_commonData.DidChangeDetailEvent += SetDetailDisp;
	}
	#endregion

	protected override void OnDestroy()
	{
		// m_commonData is null when Init never ran, and then there is nothing to unsubscribe.
		if( this.m_commonData != null )
			m_commonData.DidChangeDetailEvent -= SetDetailDisp;
		base.OnDestroy();
	}

	IEnumerator Start()
	{
		while( this.m_commonData == null )
			yield return null;

		// node
		m_animStartPosX = this.CardAnchor.transform.localPosition.x;

		// card
		InitDisp();
		// InitDisp must precede InitCard; the card arrives later through a callback.
		InitCard();
	}

	#region 事前データ
	/// <summary>
	/// データ部分を画面に適用
	/// </summary>
	void InitDisp()
	{
		// 左側
		this.Labels[ "PGM_PlayerName" ].text = this.m_player.FullName;
		// The batting side is wrapped in parentheses, e.g. "(L)" style text from ToDispStr.
		this.Labels[ "PGM_AtBat" ].text = string.Format( "({0})", this.m_player.BattingSide.ToDispStr() );
		this.Condition.spriteName = this.m_player.GetConditionSpriteName();
		if( Sprites.ContainsKey("TokkouIcon") )
			Sprites[ "TokkouIcon" ].enabled = m_player.IsEnableSpecialEffect;
		// The condition button is enabled only when a special effect exists, matching the check in
		// DidTapCondition.
		if( Buttons.ContainsKey("ConditionButton") )
			Buttons[ "ConditionButton" ].SetEnable( m_player.IsEnableSpecialEffect );
		this.Sprites[ "Rank_Tec" ].spriteName = this.m_player.GetAbilityRank( PELDETRO.PlayerAbility.FielderBatSkill ).ToSpriteName();
		this.Sprites[ "Rank_Pow" ].spriteName = this.m_player.GetAbilityRank( PELDETRO.PlayerAbility.FielderBatPower ).ToSpriteName();
		this.Sprites[ "Rank_Run" ].spriteName = this.m_player.GetAbilityRank( PELDETRO.PlayerAbility.FielderRun ).ToSpriteName();
		this.Labels[ "PGM_Text_Tec" ].text = this.m_player.GetAbility( PELDETRO.PlayerAbility.FielderBatSkill ).ToString();
		this.Labels[ "PGM_Text_Pow" ].text = this.m_player.GetAbility( PELDETRO.PlayerAbility.FielderBatPower ).ToString();
		this.Labels[ "PGM_Text_Run" ].text = this.m_player.GetAbility( PELDETRO.PlayerAbility.FielderRun ).ToString();

		// 詳細モード切り替え用
		this.SetDetailDisp( this.m_commonData.IsDispDetail );
	}

	/// <summary>
	/// データ部分を画面に適用
	/// </summary>
	void InitCard()
	{
		System.Action<CardSmall> setCardAction = ( CardSmall card ) =>
		{
			// The card is delivered asynchronously. If the row was destroyed meanwhile, the card
			// is discarded instead of being parented.
			if( this.IsDestroyed )
			{
				GameObject.Destroy( card.gameObject );
				return;
			}
			card.DispSeason();
			MCUIManager.AddChild( this.CardAnchor, card.gameObject );
		};

		// In the tutorial, the card is built as a sprite with no tap handler; otherwise, tapping
		// it opens the change confirmation.
		if( YTSApp.SharedInstance.IsTutorial )
			CardSmall.CreateForSprite( this.m_player, setCardAction );
		else
		{
			CardSmall.CreateForButton( this.m_player, this.DidTapCardAction( this.m_player ), setCardAction );
		}
	}
	#endregion

	#region アクション応答
	/// <summary>
	/// カードがタップされた時
	/// </summary>
	/// <returns></returns>
	System.Action<CardSmall> DidTapCardAction( PELDETRO.OwnPlayerCard player )
	{
		return ( CardSmall card ) =>
		{
			Dialog_TeamEdit_ChangeConfirm.Create().Init
			( 
				this.m_commonData, 
				player, 
				( bool bTapChange ) =>
				{
					// Only a true result from the dialog (its Change button) pushes the change
					// mode for this player; Close or Mix passes false.
					if( bTapChange )
						this.m_commonData.PushModeToChangePlayer( player );
				}
			);
		};
	}

	/// <summary>
	/// 詳細モードかどうかでの表示要素切り替え
	/// </summary>
	/// <param name="bOn"></param>
	void SetDetailDisp( bool bOn )
	{
		// Detail on enables the labels under DetailOn_Root, and detail off enables the sprites
		// under DetailOff_Root; each side toggles only its own component type.
		foreach( var item in this.DetailOn_Root.GetComponentsInChildren<UILabel>() )
			item.enabled = bOn;
		foreach( var item in this.DetailOff_Root.GetComponentsInChildren<UISprite>() )
			item.enabled = !bOn;
	}
	#endregion

	#region 外部から状態を触る処理
	/// <summary>
	/// カーソルを表示（選択状態にする）
	/// </summary>
	public void SetSelectCursor()
	{
		// カーソル
		this.m_selectCursorGo = Instantiate( Resources.Load( "_TeamEdit/TeamEdit_BatterCursor" ) ) as GameObject;
		// The cursor is parented to this row; DeleteSelectCursor destroys it and restores the
		// normal line sprite.
		MCUIManager.AddChild( this.gameObject, this.m_selectCursorGo );

		// ライン
		LineMark.spriteName = "BattingOrder_Mark_selected";
	}

	/// <summary>
	/// カーソルを消す
	/// </summary>
	public void DeleteSelectCursor()
	{
		GameObject.Destroy( this.m_selectCursorGo );
		this.m_selectCursorGo = null;

		// ライン
		LineMark.spriteName = "BattingOrder_Mark_normal";
	}

	/// <summary>
	/// アニメーションアップ
	/// </summary>
	/// <param name="bOutAnim">true : 出ていく ／ false : 入っていく</param>
	/// <param name="animDuration">アニメーションの速さ</param>
	public void PlayChangeAnim( bool bOutAnim, float animDuration )
	{
		// 状態の初期化
		if( m_tween == null )
		{
			// The tween is built only on the first call, so that call's duration is kept. It runs
			// from the current anchor position to the recorded start x plus -160, e.g. from 0 to
			// -160. Play(true) slides out and Play(false) slides back.
			Vector3 animStart = CardAnchor.transform.localPosition;

			m_tween = UITweener.Begin<TweenPosition>( CardAnchor, animDuration );
			m_tween.from = animStart;

			animStart.x = this.m_animStartPosX + ANIM_MOVE_X;
			m_tween.to = animStart;
		}

		// アニメーション状態に合わせて開始
		m_tween.Play( bOutAnim );
	}
	#endregion

	/// <summary>
	/// メンバーの入れ替え
	/// </summary>
	public void ChangeMember( View_TeamEdit_BatterListItem other )
	{
		//■オーナーカード情報
		m_player.ChangeBattingOrder( other.m_player );
		// After the cards swap batting orders, the two rows exchange their player references so
		// each row redraws the other's player.
		PELDETRO.OwnPlayerCard tempSource = other.m_player;
		other.m_player = m_player;
		m_player = tempSource;

		// 情報を更新
		other.InitDisp();
		this.InitDisp();

		//■カード
		GameObject sourceCard = this.CardAnchor.GetComponentInChildren<CardSmall>().gameObject;
		GameObject otherCard = other.CardAnchor.GetComponentInChildren<CardSmall>().gameObject;
		// The card objects are exchanged by reparenting rather than recreated, so no asynchronous
		// card creation happens during a swap.
		MCUIManager.AddChild( this.CardAnchor, otherCard );
		MCUIManager.AddChild( other.CardAnchor, sourceCard );
	}

	/// <summary>
	/// タップされた時
	/// </summary>
	void DidTap()
	{
		// The owner identifies the row only by OrderNumber, which must be 0 for the top row.
		this.DidTapDelegate.Invoke( this.OrderNumber );
	}

	/// <summary>
	/// 選手状態マークがタップされた時
	/// </summary>
	void DidTapCondition()
	{
		// With no special effect, the tap does nothing.
		if( this.m_player.IsEnableSpecialEffect )
		{
			View_DialogSpecialEffectDetail.OpenWebView( this.m_player.SpecialEffect, null );
		}
	}
}
