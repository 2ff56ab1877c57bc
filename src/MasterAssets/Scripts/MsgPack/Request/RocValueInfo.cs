/*
 * Parses one point change: the point type, then the values before and after.
 */
using System;

namespace PELDETRO.Net
{
	/// <summary>
	/// ポイントの増減
	/// </summary>
	public class RocValueInfo : IMsgPack
	{
		public int ClassCode { get; protected set; }
		/// <summary>ポイントの種類</summary>
		public int Type { get; protected set; }
		/// <summary>変化前</summary>
		public int OldValue { get; protected set; }
		/// <summary>変化後</summary>
		public int NowValue { get; protected set; }

		#region IMsgPack

		public void Parse(object[] obj)
		{
			if (obj == null) {
				throw new ArgumentNullException();
			}

			this.ClassCode = Convert.ToInt32(obj[0]);
			// Type says which point changed. The two values let callers compute the change, for
			// example old 120 and now 150 give +30.
			this.Type = Convert.ToInt32(obj[1]);
			this.OldValue = Convert.ToInt32(obj[2]);
			this.NowValue = Convert.ToInt32(obj[3]);
		}

		#endregion
	}
}
