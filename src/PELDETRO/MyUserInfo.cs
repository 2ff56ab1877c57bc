/*
 * Keeps the logged-in user's own state: the player records inherited from UserInfo, plus the card,
 * item and friend lists and the team set assignment. Each UpdateFrom overload takes one server
 * response type and passes it to whichever of Info.Static, Info.Dynamic, CardList, ItemList,
 * FriendList and OrderSetInfo it touches. Adding a response type therefore means adding an
 * overload that routes it to the right holders, in the right order. The IsCan and GetNow checks
 * read current counts from Info.Static and compare them with costs and caps. They need Info.Static
 * set by an earlier UpdateFrom, because Clear leaves it null.
 */
using UnityEngine;
using PELDETRO.OwnerVersus;

namespace PELDETRO
{
	/// <summary>
	/// 自分自身のデータクラス.
	/// </summary>
    public class MyUserInfo : UserInfo
    {
		/// <summary>
		/// Backing field for CardList, created lazily by the getter rather than by the constructor.
		/// </summary>
		private CardList m_cardList;

		/// <summary>所持アイテムリスト.</summary>
		public ItemList ItemList { get; private set; }

		/// <summary>フレンドリスト.</summary>
		public FriendList FriendList { get; private set; }

		/// <summary>セット情報.</summary>
		public OrderSetInfo OrderSetInfo { get; private set; }

		/// <summary>画面詳細フラグ.</summary>
		public bool IsDispDetail { get; set; }

		/// <summary>所持カードリスト.</summary>
		public CardList CardList
		{
			get
			{
				// Lazy creation means CardList never returns null. Clear calls Clear on this same
				// instance rather than dropping it.
				if ( null == m_cardList ) m_cardList = new CardList();
				return m_cardList;
			}
		}

		/// <summary>作成.</summary>
		public MyUserInfo() : base()
		{
			// These holders are created once and kept for the object's life. Clear calls their own
			// Clear instead of replacing them.
			ItemList		= new ItemList();
			FriendList		= new FriendList();
			OrderSetInfo	= new OrderSetInfo();
		}


		/// <summary>対象のセット情報を取得.</summary>
		public TeamSet GetTeamSet( OrderSetInfo.SetType setType )
		{
			// Two-step lookup: OrderSetInfo finds which team set source is flagged for this use,
			// then CardList supplies that set.
			var sourceType	= OrderSetInfo.GetSourceTyoeOf( setType );
			return CardList.GetTeamSet( sourceType );
		}

		/// <summary>対象のセット情報を取得.</summary>
		public TeamSet GetTeamSet( TeamSet.SetSourceType sourceType )
		{
			return CardList.GetTeamSet( sourceType );
		}

		/// <summary>対象のセットに対応したテーマカラーを取得.</summary>
		public PELDETRO.TeamColor GetTeamColor( TeamSet.SetSourceType sourceType )
		{
			return CardList.GetTeamColor( sourceType );
		}


		/// <summary>クリア.</summary>
		public override void Clear()
		{
			// The sub-lists are cleared before base.Clear sets Info.Static and Info.Dynamic to
			// null. After this, any check that reads Info.Static throws until a new player record
			// arrives through UpdateFrom.
			CardList.Clear();
			ItemList.Clear();
			FriendList.Clear();
			OrderSetInfo.Clear();

			base.Clear();
		}

