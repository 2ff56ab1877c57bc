/*
 * Describes one entry of a gacha's item list as eight integers read in fixed order from slots 0 to
 * 7, including ItemListId, Probability, ViewPriority and StartPosition. Parse stores every value
 * as sent, with no range check or normalization.
 */
using System;

namespace PELDETRO.Net
{
	/// <summary>
	/// ガチャの紐づくアイテム情報を
	/// </summary>
	public class RocItemGachaListItem : IMsgPack
	{
		public RocItemGachaListItem()
		{
		}

		#region IMsgPack

		public int ClassCode { get; protected set; }

		public int ItemListId { get; protected set; }

		public int ItemId { get; protected set; }

		public int ItemCount { get; protected set; }

		public int Probability { get; protected set; }

		public int ViewPriority { get; protected set; }

		public int StartPosition { get; protected set; }

		public int Special { get; protected set; }

		public void Parse(object[] obj)
		{
			if (obj == null) {
				throw new ArgumentNullException();
			}
						
			this.ClassCode = Convert.ToInt32(obj[0]);
			this.ItemListId = Convert.ToInt32(obj[1]);
			this.ItemId = Convert.ToInt32(obj[2]);
			this.ItemCount = Convert.ToInt32(obj[3]);
			// Probability is copied as a plain int, and Parse does not check that the entries of a
			// list add up to any total.
			this.Probability = Convert.ToInt32(obj[4]);
			this.ViewPriority = Convert.ToInt32(obj[5]);
			this.StartPosition = Convert.ToInt32(obj[6]);
			this.Special = Convert.ToInt32(obj[7]);
		}

		#endregion
	}
}
