/*
 * Bottom menu icon on the my page. Create instantiates the prefab named after the icon type and
 * passes it the MyPageIconData. The Start coroutine waits for that data, then wires the tap
 * target, sets the badge and fills the text labels. Mission, Raid and OwnerVersus icons redo the
 * badge and labels every 60 seconds after a first 60-second wait. A tap raises
 * ChangeSceneEvent(true) and starts navigation to the scene for the type; if navigation fails
 * while this view still exists, it raises ChangeSceneEvent(false).
 */
using System;
using System.Collections;
using PELDETRO;
using PELDETRO.MyPage;


public class View_ListItem_MypageIcon : MCView
{
	public UnityEngine.GameObject TutorialArrowAnchor;

	/// <summary>
	/// Invoked without a null check for every type except Sns, so it must be assigned before such
	/// an icon is tapped.
	/// </summary>
	public Action< bool > ChangeSceneEvent;

	private MyPageIconData m_data;

	/// <summary>
	/// Both values are seconds, used as the delay and period of InvokeRepeating.
	/// </summary>
	private const float kTimerFirst = 60f;
	private const float kTimerInterval = 60f;
	
	/// <summary>
	/// [protected] デストラクタ
	/// </summary>
	protected override void OnDestroy()
	{
		// Cleared so that a navigation callback arriving after destruction cannot reach the
		// listener. FinishCheck also checks IsDestroyed.
		ChangeSceneEvent = null;
		
		base.OnDestroy();
	}

