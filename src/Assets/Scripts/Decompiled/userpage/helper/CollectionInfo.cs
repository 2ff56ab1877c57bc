/*
 * Turns the server's pennant collection record into read-only views for the user page.
 * CollectionInfo splits the record into two CollectionLeagueInfo objects, built from league
 * entries 0 and 1. Each league view reads its counts from the record it holds and clamps every
 * count, and every total, into 0..9999. It also keeps a cache of CollectionPlayersInfoList objects
 * keyed by award and title type, which callers fill through SetPlayerInfoList and read back
 * through GetPlayerInfoList. CollectionPlayersInfoList wraps each server player entry in a
 * CollectionPlayerInfo and orders them by season, newest first.
 */
using System;
using PELDETRO;
using PELDETRO.Net;
using UnityEngine;
using System.Collections.Generic;

namespace PELDETRO {
public class CollectionInfo
{
	// Constructors

	public CollectionInfo( PELDETRO.Net.RocPennantCollection ro )
	{
		// Entry 0 becomes NormalLeague and entry 1 PremireLeague, so the League collection must
		// hold at least two entries.
		this.NormalLeague	= new CollectionLeagueInfo( ro.League[ 0 ] );
		this.PremireLeague	= new CollectionLeagueInfo( ro.League[ 1 ] );
	}
	
	// Properties

	public CollectionLeagueInfo NormalLeague { get; private set; }

	public CollectionLeagueInfo PremireLeague { get; private set; }
}
	
	/// <summary>
	/// Read-only view over one league's collection record, plus a per-league cache of player lists.
	/// </summary>
	public class CollectionLeagueInfo
	{
		// Types

		private const int VALUE_MAX = 9999;

		// Fields

		private PELDETRO.Net.CollectionLeagues m_ro;

		/// <summary>
		/// Keyed by the string TypesToString builds; the code here only adds entries and never
		/// replaces or removes them.
		/// </summary>
		private Dictionary<string, CollectionPlayersInfoList> m_infoDictionary = new Dictionary<string, CollectionPlayersInfoList>();
		
		// Constructors

		public CollectionLeagueInfo( PELDETRO.Net.CollectionLeagues ro )
		{
			// Only the reference is kept; each getter below reads through it on every call.
			this.m_ro	= ro;
		}
		
		public int LeaguePrizeTotal
		{
			get
			{
				// Each term is already clamped, and then the sum is clamped again. For example,
				// seven counts of 2000 sum to 14000 and are reported as 9999. Because every term
				// is at most 9999, the sum cannot overflow an int.
				return CheckMax( League1st + InterLeague1st + Ct1st + Ct2nd + Ct3rd + Cs1st + Cs2nd );
			}
		}

		public int MvpTotal
		{
			get
			{
				// Four clamped MVP counts, so the sum is at most 39996 before the final clamp.
				return CheckMax( LeagueMvp + InterLeagueMvp + CtMvp + CsMvp );
			}
		}

		public int TitleTotal
		{
			get
			{
				// Ten clamped title counts, so the sum is at most 99990 before the final clamp to
				// 9999.
				return CheckMax( TitleBattingAverage  + TitleHomeruns  + TitleRunsBatted + TitleStolenBases + TitleHits + TitleEarnedRunAverage + TitleWins + TitleStrikeouts + TitleHold + TitleSaves );
			}
		}

		// Properties
		public int League1st
		{
			get
			{
				// Negative server values come back as 0 and values above 9999 come back as 9999.
				// Every single-count getter in this class follows the same pattern.
				return CheckMax( m_ro.League1st );
			}
		}

		public int LeagueMvp
		{
			get
			{
				return CheckMax( m_ro.LeagueMvp );
			}
		}

		public int InterLeague1st
		{
			get
			{
				return CheckMax( m_ro.InterLeague1st );
 			}
		}

		public int InterLeagueMvp
		{
			get
			{
				return CheckMax( m_ro.InterLeagueMvp );
			}
		}

		public int Ct1st
		{
			get
			{
				return CheckMax( m_ro.Ct1st );
			}
		}

		public int Ct2nd
		{
			get
			{
				return CheckMax( m_ro.Ct2nd );
			}
		}

		public int Ct3rd
		{
			get
			{
				return CheckMax( m_ro.Ct3rd );
			}
		}

		public int CtMvp
		{
			get
			{
				return CheckMax( m_ro.CtMvp );
			}
		}

		public int Cs1st
		{
			get
			{
				return CheckMax( m_ro.Cs1st );
			}
		}

		public int Cs2nd
		{
			get
			{
				return CheckMax( m_ro.Cs2nd );
			}
		}

		public int CsMvp
		{
			get
			{
				return CheckMax( m_ro.CsMvp );
			}
		}

		public int TitleBattingAverage
		{
			get
			{
				return CheckMax( m_ro.TitleBattingAverage );
			}
		}

		public int TitleHomeruns
		{
			get
			{
				return CheckMax( m_ro.TitleHomeruns );
			}
		}

