/*
 * Turns a pennant event record into the player's rank and a win-or-loss result. The constructor
 * copies the raw event fields, then works out MyRank, and only after that IsVictory, which depends
 * on MyRank. When the event carries no positive rank, GetMyRank falls back to the RocPennantInfo
 * stored locally for the season. CheckVictroy then judges the rank against the official game type
 * that the event type maps to.
 */
using PELDETRO.Net;

namespace PELDETRO
{
    /// <summary>
    /// 試合情報のイベント用
    /// </summary>
    public class MatchEventInfo
    {
        public MatchEventInfo(RocPennantNocheckEvent info, int pntID, int seasonNum, int eventType)
        {
            GeneralParam = info.Param0;
            NpcFlag = info.NpcFlag;
            TopPlayerId = info.PlayerId;
            MyRank = GetMyRank(info, pntID, seasonNum);
            IsVictory = CheckVictroy(TopPlayerId, MyRank, pntID, eventType);
        }

        /// <summary>
        /// 汎用パラメータ
        /// </summary>
        public int GeneralParam { get; private set; }

        /// <summary>
        /// NPCかどうか
        /// </summary> 
        public int NpcFlag { get; private set; }

        /// <summary>
        /// 対象プレイヤーのID
        /// </summary> 
        public int TopPlayerId { get; private set; }

        /// <summary>
        /// 自分の順位
        /// </summary>
        public int MyRank { get; private set; }

        /// <summary>
        /// 勝利か
        /// </summary>
        public bool IsVictory { get; private set; }


        /// <summary>
        /// MyRankを取得
        /// </summary>  
        int GetMyRank(RocPennantNocheckEvent info, int pntID, int seasonNum)
        {
            int myRank = info.MyRank;
            // A positive rank from the event is used as is. Zero or below triggers the local
            // lookup.
            if (myRank > 0)
                return myRank;
            
            var localRoc = new LocalPennantRoc();
            int myPlayerID = PennantHelper.GetMyPlayerID();
            // Game number 0 with no league selects the saved file whose name ends in "_000.dat".
            var pennantInfo = localRoc.GetLocal<RocPennantInfo>(myPlayerID, seasonNum, 0);
            // Without saved info, or when no games have been played, the original non-positive
            // rank is returned unchanged.
            if (pennantInfo == null || pennantInfo.TeamRecord[0].GamesPlayed <= 0)
                return myRank;

            // Event numbers other than 9, 11 and 13 leave the rank as it came from the event.
            switch (info.EventNum)
            {
                case 9 :
                {
                    int myTeamIndex = PennantHelper.GetMyTeamIndexFromCache(pntID);
                    // My team's index from the cache selects my row among the saved team records.
                    myRank = pennantInfo.TeamRecord[myTeamIndex].Rank;
                    break;
                }
                    
                case 11 :
                {
                    int baseCount = 0;
                    foreach (var player in pennantInfo.CtPlayer)
                    {
                        if (PennantHelper.IsMyself(player.PlayerId, player.NpcFlag))
                        {
                            // My position in CtPlayer decides the rank: positions 0 and 3 give
                            // First, and 1 and 4 give Second. At any other position the loop goes
                            // on and the rank stays unchanged. These break statements leave the
                            // foreach, not just the if.
                            if ((0 == baseCount) || (3 == baseCount))
                            {
                                myRank = (int)RocPennantOrderLabel.First;
                                break;
                            }
                            else if ((1 == baseCount) || (4 == baseCount))
                            {
                                myRank = (int)RocPennantOrderLabel.Second;
                                break;
                            }
                        }
                        ++baseCount;
                    }
                    break;
                }
                   
                case 13 :
                {
                    foreach (var player in pennantInfo.CsPlayer)
                    {
                        if (PennantHelper.IsMyself(player.PlayerId, player.NpcFlag))
                        {
                            // Merely appearing in CsPlayer gives First.
                            myRank = (int)RocPennantOrderLabel.First;
                            break;
                        }
                    }
                    break;
                }
                    
            }
            return myRank;
        }
        
        /// <summary>
        /// 勝利判定
        /// </summary>
        bool CheckVictroy(int topPlayerID, int myRank, int pntID, int eventType)
        {
            var officialGam = PennantHelper.ConvEventTypeToOffcialGame(pntID, eventType);
            if (officialGam == OfficialGame.Pennant 
                || officialGam == OfficialGame.Interleague)
            {
                // Pennant and interleague games count as won only in first place.
                return myRank == (int)RocPennantOrderLabel.First;
            }

            else if (officialGam == OfficialGame.ClimaxFirst)
            {
                // 進出は自分が勝ち上がらないと「敗北」
                if (myRank != (int)RocPennantOrderLabel.Second 
                    && myRank != (int)RocPennantOrderLabel.Third)
                {
                    return false;
                }

                // Only Second or Third get this far, so Second is a win and Third a loss. Any
                // other rank was already a loss.
                return myRank == (int)RocPennantOrderLabel.Second;
            }

            else if (officialGam == OfficialGame.ClimaxFinal)
            {
                // ファイナルは自分が勝ち上がらないと「敗北」
                if (myRank != (int)RocPennantOrderLabel.First
                    && myRank != (int)RocPennantOrderLabel.Second)
                {
                    return false;
                }

                // Likewise, only First or Second reach here, and only First wins.
                return myRank == (int)RocPennantOrderLabel.First;
            }

            else if (officialGam == OfficialGame.ChampionSeries)
            {
                // A non-positive rank means my place is unknown, so no win is claimed. Otherwise
                // the result is decided by comparing my player ID with the event's top player ID.
                if (myRank <= 0)
                    return false;

                // シリーズのMyRankはわからないので、RocからプレイヤーIDを引っ張ってくる
                return PennantHelper.GetMyPlayerID() == topPlayerID;
            }

            else
            {
                // Any other official game type never counts as a win.
                return false;
            }
        }
    }
}
