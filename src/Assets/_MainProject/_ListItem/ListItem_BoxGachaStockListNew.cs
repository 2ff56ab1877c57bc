/*
 * A new-design stock row that adds only the current stock count after the base name and icon, with
 * no maximum and no bar.
 */
using UnityEngine;
using PELDETRO;
using PELDETRO.Net;

/// <summary>
/// ストック残数の表示(新デザイン)
/// </summary>
public class ListItem_BoxGachaStockListNew : ListItem_BoxGachaStockListBase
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
		
		var stock = Screen_BoxGacha.SharedInstance.GetStockNowLeader (info.card_id).Stock;
		InitStockLabel (stock);
	}

	/// <summary>
	/// カードレアリティデータ初期化
	/// </summary>
	/// <param name="rarity">Rarity.</param>
    override public void InitRarity(int rarity)
	{
		base.InitRarity (rarity);
		
		var stock = Screen_BoxGacha.SharedInstance.GetStockNowRarity (rarity).Stock;
		InitStockLabel (stock);
	}
	
	/// <summary>
	/// ストックの数を表示を初期化
	/// </summary>
	/// <param name="nowStock">Now stock.</param>
	private void InitStockLabel (int nowStock)
	{
		// {0,4} right-aligns the count in four characters, so 7 becomes three spaces then 7, and
		// longer numbers are not cut.
		Labels["PGM_Stock"].text = string.Format ("{0,4}", nowStock);
	}
}
