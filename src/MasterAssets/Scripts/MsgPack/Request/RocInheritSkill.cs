/*
 * Parse fills counters, a target card index and an array of RocCard entries from a positional
 * array that must have slots 0 to 4.
 */
using System;

namespace PELDETRO.Net
{
	public class RocInheritSkill : IMsgPack
	{
		public RocInheritSkill()
		{
		}
		public int ClassCode { get; protected set; }
		public int NowNumCard { get; protected set; }
		public int Yp { get; protected set; }
		public int TargetCardIndex { get; protected set; }
		public RocCard[] Cards { get; protected set; }

		#region IMsgPack

		public void Parse(object[] obj)
		{
			if (obj == null) {
				throw new ArgumentNullException();
			}
						
			this.ClassCode = Convert.ToInt32(obj[0]);
			this.NowNumCard = Convert.ToInt32(obj[1]);
			this.Yp = Convert.ToInt32(obj[2]);
			this.TargetCardIndex = Convert.ToInt32(obj[3]);
			// The card list is the last slot, slot 4, so an array with fewer than five slots
			// throws IndexOutOfRangeException here.
			this.Cards = MsgPackHelper.ParseArrayList<RocCard>(obj[4] as object[]);
		}

		#endregion
	}
}
