using System;

namespace PELDETRO.Net {
    /// <summary>
    /// Part of RocOwnerVsPlayerInfo
    /// </summary>
    public class ClassHistory : IMsgPack {

		/// <summary>
		/// Season
		/// </summary>
		public int Season { get; protected set; }

		/// <summary>
		/// Class
		/// </summary>
		public int OwnerClass { get; protected set; }


		/// <summary>
		/// Reads a positional array: slot 0 is the season and slot 1 the class. A null slot
		/// converts to 0, and an array shorter than two throws.
		/// </summary>
		public void Parse(object[] obj) {
			if (obj == null) {
				throw new ArgumentNullException();
			}

			this.Season = Convert.ToInt32(obj[0]);
			this.OwnerClass = Convert.ToInt32(obj[1]);
		}
    }
}
