/*
 * Describes one entry in a list of pennant match results, in one of four shapes chosen by the
 * constructor. These are a normal game built from a game record, an event entry carrying a
 * MatchEventInfo, a packed entry that totals a list of other entries, and a dummy placeholder for
 * a game number. Fields that do not apply to a shape hold sentinels: mostly -1, with 0 for games
 * behind and captain ID, and an empty team name. Packed totals skip dummy entries.
 * GetMyTeamRecordStr and SetRecordInfo turn the win and loss counts into and out of record
 * strings.
 */
using System.Collections.Generic;
using System.Text;

using PELDETRO.Net;

namespace PELDETRO
{
    /// <summary>
    /// 試合情報
    /// </summary>
    public class MatchInfo
    {
        /// <summary>
        /// eventType defaults to 0 and is only stored. The normal setup never reads it.
        /// </summary>
        public MatchInfo(RocPennantNocheckGame info, MatchInfoType infoType, int pennantID, int seasonNum, int eventType = 0)
        {
            InfoType = infoType;
            EventType = eventType;
            SetNormalTypeInfo(info, pennantID, seasonNum);
        }

        public MatchInfo(RocPennantNocheckGame info, MatchInfoType infoType, RocPennantNocheckEvent eventInfo, int pennantID, int seasonNum)
        {
            InfoType = infoType;
            // EventType is set from the event before SetEventTypeInfo runs, because that method
            // passes it on to MatchEventInfo.
            EventType = eventInfo.EventNum;
            SetEventTypeInfo(info, eventInfo, pennantID, seasonNum);
        }

        /// <summary>
        /// infoList must hold at least one entry, since the packed setup reads infoList[0].
        /// </summary>
        public MatchInfo(List<MatchInfo> infoList)
        {
            InfoType = MatchInfoType.Packed;
            EventType = 0;
            SetPackedTypeInfo(infoList);
        }

        /// <summary>
        /// Placeholder for a game number without data. Only the pennant, season and game number
        /// carry real values.
        /// </summary>
        public MatchInfo(int pntID, int seasonNum, int gameNum)
        {
            InfoType = MatchInfoType.Dummy;
            EventType = 0;
            SetDummyInfo(pntID, seasonNum, gameNum);
        }

        /// <summary>
        /// 試合情報
        /// </summary>
        public MatchInfoType InfoType { get; private set; }

        /// <summary>
        /// event_type : どんな試合か
        /// </summary>
        public int EventType { get; private set; }

        /// <summary>
        /// 勝敗
        /// </summary>
        public VOD GameResult { get; private set; }  

        /// <summary>
        /// pnt_id
        /// </summary>
        public int PennantID { get; private set; } 

        /// <summary>
        /// 何年度
        /// </summary>
        public int SeasonNum { get; private set; }

        /// <summary>
        /// 先攻が自分かどうか
        /// </summary>
        public bool IsMyTeamTop { get; private set; }

        /// <summary>
        /// 自分のチーム順位
        /// </summary>
        public int MyTeamRanking { get; private set; }

        /// <summary>
        /// 自分のチームゲーム差
        /// </summary>
        public int MyTeamGamesBehind { get; private set; }

        /// <summary>
        /// 対戦相手キャラID
        /// </summary>
        public ulong OpponentCaptainID { get; private set; }

        /// <summary>
        /// 対戦相手チーム名
        /// </summary>
        public string OpponentTeamName { get; private set; }

        /// <summary>
        /// 対戦相手の順位
        /// </summary>
        public int OpponentRanking { get; private set; }

        /// <summary>
        /// 上位スコア
        /// </summary>
        public int TopScore { get; private set; }

        /// <summary>
        /// 下位スコア
        /// </summary>
        public int BottomScore { get; private set; }

        /// <summary>
        /// 獲得人気
        /// </summary>
        public int GainYP { get; private set; }

        /// <summary>
        /// 開始ゲーム番号
        /// </summary>
        public int BeginGameNum { get; private set; }

        /// <summary>
        /// 終了ゲーム番号
        /// </summary>
        public int EndGameNum { get; private set; }

        /// <summary>
        /// 自分の試合結果
        /// </summary>
        public int MyTeamWinNum { get; private set; }

        /// <summary>
        /// 自分の試合結果
        /// </summary>
        public int MyTeamLoseNum { get; private set; }

        /// <summary>
        /// 自分の試合結果
        /// </summary>
        public int MyTeamDrawNum { get; private set; }

        /// <summary>
        /// 対戦相手の試合結果
        /// </summary>
        public int OpponentWinNum { get; private set; }

