/*
 * Static helpers for card mixing. They price materials in Yp and value them in experience using
 * the single row of the Tm_compose_card_calc table. They also decide which owned cards and items
 * may act as base or material for the normal, limit and special routes, and list why a route is
 * blocked. Each per-rarity table property rebuilds its array from that row on every read. Prices
 * and experience multiply a table entry by a coefficient read as a percentage, then truncate to
 * int. Reason enums map to localized text and display priorities through extension methods.
 */
using System.Collections.Generic;
using System.Linq;
using PELDETRO;
using PELDETRO.Net;

public static class CardMixHelper
{
	/// <summary>
	/// Base normal-mix prices per rarity, indexed by CardRarityRaw.GetEnumIndex(), so the entry
	/// order must match that index order.
	/// </summary>
	private static int[] NormalPlayersPrices{
		get{
			var rateParam = YTSApp.SharedInstance.ParamManager.GetParam<Tm_compose_card_calc>().items[0];
			return new int[]{
				rateParam.point_standard_players_n,
				rateParam.point_standard_players_r,
				rateParam.point_standard_players_g,
				rateParam.point_standard_players_s,
				rateParam.point_standard_players_ss,
				rateParam.point_standard_players_us,
				rateParam.point_standard_players_le
			};
		}
	}
	/// <summary>
	/// Sums the per-card prices. An empty array costs 0.
	/// </summary>
	public static int GetPriceNormalCards(OwnPlayerCard[] cardList)
	{
		int point = 0;
		foreach (OwnPlayerCard i in cardList) {
			point += GetPriceNormalCard(i.RarityRaw);
		}
			
		return point;
	}

	/// <summary>
	/// Scales the rarity's base price by the coefficient percent. For example, base 200 with
	/// coefficient 150 gives 300, and base 101 with coefficient 50 gives 50.5, which truncates to
	/// 50.
	/// </summary>
	public static int GetPriceNormalCard(CardRarityRaw r)
	{
		var rateParam = YTSApp.SharedInstance.ParamManager.GetParam<Tm_compose_card_calc>().items[0];
		var eRarity = r.GetEnumIndex();
		var rate = rateParam.point_players_coefficient / 100.0f;
		return (int)(NormalPlayersPrices[eRarity] * rate);
	}

	/// <summary>
	/// Returns the longest leading run of cards whose running price total stays within the user's
	/// Yp, without reordering. With Yp 500 and prices 200, 200, 200, the totals are 200, 400, 600,
	/// so two cards come back.
	/// </summary>
	public static OwnPlayerCard[] GetEnoughPriceCardList(OwnPlayerCard[] list)
	{
		int ownyp = YTSApp.SharedInstance.MyUser.Info.Static.Yp;
		int total = 0;
		int index = 0;

		for (int i = 0; i < list.Length; i++) {
			total += GetPriceNormalCard(list[i].RarityRaw);
			// The break comes before index moves, so the card that first overshoots is left out,
			// and so is every card after it, even a cheaper one.
			if (ownyp < total) break;
			index = i + 1;
		}
		return list.Take(index).ToArray();
	}

	/// <summary>
	/// Three base coach prices, selected by the item's Value0.
	/// </summary>
	private static int[] NormalCoarchPrices{
		get{
			var rateParam = YTSApp.SharedInstance.ParamManager.GetParam<Tm_compose_card_calc>().items[0];
			return new int[]{
				rateParam.point_standard_coach_n,
				rateParam.point_standard_coach_r,
				rateParam.point_standard_coach_sr
			};
		}
	}
	/// <summary>
	/// Computes base[Value0] × count × coefficient percent. For example, base 100, count 3 and
	/// coefficient 50 give 150.
	/// </summary>
	public static int GetPriceNormalCoarch(Item item, int count)
	{
		var rateParam = YTSApp.SharedInstance.ParamManager.GetParam<Tm_compose_card_calc>().items[0];
		float rate = rateParam.point_coach_coefficient / 100.0f;
		return (int)(NormalCoarchPrices[item.Value0] * count * rate);
	}

