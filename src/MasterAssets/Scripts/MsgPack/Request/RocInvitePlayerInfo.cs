/*
 * Unpacks one invited player's data from a twelve-slot positional array. Integer and 64-bit fields
 * go through Convert, and the two names are decoded from UTF-8 byte arrays. RocInvitePlayerList
 * builds arrays of these through MsgPackHelper.ParseArrayList.
 */
using System;

namespace PELDETRO.Net
{
	/// <summary>
	/// 招待されたプレイヤーの情報
	/// </summary>
	public class RocInvitePlayerInfo : IMsgPack
	{
		public RocInvitePlayerInfo()
		{
		}

		#region IMsgPack

		public int ClassCode { get; protected set; }

		public int TargetPlayerId { get; protected set; }

		public string OwnerName { get; protected set; }

		public string TeamName { get; protected set; }

		public ulong LeaderCardId { get; protected set; }

		public int Level { get; protected set; }

		public int FunTeamId { get; protected set; }

		public ulong LastLoginDate { get; protected set; }

		public int NowTeamCost { get; protected set; }

		public int TeamPower { get; protected set; }

		public ulong InviteDate { get; protected set; }

		public int IsFriend { get; protected set; }

		public void Parse(object[] obj)
		{
			if (obj == null) {
				throw new ArgumentNullException();
			}
						
			this.ClassCode = Convert.ToInt32(obj[0]);
			this.TargetPlayerId = Convert.ToInt32(obj[1]);
			// Both name slots must hold byte arrays: any other value becomes null through the as
			// cast, and Encoding.GetString then throws ArgumentNullException.
			this.OwnerName = System.Text.Encoding.UTF8.GetString(obj[2] as byte[]);
			this.TeamName = System.Text.Encoding.UTF8.GetString(obj[3] as byte[]);
			this.LeaderCardId = Convert.ToUInt64(obj[4]);
			this.Level = Convert.ToInt32(obj[5]);
			this.FunTeamId = Convert.ToInt32(obj[6]);
			this.LastLoginDate = Convert.ToUInt64(obj[7]);
			this.NowTeamCost = Convert.ToInt32(obj[8]);
			this.TeamPower = Convert.ToInt32(obj[9]);
			this.InviteDate = Convert.ToUInt64(obj[10]);
			// IsFriend stays the int that was sent, and Parse does not turn it into a bool.
			this.IsFriend = Convert.ToInt32(obj[11]);
		}

		#endregion
	}
}
