/*
 * Reads a class code and an array of RocItem from a two-slot positional array.
 */
using System;

namespace PELDETRO.Net
{
	public class RocItemList : IMsgPack
	{
		public RocItemList()
		{
		}

		#region IMsgPack

		public int ClassCode { get; protected set; }
		public RocItem[] ItemList { get; protected set; }

		public void Parse(object[] obj)
		{
			if (obj == null) {
				throw new ArgumentNullException();
			}
						
			this.ClassCode = Convert.ToInt32(obj[0]);
			// The as cast passes a non-array value in slot 1 to the helper as null.
			this.ItemList = MsgPackHelper.ParseArrayList<RocItem>(obj[1] as object[]);

		}

		#endregion
	}
}
