/*
 * Builds and drives a list of unconfirmed pennant games and events. It assembles that list from
 * locally cached unconfirmed lists for the current and the previous season, then opens score
 * boards and digests from it. OnInit builds MatchInfoList, which the view created in OnDispStart
 * reads. A tap on an entry first confirms it with the server if needed. The controller then loads
 * the score board or digest from the local cache or the server, destroys the list view and shows a
 * HUD that can step forward through MatchInfoList via curSelectIndex. AllCheck confirms every
 * unconfirmed entry, previous season first, and then reloads the pennant scene. Server round trips
 * hold the loading indicator lock and release it on every completion path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using PELDETRO;
using PELDETRO.Net;
using PELDETRO.Pennant;

#region - Partial -
//*****************************************************
public partial class Screen_Pennant_MatchList_SController : MCScreenController
{
    private GameObject curGo = null;
    /// <summary>
    /// Created on first use by ChangeDispAndBGM and added under this object; Dispose destroys it
    /// and clears the reference.
    /// </summary>
    private MCBlackPanel blackPanel = null;
    /// <summary>
    /// Set only by InitController, which must run before OnInit, because CreateNoCheckList reads it
    /// straight away.
    /// </summary>
    private PennantMatchListScreenData screenData = null;
    /// <summary>
    /// Index into MatchInfoList of the entry whose score board is shown, or -1 when none is.
    /// GoScoreBoard and GoDigest set it, NextGameScoreBoardDisp advances it only after a successful
    /// load, and DidEndScoreBoardDisp resets it.
    /// </summary>
    private int curSelectIndex = -1;
    public Screen_Pennant_MatchList_SController() { }

    public void InitController(PennantRequiredData requiredData, PennantTeamData teamData)
    {
        // The screen data wraps the required data and team data and supplies the user ID, season
        // info and team lists used by the request and list-building methods.
        this.screenData = new PennantMatchListScreenData(requiredData, teamData);
    }

    public override void Dispose()
    {
        if (this.blackPanel != null)
        {
            UnityEngine.Object.Destroy(this.blackPanel.gameObject);
            this.blackPanel = null;
        }

        base.Dispose();
    }

    /// <summary>
    /// The list is built synchronously while the loading indicator is locked, so didEnd always
    /// reports success.
    /// </summary>
    public override void OnInit(Action<bool> didEnd)
    {
        View_NowLoading.SharedInstance.IsVisibleLock = true;

        this.CreateNoCheckList();

        View_NowLoading.SharedInstance.IsVisibleLock = false;
        didEnd(true);
    }

    public override void OnDispStart()
    {
        this.InitScreenMatchList();
    }

    private void InitScreenMatchList()
    {
        StartCoroutine(CreateScreen());
    }

    /// <summary>
    /// Waits one frame before instantiating the list prefab under this object. It then passes the
    /// controller to the view and routes the view's two tap delegates back here.
    /// </summary>
    private IEnumerator CreateScreen()
    {
        yield return null;

        var go = MCUIManager.CreateChild(this.gameObject, Resources.Load("_Pennant/Screen_Pennant_MatchList") as GameObject);
        Screen_Pennant_MatchList matchList = go.GetComponent<Screen_Pennant_MatchList>();
        matchList.Init(this);
        matchList.DidTapScoreBoardDelegate = this.GoScoreBoard;
        matchList.DidTapDigestDelegate = this.GoDigest;
    }

    /// <summary>
    /// Flow: lock the loading indicator, remember the tapped entry's position, confirm it if
    /// needed, then load its score board. Every failure branch calls DidConnect so the indicator
    /// lock is not left on.
    /// </summary>
    private void GoScoreBoard(MatchInfo info)
    {
        WillConnect();
        // Lookup is by ==, so it yields -1 when the entry is not in MatchInfoList.
        this.curSelectIndex = this.MatchInfoList.FindIndex(i => i == info);
        ConfirmationMatchInfo(info, isError =>
        {
            if (isError) { DidConnect(); return; }
            RequestScoreBoardData(info.PennantID, info.BeginGameNum, (bSuccess, roScoreboard, roAdvice) =>
            {
                DidConnect();
                if (!bSuccess) return;
                DidRequestScoreBoard(roScoreboard, roAdvice);
            });
        });
    }

    /// <summary>
    /// Looks in the local cache first, keyed by user ID, season number, game number and league. On
    /// a hit, the cached advice is returned alongside even if it is absent. On a miss, it asks the
    /// server, stores the raw response bytes locally, and parses both objects out of the response.
    /// </summary>
    private void RequestScoreBoardData(int pntID, int gameNum, Action<bool, RocPennantGameScoreboard, RocAdviceData> didRequest)
    {
        var seasonBaseInfo = this.screenData.GetSeasonInfo(pntID);

        int pennant_num = seasonBaseInfo.SeasonNum;
        int myUserID = this.screenData.MyID;
        // League comes from the user's own team in the team list of the season that owns this
        // pennant ID.
        int league = (int)this.screenData.GetTeamList(seasonBaseInfo.Season).MyTeamInfo.League;

        // ローカルデータ確認.
        var localRO = new LocalPennantRoc();
        var localRoScoreboard = localRO.GetLocal<RocPennantGameScoreboard>(myUserID, pennant_num, gameNum, league);
        if (localRoScoreboard != null)
        {
            var localRoAdvice = localRO.GetLocal<RocAdviceData>(myUserID, pennant_num, gameNum, league);
            didRequest(true, localRoScoreboard, localRoAdvice);
            return;
        }
        var reqPennantGameScore = NetCommand.REQ_API_GET_PENNANT_GAME_SCORE.ToRequest() as ReqApiGetPennantGameScore;
        reqPennantGameScore.pennant_id = pntID;
        reqPennantGameScore.game_num = gameNum;
        // League is sent only for non-rookie seasons and games numbered 145 or more, past game
        // 144, which IsFinalGame treats as the final Pennant game. For example, game 150 sends it
        // and game 120 does not.
        if (!seasonBaseInfo.IsRookie && gameNum >= 145)
        {
            reqPennantGameScore.league = league;
        }
        reqPennantGameScore.pennant_num = pennant_num;

        reqPennantGameScore.ConnectToServer(res =>
        {
            // A response that arrives after the screen is destroyed is reported as a failure, so
            // no caller touches destroyed objects.
            if (res.IsError || this.IsDestroyed)
            {
                didRequest(false, null, null);
                return;
            }
            // The bytes are saved before parsing, so the next request for the same keys is
            // answered from the local cache without a connection.
            localRO.SaveLocal(res.ResultObjectBytes, ServerClassCode.RocPennantGameScoreboard, myUserID, pennant_num, gameNum, league);
            // Find returns a default pair when the key is missing, so a missing object arrives
            // here as null.
            var roScoreboard = res.ResultObjects.Find(i => i.Key == ServerClassCode.RocPennantGameScoreboard).Value as RocPennantGameScoreboard;
            var roAdvice = res.ResultObjects.Find(i => i.Key == ServerClassCode.RocAdviceData).Value as RocAdviceData;
            didRequest(true, roScoreboard, roAdvice);
        });
    }

    /// <summary>
    /// Also used as the end callback of the digest, so after a digest the score board follows. The
    /// list view is destroyed before the HUD is created.
    /// </summary>
    private void DidRequestScoreBoard(RocPennantGameScoreboard roScoreboard, RocAdviceData roAdvice)
    {
        DidConnect();
        this.DestroyScreenMatchList();
        StartCoroutine(this.DispScoreBoard(roScoreboard, roAdvice));
    }

    private IEnumerator DispScoreBoard(RocPennantGameScoreboard roScoreboard, RocAdviceData roAdvice)
    {
        // Unity's Destroy takes effect at the end of the frame, so waiting one frame lets the list
        // view disappear before the HUD appears.
        yield return null;
        var curInfo = this.MatchInfoList[curSelectIndex];
        var view = View_ScoreBoard_ResultHUD.Create();
        // The clone suffix is removed so that NextGameScoreBoardDisp can find this HUD by its
        // plain name.
        view.gameObject.name = view.gameObject.name.Replace("(Clone)", string.Empty);
        this.DispScoreBoard(view, curInfo, roScoreboard, roAdvice);
    }

    private void DidEndScoreBoardDisp()
    {
        // When a pennant update is pending, the list is not rebuilt and the screen stays as it is.
        if (this.CheckPennantUpdate()) return;

        curSelectIndex = -1;
        this.InitScreenMatchList();
    }

    /// <summary>
    /// Only reachable through the next button, which DispScoreBoard offers only when the following
    /// entry exists and is Normal. That makes curSelectIndex + 1 a valid index here.
    /// </summary>
    private void NextGameScoreBoardDisp()
    {
        if (this.CheckPennantUpdate()) return;

        WillConnect();
        var curInfo = this.MatchInfoList[curSelectIndex + 1];
        ConfirmationMatchInfo(curInfo, (isError) =>
        {
            if (isError) { DidConnect(); return; }
            RequestScoreBoardData(curInfo.PennantID, curInfo.BeginGameNum, (bSuccess, roScoreboard, roAdvice) =>
            {
                DidConnect();
                if (!bSuccess) return;
                // The index moves forward only after the data has loaded. A failed request leaves
                // the HUD on the current game.
                curSelectIndex++;
                // Reuses the HUD that is already open, found by the name set in the coroutine, and
                // resets its menu before showing the next game.
                var view = GameObject.Find("View_ScoreBoard_ResultHUD").GetComponent<View_ScoreBoard_ResultHUD>();
                view.ViewMenu.ResetMode();
                this.DispScoreBoard(view, curInfo, roScoreboard, roAdvice);
            });
        });
    }

    /// <summary>
    /// The next callback is null when the following entry is missing or is not a Normal game. For
    /// example, the last entry, or a game followed by an event, gets no next button.
    /// </summary>
    private void DispScoreBoard(View_ScoreBoard_ResultHUD view, MatchInfo info, RocPennantGameScoreboard roScoreboard, RocAdviceData roAdvice)
    {
        Action nextInfoAction = null;
        if (this.IsNormalNextInfoType(info))
        {
            nextInfoAction = this.NextGameScoreBoardDisp;
        }
        view.DispStart(roScoreboard, roAdvice, this.DidEndScoreBoardDisp, nextInfoAction);
    }

    /// <summary>
    /// Loads the digest and then the score board for the same game while holding the loading lock
    /// across both requests. The lock is released once the second request finishes or the first one
    /// fails.
    /// </summary>
    private void GoDigest(MatchInfo info)
    {
        WillConnect();
        curSelectIndex = this.MatchInfoList.FindIndex(i => i == info);
        ConfirmationMatchInfo(info, (isError) =>
        {
            if (isError) { DidConnect(); return; }
            var pntID = info.PennantID;
            var gameNum = info.BeginGameNum;
            
            RequestDigestData(pntID, gameNum, (bSuccess, roDigest) =>
            {
                if (!bSuccess) { DidConnect(); return; }
                RequestScoreBoardData(pntID, gameNum, (bSuccess_2, roScoreboard, roAdvice) =>
                {
                    DidConnect();
                    if (!bSuccess_2) return;
                    StartCoroutine(this.DidRequestDigest(roDigest, roScoreboard, roAdvice, pntID));
                });
            });
        });
    }

    /// <summary>
    /// Same cache-then-server pattern as RequestScoreBoardData, with the same keys and the same
    /// league rule from game 145 on, applied to the digest object.
    /// </summary>
    private void RequestDigestData(int pntID, int gameNum, Action<bool, RocPennantGameDigest> didEnd)
    {
        var seasonBaseInfo = this.screenData.GetSeasonInfo(pntID);
        int pennant_num = seasonBaseInfo.SeasonNum;

        // ローカルデータ確認.
        var localRO = new LocalPennantRoc();
        int myUserID = this.screenData.MyID;
        int league = (int)this.screenData.GetTeamList(seasonBaseInfo.Season).MyTeamInfo.League;
        var localRoDigest = localRO.GetLocal<RocPennantGameDigest>(myUserID, pennant_num, gameNum, league);
        if (localRoDigest != null)
        {
            didEnd(true, localRoDigest);
            return;
        }

        var reqPennantGameDigest = NetCommand.REQ_API_GET_PENNANT_GAME_DIGEST.ToRequest() as ReqApiGetPennantGameDigest;
        reqPennantGameDigest.pennant_id = pntID;
        reqPennantGameDigest.game_num = gameNum;
        if (!seasonBaseInfo.IsRookie && gameNum >= 145)
        {
            reqPennantGameDigest.league = league;
        }
        reqPennantGameDigest.pennant_num = pennant_num;

        reqPennantGameDigest.ConnectToServer(res =>
        {
            if (res.IsError || this.IsDestroyed)
            {
                didEnd(false, null);
                return;
            }
            localRO.SaveLocal(res.ResultObjectBytes, ServerClassCode.RocPennantGameDigest, myUserID, pennant_num, gameNum, league);
            var roDigest = res.ResultObjects.Find(i => i.Key == ServerClassCode.RocPennantGameDigest).Value as RocPennantGameDigest;
            didEnd(true, roDigest);
        });
    }

    /// <summary>
    /// Removes the list, waits a frame for the deferred destroy, and hides the dock. It then plays
    /// the digest under this object; when the digest ends, the already loaded score board is shown.
    /// </summary>
    private IEnumerator DidRequestDigest
        (RocPennantGameDigest roDigest, RocPennantGameScoreboard roScoreboard, RocAdviceData roAdvice, int pntID)
    {
        this.DestroyScreenMatchList();
        yield return null;

        Dock.SharedInstance.IsVisible = false;
        PennantHelper.DispDigest(pntID, roDigest, this.gameObject, () => { this.DidRequestScoreBoard(roScoreboard, roAdvice); });
    }

    /// <summary>
    /// An entry that is already confirmed reports no error at once, with no request. Otherwise
    /// input is locked during the request and unlocked after the callback runs.
    /// </summary>
    private void ConfirmationMatchInfo(MatchInfo info, Action<bool> didConfirmationAction)
    {
        if(info.IsConfirm) { if (didConfirmationAction != null) didConfirmationAction(false); return; }

        MCUIManager.SharedInstance.LockInput = true;
        PennantMatchListHelper.RequestConfirmedGame(info.PennantID, info.BeginGameNum, info.GainYP, isError =>
        {
            if (!isError) 
            {
                // On success, the entry is marked confirmed locally, and so are the Dummy entries
                // that follow it.
                info.Confirmation();

                var begin = this.MatchInfoList.FindIndex(i => i == info);
                // Example: for [game 147, Dummy 148, Dummy 149, Event], confirming game 147 also
                // confirms 148 and 149 and stops at the event.
                this.ConfirmedDummy(begin);
            }
            if (didConfirmationAction != null) didConfirmationAction(isError);
            MCUIManager.SharedInstance.LockInput = false;
        });
    }

    private bool IsNormalNextInfoType(MatchInfo info)
    {
        var index = this.MatchInfoList.FindIndex(i => i == info);
        // The last entry has no successor, so it gets no next action.
        if(index == this.MatchInfoList.Count - 1) return false;

        return this.MatchInfoList[index + 1].InfoType == MatchInfoType.Normal;
    }

    private void DestroyScreenMatchList()
    {
        // Finds the instantiated list view among the children; if there is none, nothing happens.
        var matchList = this.GetComponentInChildren<Screen_Pennant_MatchList>();
        if (matchList != null)
        {
            UnityEngine.Object.Destroy(matchList.gameObject);
        }
    }
}
#endregion

#region - Request -
//*****************************************************
public partial class Screen_Pennant_MatchList_SController
{
    /// <summary>
    /// Order matters: previous-season entries come first, then current-season entries.
    /// curSelectIndex and the dummy insertion work by position in this list.
    /// </summary>
    public List<MatchInfo> MatchInfoList { get; private set; }
    /// <summary>
    /// These Last values describe the team's record, rank, season number, class and games behind as
    /// they stood before the unconfirmed entries. They are taken from the current season unless the
    /// previous season still has unconfirmed items.
    /// </summary>
    public string LastRecordStr { get; private set; }
    public int LastRank { get; private set; }
    public int LastSeasonNum { get; private set; }
    public int LastPennantClass { get; private set; }
    public int LastGamesBehind { get; private set; }

    private void CreateNoCheckList()
    {
        var localRO = new LocalPennantRoc();
        int myUserID = this.screenData.MyID;

        var seasonInfo = ((PennantScreenBase)this.screenData).GetSeasonInfo(PennantSeason.Now);
        var seasonNum = seasonInfo.SeasonNum;
        // The current season's unconfirmed list must already be in the local cache, because its
        // fields are read without a null check.
        var nocheckList = localRO.GetLocal<RocPennantNocheckList>(myUserID, seasonNum, -1, -1);
        this.LastRecordStr = nocheckList.MyteamRecordBefore;
        this.LastRank = nocheckList.MyteamRankBefore;
        this.LastSeasonNum = seasonNum;
        this.LastPennantClass = (int)seasonInfo.Class;
        this.LastGamesBehind = nocheckList.MyteamGamesBehind;

        // Order matters: events are merged with games first, post-season dummies are inserted
        // next, and only then are older games packed, so packing sees the dummies too.
        this.MatchInfoList = this.CreatePlaneNoCheckList(nocheckList, seasonInfo);
        this.InsertDummyMatchInfo(seasonInfo);
        this.PackedNormalGame(seasonInfo);

        /// 終わったペナントの情報.
        var befSeasonInfo = ((PennantScreenBase)this.screenData).GetSeasonInfo(PennantSeason.Before);
        var befSeasonNum = befSeasonInfo.SeasonNum;
        var befOfficialNocheckList = localRO.GetLocal<RocPennantNocheckList>(myUserID, befSeasonNum, -1, -1);
        // The previous season is added only when the user entered it and its unconfirmed list is
        // cached. Its entries are inserted at the front.
        if (befSeasonInfo.IsEntry && befOfficialNocheckList != null)
        {
            var befMatchInfoList = new List<MatchInfo>();
            befMatchInfoList = this.CreateBeforeSeasonList(befOfficialNocheckList, befSeasonNum);
            this.MatchInfoList.InsertRange(0, befMatchInfoList);

            if (befOfficialNocheckList.NocheckEvent.Length > 0 ||
                befOfficialNocheckList.NocheckGame.Length > 0)
            {
                //終わったペナントのみのエントリーでペナントが完走していない場合は結果お知らせで表示するために要素を追加する.
                this.LastRecordStr = befOfficialNocheckList.MyteamRecordBefore;
                this.LastRank = befOfficialNocheckList.MyteamRankBefore;
                // The season number is set to one less than the current season's, rather than
                // copied from befSeasonNum.
                this.LastSeasonNum--;
                this.LastPennantClass = (int)befSeasonInfo.Class;
                this.LastGamesBehind = befOfficialNocheckList.MyteamGamesBehind;
            }
        }
    }

    /// <summary>
    /// Interleaves events with games in game order. For each game, GetLatestEventType gives the
    /// last event type due by that game. If that exact type is still pending, every leading event
    /// up to it is emitted before the game. Example: normal season, game 30 gives type 2; with
    /// pending events [1, 2, 5], events 1 and 2 go before game 30 and 5 waits. With only [1]
    /// pending, type 2 is not present, so event 1 waits until the end.
    /// </summary>
    private List<MatchInfo> CreatePlaneNoCheckList(RocPennantNocheckList roUnconfirmedList, SeasonBaseInfo seasonInfo)
    {
        var infoList = new List<MatchInfo>();
        var eventListAll = new List<RocPennantNocheckEvent>(roUnconfirmedList.NocheckEvent);

        MatchInfo beforeInfo = null;
        // ゲーム.
        for (int i = 0; i < roUnconfirmedList.NocheckGame.Length; i++)
        {
            var latestEventType = this.GetLatestEventType(roUnconfirmedList.NocheckGame[i].GameNum, seasonInfo.IsRookie);
            if (this.IsContainEventType(eventListAll, latestEventType))
            {
                // Only the head of the list is examined, so this relies on the events arriving
                // sorted by ascending EventNum.
                while (eventListAll[0].EventNum <= latestEventType)
                {
                    var curEventMatchInfo = new MatchInfo(null, MatchInfoType.Event, eventListAll[0], seasonInfo.PennantID, seasonInfo.SeasonNum);
                    var myteamRecord = roUnconfirmedList.MyteamRecordBefore;
                    // An event carries the record string of the game just before it, or the list's
                    // starting record when no game precedes it.
                    if (beforeInfo != null) myteamRecord = beforeInfo.GetMyTeamRecordStr();
                    curEventMatchInfo.SetRecordInfo(myteamRecord);
                    infoList.Add(curEventMatchInfo);

                    eventListAll.RemoveAt(0);

                    // Stops before reading index 0 of an empty list.
                    if (eventListAll.Count <= 0) break;
                }
            }
            var gameInfo = new MatchInfo(roUnconfirmedList.NocheckGame[i], MatchInfoType.Normal, seasonInfo.PennantID, seasonInfo.SeasonNum);
            infoList.Add(gameInfo);
            beforeInfo = gameInfo;
        }
        // 最後に「ポストシーズン」とか「閉幕」とか入っていたら.
        if (eventListAll.Count > 0)
        {
            // Events that no game reached are appended after the last game, with the last game's
            // record.
            foreach (var eventInfo in eventListAll)
            {
                var eventMatchInfo = new MatchInfo(null, MatchInfoType.Event, eventInfo, seasonInfo.PennantID, seasonInfo.SeasonNum);
                var myteamRecord = roUnconfirmedList.MyteamRecordBefore;
                if (beforeInfo != null) myteamRecord = beforeInfo.GetMyTeamRecordStr();
                eventMatchInfo.SetRecordInfo(myteamRecord);
                infoList.Add(eventMatchInfo);
            }
        }

        return infoList;
    }

    private void InsertDummyMatchInfo(SeasonBaseInfo seasonInfo)
    {
        // ルーキーのときは挿入しない.
        if (seasonInfo.IsRookie) return;
        
        // ポストシーズンがまだ始まっていなかったら挿入しない.
        if (!IsIncludePostSeaason(this.MatchInfoList)) return;

        /// いくつかのチェックをクリアしたときだけ挿入する.
        // 開幕のイベントがない場合は挿入しない; パシ、チャンシを挿入する場合.
        // 2位以下の時. 開幕がなくても3位以上の場合は挿入する.
        var isNormalPennantEnd = IsIncludeNormalPennantEnd(this.MatchInfoList);
        // A rank of 3 or better lets dummies be inserted even without the type 8 event.
        var latestMyTeamRank = GetLatestMyTeamRankInPennant(seasonInfo);
        var isRankOver3 = latestMyTeamRank <= 3;
        if (!isNormalPennantEnd && !isRankOver3) return;

        // ポストシーズンの途中でスキップしてきた場合は、ゲームのダミー情報がないので挿入する.
        for (int idxInfo = 0; idxInfo < this.MatchInfoList.Count; idxInfo++)
        {
            // The first entry has nothing before it to measure, so it is skipped.
            if (idxInfo == 0) continue;

            if (!IsPostSeasonInfo(this.MatchInfoList[idxInfo])) continue;
            if (this.MatchInfoList[idxInfo].InfoType != MatchInfoType.Event) continue;

            var beginDummyCount = idxInfo;
            var length = 0;
            int latestNormalGameNum = -1;
            // Walks back over the unbroken run of Normal games just before this post-season event.
            // It counts them in length and leaves latestNormalGameNum at the earliest game of the
            // run, or -1 if there is none.
            while ((beginDummyCount = beginDummyCount - 1) >= 0)
            {
                if (this.MatchInfoList[beginDummyCount].InfoType != MatchInfoType.Normal) break;

                latestNormalGameNum = this.MatchInfoList[beginDummyCount].BeginGameNum;
                length++;
            }

            var eventType = this.MatchInfoList[idxInfo].EventType;
            var maxGameCnt = 0;
            var offsetGameNum = 0;
            if (eventType == 10)
            {
                // For type 10, a rank below 2 skips insertion unless the type 8 event is present.
                if (latestMyTeamRank < 2 && !isNormalPennantEnd) continue;

                maxGameCnt = PennantDefine.MAX_GAME_NUM_CT_FIRST;
                offsetGameNum = 145;
            }
            else if (eventType == 12)
            {
                maxGameCnt = PennantDefine.MAX_GAME_NUM_CT_FINAL;
                offsetGameNum = 148;
            }
            else if (eventType == 14)
            {
                maxGameCnt = PennantDefine.MAX_GAME_NUM_CS;
                offsetGameNum = 154;
            }
            else continue;

            // The offset is the first game number of the stage: 145, 148 or 154. If the run starts
            // later, the games before it count as skipped. Example: type 12 with a run of 2 games
            // starting at 150 gives beforeSkipCnt 2. The maximum drops by 2, the offset becomes
            // 150, insertCount is the reduced maximum minus 2, and dummies are numbered from 152.
            var beforeSkipCnt = (latestNormalGameNum < 0) ? 0 : (latestNormalGameNum - offsetGameNum);
            maxGameCnt -= beforeSkipCnt;
            offsetGameNum = (latestNormalGameNum < 0) ? offsetGameNum : latestNormalGameNum;

            var insertCount = maxGameCnt - length;
            if (insertCount == 0) continue;

            var curDummyInfoList = new List<MatchInfo>();
            for (int iCnt = 0; iCnt < insertCount; iCnt++)
            {
                var genGameNum = offsetGameNum + length + iCnt;
                curDummyInfoList.Add(new MatchInfo(seasonInfo.PennantID, seasonInfo.SeasonNum, genGameNum));
            }
            // 当たり前だが順番が大事.
            this.MatchInfoList.InsertRange(idxInfo, curDummyInfoList);
            // Jumps past the inserted dummies so the loop resumes after the event, which has moved
            // forward by insertCount.
            idxInfo += insertCount;
        }
    }

    /// <summary>
    /// Reads the cached pennant info for the season (keys 0 and -1) and returns the rank recorded
    /// for the user's team index. That cache entry must exist.
    /// </summary>
    private int GetLatestMyTeamRankInPennant(SeasonBaseInfo seasonInfo)
    {
        var localRO = new LocalPennantRoc();
        var roPennantInfo = localRO.GetLocal<RocPennantInfo>(this.screenData.MyID, seasonInfo.SeasonNum, 0, -1);
        var myTeamIndex = this.screenData.GetTeamList(seasonInfo.Season).MyTeamInfo.Index;
        return roPennantInfo.TeamRecord[myTeamIndex].Rank;
    }

    /// <summary>
    /// Walks backwards and keeps the most recent PACKED_GAME_NUM game entries, Dummy included.
    /// Older ones are moved into a single Packed entry; Event and existing Packed entries stay
    /// where they are. Example: if the limit were 4 and the games were G1 to G6, G3 to G6 stay and
    /// G1 and G2 are packed.
    /// </summary>
    private void PackedNormalGame(SeasonBaseInfo seasonInfo)
    {
        var packedList = new List<MatchInfo>();
        var counter = 0;
        for (int i = this.MatchInfoList.Count - 1; i >= 0; i--)
        {
            if (this.MatchInfoList[i].InfoType == MatchInfoType.Event ||
                this.MatchInfoList[i].InfoType == MatchInfoType.Packed) continue;

            if(counter < PennantDefine.PACKED_GAME_NUM)
            {
                counter++;
            }
            else
            {
                packedList.Add(this.MatchInfoList[i]);
                this.MatchInfoList.RemoveAt(i);
            }
        }

        if (packedList.Count > 0)
        {
            // Entries were collected newest first, so reversing restores game order inside the
            // packed entry.
            packedList.Reverse();
            var packedInfo = new MatchInfo(packedList);
            packedInfo.SetPennantIDAndSeason(seasonInfo.PennantID, seasonInfo.SeasonNum);
            var insertIndex = 0;
            // The packed entry goes to the front, or just after an opening event (type 1) that
            // sits first.
            if(this.MatchInfoList[0].InfoType == MatchInfoType.Event &&
                this.MatchInfoList[0].EventType == 1)
            {
                insertIndex = 1;
            }
            this.MatchInfoList.Insert(insertIndex, packedInfo);
        }
    }

    private List<MatchInfo> CreateDummyInfoList(int beginGameNum, int length)
    {
        var dummyInfoList = new List<MatchInfo>();
        for (int i = 0; i < length; i++)
        {
            dummyInfoList.Add(null);
        }
        return dummyInfoList;
    }
    /// <summary>
    /// Builds the previous season's part of the list. All of its unconfirmed games go into one
    /// Packed entry, whatever their number. Its events follow, except that an opening event (type
    /// 1) is put in front of the packed entry.
    /// </summary>
    private List<MatchInfo> CreateBeforeSeasonList(RocPennantNocheckList roUnconfirmedList, int seasonNum)
    {
        var pntID = roUnconfirmedList.PennantId;
        var infoList = new List<MatchInfo>();
        var eventListAll = new List<RocPennantNocheckEvent>(roUnconfirmedList.NocheckEvent);

        MatchInfo beforeInfo = null;

        // ゲーム.
        var officialInfoList = new List<MatchInfo>();
        foreach (var game in roUnconfirmedList.NocheckGame)
        {
            // Uses the pennant ID from the cached list rather than from the season info.
            var gameInfo = new MatchInfo(game, MatchInfoType.Normal, pntID, seasonNum);
            officialInfoList.Add(gameInfo);
            beforeInfo = gameInfo;
        }
        if (officialInfoList.Count > 0)
        {
            var packedInfo = new MatchInfo(officialInfoList);
            packedInfo.SetPennantIDAndSeason(pntID, seasonNum);
            infoList.Add(packedInfo);
        }
        // 最後に「ポストシーズン」とか「閉幕」とか入っていたら.
        if (eventListAll.Count > 0)
        {
            foreach (var eventInfo in eventListAll)
            {
                // 閉幕系の情報はいらないので、削る.
                if (
                    eventInfo.EventNum == 4 ||
                    eventInfo.EventNum == 9 ||
                    eventInfo.EventNum == 11 ||
                    eventInfo.EventNum == 13
                    ) continue;

                var eventMatchInfo = new MatchInfo(null, MatchInfoType.Event, eventInfo, pntID, seasonNum);
                var myteamRecord = roUnconfirmedList.MyteamRecordBefore;
                // Every kept event gets the record of the season's last unconfirmed game, or the
                // list's starting record when there are no games.
                if (beforeInfo != null) myteamRecord = beforeInfo.GetMyTeamRecordStr();
                eventMatchInfo.SetRecordInfo(myteamRecord);
                if (eventInfo.EventNum == 1)
                {
                    infoList.Insert(0, eventMatchInfo);
                }
                else
                {
                    infoList.Add(eventMatchInfo);
                }
            }
        }

        return infoList;
    }

    /// <summary>
    /// Rookie and normal seasons use different game-number boundaries for events.
    /// </summary>
    private int GetLatestEventType(int gameNum, bool isRookie)
    {
        if (isRookie)
        {
            return this.GetLatestEventTypeRookie(gameNum);
        }
        return this.GetLatestEventTypeNormal(gameNum);
    }

    /// <summary>
    /// Returns the last event type due by a game number under normal-season boundaries. Example:
    /// game 100 returns 6, game 146 returns 9, and game 160 or more returns -1. Types 3, 8, 10, 12
    /// and 14 are never returned.
    /// </summary>
    private int GetLatestEventTypeNormal(int gameNum)
    {
        if (gameNum < 26) return 1;
        if (gameNum < 51) return 2;
        if (gameNum < 75) return 4;
        else if (gameNum < 100) return 5;
        else if (gameNum < 125) return 6;
        else if (gameNum < 145) return 7;
        else if (gameNum < 148) return 9;
        else if (gameNum < 154) return 11;
        else if (gameNum < 160) return 13;
        return -1;
    }

    /// <summary>
    /// Rookie boundaries sit one game later from 76 on, return 3 instead of 4, and end at game 144.
    /// Game 145 or more returns -1.
    /// </summary>
    private int GetLatestEventTypeRookie(int gameNum)
    {
        if (gameNum < 26) return 1;
        if (gameNum < 51) return 2;
        if (gameNum < 76) return 3;
        else if (gameNum < 101) return 5;
        else if (gameNum < 126) return 6;
        else if (gameNum < 145) return 7;
        return -1;
    }

    /// <summary>
    /// Linear scan for an exact EventNum match; an empty list returns false.
    /// </summary>
    private bool IsContainEventType(List<RocPennantNocheckEvent> eventListAll, int eventType)
    {
        if (eventListAll.Count <= 0) return false;

        foreach (var e in eventListAll)
        {
            if (e.EventNum == eventType) return true;
        }
        return false;
    }

    /// <summary>
    /// True when any Event entry has type 8, which InsertDummyMatchInfo checks for.
    /// </summary>
    private bool IsIncludeNormalPennantEnd(List<MatchInfo> infoList)
    {
        foreach (var info in infoList)
        {
            if (info.InfoType != MatchInfoType.Event) continue;
            if (info.EventType == 8)   return true;
        }
        return false;
    }

    private bool IsIncludePostSeaason(List<MatchInfo> infoList)
    {
        foreach (var info in infoList)
        {
            if (IsPostSeasonInfo(info)) return true;
        }
        return false;
    }

    /// <summary>
    /// A Normal entry counts as post-season when its official-game value cast to int is 3 or more.
    /// An Event counts when its day in the season is 7 or more. Dummy and Packed entries never
    /// count.
    /// </summary>
    private bool IsPostSeasonInfo(MatchInfo info)
    {
        if (info.InfoType == MatchInfoType.Normal)
        {
            if ((int)PennantHelper.GetOfficialGame(info.PennantID, info.BeginGameNum) < 3) return false;
            return true;
        }
        else if (info.InfoType == MatchInfoType.Event)
        {
            if (PennantHelper.GetDayInSeasonFromEventType(info.EventType) < 7) return false;
            return true;
        }
        return false;
    }

    private bool IsFinalGame(int gameNum, OfficialGame official)
    {
        if (official == OfficialGame.Pennant) return gameNum == 144;
        if (official == OfficialGame.Interleague) return gameNum == 74;
        if (official == OfficialGame.ClimaxFirst) return gameNum == 147;
        if (official == OfficialGame.ClimaxFinal) return gameNum == 153;
        if (official == OfficialGame.ChampionSeries) return gameNum == 160;

        return false;
    }

    private int GetFinalGameNum(OfficialGame official)
    {
        if (official == OfficialGame.Pennant) return 144;
        if (official == OfficialGame.Interleague) return 74;
        if (official == OfficialGame.ClimaxFirst) return 147;
        if (official == OfficialGame.ClimaxFinal) return 153;
        if (official == OfficialGame.ChampionSeries) return 160;

        return -1;
    }

    /// <summary>
    /// Confirms the unbroken run of Dummy entries right after index begin and stops at the first
    /// entry of another type. A begin of -1 starts the scan at index 0.
    /// </summary>
    private void ConfirmedDummy(int begin)
    {
        for (int i = begin + 1; i < this.MatchInfoList.Count; i++)
        {
            if (this.MatchInfoList[i].InfoType != MatchInfoType.Dummy) return;
            this.MatchInfoList[i].Confirmation();
        }
    }
}
#endregion

#region - Utility -
//*****************************************************
public partial class Screen_Pennant_MatchList_SController
{
    /// <summary>
    /// Holds the loading indicator visible across a connection; DidConnect releases it.
    /// </summary>
    private void WillConnect()
    {
        View_NowLoading.SharedInstance.IsVisibleLock = true;
    }

    private void DidConnect()
    {
        View_NowLoading.SharedInstance.IsVisibleLock = false;
    }

    /// <summary>
    /// Only reads the cached update flag and leaves it in place, unlike IsPennantUpdate, which
    /// clears it.
    /// </summary>
    private bool CheckPennantUpdate()
    {
        var cache = YTSNetManager.SharedInstance.NetCaches[ServerClassCode.RocPennantUpdate] as RocPennantUpdate;
        return PennantHelper.IsPennantUpdate(cache);
    }
}
#endregion

#region - 本番変更 -
public partial class Screen_Pennant_MatchList_SController
{
    /// <summary>
    /// Covers the screen with the black panel while switching the look and music. The BGM fades
    /// down during the fade-in. Once the screen is covered, the BGM stops, the info view, sprites
    /// and label colours switch, and the main BGM starts and fades back up during the fade-out.
    /// Input stays locked until didEnd.
    /// </summary>
    public void ChangeDispAndBGM(Action didEnd)
    {
        MCUIManager.SharedInstance.LockInput = true;

        if (blackPanel == null)
        {
            blackPanel = MCBlackPanel.Create();
            MCUIManager.AddChild(this.gameObject, this.blackPanel.gameObject);
        }

        //BGM音量を落とす.
        YTSSoundControl.SharedInstance.BGMVolumeFade(0.0f, this.blackPanel.FadeAnimTime);
        //フェードイン.
        this.blackPanel.PlayFadeIn(() =>
        {
            //BGMを停止.
            YTSSoundControl.SharedInstance.StopBGM();

            //設定から変更する必要ない要素を本番前の状態に戻す.
            var infoScreen = this.GetComponentInChildren<View_PennantResultInfo>();
            // A View_PennantResultInfo must exist among the children, because it is used without a
            // null check.
            infoScreen.ChangeWhenRemiere();

            //本番状態に変更する必要がある背景などのセット.
            this.ChangeSpriteAll();
            this.ChangeLabelColorAll();

            //BGMを本番用に再生.
            YTSSoundControl.SharedInstance.PlayBGM(YTSSoundClip.BGM_Main, true);
            //BGM音量をもどす.
            YTSSoundControl.SharedInstance.BGMVolumeFade(1.0f, this.blackPanel.FadeAnimTime);

            //フェードアウト.
            this.blackPanel.PlayFadeOut(() =>
            {
                MCUIManager.SharedInstance.LockInput = false;
                didEnd();
            });
        });
    }

    private void ChangeSpriteAll()
    {
        // Inactive objects are included, so hidden elements are switched too and look right when
        // they are shown later.
        ChangeSpriteWhenPremiere[] changeSpriteList = this.gameObject.GetComponentsInChildren<ChangeSpriteWhenPremiere>(true);
        foreach (ChangeSpriteWhenPremiere currentSprite in changeSpriteList)
        {
            currentSprite.ChangeSprite();
        }
    }

    private void ChangeLabelColorAll()
    {
        ChangeLabelColorWhenPremiere[] changeLabelColorList = this.gameObject.GetComponentsInChildren<ChangeLabelColorWhenPremiere>(true);
        foreach (ChangeLabelColorWhenPremiere changeLabelColor in changeLabelColorList)
        {
            changeLabelColor.ChangeLabelColor();
        }
    }

    /// <summary>
    /// True only when exactly one of the two classes is Premiere. For example, Premiere to another
    /// class is true, and a change between two other classes is false.
    /// </summary>
    public bool IsChangeDispAndBGM(PennantClass before, PennantClass now)
    {
        if (before == now) return false;

        var isPremiere = (now == PennantClass.Premiere && before != PennantClass.Premiere);
        var isFromPremiere = (now != PennantClass.Premiere && before == PennantClass.Premiere);
        return (isPremiere || isFromPremiere);
    }
}
#endregion

#region - All Check -
public partial class Screen_Pennant_MatchList_SController
{
    /// <summary>
    /// Confirms everything for the previous season, then for the current one. A failure on the
    /// previous season skips the current one. The class is recorded first so GoToPennant can
    /// compare it afterwards. Navigation happens whatever the outcome.
    /// </summary>
    public void AllCheck()
    {
        View_NowLoading.SharedInstance.IsVisibleLock = true;
        
        var beforePennantClass = (PennantClass)YTSApp.SharedInstance.MyUser.Info.Static.PennantClass;

        this.CheckAll(PennantSeason.Before, (bSuccessBefore) =>
        {
            if (!bSuccessBefore)
            {
                View_NowLoading.SharedInstance.IsVisibleLock = false;
                GoToPennant(beforePennantClass);
                return;
            }
            this.CheckAll(PennantSeason.Now, (bSuccessNow) =>
            {
                View_NowLoading.SharedInstance.IsVisibleLock = false;
                GoToPennant(beforePennantClass);
            });
        });
    }

    /// <summary>
    /// A season without an entry (pennant ID 0 or less), or with nothing unconfirmed, counts as
    /// success at once.
    /// </summary>
    private void CheckAll(PennantSeason season, Action<bool> didEnd)
    {
        var seasonInfo = ((PennantScreenBase)this.screenData).GetSeasonInfo(season);
        // エントリーしていない場合は処理を抜ける.
        if (seasonInfo.PennantID <= 0)
        {
            didEnd(true);
            return;
        }

        Func<MatchInfo, bool> checkPennantID = i => i.PennantID == seasonInfo.PennantID;
        Func<MatchInfo, bool> checkConfirm = i => !i.IsConfirm;

        // Dummy entries are included in this list, but CheckAllGame only acts on Normal, Packed
        // and Event entries.
        var infoList = this.MatchInfoList.FindAll(i => checkPennantID(i) && checkConfirm(i));
        // 確認しない情報がない場合を抜ける.
        if (infoList.Count <= 0)
        {
            didEnd(true);
            return;
        }

        this.CheckOpenEvent(seasonInfo, infoList, didEnd);
    }

    /// <summary>
    /// Confirms all Normal and Packed entries with one request, using their highest EndGameNum and
    /// the sum of their YP gains. The events are then confirmed one by one in ascending type order.
    /// Example: a packed entry ending at 20 plus game 21 sends game 21.
    /// </summary>
    private void CheckAllGame(SeasonBaseInfo seasonInfo, List<MatchInfo> infoList, Action<bool> didEnd)
    {
        Action didCheckGame = () =>
        {
            //AllCheckできない対象を予め除外.
            var targetInfoList = infoList.Where(i => i.InfoType == MatchInfoType.Event).OrderBy(i => i.EventType).ToList();
            this.CheckNormalEvent(seasonInfo, targetInfoList, didEnd);
        };

        var games = infoList.Where(i => (i.InfoType == MatchInfoType.Normal || i.InfoType == MatchInfoType.Packed));
        if (games.Count() <= 0)
        {
            didCheckGame();
            return;
        }

        var latestGameNum = games.Select(i => i.EndGameNum).Max();
        var gainYp = games.Select(i => i.GainYP).Sum();

        PennantMatchListHelper.RequestConfirmedGameFromAllCheck(seasonInfo.PennantID, seasonInfo.SeasonNum, latestGameNum, gainYp, bError =>
        {
            if (bError) { didEnd(false); return; }
            // When the server flags a pennant update, the loading lock is released so the dialog
            // can be seen. The chain then reports failure when the dialog is closed.
            if (IsPennantUpdate()) { DispPennantUpdateDialog(() => didEnd(false)); View_NowLoading.SharedInstance.IsVisibleLock = false; return; }
            didCheckGame();
        });
    }

    /// <summary>
    /// The opening event (type 1) is confirmed before any game and removed from the list, so the
    /// later event pass does not confirm it twice.
    /// </summary>
    private void CheckOpenEvent(SeasonBaseInfo seasonInfo, List<MatchInfo> infoList, Action<bool> didEnd)
    {
        Func<MatchInfo, bool> checkOpenEvent = i => i.InfoType == MatchInfoType.Event && i.EventType == 1;

        var openEventInfo = infoList.Find(i => checkOpenEvent(i));
        if (openEventInfo == null)
        {
            this.CheckAllGame(seasonInfo, infoList, didEnd);
            return;
        }
        else
        {
            this.CheckEventProc(seasonInfo, openEventInfo, (bSuccess) =>
            {
                if (!bSuccess)
                {
                    didEnd(false);
                    return;
                }
                infoList.Remove(openEventInfo);
                this.CheckAllGame(seasonInfo, infoList, didEnd);
            });
        }
    }

    /// <summary>
    /// Recurses one event at a time and stops at the first failure. It removes each confirmed event
    /// from the sorted list, so success is reported once the list is empty.
    /// </summary>
    private void CheckNormalEvent(SeasonBaseInfo seasonInfo, List<MatchInfo> eventInfoList, Action<bool> didEnd)
    {
        if (eventInfoList.Count <= 0)
        {
            didEnd(true);
            return;
        }

        var currentEventInfo = eventInfoList.FirstOrDefault();
        if (currentEventInfo == null)
        {
            didEnd(false);
            return;
        }

        this.CheckEventProc(seasonInfo, currentEventInfo, (bSuccess) =>
        {
            if(!bSuccess)
            {
                didEnd(false);
                return;
            }
            eventInfoList.Remove(currentEventInfo);
            this.CheckNormalEvent(seasonInfo, eventInfoList, didEnd);
        });
    }

    /// <summary>
    /// Every award tied to the event type is confirmed first; the event itself is confirmed only
    /// after all of them succeed.
    /// </summary>
    private void CheckEventProc(SeasonBaseInfo seasonInfo, MatchInfo eventInfo, Action<bool> didEndCheckEvent)
    {
        var eventType = eventInfo.EventType;

        var awardTypeList = PennantMatchListHelper.GetAwardTypeList(eventType, seasonInfo.IsRookie);
        this.CheckAward(seasonInfo, eventType, awardTypeList, bSuccess =>
        {
            if(!bSuccess)
            {
                didEndCheckEvent(false);
                return;
            }

            PennantMatchListHelper.RequestConfirmedEventFromAllCheck(seasonInfo.PennantID, seasonInfo.SeasonNum, eventType, bError =>
            {
                if (bError) { didEndCheckEvent(false); return; }
                if (IsPennantUpdate()) { DispPennantUpdateDialog(() => didEndCheckEvent(false)); View_NowLoading.SharedInstance.IsVisibleLock = false; return; }
                didEndCheckEvent(true);
            });
        });
    }

    /// <summary>
    /// Sends one award request at a time and removes the award from the list after success.
    /// Example: [a, b] requests a, then b, then finds the list empty and reports success. Any error
    /// ends the chain with failure.
    /// </summary>
    private void CheckAward(SeasonBaseInfo seasonInfo, int eventType, List<int> awardTypeList, Action<bool> didEndCheckAward)
    {
        if (awardTypeList.Count <= 0)
        {
            didEndCheckAward(true);
            return;
        }

        var awardType = awardTypeList.First();

        PennantMatchListHelper.RequestPennantAwardFromAllCheck(seasonInfo.PennantID, seasonInfo.SeasonNum, eventType, awardType, bError =>
        {
            if(bError)
            {
                didEndCheckAward(false);
                return;
            }

            awardTypeList.Remove(awardType);
            this.CheckAward(seasonInfo, eventType, awardTypeList, didEndCheckAward);
        });
    }

    private void GoToPennant(PennantClass beforePennantClass)
    {
        // The class is read again after the checks and compared with the value recorded before
        // them.
        var nowPennantClass = (PennantClass)YTSApp.SharedInstance.MyUser.Info.Static.PennantClass;

        YTSScreenNavigator.SharedInstance.GoToScenePennant((bSuccess) =>
        {
            if(!bSuccess)
            {
                // If loading the pennant scene fails, the app reboots.
                YTSApp.SharedInstance.Reboot();
                return;
            }

            // Moving into or out of Premiere stops the current BGM once the scene has loaded.
            if (IsChangeDispAndBGM(beforePennantClass, nowPennantClass))
            {
                YTSSoundControl.SharedInstance.StopBGM();
            }
        });
    }

    /// <summary>
    /// Consumes the cached update flag: when an entry exists it is cleared, so a second call
    /// returns false until the cache is filled again. Only a value of 1 counts as an update.
    /// </summary>
    private bool IsPennantUpdate()
    {
        var cache = YTSNetManager.SharedInstance.NetCaches[ServerClassCode.RocPennantUpdate] as RocPennantUpdate;
        if (cache == null) return false;

        var isUpdate = cache.IsUpdate;
        YTSNetManager.SharedInstance.NetCaches.Clear(ServerClassCode.RocPennantUpdate);
        return isUpdate == 1;
    }

    private void DispPennantUpdateDialog(Action didTap)
    {
        // The callback runs when the dialog is closed.
        var dialog = CommonDialogFactory.CreateSystemWithClose();
        var text = PennantLocalizeText.GetPennantUpdateStr();
        dialog.Init(text, () => { didTap(); });
    }
}
#endregion
