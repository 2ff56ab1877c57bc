/*
 * Holds team standings for the current and previous pennant seasons. PennantTeamData keeps one
 * TeamInfoList per season, each built from a RocPennantTeamList response, or left empty when that
 * response is null. TeamInfoList wraps each raw team entry in a TeamBaseInfo, in server order.
 * TeamBaseInfo reads most values live from its raw entry on each access. It also derives the
 * league (A or B) from the team's list position, whether the team belongs to the logged-in player,
 * and the display strings for levels. Finding the player's own team or a given opponent is a
 * linear search over the list.
 */
using System;
using System.Collections.Generic;
using PELDETRO.Net;

namespace PELDETRO.Pennant
{
    public class PennantTeamData
    {
        public TeamInfoList this[PennantSeason season]
        {
            get
            {
                // Follows the same positional rule as the constructor: Now is slot 0 and Before is
                // slot 1.
                return this.teamList[(int) season];
            }
        }

        public PennantTeamData(RocPennantTeamList roInfoNow, RocPennantTeamList roInfoBefore)
        {
            var count = Enum.GetValues(typeof(PennantSeason)).Length;
            // The array is sized from the enum, but only slots 0 and 1 are filled.
            this.teamList = new TeamInfoList[count];
            this.teamList[0] = new TeamInfoList(roInfoNow);
            this.teamList[1] = new TeamInfoList(roInfoBefore);
        }


        private TeamInfoList[] teamList;
    }


    public class TeamInfoList
    {
		public int DayOffset { get; private set;}

        public TeamBaseInfo this[int index]
        {
            get
            {
                // Returns null for a negative index, an index of 12 or more, or an empty list;
                // other indexes go straight to the list.
                if (index < 0 || 
                    index >= 12 ||
                    this.TeamCount <= 0)
                {
                    return null;
                }

                return this.teamInfoList[index];
            }
        }

        public int TeamCount
        {
            get
            {
                return this.teamInfoList.Count;
            }
        }

        public TeamBaseInfo MyTeamInfo
        {
            get
            {
                // Returns the first team flagged as the player's own, or null when there is none,
                // as in an empty list.
                return this.teamInfoList.Find(i => i.IsMyself);
            }
        }

        public TeamBaseInfo GetTeamInfo(int playerID, UserType type)
        {
            // Both ID and user type must match, so an NPC and a player with the same numeric ID
            // are kept apart.
            return this.teamInfoList.Find(i => (i.PlayerID == playerID && i.PlayerType == type));
        }

        /// <summary>
        /// Builds an empty list with DayOffset left at 0.
        /// </summary>
        public TeamInfoList():this(null)
        {
        }

        public TeamInfoList(RocPennantTeamList roTeamInfo)
        {
            this.teamInfoList = new List<TeamBaseInfo>();

			if(roTeamInfo != null)
			{
	            var list = roTeamInfo.PennantTeamList;

				// idx advances together with i, so each team's Index is its position in the server
				// list.
				var idx = 0;
				for(var i = 0; i < list.Length; ++i, ++idx)
				{
					this.teamInfoList.Add(new TeamBaseInfo(list[i], idx));
				}

                // Set only when response data is present; otherwise it stays 0.
                this.DayOffset = roTeamInfo.DayOffset;
				}
        }

        private List<TeamBaseInfo> teamInfoList;
    }

    public class TeamBaseInfo
    {
        public int PlayerID
        {
            get
            {
                return this.roInfo.PlayerId;
            }
        }

        public string OwnerName
        {
            get
            {
                return this.roInfo.OwnerName;
            }
        }

        public string TeamName
        {
            get
            {
                return this.roInfo.TeamName;
            }
        }

        public string AbbreviatedTeamName
        {
            get
            {
                return this.roInfo.AbbreviatedTeamName;
			
            }
        }


        public int FunTeamID
        {
            get
            {
                return this.roInfo.FunTeamId;
            }
        }