	/// <summary>
	/// The base value comes from the legend flags, and IsLegendNormal is tested first, so it wins
	/// if both flags are set. The result is then multiplied by the item count required for this
	/// card's rarity.
	/// </summary>
	public static int GetPriceMaxUpSuperVisor(PlayerCard card)
	{
		var rateParam = YTSApp.SharedInstance.ParamManager.GetParam<Tm_compose_card_calc>().items[0];
		int itemCount = CardMixHelper.GetItemCountMaxUpSuperVisor(card);
		float rate = rateParam.max_point_manager_coefficient / 100.0f;

		var sPoint = rateParam.max_point_standard_manager_n;
		if (card.IsLegendNormal) {
			sPoint = rateParam.max_point_standard_manager_le;
		}
		else if (card.IsSLegend) {
			sPoint = rateParam.max_point_standard_manager_le2;
		}

		return (int)(sPoint * itemCount * rate);
	}

	/// <summary>
	/// Twelve slots indexed by (int)card.Rarity, not by GetEnumIndex. Several slots read the same
	/// us column, so those rarities share one value.
	/// </summary>
	private static int[] MaxUpPlayersPrices{
		get{
			var rateParam = YTSApp.SharedInstance.ParamManager.GetParam<Tm_compose_card_calc>().items[0];
			return new int[]{
				rateParam.max_point_standard_players_n,
				rateParam.max_point_standard_players_r,
				rateParam.max_point_standard_players_g,
				rateParam.max_point_standard_players_s,
				rateParam.max_point_standard_players_ss,
				rateParam.max_point_standard_players_us,
				rateParam.max_point_standard_players_us,
				rateParam.max_point_standard_players_us3,
				rateParam.max_point_standard_players_us2,
				rateParam.max_point_standard_players_us,
				rateParam.max_point_standard_players_le,
				rateParam.max_point_standard_players_le2,
			};
		}
	}
	/// <summary>
	/// Looks up the max-up base price by the card's Rarity and scales it by the players coefficient
	/// percent.
	/// </summary>
	public static int GetPriceMaxUpCard (PlayerCard card)
	{
		var rateParam = YTSApp.SharedInstance.ParamManager.GetParam<Tm_compose_card_calc>().items[0];
		float rate = rateParam.max_point_players_coefficient / 100.0f;
		int price = MaxUpPlayersPrices[(int)card.Rarity];
		return (int)(price * rate);
	}

	/// <summary>
	/// Special-route base prices for six rarities, indexed by GetEnumIndex.
	/// </summary>
	private static int[] SpecialPlayersPrices{
		get{
			var rateParam = YTSApp.SharedInstance.ParamManager.GetParam<Tm_compose_card_calc>().items[0];
			return new int[]{
				rateParam.evolution_point_standard_players_n,
				rateParam.evolution_point_standard_players_r,
				rateParam.evolution_point_standard_players_g,
				rateParam.evolution_point_standard_players_s,
				rateParam.evolution_point_standard_players_ss,
				rateParam.evolution_point_standard_players_us,
			};
		}
	}
	/// <summary>
	/// Multiplies the rarity's special base price by the special item count and the coefficient
	/// percent.
	/// </summary>
	public static int GetPriceSpecialSuperVisor (CardRarityRaw r)
	{
		var rateParam = YTSApp.SharedInstance.ParamManager.GetParam<Tm_compose_card_calc>().items[0];
		int rarity = r.GetEnumIndex();
		int itemCount = GetitemCountSpecialSuperVisor(r);
		float rate = rateParam.evolution_point_players_coefficient / 100.0f;
		return (int)(SpecialPlayersPrices[rarity] * itemCount * rate);
	}

	/// <summary>
	/// Uses the same twelve-slot layout as MaxUpPlayersPrices, so both tables line up for one
	/// Rarity value.
	/// </summary>
	private static int[] MaxUpItemCount{
		get{
			var rateParam = YTSApp.SharedInstance.ParamManager.GetParam<Tm_compose_card_calc>().items[0];
			return new int[]{
				rateParam.max_count_manager_players_n,
				rateParam.max_count_manager_players_r,
				rateParam.max_count_manager_players_g,
				rateParam.max_count_manager_players_s,
				rateParam.max_count_manager_players_ss,
				rateParam.max_count_manager_players_us,
				rateParam.max_count_manager_players_us,
				rateParam.max_count_manager_players_us3,
				rateParam.max_count_manager_players_us2,
				rateParam.max_count_manager_players_us,
				rateParam.max_count_manager_players_le,
				rateParam.max_count_manager_players_le2,
			};
		}
	}
	/// <summary>
	/// Serves both as the price multiplier in GetPriceMaxUpSuperVisor and as the minimum stack size
	/// in GetSelectableLimitSubItem.
	/// </summary>
	public static int GetItemCountMaxUpSuperVisor (PlayerCard card)
	{
		return MaxUpItemCount[(int)card.Rarity];
	}

