/*
 * Parses a seven-element array strictly by position: a class code, a card list built from the
 * nested array at position 1, then five integers for the target item index and count, Yp,
 * NowNumItem and RemovedCardIndex.
 */
using System;

namespace PELDETRO.Net
{
	public class RocSpecialUpgrade : IMsgPack
	{
		public int ClassCode { get; protected set; }
		public RocCard[] CardList { get; protected set; }
		public int TargetItemIndex { get; protected set; }
		public int TargetItemCount { get; protected set; }
		public int Yp { get; protected set; }
		public int NowNumItem { get; protected set; }
		public int RemovedCardIndex { get; protected set; }

		public void Parse(object[] obj)
		{
			if (obj == null)
				throw new ArgumentNullException();

			ClassCode = Convert.ToInt32(obj[0]);
			CardList = MsgPackHelper.ParseArrayList<RocCard>(obj[1] as object[]);
			TargetItemIndex = Convert.ToInt32(obj[2]);
			TargetItemCount = Convert.ToInt32(obj[3]);
			Yp = Convert.ToInt32(obj[4]);
			NowNumItem = Convert.ToInt32(obj[5]);
			RemovedCardIndex = Convert.ToInt32(obj[6]);
		}
	}
}