		/// <summary>アイテムが使えるかどうか調べる.</summary>
		public bool IsCanUseItem( Item item )
		{
			// Zero or negative stock makes any item unusable, before its use type is even looked
			// at.
			if( 0 >= item.Count ){
				return false;
			}

			switch( item.UseType ){
				// AP 回復.
				case ItemUseType.RecoveryActionPt:
					// Recovery items are usable only while the recovered value is below its cap.
					// At 50 of 50 the item is refused; at 49 of 50 it is allowed. The two cases
					// after this one follow the same rule for their own values.
					return ( Info.Static.ActionPointWithRecovery < Info.Static.MaxActionPoint ) ? true : false ;

				// YP 回復.
				case ItemUseType.RecoveryGamePt:
					return ( Info.Static.GamePointWithRecovery < Info.Static.MaxGamePoint ) ? true : false ;

				// オーナー VS ポイント回復.
				case ItemUseType.RecoveryOwnerVSPt:
					return ( Info.Static.OwnerVsPointWithRecovery < Info.Static.MaxOwnerVsPoint ) ? true : false ;

				case ItemUseType.ConditionUp:
					// Items of this use type are always reported unusable here.
					return false;

				// 最大カード保持数アップ.
				case ItemUseType.CapacityUpCard:
				{
					const int	maxNumCardMax	= 300;
					// Card capacity items stop at a fixed 300. With MaxNumCard at 300 or more the
					// item is refused; at 299 it is still allowed.
					if( maxNumCardMax <= Info.Static.MaxNumCard ) return false;
					return true;
				}

				// 最大倉庫収容数アップ.
				case ItemUseType.CapacityUpWarehouse:
					return true;

				case ItemUseType.RecoverActionPtMission:
				case ItemUseType.ContributeUpMission:
				case ItemUseType.SpUpMission:
					return true;

				case ItemUseType.GainMedal:
					return true;

				default:
					// Every use type not handled above, along with the warehouse, mission and
					// medal types, counts as usable once stock is positive.
					return true;
			}
		}

		/// <summary>プレゼントがもらえるかどうか調べる.</summary>
		public bool IsCanReceiptItem( global::PresentItem present )
		{
			// スカウトチケット.
			Item item		= present.GetItemInfo();
			// The category checks run before the use-type checks, so the platinum and gold
			// branches are reached only for items outside the ScoutTicket and Point categories.
			if( item.Category == ItemCategory.ScoutTicket ){
				return true;
			}
			// ポイント.
			else if( item.Category == ItemCategory.Point ){
				switch( item.UseType ){
					// A point present is accepted only if the new total stays within its cap:
					// 9999999 for YC, SP and EP, and 99999999 for YP. With Yc at 9999990, a
					// present of 9 is accepted and a present of 10 is refused.
					case ItemUseType.GainYC:	return ( ( Info.Static.Yc + present.Count ) <= 9999999 ) ? true : false ;
					case ItemUseType.GainYP:	return ( ( Info.Static.Yp + present.Count ) <= 99999999 ) ? true : false ;
					case ItemUseType.GainSP:	return ( ( Info.Static.Sp + present.Count ) <= 9999999 ) ? true : false ;
					case ItemUseType.GainEP:	return ( ( Info.Static.Ep + present.Count ) <= 9999999 ) ? true : false ;
					// Point presents of any other use type are refused.
					default:					return false;
				}
			}
			// プラチナチケット.
			else if( item.UseType == ItemUseType.ScoutTicketPlatinum ){
				// Ticket caps come from the item's own CountMax, not from a fixed number.
				return ( ( Info.Static.PlatinumTicketCount + present.Count ) <= item.CountMax ) ? true : false ;
			}
			// ゴールドチケット.
			else if( item.UseType == ItemUseType.ScoutTicketGold ){
				return ( ( Info.Static.GoldTicketCount + present.Count ) <= item.CountMax ) ? true : false ;
			}
			// その他.
			else{
				// Every remaining present is decided by ItemList, which also receives the current
				// YP value.
				return ItemList.IsCanReceipt( present, Info.Static.Yp );
			}
		}

		/// <summary>現在ガチャポイントを取得.</summary>
		public int GetNowPoint( GachaPointType type )
		{
			// Point types other than YC, EP and SP, None included, report 0.
			switch( type ){
				case GachaPointType.YC:	return Info.Static.Yc;
				case GachaPointType.EP:	return Info.Static.Ep;
				case GachaPointType.SP:	return Info.Static.Sp;
				default:				return 0;
			}
		}