	private static int[] SpecialItemCount{
		get{
			var rateParam = YTSApp.SharedInstance.ParamManager.GetParam<Tm_compose_card_calc>().items[0];
			return new int[]{
				rateParam.evolution_count_manager_players_n,
				rateParam.evolution_count_manager_players_r,
				rateParam.evolution_count_manager_players_g,
				rateParam.evolution_count_manager_players_s,
				rateParam.evolution_count_manager_players_ss,
				rateParam.evolution_count_manager_players_us,
			};
		}
	}
	/// <summary>
	/// Gives the number of special items a card of this rarity needs, and sets the minimum stack
	/// size in GetSelectableSpecialSubItem.
	/// </summary>
	public static int GetitemCountSpecialSuperVisor (CardRarityRaw r)
	{
		return SpecialItemCount[r.GetEnumIndex()];
	}

	/// <summary>
	/// A base card qualifies if it can take either material cards or experience items.
	/// </summary>
	public static bool IsSelectableNormalBaseCardByCardAndItem (OwnPlayerCard baseCard)
	{
		return IsSelectableNormalBaseCard (baseCard) || IsSelectableNormalBaseCardByItem (baseCard);
	}

	/// <summary>
	/// Cards at max level, retired or flagged IsUSGrowth are refused outright. Otherwise at least
	/// one eligible material card must exist.
	/// </summary>
	public static bool IsSelectableNormalBaseCard (OwnPlayerCard baseCard)
	{
		if (baseCard.IsLevelMax ||
			baseCard.IsRetire ||
			baseCard.IsUSGrowth) {
			return false;
		}
			
		return GetSelectableNormalSubCard(baseCard).Length != 0;
	}


	/// <summary>
	/// Past the same exclusions, eligibility depends only on whether the user holds any CardExp
	/// item at all.
	/// </summary>
	public static bool IsSelectableNormalBaseCardByItem (OwnPlayerCard baseCard)
	{
		if (baseCard.IsLevelMax ||
			baseCard.IsRetire ||
			baseCard.IsUSGrowth) {
			return false;
		}

		Item[] items = GetSelectableNormalSubItem();
		return items != null && items.Length > 0;
	}

	/// <summary>
	/// Scans CardList.List with the normal material rule.
	/// </summary>
	public static OwnPlayerCard[] GetSelectableNormalSubCard (OwnPlayerCard baseCard)
	{
		return System.Array.FindAll(YTSApp.SharedInstance.MyUser.CardList.List, i => {
			return IsSelectableNormalSubCard(baseCard, i);
		});
	}

	/// <summary>
	/// A material must be a different card, compared by Index, and must not be regular, protected
	/// or leader.
	/// </summary>
	public static bool IsSelectableNormalSubCard (OwnPlayerCard baseCard, OwnPlayerCard card)
	{
		return baseCard.Index != card.Index &&
			!card.IsRegularInAnySetSource &&
			!card.IsProtected &&
			!card.IsLeader;
	}

	/// <summary>
	/// Returns CardExp items sorted by Value0, highest first.
	/// </summary>
	public static Item[] GetSelectableNormalSubItem ()
	{
		Item[] items = System.Array.FindAll (YTSApp.SharedInstance.MyUser.ItemList.List, i => {
			return i.UseType == ItemUseType.CardExp;
		});
		System.Array.Sort (items, delegate(Item x, Item y) {
			return y.Value0  - x.Value0;
		});

		return items;
	}

	/// <summary>
	/// This also refuses warehouse cards, and stops at the first matching material found.
	/// </summary>
	public static bool IsSelectableLimitBaseCard (OwnPlayerCard baseCard)
	{
		if(	baseCard.IsLevelEvoMax ||
			baseCard.IsRetire ||
			baseCard.IsUSGrowth ||
			baseCard.IsInWareHouse)
		{
			return false;
		}

		OwnPlayerCard ret = System.Array.Find (YTSApp.SharedInstance.MyUser.CardList.List, i => {
			return IsSelectableLimitSubCard(baseCard, i);
		});

		return ret != null;
	}

