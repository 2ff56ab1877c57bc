/*
 * Builds one row of the pennant schedule, seen from the user's own team. The first constructor
 * takes a played game and works out which side was the user. From that it gets the user's and the
 * opponent's scores, home or away, the opponent's rank before the game, the opponent's captain
 * card and a win, loss or draw. The second constructor describes an unplayed game from its
 * pairing. Both finish in SetOpponent, which copies the opponent's team details or fills
 * placeholders when no team info is given.
 */
using PELDETRO.Net;
using PELDETRO.Pennant;

namespace PELDETRO.PennantResult
{
    /// <summary>
    /// 日程・結果の1試合分のデータ(自チームから見た対戦相手と結果)
    /// </summary>
    public class GameScheduleData
    {
        /// <summary>
        /// 消化済みの試合
        /// </summary>
        /// <param name="ro">試合結果</param>
        /// <param name="teamList">その年度のチーム一覧</param>
        public GameScheduleData(RocPennantGame ro, TeamInfoList teamList)
        {
            ScheduleType = GameScheduleType.Done;
            GameNum = ro.GameNum;

            // 先攻(Fast)がビジター、後攻(Last)がホーム
            bool bMyselfFast = PennantHelper.IsMyself(ro.FastPlayerId, ro.FastNpcFlag);
            // Example: the user batting first, with FastScore 3 and LastScore 5, gives MyScore 3,
            // OpponentScore 5, Away and Lose.
            MyScore = bMyselfFast ? ro.FastScore : ro.LastScore;
            OpponentScore = bMyselfFast ? ro.LastScore : ro.FastScore;
            Stadium = bMyselfFast ? PennantStadium.Away : PennantStadium.Home;
            OpponentRank = bMyselfFast ? ro.LastRankingBefore : ro.FastRankingBefore;
            OpponentCaptainCardID = bMyselfFast ? ro.LastCaptainId : ro.FastCaptainId;

            // Equal scores count as a draw.
            if (MyScore > OpponentScore) GameResult = VOD.Win;
            else if (MyScore < OpponentScore) GameResult = VOD.Lose;
            else GameResult = VOD.Draw;

            int opponentID = bMyselfFast ? ro.LastPlayerId : ro.FastPlayerId;
            // The NPC flag value is cast directly to UserType.
            UserType opponentType = (UserType)(bMyselfFast ? ro.LastNpcFlag : ro.FastNpcFlag);
            // SetOpponent accepts a null team info and fills placeholders in that case.
            SetOpponent(opponentID, opponentType, teamList.GetTeamInfo(opponentID, opponentType));
        }

        /// <summary>
        /// 未消化の試合(対戦組み合わせから)
        /// </summary>
        /// <param name="gameNum">試合番号</param>
        /// <param name="opponent">対戦相手</param>
        /// <param name="opponentRank">対戦相手の現在の順位</param>
        /// <param name="stadium">自チームから見た球場</param>
        public GameScheduleData(int gameNum, TeamBaseInfo opponent, int opponentRank, PennantStadium stadium)
        {
            ScheduleType = GameScheduleType.Undone;
            GameNum = gameNum;
            // -1 marks scores that are not yet played.
            MyScore = -1;
            OpponentScore = -1;
            Stadium = stadium;
            // Draw is only a placeholder here. Check ScheduleType before showing a result.
            GameResult = VOD.Draw;
            OpponentRank = opponentRank;
            OpponentCaptainCardID = (opponent != null) ? opponent.LeaderCardID : 0;

            // With no opponent, ID -1 and type PC are stored and the texts fall back to the none
            // string.
            SetOpponent(opponent != null ? opponent.PlayerID : -1, opponent != null ? opponent.PlayerType : UserType.PC, opponent);
        }

        void SetOpponent(int playerID, UserType type, TeamBaseInfo info)
        {
            OpponentPlayerID = playerID;
            OpponentPlayerType = type;

            if (info == null)
            {
                string none = PennantLocalizeText.GetNoneStr();
                // Placeholders: league A, an empty team name, the none string for the levels and
                // the record, and power 0.
                OpponentLeague = PennantLeague.A;
                OpponentTeamName = string.Empty;
                OpponentLeagueLevelStr = none;
                OpponentTeamLevelStr = none;
                OpponentTeamPower = 0;
                StrKOs = none;
                IsBurstOpponentCaptain = false;
                return;
            }

            OpponentLeague = info.League;
            OpponentTeamName = info.TeamName;
            OpponentLeagueLevelStr = info.LeagueLevelStr;
            OpponentTeamLevelStr = info.TeamLevelStr;
            OpponentTeamPower = info.TeamPower;
            // 対戦成績
            StrKOs = PennantLocalizeText.GetGameRecordStr(info.VsWin, info.VsLose, info.VsDraw);
            IsBurstOpponentCaptain = info.IsBurstLeader;
        }

        /// <summary>消化済み/未消化</summary>
        public GameScheduleType ScheduleType { get; private set; }
        public int GameNum { get; private set; }
        public int MyScore { get; private set; }
        public int OpponentScore { get; private set; }
        /// <summary>自チームの勝敗</summary>
        public VOD GameResult { get; private set; }
        /// <summary>自チームから見た球場</summary>
        public PennantStadium Stadium { get; private set; }

        public int OpponentPlayerID { get; private set; }
        public UserType OpponentPlayerType { get; private set; }
        public PennantLeague OpponentLeague { get; private set; }
        public string OpponentTeamName { get; private set; }
        /// <summary>試合前の対戦相手の順位</summary>
        public int OpponentRank { get; private set; }
        public string OpponentLeagueLevelStr { get; private set; }
        public string OpponentTeamLevelStr { get; private set; }
        public int OpponentTeamPower { get; private set; }
        /// <summary>対戦相手との対戦成績</summary>
        public string StrKOs { get; private set; }
        /// <summary>
        /// 0 for an unplayed game with no opponent.
        /// </summary>
        public ulong OpponentCaptainCardID { get; private set; }
        public bool IsBurstOpponentCaptain { get; private set; }
    }
}
