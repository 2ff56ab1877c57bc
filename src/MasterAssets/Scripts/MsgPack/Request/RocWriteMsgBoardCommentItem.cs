/*
 * Parses one recipient's result from a multi-recipient message-board post: the target player and
 * the cheer points gained from that post.
 */
using System;

namespace PELDETRO.Net
{
	/// <summary>
	/// メッセージボード書き込み(複数)の相手毎の結果
	/// </summary>
	public class RocWriteMsgBoardCommentItem : IMsgPack
	{
		public int ClassCode { get; protected set; }
		/// <summary>書き込み相手</summary>
		public int TargetPlayerId { get; protected set; }
		/// <summary>獲得した応援ポイント</summary>
		public int GainCheerPoint { get; protected set; }

		#region IMsgPack

		/// <summary>
		/// Class code, target and gain are read from indexes 0 to 2.
		/// </summary>
		public void Parse(object[] obj)
		{
			if (obj == null) {
				throw new ArgumentNullException();
			}

			this.ClassCode = Convert.ToInt32(obj[0]);
			this.TargetPlayerId = Convert.ToInt32(obj[1]);
			this.GainCheerPoint = Convert.ToInt32(obj[2]);
		}

		#endregion
	}
}