	/// <summary>
	/// Uses the same exclusions as the card-based check, but succeeds if any suitable item stack
	/// exists.
	/// </summary>
	public static bool IsSelectableLimitBaseCardByItem (OwnPlayerCard baseCard)
	{
		if(	baseCard.IsLevelEvoMax ||
			baseCard.IsRetire ||
			baseCard.IsUSGrowth ||
			baseCard.IsInWareHouse)
		{
			return false;
		}

		Item[] items = GetSelectableLimitSubItem(baseCard);
		return items != null && items.Length > 0;
	}

	public static OwnPlayerCard[] GetSelectableLimitSubCard (OwnPlayerCard baseCard)
	{
		return System.Array.FindAll(YTSApp.SharedInstance.MyUser.CardList.List, i => {
			return IsSelectableLimitSubCard(baseCard, i);
		});
	}

	/// <summary>
	/// Adds to the normal rule: the material must share the base card's PersonalID and raw rarity.
	/// </summary>
	public static bool IsSelectableLimitSubCard (OwnPlayerCard baseCard, OwnPlayerCard card)
	{
		if (!IsSelectableNormalSubCard (baseCard, card)) {
			return false;
		}

		return baseCard.PersonalID == card.PersonalID &&
			baseCard.RarityRaw == card.RarityRaw;
	}

	/// <summary>
	/// Matches CardNormalEve items with Value0 0, the card's team in Value1, and a stack at least
	/// as large as the max-up count. For IsSLegend cards a fixed team id of 13 replaces
	/// OfficialTeam.
	/// </summary>
	public static Item[] GetSelectableLimitSubItem (OwnPlayerCard baseCard)
	{
		int cnt = CardMixHelper.GetItemCountMaxUpSuperVisor(baseCard);
		int teamId = (baseCard.IsSLegend ? 13 : (int)baseCard.OfficialTeam);
		Item[] items = System.Array.FindAll (YTSApp.SharedInstance.MyUser.ItemList.List, i => {
			return	i.UseType == ItemUseType.CardNormalEve &&
					i.Value0 == 0 &&
					i.Value1 == teamId &&
					i.Count >= cnt;
		});

		return items;
	}

	/// <summary>
	/// Unlike the limit checks, this refuses base cards that are regular, protected or leader, and
	/// then requires CanSpecialEvo.
	/// </summary>
	public static bool IsSelectableSpecialBaseCardByItem (OwnPlayerCard baseCard)
	{
		if(	baseCard.IsRegularInAnySetSource ||
			baseCard.IsProtected ||
			baseCard.IsLeader ||
			baseCard.IsRetire ||
			baseCard.IsInWareHouse)
		{
			return false;
		}

		if (!baseCard.CanSpecialEvo) {
			return false;
		}

		Item[] items = GetSelectableSpecialSubItem(baseCard);
		return items != null && items.Length > 0;
	}

	/// <summary>
	/// Raw rarities above 10 get an empty array rather than null, so callers' Length checks still
	/// hold.
	/// </summary>
	public static Item[] GetSelectableSpecialSubItem (OwnPlayerCard baseCard)
	{
		if ((int)baseCard.RarityRaw > 10) {
			return new Item[]{};
		}

		// Matches CardSpEvo items with Value0 1 and the card's OfficialTeam in Value1, with no
		// legend substitution.
		int cnt = CardMixHelper.GetitemCountSpecialSuperVisor(baseCard.RarityRaw);
		Item[] items = System.Array.FindAll (YTSApp.SharedInstance.MyUser.ItemList.List, i => {
			return	i.UseType == ItemUseType.CardSpEvo &&
					i.Value0 == 1 &&
					i.Value1 == (int)baseCard.OfficialTeam &&
					i.Count >= cnt;
		});

		return items;
	}

	/// <summary>
	/// The two per-rarity flags choose the requirement. Both set needs evo max and level max. Limit
	/// alone needs evo max. Level alone needs base level max. Neither needs nothing.
	/// </summary>
	public static bool IsPassedSpecialLvTerm (OwnPlayerCard baseCard)
	{
		bool isLvMax = SpecialIsLvMax[baseCard.RarityRaw.GetEnumIndex()] != 0;
		bool isLvLimitMax = SpecialIsLvLimitMax[baseCard.RarityRaw.GetEnumIndex()] != 0;

		if (isLvLimitMax) {
			if (isLvMax) {
				return baseCard.IsLevelEvoMax && baseCard.IsLevelMax;
			}

			return baseCard.IsLevelEvoMax;
		}
				
		if (isLvMax) {
			return baseCard.IsLevelBaseMax;
		}

		return true;
	}

