/*
 * Reads a booster record from a positional array: a class code and player id, then two groups of
 * id, rate and time fields.
 */
using System;

namespace PELDETRO.Net {
	public class RocPlayerBooster : IMsgPack {
		public int ClassCode { get; protected set; }
		public int PlayerId { get; protected set; }
		public int RaidContributionId { get; protected set; }
		public int RaidContributionRate { get; protected set; }
		public ulong RaidContributionTime { get; protected set; }
		public int RaidSpId { get; protected set; }
		public int RaidSpRate { get; protected set; }
		public ulong RaidSpTime { get; protected set; }
		/// <summary>
		/// Reads positions 0 to 7 in order, with the two time fields as unsigned 64-bit values; a
		/// shorter array throws IndexOutOfRangeException.
		/// </summary>
		public void Parse(object[] obj) {
			if (obj == null) {
				throw new ArgumentNullException();
			}
			this.ClassCode = Convert.ToInt32(obj[0]);
			this.PlayerId = Convert.ToInt32(obj[1]);
			this.RaidContributionId = Convert.ToInt32(obj[2]);
			this.RaidContributionRate = Convert.ToInt32(obj[3]);
			this.RaidContributionTime = Convert.ToUInt64(obj[4]);
			this.RaidSpId = Convert.ToInt32(obj[5]);
			this.RaidSpRate = Convert.ToInt32(obj[6]);
			this.RaidSpTime = Convert.ToUInt64(obj[7]);
		}
	}
}