		/// <summary>現在ガチャチケット数を取得.</summary>
		public int GetNowTicketCount( GachaTicketType type )
		{
			// Each ticket type maps to its own counter in Info.Static. Types not listed, None
			// included, report 0.
			switch( type ){
				case GachaTicketType.Platinum:		return Info.Static.PlatinumTicketCount;
				case GachaTicketType.Gold:			return Info.Static.GoldTicketCount;
				case GachaTicketType.Special1:		return Info.Static.GachaTicket1Count;
				case GachaTicketType.Special2:		return Info.Static.GachaTicket2Count;
				case GachaTicketType.Special3:		return Info.Static.GachaTicket3Count;
				case GachaTicketType.Special4:		return Info.Static.GachaTicket4Count;
				case GachaTicketType.Special5:		return Info.Static.GachaTicket5Count;
				case GachaTicketType.Special6:		return Info.Static.GachaTicket6Count;
				case GachaTicketType.Special7:		return Info.Static.GachaTicket7Count;
				case GachaTicketType.Special8:		return Info.Static.GachaTicket8Count;
				case GachaTicketType.Special9:		return Info.Static.GachaTicket9Count;
				case GachaTicketType.Special10:		return Info.Static.GachaTicket10Count;
				case GachaTicketType.Special11:		return Info.Static.GachaTicket11Count;
				default:							return 0;
			}
		}

		/// <summary>ガチャが引けるか調べる（ポイント）.</summary>
		public bool IsCanExecGachaForPoint( Gacha gacha )
		{
			// A gacha with no point type cannot be drawn with points, whatever its UsePoint is.
			if( GachaPointType.None == gacha.PointType ) return false;

			// 消費ポイントのチェック.
			return ( GetNowPoint( gacha.PointType ) - gacha.UsePoint ) >= 0 ;
		}

		/// <summary>ガチャが引けるか調べる（チケット）.</summary>
		public bool IsCanExecGachaForTicket( Gacha gacha )
		{
			// The check is inclusive: with 3 tickets, a cost of 3 is allowed and a cost of 4 is
			// refused.
			if( GachaTicketType.None == gacha.TicketType ) return false;

			// 消費チケットのチェック.
			return GetNowTicketCount( gacha.TicketType ) >= gacha.UseTicketCount ;
		}

		/// <summary>秘密スカウトが引けるか調べる（ポイント）.</summary>
		public bool IsCanExecSecretScout( SecretScoutData data )
		{
			// 消費ポイントのチェック.
			return ( GetNowPoint( data.PointType ) - data.UsePoint ) >= 0 ;
		}


		/// <summary>自分かフォロー中かどうか返します.</summary>
		public bool IsOwnOrFriend( int playerID )
		{
			// The user's own id counts as true before the friend list is consulted.
			if( playerID == Info.Static.PlayerId ) return true;
			// Only the Friend state counts. Any other state FriendList reports yields false.
			return ( FriendList.GetFriendUserState( playerID ) == FriendUserState.Friend ) ? true : false ;
		}

		/// <summary>情報を更新します.</summary>
		public void UpdateFrom( PELDETRO.Net.RocPlayerSync ro )
		{
			// The whole Static record is replaced, not merged field by field.
			Info.UpdateFrom( ro );
		}

		/// <summary>情報を更新します.</summary>
		public void UpdateFrom( PELDETRO.Net.RocPlayerAsync ro )
		{
			Info.UpdateFrom( ro );
		}

		/// <summary>情報を更新します.</summary>
		public void UpdateFrom( PELDETRO.Net.RocPointInfo ro )
		{
			// Point records with Type 14 are logged as an error and skipped, which leaves
			// Info.Static unchanged. The value overload below does the same.
			if( 14 == ro.Type ){
				UnityEngine.Debug.LogError( "未実装：" + ro.Type );
				return;
			}

			Info.Static.UpdateFrom( ro );
		}

		/// <summary>情報を更新します.</summary>
		public void UpdateFrom( PELDETRO.Net.RocValueInfo ro )
		{
			if( 14 == ro.Type ){
				UnityEngine.Debug.LogError( "未実装：" + ro.Type );
				return;
			}

			Info.Static.UpdateFrom( ro );
		}

		/// <summary>情報を更新します.</summary>
		public void UpdateFrom( PELDETRO.Net.RocUpdateAbbreviatedTeamName ro )
		{
			Info.Static.UpdateFrom( ro );
		}

		/// <summary>情報を更新します.</summary>
		public void UpdateFrom( PELDETRO.Net.RocUseCheerPoint ro )
		{
			Info.Static.UpdateFrom( ro );
		}

