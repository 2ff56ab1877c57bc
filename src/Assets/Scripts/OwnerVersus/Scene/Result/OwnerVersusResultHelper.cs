/*
 * Fetches the detail for one owner-versus game from the server and reports the outcome through
 * didEnd. didEnd receives true on an error response or when the expected result object is missing.
 * It receives false only after the score data has been converted.
 */
using System;
using UnityEngine;
using PELDETRO.Net;

namespace PELDETRO.OwnerVersus.Result
{
    public static class OwnerVersusResultHelper
    {
        public static void RequestOwnerVersusGameInfo(int gameCount, System.Action<bool> didEnd)
        {
            ReqApiGetOwnerVsGameInfo req = NetCommandExtension.ToRequest(NetCommand.REQ_API_GET_OWNER_VS_GAME_INFO) as ReqApiGetOwnerVsGameInfo;
            // Callers pass a 1-based game number while the request field is 0-based, so game 1
            // becomes game_num 0.
            req.game_num = gameCount - 1;
            req.ConnectToServer((res) =>
            {
                if (res.IsError)
                {
                    didEnd(true);
                    return;
                }

                RocOwnerVsGameInfo ro = res.ResultObjects.Find((i) => { return i.Key == ServerClassCode.RocOwnerVsGameInfo; }).Value as RocOwnerVsGameInfo;
                if (ro == null)
                {
                    didEnd(true);
                    return;
                }

                // サーバーから帰ってくる得点は右投げ用フォーマットの為、
                // 左投げで再生する際は、球場ごと得点の左右を反転する必要があるため、
                // 自分が左投げの鯖の得点データを左投げフォーマットに変換しておく.
                ro.GameScoreList[0].ResetFastLast();

                didEnd(false);
            });
        }
    }
}
