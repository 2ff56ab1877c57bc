/*
 * Has the same shape as RocLimitUpgradeByCard, but carries an item index and count in place of the
 * target card, read from a six-slot array.
 */
using System;

namespace PELDETRO.Net
{
	/// <summary>
	/// 覚醒
	/// </summary>
	public class RocLimitUpgradeBySv : IMsgPack
	{
		public RocLimitUpgradeBySv()
		{
		}

		#region IMsgPack

		public int ClassCode { get; protected set; }

		public RocCard[] CardList { get; protected set; }

		public int TargetItemIndex { get; protected set; }

		public int TargetItemCount { get; protected set; }

		public int Yp { get; protected set; }

		public int NowNumItem { get; protected set; }

		public void Parse(object[] obj)
		{
			if (obj == null) {
				throw new ArgumentNullException();
			}
						
			this.ClassCode = Convert.ToInt32(obj[0]);
			// The card list is in slot 1 and the four integers follow in slots 2 to 5, so an array
			// with fewer than six slots throws IndexOutOfRangeException.
			this.CardList = MsgPackHelper.ParseArrayList<RocCard>(obj[1] as object[]);
			this.TargetItemIndex = Convert.ToInt32(obj[2]);
			this.TargetItemCount = Convert.ToInt32(obj[3]);
			this.Yp = Convert.ToInt32(obj[4]);
			this.NowNumItem = Convert.ToInt32(obj[5]);
		}

		#endregion
	}
}
