using System;

namespace PELDETRO.Net {
    /// <summary>
    /// Part of RocApiOwnerVsRankingActWeekInfo, RocApiOwnerVsRankingMyFriendInfo, RocApiOwnerVsRankingWeekInfo
    /// </summary>
    public class RocOwnerVsRankingInfoList : IMsgPack {

		/// <summary>
		/// ClassCode
		/// </summary>
		public int ClassCode { get; protected set; }

		/// <summary>
		/// Rank Info List
		/// </summary>
		public RocOwnerVsRankingInfo[] OwnerRankingInfoList { get; protected set; }

		/// <summary>
		/// Total pages
		/// </summary>
		public int TotalNumPage { get; protected set; }

		/// <summary>
		/// Current page
		/// </summary>
		public int NumPage { get; protected set; }


		/// <summary>
		/// Slot 1 holds one page of rankings, and slots 2 and 3 give the total page count and this
		/// page's number. Parse does not check the page number against the total.
		/// </summary>
		public void Parse(object[] obj) {
			if (obj == null) {
				throw new ArgumentNullException();
			}

			this.ClassCode = Convert.ToInt32(obj[0]);
			this.OwnerRankingInfoList = MsgPackHelper.ParseArrayList<RocOwnerVsRankingInfo>(obj[1] as object[]);
			this.TotalNumPage = Convert.ToInt32(obj[2]);
			this.NumPage = Convert.ToInt32(obj[3]);
		}

    }
}