        /// <summary>
        /// 対戦相手の試合結果
        /// </summary>
        public int OpponentLoseNum { get; private set; }

        /// <summary>
        /// 対戦相手の試合結果
        /// </summary>
        public int OpponentDrawNum { get; private set; }

        /// <summary>
        /// 対戦相手のリーグ
        /// </summary>
        public int OpponentLeague { get; private set; }

        /// <summary>
        /// 対戦相手がNPCか
        /// </summary>
        public bool IsOpponentNpc { get; private set; }

        /// <summary>
        /// 確認したかどうか
        /// </summary>
        public bool IsConfirm { get; private set; }
        
        /// <summary>
        /// 敵バーストリーダー
        /// </summary>
        public bool IsBurstOpponentLeader { get; private set; }

        /// <summary>
        /// イベント情報
        /// </summary>
        public MatchEventInfo EventInfo { get; private set; }

        /// <summary>
        /// セット : 通常のやつ
        /// </summary>
        private void SetNormalTypeInfo(RocPennantNocheckGame info, int pennantID, int seasonNum)
        {
            this.IsMyTeamTop = PennantHelper.IsMyself(info.FastPlayerId, info.FastNpcFlag);
            // My ranking and games behind are the after-game values, while OpponentRanking below
            // uses the opponent's before-game value.
            this.MyTeamRanking = this.IsMyTeamTop ? info.FastRankingAfter : info.LastRankingAfter;
            this.MyTeamGamesBehind = this.IsMyTeamTop ? info.FastGbAfter : info.LastGbAfter;
            this.GameResult = GetGameResult(info, this.IsMyTeamTop);
            this.PennantID = pennantID;
            this.SeasonNum = seasonNum;
            this.OpponentCaptainID = this.IsMyTeamTop ? info.LastCaptainId : info.FastCaptainId;

            // 対戦相手が自分ではないほうの情報
            int topPlayerId, topNpcFlag;
            if (this.IsMyTeamTop)
            {
                topPlayerId = info.LastPlayerId;
                topNpcFlag = info.LastNpcFlag;
            }
            else
            {
                topPlayerId = info.FastPlayerId;
                topNpcFlag = info.FastNpcFlag;
            }

            // 対戦相手のチーム情報
            var opponentTeamInfo = PennantHelper.GetTeamInfoFromCache(pennantID, topPlayerId, topNpcFlag);
            // The opponent's team info comes from a cache. When it is missing, the name is empty
            // and the burst flag is false.
            this.OpponentTeamName = opponentTeamInfo != null ? opponentTeamInfo.TeamName : string.Empty;
            this.OpponentLeague = PennantHelper.GetLeagueFromCache(pennantID, topPlayerId, topNpcFlag);
            this.OpponentRanking = this.IsMyTeamTop ? info.LastRankingBefore : info.FastRankingBefore;

            this.IsBurstOpponentLeader = opponentTeamInfo != null ? opponentTeamInfo.AbExpCount > 0 : false;

            // TopScore and BottomScore keep the Fast and Last scores as recorded, whichever side
            // is mine. Only GameResult is seen from my side.
            this.TopScore = info.FastScore;
            this.BottomScore = info.LastScore;
            this.GainYP = this.IsMyTeamTop ? info.FastYp : info.LastYp;
            this.BeginGameNum = info.GameNum;
            this.EndGameNum = info.GameNum;
            int win = 0;
            int lose = 0;
            int draw = 0;
            // My side's record string is parsed into win, lose and draw counts. The same three
            // variables are then passed to GetVODNum again for the opponent's record.
            string record = this.IsMyTeamTop ? info.FastRecord : info.LastRecord;
            PennantHelper.GetVODNum(record, ref win, ref lose, ref draw);
            this.MyTeamWinNum = win;
            this.MyTeamLoseNum = lose;
            this.MyTeamDrawNum = draw;
            string opponentRecord = this.IsMyTeamTop ? info.LastRecord : info.FastRecord;
            PennantHelper.GetVODNum(opponentRecord, ref win, ref lose, ref draw);
            this.OpponentWinNum = win;
            this.OpponentLoseNum = lose;
            this.OpponentDrawNum = draw;
            // Only an NPC flag of exactly 1 marks the opponent as an NPC.
            this.IsOpponentNpc = this.IsMyTeamTop ? info.LastNpcFlag == 1 : info.FastNpcFlag == 1;

            this.IsConfirm = false;
            this.EventInfo = null;
        }