	/// <summary>
	/// A nonzero entry means the rarity must reach max level before special evolution.
	/// </summary>
	private static int[] SpecialIsLvMax{
		get{
			var rateParam = YTSApp.SharedInstance.ParamManager.GetParam<Tm_compose_card_calc>().items[0];
			return new int[]{
				rateParam.evolution_lv_maximum_players_n,
				rateParam.evolution_lv_maximum_players_r,
				rateParam.evolution_lv_maximum_players_g,
				rateParam.evolution_lv_maximum_players_s,
				rateParam.evolution_lv_maximum_players_ss,
				rateParam.evolution_lv_maximum_players_us,
			};
		}
	}

	/// <summary>
	/// A nonzero entry means the rarity must reach the evo (limit) maximum.
	/// </summary>
	private static int[] SpecialIsLvLimitMax{
		get{
			var rateParam = YTSApp.SharedInstance.ParamManager.GetParam<Tm_compose_card_calc>().items[0];
			return new int[]{
				rateParam.evolution_max_lv_maximum_players_n,
				rateParam.evolution_max_lv_maximum_players_r,
				rateParam.evolution_max_lv_maximum_players_g,
				rateParam.evolution_max_lv_maximum_players_s,
				rateParam.evolution_max_lv_maximum_players_ss,
				rateParam.evolution_max_lv_maximum_players_us,
			};
		}
	}

	/// <summary>
	/// Flat experience a material card gives, by rarity.
	/// </summary>
	private static int[] ExpStandardCard{
		get{
			var rateParam = YTSApp.SharedInstance.ParamManager.GetParam<Tm_compose_card_calc>().items[0];
			return new int[]{
				rateParam.exp_standard_players_n,
				rateParam.exp_standard_players_r,
				rateParam.exp_standard_players_g,
				rateParam.exp_standard_players_s,
				rateParam.exp_standard_players_ss,
				rateParam.exp_standard_players_us,
				rateParam.exp_standard_players_le,
			};
		}
	}

	/// <summary>
	/// Experience added per level of the material card.
	/// </summary>
	private static int[] ExpLvRate{
		get{
			var rateParam = YTSApp.SharedInstance.ParamManager.GetParam<Tm_compose_card_calc>().items[0];
			return new int[]{
				rateParam.exp_rate_lv_players_n,
				rateParam.exp_rate_lv_players_r,
				rateParam.exp_rate_lv_players_g,
				rateParam.exp_rate_lv_players_s,
				rateParam.exp_rate_lv_players_ss,
				rateParam.exp_rate_lv_players_us,
				rateParam.exp_rate_lv_players_le,
			};
		}
	}

	/// <summary>
	/// Experience added per skill the material card holds.
	/// </summary>
	private static int[] ExpSkillRate{
		get{
			var rateParam = YTSApp.SharedInstance.ParamManager.GetParam<Tm_compose_card_calc>().items[0];
			return new int[]{
				rateParam.exp_rate_skill_players_n,
				rateParam.exp_rate_skill_players_r,
				rateParam.exp_rate_skill_players_g,
				rateParam.exp_rate_skill_players_s,
				rateParam.exp_rate_skill_players_ss,
				rateParam.exp_rate_skill_players_us,
				rateParam.exp_rate_skill_players_le,
			};
		}
	}
	/// <summary>
	/// Adds standard, level and skill experience, then scales by the coefficient percent. For
	/// example, standard 100, rate 10 at level 5, and rate 20 with 2 skills give 100+50+40=190,
	/// which a 100 coefficient leaves at 190.
	/// </summary>
	public static int GetExpPlayerCard (OwnPlayerCard card)
	{
		var rateParam = YTSApp.SharedInstance.ParamManager.GetParam<Tm_compose_card_calc>().items[0];
		var origin = rateParam.exp_players_coefficient / 100.0f;
		int rarity = card.RarityRaw.GetEnumIndex();
		int standardExp = ExpStandardCard[rarity];
		int lvExp = ExpLvRate[rarity] * card.Level;
		int skillExp = ExpSkillRate [rarity] * card.SkillList.HaveSkillNum;
		return (int)((standardExp + lvExp + skillExp) * origin);
	}

