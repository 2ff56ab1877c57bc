/*
 * Holds the saved filter choices for card lists, skills, friends, raids, owner-vs-user, secret
 * scout, the present box, the message board and the battle view. Pack flattens these choices into
 * an array of ints in a fixed order, and Unpack reads them back in that same order. Unpack always
 * reads the leading groups. It reads each later group only when enough values remain, so a shorter
 * array leaves those settings at their constructor defaults. GetCardFilter gives callers the live
 * CardFilter objects, so any change they make is saved by the next Pack.
 */
namespace PELDETRO
{
	using System.Collections.Generic;

	public class FilterData : IMsgPackSerializable
	{
		/// <summary>
		/// GetCardFilter casts a CardFilterType straight to an index here, so the element at
		/// position i serves the type whose value is i. Pack and Unpack also walk the filters in
		/// this order.
		/// </summary>
		private readonly CardFilter[] m_cardFilterList;

		/// <summary>
		/// Stored apart from the array; GetCardFilter returns it for SkillExpand, and its six
		/// values are packed as a separate block after both array blocks.
		/// </summary>
		private readonly CardFilter m_cardFilterSkillExpand;

		public FilterData()
		{
			m_cardFilterList = new CardFilter[]
			{
				new CardFilter(),
				new CardFilterForCardMixLimit(),
				new CardFilter(),
				new CardFilter(),
				new CardFilter(),
				new CardFilter(),
				new CardFilterForCardList(),
				new CardFilterForCardSell(),
				new CardFilterForTeamEdit()
			};
			SkillFilter = new SkillFilter();
			FriendFilter = new FriendFilter();
			RaidFilter = new RaidFilter();
			OwnerVsUserFilter = new OwnerVersusUserFilter();
			SecretScoutFilter = new SecretScoutFilter();
			PresentBoxCardFilter = new PresentBoxCardFilter();
			m_cardFilterSkillExpand = new CardFilter();
			MessageBoardFilterType = UserPageHelper.MessageFilterType.None;
			OwnerVersusViewType = OwnerVersus.OwnerVersusBattleData.BattleViewType.ScoreBoard;
		}

		public SkillFilter SkillFilter { get; private set; }

		public FriendFilter FriendFilter { get; private set; }

		public RaidFilter RaidFilter { get; private set; }

		public OwnerVersusUserFilter OwnerVsUserFilter { get; private set; }

		public SecretScoutFilter SecretScoutFilter { get; private set; }

		public PresentBoxCardFilter PresentBoxCardFilter { get; private set; }

		public UserPageHelper.MessageFilterType MessageBoardFilterType { get; set; }

		public OwnerVersus.OwnerVersusBattleData.BattleViewType OwnerVersusViewType { get; set; }

		/// <summary>
		/// Every type other than SkillExpand indexes the array directly, so a type value of 9 or
		/// more throws IndexOutOfRangeException.
		/// </summary>
		public CardFilter GetCardFilter(CardFilterType type)
		{
			if (type == CardFilterType.SkillExpand)
			{
				return m_cardFilterSkillExpand;
			}
			return m_cardFilterList[(int)type];
		}

		/// <summary>
		/// Produces 70 values. Indices 0-26 hold three per card filter, 27-34 the eight skill,
		/// friend, raid, owner-vs-user, secret scout and present box values, and 35-61 three more
		/// per card filter. Indices 62-67 hold the SkillExpand filter, 68 the message board type
		/// and 69 the battle view type.
		/// </summary>
		public object[] Pack()
		{
			List<object> list = new List<object>();
			foreach (CardFilter cardFilter in m_cardFilterList)
			{
				list.Add((int)cardFilter.SortFilter);
				list.Add((int)cardFilter.TeamSelecter);
				list.Add((int)cardFilter.PlayerSelecter);
			}
			list.Add((int)SkillFilter.SortFilter);
			list.Add((int)SkillFilter.CategorySelecter);
			list.Add((int)SkillFilter.AbilitySelecter);
			list.Add((int)FriendFilter.SortFilter);
			list.Add((int)RaidFilter.SortFilter);
			list.Add((int)OwnerVsUserFilter.SortFilter);
			list.Add((int)SecretScoutFilter.Selecter);
			list.Add((int)PresentBoxCardFilter.Selecter);
			foreach (CardFilter cardFilter2 in m_cardFilterList)
			{
				list.Add((int)cardFilter2.SkillLevelSelector);
				list.Add((int)cardFilter2.SkillRankSelector);
				list.Add((int)cardFilter2.PlayerInfoViewSelector);
			}
			list.Add((int)m_cardFilterSkillExpand.SortFilter);
			list.Add((int)m_cardFilterSkillExpand.TeamSelecter);
			list.Add((int)m_cardFilterSkillExpand.PlayerSelecter);
			list.Add((int)m_cardFilterSkillExpand.SkillLevelSelector);
			list.Add((int)m_cardFilterSkillExpand.SkillRankSelector);
			list.Add((int)m_cardFilterSkillExpand.PlayerInfoViewSelector);
			list.Add((int)MessageBoardFilterType);
			list.Add((int)OwnerVersusViewType);
			return list.ToArray();
		}

