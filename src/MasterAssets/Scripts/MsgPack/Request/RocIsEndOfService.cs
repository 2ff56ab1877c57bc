/*
 * Reads the class code and one stage value from a two-slot array, and copies IsEnd without
 * checking that it lies in the documented range 0 to 5.
 */
using System;

namespace PELDETRO.Net
{
	/// <summary>
	/// サービス終了かのフラグ

	/// </summary>
	public class RocIsEndOfService : IMsgPack
	{
		public RocIsEndOfService()
		{
		}
		#region IMsgPack

		public int ClassCode { get; protected set; }
		/// <summary>
		/// 0:開始中
		/// 1:終了日3ヶ月前
		/// 2:終了日１ヶ月前
		/// 3:終了日14日前
		/// 4:終了日当日
		/// 5:終了後（終了日＋1日）
		/// </summary>
		public int IsEnd { get; protected set; }

		public void Parse(object[] obj)
		{
			if (obj == null) {
				throw new ArgumentNullException();
			}
						
			this.ClassCode = Convert.ToInt32(obj[0]);
			this.IsEnd = Convert.ToInt32(obj[1]);
		}

		#endregion
	}
}
