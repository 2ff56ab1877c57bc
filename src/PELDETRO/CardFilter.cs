/*
 * Filters and orders owned player cards for list screens. Apply keeps the cards that pass
 * IsSelected. It then sorts by ComparePriority ascending, SortKey descending, CreatedTime
 * descending, and Index ascending as the last tie-break, and writes local data. Subclasses change
 * which sort choices are offered through SelectableSortFilters, and CardFilterForTeamEdit also
 * supplies the battery sort key. Callers set the public fields before calling Apply.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PELDETRO
{
	/// <summary>
	/// 所持カード一覧の絞り込みと並べ替え.
	/// 設定値はローカルデータ(FilterData)に保存される.
	/// </summary>
	public class CardFilter
	{
		/// <summary>並べ替え</summary>
		public enum SortFilterType
		{
			Newer,
			Older,
			HighRarity,
			LowRarity,
			HighLevel,
			LowLevel,
			HighCost,
			LowCost,
			HighPower,
			HighCostPerformance,
			HighLimitUp,
			HighSellPrice,
			HighBattery,
		}

		/// <summary>球団で絞り込み(All 以外は TeamID + 1)</summary>
		public enum TeamSelectType
		{
			All,
			/// <summary>
			/// The numeric value minus one becomes a TeamID, e.g. Hawks (2) matches TeamID 1.
			/// Reordering these members changes that mapping.
			/// </summary>
			Lions, Hawks, Fighters, Marines, Buffaloes, Eagles,
			Dragons, Swallows, Giants, Tigers, Carp, BayStars, Legends,
		}

		/// <summary>守備位置で絞り込み</summary>
		public enum PlayerSelectType
		{
			All,
			Pitcher,
			Fielder,
			Catcher,
			FirstBase,
			SecondBase,
			ThirdBase,
			Shortstop,
			OutFielder,
		}

		/// <summary>スキルのレベルで絞り込み</summary>
		public enum SkillLevelSelectType
		{
			All,
			HaveSkill,
			NoSkill,
			LowerLv3,
			HigherLv5,
			HigherLv10,
		}

		/// <summary>スキルのランク・分類で絞り込み</summary>
		public enum SkillRankCategorySelectType
		{
			All,
			LowerRankC,
			HigherRankA,
			HigherRankS,
			Common,
			Fielder,
			Pitcher,
		}

		/// <summary>一覧の表示形式</summary>
		public enum PlayerInfoViewMode
		{
			Simple,
			Detail,
			Skill,
		}

		/// <summary>並べ替えの前に優先する並び(画面の用途毎)</summary>
		public enum SortCompareType
		{
			/// <summary>並べ替えのみ</summary>
			Normal,
			/// <summary>合成のベース: レベル最大のカードを後ろへ</summary>
			CardMixBase,
			/// <summary>合成の素材: 保護中・レギュラーのカードを後ろへ</summary>
			CardMixSub,
			/// <summary>スキル合成: スキルを持つカードを前へ</summary>
			Skill,
		}

		public SortFilterType SortFilter;
		public TeamSelectType TeamSelecter;
		public PlayerSelectType PlayerSelecter;
		public SkillLevelSelectType SkillLevelSelector;
		public SkillRankCategorySelectType SkillRankSelector;
		public PlayerInfoViewMode PlayerInfoViewSelector;
		public SortCompareType SortCompare;

		/// <summary>この絞り込みで選べる並べ替え</summary>
		public virtual SortFilterType[] SelectableSortFilters
		{
			// Returns a new array on each read, holding nine base choices. Subclasses append to
			// it.
			get
			{
				return new[] {
					SortFilterType.Newer, SortFilterType.Older, SortFilterType.HighRarity, SortFilterType.LowRarity,
					SortFilterType.HighLevel, SortFilterType.LowLevel, SortFilterType.HighCost, SortFilterType.LowCost,
					SortFilterType.HighPower,
				};
			}
		}

		public OwnPlayerCard[] Apply(OwnPlayerCard[] list)
		{
			// Example with SortCompare CardMixBase and HighLevel: cards at max level go after all
			// others. Within each group, higher level comes first; equal levels are ordered newest
			// first, then by smaller Index. A null list throws in Where. Local data is written on
			// every call.
			OwnPlayerCard[] sorted = list.Where(IsSelected)
				.OrderBy(i => ComparePriority(i))
				.ThenByDescending(i => SortKey(i))
				.ThenByDescending(i => i.CreatedTime)
				.ThenBy(i => i.Index)
				.ToArray();
			// フィルター設定を書き込むために保存
			YTSApp.SharedInstance.LocalData.WriteToFile();
			return sorted;
		}

		/// <summary>絞り込みの条件に合うか</summary>
		protected virtual bool IsSelected(OwnPlayerCard card)
		{
			// All skips the team check.
			if (TeamSelecter != TeamSelectType.All && card.OfficialTeam != (TeamID)((int)TeamSelecter - 1)) {
				return false;
			}
			if (!IsSelectedPosition(card)) {
				return false;
			}
			PlayerSkill skill = card.SkillList;
			// Values without a case, such as All, pass this step.
			switch (SkillLevelSelector) {
			case SkillLevelSelectType.HaveSkill:	if (!skill.IsHaveSkillOneOrMore) return false; break;
			case SkillLevelSelectType.NoSkill:		if (skill.IsHaveSkillOneOrMore) return false; break;
			case SkillLevelSelectType.LowerLv3:		if (!skill.IsLowerLevelFromAllSkill(3)) return false; break;
			case SkillLevelSelectType.HigherLv5:	if (!skill.IsHigherLevelFromAllSkill(5)) return false; break;
			case SkillLevelSelectType.HigherLv10:	if (!skill.IsHigherLevelFromAllSkill(10)) return false; break;
			}
			// As the last check, its result is returned directly; All falls through to true.
			switch (SkillRankSelector) {
			case SkillRankCategorySelectType.LowerRankC:	return skill.IsLowerRankFromAllSkill(SkillRank.C);
			case SkillRankCategorySelectType.HigherRankA:	return skill.IsHigherRankFromAllSkill(SkillRank.A);
			case SkillRankCategorySelectType.HigherRankS:	return skill.IsHigherRankFromAllSkill(SkillRank.S);
			case SkillRankCategorySelectType.Common:		return skill.IsHaveSkillType(SkillType.Common);
			case SkillRankCategorySelectType.Fielder:		return skill.IsHaveSkillType(SkillType.Fielder);
			case SkillRankCategorySelectType.Pitcher:		return skill.IsHaveSkillType(SkillType.Pitcher);
			}
			return true;
		}

		bool IsSelectedPosition(OwnPlayerCard card)
		{
			switch (PlayerSelecter) {
			case PlayerSelectType.All:			return true;
			case PlayerSelectType.Pitcher:		return card.IsTypePitcher;
			case PlayerSelectType.Fielder:		return card.IsTypeFielder;
			case PlayerSelectType.Catcher:		return card.MainPosition == CardMainPosition.Catcher;
			case PlayerSelectType.FirstBase:	return card.MainPosition == CardMainPosition.FirstBase;
			case PlayerSelectType.SecondBase:	return card.MainPosition == CardMainPosition.SecondBase;
			case PlayerSelectType.ThirdBase:	return card.MainPosition == CardMainPosition.ThirdBase;
			case PlayerSelectType.Shortstop:	return card.MainPosition == CardMainPosition.Shortstop;
			case PlayerSelectType.OutFielder:	return card.MainPosition == CardMainPosition.OutFielder;
			// An unlisted value rejects every card.
			default:							return false;
			}
		}

		/// <summary>SortCompare による優先順(小さいほど前)</summary>
		int ComparePriority(OwnPlayerCard card)
		{
			switch (SortCompare) {
			// Smaller sorts first, e.g. with CardMixSub, protected, regular or leader cards get 1
			// and follow all others.
			case SortCompareType.CardMixBase:	return card.IsLevelMax ? 1 : 0;
			case SortCompareType.CardMixSub:	return (card.IsProtected || card.IsRegularInAnySetSource || card.IsLeader) ? 1 : 0;
			case SortCompareType.Skill:			return card.SkillList.IsHaveSkillOneOrMore ? 0 : 1;
			default:							return 0;
			}
		}

		/// <summary>並べ替えの値(大きいほど前)</summary>
		protected virtual double SortKey(OwnPlayerCard card)
		{
			switch (SortFilter) {
			case SortFilterType.Newer:					return card.CreatedTime;
			// Low* keys are negated so that Apply's descending sort puts the smallest first, e.g.
			// levels 3, 7, 5 give keys -3, -7, -5 and sort as 3, 5, 7.
			case SortFilterType.Older:					return -(double)card.CreatedTime;
			case SortFilterType.HighRarity:				return card.ToCardRarityOrderIndex();
			case SortFilterType.LowRarity:				return -card.ToCardRarityOrderIndex();
			case SortFilterType.HighLevel:				return card.Level;
			case SortFilterType.LowLevel:				return -card.Level;
			case SortFilterType.HighCost:				return card.Cost;
			case SortFilterType.LowCost:				return -card.Cost;
			case SortFilterType.HighPower:				return card.TotalPower;
			case SortFilterType.HighCostPerformance:	return card.CostPerformance;
			case SortFilterType.HighLimitUp:			return card.RestLimitUpCount;
			case SortFilterType.HighSellPrice:			return card.SellPrice;
			// HighBattery lands here in the base class, so every card gets 0 and the order falls
			// back to CreatedTime and Index.
			default:									return 0;
			}
		}
	}

	/// <summary>選手一覧の絞り込み</summary>
	public class CardFilterForCardList : CardFilter
	{
		public override SortFilterType[] SelectableSortFilters
		{
			// Nine base choices plus one, ten in all; the two subclasses below do the same.
			get { return base.SelectableSortFilters.Concat(new[] { SortFilterType.HighCostPerformance }).ToArray(); }
		}
	}

	/// <summary>限界突破の絞り込み</summary>
	public class CardFilterForCardMixLimit : CardFilter
	{
		public override SortFilterType[] SelectableSortFilters
		{
			get { return base.SelectableSortFilters.Concat(new[] { SortFilterType.HighLimitUp }).ToArray(); }
		}
	}

	/// <summary>カード売却の絞り込み</summary>
	public class CardFilterForCardSell : CardFilter
	{
		public override SortFilterType[] SelectableSortFilters
		{
			get { return base.SelectableSortFilters.Concat(new[] { SortFilterType.HighSellPrice }).ToArray(); }
		}
	}

	/// <summary>チーム編成の入れ替え候補の絞り込み(投手の入れ替えではバッテリー相性で並べられる)</summary>
	public class CardFilterForTeamEdit : CardFilter
	{
		OwnPlayerCard m_target;
		TeamSet m_teamSet;

		/// <summary>
		/// Must run before Apply for HighBattery to rank cards; without it every key is 0.
		/// </summary>
		public void InitByTeamEdit(OwnPlayerCard target, TeamSet teamSet)
		{
			m_target = target;
			m_teamSet = teamSet;
		}

		public override SortFilterType[] SelectableSortFilters
		{
			get
			{
				var list = base.SelectableSortFilters;
				// The battery sort is offered only when the card being replaced is a pitcher.
				return (m_target != null && m_target.IsTypePitcher) ? list.Concat(new[] { SortFilterType.HighBattery }).ToArray() : list;
			}
		}

		protected override double SortKey(OwnPlayerCard card)
		{
			if (SortFilter != SortFilterType.HighBattery) {
				return base.SortKey(card);
			}
			// Non-pitchers and a missing context all share key 0, so among them CreatedTime and
			// Index decide the order.
			if (m_teamSet == null || m_target == null || !card.IsTypePitcher) {
				return 0;
			}
			// Score from the team set for pairing this pitcher with the target's position.
			return m_teamSet.GetBatteryAnalyzeValue(card, m_target.Position);
		}
	}
}
