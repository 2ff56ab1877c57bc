using System;

namespace PELDETRO.Net {
    /// <summary>
    /// Part of RocApiOwnerVsStatus
    /// </summary>
    public class RocOwnerVsGame : IMsgPack {

		/// <summary>
		/// ClassCode
		/// </summary>
		public int ClassCode { get; protected set; }

		/// <summary>
		/// Class for the owner team
		/// </summary>
		public int OwnerClass { get; protected set; }

		/// <summary>
		/// Bit
		/// </summary>
		public int Flags { get; protected set; }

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
		/// Score list on the Home team
		/// </summary>
		public int[] HomeScores { get; protected set; }

		/// <summary>
		/// Score list on the Away team
		/// </summary>
		public int[] AwayScores { get; protected set; }

		/// <summary>
		/// Player's own race history ID list
		/// </summary>
		public ulong[] HomeStarter { get; protected set; }

		/// <summary>
		/// Away team battle history ID list
		/// </summary>
		public ulong[] AwayStarter { get; protected set; }

		/// <summary>
		/// Additional fan acquisition
		/// </summary>
		public int AddFun { get; protected set; }

		/// <summary>
		/// Next added spanning bonus
		/// </summary>
		public int NextBonus { get; protected set; }

		/// <summary>
		/// Winning streak bonus rate
		/// </summary>
		public int StraightWinBonusRate { get; protected set; }

		/// <summary>
		/// Player information fan ID
		/// </summary>
		public int OwnerVsFanId {get; protected set;}


		/// <summary>
		/// There are fourteen positional slots in fixed order. Scores at 6 and 7 are int arrays,
		/// while the starter lists at 8 and 9 are ulong arrays, so each helper's element type must
		/// match its slot. Flags keeps the raw int without splitting it into bits.
		/// </summary>
		public void Parse(object[] obj) {
			if (obj == null) {
				throw new ArgumentNullException();
			}

			this.ClassCode = Convert.ToInt32(obj[0]);
			this.OwnerClass = Convert.ToInt32(obj[1]);
			this.Flags = Convert.ToInt32(obj[2]);
			this.WinCount = Convert.ToInt32(obj[3]);
			this.LoseCount = Convert.ToInt32(obj[4]);
			this.DrawCount = Convert.ToInt32(obj[5]);
			// Home and away scores are read separately, and nothing here checks that they have the
			// same length.
			this.HomeScores = MsgPackHelper.ParseToPrimitiveArray<int>(obj[6] as object[]);
			this.AwayScores = MsgPackHelper.ParseToPrimitiveArray<int>(obj[7] as object[]);
			this.HomeStarter = MsgPackHelper.ParseToPrimitiveArray<ulong>(obj[8] as object[]);
			this.AwayStarter = MsgPackHelper.ParseToPrimitiveArray<ulong>(obj[9] as object[]);
			this.AddFun = Convert.ToInt32(obj[10]);
			this.NextBonus = Convert.ToInt32(obj[11]);
			this.StraightWinBonusRate = Convert.ToInt32(obj[12]);
			this.OwnerVsFanId = Convert.ToInt32(obj[13]);
		}

    }
}
