/*
 * Reads a gacha id and two nested lists from a four-slot array. RocLoginBonusEventInfo builds two
 * instances of this class and calls Parse on each one directly.
 */
using System;

namespace PELDETRO.Net
{
	public class RocItemGachaExecDrawLots : IMsgPack
	{
		public RocItemGachaExecDrawLots()
		{
		}

		#region IMsgPack

		public int ClassCode { get; protected set; }

		public int ItemGachaId { get; protected set; }

		public RocItemGachaListItem[] ItemGachaList { get; protected set; }

		public RocItemGachaGainItem[] ItemGachaGainItemList { get; protected set; }

		public void Parse(object[] obj)
		{
			if (obj == null) {
				throw new ArgumentNullException();
			}
						
			this.ClassCode = Convert.ToInt32(obj[0]);
			this.ItemGachaId = Convert.ToInt32(obj[1]);
			this.ItemGachaList = MsgPackHelper.ParseArrayList<RocItemGachaListItem>(obj[2] as object[]);
			// Each RocItemGachaGainItem carries an ItemListId, a field of the same name as the one
			// on the RocItemGachaListItem entries in ItemGachaList.
			this.ItemGachaGainItemList = MsgPackHelper.ParseArrayList<RocItemGachaGainItem>(obj[3] as object[]);
		}

		#endregion
	}
}
