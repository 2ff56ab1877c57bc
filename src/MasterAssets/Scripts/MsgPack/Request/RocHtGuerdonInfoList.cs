/*
 * Holds a class code and an array of RocHtGuerdonInfo entries that Parse unpacks from a positional
 * MsgPack array.
 */
using System;

namespace PELDETRO.Net
{
	public class RocHtGuerdonInfoList : IMsgPack
	{
		public RocHtGuerdonInfoList()
		{
		}

		public int ClassCode { get; protected set; }
		public RocHtGuerdonInfo[] RocHtGuerdonInfo { get; protected set; }

		#region IMsgPack

		public void Parse(object[] obj)
		{
			if (obj == null) {
				throw new ArgumentNullException();
			}
						
			this.ClassCode = Convert.ToInt32(obj[0]);
			// The nested list comes from slot 1, and the as cast hands a non-array value to the
			// helper as null.
			this.RocHtGuerdonInfo = MsgPackHelper.ParseArrayList<RocHtGuerdonInfo>(obj[1] as object[]);
		}

		#endregion
	}
}
