/*
 * Holds every owned card in one array, and builds the team and warehouse views from it on each
 * read by filtering on IsInWareHouse. Each server response type has its own UpdateFrom overload
 * that adds, replaces or removes cards in that array. Every newly built card is wired to
 * DidChangeCardInfo, so later edits to it refresh the team. A TeamSet built by GetTeamSet is
 * cached and re-synced through UpdateFrom(this) after most changes. Three TeamColor slots are
 * kept, addressed by the set source index.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using PELDETRO.Net;

namespace PELDETRO {
	public class CardList {
		/// <summary>
		/// Team and warehouse cards alike live here; every update overload replaces this array or
		/// edits its entries.
		/// </summary>
		private OwnPlayerCard[] m_cardListAll;
		/// <summary>
		/// Indexed by SetSourceType.ToSourceIndex(). The constructor sizes it to three and it is
		/// never reallocated, so Clear only empties the entries.
		/// </summary>
		private TeamColor[] m_teamColorList;
		/// <summary>
		/// Null until GetTeamSet is called, and again after Clear; while it is null, the update
		/// handlers skip the team resync.
		/// </summary>
		private TeamSet m_teamSet;
		public OwnPlayerCard[] List {
			get {
				// Builds a new array on every read, keeping the order of m_cardListAll.
				return Array.FindAll( m_cardListAll, i => !i.IsInWareHouse );
			}
		}
		public OwnPlayerCard[] ListOfWarehouse {
			get {
				return Array.FindAll( m_cardListAll, i => i.IsInWareHouse );
			}
		}
		public OwnPlayerCard[] ListAll {
			get {
				// Returns the backing array itself, so writing into it changes this list's state
				// directly.
				return m_cardListAll;
			}
		}
		public bool IsChanged {
			get {
				// True when at least one card, team or warehouse, reports a change; an empty
				// collection gives false.
				return Array.Find(m_cardListAll, (i => i.IsChanged)) != null;
			}
		}
		public bool IsExistWarehouse {
			// Set only after a warehouse response has been merged, and reset by Clear.
			get;
			private set;
		}
		/// <summary>
		/// RevertEdit turns this off while it resets cards, so the cards' change events do not
		/// resync the team once per card; a single UpdateTeam follows instead.
		/// </summary>
		private bool m_bEnableChangeCardInfoEvent = true;

		public CardList() {
			// The three colour slots are created once here and reused; Clear then starts the card
			// array and flags empty.
			m_teamColorList = new TeamColor[] { new TeamColor(), new TeamColor(), new TeamColor() };
			Clear();
		}

		public void Clear() {
			m_cardListAll = new OwnPlayerCard[0];			
			IsExistWarehouse = false;
			m_teamSet = null;
			foreach ( var color in m_teamColorList ) {
				color.Clear();
			}
		}

		public TeamSet GetTeamSet( TeamSet.SetSourceType sourceType ) {
			// The cached set is reused only for the same source type. Asking for another type
			// replaces the cache, so a caller still holding the old set no longer gets resyncs.
			if ( m_teamSet != null && m_teamSet.NowSetSourceType == sourceType ) {
				return m_teamSet;
			}
			m_teamSet = new TeamSet( this, sourceType );
			return m_teamSet;
		}

		private void UpdateTeam() {
			if ( m_teamSet != null ) {
				m_teamSet.UpdateFrom( this );
			}
		}

		public TeamColor GetTeamColor( TeamSet.SetSourceType sourceType ) {
			return m_teamColorList[ sourceType.ToSourceIndex() ];
		}

		public void ClearPrevTeamColor() {
			for ( int i = 0; i < m_teamColorList.Length; i++ ) {
				m_teamColorList[i].ClearPrev();
			}
		}

		public OwnPlayerCard[] GetChangePlayers( OwnPlayerCard target ) {
			// Excludes the target itself (matched by Index), position-locked cards and warehouse
			// cards, and requires both positions to accept the swap in each direction.
			return Array.FindAll( List, i => i.Index != target.Index && !i.IsPosLock && target.Position.IsValidChange(i) && i.Position.IsValidChange(target) );
		}

		public void ChangePosition( OwnPlayerCard source, OwnPlayerCard dest ) {
			source.ChangePosition( dest );
			UpdateTeam();
		}

		/// <summary>
		/// Does nothing before a team set exists. Each team card is pointed at the current set
		/// source before reverting, and isTypePitcher is passed as false.
		/// </summary>
		public void RevertEdit() {
			if ( m_teamSet == null ) {
				return;
			}
			m_bEnableChangeCardInfoEvent = false;
			bool isTypePitcher = false;
			foreach ( var card in List ) {
				card.SetSourceIndex = m_teamSet.NowSetSourceType.ToSourceIndex();
				card.RevertEdit( isTypePitcher );
			}
			m_bEnableChangeCardInfoEvent = true;
			UpdateTeam();
		}
		
		public int GetPrevMemberAbility( PlayerAbility ability, bool isTypePitcher ) {
			// Only team cards that hold a position count, narrowed to pitchers or to fielders. The
			// ordering does not change the sum, and with no matching member the result is 0.
			var qu = List.Where( card => card.Position != TeamSet.Position.None ).OrderBy( card => (int)card.Position );
			OwnPlayerCard[] members = qu.ToArray();
			if ( isTypePitcher ) {
				members = Array.FindAll(members, i => i.IsTypePitcher);
			} else {
				members = Array.FindAll(members, i => i.IsTypeFielder);
			}
			int val = 0;
			foreach ( OwnPlayerCard member in members ) {
				val += member.GetAbility( ability );
			}
			return val;
		}

		public OwnPlayerCard LeaderCard {
			get {
				// Null when no team card is flagged as leader; warehouse cards are not searched.
				return Array.Find( List, i => i.IsLeader );
			}
		}
		
		public void ApplyRecommend() {
			if ( m_teamSet != null ) {
				m_teamSet.UpdateFrom( this );
			}
		}

		public void UpdateFromTutorialTeamEdit() {
			foreach ( var card in m_cardListAll ) {
				card.UpdateFromTutorialTeamEdit();
			}
		}

		#region UpdateFrom
		/// <summary>
		/// Rebuilds every team card from the response but keeps the warehouse cards already held,
		/// placing team cards first in the new array. Colour slots are refreshed by position i, so
		/// ro.TeamColors must hold at most three entries.
		/// </summary>
		public void UpdateFrom( RocCardList ro ) {
			var nowCards =
				from i in ro.CardList
				select CreateOwnPlayerCard( i );
			// ListOfWarehouse is evaluated here, before m_cardListAll is reassigned below, so it
			// still yields the old warehouse cards.
			var settingWarehouse =
				from i in ListOfWarehouse
				select i;
			m_cardListAll = nowCards.Concat( settingWarehouse ).ToArray();

			for ( int i = 0; i < ro.TeamColors.Length; i++ ) {
				m_teamColorList[i].UpdateFrom( ro.TeamColors[i].TeamColors );
			}

			if ( m_teamSet != null ) {
				m_teamSet.UpdateFrom( this );
			}
		}

		private OwnPlayerCard CreateOwnPlayerCard( RocCard ro ) {
			// Each card added by the update handlers is built through here, so its DidChangeEvent
			// reaches DidChangeCardInfo.
			var card = new OwnPlayerCard( ro );
			card.DidChangeEvent += DidChangeCardInfo;
			return card;
		}

		/// <summary>
		/// Reads the pennant record from the card being replaced before building the new card, then
		/// copies it across so the record survives the rebuild.
		/// </summary>
		private OwnPlayerCard CreateOwnPlayerCardAndCopyPennantRecord( RocCard ro, OwnPlayerCard srcCard ) {
			var pennmant = srcCard.PennantRecord;
			var card = CreateOwnPlayerCard(ro);
			card.PennantRecord.UpdateFrom(pennmant);
			return card;
		}

		/// <summary>
		/// Appends the response's cards after those already held and marks the warehouse as loaded.
		/// </summary>
		public void UpdateFrom( RocWarehouseList ro ) {
			var newCards =
				from i in ro.CardList
				select CreateOwnPlayerCard( i );
			m_cardListAll = ( from i in m_cardListAll
							  select i ).Concat( newCards ).ToArray();

			IsExistWarehouse = true;
			if ( m_teamSet != null ) {
				m_teamSet.UpdateFrom( this );
			}
		}

		public void UpdateOfAddCard( RocCard[] roList ) {
            // Copies the existing cards first and places the new ones after them; an empty roList
            // still rebuilds the array and resyncs the team.
            OwnPlayerCard[] newList = new OwnPlayerCard[m_cardListAll.Length + roList.Length];
            m_cardListAll.CopyTo( newList, 0 );

            for ( int i = 0; i < roList.Length; i++ ) {
                newList[m_cardListAll.Length + i] = CreateOwnPlayerCard( roList[i] );
            }

            m_cardListAll = newList;
            if ( m_teamSet != null ) {
                m_teamSet.UpdateFrom( this );
            }
		}

		/// <summary>
		/// Updates the listed cards in place, matched by Index. The colour refresh uses the slot
		/// for ReqApiUpdateOrder.TargetSourceType rather than the cached set's type, and it is
		/// skipped when no team set exists.
		/// </summary>
		public void UpdateFrom( RocOrderedCardList ro ) {
			foreach ( var i in ro.CardList ) {
				Array.Find( m_cardListAll, card => card.Index == i.CardIndex ).UpdateFrom( i );
			}
			if ( m_teamSet == null ) {
				return;
			}
			m_teamColorList[ ReqApiUpdateOrder.TargetSourceType.ToSourceIndex() ].UpdateFrom( ro.TeamColors );
			m_teamSet.UpdateFrom( this );
		}

		public void UpdateFrom( RocTutorialOrderedCardList ro ) {
			foreach ( var i in ro.CardList ) {
				Array.Find( m_cardListAll, card => card.Index == i.CardIndex ).UpdateFrom( i );
			}
			if ( m_teamSet == null ) {
				return;
			}

			// Unlike the ordered-list handler, this refreshes all colour slots, and it still only
			// runs when a team set exists.
			for ( int i = 0; i < ro.TeamColors.Length; i++ ) {
				m_teamColorList[ i ].UpdateFrom( ro.TeamColors[ i ].TeamColors );
			}
			m_teamSet.UpdateFrom( this );
		}
		
		public void UpdateFrom( RocLeaderCard ro ) {
			// The new leader and the former leader are both updated from the same response; no
			// team resync follows.
			Array.Find( m_cardListAll, i => i.Index == ro.LeaderCardIndex ).UpdateFrom( ro );
			Array.Find( m_cardListAll, i => i.Index == ro.NotLeaderCardIndex ).UpdateFrom( ro );

			for ( int i = 0; i < ro.TeamColors.Length; i++ ) {
				m_teamColorList[ i ].UpdateFrom( ro.TeamColors[i].TeamColors );
			}
		}

		public void UpdateFrom( RocSellCard ro ) {
			var setting = new List<OwnPlayerCard>( m_cardListAll );
			// Drops each card whose Index appears in ro.CardIndexes; indexes not held are ignored.
			// Example: held indexes 1, 2, 3 with CardIndexes {2, 9} leave 1, 3.
			setting.RemoveAll( obj =>
				Array.FindIndex( ro.CardIndexes, i => i == obj.Index ) >= 0 );
			m_cardListAll = setting.ToArray();

			if ( m_teamSet != null ) {
				m_teamSet.UpdateFrom( this );
			}
		}

		public void UpdateFrom( RocProtectCard ro ) {
			Array.Find( m_cardListAll, i => i.Index == ro.CardIndex ).UpdateFrom( ro );
		}


		public void UpdateFrom( RocFowardInning ro ) {
			List<OwnPlayerCard> newCardList = new List<OwnPlayerCard>();
			foreach ( var card in m_cardListAll ) {
				newCardList.Add( card );
			}
			// Existing cards keep their order, and cards granted by the event are appended in
			// response order.
			foreach ( var card in ro.EventGetCard ) {
				newCardList.Add( CreateOwnPlayerCard( card ) );
			}
			m_cardListAll = newCardList.ToArray();
			
			if ( m_teamSet != null ) {
				m_teamSet.UpdateFrom( this );
			}
		}
		
		public void UpdateFrom( RocForwardPassedGame ro ) {
			List<OwnPlayerCard> newCardList = new List<OwnPlayerCard>();
			foreach ( var card in m_cardListAll ) {
				newCardList.Add( card );
			}
			foreach ( var card in ro.Cards ) {
				newCardList.Add( CreateOwnPlayerCard( card ) );
			}
			m_cardListAll = newCardList.ToArray();

			if ( m_teamSet != null ) {
				m_teamSet.UpdateFrom( this );
			}
		}
		
		public void UpdateFrom( RocUpgradeCardByCard ro ) {
			var newList = new List<OwnPlayerCard>();
			{
				foreach ( var card in m_cardListAll ) {
					var i = card;
					// First drops the consumed target cards, then rebuilds each upgraded card in
					// its array slot. The second step searches newList, so an upgraded card must
					// not also be a target.
					if ( Array.FindIndex( ro.TargetCardIndexes, idx => idx == i.Index ) < 0 ) {
						newList.Add( i );
					}
				}
			}
			{
				foreach ( var card in ro.CardList ) {
					int archIndex = newList.FindIndex(i => i.Index == card.CardIndex);
					newList[archIndex] = CreateOwnPlayerCardAndCopyPennantRecord(card, newList[archIndex]);
				}
			}			
			
			m_cardListAll = newList.ToArray();
			if ( m_teamSet != null ) {
				m_teamSet.UpdateFrom( this );
			}
		}

		public void UpdateFrom( RocUpgradeCardByCoach ro ) {
			foreach ( var card in ro.CardList ) {
				var archIndex = Array.FindIndex(m_cardListAll, i => i.Index == card.CardIndex);
				m_cardListAll[archIndex] = CreateOwnPlayerCardAndCopyPennantRecord(card, m_cardListAll[archIndex]);
			}
			
			if ( m_teamSet != null) {
				m_teamSet.UpdateFrom( this );
			}
		}
		
		public void UpdateFrom( RocLimitUpgradeByCard ro ) {
			var list = new List<OwnPlayerCard>();
			foreach ( var card in m_cardListAll ) {
				// In one pass, the card matching CardList[0] is rebuilt with its pennant record
				// and the card at TargetCardIndex is dropped. If both indexes are equal, the first
				// branch wins and the card is kept.
				if (card.Index == ro.CardList[0].CardIndex) {
					list.Add( CreateOwnPlayerCardAndCopyPennantRecord( ro.CardList[0], card ));
				} else if (card.Index != ro.TargetCardIndex) {
					list.Add( card );	
				}
			}
			m_cardListAll = list.ToArray();
			if ( m_teamSet != null ) {
				m_teamSet.UpdateFrom( this );
			}
		}
		
		public void UpdateFrom( RocLimitUpgradeBySv ro ) {
			var archIndex = Array.FindIndex(m_cardListAll, i => i.Index == ro.CardList[0].CardIndex);
			m_cardListAll[archIndex] = CreateOwnPlayerCardAndCopyPennantRecord(ro.CardList[0], m_cardListAll[archIndex]);

			if ( m_teamSet != null ) {
				m_teamSet.UpdateFrom( this );
			}
		}

		public void UpdateFrom( RocSpecialUpgrade ro ) {
			// 特別強化で多選手の追加は非対応です
			// 消滅は差し替え
			// 引きは消滅処理しない
			{
				// The new card takes over the array slot of RemovedCardIndex. No pennant record is
				// copied, unlike the other upgrade handlers.
				var archIndex = Array.FindIndex(m_cardListAll, i => i.Index == ro.RemovedCardIndex);
				m_cardListAll[archIndex] = CreateOwnPlayerCard(ro.CardList[0]);
			}
			if ( m_teamSet != null ) {
				m_teamSet.UpdateFrom( this );
			}
		}
		
		public void UpdateFrom( RocInheritSkill ro ) {
			var newList = new List<OwnPlayerCard>();
			// 消滅する選手の削除
			foreach ( var card in m_cardListAll ) {
				// Same single pass as the limit upgrade: Cards[0] is rebuilt, and TargetCardIndex
				// is removed.
				if (card.Index == ro.Cards[0].CardIndex) {
					newList.Add( CreateOwnPlayerCardAndCopyPennantRecord( ro.Cards[0], card ) );
				} else if (card.Index != ro.TargetCardIndex) {
					newList.Add( card );
				}
			}
			m_cardListAll = newList.ToArray();
			if ( m_teamSet != null ) {
				m_teamSet.UpdateFrom( this );
			}
		}
		
		public void UpdateFrom( RocUpgradeSkill ro ) {
			var newList = new List<OwnPlayerCard>();
			// 変更前の選手の削除
			foreach ( var card in m_cardListAll ) {
				if (card.Index == ro.Cards[0].CardIndex) {
					newList.Add( CreateOwnPlayerCardAndCopyPennantRecord( ro.Cards[0], card ) );
				} else if (card.Index != ro.TargetCardIndex) {
					newList.Add( card );
				}
			}
			m_cardListAll = newList.ToArray();
			if ( m_teamSet != null ) {
				m_teamSet.UpdateFrom( this );
			}
		}
		
		public void UpdateFrom( RocGainPresentInfo ro ) {
			// Present gains and special scouts both append through UpdateOfAddCard, which also
			// resyncs the team.
			UpdateOfAddCard( ro.AddCardList );
		}

		public void UpdateFrom( RocExecSpecialScout ro ) {
			UpdateOfAddCard( ro.CardList );
		}

		public void UpdateFrom( RocWarehouseControl ro ) {
			foreach ( var index in ro.ControlCardList ) {
				// Indexes not held are skipped, and no team resync follows.
				var card = Array.Find( m_cardListAll, i => i.Index == index );
				if ( card != null ) {
					card.UpdateFrom( ro );
				}
			}
		}

		public void UpdateFrom( RocCardAbilityExplosion ro ) {
			// Only the card matching the first response entry is rebuilt, keeping its slot and
			// pennant record; all other cards pass through unchanged.
			var archIndex = ro.CardList[0].CardIndex;
			var list = new List<OwnPlayerCard>();
			foreach ( var card in m_cardListAll ) {
				if ( card.Index == archIndex ) {
					list.Add( CreateOwnPlayerCardAndCopyPennantRecord( ro.CardList[0], card ));
				} else {
					list.Add( card );
				}
			}
			m_cardListAll = list.ToArray();
			
			// 消滅
			if ( ro.ExecType == 1 && ro.Result == 0 ) {
				foreach ( var card in m_cardListAll ) {
					card.ClearBurstProtect();
				}
			}
			
			if ( m_teamSet != null ) {
				m_teamSet.UpdateFrom( this );
			}
		}

		public void UpdateFrom( RocAbExpPickupCard ro ) {
			// Burst protection is cleared on all cards before the listed cards are rebuilt;
			// unknown indexes are skipped, and no team resync follows.
			foreach ( var m_cardAll in m_cardListAll ) {
               m_cardAll.ClearBurstProtect();
            }
			
			foreach ( var card in ro.CardList ) {
				int archIndex = Array.FindIndex( m_cardListAll, i => i.Index == card.CardIndex );
				if ( archIndex != -1 ) {
					m_cardListAll[ archIndex ] = 
						CreateOwnPlayerCardAndCopyPennantRecord(card, m_cardListAll[ archIndex ]);
				}
			}
		}

		public void UpdateFrom( RocReleaseSkill ro ) {
			OwnPlayerCard card = Array.Find( m_cardListAll, i => i.Index == ro.TargetCardIndex );
			if ( card == null ) {
				return;
			}

			card.SkillList.UpdateFrom( ro );
		}

		public void UpdateFrom( RocExecOwnerTraining ro ) {
			var card = new PlayerCard( ro.CardList.CardId );
			// Acts only when the trained card's rarity is UltraStar. Every held card sharing that
			// ID, not Index, is rebuilt from the one response card, so several copies can take the
			// same data.
			if ( card.RarityRaw != CardRarityRaw.UltraStar ) {
				return;
			}
			var id = card.ID;

			var list = new List<OwnPlayerCard>();
			foreach ( var i in m_cardListAll ) {
				if ( i.ID == id ) {
					list.Add( CreateOwnPlayerCardAndCopyPennantRecord(ro.CardList, i) );
				} else {
					list.Add(i);
				}
			}

			m_cardListAll = list.ToArray();
			if ( m_teamSet != null ) {
				m_teamSet.UpdateFrom( this );
			}
		}

		public void UpdateFrom( RocUpgradeSkillByCoach ro ) {
			foreach ( var card in ro.CardList ) {
				var archIndex = Array.FindIndex(m_cardListAll, i => i.Index == card.CardIndex);
				m_cardListAll[archIndex] = CreateOwnPlayerCardAndCopyPennantRecord(card, m_cardListAll[archIndex]);
			}
			
			if ( m_teamSet != null ) {
				m_teamSet.UpdateFrom( this );
			}
		}

		#endregion
		
		#region events

		private void DidChangeCardInfo( OwnPlayerCard card ) {
			// Handles every created card's DidChangeEvent by resyncing the whole team, unless no
			// team set exists or RevertEdit has suppressed the event.
			if ( m_teamSet == null || !m_bEnableChangeCardInfoEvent ) {
				return;
			}
			m_teamSet.UpdateFrom( this );
		}

		#endregion
	}
}
