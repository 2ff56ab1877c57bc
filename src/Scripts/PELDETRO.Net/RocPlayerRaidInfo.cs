/*
 * Reads a player's raid standing from a positional array and exposes its rank and contribution
 * points through IRocRankBonusList. A static cache keeps one earlier ranking across all instances,
 * and it changes only when UpdateRankingOld is called.
 */
using System;

namespace PELDETRO.Net {
	public class RocPlayerRaidInfo : IMsgPack, IRocRankBonusList {
		/// <summary>
		/// Shared by every instance and 0 until UpdateRankingOld first runs; it is separate from
		/// the RankingOld value parsed into each instance.
		/// </summary>
		private static int s_rankingOldCache = 0;
		
		public int ClassCode { get; protected set; }
		public int RaidId { get; protected set; }
		public int RaidTemplateId { get; protected set; }
		public int RankingNow { get; protected set; }
		public int RankingOld { get; protected set; }
		public int ContributionPoint { get; protected set; }
		public int Sp { get; protected set; }
		public int Ep { get; protected set; }
		public int RivalTemplateId { get; protected set; }
		public void Parse(object[] obj) {
			if (obj == null) {
				throw new ArgumentNullException();
			}
			this.ClassCode = Convert.ToInt32(obj[0]);
			this.RaidId = Convert.ToInt32(obj[1]);
			this.RaidTemplateId = Convert.ToInt32(obj[2]);
			this.RankingNow = Convert.ToInt32(obj[3]);
			this.RankingOld = Convert.ToInt32(obj[4]);
			this.ContributionPoint = Convert.ToInt32(obj[5]);
			this.Sp = Convert.ToInt32(obj[6]);
			this.Ep = Convert.ToInt32(obj[7]);
			this.RivalTemplateId = Convert.ToInt32(obj[8]);
		}
		
		public int RankingOldCache { get { return s_rankingOldCache; } }
		/// <summary>
		/// Copies the current ranking, not RankingOld, into the shared cache and overwrites
		/// whatever another instance stored there.
		/// </summary>
		public void UpdateRankingOld() {
			s_rankingOldCache = this.RankingNow;
		}
		
		/// <summary>
		/// ランキング順位
		/// </summary>
		public int Rank {
			get { return this.RankingNow;}
		}
		/// <summary>
		/// 貢献ポイント
		/// </summary>
		public int Score {
			get { return this.ContributionPoint;}
		}
	}
}
