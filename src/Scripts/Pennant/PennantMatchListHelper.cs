/*
 * Static helpers for pennant match-list server calls, plus lookups that map event types to award
 * lists and day-based award parameters. The confirm-game and confirm-event requests each have a
 * normal entry that derives the season from the pennant ID and an all-check entry that takes the
 * season from the caller. Both entries feed one private method that sets skip_flag to 1 only on
 * the all-check path and passes the response's error flag to the callback. The check-award request
 * has only the all-check entry. MatchListEventResultWork uses the lookup methods to build its own
 * check-award requests.
 */
using UnityEngine;
using System.Collections.Generic;
using PELDETRO;
using PELDETRO.Net;

/// <summary>
/// なんだかごちゃごちゃしがちなので、MatchListWorkから引っ張ってきた処理
/// </summary>
public class PennantMatchListHelper
{
    /// <summary>
    /// 未確認試合化をリクエスト
    /// </summary>
    public static void RequestConfirmedGame(int pennantID, int latestGameNum, int gainYP, System.Action<bool> didConnect = null)
    {
        // The season number comes from the pennant ID, and skip_flag is sent as 0.
        int seasonNum = PennantHelper.GetSeasonNumFromID(pennantID);
        RequestConfirmedGame(pennantID, seasonNum, latestGameNum, gainYP, false, didConnect);
    }
    /// <summary>
    /// 未確認試合化をリクエスト(allCheck)
    /// </summary>
    public static void RequestConfirmedGameFromAllCheck(int pennantID, int seasonNum, int latestGameNum, int gainYP, System.Action<bool> didConnect = null)
    {
        RequestConfirmedGame(pennantID, seasonNum, latestGameNum, gainYP, true, didConnect);
    }

    /// <summary>
    /// 未確認試合化をリクエスト
    /// </summary>
    static void RequestConfirmedGame(int pennantID, int seasonNum, int latestGameNum, int gainYP, bool bAllCheck, System.Action<bool> didConnect = null)
    {
        // Sends the latest game number for the season; skip_flag is 1 only when called from the
        // all-check path.
        ReqApiCheckPennantGame request = NetCommand.REQ_API_CHECK_PENNANT_GAME.ToRequest() as ReqApiCheckPennantGame;
        request.pennant_id = pennantID;
        request.game_num = latestGameNum;
        request.pennant_num = seasonNum;
        request.skip_flag = bAllCheck ? 1 : 0;

        request.ConnectToServer((NetResponse res) =>
            {
                //成功したら獲得YPを保存
                if (!res.IsError)
                {
                    // The gained YP is applied to the local user only after the server accepted
                    // the request, so a failed call leaves the local YP unchanged.
                    YTSApp.SharedInstance.MyUser.UpdateFromGainYPValue(gainYP);
                }

                // The callback is optional and receives true on error.
                if (didConnect != null)
                {
                    didConnect(res.IsError);
                }
            });
    }

    /// <summary>
    /// 未確認トリガー化をリクエスト
    /// </summary>
    public static void RequestConfirmedEvent(int pennantID, int latestEventNum, System.Action<bool> didConnect = null)
    {
        int seasonNum = PennantHelper.GetSeasonNumFromID(pennantID);
        RequestConfirmedEvent(pennantID, seasonNum, latestEventNum, false, didConnect);
    }
    /// <summary>
    /// 未確認トリガー化をリクエスト(allCheck)
    /// </summary>
    public static void RequestConfirmedEventFromAllCheck(int pennantID, int seasonNum, int latestEventNum, System.Action<bool> didConnect = null)
    {
        RequestConfirmedEvent(pennantID, seasonNum, latestEventNum, true, didConnect);
    }
    /// <summary>
    /// 未確認トリガー化をリクエスト
    /// </summary>
    static void RequestConfirmedEvent(int pennantID, int seasonNum, int latestEventNum, bool bAllCheck, System.Action<bool> didConnect = null)
    {
        // Same shape as the game request, but with no local state change; the result is passed on
        // only as an error flag.
        ReqApiCheckPennantEvent request = NetCommand.REQ_API_CHECK_PENNANT_EVENT.ToRequest() as ReqApiCheckPennantEvent;
        request.pennant_id = pennantID;
        request.event_num = latestEventNum;
        request.pennant_num = seasonNum;
        request.skip_flag = bAllCheck ? 1 : 0;

        request.ConnectToServer((NetResponse res) =>
        {
            if (didConnect != null)
            {
                didConnect(res.IsError);
            }
        });
        
    }

