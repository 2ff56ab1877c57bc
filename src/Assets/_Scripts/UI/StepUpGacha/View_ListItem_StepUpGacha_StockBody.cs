/*
 * Fills one box-gacha stock row with the remaining count, a name and a rarity icon.
 */
namespace PELDETRO.StepUpGacha
{
	public class View_ListItem_StepUpGacha_StockBody : MCView
	{
		public void Init(PELDETRO.Net.RocBoxGachaStockInfoItem stock)
		{
			InitInternalSprite();
			InitInternalLabel();

			// Right-aligned in four characters, so 7 shows as "   7".
			Labels["PGM_Stock"].text = string.Format("{0,4}", stock.Stock);

			var label = Labels["PGM_Label"];
			var icon = Sprites["RarityIcon"];
			// Featured entries take their name and rarity from the player template; the others use
			// the raw rarity value for both.
			if (stock.IsFeatured)
			{
				var pc = new PlayerCard(stock.PlayersTemplateId);
				label.text = pc.FullName;
				icon.spriteName = Card_Ext.ToIconSpriteName(pc.Rarity);
			}
			else
			{
				var rar = (CardRarityRaw)stock.Rarity;
				label.text = rar.GetFullName();
				icon.spriteName = rar.ToIconSpriteName();
			}
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
		}
	}
}