		/// <summary>
		/// Each value goes through Convert.ToInt32 before the enum cast, so any numeric type the
		/// deserializer produces is accepted.
		/// </summary>
		public void Unpack(object[] list)
		{
			// An array shorter than 18 values (9 card filters plus 9) is ignored entirely and
			// leaves every setting unchanged.
			if (list.Length < m_cardFilterList.Length + 9)
			{
				return;
			}
			int index = 0;
			for (int i = 0; i < m_cardFilterList.Length; i++)
			{
				m_cardFilterList[i].SortFilter = (CardFilter.SortFilterType)System.Convert.ToInt32(list[index++]);
				m_cardFilterList[i].TeamSelecter = (CardFilter.TeamSelectType)System.Convert.ToInt32(list[index++]);
				m_cardFilterList[i].PlayerSelecter = (CardFilter.PlayerSelectType)System.Convert.ToInt32(list[index++]);
			}
			SkillFilter.SortFilterType sortFilter = (SkillFilter.SortFilterType)System.Convert.ToInt32(list[index++]);
			SkillFilter.CategorySelectType categorySelecter = (SkillFilter.CategorySelectType)System.Convert.ToInt32(list[index++]);
			SkillFilter.AbilitySelectType abilitySelecter = (SkillFilter.AbilitySelectType)System.Convert.ToInt32(list[index++]);
			// SkillFilter, FriendFilter and RaidFilter are replaced by new objects, so references
			// to the earlier instances held elsewhere keep the old values.
			SkillFilter = new SkillFilter(sortFilter, categorySelecter, abilitySelecter);
			FriendFilter.SortFilterType friendSortFilter = (FriendFilter.SortFilterType)System.Convert.ToInt32(list[index++]);
			FriendFilter = new FriendFilter(friendSortFilter);
			RaidFilter.SortFilterType raidSortFilter = (RaidFilter.SortFilterType)System.Convert.ToInt32(list[index++]);
			RaidFilter = new RaidFilter(raidSortFilter);
			// From here on each group is optional; a 32-value array stops after RaidFilter and
			// keeps defaults for everything after it.
			if (list.Length > index)
			{
				OwnerVersusUserFilter.SortFilterType ownerVsSortFilter = (OwnerVersusUserFilter.SortFilterType)System.Convert.ToInt32(list[index++]);
				OwnerVsUserFilter = new OwnerVersusUserFilter(ownerVsSortFilter);
			}
			if (list.Length > index)
			{
				SecretScoutFilter.SelectType selecter = (SecretScoutFilter.SelectType)System.Convert.ToInt32(list[index++]);
				SecretScoutFilter = new SecretScoutFilter
				{
					Selecter = selecter
				};
			}
			if (list.Length > index)
			{
				PresentBoxCardFilter.SelectType presentBoxSelecter = (PresentBoxCardFilter.SelectType)System.Convert.ToInt32(list[index++]);
				PresentBoxCardFilter = new PresentBoxCardFilter
				{
					Selecter = presentBoxSelecter
				};
			}
			// The second per-card block is all or nothing: all 27 values must remain, otherwise
			// none of them are read.
			int cardFilterValueCount = this.m_cardFilterList.Length * 3;
			if (list.Length >= index + cardFilterValueCount)
			{
				for (int j = 0; j < m_cardFilterList.Length; j++)
				{
					m_cardFilterList[j].SkillLevelSelector = (CardFilter.SkillLevelSelectType)System.Convert.ToInt32(list[index++]);
					m_cardFilterList[j].SkillRankSelector = (CardFilter.SkillRankCategorySelectType)System.Convert.ToInt32(list[index++]);
					m_cardFilterList[j].PlayerInfoViewSelector = (CardFilter.PlayerInfoViewMode)System.Convert.ToInt32(list[index++]);
				}
			}
			// The six SkillExpand values follow the same all-or-nothing rule.
			if (list.Length >= index + 6)
			{
				m_cardFilterSkillExpand.SortFilter = (CardFilter.SortFilterType)System.Convert.ToInt32(list[index++]);
				m_cardFilterSkillExpand.TeamSelecter = (CardFilter.TeamSelectType)System.Convert.ToInt32(list[index++]);
				m_cardFilterSkillExpand.PlayerSelecter = (CardFilter.PlayerSelectType)System.Convert.ToInt32(list[index++]);
				m_cardFilterSkillExpand.SkillLevelSelector = (CardFilter.SkillLevelSelectType)System.Convert.ToInt32(list[index++]);
				m_cardFilterSkillExpand.SkillRankSelector = (CardFilter.SkillRankCategorySelectType)System.Convert.ToInt32(list[index++]);
				m_cardFilterSkillExpand.PlayerInfoViewSelector = (CardFilter.PlayerInfoViewMode)System.Convert.ToInt32(list[index++]);
			}
			if (list.Length > index)
			{
				MessageBoardFilterType = (UserPageHelper.MessageFilterType)System.Convert.ToInt32(list[index++]);
			}
			if (list.Length > index)
			{
				OwnerVersusViewType = (OwnerVersus.OwnerVersusBattleData.BattleViewType)System.Convert.ToInt32(list[index++]);
			}
		}
	}
}
