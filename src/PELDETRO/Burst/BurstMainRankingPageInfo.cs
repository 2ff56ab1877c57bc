/*
 * Holds which ranking page to open and whether to jump to the player's own page, turns that into a
 * ranking-info request, and copies itself so a caller can change a page choice without altering
 * the instance others hold.
 */
using UnityEngine;
using System;

using PELDETRO.Burst;
using PELDETRO.Net;

namespace PELDETRO.Burst
{
    /// <summary>
    /// ▼Burst▼ランキング用データ
    /// </summary>
    public class BurstMainRankingPageInfo
    {
        //--------------------
        
        /// <summary>開きたいページ</summary>
        public int Index;

        /// <summary>自分のページにスキップして開くか。</summary>
        public bool IsSkipToOwnPage;
        
        /// <summary>Net通信用への変換</summary>
        public ReqApiGetAbExpRankingInfo ToNetRequest()
        {
            var req = NetCommand.REQ_API_GET_AB_EXP_RANKING_INFO.ToRequest() as ReqApiGetAbExpRankingInfo;
            req.page = this.Index;
            // The own-page flag is sent as an integer: 1 for true, 0 for false.
            req.own_page = this.IsSkipToOwnPage ? 1 : 0;
            return req;
        }

        public BurstMainRankingPageInfo Clone()
        {
            return new BurstMainRankingPageInfo
            {
                Index = this.Index,
                IsSkipToOwnPage = this.IsSkipToOwnPage,
            };
        }
    }
}
