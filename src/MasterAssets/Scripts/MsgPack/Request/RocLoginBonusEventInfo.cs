/*
 * Combines login bonus step data with two nested draw results. Parse reads scalars from slots 0 to
 * 4, then builds a RocItemGachaExecDrawLots for the normal draw from slot 5 and for the special
 * draw from slot 6. It then reads the next normal and special item ids and counts from slots 7 to
 * 10.
 */
using System;

namespace PELDETRO.Net
{
	/// <summary>
	/// ログインボーナスイベント情報
	/// </summary>
	public class RocLoginBonusEventInfo : IMsgPack
	{
		public RocLoginBonusEventInfo()
		{
		}
		public int ClassCode { get; protected set; }

		public int LoginBonusId { get; protected set; }

		public int Step { get; protected set; }

		public int NextSpecialStep { get; protected set; }

		public ulong StepStartTime { get; protected set; }

		public RocItemGachaExecDrawLots NormalItemGachaExec { get; protected set; }

		public RocItemGachaExecDrawLots SpecialItemGachaExec { get; protected set; }

		public int NextNormalItemId { get; protected set; }

		public int NextNormalItemCount { get; protected set; }

		public int NextSpecialItemId { get; protected set; }

		public int NextSpecialItemCount { get; protected set; }

		#region IMsgPack

		public void Parse(object[] obj)
		{
			if (obj == null) {
				throw new ArgumentNullException();
			}

			this.ClassCode = Convert.ToInt32(obj[0]);
			this.LoginBonusId = Convert.ToInt32(obj[1]);
			this.Step = Convert.ToInt32(obj[2]);
			this.NextSpecialStep = Convert.ToInt32(obj[3]);
			this.StepStartTime = Convert.ToUInt64(obj[4]);
			// Each nested draw gets a fresh instance before Parse runs, which replaces anything
			// left from an earlier call. If slot 5 or 6 is not an object array, the cast yields
			// null and the nested Parse throws ArgumentNullException.
			this.NormalItemGachaExec = new RocItemGachaExecDrawLots();
			this.NormalItemGachaExec.Parse(obj[5] as object[]);
			this.SpecialItemGachaExec = new RocItemGachaExecDrawLots();
			this.SpecialItemGachaExec.Parse(obj[6] as object[]);
			this.NextNormalItemId = Convert.ToInt32(obj[7]);
			this.NextNormalItemCount = Convert.ToInt32(obj[8]);
			this.NextSpecialItemId = Convert.ToInt32(obj[9]);
			this.NextSpecialItemCount = Convert.ToInt32(obj[10]);
		}

		#endregion
	}
}
