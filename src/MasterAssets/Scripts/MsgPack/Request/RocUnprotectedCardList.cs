/*
 * Parses the list of cards whose protection was removed: the class code, then the card entries.
 */
using System;

namespace PELDETRO.Net
{
	/// <summary>
	/// 保護解除したカード一覧
	/// </summary>
	public class RocUnprotectedCardList : IMsgPack
	{
		public int ClassCode { get; protected set; }
		/// <summary>保護解除したカード</summary>
		public RocProtectedCard[] CardList { get; protected set; }

		#region IMsgPack

		public void Parse(object[] obj)
		{
			if (obj == null) {
				throw new ArgumentNullException();
			}

			this.ClassCode = Convert.ToInt32(obj[0]);
			// The entries use the same RocProtectedCard type as the protected-card data.
			this.CardList = MsgPackHelper.ParseArrayList<RocProtectedCard>(obj[1] as object[]);
		}

		#endregion
	}
}