		/// <summary>情報を更新します.</summary>
		public void UpdateFrom( PELDETRO.Net.RocLeaderCard ro )
		{
			Info.Static.UpdateFrom( ro );
			// The player record is updated before the card list here and in most card responses
			// below, unlike the present response, which updates CardList first.
			CardList.UpdateFrom( ro );
		}

		/// <summary>情報を更新します.</summary>
		public void UpdateFrom( PELDETRO.Net.RocSellCard ro )
		{
			Info.Static.UpdateFrom( ro );
			CardList.UpdateFrom( ro );
		}

		/// <summary>情報を更新します.</summary>
		public void UpdateFrom( PELDETRO.Net.RocUpgradeCardByCard ro )
		{
			Info.Static.UpdateFrom( ro );
			CardList.UpdateFrom( ro );
		}

		/// <summary>情報を更新します.</summary>
		public void UpdateFrom( PELDETRO.Net.RocUpgradeCardByCoach ro )
		{
			Info.Static.UpdateFrom( ro );
			CardList.UpdateFrom( ro );
			// This response feeds all three holders: the player record, the card list and the item
			// list.
			ItemList.UpdateFrom( ro );
		}

		/// <summary>情報を更新します.</summary>
		public void UpdateFrom( PELDETRO.Net.RocLimitUpgradeByCard ro )
		{
			Info.Static.UpdateFrom( ro );
			CardList.UpdateFrom( ro );
		}

		/// <summary>情報を更新します.</summary>
		public void UpdateFrom( PELDETRO.Net.RocLimitUpgradeBySv ro )
		{
			Info.Static.UpdateFrom( ro );
			CardList.UpdateFrom( ro );
			ItemList.UpdateFrom( ro );
		}

		/// <summary>情報を更新します.</summary>
		public void UpdateFrom( PELDETRO.Net.RocSpecialUpgrade ro )
		{
			Info.Static.UpdateFrom( ro );
			CardList.UpdateFrom( ro );
			ItemList.UpdateFrom( ro );
		}

		/// <summary>情報を更新します.</summary>
		public void UpdateFrom( PELDETRO.Net.RocInheritSkill ro )
		{
			Info.Static.UpdateFrom( ro );
			CardList.UpdateFrom( ro );
		}

		/// <summary>情報を更新します.</summary>
		public void UpdateFrom( PELDETRO.Net.RocUpgradeSkill ro )
		{
			Info.Static.UpdateFrom( ro );
			CardList.UpdateFrom( ro );
		}

		/// <summary>情報を更新します.</summary>
		public void UpdateFrom( PELDETRO.Net.RocItemList ro )
		{
			ItemList.UpdateFrom( ro );
		}

		/// <summary>情報を更新します.</summary>
		public void UpdateFrom( PELDETRO.Net.RocUseItem ro )
		{
			ItemList.UpdateFrom( ro );
		}

		/// <summary>情報を更新します.</summary>
		public void UpdateFrom( PELDETRO.Net.RocGainPresentInfo ro )
		{
			// After the cards, the present response is applied to both player records and to the
			// item list.
			CardList.UpdateFrom( ro );	// 記述順を間違えないこと.

			Info.Static.UpdateFrom( ro );
			Info.Dynamic.UpdateFrom( ro );
			ItemList.UpdateFrom( ro );
			// Each entry of TotalPointList goes back through the matching UpdateFrom overload, so
			// the point values are applied last.
			foreach( var point in ro.TotalPointList ) UpdateFrom( point );
		}

		/// <summary>情報を更新します.</summary>
		public void UpdateFrom( PELDETRO.Net.RocBuyShop ro )
		{
			Info.Static.UpdateFrom( ro );
			ItemList.UpdateFrom( ro );
		}

		/// <summary>情報を更新します.</summary>
		public void UpdateFrom( PELDETRO.Net.RocBuyMedalShop ro )
		{
			ItemList.UpdateFrom( ro );
		}

		/// <summary>情報を更新します.</summary>
		public void UpdateFrom( PELDETRO.Net.RocGachaGainItemList ro )
		{
			//----------------------------------
			// カード追加
			//----------------------------------
			if( 0 < ro.GainCardList.Length )
				CardList.UpdateOfAddCard( ro.GainCardList );

			//----------------------------------
			// アイテム
			//----------------------------------
			ItemList.UpdateFrom( ro );
		}

