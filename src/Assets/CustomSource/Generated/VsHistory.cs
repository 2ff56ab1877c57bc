using System;
using System.Text;


namespace PELDETRO.Net {
    /// <summary>
    /// Part of RocOwnerVsPlayerInfo
    /// </summary>
    public class VsHistory : IMsgPack {

		/// <summary>
		/// Player ID
		/// </summary>
		public int VsPlayerId { get; protected set; }

		/// <summary>
		/// Enemy team name
		/// </summary>
		public string VsTeamName { get; protected set; }

		/// <summary>
		/// Enemy's name
		/// </summary>
		public string VsOwnerName { get; protected set; }

		/// <summary>
		/// Leader card
		/// </summary>
		public ulong VsLeaderCard { get; protected set; }

		/// <summary>
		/// Number of master cards (enemy)
		/// </summary>
		public int VsAbExpCount { get; protected set; }

		/// <summary>
		/// Enemy team level
		/// </summary>
		public int VsTeamLevel { get; protected set; }

		/// <summary>
		/// Enemy team power
		/// </summary>
		public int VsTeamPower { get; protected set; }

		/// <summary>
		/// Enemy team class
		/// </summary>
		public int VsOwnerClass { get; protected set; }

		/// <summary>
		/// Enemy Pennant League Level
		/// </summary>
		public int VsPennantLeagueLevel { get; protected set; }

		/// <summary>
		/// My team level
		/// </summary>
		public int MyTeamLevel { get; protected set; }

		/// <summary>
		/// My team power
		/// </summary>
		public int MyTeamPower { get; protected set; }

		/// <summary>
		/// My team class
		/// </summary>
		public int MyOwnerClass { get; protected set; }

		/// <summary>
		/// My Pennant League Level
		/// </summary>
		public int MyPennantLeagueLevel { get; protected set; }

		/// <summary>
		/// Scoreboard
		/// </summary>
		public int[] HomeScores { get; protected set; }

		/// <summary>
		/// Away team scoreboard
		/// </summary>
		public int[] AwayScores { get; protected set; }

		/// <summary>
		/// Game date and time
		/// </summary>
		public ulong GameDate { get; protected set; }


		/// <summary>
		/// There are sixteen positional slots. Slots 1 to 8 describe the opponent and slots 9 to 12
		/// the player's own team. Slots 13 and 14 are the two scoreboards, and slot 15 is the game
		/// date as unsigned 64-bit. Both names arrive as bytes and are decoded as UTF-8, so a slot
		/// that is not a byte array makes GetString throw.
		/// </summary>
		public void Parse(object[] obj) {
			if (obj == null) {
				throw new ArgumentNullException();
			}

			this.VsPlayerId = Convert.ToInt32(obj[0]);
			this.VsTeamName = Encoding.UTF8.GetString(obj[1] as byte[]);
			this.VsOwnerName = Encoding.UTF8.GetString(obj[2] as byte[]);
			this.VsLeaderCard = Convert.ToUInt64(obj[3]);
			this.VsAbExpCount = Convert.ToInt32(obj[4]);
			this.VsTeamLevel = Convert.ToInt32(obj[5]);
			this.VsTeamPower = Convert.ToInt32(obj[6]);
			this.VsOwnerClass = Convert.ToInt32(obj[7]);
			this.VsPennantLeagueLevel = Convert.ToInt32(obj[8]);
			this.MyTeamLevel = Convert.ToInt32(obj[9]);
			this.MyTeamPower = Convert.ToInt32(obj[10]);
			this.MyOwnerClass = Convert.ToInt32(obj[11]);
			this.MyPennantLeagueLevel = Convert.ToInt32(obj[12]);
			this.HomeScores = MsgPackHelper.ParseToPrimitiveArray<int>(obj[13] as object[]);
			this.AwayScores = MsgPackHelper.ParseToPrimitiveArray<int>(obj[14] as object[]);
			this.GameDate = Convert.ToUInt64(obj[15]);
		}
    }
}
