/*
 * Parses the result of a skill upgrade: the resulting cards, the single material card index, the
 * card count and the YP balance.
 */
using System;

namespace PELDETRO.Net
{
	/// <summary>
	/// スキル合成(カードで)
	/// </summary>
	public class RocUpgradeSkill : IMsgPack
	{
		public int ClassCode { get; protected set; }
		/// <summary>合成後のカード</summary>
		public RocCard[] Cards { get; protected set; }
		/// <summary>素材にしたカード</summary>
		public int TargetCardIndex { get; protected set; }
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
			this.Cards = MsgPackHelper.ParseArrayList<RocCard>(obj[1] as object[]);
			// A single index here, unlike the index array in RocUpgradeCardByCard.
			this.TargetCardIndex = Convert.ToInt32(obj[2]);
			this.NowNumCard = Convert.ToInt32(obj[3]);
			this.Yp = Convert.ToInt32(obj[4]);
		}

		#endregion
	}
}
