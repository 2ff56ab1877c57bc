/*
 * Parses the result of updating the beginner-guidance flag: the class code and the new flag value.
 */
using System;

namespace PELDETRO.Net
{
	/// <summary>
	/// ビギナーガイダンス更新
	/// </summary>
	public class RocUpdateBeginnerGuidanceFlag : IMsgPack
	{
		public int ClassCode { get; protected set; }
		/// <summary>ガイダンスフラグ</summary>
		public int BeginnerGuidanceFlag { get; protected set; }

		#region IMsgPack

		public void Parse(object[] obj)
		{
			if (obj == null) {
				throw new ArgumentNullException();
			}

			this.ClassCode = Convert.ToInt32(obj[0]);
			// A null element becomes 0 through Convert.ToInt32.
			this.BeginnerGuidanceFlag = Convert.ToInt32(obj[1]);
		}

		#endregion
	}
}
