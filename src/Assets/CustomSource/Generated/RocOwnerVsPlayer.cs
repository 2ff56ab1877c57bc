using System;
using System.Text;


namespace PELDETRO.Net {
    /// <summary>
    /// Part of RocOwnerVsList
    /// </summary>
    public class RocOwnerVsPlayer : IMsgPack {

		/// <summary>
		/// ClassCode
		/// </summary>
		public int ClassCode { get; protected set; }

		/// <summary>
		/// Player ID
		/// </summary>
		public int PlayerId { get; protected set; }

		/// <summary>
		/// Player's name
		/// </summary>
		public string OwnerName { get; protected set; }

		/// <summary>
		/// Team name
		/// </summary>
		public string TeamName { get; protected set; }

		/// <summary>
		/// Team abbreviation
		/// </summary>
		public string AbbreviatedTeamName { get; protected set; }

		/// <summary>
		/// Leader card
		/// </summary>
		public ulong LeaderCard { get; protected set; }

		/// <summary>
		/// Skill card quantity
		/// </summary>
		public int AbExpCount { get; protected set; }

		/// <summary>
		/// Fan ID of Player information
		/// </summary>
		public int FunTeamId { get; protected set; }

		/// <summary>
		/// Class of owner team
		/// </summary>
		public int OwnerClass { get; protected set; }

		/// <summary>
		/// Team power
		/// </summary>
		public int TeamPower { get; protected set; }

		/// <summary>
		/// Team level
		/// </summary>
		public int TeamLevel { get; protected set; }

		/// <summary>
		/// Player's comment
		/// </summary>
		public string Comment { get; protected set; }

		/// <summary>
		/// Event icon ID
		/// </summary>
		public int EventIcon { get; protected set; }

		/// <summary>
		/// Pennant League level
		/// </summary>
		public int PennantLeagueLevel { get; protected set; }


		/// <summary>
		/// There are fourteen positional slots. The four strings at 2, 3, 4 and 11 arrive as bytes
		/// and are decoded as UTF-8, and any of them that is not a byte array makes GetString
		/// throw. LeaderCard at slot 5 is unsigned 64-bit, and the other slots are int.
		/// </summary>
		public void Parse(object[] obj) {
			if (obj == null) {
				throw new ArgumentNullException();
			}

			this.ClassCode = Convert.ToInt32(obj[0]);
			this.PlayerId = Convert.ToInt32(obj[1]);
			this.OwnerName = Encoding.UTF8.GetString(obj[2] as byte[]);
			this.TeamName = Encoding.UTF8.GetString(obj[3] as byte[]);
			this.AbbreviatedTeamName = Encoding.UTF8.GetString(obj[4] as byte[]);
			this.LeaderCard = Convert.ToUInt64(obj[5]);
			this.AbExpCount = Convert.ToInt32(obj[6]);
			this.FunTeamId = Convert.ToInt32(obj[7]);
			this.OwnerClass = Convert.ToInt32(obj[8]);
			this.TeamPower = Convert.ToInt32(obj[9]);
			this.TeamLevel = Convert.ToInt32(obj[10]);
			this.Comment = Encoding.UTF8.GetString(obj[11] as byte[]);
			this.EventIcon = Convert.ToInt32(obj[12]);
			this.PennantLeagueLevel = Convert.ToInt32(obj[13]);
		}

    }
}
