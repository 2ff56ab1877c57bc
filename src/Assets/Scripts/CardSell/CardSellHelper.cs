/*
 * Computes sale prices in YP from the Tm_sale_card_calc parameter table and decides which owned
 * cards may be offered for sale. A single card's price picks base, level and skill rates by rarity
 * from seven-entry tables, adds them up and scales the sum by a percentage coefficient. The list
 * totals work differently: owned cards sum each card's own SellPrice, while present items are
 * priced one by one through the card-and-skill overload.
 */
using PELDETRO;
using PELDETRO.Net;

/// <summary>
/// CardSellで使用するヘルパー.
/// </summary>
public static class CardSellHelper
{
	/// <summary>
	/// カード価格(YP)計算
	/// </summary>
	/// <returns>total yp</returns>
	/// <param name="cards">カードリスト</param>	
	public static int GetPriceSellCards(OwnPlayerCard[] cards)
	{
		int ret = 0;
		// The total comes from each card's SellPrice property rather than from GetPriceSellCard.
		// An empty array gives 0.
		foreach (OwnPlayerCard card in cards) {
			ret += card.SellPrice;
		}
		return ret;
	}
	public static int GetPriceSellCards(PresentItem[] items)
	{
		int ret = 0;
		foreach (PresentItem item in items) {
			ret += GetPriceSellCard(item.GetCardInfo(), item.GetCardSkill());
		}
		return ret;
	}
	
	public static int GetPriceSellCard(OwnPlayerCard card)
	{
		Tm_sale_card_calc_list param = YTSApp.SharedInstance.ParamManager.GetParam<Tm_sale_card_calc>().items[0];
		// The rarity index selects one of the seven entries in each rate table, in the order n, r,
		// g, s, ss, us, le.
		int rare = card.RarityRaw.GetEnumIndex();
		float coefficient = param.players_coefficient / 100.0f;
		// Example: players_coefficient 80, base rate 100, level rate 10 at level 5, and skill rate
		// 20 with 2 skills gives 0.8 * (100 + 50 + 40) = 152. The cast to int drops any fraction.
		int price = (int)(coefficient *
		                   (PriceBaseRateList[rare] +
		                   PriceLevelRateList[rare] * card.Level +
		                   PriceSkillRateList[rare] * card.SkillList.HaveSkillNum
		                   ));
		return price;
	}

	public static int GetPriceSellCard(PlayerCard card, PlayerSkill skill)
	{
		var param = YTSApp.SharedInstance.ParamManager.GetParam<Tm_sale_card_calc>().items[0];
		int rare = card.RarityRaw.GetEnumIndex();
		float coefficient = param.players_coefficient / 100.0f;
		// Same formula as the owned-card overload, except the level term always uses level 1.
		int price = (int)(coefficient *
		                  (PriceBaseRateList[rare] +
		                  PriceLevelRateList[rare] * 1 +
		                  PriceSkillRateList[rare] * skill.HaveSkillNum
		                  ));
		return price;
	}

	/// <summary>
	/// 売却[YP]の計算定数
	/// </summary>
	/// <returns>基本値リスト</returns>
	private static int[] PriceBaseRateList {
		get {
			// Each rate property reads the table again and builds a new array on every access, so
			// one card's price reads the table four times.
			var param = YTSApp.SharedInstance.ParamManager.GetParam<Tm_sale_card_calc> ().items [0];
			return new int[7] {
				param.standard_players_n,
				param.standard_players_r,
				param.standard_players_g,
				param.standard_players_s,
				param.standard_players_ss,
				param.standard_players_us,
				param.standard_players_le
			};
		}
	}

	/// <summary>
	/// 売却[YP]の計算定数
	/// </summary>
	/// <returns>skill係数リスト</returns>
	private static int[] PriceSkillRateList {
		get {
			var param = YTSApp.SharedInstance.ParamManager.GetParam<Tm_sale_card_calc> ().items [0];
			return new int[7] {
				param.rate_skill_players_n,
				param.rate_skill_players_r,
				param.rate_skill_players_g,
				param.rate_skill_players_s,
				param.rate_skill_players_ss,
				param.rate_skill_players_us,
				param.rate_skill_players_le
			};
		}
	}

	private static int[] PriceLevelRateList {
		get {
			var param = YTSApp.SharedInstance.ParamManager.GetParam<Tm_sale_card_calc> ().items [0];
			return new int[7] {
				param.rate_lv_players_n,
				param.rate_lv_players_r,
				param.rate_lv_players_g,
				param.rate_lv_players_s,
				param.rate_lv_players_ss,
				param.rate_lv_players_us,
				param.rate_lv_players_le
			};
		}
	}

	/// <summary>
	/// 売却対象として選択可能なカードか
	/// </summary>
	/// <returns><c>true</c>, 選択可能な場合</returns>
	/// <param name="card">Card.</param>
	public static bool IsSelectableCardSell(OwnPlayerCard card)
	{
		// リーダーカードでないこと
		// カードのプロテクトがONでないこと
		// 通常セットのいずれにも含まれていないこと
		return !card.IsLeader && !card.IsProtected && !card.IsRegularInAnySetSource;
	}
}
