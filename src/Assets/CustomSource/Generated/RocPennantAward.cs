using System;

namespace PELDETRO.Net {
    /// <summary>
    /// Part of RocApiPennantAward
    /// </summary>
    public class RocPennantAward : IMsgPack {

		/// <summary>
		/// ClassCode
		/// </summary>
		public int ClassCode { get; protected set; }

		/// <summary>
		/// Acquired YP
		/// </summary>
		public int GetAwardYp { get; protected set; }

		/// <summary>
		/// Acquired card
		/// </summary>
		public int[] GetAwardCard { get; protected set; }

		/// <summary>
		/// Acquisition item
		/// </summary>
		public AwardItems[] GetAwardItems { get; protected set; }


		/// <summary>
		/// Slot 1 is the YP amount. Cards at slot 2 are plain ints, while items at slot 3 are
		/// nested AwardItems records.
		/// </summary>
		public void Parse(object[] obj) {
			if (obj == null) {
				throw new ArgumentNullException();
			}

			this.ClassCode = Convert.ToInt32(obj[0]);
			this.GetAwardYp = Convert.ToInt32(obj[1]);
			this.GetAwardCard = MsgPackHelper.ParseToPrimitiveArray<int>(obj[2] as object[]);
			this.GetAwardItems = MsgPackHelper.ParseArrayList<AwardItems>(obj[3] as object[]);
		}

    }
}
