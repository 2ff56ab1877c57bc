/*
 * Entry screen of the pennant section. It first refreshes the player's card pennant records, then
 * fetches the pennant IDs. For each season the player entered, it downloads the pennant info, team
 * list and unchecked-results list into the local store. From that cached data it opens one of
 * three child screens: the not-entered screen, the match list when an unchecked game or event is
 * pending in either season, or the main pennant info screen. Each step reports through an
 * Action<bool>, any failure ends init with false, and requiredData is read only after the pennant
 * ID step has set it.
 */
using System;
using System.Collections;
using UnityEngine;
using PELDETRO;
using PELDETRO.Net;
using PELDETRO.Pennant;
using System.Collections.Generic;

/// <summary>
/// Screen_Pennant_S : ペナント 処理コードクラス
/// </summary>
public class PennantSController : MCScreenController
{
    //ペナント データ一式
    private PennantRequiredData requiredData;

    //サポート用フィールドメンバ変数
    private bool bConnectError = false;


    public PennantSController()
    {
    }


    /// <summary>
    /// Drops the reference to the fetched data before the base disposal.
    /// </summary>
    public override void Dispose()
    {
        this.requiredData = null;

        base.Dispose();
    }

    public override void OnInit(Action<bool> didEnd)
    {
        // Locked here and released in checkPennantRecord after a branch starts or the fetch fails,
        // so the loading view stays up through every network step.
        View_NowLoading.SharedInstance.IsVisibleLock = true;

        LocalPennantRocChecker.CheckVersion();

        Action<bool> checkPennantRecord = (bool bSuccess) =>
        {
            // On success requiredData is always set, because success is reported only after
            // RequestPennantID builds it or the per-season downloads finish.
            if (bSuccess)
            {
                // ペナント参加していない場合

                if (this.requiredData.IsEntryPennant == false)
                {
                    this.GoNotEntry(didEnd);
                }
                else
                {
                    // ペナント参加している場合

                    // 未確認要求ROの有無を確認
                    int myID = this.requiredData.MyID;
                    var localRO = new LocalPennantRoc();
                    
                    // 今期に未確認情報有無
                    bool bNowSeasonNocheck = false;
                    SeasonBaseInfo seasonNow = requiredData.SeasonInfo[PennantSeason.Now];
                    if (seasonNow.IsEntry)
                    {
                        var noncheckNow = localRO.GetLocal<RocPennantNocheckList>(myID, seasonNow.SeasonNum);
                        // A season counts as unchecked when its cached list has any pending game
                        // or event; this read sees data that RequestNocheckList has just saved.
                        bNowSeasonNocheck = noncheckNow != null && (noncheckNow.NocheckGame.Length > 0 || noncheckNow.NocheckEvent.Length > 0);
                    }

                    // 前期に未確認情報有無（無制限モード終了直後などは、前期結果が今期とみなされるため必須）
                    bool bBeforeSeasonNocheck = false;
                    SeasonBaseInfo seasonBefore = requiredData.SeasonInfo[PennantSeason.Before];
                    // A season the player did not enter has no downloaded list, so it is not
                    // checked.
                    if (seasonBefore.IsEntry)
                    {
                        var noncheckNow = localRO.GetLocal<RocPennantNocheckList>(myID, seasonBefore.SeasonNum);
                        bBeforeSeasonNocheck = noncheckNow != null && (noncheckNow.NocheckGame.Length > 0 || noncheckNow.NocheckEvent.Length > 0);
                    }
                    
                    // いずれかに未確認情報があれば、ペナント情報の再取得をスキップ
                    if (bNowSeasonNocheck || bBeforeSeasonNocheck)
                    {
                        this.GoNocheck(didEnd);
                    }
                    else
                    {
                        this.GoResult(didEnd);
                    }
                }
            }
            else
            {
                didEnd(false);
            }

            View_NowLoading.SharedInstance.IsVisibleLock = false;
        };

        // Starts the chain: card records, then pennant IDs, then per-season downloads, ending in
        // checkPennantRecord.
        RequestPennantRecord(checkPennantRecord);
    }

