/*
 * Wraps one friend record sent by the server. The constructor converts the raw state, place and
 * supported team numbers into enums once and builds the owner class object. Every other property
 * reads straight through the stored record on each access, so those values are not cached. Only
 * State can change after construction, through UpdateStateFrom.
 */
using UnityEngine;

namespace PELDETRO
{
	/// <summary>
	/// フレンド情報を管理するクラス.
	/// </summary>
    public class FriendUserInfo
    {
		private PELDETRO.Net.RocFriendInfo	m_ro;

		/// <summary>作成.</summary>
		public FriendUserInfo( PELDETRO.Net.RocFriendInfo ro )
		{
			this.m_ro	= ro;
			// State is copied out of the record so that UpdateStateFrom can change it later
			// without going through the record.
			State		= (FriendUserState)this.m_ro.State;
			Place		= (FriendUserPlace)this.m_ro.Place;
			FunTeam		= (TeamID)this.m_ro.FunTeamId;
			OwnerClass	= new OwnerVersus.OwnerVersusClassData( this.m_ro.OwnerClass );
		}

		// フレンドリストの番号.
		public int Index
		{
			get
			{
				return this.m_ro.FriendIndex;
			}
		}

		// フレンドプレイヤーの ID を返します.
		public int PlayerID
		{
			get
			{
				return this.m_ro.TargetPlayerId;
			}
		}

		// フレンド状態を返します.
		public FriendUserState State { get; private set; }

		// フレンド対戦可能状態を返します.
		public FriendUserPlace Place { get; private set; }

		// フレンドプレイヤーの球団名を返します.
		public string OwnerName
		{
			get
			{
				return this.m_ro.OwnerName;
			}
		}

		// フレンドプレイヤーのチーム名を返します.
		public string TeamName
		{
			get
			{
				return this.m_ro.TeamName;
			}
		}

		// フレンドプレイヤーのレベルを返します.
		public int Level
		{
			get
			{
				return this.m_ro.Level;
			}
		}

		// プレイヤーが応援しているチームを返します.
		public PELDETRO.TeamID FunTeam { get; private set; }

		// フレンドプレイヤーのリーダーカードの ID を返します.
		public ulong LeaderCardID
		{
			get
			{
				return this.m_ro.LeaderCardId;
			}
		}

		// フレンドプレイヤーのチーム力を返します.
		public int TeamPower
		{
			get
			{
				return this.m_ro.TeamPower;
			}
		}

		// フレンドプレイヤーの秘密スカウトを受け取った数を返します.
		public int SecretScoutCount
		{
			get
			{
				return this.m_ro.RecvScoutSpecially;
			}
		}

		// フレンドプレイヤーの最終ログイン日を返します.
		public ulong LastLoginDate
		{
			get
			{
				return this.m_ro.LastLoginDate;
			}
		}

		// フレンドプレイヤーの最終ログイン日（文字列）を返します.
		public string GetLastLoginDateStr()
		{
			// UnixTimeHelper converts the raw Unix time value and decides the string format.
			return UnixTimeHelper.UnixTimeToDateTimeString( this.m_ro.LastLoginDate );
		}

		// フレンドプレイヤーの登録日を返します.
		public ulong RegisterDate
		{
			get
			{
				return this.m_ro.RegisterDate;
			}
		}

		// フレンドプレイヤーのリーグレベルを返します.
		public int LeagueLevel
		{
			get
			{
				return this.m_ro.PennantLeagueLevel;
			}
		}

		// フレンドプレイヤーのリーグ状態を返します.
		public int PennantClass
		{
			get
			{
				return this.m_ro.PennantClass;
			}
		}

		// フレンドプレイヤーのリーグ順位を返します.
		public int PennantRank
		{
			get
			{
				return this.m_ro.PennantRanking;
			}
		}

		// フレンドプレイヤーのレイドバトルで受け取った救援回数を返します.
		public int RaidHelpedCount
		{
			get
			{
				return this.m_ro.RecvReidCount;
			}
		}

		// フレンドプレイヤーのレイドバトルで受け取った救援の送信日を返します.
		public ulong RaidLastHelpedTime
		{
			get
			{
				return this.m_ro.LastReidAttackTime;
			}
		}

		// フレンドプレイヤーの特別なチケットを受け取った数を返します.
		public int SpecialTicketCount
		{
			get
			{
				return this.m_ro.RecvAbilityExplosion;
			}
		}

		/// <summary>フレンドプレイヤーのオーナーのクラスを返します.</summary>
		public OwnerVersus.OwnerVersusClassData OwnerClass { get; private set; }

		// フレンドプレイヤーのオーナーがバーストしているかどうかを返します.
		public bool IsLeaderBurst
		{
			get
			{
				// True for any nonzero AbExpCount, false only when it is exactly 0.
				return ( this.m_ro.AbExpCount != 0 ) ? true : false;
			}
		}

		public void UpdateStateFrom( PELDETRO.Net.RocPlayerState ro )
		{
			// Sets State to Friend unconditionally. m_ro and every property that reads it stay as
			// they were.
			this.State	= FriendUserState.Friend;
		}
    }
}
