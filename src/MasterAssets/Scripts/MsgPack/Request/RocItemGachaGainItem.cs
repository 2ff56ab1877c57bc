/*
 * Holds a class code and one item list id, read from slots 0 and 1, and serves as the element type
 * of ItemGachaGainItemList.
 */
using System;

namespace PELDETRO.Net
{
	public class RocItemGachaGainItem : IMsgPack
	{
		public RocItemGachaGainItem()
		{
		}

		#region IMsgPack

		public int ClassCode { get; protected set; }

		public int ItemListId { get; protected set; }

		public void Parse(object[] obj)
		{
			if (obj == null) {
				throw new ArgumentNullException();
			}
						
			this.ClassCode = Convert.ToInt32(obj[0]);
			this.ItemListId = Convert.ToInt32(obj[1]);
		}
		#endregion
	}
}
