/*
 * Turns one played game into a results row seen from the viewer's side. It works out which side of
 * the game is the viewer's team, then keeps both scores, the opponent's id, type and team name,
 * and whether the viewer played home or away. A null game gives a placeholder row whose text
 * getters all return the none string.
 */
using PELDETRO.Net;

namespace PELDETRO.PennantResult
{
    /// <summary>
    /// 成績サマリの1試合分のデータ
    /// </summary>
    public class SimpleGameScheduleData
    {
        /// <summary>
        /// The game object is kept so GameNumStr can read its game number later; the other fields
        /// are already resolved to the viewer's side.
        /// </summary>
        private RocPennantGame ro;
        private int myScore;
        private int opponentScore;
        private string opponentTeamName;
        private Stadium stadium;

        public SimpleGameScheduleData(RocPennantGame ro, PennantResultScreenData screenData)
        {
            this.ro = ro;
            // A null game is accepted for rows shown before any game is played; the constructor
            // then fills -1 and empty placeholders instead of reading it.
            IsPreinitiation = this.ro == null;
            if (!IsPreinitiation)
            {
                // The Fast side is checked against the viewer. When it matches, the viewer's score
                // is FastScore and the opponent is the Last side; otherwise the roles swap.
                bool bMyselfFast = PennantHelper.IsMyself(this.ro.FastPlayerId, this.ro.FastNpcFlag);
                myScore = bMyselfFast ? this.ro.FastScore : this.ro.LastScore;
                opponentScore = bMyselfFast ? this.ro.LastScore : this.ro.FastScore;
                OpponentID = bMyselfFast ? this.ro.LastPlayerId : this.ro.FastPlayerId;
                OpponentPlayerType = (UserType)(bMyselfFast ? this.ro.LastNpcFlag : this.ro.FastNpcFlag);
                opponentTeamName = screenData.CurrentTeamList.GetTeamInfo(OpponentID, OpponentPlayerType).TeamName;
                // Being the Fast side maps to Away, so the viewer is shown as home only when the
                // opponent is the Fast side.
                stadium = bMyselfFast ? Stadium.Away : Stadium.Home;
            }
            else
            {
                myScore = -1;
                opponentScore = -1;
                OpponentID = -1;
                OpponentPlayerType = UserType.PC;
                opponentTeamName = string.Empty;
                stadium = Stadium.Home;
            }
        }

        public int OpponentID { get; private set; }
        public UserType OpponentPlayerType { get; private set; }
        public bool IsPreinitiation { get; private set; }

        public string GameNumStr
        {
            get
            {
                if (IsPreinitiation)
                {
                    return PennantLocalizeText.GetNoneStr();
                }
                return ro.GameNum.ToString();
            }
        }

        public string MyScoreStr
        {
            get
            {
                if (IsPreinitiation)
                {
                    return PennantLocalizeText.GetNoneStr();
                }
                return myScore.ToString();
            }
        }

        public string OpponentScoreStr
        {
            get
            {
                if (IsPreinitiation)
                {
                    return PennantLocalizeText.GetNoneStr();
                }
                return opponentScore.ToString();
            }
        }

        public string StadiumStr
        {
            get
            {
                if (IsPreinitiation)
                {
                    return PennantLocalizeText.GetNoneStr();
                }
                return PennantLocalizeText.GetStadiumName((int)stadium);
            }
        }

        public string VODStr
        {
            get
            {
                if (IsPreinitiation)
                {
                    return PennantLocalizeText.GetNoneStr();
                }
                // Win and lose are tested in that order and anything else counts as a draw, so 3
                // to 3 gives Draw.
                VOD vod = IsWinMyTeam ? VOD.Win : IsWinOpponentTeam ? VOD.Lose : VOD.Draw;
                return PennantLocalizeText.GetVODSymbolString((int)vod);
            }
        }

        public string OpponentTeamName
        {
            get
            {
                if (IsPreinitiation)
                {
                    return PennantLocalizeText.GetNoneStr();
                }
                return opponentTeamName;
            }
        }

        public bool IsWinMyTeam
        {
            get
            {
                // For placeholder rows both scores are -1, so this and IsWinOpponentTeam are both
                // false.
                return myScore > opponentScore;
            }
        }

        public bool IsWinOpponentTeam
        {
            get
            {
                return opponentScore > myScore;
            }
        }
    }
}
