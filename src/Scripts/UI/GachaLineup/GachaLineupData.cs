/*
 * Builds the data for a gacha's lineup screen. The constructor starts two asynchronous coroutines
 * on one coroutine object. The first merges the lineup entries into one row per player and season,
 * then sorts them; the second picks the featured cards. Callers poll IsSet until both flags are
 * true. A team filter swaps Lineup for a subset of the full list and rebuilds the featured cards,
 * and a reset restores the full list. BaseArray loads and caches the entries by lineup type; Box
 * yields none.
 */
using CielaSpike;

using PELDETRO.Net;
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

using PELDETRO;

namespace PELDETRO.GachaLineup
{
	public class GachaLineupData
	{
		private GachaLineupListData[] m_lineupAllData;
		private GachaLineupListData[] m_lineupData;
		private OwnPlayerCard[] m_featuredData;

		private MCCoroutineObject m_corotineObj;

		private int m_filterTeamID = -1;
		private int m_nowGachaID;
		private GachaLineupType m_nowGachaType;
		private int m_stepCnt;

		private IGachaLineup[] m_baseArray;

		/// <summary>
		/// Priority of the Legends team, set in every constructor. TeamIDComarison uses it to place
		/// that team before all others.
		/// </summary>
		private static int TeamLegendPriority;

		public GachaLineupData(GachaLineupType type, int gachaID, int step)
		{
			m_nowGachaType = type;
			m_nowGachaID = gachaID;
			m_stepCnt = step;
				
			TeamLegendPriority = TeamID.Legends.GetPriority();
			IsSetLineup = false;
			IsSetFeaturedLineup = false;

			m_corotineObj = MCCoroutineObject.Create();
			// Each coroutine ends with Ninja.JumpToUnity before storing its results and setting
			// its flag.
			m_corotineObj.StartCoroutineAsync(SetLineup(gachaID));
			m_corotineObj.StartCoroutineAsync(SetFeaturedLineup(gachaID));
		}
		
		public int GachaID
		{
			get { return m_nowGachaID; }
		}
		
		/// <summary>
		/// -1 means no team filter.
		/// </summary>
		public bool IsFiltaring
		{
			get { return m_filterTeamID >= 0; }
		}
		
		public bool IsSet
		{
			get { return IsSetLineup && IsSetFeaturedLineup; }
		}
		
		public bool IsSetFeaturedLineup
		{
			get;
			private set;
		}
		
		public bool IsSetLineup
		{
			get;
			private set;
		}
		
		public string URL
		{
			get
			{
				switch (m_nowGachaType)
				{
					case GachaLineupType.Normal:
					{
						var url = YTSParams.GetGachaInfo(m_nowGachaID);
						if (null == url) return null;
						return url.url;
					}
					case GachaLineupType.Box:
						return null;
					case GachaLineupType.StepUp:
					{
						var url = YTSParams.GetStepUpGachaControl(m_nowGachaID, m_stepCnt);
						if (null == url) return null;
						return url.url;
					}
					default:
						return null;
				}
			}
		}
		
		public GachaLineupListData[] Lineup
		{
			get { return m_lineupData; }
		}
		
		private IEnumerator SetLineup(int gachaID)
		{
			if (null == BaseArray) yield break;
			
			List<GachaLineupListData> preLineup = new List<GachaLineupListData>();

			foreach (var baseData in BaseArray)
			{
				var gachaLineupListItem = new GachaLineupListData(baseData);
				
				if (gachaLineupListItem.IsImpossible)
					continue;

				// Entries for the same player and season merge into the first row. That row gains
				// the new rarity bit and that rarity's effect, so one row can stand for several
				// rarities.
				var existing = preLineup.Find(i => i.PersonalID.Equals(gachaLineupListItem.PersonalID) && i.SeasonVer.Equals(gachaLineupListItem.SeasonVer));
				if (null != existing)
				{
					existing.UpdateRarityAndEffectID(gachaLineupListItem.Rarity, baseData.SpecialEffectID);
				}
				else
				{
					preLineup.Add(gachaLineupListItem);
				}
			}

			yield return Ninja.JumpToUnity;
			m_corotineObj.StartCoroutineAsync(GachaLineupSort(preLineup));			
		}
		
