/*
 * Holds one standings row: a team's record, name, league and games behind, with each column
 * formatted as text. While the team has played no games, every stat shows a placeholder. The magic
 * number starts at -1 and is set from outside. GameBehindStr shows it in place of games behind
 * whenever it is zero or more.
 */
using PELDETRO.Net;
using PELDETRO.Pennant;

namespace PELDETRO.PennantResult
{
    /// <summary>
    /// 順位表の1チーム分のデータ
    /// </summary>
    public class PennantLeagueRankingData
    {
        public PennantLeagueRankingData(RocTeamRecord record, TeamBaseInfo teamInfo, float gamesBehind)
        {
            TeamRecord = record;
            GamesBehind = gamesBehind;
            PlayerID = teamInfo.PlayerID;
            NpcFlag = teamInfo.PlayerType;
            TeamName = teamInfo.TeamName;
            TeamIndex = teamInfo.Index;
            League = teamInfo.League;
            MagicNumber = -1;
            // No games played marks the row as pre-start, which turns the rank into "1" and the
            // win, loss, draw and rate columns into the none string.
            IsPreinitiation = TeamRecord.GamesPlayed <= 0;
        }

        public int PlayerID { get; private set; }
        public UserType NpcFlag { get; private set; }
        public RocTeamRecord TeamRecord { get; private set; }
        public string TeamName { get; private set; }
        public float GamesBehind { get; private set; }
        public int TeamIndex { get; private set; }
        public PennantLeague League { get; private set; }
        public bool IsPreinitiation { get; private set; }
        public int MagicNumber { get; set; }

        public string RankNumStr
        {
            get
            {
                return IsPreinitiation ? "1" : TeamRecord.Rank.ToString();
            }
        }

        public string WinNumStr
        {
            get
            {
                return IsPreinitiation ? PennantLocalizeText.GetNoneStr() : TeamRecord.Wins.ToString();
            }
        }

        public string LoseNumStr
        {
            get
            {
                return IsPreinitiation ? PennantLocalizeText.GetNoneStr() : TeamRecord.Losses.ToString();
            }
        }

        public string DrawNumStr
        {
            get
            {
                // Draws are not stored, so they are derived as games played minus wins and losses;
                // for example 50 played, 28 wins and 19 losses gives 3.
                return IsPreinitiation ? PennantLocalizeText.GetNoneStr() : (TeamRecord.GamesPlayed - (TeamRecord.Wins + TeamRecord.Losses)).ToString();
            }
        }

        public string WinRateStr
        {
            get
            {
                return IsPreinitiation ? PennantLocalizeText.GetNoneStr() : PennantHelper.ConvRealNumResultString(TeamRecord.WinningPercentage);
            }
        }

        public string GameBehindStr
        {
            get
            {
                // Checks run in order: a magic number of 0 shows a localized text, and a positive
                // one shows "M" plus the number. Otherwise games behind is shown with one decimal,
                // such as 2.5, or the none string when it is zero or less.
                if (MagicNumber == 0)
                {
                    return Localization.instance["OFFICIAL_GAME_RESULT_1"];
                }
                if (MagicNumber > 0)
                {
                    return "M" + MagicNumber.ToString();
                }
                return GamesBehind > 0f ? GamesBehind.ToString("F1") : PennantLocalizeText.GetNoneStr();
            }
        }

        public string WinningStreakStr
        {
            get
            {
                return PennantLocalizeText.GetWinningStreakString(TeamRecord.WinningStreak);
            }
        }

        public string LeagueStr
        {
            get
            {
                return PennantLocalizeText.GetLeagueShortName((int)League);
            }
        }
    }
}
