using System;

namespace PELDETRO.Net {
    /// <summary>
    /// Part of RocApiPennantOrderedCardList, RocAppPennantBattleCardSet, RocAppPennantBattleLiveData, RocAppPennantBattleSkipLiveData
    /// </summary>
    public class RocOrderedCardList : IMsgPack {

		/// <summary>
		/// ClassCode
		/// </summary>
		public int ClassCode { get; protected set; }

		/// <summary>
		/// OrderedCardList
		/// </summary>
		public RocOrderedCard[] CardList { get; protected set; }

		/// <summary>
		/// TeamColorList
		/// </summary>
		public RocTeamColor[] TeamColors { get; protected set; }


		/// <summary>
		/// Slot 0 is the class code. Slots 1 and 2 are arrays of nested records, which the helper
		/// turns into RocOrderedCard and RocTeamColor records.
		/// </summary>
		public void Parse(object[] obj) {
			if (obj == null) {
				throw new ArgumentNullException();
			}

			this.ClassCode = Convert.ToInt32(obj[0]);
			this.CardList = MsgPackHelper.ParseArrayList<RocOrderedCard>(obj[1] as object[]);
			this.TeamColors = MsgPackHelper.ParseArrayList<RocTeamColor>(obj[2] as object[]);
		}

    }
}