	/// <summary>
	/// remainExp is the max-level required_exp minus the sum of current Exp and the current level's
	/// required_exp. Cards are taken in order until the gathered exp reaches remainExp.
	/// </summary>
	public static OwnPlayerCard[] GetLevelMaxPlayerCardList(OwnPlayerCard target, OwnPlayerCard[] cards)
	{
		var nextLevelInfo = YTSParams.GetPlayerGrowthInfo(target.RarityRaw, target.LevelMax);
		var thisLevelInfo = YTSParams.GetPlayerGrowthInfo(target.RarityRaw, target.Level);
		int targetExp = target.Exp;
		int neccesaryExp = thisLevelInfo.required_exp;
		int needExp = targetExp + neccesaryExp;
		int remainExp = nextLevelInfo.required_exp - needExp;

		int exp = 0;
		int index = 0;
		for (int i = 0; i < cards.Length; i++) {
			// The check runs before adding, so the card that crosses the target is kept. With
			// remain 250 and 100 each, three cards come back. A remainExp of 0 or less returns
			// none.
			if (remainExp <= exp) break;
			exp += GetExpPlayerCard(cards[i]);
			index = i + 1;
		}
		return cards.Take (index).ToArray();
	}

	/// <summary>
	/// Value0 selects one of three coach base exps, scaled by the coach coefficient percent.
	/// </summary>
	public static int GetExpCoach (Item item)
	{
		var rateParam = YTSApp.SharedInstance.ParamManager.GetParam<Tm_compose_card_calc>().items[0];
		var origin = rateParam.exp_coach_coefficient / 100.0f;
		var standardExp = new int[]{rateParam.exp_standard_coach_n,
			rateParam.exp_standard_coach_r,
			rateParam.exp_standard_coach_sr};
		return (int)(standardExp[item.Value0] * origin);
	}

	/// <summary>
	/// Uses the same remainExp as GetLevelMaxPlayerCardList, then rounds up how many coaches cover
	/// it. For example, 250 remaining at 100 each needs 3.
	/// </summary>
	public static int GetLevelMaxCoachNum(OwnPlayerCard card, Item coach)
	{
		var nextLevelInfo = YTSParams.GetPlayerGrowthInfo(card.RarityRaw, card.LevelMax);
		var thisLevelInfo = YTSParams.GetPlayerGrowthInfo(card.RarityRaw, card.Level);
		int targetExp = card.Exp;
		int neccesaryExp = thisLevelInfo.required_exp;
		int needExp = targetExp + neccesaryExp;
		int remainExp = nextLevelInfo.required_exp - needExp;
		int oneExp = GetExpCoach(coach);
		// Returning early for 0 or below avoids dividing when nothing is needed.
		if (remainExp <= 0) {
			return 0;
		}
			
		// Decimal division gives an exact quotient before Ceiling.
		return (System.Int32)System.Math.Ceiling((System.Decimal)remainExp / (System.Decimal)oneExp);
	}

	/// <summary>
	/// カード一括選択処理
	/// </summary>
	public static OwnPlayerCard[] ExtractAutoSelection(OwnPlayerCard[] sourceList, int length)
	{
		// A null source yields an empty array, so the chained helpers get a non-null input.
		if (sourceList == null) {
			return new OwnPlayerCard[]{};
		}

		// Cards with any skill, burst or special effect are never auto-picked.
		OwnPlayerCard[] workList = System.Array.FindAll (sourceList, i => {
			return !i.SkillList.IsHaveSkillOneOrMore &&
				   !i.IsBurst &&
				   !i.IsEnableSpecialEffect;
		});

		// Normal cards come before Regular ones, each keeping source order. Other rarities are
		// dropped before Take(length).
		OwnPlayerCard[] normal = System.Array.FindAll (workList, i => i.RarityRaw == CardRarityRaw.Normal);
		OwnPlayerCard[] regular = System.Array.FindAll (workList, i => i.RarityRaw == CardRarityRaw.Regular);

		return normal.Concat (regular).Take (length).ToArray();
	}

	/// <summary>
	/// Filters first, then caps by the experience the target can still absorb, and last by
	/// affordable Yp. The Yp prefix is therefore cut from the already exp-capped list.
	/// </summary>
	public static OwnPlayerCard[] ExtractAutSelectionForCardMix(OwnPlayerCard target, OwnPlayerCard[] sourceList, int length){
		var extractCards = ExtractAutoSelection(sourceList, length);
		var maxLvCards = GetLevelMaxPlayerCardList(target, extractCards);
		var enoughCards = GetEnoughPriceCardList(maxLvCards);
		return enoughCards;
	}

