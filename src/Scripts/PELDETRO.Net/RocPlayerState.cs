/*
 * Reads one player's state entry, made of a class code, a player id and a state number, from
 * positions 0 to 2.
 */
using System;

namespace PELDETRO.Net {
	public class RocPlayerState : IMsgPack {
		public int ClassCode { get; protected set; }
		public int PlayerId { get; protected set; }
		public int State { get; protected set; }
		public void Parse(object[] obj) {
			if (obj == null) {
				throw new ArgumentNullException();
			}
			this.ClassCode = Convert.ToInt32(obj[0]);
			this.PlayerId = Convert.ToInt32(obj[1]);
			this.State = Convert.ToInt32(obj[2]);
		}
	}
}
