/*
 * Drives the secret scout screen from setup to leaving it. One of the Init methods fills
 * m_dataList. OnInit then loads the atlas and the top images, and OnDispStart releases Start,
 * which builds the HUD and the top screen. When the top screen reports an executed scout through
 * DidExec, the shown screen is replaced in turn by the effect, then a fail, single or multi
 * result, then, when friends apply, the friend screen, and finally a thanks-message dialog before
 * WillGoNextSceneDelegate is asked to move on. Every step after OnInit reads m_dataList[0], so
 * OnInit refuses an empty list.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using MeldavelMC.Unity.Net;

using PELDETRO;
using PELDETRO.Net;

public class SecretScoutSController : MCScreenController {
    /// <summary>
    /// Called by DidTapEnd with a callback; if the callback gets true, the controller destroys
    /// itself and shows the Dock again. If no delegate is set, DidTapEnd does nothing.
    /// </summary>
    public Action<Action<bool>> WillGoNextSceneDelegate;

    /*  共通 */
    bool m_bInitEnd;
    /// <summary>
    /// Stays alive across the flow and is hidden rather than destroyed while effect and friend
    /// screens are up.
    /// </summary>
    MCSimpleView m_viewHUD;
    /// <summary>
    /// The one child screen shown at a time; each step destroys it before creating the next, and
    /// Dispose destroys whatever is left.
    /// </summary>
    GameObject m_nowScreen;

    PELDETRO.SecretScoutData[] m_dataList;
    /// <summary>
    /// Number of matching presents before the MULTI_MAX_NUM cap; 0 in single mode. It is handed to
    /// the top screen with the list.
    /// </summary>
    int m_multiTotalCount;

    #region for Single
    /// <summary>
    /// Single mode, mission source: must run before OnInit, which fails on an empty list.
    /// </summary>
    public void InitFromMission(int scoutID) {
        m_dataList = new PELDETRO.SecretScoutData[] {
            PELDETRO.SecretScoutData.CreateFromMission(scoutID)
        };
        m_multiTotalCount = 0;
    }
    public void InitFromPresentItem(PresentItem item) {
        m_dataList = new PELDETRO.SecretScoutData[] {
            PELDETRO.SecretScoutData.CreateFromPresent(item)
        };
        m_multiTotalCount = 0;
    }
    #endregion

    #region for Multi
    /// <summary>
    /// Read from params on every access, so it caps the list with the current setting.
    /// </summary>
    int MULTI_MAX_NUM {
        get{ return YTSParams.GetParamControl().presentbox_scout_all_count; }
    }

    /// <summary>
    /// Keeps only presents whose ID equals targetScoutID and leaves the fields untouched when none
    /// match. Example: 7 matches and a cap of 5 give m_multiTotalCount 7 and five data entries,
    /// taken in list order.
    /// </summary>
    public bool InitFromPresentItems(PresentItem[] list, UInt64 targetScoutID) {
        //早押しの結果から
        var validList = list.Where(i => i.ID == targetScoutID);
        if(validList.Count() <= 0) {
            Debug.LogError("[SecretScoutSController] ERROR : no ID in list");
            return false;
        }

        m_multiTotalCount = validList.Count();
        m_dataList = validList.Take(MULTI_MAX_NUM).Select(i => PELDETRO.SecretScoutData.CreateFromPresent(i)).ToArray();
        return true;
    }

    #endregion

    //リソース解放
    public override void Dispose() {
        // Undoes what Start and OnDispStart set up: the shown screen, the HUD sync subscription,
        // the hidden Dock and the validation hook.
        if(m_nowScreen != null) {
            UnityEngine.Object.Destroy(m_nowScreen);
            m_nowScreen = null;
        }

        RocPlayerSync.DidChangeEvent -= UpdateHUD;

        if(Dock.SharedInstance != null) {
            Dock.SharedInstance.IsVisible = true;
        }
        Dialog_NeedRegist.IsGoToValidate = null;

        base.Dispose();
    }


    void Awake() {
        m_bInitEnd = false;
    }
    
    //準備
    public override void  OnInit(Action<bool> didEnd) {
        //データがちゃんと渡ってきてれば正常
        if(m_dataList == null || m_dataList.Length <= 0) {
            didEnd(false);
            return;
        }
        // Keeps the loading indicator locked until both the atlas and the top images finish; each
        // path clears the lock, the image path even when the controller is already destroyed.
        View_NowLoading.SharedInstance.IsVisibleLock = true;
		YTSApp.SharedInstance.PartsAssets.ClearMemCache();
		YTSApp.SharedInstance.PartsAssets.LoadAtlas(PartsAssetBundleType.SecretScout, (bool bError) => {
            if(IsDestroyed) { return; }

            if(bError) {
                View_NowLoading.SharedInstance.IsVisibleLock = false;
                didEnd(false);
            } else {
                var mgr = YTSApp.SharedInstance.SecretScoutTextureManager;
                // Only the first entry's ScoutID decides which top images are fetched.
                StartCoroutine(mgr.DownloadImgsTopScoutFile(m_dataList[0].ScoutID, (bool bSuccessTex) => {
                    View_NowLoading.SharedInstance.IsVisibleLock = false;
                    if(IsDestroyed) { return; }
                    didEnd(!bError);   
                }));
            }
        });
    }

    //表示できるようになた
    public override void OnDispStart() {
        // Lets the registration dialog ask this controller whether to continue; cleared in
        // Dispose.
        Dialog_NeedRegist.IsGoToValidate = IsGoToMainRegistValidate;
        m_bInitEnd = true;
    }

    //エントリポイント
    IEnumerator Start() {
        // Start can run before display begins, so it waits for OnDispStart before building
        // anything.
        while(m_bInitEnd == false) { yield return null; }

        YTSSoundControl.SharedInstance.PlayBGM(YTSSoundClip.BGM_Main, true);
        // Stays hidden until Dispose or DidTapEnd shows it again.
        Dock.SharedInstance.IsVisible = false;

        // Create HUD
        GameObject prefab = Resources.Load("_SecretScout/View_SecretScout_HUD", typeof(GameObject)) as GameObject;
        m_viewHUD = MCUIManager.CreateChild(gameObject, prefab).GetComponent<MCSimpleView>();

        // The footer is only kept for present-box scouts.
        if(!m_dataList[0].IsFromPresentBox) { //提案ではミッション経由なのでボタンは出さない
            m_viewHUD.GetComponentInChildren<View_BottomFooter>().IsVisible = false;
        }

        //所持Ycは随時リアルタイム更新欲しいよネ？　
        RocPlayerSync.DidChangeEvent += UpdateHUD;
        // First fill; afterwards each RocPlayerSync change refreshes the Yc label.
        UpdateHUD();


        //旅ガチャトップ
        prefab = Resources.Load("_SecretScout/_Top/Screen_SecretScoutTop", typeof(GameObject)) as GameObject;
        m_nowScreen = MCUIManager.CreateChild(gameObject, prefab);
        // DidExec is the path back into this controller once the top screen runs a scout.
        m_nowScreen.GetComponent<Screen_SecretScout_Top>().Init(m_dataList, m_multiTotalCount,  DidExec);
    }


    void UpdateHUD(RocPlayerSync ro = null) {
        m_viewHUD.InitLabel();
        // "#,0" groups thousands with no decimals, e.g. 1234567 becomes "1,234,567" with a comma
        // separator.
        m_viewHUD.Labels["PGM_YCNum"].text = YTSApp.SharedInstance.MyUser.Info.Static.Yc.ToString("#,0");
    }




    //起動実行
    void DidExec(RocExecSpecialScout ro) {
        // Kept for the effect, the result screens, SuccessEnd and SendMessageToFriend, which all
        // read it later.
        m_execRO = ro;
        StartCoroutine(PlayExecEffect());
    }


    // [演出] データ待ち状態
    RocExecSpecialScout m_execRO;
    /// <summary>
    /// Hides the HUD and removes the top screen, then waits two frames so Destroy has taken effect
    /// before the effect screen is created. When the effect ends, the result decides the next
    /// screen: a single result is switched on its type, several results show the fail screen only
    /// if all failed, otherwise the multi screen.
    /// </summary>
    IEnumerator PlayExecEffect() {
        // サーバから結果が帰ってくるまで待つ　演出見せるかどうかは来てから考えよう(見せない設定できるし)
        //後で描画しなおすのでHUDとTopは見えないようにしておく
        m_viewHUD.gameObject.SetActive(false);
        if(m_nowScreen != null) {
            UnityEngine.Object.Destroy(m_nowScreen);
            m_nowScreen = null;
        }
        yield return null;
        yield return null;
        m_nowScreen = MCUIManager.CreateChild(gameObject,
                                              Resources.Load("_SecretScout/_Effect/Screen_SecretScout_Effect") as GameObject);
        m_nowScreen.GetComponent<Screen_SecretScout_Effect>().Init(m_execRO, () => {
            //演出を消す
            UnityEngine.Object.Destroy(m_nowScreen);
            m_nowScreen = null;

            if(m_execRO.ResultType.Length <= 1) {
                switch(m_execRO.ResTypeList[0]) {
                case PELDETRO.SecretScout.ResultType.Fail:
                    //ガチャ失敗です
                    DispScreenFail();
                    break;
                case PELDETRO.SecretScout.ResultType.Card:
                    //カードゲット
                    DispScreenSuccessOne(new PELDETRO.OwnPlayerCard(m_execRO.CardList[0]));
                    break;
                case PELDETRO.SecretScout.ResultType.PresentBox:
                    //カードゲット
                    DispScreenSuccessOne(new PELDETRO.OwnPlayerCard(m_execRO.PresentList[0]));
                    break;
                }
            } else if(m_execRO.IsAllFail) {
                DispScreenFail();
            } else {
                DispScreenSuccessMulti();
            }
        });
    }

    //残念賞
    public void DispScreenFail() {
        // The button calls FailEnd by name on this gameObject, so that method name must stay as
        // is.
        GameObject prefab = Resources.Load("_SecretScout/_Result/Screen_SecretScout_Fail", typeof(GameObject)) as GameObject;
        var view = MCUIManager.CreateChild(gameObject, prefab).GetComponent<MCSimpleView>();
        view.InitButton();
        view.Buttons["TapButton"].target = gameObject;
        view.Buttons["TapButton"].functionName = "FailEnd";
        m_nowScreen = view.gameObject;
    }
    /// <summary>
    /// A failed scout skips the friend screen and goes straight to the thanks step.
    /// </summary>
    void FailEnd() {
        SendMessageToFriend();
    }

    //成功
    public void DispScreenSuccessOne(PELDETRO.OwnPlayerCard player) {
        GameObject prefab = Resources.Load("_SecretScout/_Result/Screen_SecretScout_Success", typeof(GameObject)) as GameObject;
        m_nowScreen = MCUIManager.CreateChild(gameObject, prefab);
        // The success screen's completion callback continues into SuccessEnd.
        m_nowScreen.GetComponent<Screen_SecretScout_Success>().Init(player, () => StartCoroutine(SuccessEnd()));
    }
    void DispScreenSuccessMulti() {
        GameObject prefab = Resources.Load("_SecretScout/_Result/Screen_SecretScoutResult_Multi") as GameObject;
        m_nowScreen = MCUIManager.CreateChild(gameObject, prefab);
        m_nowScreen.GetComponent<Screen_SecretScoutResult_Multi>().Init(m_execRO, () => {
            // Input stays locked until SuccessEnd releases it, which it does on both of its paths.
            MCUIManager.SharedInstance.LockInput = true;
            StartCoroutine(SuccessEnd());
        });
    }

    /// <summary>
    /// Reads the friend list cached from the execute-scout response; the "as" cast leaves friend_ro
    /// null if that entry is not a RocFriendInfoList.
    /// </summary>
    IEnumerator SuccessEnd() {
        //カードゲット成功なら教えてあげよう
        var friend_ro = YTSNetManager.SharedInstance.NetCaches[NetCommand.REQ_API_EXEC_SPECIAL_SCOUT]
                        .Find(i => i.Key == ServerClassCode.RocFriendInfoList).Value as RocFriendInfoList;

        //フレンドいないならそのまま終　実質フレンドがいるかは解放した？　してない？　の判定
        //ピックアップガチャはフレンドが関係ないため動かない
        if(friend_ro == null || friend_ro.FriendCount <= 0 || m_dataList[0].IsDistribute == false) {
            // No friend list, zero friends or a non-distributed scout skip the friend screen.
            SendMessageToFriend();
            MCUIManager.SharedInstance.LockInput = false;
            yield break;
        }

        m_viewHUD.gameObject.SetActive(false);

        // The result screen is removed and one frame passes before the friend screen is created.
        UnityEngine.Object.Destroy(m_nowScreen);
        m_nowScreen = null;
        yield return null;


        GameObject prefab = Resources.Load("_SecretScout/Screen_SecretScout_Friend", typeof(GameObject)) as GameObject;
        m_nowScreen = MCUIManager.CreateChild(gameObject, prefab);
        // The friend screen gets the success count and calls SendMessageToFriend when it ends.
        m_nowScreen.GetComponent<Screen_SecretScout_Friend>().Init(m_dataList[0], m_execRO.SuccessNum, SendMessageToFriend);

        MCUIManager.SharedInstance.LockInput = false;
    }


    //感謝の言葉
    void SendMessageToFriend() {
        // Mission-sourced data has no sender to thank.
        if(m_dataList[0].IsFromPresentBox == false) {
            //提案では贈り物ないので処理スルー
            DidTapEnd();
            return;
        }

        Dialog_SendMsg_Input dlg;
        // With several presents, only successful scouts sent by a player, not the system, get a
        // message; if none remain, the flow ends at once.
        if(1 < m_dataList.Length) {
            //複数なら
            var targetIDs = m_execRO.GetSuccessScoutData(m_dataList).Where(i => i.PresentItem.IsSenderSystem == false).Select(i => i.PresentItem.SendPlayerID);
            if(targetIDs.Count() <= 0) {
                DidTapEnd();
                return;
            }
            dlg = Dialog_SendMsg_Input.Open(targetIDs.ToArray(), "MESSAGEBOARD_Thanks_All");
        } else {
            if(m_dataList[0].PresentItem.IsSenderSystem) {  //送信者が運営な場合は送信できない
                DidTapEnd();
                return;
            }
            var targetPlayerID = m_dataList[0].PresentItem.SendPlayerID;
            var name = m_dataList[0].PresentItem.SenderName;
            dlg = Dialog_SendMsg_Input.Open(targetPlayerID, name, "MESSAGEBOARD_Thanks");
        }
        // Sending and cancelling both lead to DidTapEnd, so the screen closes either way.
        dlg.DefaultMessage = Localization.instance["SECRETSCOUT_DEFAULT_THANKS"];
        dlg.DidEndSuccess += DidTapEnd;
        dlg.DidEndCancel += DidTapEnd;
    }

    void DidTapEnd() {
        if(WillGoNextSceneDelegate != null) {
            WillGoNextSceneDelegate((bool bSuccess) => {
                // Destroys itself only when the next scene accepted the move and nothing destroyed
                // it meanwhile.
                if(bSuccess && IsDestroyed == false) {
                    UnityEngine.Object.Destroy(gameObject);
			        Dock.SharedInstance.IsVisible = true;
                }
            });
        }
    }


    /// <summary>
    /// Present-box scouts pass at once. Mission-sourced scouts first send an add-special-scout
    /// request for the first entry's ScoutID and pass only if it succeeds and the controller is
    /// still alive.
    /// </summary>
    void IsGoToMainRegistValidate(Action<bool> callback) {
        if(m_dataList[0].IsFromPresentBox) {
            callback(true);
        } else {
            var param = NetCommand.REQ_API_ADD_SPECIAL_SCOUT.ToRequest() as ReqApiAddSpecialScout;
            param.scout_id = m_dataList[0].ScoutID;

            //提案はボタン押された時にrequestかける。
            param.ConnectToServer((NetResponse res) => {
                callback(IsDestroyed == false && res.IsError == false);
            });
        }
    }

}
