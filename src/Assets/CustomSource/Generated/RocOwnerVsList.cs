using System;

namespace PELDETRO.Net {
    /// <summary>
    /// Part of RocApiOwnerVsListGet
    /// </summary>
    public class RocOwnerVsList : IMsgPack {

		/// <summary>
		/// ClassCode
		/// </summary>
		public int ClassCode { get; protected set; }

		/// <summary>
		/// Player information list
		/// </summary>
		public RocOwnerVsPlayer[] PlayerList { get; protected set; }


		/// <summary>
		/// Slot 0 is the class code. Slot 1 is the player list, each element parsed as a
		/// fourteen-slot RocOwnerVsPlayer.
		/// </summary>
		public void Parse(object[] obj) {
			if (obj == null) {
				throw new ArgumentNullException();
			}

			this.ClassCode = Convert.ToInt32(obj[0]);
			this.PlayerList = MsgPackHelper.ParseArrayList<RocOwnerVsPlayer>(obj[1] as object[]);
		}

    }
}
