/*
 * Filters the user's owned cards and items for the three skill-mix operations (grant, level-up and
 * slot expansion), and computes their YP and item costs from the first row of the parameter
 * tables. Candidate lists start from YTSApp.SharedInstance.MyUser.CardList.List. Retired cards are
 * dropped from base lists, and material cards must pass IsRemovablePlayerCard. Each price reads
 * its coefficient as a percent and indexes six-entry tables ordered D, C, B, A, S, SS by the
 * rank's integer value. Nothing is cached: every call re-reads the card, item and parameter lists,
 * so results follow the current user data.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// スキル合成で参照するヘルパークラス.
/// </summary>
public static class SkillMixHelper
{
	/// <summary>
	/// スキルを付与できる基本選手のリストを返します.
	/// </summary>
	public static PELDETRO.OwnPlayerCard[] GetSkillGrantBaseCardList ()
	{
		PELDETRO.OwnPlayerCard[] list = YTSApp.SharedInstance.MyUser.CardList.List;
		// A card is a grant base only if some removable card holds a skill of a fitting type that
		// this card lacks. Each candidate triggers a full scan of the card list in
		// GetSkillGrantSkillList.
		return System.Array.FindAll (list, baseCard => {
			// 引退済みの場合は除外
			if (baseCard.IsRetire) {
				return false;
			}
			// スキルを付与できるスキルが無い場合は除外
			return GetSkillGrantSkillList (baseCard).Length != 0;
		});
	}
	
	/// <summary>
	/// スキル付与で付与できる選手のスキルリストを返します.
	/// </summary>
	public static PELDETRO.Skill[] GetSkillGrantSkillList (PELDETRO.OwnPlayerCard baseCard)
	{
		// 付与できる選手のスキルリスト
		List<PELDETRO.Skill> resultSkillList = new List<PELDETRO.Skill> ();
		// カード一覧を取得
		PELDETRO.OwnPlayerCard[] playerCardList = System.Array.FindAll (YTSApp.SharedInstance.MyUser.CardList.List, 
		                                                           i => IsRemovablePlayerCard (i));
		// The base card can be in this pool, but the IsHaveSkill check below filters out its own
		// skills, so it adds nothing.
		foreach (PELDETRO.OwnPlayerCard ownPlayerCard in playerCardList) {
			// カードのスキルリストを取得
			foreach (PELDETRO.Skill skill in ownPlayerCard.SkillList.List) {
				if (skill == null) continue;
				// Commonまたは基本選手のタイプに合うスキルのみ対象
				bool bSkillTypeNotIgnore = 
					skill.Type == PELDETRO.SkillType.Common 
					|| (baseCard.IsTypeFielder && skill.Type == PELDETRO.SkillType.Fielder) 
					|| (baseCard.IsTypePitcher && skill.Type == PELDETRO.SkillType.Pitcher);
				// 付与先の選手がスキルを持っていない＆スキルタイプが無視対象でない
				if (bSkillTypeNotIgnore && !baseCard.SkillList.IsHaveSkill (skill.ID)) {
					// The result keeps one entry per skill ID, at the highest level seen. Example:
					// material A holds ID 10 at level 2 and B holds ID 10 at level 4, so A's copy
					// is added and then B's replaces it. On equal levels the first copy found
					// stays.
					PELDETRO.Skill existsSkill = resultSkillList.Find (i => i.ID == skill.ID);
					if (existsSkill != null) {
						if (existsSkill.Level < skill.Level) {
							resultSkillList.Remove (existsSkill);
						} else {
							continue;
						}
					}
					// A replacing copy is appended at the end, so after a replacement the result
					// is no longer in card order.
					resultSkillList.Add (skill);
				}
			}
		}
		// An empty array means nothing can be granted to baseCard, which is how
		// GetSkillGrantBaseCardList rejects that card.
		return resultSkillList.ToArray ();
	}
	
	/// <summary>
	/// スキルを付与できる素材選手のリストを返します.
	/// </summary>
	public static PELDETRO.OwnPlayerCard[] GetSkillGrantSubCardList (PELDETRO.OwnPlayerCard baseCard, int skillId)
	{
		// カード一覧を取得
		PELDETRO.OwnPlayerCard[] playerCardList = System.Array.FindAll (YTSApp.SharedInstance.MyUser.CardList.List, 
		                                                           i => IsRemovablePlayerCard (i));
		// Materials for a chosen skill are removable cards holding skillId. The base card is
		// excluded by Index so it cannot feed itself.
		return System.Array.FindAll (playerCardList, i => i.SkillList.IsHaveSkill (skillId) && (baseCard.Index != i.Index));
	}

	/// <summary>
	/// スキル成長で表示する基本選手のリストを返します(プレイヤー用.
	/// </summary>
	public static PELDETRO.OwnPlayerCard[] GetSkillUpBaseCardListByPlayer ()
	{
		PELDETRO.OwnPlayerCard[] list = YTSApp.SharedInstance.MyUser.CardList.List;
		return System.Array.FindAll (list, baseCard => {
			// 引退済みの場合は除外
			if (baseCard.IsRetire) {
				return false;
			}
			// The card is listed when any non-null skill is below max level and some other
			// removable card holds the same skill ID.
			foreach (PELDETRO.Skill skill in baseCard.SkillList.List) {
				if (skill == null) continue;
				if (IsSkillUpBaseSkillSlotEnableByPlayer (baseCard, skill)) {
					return true;
				}
			}
			return false;
		});
	}
	
	/// <summary>
	/// スキル成長で表示する基本選手のリストを返します.
	/// </summary>
	public static PELDETRO.OwnPlayerCard[] GetSkillUpBaseCardListByCoach ()
	{
		PELDETRO.OwnPlayerCard[] list = YTSApp.SharedInstance.MyUser.CardList.List;
		return System.Array.FindAll (list, baseCard => {
			// 引退済みの場合は除外
			if (baseCard.IsRetire) {
				return false;
			}
			foreach (PELDETRO.Skill skill in baseCard.SkillList.List) {
				if (skill == null) continue;
				// In the coach variant, the card qualifies when any non-max skill has a coach item
				// of the same rank.
				if (IsSkillUpBaseSkillSlotEnableByCoach (baseCard, skill)) {
					return true;
				}
			}
			return false;
		});
	}

	/// <summary>
	/// 基本選手のスキルがスキル成長できるかを返します(プレイヤー用).
	/// </summary>
	public static bool IsSkillUpBaseSkillSlotEnableByPlayer (PELDETRO.OwnPlayerCard baseCard, PELDETRO.Skill skill)
	{
		// レベルが最大の場合はスロットに選択できない
		if (skill.IsLevelMax) {
			return false;
		}
		// レベルが上げられるスキリストを取得してスキル成長に利用できるかを返す
		return GetSkillUpSubCardList (baseCard, skill.ID).Length != 0;
	}
	
	/// <summary>
	/// スキル成長で利用できる素材選手のリストを返します.
	/// </summary>
	public static PELDETRO.OwnPlayerCard[] GetSkillUpSubCardList (PELDETRO.OwnPlayerCard baseCard, int skillId)
	{
		// カード一覧を取得
		PELDETRO.OwnPlayerCard[] playerCardList = System.Array.FindAll (YTSApp.SharedInstance.MyUser.CardList.List, 
		                                                           i => IsRemovablePlayerCard (i));
		// Same filter as GetSkillGrantSubCardList: removable cards other than the base card that
		// hold skillId.
		return System.Array.FindAll (playerCardList, i => i.SkillList.IsHaveSkill (skillId) && (baseCard.Index != i.Index));
	}
	
	/// <summary>
	/// 基本選手のスキルがスキル成長できるかを返します.
	/// </summary>
	public static bool IsSkillUpBaseSkillSlotEnableByCoach (PELDETRO.OwnPlayerCard baseCard, PELDETRO.Skill skill)
	{
		// レベルが最大の場合は選択できない
		if (skill.IsLevelMax) {
			return false;
		}

		// 強化の素材にできるスキル強化師がいるか
		return System.Array.Exists (YTSApp.SharedInstance.MyUser.ItemList.List, i => {
			// A coach item matches when its category is SkillCoachCard and its Value0 equals the
			// skill's rank as an int.
			return i.Category == PELDETRO.ItemCategory.SkillCoachCard && i.Value0 == (int)skill.Rank;
		});
	}
	
	/// <summary>
	/// スキル成長に利用できる素材アイテムのリストを返します.
	/// </summary>
	public static PELDETRO.Item[] GetSelectableSkillUpSubItem (PELDETRO.OwnPlayerCard baseCard, PELDETRO.Skill skill)
	{
		// Uses the same match as IsSkillUpBaseSkillSlotEnableByCoach but returns every matching
		// item. An empty array corresponds to that method returning false.
		return System.Array.FindAll (YTSApp.SharedInstance.MyUser.ItemList.List, i => {
			return i.Category == PELDETRO.ItemCategory.SkillCoachCard && i.Value0 == (int)skill.Rank;
		});
	}

	/// <summary>
	/// スキルグラントに必要なYPを算出します.
	/// </summary>
	public static int GetPriceSkillGrant (PELDETRO.SkillRank rank, int level)
	{
		// Cost is truncated(rank base × rank coefficient%) plus truncated(level base × (level − 1)
		// × level coefficient%). Example with rank base 100 at 150% and level base 20 at 50%,
		// level 3: 100 × 1.5 = 150, 20 × 2 × 0.5 = 20, total 170. At level 1 the level part is
		// zero.
		PELDETRO.Net.Tm_compose_skill_calc_list skillCalcParam = 
			YTSApp.SharedInstance.ParamManager.GetParam<PELDETRO.Net.Tm_compose_skill_calc> ().items [0];
		
		// ランク毎の基礎ポイント
		float rankPercent = skillCalcParam.initiation_point_skill_rank_coefficient / 100f;
		// Each part is truncated to int separately before the sum. rank must fall within the six
		// entries, or the indexing throws IndexOutOfRangeException.
		int rankPrice = (int)(SkillGrantRankPrice [(int)rank] * rankPercent);
		
		// レベル毎の基礎ポイント
		float levelPercent = skillCalcParam.initiation_point_skill_lv_coefficient / 100f;
		int levelPrice = (int)(SkillGrantLevelPrice [(int)rank] * (level - 1) * levelPercent);
		return rankPrice + levelPrice;
	}
	
	/// <summary>
	/// Rebuilt from the parameter table on every access. The position in the array is the rank's
	/// integer value, D first and SS last; SkillGrantLevelPrice uses the same order.
	/// </summary>
	private static int[] SkillGrantRankPrice {
		get {
			PELDETRO.Net.Tm_compose_skill_calc_list skillCalcParam = 
				YTSApp.SharedInstance.ParamManager.GetParam<PELDETRO.Net.Tm_compose_skill_calc> ().items [0];

			return new int[] {
				skillCalcParam.initiation_point_skill_rank_d,
				skillCalcParam.initiation_point_skill_rank_c,
				skillCalcParam.initiation_point_skill_rank_b,
				skillCalcParam.initiation_point_skill_rank_a,
				skillCalcParam.initiation_point_skill_rank_s,
				skillCalcParam.initiation_point_skill_rank_ss
			};
		}
	}
	
	private static int[] SkillGrantLevelPrice {
		get {
			PELDETRO.Net.Tm_compose_skill_calc_list skillCalcParam = 
				YTSApp.SharedInstance.ParamManager.GetParam<PELDETRO.Net.Tm_compose_skill_calc> ().items [0];

			return new int[] {
				skillCalcParam.initiation_point_skill_lv_d, 
				skillCalcParam.initiation_point_skill_lv_c,
				skillCalcParam.initiation_point_skill_lv_b, 
				skillCalcParam.initiation_point_skill_lv_a, 
				skillCalcParam.initiation_point_skill_lv_s,
				skillCalcParam.initiation_point_skill_lv_ss
			};
		}
	}
	
	/// <summary>
	/// スキル成長に必要なYPを算出します.
	/// </summary>
	public static int GetPriceSkillUp (PELDETRO.SkillRank rank, int levelUpNum)
	{
		// Same formula as GetPriceSkillGrant, using the strength_point columns and levelUpNum in
		// place of level. A single level-up (levelUpNum 1) therefore costs only the rank part.
		PELDETRO.Net.Tm_compose_skill_calc_list skillCalcParam = 
			YTSApp.SharedInstance.ParamManager.GetParam<PELDETRO.Net.Tm_compose_skill_calc> ().items [0];
		
		// ランク毎の基礎ポイント
		float rankPercent = skillCalcParam.strength_point_skill_rank_coefficient / 100f;
		int rankPrice = (int)(SkillUpRankPrice [(int)rank] * rankPercent);
		
		// レベル毎の基礎ポイント
		float levelPercent = skillCalcParam.strength_point_skill_lv_coefficient / 100f;
		int levelPrice = (int)(SkillUpLevelPrice [(int)rank] * (levelUpNum - 1) * levelPercent);
		return rankPrice + levelPrice;
	}
	
	/// <summary>
	/// The level-up tables below follow the same D-to-SS order as the grant tables.
	/// </summary>
	private static int[] SkillUpRankPrice {
		get {
			PELDETRO.Net.Tm_compose_skill_calc_list skillCalcParam = 
				YTSApp.SharedInstance.ParamManager.GetParam<PELDETRO.Net.Tm_compose_skill_calc> ().items [0];

			return new int[] {
				skillCalcParam.strength_point_skill_rank_d,
				skillCalcParam.strength_point_skill_rank_c,
				skillCalcParam.strength_point_skill_rank_b,
				skillCalcParam.strength_point_skill_rank_a,
				skillCalcParam.strength_point_skill_rank_s,
				skillCalcParam.strength_point_skill_rank_ss
			};
		}
	}
	
	private static int[] SkillUpLevelPrice {
		get {
			PELDETRO.Net.Tm_compose_skill_calc_list skillCalcParam = 
				YTSApp.SharedInstance.ParamManager.GetParam<PELDETRO.Net.Tm_compose_skill_calc> ().items [0];

			return new int[] {
				skillCalcParam.strength_point_skill_lv_d,
				skillCalcParam.strength_point_skill_lv_c,
				skillCalcParam.strength_point_skill_lv_b,
				skillCalcParam.strength_point_skill_lv_a,
				skillCalcParam.strength_point_skill_lv_s,
				skillCalcParam.strength_point_skill_lv_ss
			};
		}
	}
	
	/// <summary>
	/// スキル成長（スキル強化師）に必要なYPを算出します.
	/// </summary>
	public static int GetPriceSkillUpByCoach (PELDETRO.Item item, int count)
	{
		// The coach item's Value0 picks the rank entry. The coefficient is applied and truncated
		// once, then multiplied by count. Example: base 333 at 50% truncates to 166, and count 3
		// gives 498, not 499.
		PELDETRO.Net.Tm_compose_skill_calc_list skillCalcParam = 
			YTSApp.SharedInstance.ParamManager.GetParam<PELDETRO.Net.Tm_compose_skill_calc> ().items [0];

		// 率を適用したものを利用
		float rankPercent = skillCalcParam.strength_point_skill_rank_coach_coefficient / 100f;
		int price = SkillUpCoachPrice [item.Value0];
		return (int)(price * rankPercent) * count; // SkillCoachのランクで判断する
	}
	
	/// <summary>
	/// Indexed by a coach item's Value0, which the coach filters match against the skill rank, in
	/// D-to-SS order.
	/// </summary>
	private static int[] SkillUpCoachPrice {
		get {
			PELDETRO.Net.Tm_compose_skill_calc_list skillCalcParam = 
				YTSApp.SharedInstance.ParamManager.GetParam<PELDETRO.Net.Tm_compose_skill_calc> ().items [0];

			return new int[] {
				skillCalcParam.strength_point_skill_rank_coach_d,
				skillCalcParam.strength_point_skill_rank_coach_c,
				skillCalcParam.strength_point_skill_rank_coach_b,
				skillCalcParam.strength_point_skill_rank_coach_a,
				skillCalcParam.strength_point_skill_rank_coach_s,
				skillCalcParam.strength_point_skill_rank_coach_ss
			};
		}
	}
	
	/// <summary>
	/// スキル拡張で表示する基本選手のリストを返します.
	/// </summary>
	public static PELDETRO.OwnPlayerCard[] GetSkillExpandBaseCardList ()
	{
		PELDETRO.OwnPlayerCard[] list = YTSApp.SharedInstance.MyUser.CardList.List;
		// Expansion candidates are non-retired cards with IsBurst set whose skill list has not
		// reached IsExpandMax.
		return System.Array.FindAll (list, baseCard => {
			// 引退済みの場合は除外
			if (baseCard.IsRetire) {
				return false;
			}
			// 伝説(特別)カードかつ拡張限界への達してない場合OK
			if (baseCard.IsBurst && !baseCard.SkillList.IsExpandMax) {
				return true;
			}
			return false;
		});
	}
	
	/// <summary>
	/// スキル拡張に必要なアイテム数を算出します.
	/// </summary>
	public static int GetSkillExpandUseItemNum (PELDETRO.OwnPlayerCard card)
	{
		PELDETRO.Net.Tm_release_skill_frame_calc_list skillCalcParam = 
			YTSApp.SharedInstance.ParamManager.GetParam<PELDETRO.Net.Tm_release_skill_frame_calc> ().items [0];
		// The next expansion is chosen by ExpandCount: 0, 1 or 2 selects release_item_1, _2 or _3.
		// Any other count falls outside the array and throws.
		int[] num = new int[] { skillCalcParam.release_item_1, skillCalcParam.release_item_2, skillCalcParam.release_item_3 };
		return num [card.SkillList.ExpandCount];
	}
	
	/// <summary>
	/// スキル拡張に必要なYPを算出します.
	/// </summary>	
	public static int GetPriceSkillExpand (PELDETRO.OwnPlayerCard card)
	{
		PELDETRO.Net.Tm_release_skill_frame_calc_list skillCalcParam = 
			YTSApp.SharedInstance.ParamManager.GetParam<PELDETRO.Net.Tm_release_skill_frame_calc> ().items [0];
		// YP for the next expansion, indexed by ExpandCount exactly like GetSkillExpandUseItemNum.
		int[] pointList = new int[] { skillCalcParam.release_point_1, skillCalcParam.release_point_2, skillCalcParam.release_point_3 };
		return pointList [card.SkillList.ExpandCount];
	}
	
	/// <summary>
	/// 表示すべきスキル能力値のリストを返します.
	/// </summary>
	public static PELDETRO.SkillAbility[] GetSkillAbilityListToDisplay (PELDETRO.Skill skill)
	{
		// Keeps every SkillAbility value for which the skill reports a nonzero amount, in enum
		// order.
		PELDETRO.SkillAbility[] result = System.Array.FindAll ((PELDETRO.SkillAbility[])System.Enum.GetValues (typeof(PELDETRO.SkillAbility)), 
		                                                 i => skill.GetSkillAbility (i) != 0);
		// 全体上昇の場合は他の要素を除外
		if (result.Length >= 6) {
			// Six or more nonzero abilities collapse to the single All entry. For example, a skill
			// raising two stats returns those two, while one raising six returns just All.
			result = new PELDETRO.SkillAbility[] { PELDETRO.SkillAbility.All };
		}
		return result;
	}

	/// <summary>
	/// A card is usable as material only if it is not a regular in any set, not protected and not
	/// the leader.
	/// </summary>
	private static bool IsRemovablePlayerCard (PELDETRO.OwnPlayerCard card)
	{
		return !card.IsRegularInAnySetSource && !card.IsProtected && !card.IsLeader;
	}
}
