/*
 * Unpacks a five-slot result into two ints, one UTF-8 string and a flag. Each property is read
 * from its own fixed slot.
 */
using System;

namespace PELDETRO.Net
{
	public class RocItunesRegistReceipt : IMsgPack
	{
		public RocItunesRegistReceipt()
		{
		}

		public int ClassCode { get; protected set; }
		public int NowYc { get; protected set; }
		public int AddYc { get; protected set; }
		public string Omake { get; protected set; }
		public int TransactionFlag { get; protected set; }

		#region IMsgPack

		public void Parse(object[] obj)
		{
			if (obj == null) {
				throw new ArgumentNullException();
			}
						
			this.ClassCode = Convert.ToInt32(obj[0]);
			this.NowYc = Convert.ToInt32(obj[1]);
			this.AddYc = Convert.ToInt32(obj[2]);
			// Omake must arrive as a byte array, because a null or any other type makes GetString
			// throw ArgumentNullException.
			this.Omake = System.Text.Encoding.UTF8.GetString(obj[3] as byte[]);
			this.TransactionFlag = Convert.ToInt32(obj[4]);
		}

		#endregion
	}
}
