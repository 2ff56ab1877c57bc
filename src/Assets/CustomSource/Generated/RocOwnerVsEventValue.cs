using System;

namespace PELDETRO.Net {
    /// <summary>
    /// Part of RocApiOwnerVsEventValueGet
    /// </summary>
    public class RocOwnerVsEventValue : IMsgPack {

		/// <summary>
		/// ClassCode
		/// </summary>
		public int ClassCode { get; protected set; }

		/// <summary>
		/// Event information value list
		/// </summary>
		public EventValues[] Values { get; protected set; }


		/// <summary>
		/// Slot 0 is the class code. Slot 1 is a list whose elements are each parsed as a
		/// three-slot EventValues record.
		/// </summary>
		public void Parse(object[] obj) {
			if (obj == null) {
				throw new ArgumentNullException();
			}

			this.ClassCode = Convert.ToInt32(obj[0]);
			this.Values = MsgPackHelper.ParseArrayList<EventValues>(obj[1] as object[]);
		}

    }
}