	/// <summary>
	/// カード限界突破不可理由種別
	/// </summary>
	public enum LimitUpReasonType
	{
		/// <summary>リタイア</summary>
		Retire = 1,
		/// <summary>倉庫に入っている</summary>
		InWarehouse = 2,
		/// <summary>対象カードが限界突破MAX</summary>
		LimitMax = 3,
		/// <summary>対象カードが限界突破不可</summary>
		USGrowth = 4,
		/// <summary>アイテム不足</summary>
		LackItem = 5,

		/// <summary>指定のカードが見つからない</summary>
		SubNotHave = 6,
		/// <summary>指定のカードが倉庫にいる</summary>
		SubInWarehouse = 7,
		/// <summary>指定のカードが保護されている</summary>
		SubProtected = 8,
		///<summary>	指定のカードがレギュラー設定されている	</summary>
		SubRegular = 9,
		///<summary>	指定のカードがピックアップ対象になっている	</summary>
		SubPickupBurst = 10,
		///<summary>	指定のカードがリーダー設定されている	</summary>
		SubLeader = 11
	}

	/// <summary>
	/// カード特殊進化不可理由種別
	/// </summary>
	public enum SpecialReasonType
	{
		/// <summary>リタイア</summary>
		Retire = 1,
		/// <summary>倉庫に入っている</summary>
		InWarehouse = 2,
		/// <summary>カード保護設定されている</summary>
		Protected = 3,
		/// <summary>レギュラー設定されている</summary>
		Regular = 4,
		/// <summary>限界突破が足りない</summary>
		LackLimit = 5,
		/// <summary>レベルが足りない</summary>
		LackLevel = 6,
		/// <summary>ピックアップ設定されている</summary>
		PickupBurst = 7,
		/// <summary>アイテムが足りない</summary>
		LackItem = 8,
		/// <summary>次の特殊進化カードIDがない</summary>
		NilNext = 9,
		/// <summary>リーダー設定されている</summary>
		Leader = 10
	}

	/// <summary>
	/// Collects every applicable reason rather than stopping at the first. The list follows check
	/// order, not display priority, and an empty result means no reason was found.
	/// </summary>
	public static LimitUpReasonType[] GetLimitUpImpossibleReasonTypeList (OwnPlayerCard baseCard)
	{
		List<LimitUpReasonType> reasonTypeList = new List<LimitUpReasonType>();

		if (baseCard.IsRetire) {
			reasonTypeList.Add (LimitUpReasonType.Retire);
		}

		if (baseCard.IsInWareHouse) {
			reasonTypeList.Add (LimitUpReasonType.InWarehouse);
		}

		if (baseCard.IsLevelEvoMax) {
			reasonTypeList.Add (LimitUpReasonType.LimitMax);
		}

		if (baseCard.IsUSGrowth) {
			reasonTypeList.Add (LimitUpReasonType.USGrowth);
		}

		if (GetSelectableLimitSubItem(baseCard).Length <= 0) {
			reasonTypeList.Add (LimitUpReasonType.LackItem);
		}

		// These flags are gathered over CardList.ListAll, not the List the selection methods scan.
		bool checkHasSubCard = false, checkHasSubProtected = false, checkSubInWarehouse = false;
		bool checkRegular = false, checkPickupBurst = false, checkLeader = false;
		foreach (OwnPlayerCard i in YTSApp.SharedInstance.MyUser.CardList.ListAll)
		{
			// Uses the loose candidate test so that protected, regular or leader cards still count
			// and can each be reported.
			if (CardMixHelper.IsEnableLimitSubCard(baseCard, i))
			{
				checkHasSubCard = true;

				// For a warehouse candidate, the regular, leader and burst checks are skipped,
				// while protection is checked either way.
				if (i.IsInWareHouse) {
					checkSubInWarehouse = true;
				}
				else {
					if (i.IsRegularInAnySetSource) {
						checkRegular = true;
					}

					if (i.IsLeader) {
						checkLeader = true;
					}

					if (i.IsBurstProtected) {
						checkPickupBurst = true;
					}
				}

				if (i.IsNormalProtected) {
					checkHasSubProtected = true;
				}
			}
		}

		// SubNotHave is added only when no candidate matched at all.
		if (!checkHasSubCard) {
			reasonTypeList.Add (LimitUpReasonType.SubNotHave);
		}

		if (checkSubInWarehouse) {
			reasonTypeList.Add (LimitUpReasonType.SubInWarehouse);
		}

		if (checkHasSubProtected) {
			reasonTypeList.Add (LimitUpReasonType.SubProtected);
		}

		if (checkRegular) {
			reasonTypeList.Add (LimitUpReasonType.SubRegular);
		}

		if (checkPickupBurst) {
			reasonTypeList.Add (LimitUpReasonType.SubPickupBurst);
		}

		if (checkLeader) {
			reasonTypeList.Add (LimitUpReasonType.SubLeader);
		}

		return reasonTypeList.ToArray();
	}