    private void RequestPennantRecord(Action<bool> didEnd)
    {
        //「選手ペナント結果」取得を開始

        var cards = YTSApp.SharedInstance.MyUser.CardList.List;
        var myPlayerId = YTSApp.SharedInstance.MyUser.Info.Static.PlayerId;
        PlayerPennantRecordHelper.Request(myPlayerId, cards,
            (isSuccess) =>
            {
                // The screen may have been destroyed while the request ran; in that case the
                // result is dropped and failure is reported.
                if (IsDestroyed)
                {
                    didEnd(false);
                    return;
                }

                if (isSuccess == false)
                {
                    didEnd(false);
                    return;
                }

                // The refreshed card info is read back from the network cache rather than from the
                // callback.
                var roPennantCardInfo = YTSNetManager.SharedInstance.NetCaches[ServerClassCode.RocPennantCardInfo] as RocPennantCardInfo;
                if (roPennantCardInfo == null)
                {
                    //●●●応答ROエラー時ログ
                    YTSNetManager.DispInvalidROErrorDialog(delegate
                    {
                        didEnd(false);
                    });
                    return;
                }

                // Cards and server entries are paired by index, so a count mismatch fails instead
                // of updating the wrong cards.
                if (cards.Length != roPennantCardInfo.PennantCardList.Length)
                {
                    didEnd(false);
                    return;
                }

                for (int i = 0; i < cards.Length; i++)
                {
                    cards[i].UpdateFrom(roPennantCardInfo.PennantCardList[i]);
                }
                RequestPennantID(didEnd);
            });

    }

    private void RequestPennantID(Action<bool> didEnd)
    {
        //「ペナント基本情報取得」取得を開始
        var apiReq = NetCommand.REQ_API_GET_PENNANT_ID.ToRequest();
        apiReq.ConnectToServer((res) =>
        {
            // A destroyed screen is handled the same way as a network error.
            var isSuccess = !res.IsError && !IsDestroyed;
            if (isSuccess == false)
            {
                didEnd(false);
                return;
            }

            //応答情報
            var roID = res.ResultObjects.Find(i => (i.Key == ServerClassCode.RocPennantId)).Value as RocPennantId;
            // A missing or wrong-typed RocPennantId shows the invalid-response dialog, and failure
            // is reported only after that dialog closes.
            if (roID == null)
            {
                //●●● 応答RO異常
                YTSNetManager.DispInvalidROErrorDialog(delegate
                {
                    didEnd(false);
                });
                return;
            }


            this.requiredData = new PennantRequiredData(roID);

            // ペナント参加していない場合
            if (this.requiredData.IsEntryPennant == false)
            {
                // A player who has not entered needs no more downloads; checkPennantRecord then
                // sees IsEntryPennant false and opens the not-entered screen.
                didEnd(true);
                return;
            }

            this.StartCoroutine(RequestBaseInfoWhenEntryPennant(didEnd));
        });//API Request
    }

    /// <summary>
    /// ペナント参加者向け情報の取得を行うコルーチン
    /// </summary>
    private IEnumerator RequestBaseInfoWhenEntryPennant(Action<bool> didEnd)
    {
        // Reset so an earlier failure does not block this run; the three request coroutines share
        // this flag.
        this.bConnectError = false;

        foreach (PennantSeason season in Enum.GetValues(typeof(PennantSeason)))
        {
            var seasonInfo = this.requiredData.SeasonInfo[season];
            // ペナント参加シーズンとして存在しない場合は飛ばし
            if ( seasonInfo.IsEntry == false)
            {
                continue;
            }

            // The three requests run one after another for each season, in enum value order; after
            // a failure, each later one stops at its first check.
            yield return this.StartCoroutine(RequestPennantInfo(seasonInfo));
            yield return this.StartCoroutine(RequestTeamList(seasonInfo));
            yield return this.StartCoroutine(RequestNocheckList(seasonInfo));
        }

        // Reports success only if no request failed in any season.
        didEnd(!this.bConnectError);
    }

