/*
 * Reads a list of player state entries and a delete count; MsgPackHelper parses the nested array
 * at position 1 into RocPlayerState objects.
 */
using System;

namespace PELDETRO.Net {
	public class RocPlayerStateList : IMsgPack {
		public int ClassCode { get; protected set; }
		public RocPlayerState[] PlayerStateList { get; protected set; }
		public int DeleteCount { get; protected set; }
		public void Parse(object[] obj) {
			if (obj == null) {
				throw new ArgumentNullException();
			}
			this.ClassCode = Convert.ToInt32(obj[0]);
			this.PlayerStateList = MsgPackHelper.ParseArrayList<RocPlayerState>(obj[1] as object[]);
			this.DeleteCount = Convert.ToInt32(obj[2]);
		}
	}
}