    /// <summary>
    /// プレナント報酬確認リクエスト(allCheck)
    /// </summary>
    public static void RequestPennantAwardFromAllCheck(int pennantID, int seasonNum, int eventType, int awardType, System.Action<bool> didRequest)
    {
        RequestPennantAward(pennantID, seasonNum, eventType, awardType, true, didRequest);
    }
    
    
    /// <summary>
    /// Mirrors the coroutine version in MatchListEventResultWork, but takes the season from the
    /// caller, sets skip_flag and passes on only the error flag, not the award data.
    /// </summary>
    static void RequestPennantAward(int pennantID, int seasonNum, int eventType, int awardType, bool bAllCheck, System.Action<bool> didRequest)
    {
        ReqApiGetPennantCheckAward request = NetCommand.REQ_API_GET_PENNANT_CHECK_AWARD.ToRequest() as ReqApiGetPennantCheckAward;
        request.pennant_id = pennantID;
        request.award = awardType;

        //DailyMVPだったら日付と投手フラグ
        if (PennantMatchListHelper.IsDailyMVP(awardType))
        {
            // Only for DayPit and DayBat are the day index from the event type and the player
            // category sent; for other award types these fields stay unset.
            request.param = PennantMatchListHelper.GetDayOfDailyMVP(eventType);
            request.category = PennantMatchListHelper.GetPlayerCategory(awardType);
        }

        //受け取るペナントの期数
        request.pennant_num = seasonNum;
        request.skip_flag = bAllCheck ? 1 : 0;

        request.ConnectToServer((NetResponse res) =>
        {
            didRequest(res.IsError);
        });
    }

    public static List<int> GetAwardTypeList(int pntID, int eventType)
    {
        // Rookie status is read from the pennant ID, so the overload below can choose between
        // day-based and Reach awards.
        bool bRookie = PennantHelper.IsMyPennantClassRookieFromID(pntID);
        return GetAwardTypeList(eventType, bRookie);
    }
    
    /// <summary>
    /// 表示する人事部ボーナスパターンリストを取得
    /// </summary>
    public static List<int> GetAwardTypeList(int eventType, bool bRookie)
    {
        // Example: a Reach event gives DayPit and DayBat for a rookie pennant, or Reach and
        // RemainingGame otherwise. An event type not listed returns an empty list, so no award
        // requests follow.
        List<int> awardTypeList = new List<int>();

        //Hot, Streak, Opening, Closing
        if (eventType == (int)PennantEventType.MileStone ||
            eventType == (int)PennantEventType.Streak ||
            eventType == (int)PennantEventType.Opening ||
            eventType == (int)PennantEventType.Closing)
        {
            awardTypeList.Add((int)PennantAwardType.DayPit);
            awardTypeList.Add((int)PennantAwardType.DayBat);
        }
        //Reach, Complete
        else if (eventType == (int)PennantEventType.Reach ||
            eventType == (int)PennantEventType.Complete)
        {
            //新入社員は日毎、プレイオフなし
            if (bRookie)
            {
                awardTypeList.Add((int)PennantAwardType.DayPit);
                awardTypeList.Add((int)PennantAwardType.DayBat);
            }
            else
            {
                awardTypeList.Add((int)PennantAwardType.Reach);
                awardTypeList.Add((int)PennantAwardType.RemainingGame);
            }
        }
        //PennantClosing
        else if (eventType == (int)PennantEventType.PennantClosing)
        {
            awardTypeList.Add((int)PennantAwardType.Ranking);
            awardTypeList.Add((int)PennantAwardType.DayMVP);
            awardTypeList.Add((int)PennantAwardType.Individual);
        }
        //プレイオフ決着
        else if (eventType == (int)PennantEventType.PlayoffWin)
        {
            awardTypeList.Add((int)PennantAwardType.Win);
            awardTypeList.Add((int)PennantAwardType.PlayoffWinBonus);
        }
        else if (eventType == (int)PennantEventType.PlayoffLose)
        {
            awardTypeList.Add((int)PennantAwardType.Lose);
            awardTypeList.Add((int)PennantAwardType.PlayoffLoseBonus);
        }
        //人事部
        else if (eventType == (int)PennantEventType.NewRookie)
        {
            awardTypeList.Add((int)PennantAwardType.RookieBonus);
        }

        return awardTypeList;
    }

    /// <summary>
    /// DailyMVPかどうか
    /// </summary>
    public static bool IsDailyMVP(int awardType)
    {
        // Only these two day-based award types send the day and category fields.
        if (awardType == (int)PennantAwardType.DayPit ||
            awardType == (int)PennantAwardType.DayBat)
        {
            return true;
        }

        return false;
    }

    //mvp取得の時は0base
    /// <summary>
    /// 日付
    /// </summary>
    /// <param name="eventType"></param>
    /// <returns></returns>
    public static int GetDayOfDailyMVP(int eventType)
    {
        //Hot
        if (eventType == (int)PennantEventType.MileStone) return 0;
        //Streak
        if (eventType == (int)PennantEventType.Streak) return 1;
        //Reach, Complete
        if (eventType == (int)PennantEventType.Reach ||
            eventType == (int)PennantEventType.Complete)
        {
            // Reach and Complete share index 2. Indexes 0 to 4 match the first entries of
            // GetMVPType in MatchListEventResultWork, and unlisted event types give -1.
            return 2;
        }
        //Opening
        if (eventType == (int)PennantEventType.Opening) return 3;
        if (eventType == (int)PennantEventType.Closing) return 4;
        return -1;
    }

    /// <summary>
    /// 投手
    /// </summary>
    /// <param name="awardType"></param>
    /// <returns></returns>
    public static int GetPlayerCategory(int awardType)
    {
        // DayPit maps to 1 and DayBat maps to 2; any other award type gives -1.
        if (awardType == (int)PennantAwardType.DayPit) return 1;
        if (awardType == (int)PennantAwardType.DayBat) return 2;
        return -1;
    }

}