		/// <summary>情報を更新します.</summary>
		public void UpdateFrom( PELDETRO.Net.RocExecSpecialScout ro )
		{
			Info.Static.UpdateFrom( ro );
			CardList.UpdateFrom( ro );
		}

		/// <summary>情報を更新します.</summary>
		public void UpdateFrom( PELDETRO.Net.RocFowardInning ro )
		{
			Info.Static.UpdateFrom( ro );

			// Info.Static is updated for every event type. Type 1 also updates CardList, but only
			// when AutoSellYp is zero or less. Type 2 also updates FriendList. Type 6 and every
			// other value update nothing more.
			switch( ro.EventType ){
				case 1:
					if( 0 >= ro.AutoSellYp ) CardList.UpdateFrom( ro );
					break;

				case 6:
					break;

				case 2:
					FriendList.UpdateFrom( ro );
					break;
			}
		}

		/// <summary>情報を更新します.</summary>
		public void UpdateFrom( PELDETRO.Net.RocForwardPassedGame ro )
		{
			Info.Static.UpdateFrom( ro );
			CardList.UpdateFrom( ro );
		}

		/// <summary>情報を更新します.</summary>
		public void UpdateFrom( PELDETRO.Net.RocWriteMessageBoardComment ro )
		{
			Info.Static.UpdateFrom( ro );
		}

		/// <summary>情報を更新します.</summary>
		public void UpdateFrom( PELDETRO.Net.RocFriendInfoList ro )
		{
			FriendList.UpdateFrom( ro );
			// A friend list response refreshes both FriendList and the Dynamic record.
			Info.Dynamic.UpdateFrom( ro );
		}

		/// <summary>情報を更新します.</summary>
		public void UpdateFrom( PELDETRO.Net.NetCommand cmd, PELDETRO.Net.RocFriendInfo ro )
		{
			FriendList.UpdateFrom( ro );
			Info.Static.UpdateFrom( cmd, ro );
			Info.Dynamic.UpdateFrom( cmd, ro );
		}

		/// <summary>情報を更新します.</summary>
		public void UpdateFrom( PELDETRO.Net.RocPlayerState ro )
		{
			// The friend state is read before FriendList.UpdateFrom, so Info.Static receives the
			// state from before this update. Swapping the two lines could pass the already updated
			// state instead.
			var state	= FriendList.GetFriendUserState( ro.PlayerId );
			FriendList.UpdateFrom( ro );
			Info.Static.UpdateFrom( state, ro );
			Info.Dynamic.UpdateFrom( ro );
		}

		/// <summary>情報を更新します.</summary>
		public void UpdateFrom( PELDETRO.Net.RocPlayerStateList ro )
		{
			// Same ordering for a batch: the previous states go into an array parallel to
			// PlayerStateList, index for index, before FriendList changes.
			var state	= new FriendUserState[ ro.PlayerStateList.Length ];
			for( int i = 0 ; i < ro.PlayerStateList.Length ; ++i ){
				state[ i ]	= FriendList.GetFriendUserState( ro.PlayerStateList[ i ].PlayerId );
			}

			FriendList.UpdateFrom( ro );
			Info.Static.UpdateFrom( state, ro );
			Info.Dynamic.UpdateFrom( ro );
		}

		/// <summary>情報を更新します.</summary>
		public void UpdateFrom( PELDETRO.Net.RocItunesRegistReceipt ro )
		{
			Info.Static.UpdateFrom( ro );
		}

		public void UpdateFromGainYPValue( int gainYP )
		{
			// A raw YP gain is applied directly to the Static record, without a server response
			// object.
			Info.Static.UpdateFromGainYPValue( gainYP );
		}

		/// <summary>情報を更新します.</summary>
		public void UpdateFrom( PELDETRO.Net.RocPennantPlayerSync ro )
		{
			Info.Static.UpdateFrom( ro );
		}

		/// <summary>情報を更新します.</summary>
		public void UpdateFrom( PELDETRO.Net.RocBoxGachaDrawLots ro )
		{
			Info.Static.UpdateFrom( ro );
		}

