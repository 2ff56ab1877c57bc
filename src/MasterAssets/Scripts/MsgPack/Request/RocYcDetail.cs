/*
 * Parses a YC breakdown: the class code, then the paid and free amounts as two ints.
 */
using System;

namespace PELDETRO.Net
{
	/// <summary>
	/// YC内訳
	/// </summary>
	public class RocYcDetail : IMsgPack
	{
		public int ClassCode { get; protected set; }
		/// <summary>有償YC</summary>
		public int YcPaid { get; protected set; }
		/// <summary>無償YC</summary>
		public int YcFree { get; protected set; }

		#region IMsgPack

		public void Parse(object[] obj)
		{
			if (obj == null) {
				throw new ArgumentNullException();
			}

			this.ClassCode = Convert.ToInt32(obj[0]);
			// Paid comes first at index 1 and free at index 2. Swapping them would silently switch
			// the two amounts.
			this.YcPaid = Convert.ToInt32(obj[1]);
			this.YcFree = Convert.ToInt32(obj[2]);
		}

		#endregion
	}
}
