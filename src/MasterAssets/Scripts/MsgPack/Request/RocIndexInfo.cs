/*
 * Reads a four-slot array into a class code, a type, a 64-bit id and an index.
 */
using System;

namespace PELDETRO.Net
{
	/// <summary>
	/// タイプ別インデックス情報
	/// </summary>
	public class RocIndexInfo : IMsgPack
	{
		public RocIndexInfo()
		{
		}

		#region IMsgPack

		public int ClassCode { get; protected set; }

		public int Type { get; protected set; }

		public ulong Id { get; protected set; }

		public int Index { get; protected set; }

		public void Parse(object[] obj)
		{
			if (obj == null) {
				throw new ArgumentNullException();
			}
						
			this.ClassCode = Convert.ToInt32(obj[0]);
			this.Type = Convert.ToInt32(obj[1]);
			// The id is read as ulong, so a negative value in slot 2 makes Convert.ToUInt64 throw
			// OverflowException.
			this.Id = Convert.ToUInt64(obj[2]);
			this.Index = Convert.ToInt32(obj[3]);
		}

		#endregion
	}
}
