using System;

namespace PELDETRO.Net {
    /// <summary>
    /// Part of RocOrderedCardList
    /// </summary>
    public class RocOrderedCard : IMsgPack {

		/// <summary>
		/// CardIndex
		/// </summary>
		public int CardIndex { get; protected set; }

		/// <summary>
		/// PositionID
		/// </summary>
		public int PositionId { get; protected set; }

		/// <summary>
		/// Batting order
		/// </summary>
		public int NumBattingOrder { get; protected set; }

		/// <summary>
		/// Position fixed or not
		/// </summary>
		public int IsLocked { get; protected set; }


		/// <summary>
		/// Four positional slots. IsLocked keeps the raw int from slot 3 and is not turned into a
		/// bool.
		/// </summary>
		public void Parse(object[] obj) {
			if (obj == null) {
				throw new ArgumentNullException();
			}

			this.CardIndex = Convert.ToInt32(obj[0]);
			this.PositionId = Convert.ToInt32(obj[1]);
			this.NumBattingOrder = Convert.ToInt32(obj[2]);
			this.IsLocked = Convert.ToInt32(obj[3]);
		}

    }
}
