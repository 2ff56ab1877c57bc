/*
 * Parses the result of using cheer points: the remaining points and today's use count.
 */
using System;

namespace PELDETRO.Net
{
	/// <summary>
	/// 応援ポイント使用
	/// </summary>
	public class RocUseCheerPoint : IMsgPack
	{
		public int ClassCode { get; protected set; }
		/// <summary>応援ポイント</summary>
		public int NowCheerPoint { get; protected set; }
		/// <summary>今日の使用回数</summary>
		public int NowCheerPointUseCount { get; protected set; }

		#region IMsgPack

		/// <summary>
		/// Three elements are read by position, and a null element becomes 0.
		/// </summary>
		public void Parse(object[] obj)
		{
			if (obj == null) {
				throw new ArgumentNullException();
			}

			this.ClassCode = Convert.ToInt32(obj[0]);
			this.NowCheerPoint = Convert.ToInt32(obj[1]);
			this.NowCheerPointUseCount = Convert.ToInt32(obj[2]);
		}

		#endregion
	}
}
