/*
 * Holds the state of one step-up gacha parsed from a ten-element array: template id, current step
 * and remaining counts, then three lists built from the nested arrays at positions 6 to 8 for
 * redraw entries, prize winners and box stock, and last the remaining replenish count at position
 * 9. The redraw entry type is the same one that the redraw draw result returns, and the stock item
 * type is the one the box draw result uses.
 */
namespace PELDETRO.Net
{
	public class RocStepGachaInfo : IMsgPack
	{
		public int ClassCode { get; protected set; }
		public int GachaTemplateId { get; protected set; }
		public int Step { get; protected set; }
		public int RemainFirstValueCount { get; protected set; }
		public int RemainLimitedGachaCount { get; protected set; }
		public int RemainRedrawCount { get; protected set; }
		public RocStepGachaRedrawInfo[] StepGachaRedrawInfoList { get; protected set; }
		public RocGachaPrizeWinner[] GachaPrizeWinnerList { get; protected set; }
		// リプレニッシュ
		public RocBoxGachaStockInfoItem[] BoxGachaStockInfo { get; protected set; }
		// リプレニッシュ残り回数
		public int RemainReplenishCount { get; protected set; }

		public void Parse(object[] obj)
		{
			if (obj == null)
				throw new System.ArgumentNullException();

			ClassCode = System.Convert.ToInt32(obj[0]);
			GachaTemplateId = System.Convert.ToInt32(obj[1]);
			Step = System.Convert.ToInt32(obj[2]);
			RemainFirstValueCount = System.Convert.ToInt32(obj[3]);
			RemainLimitedGachaCount = System.Convert.ToInt32(obj[4]);
			RemainRedrawCount = System.Convert.ToInt32(obj[5]);
			StepGachaRedrawInfoList = MsgPackHelper.ParseArrayList<RocStepGachaRedrawInfo>(obj[6] as object[]);
			GachaPrizeWinnerList = MsgPackHelper.ParseArrayList<RocGachaPrizeWinner>(obj[7] as object[]);
			BoxGachaStockInfo = MsgPackHelper.ParseArrayList<RocBoxGachaStockInfoItem>(obj[8] as object[]);
			// The replenish count comes after the three lists, so a field inserted before it would
			// shift this index.
			RemainReplenishCount = System.Convert.ToInt32(obj[9]);
		}
	}
}
