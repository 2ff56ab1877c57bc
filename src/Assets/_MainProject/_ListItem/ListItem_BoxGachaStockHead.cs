/*
 * A header variant that, after the base setup, shows total stock as current over maximum in a
 * label and in the StockBarAll slider.
 */
using UnityEngine;
using PELDETRO.Net;

public class ListItem_BoxGachaStockHead : ListItem_BoxGachaStockHeadBase
{
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	/// <summary>
	/// 初期化
	/// </summary>
	protected override void Init() {
		base.Init ();
		
		//現在値
		var maxAll = Screen_BoxGacha.SharedInstance.GetCardStockAllNOW ();
		//最大数
		var stock = Screen_BoxGacha.SharedInstance.GetCardStockAllMAX ();

		// Going by the calls, maxAll holds the current total and stock the maximum, so 45 and 60
		// show 45/60 and a 0.75 bar.
		Labels["PGM_StockAll"].text = maxAll + "/" + stock;

		//現在値 / 最大数値 => スライダーバー
		SetSliderValue ((float)maxAll / stock);
	}
	
	/// <summary>
	/// ストックバーを設定
	/// </summary>
	/// <param name="val">Next.</param>
	private void SetSliderValue (float val)
	{
		var slider = transform.Find ("Front/StockBarAll").GetComponent<UISlider> ();
		if (slider == null) {
			return;
		}
		slider.sliderValue = val;
	}
}
