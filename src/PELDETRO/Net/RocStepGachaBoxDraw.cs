/*
 * Parses a thirteen-element draw result: twelve integers for the gacha id, its type, what was
 * spent and the remaining counts, then a stock list built from the nested array at position 12.
 * Through IRocStepUpGachaResult it exposes ID as the template id and StepType as GachaType cast to
 * StepUpGachaType, so code that handles step-up results can treat it like any other type with that
 * interface.
 */
using System;

namespace PELDETRO.Net
{
	public class RocStepGachaBoxDraw : IMsgPack, IRocStepUpGachaResult
	{
		public int ClassCode { get; protected set; }

		public int GachaTemplateId { get; protected set; }
		public int GachaType { get; protected set; }  // ガチャ種別
		public int UseValueType { get; protected set; }
		public int UseTicketType { get; protected set; }
		public int UseValue { get; protected set; }  // 使用値
		public int NowValue { get; protected set; }  // 現在値
		public int OldValue { get; protected set; }  // 使用直前値
		public int RemainFirstValueCount { get; protected set; }
		public int NowNumCard { get; protected set; }
		public int RemainLimitedGachaCount { get; protected set; }
		public int Step { get; protected set; }
		// リプレニッシュ
		public RocBoxGachaStockInfoItem[] BoxGachaStockInfo { get; protected set; }

		public void Parse(object[] obj)
		{
			if (obj == null)
				throw new ArgumentNullException();

			ClassCode = Convert.ToInt32(obj[0]);
			GachaTemplateId = Convert.ToInt32(obj[1]);
			GachaType = Convert.ToInt32(obj[2]);
			UseValueType = Convert.ToInt32(obj[3]);
			UseTicketType = Convert.ToInt32(obj[4]);
			UseValue = Convert.ToInt32(obj[5]);
			NowValue = Convert.ToInt32(obj[6]);
			OldValue = Convert.ToInt32(obj[7]);
			RemainFirstValueCount = Convert.ToInt32(obj[8]);
			NowNumCard = Convert.ToInt32(obj[9]);
			RemainLimitedGachaCount = Convert.ToInt32(obj[10]);
			Step = Convert.ToInt32(obj[11]);
			BoxGachaStockInfo = MsgPackHelper.ParseArrayList<RocBoxGachaStockInfoItem>(obj[12] as object[]);
		}

		public int ID { get { return GachaTemplateId; } }
		/// <summary>
		/// The cast does not validate, so a GachaType with no matching enum member still comes back
		/// as StepType with that number.
		/// </summary>
		public PELDETRO.StepUpGacha.StepUpGachaType StepType { get { return (PELDETRO.StepUpGacha.StepUpGachaType)GachaType; } }
	}
}