		private IEnumerator GachaLineupSort(List<GachaLineupListData> list)
		{				
			// Sort order: team priority with Legends first, then higher LineupRarity mask, then
			// higher cost, then ascending PersonalID. Because LineupRarity is a bit mask, a row
			// with only rarity 2 (mask 4) sorts before a row with rarities 0 and 1 (mask 3).
			list.Sort((x, y) =>
			{
				int teamSort = TeamIDComarison(x.TeamPriority, y.TeamPriority);
				if (teamSort == 0)
				{
					int raritySort = y.LineupRarity - x.LineupRarity;
					if (raritySort == 0)
					{
						int costSort = y.Cost - x.Cost;
						if (costSort == 0)
						{
							return x.PersonalID - y.PersonalID;
						}
						else
						{
							return costSort;
						}
					}
					else
					{
						return raritySort;
					}
				}
				else
				{
					return teamSort;
				}
			});

			yield return null;
			
			// Rows of the same player with a different season are pulled up to sit after the first
			// such row. For example, A1, B, A2 becomes A1, A2, B: inserting at i+1 shifts the
			// original to j+1, which is then removed.
			for (int i = 0; i < list.Count - 1; i++)
			{
				for (int j = i + 1; j < list.Count; j++)
				{
					if (list[i].PersonalID == list[j].PersonalID && list[i].SeasonVer != list[j].SeasonVer)
					{
						list.Insert(i + 1, list[j]);
						list.RemoveAt(j + 1);
						break;
					}
				}
			}
						
			yield return Ninja.JumpToUnity;
			
			m_lineupData = list.ToArray();
			
			// Only the first unfiltered build becomes the full list that later filters and resets
			// draw from.
			if (null == m_lineupAllData && m_filterTeamID == -1)
			{
				m_lineupAllData = m_lineupData;
			}

			IsSetLineup = true;
		}
		
		public OwnPlayerCard[] FeaturedLineup
		{
			get { return m_featuredData; }
		}
		
		private IEnumerator SetFeaturedLineup(int gachaID)
		{
			if (null == BaseArray) yield break;

			List<OwnPlayerCard> featuredPlayers = new List<OwnPlayerCard>();

			foreach (var baseData in BaseArray)
			{
				if (baseData.IsFeatured)
				{
					OwnPlayerCard lineupData = OwnPlayerCardFactory.Generate(baseData, GenerateMode.LevelUpperMax);
					if (lineupData.IsImpossible)
						continue;
					featuredPlayers.Add(lineupData);
				}
			}
			
			// With a team filter, up to LIMIT_FEATUREDLIST random cards of that team are picked.
			// Without one, one random card per team is picked, in team-priority order.
			List<OwnPlayerCard> featuredList = m_filterTeamID != -1 ? SearchFeaturedThisTeam(featuredPlayers) : SearchFeaturedAllTeam(featuredPlayers);
			
			yield return Ninja.JumpToUnity;
			// An empty pick leaves FeaturedLineup null rather than an empty array.
			m_featuredData = featuredList.Count != 0 ? featuredList.ToArray() : null;
			IsSetFeaturedLineup = true;
		}
		
		private List<OwnPlayerCard> SearchFeaturedAllTeam(List<OwnPlayerCard> featuredPlayers)
		{
			List<OwnPlayerCard> featuredList = new List<OwnPlayerCard>();
			System.Random random = new System.Random();
			
			TeamID[] teamID = Enum.GetValues(typeof(TeamID)) as TeamID[];
			Array.Sort(teamID, (x, y) => TeamIDComarison(x.GetPriority(), y.GetPriority()));
			
			foreach (TeamID id in teamID)
			{
				List<OwnPlayerCard> teamPlayerList = featuredPlayers.FindAll(x => x.OfficialTeam.Equals(id));
				if (teamPlayerList.Count > 0)
				{
					int num = random.Next(0, teamPlayerList.Count);
					featuredList.Add(teamPlayerList[num]);
					
					// Removing the chosen team's cards shrinks the pool searched for later teams.
					featuredPlayers.RemoveAll(x => x.OfficialTeam.Equals(id));
				}
			}
			return featuredList;
		}
		
		private const int LIMIT_FEATUREDLIST = 12;
		
		private List<OwnPlayerCard> SearchFeaturedThisTeam(List<OwnPlayerCard> featuredPlayers)
		{
			var thisTeamFeaturedList = featuredPlayers.FindAll(i => (int)i.OfficialTeam == m_filterTeamID);
			List<OwnPlayerCard> listData = new List<OwnPlayerCard>();
			var random = new System.Random();
			// Draws without replacement. Each pick is removed, so no card repeats, and the loop
			// stops at 12 cards or when the team has no cards left.
			while (true)
			{
				if (0 >= thisTeamFeaturedList.Count ||
					LIMIT_FEATUREDLIST <= listData.Count)
					break;
				var idx = random.Next(0, thisTeamFeaturedList.Count);
				listData.Add(thisTeamFeaturedList[idx]);
				thisTeamFeaturedList.RemoveAt(idx);
			}
						
			return listData;
		}
		
		public GachaLineupListData[] GetLineupInTeam(int teamID)
		{
			if (null == m_lineupAllData) return null;

			// The given ID is compared with OfficialTeam cast to int, so it is the TeamID enum
			// value.
			return Array.FindAll(m_lineupAllData, (i) => (int)i.OfficialTeam == teamID);
		}
		
