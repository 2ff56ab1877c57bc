/*
 * Parses the result of upgrading a card with an item: the upgraded cards, the item used, how many
 * of it remain, and the YP balance.
 */
using System;

namespace PELDETRO.Net
{
	/// <summary>
	/// 強化合成(コーチで)
	/// </summary>
	public class RocUpgradeCardByCoach : IMsgPack
	{
		public int ClassCode { get; protected set; }
		/// <summary>強化後のカード</summary>
		public RocCard[] CardList { get; protected set; }
		/// <summary>使用したアイテム</summary>
		public int TargetItemIndex { get; protected set; }
		/// <summary>使用したアイテムの残り数</summary>
		public int TargetItemCount { get; protected set; }
		/// <summary>所持YP</summary>
		public int Yp { get; protected set; }

		#region IMsgPack

		public void Parse(object[] obj)
		{
			if (obj == null) {
				throw new ArgumentNullException();
			}

			this.ClassCode = Convert.ToInt32(obj[0]);
			this.CardList = MsgPackHelper.ParseArrayList<RocCard>(obj[1] as object[]);
			// The item is one index plus its remaining count, not an array like the card-material
			// variant.
			this.TargetItemIndex = Convert.ToInt32(obj[2]);
			this.TargetItemCount = Convert.ToInt32(obj[3]);
			this.Yp = Convert.ToInt32(obj[4]);
		}

		#endregion
	}
}
