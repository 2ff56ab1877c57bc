/*
 * Parses the result of upgrading a card with cards as material: the upgraded cards, the indexes of
 * the consumed cards, the card count and the YP balance.
 */
using System;

namespace PELDETRO.Net
{
	/// <summary>
	/// 強化合成(カードで)
	/// </summary>
	public class RocUpgradeCardByCard : IMsgPack
	{
		public int ClassCode { get; protected set; }
		/// <summary>強化後のカード</summary>
		public RocCard[] CardList { get; protected set; }
		/// <summary>素材にしたカード</summary>
		public int[] TargetCardIndexes { get; protected set; }
		/// <summary>所持カード数</summary>
		public int NowNumCard { get; protected set; }
		/// <summary>所持YP</summary>
		public int Yp { get; protected set; }

		#region IMsgPack

		public void Parse(object[] obj)
		{
			if (obj == null) {
				throw new ArgumentNullException();
			}

			this.ClassCode = Convert.ToInt32(obj[0]);
			// The upgraded cards are full RocCard objects.
			this.CardList = MsgPackHelper.ParseArrayList<RocCard>(obj[1] as object[]);
			// The consumed cards are only int indexes, parsed as a primitive array.
			this.TargetCardIndexes = MsgPackHelper.ParseToPrimitiveArray<int>(obj[2] as object[]);
			this.NowNumCard = Convert.ToInt32(obj[3]);
			this.Yp = Convert.ToInt32(obj[4]);
		}

		#endregion
	}
}