        /// <summary>
        /// セット : イベント用の
        /// </summary>
        private void SetEventTypeInfo(RocPennantNocheckGame info, RocPennantNocheckEvent eventInfo, int pennantID, int seasonNum)
        {
            // Event entries carry no game data of their own: every game field gets its sentinel,
            // and the details live in EventInfo.
            this.GameResult = VOD.Draw;
            this.MyTeamRanking = -1;
            this.MyTeamGamesBehind = 0;
            this.IsMyTeamTop = true;
            this.PennantID = pennantID;
            this.SeasonNum = seasonNum;
            this.OpponentCaptainID = 0;
            this.OpponentTeamName = string.Empty;
            this.OpponentLeague = -1;
            this.OpponentRanking = -1;
            this.TopScore = -1;
            this.BottomScore = -1;
            this.GainYP = -1;
            this.BeginGameNum = 0;
            this.EndGameNum = 0;
            this.MyTeamWinNum = -1;
            this.MyTeamLoseNum = -1;
            this.MyTeamDrawNum = -1;
            this.OpponentWinNum = -1;
            this.OpponentLoseNum = -1;
            this.OpponentDrawNum = -1;
            this.IsOpponentNpc = false;
            this.IsBurstOpponentLeader = false;
            this.IsConfirm = false;
            this.EventInfo = new MatchEventInfo(eventInfo, pennantID, seasonNum, this.EventType);
        }

        /// <summary>
        /// ゲーム結果の勝敗を取得
        /// </summary>
        private VOD GetGameResult(RocPennantNocheckGame gameInfo, bool isMyTeamTop)
        {
            int topScore;
            int bottomScore;

            if (isMyTeamTop)
            {
                topScore = gameInfo.FastScore;
                bottomScore = gameInfo.LastScore;
            }
            else
            {
                topScore = gameInfo.LastScore;
                bottomScore = gameInfo.FastScore;
            }

            VOD gameResult;
            if (topScore > bottomScore)
            {
                gameResult = VOD.Win;
            }
            else if (topScore < bottomScore)
            {
                gameResult = VOD.Lose;
            }
            else
            {
                // Equal scores, including 0-0, give Draw.
                gameResult = VOD.Draw;
            }
            return gameResult;
        }

        /// <summary>
        /// パックされた試合情報を作る
        /// </summary>
        private void SetPackedTypeInfo(List<MatchInfo> infoList)
        {
            this.GameResult = VOD.Draw;
            this.IsMyTeamTop = true;
            this.MyTeamRanking = -1;
            this.MyTeamGamesBehind = 0;
            this.PennantID = 0;
            this.SeasonNum = 0;
            this.OpponentCaptainID = 0;
            this.OpponentTeamName = string.Empty;
            this.OpponentLeague = -1;
            this.OpponentRanking = -1;
            this.TopScore = -1;
            this.BottomScore = -1;
            // Totals and the last game number skip dummy entries, but BeginGameNum comes from
            // infoList[0] whatever its type.
            this.GainYP = GetTotalGainYP(infoList);
            this.BeginGameNum = infoList[0].BeginGameNum;
            // EndGameNum is the largest BeginGameNum among non-dummy entries, or 0 when all
            // entries are dummies, so list order does not affect it.
            this.EndGameNum = GetLastGameNum(infoList);
            int win;
            int lose;
            int draw;
            GetTotalRecord(infoList, out win, out lose, out draw);
            this.MyTeamWinNum = win;
            this.MyTeamLoseNum = lose;
            this.MyTeamDrawNum = draw;
            // Opponent counts have no meaning for a packed entry and stay -1.
            this.OpponentWinNum = -1;
            this.OpponentLoseNum = -1;
            this.OpponentDrawNum = -1;
            this.IsOpponentNpc = false;
            this.IsBurstOpponentLeader = false;
            this.IsConfirm = false;
            this.EventInfo = null;
        }

        /// <summary>
        /// 合計の勝敗
        /// </summary>
        private void GetTotalRecord(List<MatchInfo> infoList, out int win, out int lose, out int draw)
        {
            win = lose = draw = 0;

            foreach (var info in infoList)
            {
                if (info.InfoType == MatchInfoType.Dummy)
                    continue;

                // Any result other than Win or Lose counts as a draw, so non-dummy entries left at
                // Draw add to the draw count. Example: Win, Lose, Dummy, Draw gives 1 win, 1 loss
                // and 1 draw.
                switch (info.GameResult)
                {
                    case VOD.Win:
                        win++;
                        break;
                    case VOD.Lose:
                        lose++;
                        break;
                    default:
                        draw++;
                        break;
                }
            }
        }

