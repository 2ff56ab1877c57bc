/*
 * Base list row for one box gacha stock entry. Init stores the entry, prepares labels, then
 * dispatches on whether it names a leader card or a rarity; subclasses extend both hooks.
 */
using PELDETRO;
using PELDETRO.Net;

public class ListItem_BoxGachaChangeStockBase : MCView
{
	protected RocBoxGachaStockInfoItem Info;
	public void Init(RocBoxGachaStockInfoItem roc)
	{
		this.Info = roc;
		this.InitInternalLabel();
		
		this.InitInfo();
	}

	void InitInfo()
	{
		// A nonzero template id marks a leader entry, and zero falls back to rarity.
		if(Info.PlayersTemplateId != 0) {
			this.InitLeader();
		} else {
			this.InitRarity();
		}
	}

	protected virtual void InitLeader()
	{
		PlayerCard baseCard = new PlayerCard(Info.PlayersTemplateId);
		Labels["PGM_Label"].text = baseCard.FullName;
	}

	protected virtual void InitRarity()
	{
		Labels["PGM_Label"].text = ((CardRarityRaw)this.Info.Rarity).GetFullName();
	}
}