    /// <summary>
    /// ペナント情報の取得を行うコルーチン
    /// </summary>
    private IEnumerator RequestPennantInfo(SeasonBaseInfo seasonInfo)
    {
        if (this.bConnectError)
        {
            yield break;
        }

        var request = NetCommand.REQ_API_GET_PENNANT_INFO.ToRequest() as ReqApiGetPennantInfo;
        request.pennant_id = seasonInfo.PennantID;
        request.league = 0;
        request.pennant_num = seasonInfo.SeasonNum;
        var netReq = request.ConnectToServer();
        // Polls once per frame until the request finishes.
        while (netReq.IsConnecting)
        {
            yield return null;
        }

        // An error or a destroyed screen stops all remaining requests through the shared flag.
        if (netReq.Response.IsError || this.IsDestroyed)
        {
            this.bConnectError = true;
            yield break;
        }

        var localRO = new LocalPennantRoc();
        // Deleting before saving keeps only the latest response for this player and season; Delete
        // and SaveLocal pass the same trailing 0, so they address the same entry.
        localRO.Delete(ServerClassCode.RocPennantInfo, this.requiredData.MyID, seasonInfo.SeasonNum, 0);
        var data = netReq.Response.ResultObjectBytes;
        localRO.SaveLocal(data, ServerClassCode.RocPennantInfo, this.requiredData.MyID, seasonInfo.SeasonNum, 0);
    }

    /// <summary>
    /// ペナントチーム一覧の取得を行うコルーチン
    /// </summary>
    private IEnumerator RequestTeamList(SeasonBaseInfo seasonInfo)
    {
        if (this.bConnectError)
        {
            yield break;
        }

        var request = NetCommand.REQ_API_GET_PENNANT_TEAM_LIST.ToRequest() as ReqApiGetPennantTeamList;
        request.pennant_id = seasonInfo.PennantID;
        request.pennant_num = seasonInfo.SeasonNum;
        var netReq = request.ConnectToServer();
        while (netReq.IsConnecting)
        {
            yield return null;
        }

        if (netReq.Response.IsError || this.IsDestroyed)
        {
            this.bConnectError = true;
            yield break;
        }

        var localRO = new LocalPennantRoc();
        // Uses the same delete-then-save replacement as pennant info, keyed by player ID and
        // season number.
        localRO.Delete(ServerClassCode.RocPennantTeamList, this.requiredData.MyID, seasonInfo.SeasonNum);
        var data = netReq.Response.ResultObjectBytes;
        localRO.SaveLocal(data, ServerClassCode.RocPennantTeamList, this.requiredData.MyID, seasonInfo.SeasonNum);
    }

    /// <summary>
    /// ペナント未確認情報リストの取得を行うコルーチン
    /// </summary>
    private IEnumerator RequestNocheckList(SeasonBaseInfo seasonInfo)
    {
        if (this.bConnectError)
        {
            yield break;
        }

        var request = NetCommand.REQ_API_GET_PENNANT_GAME_NOCHECK_LIST.ToRequest() as ReqApiGetPennantGameNocheckList;
        request.pennant_id = seasonInfo.PennantID;
        request.pennant_num = seasonInfo.SeasonNum;
        var netReq = request.ConnectToServer();
        while (netReq.IsConnecting)
        {
            yield return null;
        }

        if (netReq.Response.IsError || this.IsDestroyed)
        {
            this.bConnectError = true;
            yield break;
        }

        var localRO = new LocalPennantRoc();
        // Uses the same delete-then-save replacement, so a season's unchecked list always reflects
        // the latest download.
        localRO.Delete(ServerClassCode.RocPennantNocheckList, this.requiredData.MyID, seasonInfo.SeasonNum);
        var data = netReq.Response.ResultObjectBytes;
        localRO.SaveLocal(data, ServerClassCode.RocPennantNocheckList, this.requiredData.MyID, seasonInfo.SeasonNum);
    }

    /// <summary>
    /// ペナント未参加の画面を表示する
    /// </summary>
    private void GoNotEntry(Action<bool> didEnd)
    {
        //ペナント未参加の場合は、保存してある情報を破棄する。
        try
        {
            // An exception while clearing sets the app's fatal error state and reports failure.
            LocalPennantRoc.ClearAll();
        }
        catch (System.Exception)
        {
            YTSApp.SharedInstance.SetError(YTSApp.ErrorStateType.Fatal, null);
            didEnd(false);
        }

        // The child screen's init result is passed on, and the child is displayed only when init
        // succeeded.
        var sc = this.AddChildScreenController<PennantNoGameSController>();
        sc.OnInit((bSuccess) =>
        {
            didEnd(bSuccess);
            if (bSuccess)
            {
                sc.OnDispStart();
            }
        });
    }

