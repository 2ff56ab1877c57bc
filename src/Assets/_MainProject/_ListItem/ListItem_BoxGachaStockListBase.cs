/*
 * A base row that labels a stock entry with a card name and a rarity icon, built from a special
 * card list entry or from a raw rarity value. Subclasses override both methods and call these
 * first.
 */
using UnityEngine;
using PELDETRO;
using PELDETRO.Net;

/// <summary>
/// ガチ還元種別一覧
/// </summary>
public class ListItem_BoxGachaStockListBase : MCView
{
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	/// <summary>
	/// プレイヤーカードデータ初期化
	/// </summary>
	/// <param name="info">Roc.</param>
    virtual public void InitPlayer(Tm_box_gacha_get_special_card_list_0_list info)
	{
		InitInternalLabel();
		InitInternalSprite();

		var card = new PlayerCard(info.card_id);
		Labels["PGM_Label"].text = card.FullName;
		Sprites["RarityIcon"].spriteName = card.Rarity.ToIconSpriteName ();
	}

	/// <summary>
	/// カードレアリティデータ初期化
	/// </summary>
	/// <param name="rarity">Rarity.</param>
    virtual public void InitRarity(int rarity)
	{
		InitInternalLabel();
		InitInternalSprite();
		
		// The int is cast straight to CardRarityRaw, so it must match that enum's values.
		var rarity2 = (CardRarityRaw)rarity;
		Labels["PGM_Label"].text = rarity2.GetFullName ();
		Sprites["RarityIcon"].spriteName = rarity2.ToIconSpriteName ();
	}
}
