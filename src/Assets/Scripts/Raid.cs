/*
 * Wraps server raid records as read-only views. RaidInfo looks up the rival team's parameters and
 * name by template id when it is built, picks the owner's display name, and takes the last-helped
 * time from the local friend list. Its won, lost and active states and its remaining time are
 * worked out on each read from rival points and server time. RaidUserInfo exposes one
 * participant's entry, and RaidTeamIDExt maps a team id to a logo sprite name.
 */
using UnityEngine;
using PELDETRO.Net;

namespace PELDETRO.Raid
{
	public class RaidInfo
	{
		private RocRaidInfo m_ro;
		private Tm_npc_team_control_list m_teamParam;
		public RaidInfo( RocRaidInfo ro ) { m_ro = ro ; 
			m_teamParam = YTSParams.GetNpcTeamInfo( ro.RivalTemplateId );
			var teamName= YTSParams.GetNpcTeamName( ro.RivalTemplateId );
			// If either lookup fails the constructor stops here, leaving RivalTeam at its default,
			// RivalTeamName and OwnerName null and RivalTeamPower and LastAttackTime 0.
			if( m_teamParam == null || teamName == null ) return;
			RivalTeam = (RaidTeamID)m_teamParam.pb_team_id;
			RivalTeamName = teamName.npc_team_name;
			RivalTeamPower = m_teamParam.team_value;

			var myUser = YTSApp.SharedInstance.MyUser;
			// For the player's own raid the locally held owner name is used instead of the name
			// the server sent.
			if( m_ro.OwnerPlayerId == myUser.Info.Static.PlayerId ) {
				OwnerName = myUser.Info.Static.OwnerName;
			} else {
				OwnerName = m_ro.OwnerPlayerName;
			}

			LastAttackTime = 0;
			// Stays 0 when the raid owner is not in the friend list, which includes the player's
			// own raid.
			var attacker = System.Array.Find( myUser.FriendList.List, i => i.PlayerID == m_ro.OwnerPlayerId );
			if( attacker != null ) LastAttackTime = attacker.RaidLastHelpedTime;
		}
		
		public int RaidID { get { return  m_ro.RaidId; } }
		public int RaidTemplateID { get { return  m_ro.RaidTemplateId; } }

		public int RivalID { get { return  m_ro.RivalTemplateId; } }
		public RaidTeamID  RivalTeam { get; private set; } 
		public string RivalTeamName { get; private set; }
		public int RivalTeamLevel { get { return m_teamParam.lv; } }
		public int RivalTeamPower { get; private set; }
		public PlayerAbilityRank  RivalRank { get { return TeamSet.GetRankTotal( RivalTeamPower ); } }
		public int RivalPointNow { get { return  m_ro.RivalPointNow; } }
		public int RivalPointMax { get { return  m_ro.RivalPointMax; } }
		/// <summary>
		/// Fraction of rival points left, e.g. 250 of 1000 gives 0.25; a zero maximum yields
		/// Infinity or NaN rather than an exception.
		/// </summary>
		public float RivalPointPercent { get { return (float)m_ro.RivalPointNow / (float)m_ro.RivalPointMax; } }

		public int OwnerID { get { return m_ro.OwnerPlayerId; } }
		public string OwnerName { get; private set; }
		
		public int HelpedCount { get { return m_ro.RecvReidCount; } }

		public ulong LastAttackTime { get; private set; }
		
		/// <summary>
		/// Won is checked first: points at 0 count as a win even after time runs out, lost needs
		/// points left and no time, and active is neither.
		/// </summary>
		public bool IsActive { get { return ! IsWon && ! IsLost ; } }
		public bool IsWon { get { return RivalPointNow == 0 ; } }
		public bool IsLost { get { return ! IsWon && RemainingTime <= 0; } }

		/// <summary>
		/// Integer division truncates, e.g. a server value of 1550 gives 15.
		/// </summary>
		public int ContributionRate { get { return m_ro.RaidContributionRate / 100; } }
		public ulong ContributionTime { get { return m_ro.RaidContributionTime; } }
		public int SPBoostRate { get { return m_ro.RaidSpRate / 100; } }
		public ulong SPBoostTime { get { return m_ro.RaidSpTime; } }

		public int ReliefCount { get { return m_ro.ReliefCount; } }

		public bool IsSelfRaid { get { return OwnerID == YTSApp.SharedInstance.MyUser.Info.Static.PlayerId; } }

		/// <summary>
		/// The clamp is needed because subtracting ulong values would wrap, e.g. EndDate 1000 at
		/// server time 1200 gives 0 instead of a huge number.
		/// </summary>
		public ulong RemainingTime { get { 
			if( m_ro.EndDate < YTSNetManager.SharedInstance.ServerTime ) return 0;
				return m_ro.EndDate - YTSNetManager.SharedInstance.ServerTime;	
			} }
	}
	public static class RaidTeamIDExt
	{
		/// <summary>
		/// Team id 3 gives "Logo_3".
		/// </summary>
		public static string ToSpriteNameOfLogoS( this RaidTeamID t ) { return "Logo_" + (int)t ; } 
	}
	
	public class RaidUserInfo
	{
		RocRaidEntryInfo m_ro;
		
		public RaidUserInfo( RocRaidEntryInfo ro ) { m_ro = ro ; 
			OwnerClass = new PELDETRO.OwnerVersus.OwnerVersusClassData( m_ro.OwnerClass );
		}
		public int PlayerID { get { return m_ro.PlayerId; } }
		public string OwnerName { get { return m_ro.OwnerName; } }
		public string TeamName { get { return m_ro.TeamName; } }
		public int TeamLevel { get { return m_ro.TeamLevel; } }
		public int LeagueLv { get { return m_ro.PennantLeagueLevel; } }
		public int TeamPower  { get { return  m_ro.TeamPower; } }
		public PlayerAbilityRank TeamRank { get { return TeamSet.GetRankTotal( TeamPower ); } }
		public ulong LeaderCardID { get { return m_ro.LeaderCardId; } }
		public int DamageTotal { get { return m_ro.AttackRivalPoint; } }
		public int AttackCount { get { return m_ro.AttackRivalCount; } }
		
		/// <summary>
		/// True whenever AbExpCount is nonzero.
		/// </summary>
		public bool IsLeaderBurst { get { return ! ( m_ro.AbExpCount == 0 ); } }

		public PELDETRO.OwnerVersus.OwnerVersusClassData OwnerClass { get; private set; }
		
		/// <summary>
		/// Shows "-" for a league level of 0 or below.
		/// </summary>
		public string GetStrLeagueLv() { return LeagueLv > 0 ? LeagueLv.ToString() : "-" ; }
	}
}
