/*
 * Parses a fourteen-element redraw result: the same twelve integers at positions 0 to 11 as the
 * box draw result, then RemainRedrawCount at 12 and the redraw entries from the nested array at
 * 13. ID and StepType satisfy IRocStepUpGachaResult in the same way as in the box draw result, so
 * callers can handle both kinds of draw through that interface.
 */
using System;

namespace PELDETRO.Net
{
	public class RocStepGachaRedrawDraw : IMsgPack, IRocStepUpGachaResult
	{
		public int ClassCode { get; protected set; }

		public int GachaTemplateId { get; protected set; }
		public int GachaType { get; protected set; }
		public int UseValueType { get; protected set; }
		public int UseTicketType { get; protected set; }
		public int UseValue { get; protected set; }
		public int NowValue { get; protected set; }
		public int OldValue { get; protected set; }
		public int RemainFirstValueCount { get; protected set; }
		public int NowNumCard { get; protected set; }
		public int RemainLimitedGachaCount { get; protected set; }
		public int Step { get; protected set; }
		// リドロー
		public int RemainRedrawCount { get; protected set; }
		public RocStepGachaRedrawInfo[] StepGachaRedrawInfoList { get; protected set; }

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
			// Positions 12 and 13 are where this layout differs from the box draw result, which
			// puts its stock list at position 12.
			RemainRedrawCount = Convert.ToInt32(obj[12]);
			StepGachaRedrawInfoList = MsgPackHelper.ParseArrayList<RocStepGachaRedrawInfo>(obj[13] as object[]);
		}

		public int ID { get { return GachaTemplateId; } }
		/// <summary>
		/// StepType is an unchecked cast of GachaType, so unknown numbers pass through as enum
		/// values.
		/// </summary>
		public PELDETRO.StepUpGacha.StepUpGachaType StepType { get { return (PELDETRO.StepUpGacha.StepUpGachaType)GachaType; } }
	}
}
