using System;

namespace PELDETRO.Net {
    /// <summary>
    /// Part of RocApiOwnerVsPlayerInfoGet
    /// </summary>
    public class RocOwnerVsPlayerInfo : IMsgPack {

		/// <summary>
		/// ClassCode
		/// </summary>
		public int ClassCode { get; protected set; }

		/// <summary>
		/// Class for the owner team
		/// </summary>
		public int OwnerClass { get; protected set; }

		/// <summary>
		/// Maximum number of the owner team
		/// </summary>
		public int MaxOwnerClass { get; protected set; }

		/// <summary>
		/// Ranking of major league
		/// </summary>
		public int MajorRank { get; protected set; }

		/// <summary>
		/// Number of days to major league ranking
		/// </summary>
		public int MajorDay { get; protected set; }

		/// <summary>
		/// Current season wins
		/// </summary>
		public int Win { get; protected set; }

		/// <summary>
		/// Current season defeats
		/// </summary>
		public int Lose { get; protected set; }

		/// <summary>
		/// Current season draws
		/// </summary>
		public int Draw { get; protected set; }

		/// <summary>
		/// Total number of wins
		/// </summary>
		public int TotalWinCount { get; protected set; }

		/// <summary>
		/// Number of wins at the current season
		/// </summary>
		public int Nowseason { get; protected set; }

		/// <summary>
		/// Total ranking
		/// </summary>
		public int TotalRanking { get; protected set; }

		/// <summary>
		/// Number of wins
		/// </summary>
		public int WinCount { get; protected set; }

		/// <summary>
		/// Loss number
		/// </summary>
		public int LoseCount { get; protected set; }

		/// <summary>
		/// Number of draws
		/// </summary>
		public int DrawCount { get; protected set; }

		/// <summary>
		/// Ranking
		/// </summary>
		public int Ranking { get; protected set; }

		/// <summary>
		/// Vs HISTORY List by owner team
		/// </summary>
		public VsHistory[] VsHistory { get; protected set; }

		/// <summary>
		/// Class history list by season
		/// </summary>
		public ClassHistory[] ClassHistory { get; protected set; }


		/// <summary>
		/// There are seventeen positional slots, 0 to 16. Season counts (slots 5 to 7) and overall
		/// counts (slots 11 to 13) arrive separately and are not checked against each other. Slots
		/// 15 and 16 are nested lists parsed as VsHistory and ClassHistory records. A slot that is
		/// not an array reaches the helper as null.
		/// </summary>
		public void Parse(object[] obj) {
			if (obj == null) {
				throw new ArgumentNullException();
			}

			this.ClassCode = Convert.ToInt32(obj[0]);
			this.OwnerClass = Convert.ToInt32(obj[1]);
			this.MaxOwnerClass = Convert.ToInt32(obj[2]);
			this.MajorRank = Convert.ToInt32(obj[3]);
			this.MajorDay = Convert.ToInt32(obj[4]);
			this.Win = Convert.ToInt32(obj[5]);
			this.Lose = Convert.ToInt32(obj[6]);
			this.Draw = Convert.ToInt32(obj[7]);
			this.TotalWinCount = Convert.ToInt32(obj[8]);
			this.Nowseason = Convert.ToInt32(obj[9]);
			this.TotalRanking = Convert.ToInt32(obj[10]);
			this.WinCount = Convert.ToInt32(obj[11]);
			this.LoseCount = Convert.ToInt32(obj[12]);
			this.DrawCount = Convert.ToInt32(obj[13]);
			this.Ranking = Convert.ToInt32(obj[14]);
			this.VsHistory = MsgPackHelper.ParseArrayList<VsHistory>(obj[15] as object[]);
			this.ClassHistory = MsgPackHelper.ParseArrayList<ClassHistory>(obj[16] as object[]);
		}

    }
}