	/// <summary>
	/// 生成
	/// </summary>
	/// <param name="data">       [in] 生成するアイテムのデータ.
	public static View_ListItem_MypageIcon Create( MyPageIconData data )
	{
		// The path is built from the enum name. For example, a Gacha icon loads
		// "_Mypage/_BottomIcon/ListItem_MypageIcon_Gacha", and that prefab must carry this
		// component.
		UnityEngine.GameObject instance = UnityEngine.Object.Instantiate( UnityEngine.Resources.Load( "_Mypage/_BottomIcon/ListItem_MypageIcon_" + ( data.Type ) ) ) as UnityEngine.GameObject;
		View_ListItem_MypageIcon view = instance.GetComponent<View_ListItem_MypageIcon>();
		
		// Data is set in the same frame as creation, before Unity runs the Start coroutine.
		view.Init( data );

		return view;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="data">       [in] 生成するアイテムのデータ.
	public void Init( MyPageIconData data )
	{
		m_data = data;
	}

	/// <summary>
	/// 開始
	/// </summary>
	private IEnumerator Start()
	{
		// Polls each frame, so an instance placed without Create or Init waits here indefinitely.
		while( m_data == null )
			yield return null;
		
		//	基底クラスでやっていた処理を手動で呼ぶ.
		InitInternalLabel();
		InitInternalSprite();
		//	-----------------------------

		//	ここからが自分専用の初期化.
		
		InitButton();
		// The badge and labels read live user info, so their results change from one UpdateDisp to
		// the next.
		InitBadge();
		InitLabel();
		
		//	定期的にアップデート.
		if( m_data.Type == MyPageIconType.Mission ||
			m_data.Type == MyPageIconType.Raid ||
			m_data.Type == MyPageIconType.OwnerVersus )
			InvokeRepeating( "UpdateDisp", kTimerFirst, kTimerInterval );
	}
	
	//	-------------------------------------------------------
	//	この画面独自のメソッド.
	//	-------------------------------------------------------
	
	/// <summary>
	/// 初期化：ボタン
	/// </summary>
	private void InitButton()
	{
		// The button's message is pointed at DidTap on this object when the icon starts.
		var btn = GetComponentInChildren<UIButtonMessageOnDragPanel>();
		btn.target = this.gameObject;
		btn.functionName = "DidTap";
	}

	/// <summary>
	/// 初期化：アイコン上部バッジ
	/// </summary>
	private void InitBadge()
	{
		var icon = Sprites["BadgeIcon"];
		// Re-enabled on every call because SetEnableExclamation and the default case may have
		// disabled it during an earlier refresh.
		icon.enabled = true;

		// Template badges take priority in the order New, Sale, Event, and each replaces the
		// type-based exclamation.
		if( m_data.IsDispTemplateBadgeOfNew )
		{
			icon.spriteName = "MenuBtn_BadgeIcon_New";
			return;
		}
		
		if( m_data.IsDispTemplateBadgeOfSale )
		{
			icon.spriteName = "MenuBtn_BadgeIcon_Sale";
			return;
		}
		
		if( m_data.IsDispTemplateBadgeOfEvent )
		{
			icon.spriteName = "MenuBtn_BadgeIcon_Event";
			return;
		}
		
		var info = YTSApp.SharedInstance.MyUser.Info;

		// Without a template badge, only these five types can show an exclamation, each when its
		// resource is above zero. Other types hide the badge.
		switch( m_data.Type )
		{
		case MyPageIconType.Mission:
			SetEnableExclamation( ( info.Static.ActionPointWithRecovery > 0 ) ? true : false );
			break;
		case MyPageIconType.Raid:
			SetEnableExclamation( ( info.Static.GamePointForDisplay > 0 ) ? true : false );
			break;
		case MyPageIconType.Gacha:
			// Gold and platinum tickets are summed. For example, 0 gold and 2 platinum shows the
			// mark.
			SetEnableExclamation( ( info.Static.GoldTicketCount + info.Static.PlatinumTicketCount > 0 ) ? true : false );
			break;
		case MyPageIconType.OwnerVersus:
			SetEnableExclamation( ( info.Static.OwnerVsPointForDisplay > 0 ) ? true : false );
			break;
		case MyPageIconType.SecretaryWish:
			SetEnableExclamation( PELDETRO.SecretaryWish.SecretaryWishHelper.IsExistReward );
			break;
		default:
			icon.enabled = false;
			break;
		}
	}

	/// <summary>
	/// アイコン:エクスクラメーションマーク
	/// </summary>
	/// <param name="bEnable">        [in] .
	private void SetEnableExclamation( bool bEnable )
	{
		// Hides the badge instead of clearing its name. The next InitBadge call enables it again
		// first.
		var icon = Sprites["BadgeIcon"];
		
		if( bEnable )
			icon.spriteName = "MenuBtn_BadgeIcon_Exclamation";
		else
			icon.enabled = false;
	}

	/// <summary>
	/// 初期化：ラベル
	/// </summary>
	private void InitLabel()
	{
		var info = YTSApp.SharedInstance.MyUser.Info;

		// Types without a case here leave their labels as the prefab has them.
		switch( m_data.Type )
		{
		case MyPageIconType.Mission:
			// "{0,3}" right-aligns each number to three characters. For example, 5 of 120 points
			// becomes "  5/120".
			Labels["PGM_MissionNum"].text = string.Format( "{0,3}/{1,3}", info.Static.ActionPointWithRecovery, info.Static.MaxActionPoint );
			if( info.Static.IsFullRecoveryOfActionPoint )
				Labels["PGM_Text"].text = Localization.instance[ "MYPAGE_MISSION_GET" ];
			else
				Labels["PGM_Text"].text = string.Format( Localization.instance[ "MYPAGE_MISSION_RECOVER" ], PELDETRO.UnixTimeHelper.UnixTimeToTimeString( info.Static.FullRecoveryTimeOfActionPoint ) );
			break;
		
		case MyPageIconType.Raid:
			Labels["PGM_GPNum"].text = string.Format( "{0,3}/{1,3}", info.Static.GamePointForDisplay, info.Static.MaxGamePointForDisplay );
			
			// The Raid text checks for an existing list first, then full recovery, then shows the
			// recovery time.
			if( PELDETRO.Raid.RaidScreen.IsExistNowList )
				Labels["PGM_Text"].text = Localization.instance[ "MYPAGE_RAID_FULL_AND_EXIST" ];
			else if( info.Static.IsFullRecoveryOfGamePoint )
				Labels["PGM_Text"].text = Localization.instance[ "MYPAGE_RAID_FULL" ];
			else
				Labels["PGM_Text"].text = string.Format( Localization.instance[ "MYPAGE_RAID_RECOVER" ], PELDETRO.UnixTimeHelper.UnixTimeToTimeString( info.Static.FullRecoveryTimeOfGamePoint ) );
			break;
		
		case MyPageIconType.Gacha:
			int totalTicket = info.Static.GoldTicketCount + info.Static.PlatinumTicketCount;
			
			// The count is capped at 99. For example, 150 tickets displays as 99, and 0 tickets
			// shows the get text instead.
			if( totalTicket > 0 )
				Labels["PGM_Text"].text = string.Format( Localization.instance[ "MYPAGE_SCOUT_TICKET" ], System.Math.Min( totalTicket, 99 ) );
			else
				Labels["PGM_Text"].text = Localization.instance[ "MYPAGE_SCOUT_GET" ];
			break;
		
		case MyPageIconType.OwnerVersus:
			Labels["PGM_VPNum"].text = string.Format( "{0,3}/{1,3}", info.Static.OwnerVsPointForDisplay, info.Static.MaxOwnerVsPointForDisplay );
			if( info.Static.IsFullRecoveryOfOwnerVsPoint )
				Labels["PGM_Text"].text = Localization.instance[ "MYPAGE_OWNERVS_FULL" ];
			else
				Labels["PGM_Text"].text = string.Format( Localization.instance[ "MYPAGE_OWNERVS_RECOVER" ], PELDETRO.UnixTimeHelper.UnixTimeToTimeString( info.Static.FullRecoveryTimeOfOwnerVsPoint ) );
			break;
		}
	}

	//	-------------------------------------------------------
	//	タイマー関連.
	//	-------------------------------------------------------
	
	/// <summary>
	/// 定期的な更新
	/// </summary>
	private void UpdateDisp()
	{
		// Rebuilds the badge and labels from current user info. It runs only for the types
		// scheduled in Start.
		InitBadge();
		InitLabel();
	}
	
	//	-------------------------------------------------------
	//	UI反応系.
	//	-------------------------------------------------------
	
	/// <summary>
	/// タップした時
	/// </summary>
	private void DidTap()
	{
		var navi = YTSScreenNavigator.SharedInstance;
		
		// The failure callback reaches ChangeSceneEvent only while the view is alive, so the
		// listener can undo its lock after a failed navigation.
		System.Action< bool > FinishCheck = ( ( bSuccess ) => {
			if( IsDestroyed == false && !bSuccess )
				ChangeSceneEvent( false );
		} );

		switch( m_data.Type )
		{
		case MyPageIconType.Mission:
			// The event is raised before navigation starts, so the listener reacts before any
			// callback arrives.
			ChangeSceneEvent( true );
			navi.GoToSceneMission( false, FinishCheck );
			break;
		
		case MyPageIconType.Raid:
			ChangeSceneEvent( true );
			navi.GoToSceneRaid( FinishCheck );
			break;
		
		case MyPageIconType.Gacha:
			ChangeSceneEvent( true );
			navi.GoToSceneGachaTop( FinishCheck );
			break;

		case MyPageIconType.OwnerVersus:
			ChangeSceneEvent( true );
			navi.GoToSceneOwnerVersus( FinishCheck, PELDETRO.OwnerVersus.OwnerVersusScreen.Mode.Top );
			break;

		case MyPageIconType.Shop:
			ChangeSceneEvent( true );
			navi.GoToSceneShop( FinishCheck, ShopData.Mode.YCShop );
			break;

		case MyPageIconType.TeamEdit:
			ChangeSceneEvent( true );
			navi.GoToSceneTeamEdit( FinishCheck, TeamEditData.Mode.Fielder );
			break;

		case MyPageIconType.CardMix:
			ChangeSceneEvent( true );
			navi.GoToCardMix( CardMixData.Mode.MixNormal, FinishCheck, null );
			break;

		case MyPageIconType.SkillMix:
			ChangeSceneEvent( true );
			navi.GoToSkillMix( SkillMixData.Mode.SkillGrant, FinishCheck );
			break;
		
		case MyPageIconType.SecretaryWish:
			ChangeSceneEvent( true );
			navi.GoToSceneSecretaryWish( FinishCheck );
			break;

		case MyPageIconType.Pennant:
			ChangeSceneEvent( true );
			navi.GoToScenePennant( FinishCheck );
			break;

		case MyPageIconType.UserPage:
			ChangeSceneEvent( true );
			navi.GoToSceneUserPageSelf( UserPageData.Mode.Profile, FinishCheck, YTSScene.None );
			break;

		case MyPageIconType.ItemList:
			ChangeSceneEvent( true );
			navi.GoToSceneItemList( FinishCheck );
			break;
		
		case MyPageIconType.FriendList:
			ChangeSceneEvent( true );
			navi.GoToSceneFriendList( FinishCheck, FriendListData.Mode.FriendList );
			break;
		
		case MyPageIconType.Sns:
			// SNS is opened without raising ChangeSceneEvent and without a completion callback.
			navi.GoToSceneSNS();
			break;

		default:
			break;
		}
	}
}
