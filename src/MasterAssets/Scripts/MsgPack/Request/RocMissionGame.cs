/*
 * Unpacks a mission game result from ten slots: items, scores, fielder and pitcher records for
 * both sides, play-by-play and a digest. The members isFast, isWin and GetScoreList all read
 * GameScoreList[0], so Parse must run first and the score list must hold at least one entry.
 */
using System;

namespace PELDETRO.Net
{
	public class RocMissionGame : IMsgPack
	{
		public RocMissionGame()
		{
		}

		#region IMsgPack

		public int ClassCode { get; protected set; }

		public RocItem[] ItemList { get; protected set; }

		public GameScore[] GameScoreList { get; protected set; }

		public FielderRecord[] FastFielderRecord { get; protected set; }

		public FielderRecord[] LastFielderRecord { get; protected set; }

		public PitcherRecord[] FastPitcherRecord { get; protected set; }

		public PitcherRecord[] LastPitcherRecord { get; protected set; }

		public PlayByPlay[] Playbyplay { get; protected set; }

		public RocPennantGameDigest[] Digest { get; protected set; }

		/// <summary>
		/// 0:クリア通過しない
		/// 1:クリア通過(ミッション再生で繰り返し表示時用)
		/// </summary>
		public int StageClear { get; protected set; }

		public void Parse(object[] obj)
		{
			if (obj == null) {
				throw new ArgumentNullException();
			}
						
			this.ClassCode = Convert.ToInt32(obj[0]);
			this.ItemList = MsgPackHelper.ParseArrayList<RocItem>(obj[1] as object[]);
			this.GameScoreList = MsgPackHelper.ParseArrayList<GameScore>(obj[2] as object[]);
			this.FastFielderRecord = MsgPackHelper.ParseArrayList<FielderRecord>(obj[3] as object[]);
			this.LastFielderRecord = MsgPackHelper.ParseArrayList<FielderRecord>(obj[4] as object[]);
			this.FastPitcherRecord = MsgPackHelper.ParseArrayList<PitcherRecord>(obj[5] as object[]);
			this.LastPitcherRecord = MsgPackHelper.ParseArrayList<PitcherRecord>(obj[6] as object[]);
			this.Playbyplay = MsgPackHelper.ParseArrayList<PlayByPlay>(obj[7] as object[]);
			this.Digest = MsgPackHelper.ParseArrayList<RocPennantGameDigest>(obj[8] as object[]);
			this.StageClear = Convert.ToInt32(obj[9]);
		}

		/// <summary>
		/// True when the first score's FastNpcFlag is 0, and any other value selects the last side.
		/// </summary>
		public bool isFast { get { return this.GameScoreList[0].FastNpcFlag == 0; } }

		/// <summary>
		/// Compares the points of the side that isFast chooses against the other side's points, so
		/// a tie returns false on both branches. For example, a FastPoint of 3 and a LastPoint of 3
		/// gives false.
		/// </summary>
		public bool isWin()
		{
			var game = this.GameScoreList[0];
			if (this.isFast) {
				return game.FastPoint > game.LastPoint;
			} else {
				return game.LastPoint > game.FastPoint;
			}
		}

		public int[] GetScoreList(bool isFast)
		{
			var game = this.GameScoreList[0];
			var strScore = isFast
				? game.FastScore
				: game.LastScore;
			// The score string is split on commas and its first nine entries become ints, so
			// "1,0,2,0,0,0,0,0,3" gives [1,0,2,0,0,0,0,0,3]. Fewer than nine entries throws
			// IndexOutOfRangeException, entries after the ninth are ignored, and a non-numeric
			// entry throws FormatException.
			var scores = new int[9];
			string[] word = strScore.Split(',');
			for (int i = 0; i < 9; ++i) {
				scores[i] = Convert.ToInt32(word[i]);
			}
			return scores;
		}

		#endregion
	}
}
