/*
 * Holds one message board post read from slots 0 to 7: the sender's id and name, a message index
 * and text, a registration time, the sender's leader card id and a counter. RocMessageBoardList
 * parses arrays of this type.
 */
using System;

namespace PELDETRO.Net
{
	/// <summary>
	/// メッセージ情報
	/// </summary>
	public class RocMessageBoardInfo : IMsgPack
	{
		public RocMessageBoardInfo()
		{
		}

		#region IMsgPack

		public int ClassCode { get; protected set; }

		public int SendPlayerId { get; protected set; }

		public string SendPlayerName { get; protected set; }

		public int MessageIndex { get; protected set; }

		public string Message { get; protected set; }

		public ulong RegisterDate { get; protected set; }

		public ulong LeaderCardId { get; protected set; }

		public int AbExpCount { get; protected set; }

		public void Parse(object[] obj)
		{
			if (obj == null) {
				throw new ArgumentNullException();
			}
						
			this.ClassCode = Convert.ToInt32(obj[0]);
			this.SendPlayerId = Convert.ToInt32(obj[1]);
			// Both strings are decoded as UTF-8 from byte arrays, and any other slot value leads
			// to an ArgumentNullException from GetString.
			this.SendPlayerName = System.Text.Encoding.UTF8.GetString(obj[2] as byte[]);
			this.MessageIndex = Convert.ToInt32(obj[3]);
			this.Message = System.Text.Encoding.UTF8.GetString(obj[4] as byte[]);
			this.RegisterDate = Convert.ToUInt64(obj[5]);
			this.LeaderCardId = Convert.ToUInt64(obj[6]);
			this.AbExpCount = Convert.ToInt32(obj[7]);
		}

		#endregion
	}
}
