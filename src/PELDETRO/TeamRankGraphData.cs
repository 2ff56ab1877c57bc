/*
 * Prepares one team's line for a ranking graph: its name, whether it is the current player's team,
 * and its ranking at each point, parsed from a comma-separated string.
 */
using PennantResult = PELDETRO.PennantResult;
using System.Collections.Generic;

namespace PELDETRO
{
    /// <summary>
    /// チーム別の順位グラフデータ
    /// </summary>
    public class TeamRankGraphData
    {
        public TeamRankGraphData(PennantResult.TeamRecordData data)
        {
            this.TeamName = data.TeamName;
            this.RankingTransition = GetRankingTransition(data);
            // Both the player ID and the PC user type must match, so an NPC team that shares the
            // numeric ID is not marked as mine.
            this.IsMyself = YTSApp.SharedInstance.MyUser.Info.Static.PlayerId == data.PlayerID && UserType.PC == data.PlayerType;
        }

        /// <summary>
        /// チーム名
        /// </summary>
        public string TeamName { get; private set; }

        /// <summary>
        /// 順位変動
        /// </summary>
        public int[] RankingTransition { get; private set; }

        /// <summary>
        /// 自分か
        /// </summary>
        public bool IsMyself { get; private set; }

        /// <summary>
        /// 順位変動を取得
        /// </summary>
        private int[] GetRankingTransition(PennantResult.TeamRecordData data)
        {
            var list = new List<int>();

            // ランキングが入ってる
            if (data.RankingWeek != string.Empty)
            {
                string[] weeks = data.RankingWeek.Split(',');
                for (int i = 0; i < weeks.Length; i++)
                    list.Add(int.Parse(weeks[i]));

                // The parsed order is reversed, so "3,2,1" becomes [1, 2, 3]. An empty string
                // gives an empty array, and an entry that is not a number makes int.Parse throw.
                list.Reverse();
            }

            return list.ToArray();
        }
    }
}
