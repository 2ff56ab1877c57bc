/*
 * Screen controller for my page. OnInit runs a chain of server requests, each started from the
 * previous one's callback. It reports through didEndEx once the page atlas has loaded, and the
 * loading indicator is locked visible for the whole chain. OnDispStart plays the main music and
 * releases Start, which builds the main screen and attaches the tutorial or notice controller that
 * runs the popups that follow.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using PELDETRO;
using PELDETRO.Net;

public class MypageSController : MCScreenController
{

    /// <summary>
    /// Set by OnDispStart; Start waits on it before building the screen.
    /// </summary>
    bool m_bDispStart = false;
    Screen_MyPage m_screen = null;

    public override void Dispose()
    {
        m_screen = null;
        base.Dispose();
    }

    /// <summary>
    /// Request order: player async, then the card list (only when the player's condition changed),
    /// pennant card records, ad banners, event login bonus info, various results, and finally the
    /// pennant id unless a pennant is already entered. A failure calls didEnd(false), which
    /// releases the loading lock and reports failure. Success clears the parts memory cache and
    /// loads the my-page atlas before reporting.
    /// </summary>
    public override void OnInit(Action<bool> didEndEx)
    {
        View_NowLoading.SharedInstance.IsVisibleLock = true;

        AppLogger.Write("[MypageSController] : OnInit");
        Action<bool> didEnd = delegate(bool bSuccess) {
            if (!bSuccess)
            {
                View_NowLoading.SharedInstance.IsVisibleLock = false;
                didEndEx(false);
                return;
            }
            YTSApp.SharedInstance.PartsAssets.ClearMemCache();
            YTSApp.SharedInstance.PartsAssets.LoadAtlas(PartsAssetBundleType.MyPage, delegate(bool bError) {
                View_NowLoading.SharedInstance.IsVisibleLock = false;
                didEndEx(!bError);
            });
        };

        var reqPlayer = NetCommandExtension.ToRequest(NetCommand.REQ_API_GET_PLAYER_ASYNC);
        reqPlayer.ConnectToServer(delegate(NetResponse res) {
            // If the controller was destroyed in the meantime, the chain stops here without
            // calling didEndEx and only releases the loading lock.
            if(IsDestroyed == true)
            {
                View_NowLoading.SharedInstance.IsVisibleLock = false;
                return;
            }
            if (res.IsError)
            {
                didEnd(false);
                return;
            }
            // Takes the RocPlayerAsync entry from the response results; its condition flag picks
            // the next request.
            var pair = res.ResultObjects.Find(i => i.Key == ServerClassCode.RocPlayerAsync);
            var ro = pair.Value as RocPlayerAsync;
            if (ro.IsConditionChange > 0)
            { //自分の持ちカードリストを取る
                ConnectGetCardList(didEnd);
            }
            else
            {
                ConnectGetCardRecord(didEnd);
            }
        });
    }

    void ConnectGetCardList(Action<bool> didEnd)
    {
        var reqCardList = NetCommandExtension.ToRequest(NetCommand.REQ_API_GET_CARD_LIST);
        reqCardList.ConnectToServer(delegate(NetResponse res) {
            if(IsDestroyed == true)
            {
                View_NowLoading.SharedInstance.IsVisibleLock = false;
                return;
            }
            if (res.IsError)
            {
                didEnd(false);
                return;
            }
            ConnectGetCardRecord(didEnd);
        });
    }

    void ConnectGetCardRecord(Action<bool> didEnd)
    {
        var cards = YTSApp.SharedInstance.MyUser.CardList.List;
        int playerID = YTSApp.SharedInstance.MyUser.Info.Static.PlayerId;
        PlayerPennantRecordHelper.Request(playerID, cards, (bool isSuccess) =>
            {
                if(IsDestroyed == true)
                {
                    View_NowLoading.SharedInstance.IsVisibleLock = false;
                    return;
                }
                if(isSuccess == false)
                {
                    didEnd(false);
                    return;
                }
            
                RocPennantCardInfo netPenantCardList = YTSNetManager.SharedInstance.NetCaches[ServerClassCode.RocPennantCardInfo] as RocPennantCardInfo;
                // Records are paired with cards by index, so the cached PennantCardList must be in
                // the same order as the card array and at least as long.
                for(int i = 0; i < cards.Length; i++)
                {
                    cards[i].UpdateFrom(netPenantCardList.PennantCardList[i]);
                }
            
                //this must when the pennant record has been fetched.
                //  so is put at here for safe.
                ConnectGetAdBannerList(didEnd);
            });
    }

    void ConnectGetAdBannerList(Action<bool> didEnd)
    {
        var reqAdBannerList = NetCommandExtension.ToRequest(NetCommand.REQ_API_GET_AD_BANNER_LIST);
        reqAdBannerList.ConnectToServer(delegate(NetResponse res) {
            // Unlike the other steps, a destroyed controller here also reports failure. An error
            // response does not stop the chain.
            if (IsDestroyed == true)
            {
                View_NowLoading.SharedInstance.IsVisibleLock = false;
                didEnd(false);
                return;
            }
            ConnectGetEventLoginBonusInfo(didEnd);
        });
    }

    void ConnectGetEventLoginBonusInfo(Action<bool> didEnd)
    {
        // In the tutorial, while Tutorial.Count is 8 or less, the event login bonus request is
        // skipped. For example, a count of 5 skips it and a count of 9 sends it.
        if (YTSApp.SharedInstance.IsTutorial && YTSApp.SharedInstance.Tutorial.Count <= 8)
        {
            //イベントログボチュートリアルは1週目のみ
            ConnectGetvariousResultInfo(didEnd);
            return;
        }

        ReqApiLoginBonusGetInfo reqEventLoginBonusInfo = NetCommandExtension.ToRequest(NetCommand.REQ_API_LOGIN_BONUS_GET_INFO) as ReqApiLoginBonusGetInfo;
        reqEventLoginBonusInfo.is_limited_day = (int)YTSEventLoginBonusStateType.Open;
        reqEventLoginBonusInfo.ConnectToServer(delegate (NetResponse res) {
            if (IsDestroyed == true)
            {
                View_NowLoading.SharedInstance.IsVisibleLock = false;
                return;
            }
            if (res.IsError)
            {
                View_NowLoading.SharedInstance.IsVisibleLock = false;
                didEnd(false);
                return;
            }
            ConnectGetvariousResultInfo(didEnd);
        });
    }

    void ConnectGetvariousResultInfo(Action<bool> didEnd)
    {
        // Various results are requested only when the player flag is non-zero.
        bool bIsCallingFlg = YTSApp.SharedInstance.MyUser.Info.Dynamic.VariousResultFlg == 0 ? false : true;
        if (!bIsCallingFlg)
        {
            CheckPennantClass(didEnd);
            return;
        }
        var reqVariousResult = NetCommandExtension.ToRequest(NetCommand.REQ_API_GET_VARIOUS_RESULT);
        reqVariousResult.ConnectToServer(delegate(NetResponse res) {
            if (IsDestroyed == true)
            {
                View_NowLoading.SharedInstance.IsVisibleLock = false;
                return;
            }
            if (res.IsError)
            {
                View_NowLoading.SharedInstance.IsVisibleLock = false;
                didEnd(false);
                return;
            }
            CheckPennantClass(didEnd);
        }); 
    }

    void CheckPennantClass(Action<bool> didEnd)
    {
        // If a pennant is already entered and the player is not in the tutorial, nothing more is
        // fetched and the chain succeeds.
        if (PennantHelper.IsEntryPennant() && ! YTSApp.SharedInstance.IsTutorial)
        {
            didEnd(true);
        }
        else
        {
            ConnectGetPennantInfo(didEnd);
        }
    }

    void ConnectGetPennantInfo(Action<bool> didEnd)
    {
        var reqGetPennantId = NetCommandExtension.ToRequest(NetCommand.REQ_API_GET_PENNANT_ID);
        reqGetPennantId.ConnectToServer(delegate(NetResponse res) {
            if(IsDestroyed == true)
            {
                View_NowLoading.SharedInstance.IsVisibleLock = false;
                return;
            }
            // Reports success exactly when the pennant id request did not return an error.
            didEnd(!res.IsError);
        });
    }

    public override void OnDispStart()
    {
        AppLogger.Write("[MypageSController] : OnDispStart");
        YTSSoundControl.SharedInstance.PlayBGM(YTSSoundClip.BGM_Main, true);
        m_bDispStart = true;
        Dock.SharedInstance.EnableAlwaysOpen(true);
    }

    /// <summary>
    /// Waits for OnDispStart, instantiates the main screen from resources and waits for it to
    /// finish initialising. It then hands over to the tutorial controller during the tutorial, or
    /// to the notice controller otherwise.
    /// </summary>
    IEnumerator Start()
    {
        while (!m_bDispStart)
        {
            yield return null;
        }

        MCUIManager.SharedInstance.LockInput = true;

        Dock.SharedInstance.IsVisible = true;

        GameObject obj = Instantiate(Resources.Load("_Mypage/Screen_MypageMain")) as GameObject;
        MCUIManager.AddChild(gameObject, obj);

        m_screen = obj.GetComponent<Screen_MyPage>();
        while (!m_screen.IsInitEnd)
        {
            yield return null;
        }

        if (YTSApp.SharedInstance.IsTutorial)//チュートリアル再表示
        {
            m_screen.gameObject.AddComponent<MypageTutorialSController>().Init(m_screen);
        }
        else
        {//通常時
            m_screen.gameObject.AddComponent<MypageNoticeSController>().Init(m_screen);
        }

        MCUIManager.SharedInstance.LockInput = false;
    }



}
