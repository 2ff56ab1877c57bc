/*
 * Stock row variant that shows only the current stock, padded to four characters, plus a rarity
 * icon. Leader rows need both Screen_BoxGacha lookups to succeed; otherwise only the name is
 * shown.
 */
using UnityEngine;
using PELDETRO;
using PELDETRO.Net;

public class ListItem_BoxGachaChangeStockNew : ListItem_BoxGachaChangeStockBase
{
	protected override void OnDestroy()
	{
		base.OnDestroy ();
	}
	protected override void InitLeader()
	{
		base.InitLeader();
		RocBoxGachaStockInfoItem stock = Screen_BoxGacha.SharedInstance.GetStockNowLeader (this.Info.PlayersTemplateId);
		Tm_box_gacha_get_special_card_list_0_list list = Screen_BoxGacha.SharedInstance.GetLeaderCardInfo (this.Info.PlayersTemplateId);
		if (stock == null || list == null) {
			return;
		}
		this.InitStockInfo (stock.Stock);
		this.InitRarityIcon ();
	}

	protected override void InitRarity()
	{
		base.InitRarity ();
		int now = Info.Stock;
		InitStockInfo (now);
		InitRarityIcon ();
	}

	/// <summary>
	/// The format {0,4} right-aligns to width four, e.g. 7 becomes three spaces and 7; longer
	/// numbers are not cut.
	/// </summary>
	void InitStockInfo(int now)
	{
		// 数値
		Labels["PGM_Stock"].text = string.Format("{0,4}",now);
	}

	void InitRarityIcon()
	{
		// Sprite lookup is prepared here, just before the icon is set.
		InitInternalSprite();
		CardRarityRaw rarity = (CardRarityRaw)Info.Rarity;
		Sprites ["RarityIcon"].spriteName = rarity.ToIconSpriteName ();
	}
}
