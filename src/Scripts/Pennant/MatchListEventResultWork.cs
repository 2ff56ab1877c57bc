/*
 * Fetches and shows the results of one pennant event, then confirms the event with the server.
 * StartWork clears earlier state, keeps the match info and runs RequestAwardAll. RequestAwardAll
 * first asks for every award type in the event's list, then fetches the MVP or individual ranking
 * data only if no request failed. Every failure goes into one shared isConnectError flag. On
 * success the event type becomes a list of window kinds that DispWindow and WindowAction show one
 * after another, each advancing on a tap; after the last window closes, the event is confirmed and
 * the caller's callback gets the error flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PELDETRO;
using PELDETRO.Net;
/// <summary>
/// ペナントイベント結果（タップで確定）
/// </summary>
public class MatchListEventResultWork : MonoBehaviour
{
    /// <summary>
    /// Filled only when the Individual award type is in the award list and its ranking request
    /// succeeds; otherwise it stays null after ClearInfoAll.
    /// </summary>
    public RocPennantIndividualRanking RoIndivTitle { get; private set; }
    /// <summary>
    /// Filled by RequestPrize for award types at or above DayMVP other than Individual; GetMVPType
    /// picks the MVP entry to fetch from the event type.
    /// </summary>
    public RocPennantMvp RoMVP { get; private set; }
    /// <summary>
    /// Gets one entry per successful check-award response, in the order of AwardTypeList;
    /// IsExistAward scans it to decide whether the award window is shown.
    /// </summary>
    public List<RocPennantAward> RoAwardList { get; private set; }
    public MatchInfo ResultInfo { get; private set; }
    /// <summary>
    /// The award types for the current pennant and event, taken from
    /// PennantMatchListHelper.GetAwardTypeList; both request loops walk it in the same order.
    /// </summary>
    public List<int> AwardTypeList { get; private set; }
    /// <summary>
    /// Shared by all request callbacks. Once a check-award request fails it stays true, and the
    /// prize loop then sets it from each prize response's error state.
    /// </summary>
    bool isConnectError;

    /// <summary>
    /// 処理開始
    /// </summary>
    /// <param name="info"></param>
    public void StartWork(MatchInfo info, System.Action<bool> didEnd)
    {
        // Must run before ResultInfo is set, because it also clears ResultInfo; any award and
        // prize results from an earlier run are dropped here.
        ClearInfoAll();

        this.ResultInfo = info;
        // Keeps the loading view visible for the whole request sequence; the callback releases it
        // whether or not a request failed.
        View_NowLoading.SharedInstance.IsVisibleLock = true;
        StartCoroutine(RequestAwardAll((bool isError) =>
        {
            View_NowLoading.SharedInstance.IsVisibleLock = false;

            //通信失敗
            if (isError)
            {
                // After a failed request no window is shown and the event is not confirmed; true
                // tells the caller an error occurred.
                didEnd(true);
                return;
            }

            DispResultWindow(didEnd);
        }));
    }



    /// <summary>
    /// Resets the fetched results and the error flag so a reused component starts empty;
    /// RequestAwardAll replaces AwardTypeList later.
    /// </summary>
    void ClearInfoAll()
    {
        RoIndivTitle = null;
        RoMVP = null;
        RoAwardList = null;
        ResultInfo = null;
        isConnectError = false;

    }

    /// <summary>
    /// 獲得報酬すべてをリクエスト
    /// </summary>
    /// <returns></returns>
    IEnumerator RequestAwardAll(System.Action<bool> completeRequest)
    {
        int pennantID = this.ResultInfo.PennantID;
        int eventType = this.ResultInfo.EventType;
        // Example: a PennantClosing event gives Ranking, DayMVP and Individual, so three
        // check-award requests run, followed by up to three prize lookups.
        this.AwardTypeList = PennantMatchListHelper.GetAwardTypeList(pennantID, eventType);

        //人事部ボーナスのチェック
        this.RoAwardList = new List<RocPennantAward>();
        foreach(int award in this.AwardTypeList)
        {
            // Each request is awaited before the next starts. A failed request adds nothing to
            // RoAwardList, but the loop still asks for the remaining award types.
            yield return StartCoroutine(RequestPennantAward(this.ResultInfo.PennantID, award, eventType, (NetResponse res) =>
                {
                    if (res.IsError)
                    {
                        this.isConnectError = true;
                        return;
                    }

                    RocPennantAward ro = res.ResultObjects.Find(i => i.Key == ServerClassCode.RocPennantAward).Value as RocPennantAward;
                    RoAwardList.Add(ro);
                }));
        }

        // Prize data is fetched only when every award check succeeded.
        if (!isConnectError)
        {
            foreach (int award in AwardTypeList)
            {
                yield return StartCoroutine(RequestPrize(this.ResultInfo.PennantID, award, eventType));
                // Stops at the first failed prize request so that a later success cannot reset the
                // shared flag.
                if (isConnectError)
                {
                    break;
                }
            }
        }

        // Reports the combined error state; StartWork uses it to decide whether any windows are
        // shown.
        completeRequest(this.isConnectError);
    }

    /// <summary>
    /// Sends one check-award request, polls each frame until the connection finishes, then hands
    /// the raw response to the caller.
    /// </summary>
    IEnumerator RequestPennantAward(int pennantID, int awardType, int eventType, System.Action<NetResponse> didRequest)
    {
        ReqApiGetPennantCheckAward request = NetCommand.REQ_API_GET_PENNANT_CHECK_AWARD.ToRequest() as ReqApiGetPennantCheckAward;
        request.pennant_id = pennantID;
        request.award = awardType;

        //DailyMVPだったら日付と投手フラグ
        if (PennantMatchListHelper.IsDailyMVP(awardType))
        {
            // Day-based award types also send a day index derived from the event type and a player
            // category; other award types leave these request fields unset.
            request.param = PennantMatchListHelper.GetDayOfDailyMVP(eventType);
            request.category = PennantMatchListHelper.GetPlayerCategory(awardType);
        }

        //受け取るペナントの期数
        request.pennant_num = PennantHelper.GetSeasonNumFromID(pennantID);

        NetRequest netReq = request.ConnectToServer();

        while(netReq.IsConnecting)
        {
            yield return null;
        }

        didRequest(netReq.Response);
    }

    /// <summary>
    /// 期数勝者の情報の取得
    /// </summary>
    /// <returns></returns>
    IEnumerator RequestPrize(int pennantID, int awardType, int eventType)
    {
        // Award types numerically below DayMVP finish at once, with no request and without
        // touching isConnectError.
        if (awardType < (int)PennantAwardType.DayMVP)
        {
            yield break;
        }

        if (awardType == (int)PennantAwardType.Individual)
        {
            yield return StartCoroutine(RequestIndividualTitle(pennantID, (NetResponse res) =>
            {
                this.isConnectError = res.IsError;
                if (!this.isConnectError)
                {
                    this.RoIndivTitle = res.ResultObjects.Find(i => i.Key == ServerClassCode.RocPennantIndividualRanking).Value as RocPennantIndividualRanking;
                }
            }));
        }
        else
        {
            // Any other award type at or above DayMVP loads a single MVP entry chosen by the event
            // type.
            int mvpID = GetMVPType(pennantID, eventType);
            yield return StartCoroutine(RequestMVP(pennantID, mvpID, (NetResponse res) =>
            {
                this.isConnectError = res.IsError;
                if (!this.isConnectError)
                {
                    this.RoMVP = res.ResultObjects.Find(i => i.Key == ServerClassCode.RocPennantMvp).Value as RocPennantMvp;
                }
            }));
        }
    }

    /// <summary>
    /// Fetches the individual ranking for the pennant's season, polling each frame until the
    /// request ends.
    /// </summary>
    IEnumerator RequestIndividualTitle(int pennantID, System.Action<NetResponse> didRequest)
    {
        ReqApiGetPennantIndivisualRanking request = NetCommand.REQ_API_GET_PENNANT_INDIVISUAL_RANKING.ToRequest() as ReqApiGetPennantIndivisualRanking;
        request.pennant_id = pennantID;
        request.pennant_num = PennantHelper.GetSeasonNumFromID(pennantID); ;

        NetRequest netReq = request.ConnectToServer();
        while (netReq.IsConnecting)
        {
            yield return null;
        }

        didRequest(netReq.Response);
    }

    IEnumerator RequestMVP(int pennantID, int mvpID, System.Action<NetResponse> didRequest)
    {
        ReqApiGetPennantMvp request = NetCommand.REQ_API_GET_PENNANT_MVP.ToRequest() as ReqApiGetPennantMvp;
        request.pennant_id = pennantID;
        // The index from GetMVPType is sent as the start position, and only one entry is
        // requested.
        request.start = mvpID;
        request.count = 1;
        request.pennant_num = PennantHelper.GetSeasonNumFromID(pennantID);

        NetRequest netReq = request.ConnectToServer();
        while (netReq.IsConnecting)
        {
            yield return null;
        }

        didRequest(netReq.Response);
    }

    /// <summary>
    /// MVPの種類を取得
    /// </summary>
    /// <param name="eventType"></param>
    /// <returns></returns>
    int GetMVPType(int pntID, int eventType)
    {
        //Hot
        if (eventType == (int)PennantEventType.MileStone) return 0;
        //Streak
        if (eventType == (int)PennantEventType.Streak) return 1;
        //Reach
        if (eventType == (int)PennantEventType.Reach ||
            eventType == (int)PennantEventType.Complete)
        {
            if (PennantHelper.IsMyPennantClassRookieFromID(pntID))
            {
                return 2;
            }

            return 2;
        }
        //Opening
        if (eventType == (int)PennantEventType.Opening) return 3;
        if (eventType == (int)PennantEventType.Closing) return 4;
        if (eventType == (int)PennantEventType.PennantClosing) return 5;
        //プレイオフ決着
        if (eventType == (int)PennantEventType.PlayoffWin) return 6;
        if (eventType == (int)PennantEventType.PlayoffLose) return 7;
        // Event types not listed above give -1, which RequestMVP sends unchanged as the start
        // index.
        return -1;
    }


    /// <summary>
    /// Builds the window list for the event and shows it as a tap-driven chain; the confirm request
    /// is sent only after the last window closes.
    /// </summary>
    void DispResultWindow(System.Action<bool> didEnd)
    {
        int pennantID = this.ResultInfo.PennantID;
        int eventType = this.ResultInfo.EventType;
        List<int> eventWindowTypeList = GetDispWindowTypeList(pennantID, eventType);

        DispChain(eventWindowTypeList, () =>
        {
            //確定をリクエスト
            PennantMatchListHelper.RequestConfirmedEvent(pennantID, eventType, (bool isError) =>
            {
                // The local match info is marked confirmed only when the server accepted the
                // confirmation; the callback still runs on failure, with isError set.
                if (!isError)
                {
                    //トリガー確定
                    this.ResultInfo.Confirmation();
                }

                if (didEnd != null)
                {
                    didEnd(isError);
                }
            });
        });

    }



    /// <summary>
    /// 表示するウィンドウ情報を取得する
    /// </summary>
    /// <returns></returns>
    List<int> GetDispWindowTypeList(int pntID, int eventType)
    {
        // Example: a Reach event on a non-rookie pennant gives the Mvp, IndivTitle and Award
        // windows, shown in that order; an event type not listed below returns an empty list.
        List<int> eventWindowTypeList = new List<int>();

        //Hot
        if (eventType == (int)PennantEventType.MileStone ||
            eventType == (int)PennantEventType.Streak ||
            eventType == (int)PennantEventType.Opening ||
            eventType == (int)PennantEventType.Closing)
        {
            eventWindowTypeList.Add((int)PennantEventWindowType.EventLastGame);
        }
        //Reach, Complete
        else if (eventType == (int)PennantEventType.Reach ||
            eventType == (int)PennantEventType.Complete)
        {
            //新入社員はプレイオフなし
            if (PennantHelper.IsMyPennantClassRookieFromID(pntID))
            {
                eventWindowTypeList.Add((int)PennantEventWindowType.EventLastGame);
            }
            else
            {
                eventWindowTypeList.Add((int)PennantEventWindowType.EventMvp);
                eventWindowTypeList.Add((int)PennantEventWindowType.EventIndivTitle);
                eventWindowTypeList.Add((int)PennantEventWindowType.EventAward);
                
            }
        }
        //PennantClosing
        else if(eventType == (int)PennantEventType.PennantClosing)
        {
            eventWindowTypeList.Add((int)PennantEventWindowType.EventMvp);
            eventWindowTypeList.Add((int)PennantEventWindowType.EventProduction);
            eventWindowTypeList.Add((int)PennantEventWindowType.EventAward);
        }
        //PlayoffClosing
        else if(eventType == (int)PennantEventType.PlayoffClosing)
        {
            eventWindowTypeList.Add((int)PennantEventWindowType.EventMvp);
        }
        //EventPlayoffClosing
        else if (eventType == (int)PennantEventType.PlayoffWin ||
            eventType == (int)PennantEventType.PlayoffLose)
        {
            eventWindowTypeList.Add((int)PennantEventWindowType.EventMvp);
            eventWindowTypeList.Add((int)PennantEventWindowType.EventIndivTitle);
            eventWindowTypeList.Add((int)PennantEventWindowType.EventAward);
        }

        //人事部
        else if (eventType == (int)PennantEventType.NewRookie)
        {
            eventWindowTypeList.Add((int)PennantEventWindowType.EventVivantReport);

            //贈答品を持ってるかどうか
            if (this.IsExistAward())
            {
                // The award window is added only when at least one fetched award carries YP, cards
                // or items, so RoAwardList must already have been filled by RequestAwardAll.
                eventWindowTypeList.Add((int)PennantEventWindowType.EventAward);
            }
        }
        //PlayoffReach
        else if(eventType == (int)PennantEventType.PennantStart ||
            eventType == (int)PennantEventType.MagicNumber ||
            eventType == (int)PennantEventType.PlayoffReach ||
            eventType == (int)PennantEventType.PlayoffWinReach ||
            eventType == (int)PennantEventType.PlayoffLoseReach)
        {
            eventWindowTypeList.Add((int)PennantEventWindowType.EventPennantPlayoff);
        }

        //入社済み新入社員
        else if(eventType == (int)PennantEventType.InitialAward)
        {
            eventWindowTypeList.Add((int)PennantEventWindowType.EventInitialAward);
        }

        return eventWindowTypeList;
    }



    /// <summary>
    /// Starts the chain from the first entry; the list itself is consumed as each window is tapped
    /// away.
    /// </summary>
    void DispChain(List<int> eventWindowTypeList, System.Action didEnd)
    {
        //1つ目の表示
        DispWindow(eventWindowTypeList, didEnd);
    }


    void DispWindow(List<int> eventWindowTypeList, System.Action didEnd)
    {
        // Always shows the head of the list; WindowAction removes the head on tap before the next
        // window is opened.
        int eventWindow = eventWindowTypeList[0];
        EventWindowObject ewObj = PennantEventWindowFactory.CreateEventWindow(eventWindow, this);

        // A null window ends the whole chain at once, so no remaining entries are shown.
        if (ewObj == null)
        {
            didEnd();
            return;
        }

        //戦績情報を表示させ、タップ後にトリガーを確定
        WindowAction(ewObj, eventWindowTypeList, didEnd);
    }

    /// <summary>
    /// 戦績表示
    /// </summary>
    void WindowAction(EventWindowObject ewObj, List<int> eventWindowTypeList, System.Action didEnd)
    {
        // The same DidMoveAction slot serves two phases: first it fires when the window has moved
        // in, and after the tap it fires when the window has moved out.
        PennantEventWindow window = ewObj.go.GetComponentInChildren<PennantEventWindow>();
        window.DidTapAction = () =>
        {
            // Replaced on tap so the next move ends by closing this window instead of running the
            // screen-in work again.
            window.DidMoveAction = () =>
            {
                window.Close();

                // Every window in the chain shares this list, so only the window whose tap emptied
                // it sees zero here. Example with [Mvp, IndivTitle, Award]: the third tap removes
                // Award, no new window opens, and didEnd runs once that window has moved out.
                if (eventWindowTypeList.Count <= 0)
                {
                    didEnd();
                }
            };

            eventWindowTypeList.RemoveAt(0);
            if (eventWindowTypeList.Count > 0)
            {
                // The next window is created and moved in before this one moves out, so the two
                // moves overlap.
                DispWindow(eventWindowTypeList, didEnd);
            }

            window.Move();
        };

        window.DidMoveAction = () =>
        {
            StartCoroutine(DidScreenIn(ewObj));
        };


        // The first move brings the window on screen, and its completion starts DidScreenIn.
        window.Move();
    }

    /// <summary>
    /// スクリーンイン後の動作を開始
    /// </summary>
    /// <returns></returns>
    IEnumerator DidScreenIn(EventWindowObject ewObj)
    {
        // Input stays locked while the sound starts, the celebration animation plays and the
        // secretary starts, and is unlocked at the end.
        MCUIManager.SharedInstance.LockInput = true;

        if (ewObj.SE != YTSSoundClip.None)
        {
            YTSSoundControl.SharedInstance.PlaySE(ewObj.SE, false);
        }

        if (ewObj.IsPlayProduction)
        {
            //演出
            GameObject celebrationGo = Instantiate(Resources.Load("_Pennant/EventWindow/View_PennantCelebration")) as GameObject;

            Animation anim = celebrationGo.GetComponentInChildren<Animation>();
            // Waits frame by frame until the animation stops, then destroys the celebration
            // object.
            while (anim.isPlaying)
            {
                yield return null;
            }

            Destroy(celebrationGo);
            celebrationGo = null;
        }

        View_PennantEventSecretary secretary = ewObj.go.GetComponentInChildren<View_PennantEventSecretary>();
        // The secretary display starts only if it has been initialized.
        if (secretary.IsInit)
        {
            secretary.DispStart();
        }

        ewObj.DidScreenIn();

        MCUIManager.SharedInstance.LockInput = false;
    }

    /// <summary>
    /// 人事部贈答品がひとつでもあるか
    /// </summary>
    /// <returns></returns>
    bool IsExistAward()
    {
        //ひとつでもあればOK
        foreach (RocPennantAward ro in RoAwardList)
        {
            // One award with positive YP, or with a non-empty card or item array, is enough.
            if (ro.GetAwardYp > 0 || ro.GetAwardCard.Length > 0 || ro.GetAwardItems.Length > 0)
            {
                return true;
            }
        }

        return false;
    }

}
