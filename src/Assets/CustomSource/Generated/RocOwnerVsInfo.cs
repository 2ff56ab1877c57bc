using System;
using System.Text;

namespace PELDETRO.Net {
    /// <summary>
    /// Part of RocAppHomeDisp, RocAppOwnerVsComment, RocAppStatusHome
    /// </summary>
    public class RocOwnerVsInfo : IMsgPack, ISendChangeEvent, IRocRankBonusList, IRocAchievementParam {
		
		/// <summary>
		/// ClassCode
		/// </summary>
		public int ClassCode { get; protected set; }

		/// <summary>
		/// Player's own rank point
		/// </summary>
		public int RankPoint { get; protected set; }

		/// <summary>
		/// Ranking presence
		/// </summary>
		public int RankFlag { get; protected set; }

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
		/// Local ranking
		/// </summary>
		public int Ranking { get; protected set; }

		/// <summary>
		/// Comment
		/// </summary>
		public string Comment { get; protected set; }

		/// <summary>
		/// TOP point multiplication rate
		/// </summary>
		public int EventBonus { get; protected set; }

		/// <summary>
		/// TOP point multiplier end date and time
		/// </summary>
		public ulong EventBonusEndTime { get; protected set; }
		
		/// <summary>
		/// Personal achievement (VALUE value)
		/// </summary>
		public ulong EventPlayerParam { get; protected set; }

		/// <summary>
		/// Achievement of the entire event (VALUE value of the entire event)
		/// </summary>
		public ulong EventAllParam { get; protected set; }

		/// <summary>
		/// Player information fan ID
		/// </summary>
		public int OwnerVsFanId {get; protected set;}

		/// <summary>
		/// Player information fan magnification
		/// </summary>
		public int OwnerVsFanRate {get; protected set;}

		/// <summary>
		/// Player information fan bonus end date and time
		/// </summary>
		public ulong OwnerVsFanTime {get; protected set;}

		/// <summary>
		/// Total number of fans
		/// </summary>
		public int TotalFanNum {get; protected set;}

		/// <summary>
		/// Number of times of understanding of fans by players
		/// </summary>
		public int TrainingNum {get; protected set;}

		/// <summary>
		/// Remaining number of understanding
		/// </summary>
		public int RestTrainingNum {get; protected set;}



		/// <summary>
		/// This event is static, so handlers receive every instance's changes. It is raised by
		/// SendChangeEvent and UpdateFrom, not by Parse.
		/// </summary>
		public static event Action<RocOwnerVsInfo> DidChangeEvent;


		/// <summary>
		/// There are eighteen positional slots, 0 to 17. Slot 7 holds UTF-8 bytes, and slots 9 to
		/// 11 and 14 are unsigned 64-bit. A negative value in those slots throws OverflowException.
		/// </summary>
		public void Parse(object[] obj) {
			if (obj == null) {
				throw new ArgumentNullException();
			}

			this.ClassCode = Convert.ToInt32(obj[0]);
			this.RankPoint = Convert.ToInt32(obj[1]);
			this.RankFlag = Convert.ToInt32(obj[2]);
			this.WinCount = Convert.ToInt32(obj[3]);
			this.LoseCount = Convert.ToInt32(obj[4]);
			this.DrawCount = Convert.ToInt32(obj[5]);
			this.Ranking = Convert.ToInt32(obj[6]);
			this.Comment = Encoding.UTF8.GetString(obj[7] as byte[]);
			this.EventBonus = Convert.ToInt32(obj[8]);
			this.EventBonusEndTime = Convert.ToUInt64(obj[9]);
			this.EventPlayerParam = Convert.ToUInt64(obj[10]);
			this.EventAllParam = Convert.ToUInt64(obj[11]);
			this.OwnerVsFanId = Convert.ToInt32(obj[12]);
			this.OwnerVsFanRate = Convert.ToInt32(obj[13]);
			this.OwnerVsFanTime = Convert.ToUInt64(obj[14]);
			this.TotalFanNum = Convert.ToInt32(obj[15]);
			this.TrainingNum = Convert.ToInt32(obj[16]);
			this.RestTrainingNum = Convert.ToInt32(obj[17]);
		}

		public void SendChangeEvent() {
			if (DidChangeEvent != null) {
				DidChangeEvent(this);
			}
		}

		/// <summary>
		/// Replaces only the comment, leaving every other field as last parsed. It then raises
		/// DidChangeEvent with this instance.
		/// </summary>
		public void UpdateFrom(RocOwnerVsComment ro) {
            Comment = ro.UpdatedComment;
            SendChangeEvent();
		}
		
		/// <summary>
		/// Interface views: Rank is the local ranking and Score is the win count. The achievement
		/// values are the parsed event values.
		/// </summary>
		public int Rank { get { return Ranking; } }
		public int Score { get { return WinCount; } }
		public ulong PersonalAchievementVal { get { return EventPlayerParam; } }
		public ulong AllAchievementVal { get { return EventAllParam; } }
	}
}