		/// <summary>情報を更新します.</summary>
		public void UpdateFrom( PELDETRO.Net.RocWriteMsgBoardCommentMulti ro )
		{
			Info.Static.UpdateFrom( ro );
		}

		/// <summary>情報を更新します.</summary>
		public void UpdateFromCommand( PELDETRO.Net.NetCommand cmd )
		{
			// Command-only updates carry no response body and go to Info.Static alone.
			Info.Static.UpdateFromCommand( cmd );
		}

		/// <summary>情報を更新します.</summary>
		public void UpdateFrom( PELDETRO.Net.RocWarehouseControl ro )
		{
			Info.Static.UpdateFrom( ro );
			CardList.UpdateFrom( ro );
		}

		/// <summary>情報を更新します.</summary>
		public void UpdateFrom( PELDETRO.Net.RocQuestUpdateStep ro )
		{
			Info.Static.UpdateFrom( ro );
		}

		/// <summary>情報を更新します.</summary>
		public void UpdateFrom( PELDETRO.Net.RocOwnerVsInfo ro )
		{
			Info.Static.UpdateFrom( ro );
		}

		/// <summary>情報を更新します.</summary>
		public void UpdateFrom( PELDETRO.Net.RocOwnerVsGame ro )
		{
			Info.Static.UpdateFrom( ro );
		}

		/// <summary>情報を更新します.</summary>
		public void UpdateFrom( PELDETRO.Net.RocPushNotificationControl ro )
		{
			Info.Static.UpdateFrom( ro );
		}

		/// <summary>情報を更新します.</summary>
		public void UpdateFrom( PELDETRO.Net.RocSelPresentCard ro )
		{
			Info.Static.UpdateFrom( ro );
		}

		/// <summary>情報を更新します.</summary>
		public void UpdateFrom( PELDETRO.Net.RocStartDash ro )
		{
			Info.Static.UpdateFrom( ro );
		}

		/// <summary>情報を更新する.</summary>
		public void UpdateFrom( PELDETRO.Net.RocGetQuestList ro )
		{
			Info.Dynamic.UpdateFrom( ro );
		}

		/// <summary>情報を更新する.</summary>
		public void UpdateFrom( PELDETRO.Net.RocCardAbilityExplosion ro )
		{
			Info.Static.UpdateFrom( ro );
			CardList.UpdateFrom( ro );
		}

		/// <summary>情報を更新する.</summary>
		public void UpdateFrom( PELDETRO.Net.RocAbExpPickupCard ro )
		{
			Info.Static.UpdateFrom( ro );
			CardList.UpdateFrom( ro );
		}

		/// <summary>情報を更新する.</summary>
		public void UpdateFrom( PELDETRO.Net.RocReleaseSkill ro )
		{
			Info.Static.UpdateFrom( ro );
			CardList.UpdateFrom( ro );
			ItemList.UpdateFrom( ro );
		}

		/// <summary>情報を更新する.</summary>
		public void UpdateFrom( PELDETRO.Net.RocStepGachaRedrawDraw ro )
		{
			Info.Static.UpdateFrom( ro );
		}

		/// <summary>情報を更新する.</summary>
		public void UpdateFrom( PELDETRO.Net.RocStepGachaBoxDraw ro )
		{
			Info.Static.UpdateFrom( ro );
		}

		/// <summary>情報を更新する.</summary>
		public void UpdateFrom( PELDETRO.Net.RocVariousResultList ro )
		{
			Info.Dynamic.UpdateFrom( ro );
		}

		/// <summary>情報を更新する.</summary>
		public void UpdateFrom( PELDETRO.Net.RocOrderSet ro )
		{
			// The set assignment record is replaced as a whole.
			OrderSetInfo.UpdateFrom( ro );
		}

		/// <summary>情報を更新する.</summary>
		public void UpdateFrom( PELDETRO.Net.RocExecOwnerTraining ro )
		{
			// Only the card list changes for this response.
			CardList.UpdateFrom( ro );
		}

		/// <summary>情報を更新する.</summary>
		public void UpdateFrom( PELDETRO.Net.RocUpgradeSkillByCoach ro )
		{
			Info.Static.UpdateFrom( ro );
			CardList.UpdateFrom( ro );
			ItemList.UpdateFrom( ro );
		}
	}
}
