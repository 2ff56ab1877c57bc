/*
 * Holds one item's id, index, count and use count, read in that order from slots 1 to 4 after the
 * class code in slot 0. RocItemList and RocMissionGame parse arrays of this type.
 */
using System;

namespace PELDETRO.Net
{
	public class RocItem : IMsgPack
	{
		public RocItem()
		{
		}

		#region IMsgPack

		public int ClassCode { get; protected set; }

		public int ItemId { get; protected set; }

		public int ItemIndex { get; protected set; }

		public int ItemCount { get; protected set; }

		public int UseCount { get; protected set; }

		public void Parse(object[] obj)
		{
			if (obj == null) {
				throw new ArgumentNullException();
			}
						
			this.ClassCode = Convert.ToInt32(obj[0]);
			this.ItemId = Convert.ToInt32(obj[1]);
			this.ItemIndex = Convert.ToInt32(obj[2]);
			this.ItemCount = Convert.ToInt32(obj[3]);
			this.UseCount = Convert.ToInt32(obj[4]);
		}

		#endregion
	}
}
