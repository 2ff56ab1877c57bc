/*
 * Extends the base row with a current/max stock label and bar. The maximum comes from the table
 * stock for a player card, or from GetCardStockMAX for a rarity.
 */
using UnityEngine;
using PELDETRO;
using PELDETRO.Net;

/// <summary>
/// ストック残数の表示
/// </summary>
public class ListItem_BoxGachaStockList : ListItem_BoxGachaStockListBase
{
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	/// <summary>
	/// プレイヤーカードデータ初期化
	/// </summary>
	/// <param name="info">Info.</param>
    public override void InitPlayer(Tm_box_gacha_get_special_card_list_0_list info)
	{
		base.InitPlayer (info);
		
		// The base call sets up the labels and sprites first, which SetStockValue relies on.
		var stock = Screen_BoxGacha.SharedInstance.GetStockNowLeader (info.card_id);
		SetStockValue (stock.Stock, info.stock);
	}

	/// <summary>
	/// カードレアリティデータ初期化
	/// </summary>
	/// <param name="rarity">Rarity.</param>
    override public void InitRarity(int rarity)
	{
		base.InitRarity (rarity);
		
		var stock = Screen_BoxGacha.SharedInstance.GetStockNowRarity (rarity);
		SetStockValue (stock.Stock, Screen_BoxGacha.SharedInstance.GetCardStockMAX (rarity));
	}
	
	/// <summary>
	/// ストックの数を表示
	/// </summary>
	private void SetStockValue (int stockNow, int stockMax)
	{
		//現在値
		Labels["PGM_Stock"].text = stockNow + "/" + stockMax;
		
		//スライダー値は、現在値 / 最大数値
		var val = (float)stockNow / stockMax;
		//ストックバー表示更新
		var stockBar = transform.Find ("Front/StockBar").GetComponent<UISlider> ();
		// For example, 8 of 10 shows 8/10 and fills 0.8 of the bar.
		if (stockBar != null) {
			stockBar.sliderValue = val;
		}
	}
}
