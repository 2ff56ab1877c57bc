/*
 * Parses the combined result of a multi-recipient message-board post: old and current cheer
 * points, points gained, the cap, and the daily use count.
 */
using System;

namespace PELDETRO.Net
{
	/// <summary>
	/// メッセージボード書き込み(複数)
	/// </summary>
	public class RocWriteMsgBoardCommentMulti : IMsgPack
	{
		public int ClassCode { get; protected set; }
		/// <summary>変化前の応援ポイント</summary>
		public int OldCheerPoint { get; protected set; }
		/// <summary>応援ポイント</summary>
		public int NowCheerPoint { get; protected set; }
		/// <summary>獲得した応援ポイント</summary>
		public int GainCheerPoint { get; protected set; }
		/// <summary>応援ポイント上限</summary>
		public int CheerPointMax { get; protected set; }
		/// <summary>1日の応援ポイント使用回数</summary>
		public int CheerPointCount1day { get; protected set; }

		#region IMsgPack

		public void Parse(object[] obj)
		{
			if (obj == null) {
				throw new ArgumentNullException();
			}

			this.ClassCode = Convert.ToInt32(obj[0]);
			// Old, current and gained points are read as three separate values. Nothing here
			// derives one value from the others.
			this.OldCheerPoint = Convert.ToInt32(obj[1]);
			this.NowCheerPoint = Convert.ToInt32(obj[2]);
			this.GainCheerPoint = Convert.ToInt32(obj[3]);
			// The cap and the daily count follow at indexes 4 and 5.
			this.CheerPointMax = Convert.ToInt32(obj[4]);
			this.CheerPointCount1day = Convert.ToInt32(obj[5]);
		}

		#endregion
	}
}
