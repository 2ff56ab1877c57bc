using System;

namespace PELDETRO.Net {
    /// <summary>
    /// Part of RocApiOwnerVsGameInfoGet, RocExecOwnerVsGame
    /// </summary>
    public class RocOwnerVsGameInfo : IMsgPack {

		/// <summary>
		/// ClassCode
		/// </summary>
		public int ClassCode { get; protected set; }

		/// <summary>
		/// Fastlane's race progress information
		/// </summary>
		public GameScore[] GameScoreList { get; protected set; }

		/// <summary>
		/// Fastlane field side
		/// </summary>
		public FielderRecord[] FastFielderRecord { get; protected set; }

		/// <summary>
		/// Field side of No. 2
		/// </summary>
		public FielderRecord[] LastFielderRecord { get; protected set; }

		/// <summary>
		/// Pitcher side in the fast lane
		/// </summary>
		public PitcherRecord[] FastPitcherRecord { get; protected set; }

		/// <summary>
		/// Pitcher side of secondary lane
		/// </summary>
		public PitcherRecord[] LastPitcherRecord { get; protected set; }

		/// <summary>
		/// Play by play records
		/// </summary>
		public PlayByPlay[] Playbyplay { get; protected set; }

		/// <summary>
		/// Highlight data
		/// </summary>
		public RocPennantGameDigest[] Digest { get; protected set; }


		/// <summary>
		/// There are eight positional slots, and slots 1 to 7 are each a list of nested records.
		/// Fielder and pitcher records come in pairs, with the fast lane at the lower index of each
		/// pair.
		/// </summary>
		public void Parse(object[] obj) {
			if (obj == null) {
				throw new ArgumentNullException();
			}

			this.ClassCode = Convert.ToInt32(obj[0]);
			this.GameScoreList = MsgPackHelper.ParseArrayList<GameScore>(obj[1] as object[]);
			this.FastFielderRecord = MsgPackHelper.ParseArrayList<FielderRecord>(obj[2] as object[]);
			this.LastFielderRecord = MsgPackHelper.ParseArrayList<FielderRecord>(obj[3] as object[]);
			this.FastPitcherRecord = MsgPackHelper.ParseArrayList<PitcherRecord>(obj[4] as object[]);
			this.LastPitcherRecord = MsgPackHelper.ParseArrayList<PitcherRecord>(obj[5] as object[]);
			this.Playbyplay = MsgPackHelper.ParseArrayList<PlayByPlay>(obj[6] as object[]);
			this.Digest = MsgPackHelper.ParseArrayList<RocPennantGameDigest>(obj[7] as object[]);
		}

		/// <summary>
		/// Passes the result data to every GameScore in list order. GameScoreList must already be
		/// parsed, because a null list throws here.
		/// </summary>
		public void ResetPlayersBaseInfo(PELDETRO.OwnerVersus.Result.OwnerVersusResultData data)
		{
			foreach (var gameScore in this.GameScoreList)
			{
				gameScore.ResetPlayersBaseInfo(data);
			}
		}
    }
}
