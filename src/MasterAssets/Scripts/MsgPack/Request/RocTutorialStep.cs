/*
 * Parses the tutorial progress response: the class code and the current tutorial count.
 */
using System;

namespace PELDETRO.Net
{
	/// <summary>
	/// チュートリアル進行
	/// </summary>
	public class RocTutorialStep : IMsgPack
	{
		public int ClassCode { get; protected set; }
		/// <summary>チュートリアル進行度</summary>
		public int NowTutorialCount { get; protected set; }

		#region IMsgPack

		/// <summary>
		/// An array with fewer than two elements throws IndexOutOfRangeException.
		/// </summary>
		public void Parse(object[] obj)
		{
			if (obj == null) {
				throw new ArgumentNullException();
			}

			this.ClassCode = Convert.ToInt32(obj[0]);
			this.NowTutorialCount = Convert.ToInt32(obj[1]);
		}

		#endregion
	}
}