        public ulong LeaderCardID
        {
            get
            {
                return this.roInfo.LeaderCardId;
            }
        }

        public int LeagueLevel
        {
            get
            {
                return this.roInfo.LeagueLevel;
            }
        }

        public string LeagueLevelStr
        {
            get
            {
                // A level of zero or below shows the localized NONE text instead of a number.
                return this.LeagueLevel > 0 ? this.LeagueLevel.ToString() : Localization.instance["NONE"];
            }
        }

        public int TeamLevel
        {
            get
            {
                return this.roInfo.TeamLevel;
            }
        }

        public string TeamLevelStr
        {
            get
            {
                return this.TeamLevel > 0 ? this.TeamLevel.ToString() : Localization.instance["NONE"];
            }
        }
        public int TeamPower
        {
            get
            {
                return this.roInfo.TeamPower;
            }
        }

        public UserType PlayerType
        {
            get
            {
                // The raw NPC flag is cast directly to UserType.
                return (UserType)this.roInfo.NpcFlag;
            }
        }

        public bool IsNPC 
        {
            get
            {
                return PlayerType == UserType.NPC;
            }
        }

        /// <summary>
        /// ローカル リーグ種別（A or B)
        /// </summary>
        public PennantLeague League { get; private set; }

        /// <summary>
        /// 自チームフラグ
        /// </summary>
        public bool IsMyself { get; private set; }

        /// <summary>
        /// リスト先頭から何位目か
        /// </summary>
        public int Index { get; private set; }

        public bool IsBurstLeader
        {
            get
            {
                // True as soon as the raw AbExpCount is positive.
                return this.roInfo.AbExpCount > 0;
            }
        }

        /// <summary>
        /// 直近10試合勝利数
        /// </summary>
        public int L10Win
        {
            get
            {
                return this.roInfo.L10Win;
            }
        }

        /// <summary>
        /// 直近10試合敗戦数
        /// </summary>
        public int L10Lose
        {
            get
            {
                return this.roInfo.L10Lose;
            }
        }

        /// <summary>
        /// 直近10試合引分数
        /// </summary>
        public int L10Draw
        {
            get
            {
                return this.roInfo.L10Draw;
            }
        }

        /// <summary>
        /// 対象チーム試合数
        /// </summary>
        public int VsGameNum
        {
            get
            {
                // Computed on every read, e.g. 5 wins, 3 losses and 1 draw give 9.
                return this.VsWin + this.VsLose + this.VsDraw;
            }
        }

        /// <summary>
        /// 対象チーム勝利数
        /// </summary>
        public int VsWin
        {
            get
            {
                return this.roInfo.VsWin;
            }
        }

        /// <summary>
        /// 対象チーム敗戦数
        /// </summary>
        public int VsLose
        {
            get
            {
                return this.roInfo.VsLose;
            }
        }

        /// <summary>
        /// 対象チーム引分数
        /// </summary>
        public int VsDraw
        {
            get
            {
                return this.roInfo.VsDraw;
            }
        }

        public TeamBaseInfo(RocPennantTeamInfo roInfo, int idx)
        {
            this.roInfo = roInfo;
            this.Index = idx;

            // Positions 0 to 5 form league A and positions 6 onward form league B, so the server's
            // list order decides the league; e.g. Index 7 falls in B.
            if (this.Index >= 6)
                this.League = PennantLeague.B;
            else
                this.League = PennantLeague.A;

            // IsNPC is checked first, so an NPC whose ID equals the logged-in player's ID is not
            // marked as the player's own team.
            this.IsMyself = !this.IsNPC && this.PlayerID == YTSApp.SharedInstance.MyUser.Info.Static.PlayerId;
        }

        /// <summary>
        /// Raw server entry that every forwarding property reads on each access.
        /// </summary>
        private RocPennantTeamInfo roInfo;       
    }
}
