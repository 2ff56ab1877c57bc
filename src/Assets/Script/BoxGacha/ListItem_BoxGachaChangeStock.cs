/*
 * List row that shows a box gacha stock as "now/max" text plus a fill bar. Leader rows take both
 * values from Screen_BoxGacha lookups by template id. Rarity rows take now from the row's own info
 * and max from the stock maximum for that rarity.
 */
using UnityEngine;
using PELDETRO.Net;
using PELDETRO;

[AddComponentMenu("YTS/BoxGacha/ListItem_BoxGachaChangeStock")]
public class ListItem_BoxGachaChangeStock : ListItem_BoxGachaChangeStockBase
{
	protected override void OnDestroy ()
	{
		base.OnDestroy ();
	}

	protected override void InitLeader ()
	{
		base.InitLeader ();
		RocBoxGachaStockInfoItem stock = Screen_BoxGacha.SharedInstance.GetStockNowLeader(this.Info.PlayersTemplateId);
		Tm_box_gacha_get_special_card_list_0_list list = Screen_BoxGacha.SharedInstance.GetLeaderCardInfo(this.Info.PlayersTemplateId);
		// If either lookup finds nothing, the leader row keeps only its name, and the stock label
		// and bar stay as in the prefab.
		if(stock == null||list == null) {
			return;
		}
		this.InitStockInfo(stock.Stock,list.stock);
	}

	protected override void InitRarity ()
	{
		base.InitRarity ();
		int now = this.Info.Stock;
		int max = Screen_BoxGacha.SharedInstance.GetCardStockMAX(this.Info.Rarity);
		this.InitStockInfo(now,max);
	}

	/// <summary>
	/// Float division sets the bar, so a stock of 3 out of 12 reads "3/12" and fills it to 0.25.
	/// </summary>
	void InitStockInfo(int now,int max)
	{
		// 数値
		Labels["PGM_Stock"].text = now + "/" + max;
		
		// バー
		this.SetSliderValue((float)now / max);
	}

	void SetSliderValue(float val)
	{
		// The bar is found by the child path Front/StockBar on each call; rows whose bar has no
		// UISlider are left unchanged.
		UISlider slider = transform.Find("Front/StockBar").GetComponent<UISlider>();
		if(slider == null) {
			return;
		}
		slider.sliderValue = val;
	}
}
