/*
 * Holds two card indexes and an array of RocTeamColorList entries, all parsed from a four-slot
 * array.
 */
using System;

namespace PELDETRO.Net
{
	public class RocLeaderCard : IMsgPack
	{
		public RocLeaderCard()
		{

		}
		public int ClassCode { get; protected set; }

		public int LeaderCardIndex { get; protected set; }

		public int NotLeaderCardIndex { get; protected set; }

		public RocTeamColorList[] TeamColors { get; protected set; }

		#region IMsgPack

		public void Parse(object[] obj)
		{
			if (obj == null) {
				throw new ArgumentNullException();
			}
						
			this.ClassCode = Convert.ToInt32(obj[0]);
			this.LeaderCardIndex = Convert.ToInt32(obj[1]);
			this.NotLeaderCardIndex = Convert.ToInt32(obj[2]);
			// Team colors come from slot 3 through the same list helper that the other message
			// classes use.
			this.TeamColors = MsgPackHelper.ParseArrayList<RocTeamColorList>(obj[3] as object[]);
		}

		#endregion
	}
}
