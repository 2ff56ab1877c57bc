/*
 * Unpacks a five-slot positional array into counts, day values and a nested array of RocHtAreaInfo
 * entries. Until Parse runs, every property keeps its default value.
 */
using System;

namespace PELDETRO.Net
{
	public class RocHtInfo : IMsgPack
	{
		public RocHtInfo()
		{
		}
		public int ClassCode { get; protected set; }
		public int TownCount { get; protected set; }
		public int CreateDay { get; protected set; }
		public RocHtAreaInfo[] RocHtAreaInfo { get; protected set; }
		public int CompletionDay { get; protected set; }

		#region IMsgPack

		public void Parse(object[] obj)
		{
			if (obj == null) {
				throw new ArgumentNullException();
			}
						
			this.ClassCode = Convert.ToInt32(obj[0]);
			this.TownCount = Convert.ToInt32(obj[1]);
			this.CreateDay = Convert.ToInt32(obj[2]);
			// Slot 3 is the only nested list, and slots 0 to 2 and 4 are plain integers.
			this.RocHtAreaInfo = MsgPackHelper.ParseArrayList<RocHtAreaInfo>(obj[3] as object[]);
			this.CompletionDay = Convert.ToInt32(obj[4]);

		}

		#endregion
	}
}