	/// <summary>
	/// Looser than IsSelectableLimitSubCard: it skips retired cards but ignores protection, regular
	/// and leader status.
	/// </summary>
	private static bool IsEnableLimitSubCard (OwnPlayerCard baseCard, OwnPlayerCard subCard)
	{
		return	baseCard.Index != subCard.Index &&
				!subCard.IsRetire &&
				baseCard.PersonalID == subCard.PersonalID &&
				baseCard.RarityRaw == subCard.RarityRaw;
	}

	/// <summary>
	/// Each failed condition adds its reason independently, so several can appear together.
	/// </summary>
	public static SpecialReasonType[] GetSpecialImpossibleReasonTypeList (OwnPlayerCard baseCard)
	{
		List<SpecialReasonType> reasonTypeList = new List<SpecialReasonType>();

		if (baseCard.IsRetire) {
			reasonTypeList.Add (SpecialReasonType.Retire);
		}

		if (baseCard.IsInWareHouse) {
			reasonTypeList.Add (SpecialReasonType.InWarehouse);
		}

		if (baseCard.IsNormalProtected) {
			reasonTypeList.Add (SpecialReasonType.Protected);
		}

		if (baseCard.IsRegularInAnySetSource) {
			reasonTypeList.Add (SpecialReasonType.Regular);
		}

		if (!baseCard.IsLevelEvoMax) {
			reasonTypeList.Add (SpecialReasonType.LackLimit);
		}

		if (!baseCard.IsLevelMax) {
			reasonTypeList.Add (SpecialReasonType.LackLevel);
		}

		if (baseCard.IsBurstProtected) {
			reasonTypeList.Add (SpecialReasonType.PickupBurst);
		}

		if (GetSelectableSpecialSubItem(baseCard).Length <= 0) {
			reasonTypeList.Add (SpecialReasonType.LackItem);
		}

		if (!baseCard.IsExistSpecialEvo) {
			reasonTypeList.Add (SpecialReasonType.NilNext);
		}

		if (baseCard.IsLeader) {
			reasonTypeList.Add (SpecialReasonType.Leader);
		}

		return reasonTypeList.ToArray();
	}

	/// <summary>
	/// The key is the prefix plus the enum member's name, so renaming a member changes which string
	/// is looked up.
	/// </summary>
	public static string ToLocalizeString(this LimitUpReasonType type)
	{
		return Localization.instance["CARDMIX_IMPOSSIBLE_LIMITUP_" + type.ToString()];
	}

	public static string ToLocalizeString(this SpecialReasonType type)
	{
		return Localization.instance["CARDMIX_IMPOSSIBLE_SPECIAL_" + type.ToString()];
	}

	/// <summary>
	/// Priority table 0 serves limit reasons. A missing table or entry gives priority 0.
	/// </summary>
	public static int ToPriority(this LimitUpReasonType type)
	{
		var lst = YTSParams.GetCardMixImpossiblePriorityData(0);
		if (lst == null) {
			return 0;
		}

		var result = System.Array.Find(lst, i => i.condition_id == (int)type);
		return result != null ? result.view_priority : 0;
	}

	/// <summary>
	/// Priority table 1 serves special reasons, with the same fallback to 0.
	/// </summary>
	public static int ToPriority(this SpecialReasonType type)
	{
		var lst = YTSParams.GetCardMixImpossiblePriorityData(1);
		if (lst == null) {
			return 0;
		}

		var result = System.Array.Find(lst, i => i.condition_id == (int)type);
		return result != null ? result.view_priority : 0;
	}
}