        /// <summary>
        /// 合計の獲得人気
        /// </summary>
        private int GetTotalGainYP(List<MatchInfo> infoList)
        {
            int totalGainYP = 0;

            foreach (var info in infoList)
            {
                if (info.InfoType == MatchInfoType.Dummy)
                    continue;

                totalGainYP += info.GainYP;
            }

            return totalGainYP;
        }

        /// <summary>
        /// 最後のゲーム番号を取得する
        /// </summary>
        private int GetLastGameNum(List<MatchInfo> infoList)
        {
            int lastGameNum = 0;

            foreach (var info in infoList)
            {
                if (info.InfoType == MatchInfoType.Dummy)
                    continue;
                
                // Each entry's BeginGameNum is compared. For a packed entry inside the list, that
                // is its first game, not its last.
                if (info.BeginGameNum > lastGameNum)
                    lastGameNum = info.BeginGameNum;
            }

            return lastGameNum;
        }

        /// <summary>
        /// セット : ダミー情報
        /// </summary>
        private void SetDummyInfo(int pennantID, int seasonNum, int gameNum)
        {
            this.PennantID = pennantID;
            this.SeasonNum = seasonNum;
            this.BeginGameNum = gameNum;
            this.EndGameNum = gameNum;
            this.GameResult = VOD.Draw;
            this.MyTeamRanking = -1;
            this.MyTeamGamesBehind = 0;
            this.IsMyTeamTop = true;
            this.OpponentCaptainID = 0;
            this.OpponentTeamName = string.Empty;
            this.OpponentLeague = -1;
            this.OpponentRanking = -1;
            this.TopScore = -1;
            this.BottomScore = -1;
            this.GainYP = -1;
            this.MyTeamWinNum = -1;
            this.MyTeamLoseNum = -1;
            this.MyTeamDrawNum = -1;
            this.OpponentWinNum = -1;
            this.OpponentLoseNum = -1;
            this.OpponentDrawNum = -1;
            this.IsOpponentNpc = false;
            this.IsBurstOpponentLeader = false;
            this.IsConfirm = false;
            this.EventInfo = null;
        }

        /// <summary>
        /// 自チームの結果を戦歴の文字列に変換
        /// </summary>
        private string MyTeamResultToRecordStr(int gameNum, int win, int lose)
        {
            var builder = new StringBuilder();
            // Draws are left out: game 10 with 3 wins and 2 losses gives "10,3,2".
            builder.Append(gameNum).Append(",").Append(win).Append(",").Append(lose);

            return builder.ToString();
        }

        /// <summary>
        /// ゲーム番号と勝敗情報のデータを取得する
        /// </summary>
        public string GetMyTeamRecordStr()
        {
            int gameNum = EndGameNum;
            // The game class is taken from BeginGameNum, but the number written is EndGameNum, so
            // a packed entry is classed by its first game.
            int gameClass = (int)PennantHelper.GetOfficialGame(this.PennantID, this.BeginGameNum);

            // イベント試合はずらしてRoに格納されている
            if (gameClass == (int)OfficialGame.Interleague)
            {
                // The offsets shift the number back: an interleague entry ending at game 60 is
                // written as game 10, and a climax first entry ending at game 146 is written as
                // game 2.
                gameNum -= 50;
            }
            else if (gameClass == (int)OfficialGame.ClimaxFirst)
            {
                gameNum -= 144;
            }
            else if (gameClass == (int)OfficialGame.ClimaxFinal)
            {
                gameNum -= 147;
            }
            else if (gameClass == (int)OfficialGame.ChampionSeries)
            {
                gameNum -= 153;
            }

            return MyTeamResultToRecordStr(gameNum, MyTeamWinNum, MyTeamLoseNum);
        }

        /// <summary>
        /// 戦績をセット
        /// </summary>
        public void SetRecordInfo(string record)
        {
            int win = 0;
            int lose = 0;
            int draw = 0;
            // Only my counts are replaced. Opponent counts and every other field stay as they
            // were.
            PennantHelper.GetVODNum(record, ref win, ref lose, ref draw);
            this.MyTeamWinNum = win;
            this.MyTeamLoseNum = lose;
            this.MyTeamDrawNum = draw;
        }

        /// <summary>
        /// 再設定したいときに
        /// </summary>
        public void SetPennantIDAndSeason(int pntID, int season)
        {
            // Lets a caller fill in the pennant and season afterwards, for example on a packed
            // entry, which starts with 0 for both.
            this.PennantID = pntID;
            this.SeasonNum = season;
        }

        /// <summary>
        /// 確認した
        /// </summary>
        public void Confirmation()
        {
            // Marks the entry as seen. No member turns the flag back off.
            this.IsConfirm = true;
        }
    }
}
