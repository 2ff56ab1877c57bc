using System;

namespace PELDETRO.Net {
    /// <summary>
    /// Part of RocOwnerVsEventValue
    /// </summary>
    public class EventValues : IMsgPack {

		/// <summary>
		/// VALUE type
		/// </summary>
		public int ValueType { get; protected set; }

		/// <summary>
		/// Personal VALUE value
		/// </summary>
		public int Value5 { get; protected set; }

		/// <summary>
		/// Total VALUE value
		/// </summary>
		public ulong ValueAll { get; protected set; }


		/// <summary>
		/// Slots are read by position: 0 is the type, 1 the personal value, and 2 the total as
		/// unsigned 64-bit. A negative total throws OverflowException.
		/// </summary>
		public void Parse(object[] obj) {
			if (obj == null) {
				throw new ArgumentNullException();
			}

			this.ValueType = Convert.ToInt32(obj[0]);
			this.Value5 = Convert.ToInt32(obj[1]);
			this.ValueAll = Convert.ToUInt64(obj[2]);
		}

    }
}