    /// <summary>
    /// 未確認画面を表示する
    /// </summary>
    private void GoNocheck(Action<bool> didEnd)
    {
        var myID = this.requiredData.MyID;
        int curSeasonNum = this.requiredData.SeasonInfo[PennantSeason.Now].SeasonNum;
        // Uses the Before entry's own season number, which is 0 for a season the player did not
        // enter.
        int befSeasonNum = this.requiredData.SeasonInfo[PennantSeason.Before].SeasonNum;

        var localRO = new LocalPennantRoc();
        // A null team list from the store becomes an empty TeamInfoList.
        var teamInfoNow = localRO.GetLocal<RocPennantTeamList>(myID, curSeasonNum);
        var teamInfoBefore = localRO.GetLocal<RocPennantTeamList>(myID, befSeasonNum);
        
        //チーム一覧データ取得
        var teamData = new PennantTeamData(teamInfoNow, teamInfoBefore);

        var sc = AddChildScreenController<Screen_Pennant_MatchList_SController>();
        sc.InitController(this.requiredData, teamData);
        sc.OnInit((bSuccess) =>
        {
            // 古いペナント情報削除
            localRO.ClearLocalRocOutOfRange(myID, curSeasonNum);

            // アップデート直後の未確認情報削除
            localRO.ClearLocalRocWhenTheUpdate(myID, curSeasonNum);
            // Cleanup runs after the child screen finishes init and before didEnd, whatever the
            // result; the update cleanup covers both the current and the preceding season number,
            // e.g. 10 and 9.
            localRO.ClearLocalRocWhenTheUpdate(myID, curSeasonNum - 1);

            didEnd(bSuccess);
            if (bSuccess)
            {
                sc.OnDispStart();
            }
        });
    }

    /// <summary>
    /// 対象ペナントの結果画面を表示する
    /// </summary>
    private void GoResult(Action<bool> didEnd)
    {
        //ローカル情報を取得
        var myID = this.requiredData.MyID;
        int curSeasonNum = this.requiredData.SeasonInfo[PennantSeason.Now].SeasonNum;
        // Here the previous season is taken as current minus one rather than read from the Before
        // entry, e.g. current 10 loads the team list stored under 9.
        int befSeasonNum = curSeasonNum - 1;    // 無制限の場合は同じになるので修正

        var localRO = new LocalPennantRoc();
        var teamInfoNow = localRO.GetLocal<RocPennantTeamList>(myID, curSeasonNum);
        var teamInfoBefore = localRO.GetLocal<RocPennantTeamList>(myID, befSeasonNum);

        //チーム一覧データ取得
        var teamData = new PennantTeamData(teamInfoNow, teamInfoBefore);

        // The main info screen receives the same required data and team data that the match list
        // would.
        var sc = AddChildScreenController<PennantInfoMainSController>();
        sc.InitController(this.requiredData, teamData);
        sc.OnInit((bSuccess) =>
        {
            didEnd(bSuccess);
            if (bSuccess)
            {
                sc.OnDispStart();
            }
        });
    }

    private T AddChildScreenController<T>() where T : MCScreenController
    {
        // Each child gets its own GameObject, parented under this screen with unit scale, so it
        // lives in this screen's hierarchy.
        var screen = new GameObject() { name = "ScreenCtrl" };
        var screenCtrl = screen.AddComponent<T>();
        screenCtrl.transform.parent = this.transform;
        screenCtrl.transform.localScale = Vector3.one;
        return screenCtrl;
    }

    /// <summary>
    /// Only starts the main BGM; each child screen is displayed by its own OnDispStart call during
    /// init.
    /// </summary>
    public override void OnDispStart()
    {

        //bgm
        YTSSoundControl.SharedInstance.PlayBGM(YTSSoundClip.BGM_Main,true);
       
    }
}
