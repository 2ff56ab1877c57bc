/*
 * A stock header row whose title is a player card name or a rarity name, taken from a stock info
 * record.
 */
using UnityEngine;
using PELDETRO.Net;
using PELDETRO;

public class ListItem_BoxGachaStockHeadGet : MCView
{
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init(RocBoxGachaStockInfoItem roc) {
		InitInternalLabel();

		Labels ["PGM_LabelStock1"].text = GetTitleName (roc);
		// The bar is set to a fixed 0.2 rather than a value from the record.
		SetSliderValue (0.2f);
	}
	
	/// <summary>
	/// タイトル名をストック情報から作成
	/// </summary>
	/// <param name="roc">Roc.</param>
	public string GetTitleName (RocBoxGachaStockInfoItem roc)
	{
		// A nonzero template ID names a specific card; otherwise the rarity value is cast to
		// CardRarityRaw to get its name.
		if (roc.PlayersTemplateId != 0) {
			var card = new PELDETRO.PlayerCard(roc.PlayersTemplateId);
			return card.FullName;
		}

		return ((PELDETRO.CardRarityRaw)roc.Rarity).GetFullName ();
	}
	
	/// <summary>
	/// ストックバーを設定
	/// </summary>
	/// <param name="val">Next.</param>
	private void SetSliderValue (float val)
	{
		var slider = transform.Find ("Front/StockBar1").GetComponent<UISlider> ();
		if (slider == null) {
			return;
		}
		slider.sliderValue = val;
	}
}
