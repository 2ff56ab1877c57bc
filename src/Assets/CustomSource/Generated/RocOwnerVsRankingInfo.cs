using System;
using System.Text;

namespace PELDETRO.Net {
    /// <summary>
    /// Part of RocApiOwnerVsRankingMyInfo, RocApiOwnerVsRankingTopInfo
    /// </summary>
    public class RocOwnerVsRankingInfo : IMsgPack, IRocRankBonusList, IRocAchievementParam {
		/// <summary>
		/// ClassCode
		/// </summary>
		public int ClassCode { get; protected set; }

		/// <summary>
		/// Player's ID
		/// </summary>
		public int PlayerId { get; protected set; }

		/// <summary>
		/// Ranking points
		/// </summary>
		public int RankingPoint { get; protected set; }

		/// <summary>
		/// Ranking
		/// </summary>
		public int Ranking { get; protected set; }

		/// <summary>
		/// Player's name
		/// </summary>
		public string OwnerName { get; protected set; }

		/// <summary>
		/// Team name
		/// </summary>
		public string TeamName { get; protected set; }

		/// <summary>
		/// Leader card ID
		/// </summary>
		public ulong LeaderCardId { get; protected set; }

		/// <summary>
		/// Number of skill cards appropriate to the MASTER race
		/// </summary>
		public int AbExpCount { get; protected set; }

		/// <summary>
		/// Owner team class
		/// </summary>
		public int OwnerClass { get; protected set; }

		/// <summary>
		/// Major ranking
		/// </summary>
		public int MajorRanking { get; protected set; }

		/// <summary>
		/// Team level
		/// </summary>
		public int Level { get; protected set; }

		/// <summary>
		/// Pennant League Level
		/// </summary>
		public int PennantLeagueLevel { get; protected set; }
		
		/// <summary>
		/// Personal achievement (VALUE value)
		/// </summary>
		private ulong m_personalAchivementVal;

		/// <summary>
		/// Achievement of the entire event (VALUE value of the entire event)
		/// </summary>
		private ulong m_allAchievementVal;


		/// <summary>
		/// Instances start empty and are filled by Parse or FieldClear.
		/// </summary>
		public RocOwnerVsRankingInfo()
		{
		}

		/// <summary>
		/// There are twelve positional slots. The two achievement values are not in the array; they
		/// keep whatever SetAchivementVal or FieldClear last stored, which is zero on a new
		/// instance.
		/// </summary>
		public void Parse(object[] obj) {
			if (obj == null) {
				throw new ArgumentNullException();
			}

			this.ClassCode = Convert.ToInt32(obj[0]);
			this.PlayerId = Convert.ToInt32(obj[1]);
			this.RankingPoint = Convert.ToInt32(obj[2]);
			this.Ranking = Convert.ToInt32(obj[3]);
			this.OwnerName = Encoding.UTF8.GetString(obj[4] as byte[]);
			this.TeamName = Encoding.UTF8.GetString(obj[5] as byte[]);
			this.LeaderCardId = Convert.ToUInt64(obj[6]);
			this.AbExpCount = Convert.ToInt32(obj[7]);
			this.OwnerClass = Convert.ToInt32(obj[8]);
			this.MajorRanking = Convert.ToInt32(obj[9]);
			this.Level = Convert.ToInt32(obj[10]);
			this.PennantLeagueLevel = Convert.ToInt32(obj[11]);
		}

		
		/// <summary>
		/// Score is the ranking points here, whereas RocOwnerVsInfo returns the win count.
		/// </summary>
		public int Rank { get { return Ranking; } }
		public int Score { get { return RankingPoint; } }
		public ulong PersonalAchievementVal { get { return m_personalAchivementVal; } }
		public ulong AllAchievementVal { get { return m_allAchievementVal; } }


		


		/// <summary>
		/// Resets this entry to a blank one for the current user. Counts and ranks go to zero, and
		/// ID, names and leader card are copied from the user's static info. Level and
		/// PennantLeagueLevel are left unchanged.
		/// </summary>
		public void FieldClear()
		{
			this.ClassCode = 0; //ClassCode
			this.PlayerId = YTSApp.SharedInstance.MyUser.Info.Static.PlayerId; //Player'sID
			this.RankingPoint = 0; //Ranking points
			this.Ranking = 0; //Ranking
			this.OwnerName = YTSApp.SharedInstance.MyUser.Info.Static.OwnerName; //Player's name
			this.TeamName = YTSApp.SharedInstance.MyUser.Info.Static.TeamName; //Team name
			this.LeaderCardId = YTSApp.SharedInstance.MyUser.Info.Static.LeaderCardId; //Leader card ID
			this.AbExpCount = 0; //Number of skill cards appropriate to the MASTER race
			this.OwnerClass = 0; //Owner team class
			this.MajorRanking = 0; //Major ranking
			this.m_personalAchivementVal = 0;	//Challenge(Personal)
			this.m_allAchievementVal = 0;	//Challenge(All)
		}

		/// <summary>
		/// Besides FieldClear, this is the only way to set the two values read through
		/// PersonalAchievementVal and AllAchievementVal.
		/// </summary>
		public void SetAchivementVal(ulong personalVal, ulong allVal)
		{
			this.m_personalAchivementVal = personalVal;
			this.m_allAchievementVal = allVal;
		}
	}
}
