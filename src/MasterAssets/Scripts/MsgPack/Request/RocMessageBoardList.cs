/*
 * Reads a target player id, a message count and an array of RocMessageBoardInfo from a four-slot
 * array.
 */
using System;

namespace PELDETRO.Net
{
	public class RocMessageBoardList : IMsgPack
	{
		public RocMessageBoardList()
		{
		}

		#region IMsgPack

		public int ClassCode { get; protected set; }

		public int TargetPlayerId { get; protected set; }

		public int MessageCount { get; protected set; }

		public RocMessageBoardInfo[] MessageBoardInfo { get; protected set; }

		public void Parse(object[] obj)
		{
			if (obj == null) {
				throw new ArgumentNullException();
			}
						
			this.ClassCode = Convert.ToInt32(obj[0]);
			this.TargetPlayerId = Convert.ToInt32(obj[1]);
			// MessageCount is read on its own and is never compared with MessageBoardInfo.Length.
			this.MessageCount = Convert.ToInt32(obj[2]);
			this.MessageBoardInfo = MsgPackHelper.ParseArrayList<RocMessageBoardInfo>(obj[3] as object[]);

		}

		#endregion
	}
}
