/*
 * Parses the warehouse card list: the class code, then full RocCard entries.
 */
using System;

namespace PELDETRO.Net
{
	/// <summary>
	/// 倉庫のカード一覧
	/// </summary>
	public class RocWarehouseList : IMsgPack
	{
		public int ClassCode { get; protected set; }
		/// <summary>倉庫のカード</summary>
		public RocCard[] CardList { get; protected set; }

		#region IMsgPack

		public void Parse(object[] obj)
		{
			if (obj == null) {
				throw new ArgumentNullException();
			}

			this.ClassCode = Convert.ToInt32(obj[0]);
			// Each entry is a full RocCard built by MsgPackHelper.ParseArrayList.
			this.CardList = MsgPackHelper.ParseArrayList<RocCard>(obj[1] as object[]);
		}

		#endregion
	}
}