		public void TeamFilterApply(int teamID)
		{
			// Ignored until the first lineup build has filled the full list.
			if (null == m_lineupAllData) return;
			
			IsSetFeaturedLineup = false;
			m_filterTeamID = teamID;
			m_featuredData = null;
			m_lineupData = null;
			// Only the featured coroutine restarts, so IsSet stays false until the new featured
			// pick is done.
			m_lineupData = GetLineupInTeam(teamID);
			
			m_corotineObj.StartCoroutineAsync(SetFeaturedLineup(m_nowGachaID));
		}
		
		public void TeamFileterReset()
		{
			IsSetFeaturedLineup = false;
			m_filterTeamID = -1;
			m_featuredData = null;
			m_lineupData = null;
			m_lineupData = m_lineupAllData;
			
			m_corotineObj.StartCoroutineAsync(SetFeaturedLineup(m_nowGachaID));
		}
		
		public bool IsEventTerm
		{
			get
			{
				switch (m_nowGachaType)
				{
					case GachaLineupType.Normal:
					{
						var gachaInfo = YTSParams.GetGachaInfo(m_nowGachaID);
						if (null == gachaInfo) return false;
						return TemplateValidationHelper.IsValid(gachaInfo);
					}
					case GachaLineupType.Box:
						return false;
					case GachaLineupType.StepUp:
					{
						var gachaInfo = YTSParams.GetStepUpGachaManagement(m_nowGachaID);
						if (null == gachaInfo) return false;
						return TemplateValidationHelper.IsValid(gachaInfo);
					}
					default:
						return false;
				}
			}
		}
		
		private IGachaLineup[] BaseArray
		{
			get
			{
				// Non-null results are cached. Box returns null without caching, and a null lookup
				// is retried on every access.
				if (null == m_baseArray)
				{
					switch (m_nowGachaType)
					{
						case GachaLineupType.Normal:
						{
							m_baseArray = YTSParams.GetGachaLineup(m_nowGachaID);
							break;
						}
						case GachaLineupType.Box:
							return null;
						case GachaLineupType.StepUp:
						{
							m_baseArray = YTSParams.GetStepupGachaLineup(m_nowGachaID, m_stepCnt);
							break;
						}
						default:
							m_baseArray = null;
							break;
					}
				}
				
				return m_baseArray;
			}
		}

		/// <summary>
		/// Legends sorts before every other team; other teams sort by ascending priority. With
		/// Legends at 5: (5, 1) gives -1, (1, 5) gives 1, and (2, 7) gives -5.
		/// </summary>
		private int TeamIDComarison(int team_a_priority, int team_b_priority)
		{
			if (team_a_priority == TeamLegendPriority)
				return (team_b_priority == TeamLegendPriority) ? 0 : -1;
			else if (team_b_priority == TeamLegendPriority)
				return 1;
			else
				return team_a_priority - team_b_priority;
		}
	}
	
	/// <summary>
	/// Lineup row for one player card. LineupRarity records each rarity the card appears in as a
	/// bit, and one special effect is kept per rarity value.
	/// </summary>
	public class GachaLineupListData : PlayerCard
	{
		private SpecialEffect[] m_baseData;
		
		public GachaLineupListData(IGachaLineup data) : base(data.PlayerTemplateID)
		{
			TeamPriority = OfficialTeam.GetPriority();
			// Rarity 3 gives 1 << 3 = 8. Merging rarity 1 later gives 8 | 2 = 10.
			LineupRarity = (1 << (int)Rarity);

			// 32 slots, one per bit position of the int mask.
			m_baseData = new SpecialEffect[32];
			m_baseData[(int)Rarity] = data.SpecialEffectID > 0 ? new SpecialEffect(data.SpecialEffectID) : null;
		}

		public int LineupRarity
		{
			get;
			protected set;
		}

		public int TeamPriority
		{
			get;
			private set;
		}

		public void UpdateRarityAndEffectID(CardRarity rarity, int spId)
		{
			LineupRarity |= (1 << ((int)rarity & 0x1F));
			// A later entry of the same rarity replaces the earlier effect, and an ID of 0 or less
			// clears it.
			m_baseData[(int)rarity] = spId > 0 ? new SpecialEffect(spId) : null;
		}

		public int GetSpecialEffectID(int rarityVal)
		{
			var sp = m_baseData[rarityVal];

			// Returns 0 when no effect is stored for that rarity or TemplateValidationHelper
			// rejects it.
			if (null != sp && TemplateValidationHelper.IsValid(sp))
			{
				return sp.SpecialEffectID;
			}
			else
			{
				return 0;
			}
		}
	}
}
