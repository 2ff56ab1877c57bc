/*
 * Drives the swap screen: the chosen member sits on the left and filtered, paged candidates fill
 * the list on the right. Init supplies the shared TeamEditData, and Awake builds the filter UI.
 * The Start coroutine waits for that data, configures the filter, creates the page-skip item and
 * builds the first list. Filter changes rebuild m_nowList and reset to page 0, while page changes
 * only redraw. Tapping a candidate hides the screen behind a Dialog_TeamEdit_ChangeCheck, whose
 * yes handler swaps positions, records both members and pops the mode, while no restores this
 * screen.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using PELDETRO;

/// <summary>
/// チーム編成 : 入れ替え画面
/// </summary>
public class Screen_TeamEdit_Change : MCView
{
	#region Publicプロパティ
	/// <summary>初期化が完了したか（外部から参照したい時のため）</summary>
	public bool IsInitEnd{ get; private set; }

	/// <summary>入れ替え元のプレイヤー表示アンカー</summary>
	public GameObject SourcePlayerAnchor;

	/// <summary>入れ替え対象のリスト</summary>
	public UIList TargetPlayerList;

	/// <summary>フィルタの表示アンカー</summary>
	public GameObject CardFilterAnchor;

	/// <summary>プレイヤー無し表記のルート</summary>
	public GameObject NoPlayerRoot;
	#endregion

	#region private プロパティ
	/// <summary>共通データ</summary>
	TeamEditData m_commonData;

	/// <summary>確認ダイアログ</summary>
	GameObject m_changeDialog;

	/// <summary>ページスキップUI</summary>
	View_ListItem_PageSkip m_pageSkip;

	/// <summary>フィルタUI</summary>
	View_CardFilter m_cardFilterView;

	/// <summary>今表示しているリスト</summary>
	PELDETRO.OwnPlayerCard[] m_nowList;

	/// <summary>ソース選手</summary>
	View_ListItem_Player_Base m_sourcePlayer;
	#endregion

	#region パブリック系
	/// <summary>
	/// 後始末
	/// </summary>
	protected override void OnDestroy()
	{
		if( m_changeDialog != null )
		{
			GameObject.Destroy( m_changeDialog );
			m_changeDialog = null;
		}
		if( m_cardFilterView != null )
		{ 
			// The handler is removed before destroying, so the filter view keeps no delegate
			// pointing at this screen.
			m_cardFilterView.DidChangeEvent -= DidChangeFilter;
			GameObject.Destroy( m_cardFilterView );
			m_cardFilterView = null;
		}
		if( m_pageSkip != null )
		{
			GameObject.Destroy( m_pageSkip.gameObject );
			m_pageSkip = null;
		}
		base.OnDestroy();
	}

	/// <summary>
	/// 事前初期化
	/// </summary>
	void Awake()
	{
		this.IsInitEnd = false;
		m_cardFilterView = MCUIManager.CreateChild( this.CardFilterAnchor, View_CardFilter.Prefab ).GetComponent<View_CardFilter>();
		// The filter is bound to TargetPlayerList and starts hidden-empty; the no-player notice is
		// off until a list is computed.
		m_cardFilterView.Init( PELDETRO.CardFilterType.TeamEdit, this.TargetPlayerList );
		m_cardFilterView.DidChangeEvent += DidChangeFilter;
		this.NoPlayerRoot.SetActive( false );
	}

	/// <summary>
	/// フィルタの内容が変わった時
	/// </summary>
	void DidChangeFilter()
	{
		// Recomputes candidates for the current target from the user's cards, applies the filter
		// and restarts paging at index 0. The source item is rebuilt too, because its item type
		// depends on the filter.
		m_nowList = m_cardFilterView.Apply( YTSApp.SharedInstance.MyUser.CardList.GetChangePlayers( m_commonData.ChangeTargetMember ) );
		m_pageSkip.Init( m_nowList.Length, 0 );
		this.UpdateDispSourcePlayer();
		this.UpdateDisp();
	}

	void OnEnable()
	{
		// m_nowList is null until the first list build, so re-enabling before Start finishes
		// leaves the notice as Awake set it.
		if( m_nowList != null )
			this.NoPlayerRoot.SetActive( m_nowList.Length <= 0 );
	}

	/// <summary>
	/// 初期化（１回目だけ）
	/// </summary>
	public void Init( TeamEditData data )
	{
		InitInternalButton();

		this.m_commonData = data;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	IEnumerator Start()
	{
		// Init may arrive after this coroutine begins, so it yields one frame at a time until the
		// shared data is set.
		while( m_commonData == null )
			yield return null;

		(m_cardFilterView.Filter as PELDETRO.CardFilterForTeamEdit).InitByTeamEdit( this.m_commonData.ChangeTargetMember, m_commonData.TeamSet );
		// For a fielder target, a HighBattery sort is forced to Newer before the first list is
		// built.
		if(
			this.m_commonData.ChangeTargetMember.IsTypeFielder == true
			&& this.m_cardFilterView.Filter.SortFilter == PELDETRO.CardFilter.SortFilterType.HighBattery )
		{
			m_cardFilterView.UpdateSortFilterForce( PELDETRO.CardFilter.SortFilterType.Newer );
		}

		// Input stays locked until UpdateDisp finishes a page, including its empty-list path.
		MCUIManager.SharedInstance.LockInput = true;

		// 左側
		UpdateDispSourcePlayer();

		// 生成物
		this.m_pageSkip = View_ListItem_PageSkip.Create();
		// The page-skip item must exist before DidChangeFilter or InitTutorialPlayerList, since
		// both call m_pageSkip.Init.
		this.m_pageSkip.DidChangeEvent += this.DidChangePage;

		// リスト
		if( YTSApp.SharedInstance.IsTutorial )
			this.InitTutorialPlayerList();
		else
			this.DidChangeFilter();

		// 終わった
		IsInitEnd = true;
	}

	/// <summary>
	/// 対象の選手表示を更新
	/// </summary>
	void UpdateDisp()
	{
		// リストからページスキップを外す
		TargetPlayerList.Items.Remove( m_pageSkip.GetComponent<UIListItem>() );

		// リストをクリア
		this.TargetPlayerList.ClearItems( true );
		TargetPlayerList.Reposition( true );

		// With no candidates, the method shows the notice and still releases the lock taken in
		// Start before returning.
		if( m_nowList.Length <= 0 )
		{
			NoPlayerRoot.SetActive( true );

			MCUIManager.SharedInstance.LockInput = false;
			return;
		}
		NoPlayerRoot.SetActive( false );

		// 入れ替え候補を更新
		int startIndex = m_pageSkip.GetNowPageTopIndex();
		// Only the current page is drawn, e.g. a top index of 20 with 10 items on the page reads
		// m_nowList[20] through [29].
		for( int i = 0; i < m_pageSkip.GetNowPageItemLength(); i++ )
		{
			PELDETRO.OwnPlayerCard player = m_nowList[ startIndex + i ];
			View_ListItem_Player_Base li = View_ListItem_Player_Base.CreateListItemByCardFilter( this.TargetPlayerList, this.m_cardFilterView.Filter );
			li.Init( player );
			li.SetEnableCardSeason();//シーズンマークを表示する
			li.DidTap = this.DidTapTargetPlayer;
			

			// Each candidate row gets its own compare component so its stats are tinted against
			// the member being replaced.
			li.gameObject.AddComponent<View_ListItem_PlayerChangeInfo>().Init( m_commonData, player );
		}
		// The page-skip item was taken out of Items before clearing and is appended after this
		// page's cards.
		m_pageSkip.AddListItem( TargetPlayerList );

		// 再配置
		TargetPlayerList.Reposition( true );

		// ロック解除
		MCUIManager.SharedInstance.LockInput = false;
	}

	/// <summary>
	/// ページが切り替わった時
	/// </summary>
	void DidChangePage( View_ListItem_PageSkip sender )
	{
		//スクロール前に先頭の要素が押されてカード枠が光ってる状態になる可能性があるのでそれを消す
		YTSApp.SharedInstance.CardAssets.TouchCardSmall( m_commonData.ChangeTargetMember );

		// No recomputation here; the page-skip state decides which slice of m_nowList UpdateDisp
		// draws.
		this.UpdateDisp();
	}

	/// <summary>
	/// ソース側の選手の表示を更新
	/// </summary>
	void UpdateDispSourcePlayer()
	{
		// 表示済みを消す
		if( m_sourcePlayer != null )
		{
			GameObject.Destroy( m_sourcePlayer.gameObject );
			m_sourcePlayer = null;
		}

		// The item is recreated rather than reinitialized, because the item type is chosen from
		// the current filter.
		m_sourcePlayer = View_ListItem_Player_Base.CreateByCardFilter( this.m_cardFilterView.Filter );
		MCUIManager.AddChild( SourcePlayerAnchor, m_sourcePlayer.gameObject );
		// 情報を更新
		m_sourcePlayer.Init( m_commonData.ChangeTargetMember );
		m_sourcePlayer.SetEnableBodyButton( false );
		m_sourcePlayer.SetEnableCardSeason();//シーズンマークを表示する
	}

	/// <summary>
	/// 戻るボタンが押された時
	/// </summary>
	void DidTapCancel()
	{
		// Cancelling clears ChangedMemberList so no swap pair is handed back to the previous mode.
		m_commonData.ChangedMemberList.Clear();
		m_commonData.PopMode();
	}
	#endregion

	#region 入れ替え候補の選手がタップされた時
	/// <summary>
	/// 入れ替え候補の選手がタップされた時
	/// </summary>
	void DidTapTargetPlayer( PELDETRO.OwnPlayerCard member )
	{
		//■入力ロック
		MCUIManager.SharedInstance.LockInput = true;

		// このUIを一時的に見せなくする
		gameObject.SetActive( false );

		//■ダイアログを生成
		m_changeDialog = MCUIManager.CreateChild( GameObject.FindWithTag( "ScreenAnchor" ), Resources.Load( "_TeamEdit/_Dialog/Dialog_TeamEdit_ChangeCheck" ) as GameObject );
		// The dialog reads ChangeTargetMember from the shared data as the member being replaced
		// and takes the tapped card as the candidate.
		m_changeDialog.GetComponent<Dialog_TeamEdit_ChangeCheck>().Init( this.m_commonData, member );

		//■ダイアログに処理を登録
		View_DialogYesNo dialog = m_changeDialog.GetComponent<View_DialogYesNo>();
		// ダイアログのボタンが押された時の処理
		dialog.DidTapYesEvent += ()=>
		{
			//■情報を書き換え
			YTSApp.SharedInstance.MyUser.CardList.ChangePosition( m_commonData.ChangeTargetMember, member );

			//入れ替え状態を引き継ぐ
			this.m_commonData.ChangedMemberList.Clear();
			// Any earlier pair is cleared, then both swapped members are recorded, candidate
			// first.
			this.m_commonData.ChangedMemberList.Add( member );
			this.m_commonData.ChangedMemberList.Add( this.m_commonData.ChangeTargetMember );

			//■ダイアログを削除
			Destroy( this.m_changeDialog );
			this.m_changeDialog = null;

			//■UIを戻す
			this.m_commonData.PopMode();
		};
		// The no path destroys the dialog and shows this screen again. The yes path leaves it
		// hidden because the mode is popped.
		dialog.DidTapNoEvent += ()=>
		{
			//■ダイアログを削除
			Destroy( m_changeDialog );
			m_changeDialog = null;

			System.GC.Collect();
			this.gameObject.SetActive( true );
		};
		//■入力ロック
		MCUIManager.SharedInstance.LockInput = false;
	}
	#endregion

	#region チュートリアル用の処理
	/// <summary>
	/// チュートリアル専用のリスト項目生成
	/// </summary>
	void InitTutorialPlayerList()
	{
		//リストを普通に作る
		m_nowList = m_cardFilterView.Apply( YTSApp.SharedInstance.MyUser.CardList.GetChangePlayers( this.m_commonData.ChangeTargetMember ) );

		// Cards whose Index equals 25 are moved to the front and the rest keep their filtered
		// order, so page 0 starts with them.
		var head = m_nowList.Where( i => i.Index == 25 );
		m_nowList = head.Concat( m_nowList.Where( i => !(i.Index == 25) ) ).ToArray();

		this.m_pageSkip.Init( this.m_nowList.Length, 0 );
		this.UpdateDisp();
	}

	/// <summary>
	/// チュートリアル用にスクロールを禁止する処理・その他
	/// </summary>
	public void SetTutorialButton( System.Action<PELDETRO.OwnPlayerCard> didTap )
	{
		// 指定のプレイヤー以外のスクロールを禁止する
		this.TargetPlayerList.DraggablePanel.enabled = false;

		// Items[0] is the first card of page 0, which InitTutorialPlayerList ordered. Only that
		// card gets the tutorial tap callback.
		View_ListItem_Player_Base card = this.TargetPlayerList.Items[0].GetComponent<View_ListItem_Player_Base>();
		// SetEnableCardButton is an iterator, so it must run through StartCoroutine to take
		// effect.
		this.StartCoroutine( card.SetEnableCardButton( false ) );

		// タップされた時
		card.DidTap = ( PELDETRO.OwnPlayerCard member ) =>
		{
			didTap( member );
		};
	}
	#endregion
}