		public int TitleRunsBatted
		{
			get
			{
				return CheckMax( m_ro.TitleRunsBatted );
			}
		}

		public int TitleStolenBases
		{
			get
			{
				return CheckMax( m_ro.TitleStolenBases );
			}
		}

		public int TitleHits
		{
			get
			{
				return CheckMax( m_ro.TitleHits );
			}
		}

		public int TitleEarnedRunAverage
		{
			get
			{
				return CheckMax( m_ro.TitleEarnedRunAverage );
			}
		}

		public int TitleWins
		{
			get
			{
				return CheckMax( m_ro.TitleWins );
			}
		}

		public int TitleStrikeouts
		{
			get
			{
				return CheckMax( m_ro.TitleStrikeouts );
			}
		}

		public int TitleHold
		{
			get
			{
				return CheckMax( m_ro.TitleHold );
			}
		}

		public int TitleSaves
		{
			get
			{
				return CheckMax( m_ro.TitleSaves );
			}
		}

		// Methods

		public CollectionPlayersInfoList GetPlayerInfoList( UserPageHelper.AwardType award, UserPageHelper.TitleType title )
		{
			// The key is the award enum name and the title enum name joined by an underscore, so
			// each pair maps to one cache slot.
			string key = TypesToString( award, title );

			if ( !m_infoDictionary.ContainsKey( key ) )
			{
				// Returns null when no list was set for this pair, so callers must check the
				// result before using it.
				return null;
			}

			return m_infoDictionary[ key ];
		}

		public void SetPlayerInfoList( CollectionPlayersInfoList data, UserPageHelper.AwardType award, UserPageHelper.TitleType title )
		{
			string key = TypesToString( award, title );

			// Dictionary.Add throws ArgumentException if this pair is already stored, so each pair
			// can be set only once per league object.
			m_infoDictionary.Add( key, data );
		}

		private string TypesToString( UserPageHelper.AwardType award, UserPageHelper.TitleType title )
		{
			return award.ToString() + "_" + title.ToString();
		}

		private int CheckMax( int value )
		{
			// Mathf.Clamp keeps the value within 0..VALUE_MAX inclusive.
			return Mathf.Clamp( value, 0, VALUE_MAX );
		}
	}

	/// <summary>
	/// Player list for one league, award and title combination, with the entries sorted by season.
	/// </summary>
	public class CollectionPlayersInfoList
	{
		// Constructors

		public CollectionPlayersInfoList( PELDETRO.Net.RocPennantPlayersCollection ro, UserPageHelper.LeagueType league, UserPageHelper.AwardType award, UserPageHelper.TitleType title )
		{
			this.LeagueType = league;
			this.AwardType = award;
			this.TitleType = title;

			// An empty Players array yields an empty List, not null.
			int count = ro.Players.Length;

			this.List = new CollectionPlayerInfo[count];

			for ( int i = 0; i < count; ++i )
			{
				this.List[i] = new CollectionPlayerInfo( ro.Players[i] );
			}

			// The comparison compares y with x, which sorts by SeasonNum descending: seasons 3, 5,
			// 4 end up as 5, 4, 3. Array.Sort is not stable, so entries that share a season can
			// come out in any order.
			System.Array.Sort( this.List, ( x, y ) => y.SeasonNum.CompareTo( x.SeasonNum ) );
		}
		
		// Properties

		public UserPageHelper.LeagueType LeagueType { get; private set; }

		public UserPageHelper.AwardType AwardType { get; private set; }

		public UserPageHelper.TitleType TitleType { get; private set; }

		public CollectionPlayerInfo[] List { get; private set; }
	}

	/// <summary>
	/// Wraps one award player entry from the server.
	/// </summary>
	public class CollectionPlayerInfo
	{
		// Fields

		private PELDETRO.Net.AwardPlayers m_ro;

		
		// Constructors
		
		public CollectionPlayerInfo( PELDETRO.Net.AwardPlayers ro )
		{
			this.m_ro	= ro;
			// The PlayerCard is built once, here, from the card id. All other values are read
			// through m_ro on each access.
			this.Player = new PlayerCard( m_ro.CardId );
		}
		
		// Properties
		
		public int SeasonNum
		{
			get
			{
				return m_ro.SeasonNum;
			}
		}

		/// <summary>
		/// Value00 to Value04 are passed through unclamped, unlike the league counts.
		/// </summary>
		public int Value00
		{
			get
			{
				return this.m_ro.Value00;
			}
		}

		public int Value01
		{
			get
			{
				return this.m_ro.Value01;
			}
		}
		
		public int Value02
		{
			get
			{
				return this.m_ro.Value02;
			}
		}

		public int Value03
		{
			get
			{
				return this.m_ro.Value03;
			}
		}

		public int Value04
		{
			get
			{
				return this.m_ro.Value04;
			}
		}

		public PlayerCard Player { get; private set; }
	}
}
