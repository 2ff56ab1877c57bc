/*
 * Runs the quest screen. OnInit creates the shared SecretaryWishData, advances progress while
 * still in the introduction stage, and fetches the first quest list; OnDispStart then sets up the
 * menu and HUD and creates the screen for the current category. A category change raised through
 * the data's DidChangeCategory event fetches that category's first page and replaces the screen.
 * For event lists, each successful response also refreshes the local event data that the event
 * screen reads for its new badges.
 */
using UnityEngine;
using System.Collections;
using PELDETRO;
using PELDETRO.SecretaryWish;
using PELDETRO.Net;

/// <summary>
/// おしごと
/// </summary>
public class SecretaryWishSController : MCScreenController
{
    /// <summary>
    /// おねがい事メニュー
    /// </summary>
    private View_SecretaryWish_Menu viewMenu = null;
    public View_SecretaryWish_Menu ViewMenu
    {
        get { return viewMenu; }
    }

    /// <summary>
    /// おねがい事HUD
    /// </summary>
    private View_SecretaryWish_HUD viewHud = null;
    public View_SecretaryWish_HUD ViewHUD
    {
        get { return viewHud; }
    }

    /// <summary>
    /// 秘書おねがい事操作共通部分
    /// </summary>
    private SecretaryWishData commonData = null;

    /// <summary>
    /// 生成している画面
    /// </summary>
    private GameObject nowScreen;

    public override void Dispose()
    {
        if (commonData != null)
        {
            // This removes the handler added in OnInit.
            commonData.DidChangeCategory -= ChangeCategory;
        }
        base.Dispose();
    }

    /// <summary>
    /// 初期化(メインシーンから)
    /// </summary>
    public override void OnInit(System.Action<bool> didEnd)
    {
        // データ作成
        commonData = new SecretaryWishData();
        commonData.DidChangeCategory += ChangeCategory;

        // 全リスト取得
        if (SecretaryWishHelper.CurrentQuestProgress == QuestProgress.Introduction)
        {
            SecretaryWishHelper.RequestUpdateProgress(isSuccess =>
            {
                // Init fails here only when the controller is destroyed and the progress update
                // failed; otherwise the list is requested.
                if (IsDestroyed && !isSuccess)
                {
                    didEnd(false);
                    return;
                }
                RequestQuestList(didEnd);
            });
        }
        else
        {
            RequestQuestList(didEnd);
        }
    }

    /// <summary>
    /// おねがい事リスト取得リクエスト
    /// </summary>
    /// <param name="didEnd"></param>
    private void RequestQuestList(System.Action <bool> didEnd)
    {
        var req = commonData.ToRequest();
        Request(req, (bool isSuccess) =>
        {
            didEnd(isSuccess);
        });
    }

    /// <summary>
    /// おねがい事取得リクエスト
    /// </summary>
    /// <param name="req">リクエスト用データ</param>
    /// <param name="didEnd">リクエスト終了後処理</param>
    private void Request(ReqApiGetQuestList req, System.Action<bool> didEnd)
    {
        // リクエスト実行
        req.ConnectToServer((res) =>
        {
            // A response that arrives after the controller is destroyed counts as a failure.
            bool isSuccess = !(IsDestroyed || res.IsError);
            if (isSuccess
                && req.list_type == (int)QuestCategory.Event)
            {
                var eventList = YTSNetManager.SharedInstance.NetCaches[ServerClassCode.RocGetQuestList] as RocGetQuestList;
                if (eventList == null)
                {
                    // didEnd(false) is deferred until the error dialog calls back.
                    YTSNetManager.DispInvalidROErrorDialog(() =>
                    {
                        didEnd(false);
                    });
                    return;
                }
                // ローカルデータ更新
                commonData.LocalEventData.UpdateFrom(eventList);
            }
            didEnd(isSuccess);
        });
    }

    /// <summary>
    /// 画面生成
    /// </summary>
    public override void OnDispStart()
    {
        StartCoroutine(InitDispProc());
    }

    /// <summary>
    /// 画面生成
    /// </summary>
    private IEnumerator InitDispProc()
    {
        // The menu and HUD are found in the scene, not created; both must finish Init before the
        // first screen is built.
        viewMenu = FindObjectOfType(typeof(View_SecretaryWish_Menu)) as View_SecretaryWish_Menu;
        viewMenu.Init(commonData);

        viewHud = FindObjectOfType(typeof(View_SecretaryWish_HUD)) as View_SecretaryWish_HUD;
        viewHud.Init();

        // 完了まで待つ
        while (!ViewMenu.IsInit || !ViewHUD.IsInit)
        {
            yield return null;
        }

        // 初期画面
        ChangeScreen(commonData.Category);
    }

    /// <summary>
    /// カテゴリーの変更
    /// </summary>
    /// <param name="newCategory">新しいカテゴリー</param>
    /// <param name="didRequest">リクエスト終了後処理</param>
    private void ChangeCategory(QuestCategory newCategory, System.Action<bool> didRequest)
    {
        // リクエスト
        var req = commonData.ToRequest(newCategory, 0);
        // The request asks for page 0 of the new category.
        Request(req, (bool isSuccess) =>
        {
            // The callback runs before the screen is replaced, and the screen is replaced only on
            // success.
            didRequest(isSuccess);
            if (isSuccess)
            {
                ChangeScreen(commonData.Category);
            }
        });

    }

    /// <summary>
    /// 画面の変更
    /// </summary>
    private void ChangeScreen(QuestCategory newCategory)
    {
        // 前の画面があるなら破棄しておく
        if (nowScreen != null)
        {
            // Only one screen exists at a time, so the old one is destroyed first.
            Destroy(nowScreen);
            nowScreen = null;
        }

        switch (newCategory)
        {
            case QuestCategory.Normal:
            // Normal and Achieved share one prefab and screen class; what differs between them
            // comes from commonData.
            case QuestCategory.Achieved:
                nowScreen = MCUIManager.CreateChild(
                    GameObject.FindWithTag("ScreenAnchor"),
                    Resources.Load("_SecretaryWish/Screen_SecretaryWish") as GameObject);
                nowScreen.GetComponent<Screen_SecretaryWishNormal>().Init(commonData);
                break;

            case QuestCategory.Event:
                nowScreen = MCUIManager.CreateChild(
                    GameObject.FindWithTag("ScreenAnchor"),
                    Resources.Load("_SecretaryWish/Screen_SecretaryWish_Event") as GameObject);
                nowScreen.GetComponent<Screen_SecretaryWishEvent>().Init(commonData);
                break;
        }
    }
}
