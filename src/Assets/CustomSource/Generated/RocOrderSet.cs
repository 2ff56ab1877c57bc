using System;

namespace PELDETRO.Net {
    /// <summary>
    /// Part of RocApiPennantOrderSet, RocApiPennantOrderedCardList, RocApiPennantOrderedCardListForVs, RocApiPennantVsBattleOrderedCardList, RocAppPennantBattleCardSet, RocAppPennantBattleEventCardList, RocAppPennantBattleLiveData, RocAppPennantBattleSkipLiveData
    /// </summary>
    public class RocOrderSet : IMsgPack {

		/// <summary>
		/// ClassCode
		/// </summary>
		public int ClassCode { get; protected set; }

		/// <summary>
		/// Player's own battle order
		/// </summary>
		public int[] OrderUser { get; protected set; }


		/// <summary>
		/// Slot 0 is the class code and slot 1 the order as an int array. A slot 1 that is not an
		/// array reaches the helper as null through 'as'.
		/// </summary>
		public void Parse(object[] obj) {
			if (obj == null) {
				throw new ArgumentNullException();
			}

			this.ClassCode = Convert.ToInt32(obj[0]);
			this.OrderUser = MsgPackHelper.ParseToPrimitiveArray<int>(obj[1] as object[]);
		}

    }
}
