/*
 * Shows one page of the raid ranking, either by contribution or by EP, with a page-skip control, a
 * today switch for the contribution ranking and an attention panel for empty results. Init must be
 * called before Start can go on; Start then reads the cached ranking response and draws it through
 * UpdateDisp. Every page, day, filter or own-rank change clones m_pageInfo, edits the clone and
 * passes it to UpdateConnect. UpdateConnect adopts the clone and the new response only after
 * CheckUpdateRO accepts them, then redraws. Update watches the EP ranking and forces a switch to
 * contribution once the raid and its delay period have both ended.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using PELDETRO;
using PELDETRO.OwnerVersus;
using PELDETRO.Net;
using PELDETRO.Raid;
using RankBonus = PELDETRO.RankBonus;


/////////////////////////////////////////////////////////////////////
/// レイドランキング画面
/////////////////////////////////////////////////////////////////////
public class Screen_RaidRanking : MCView, IViewReloadable
{
    #region フィールド
    // 1ページの表示項目数
    public const int ITEM_NUM_IN_PAGE = 10;


    /////////////////////////////////////////////////////////////////
    // デザイン要素
    /////////////////////////////////////////////////////////////////
    /// <summary>リストビューコンポーネント </summary>
    public UIList List;

    /// <summary>日スイッチ</summary>
    public UISwitch DaySwitch;

    /// <summary>注意パネル</summary>
    public GameObject AttentionPanelRoot;


    /////////////////////////////////////////////////////////////////
    // メンバー
    /////////////////////////////////////////////////////////////////
    /// <summary>リスト項目プレファブ</summary>
    private GameObject m_listItemPrefab;

    /// <summary>リスト項目プレファブ（自分）</summary>
    private GameObject m_listItemOwnPrefab;

    /// <summary>ページスキップ</summary>
    private View_ListItem_PageSkip m_pageSkip;

    /// <summary>フィルター選択ビュー</summary>
    private View_DialogStringSelector m_dialogFilter;

    // サーバー応答オブジェクト
    private RocRaidRankingInfoList m_ro;

    // ページ情報
    private RaidRankingPageInfo m_pageInfo;

    // ランキング取得エラーダイアログ
    private bool m_bDispErrorDialog;

    // レイド画面共有データ
    private PELDETRO.Raid.RaidScreen m_screenData;

    // リクエスト失敗時の戻し用
    private int m_prevPageIndex;
    #endregion


    ///////////////////////////////////////////////////////////////////
    /// 廃棄
    ///////////////////////////////////////////////////////////////////
    protected override void OnDestroy()
    {
        // The page skip is created by this screen in Start, so it is unhooked and destroyed here
        // together with the screen.
        if (m_pageSkip != null)
        {
            m_pageSkip.DidChangeEvent -= DidChangePage;
            Destroy(m_pageSkip.gameObject);
            m_pageSkip = null;
        }

        // Undoes the subscription made in Start.
        this.DaySwitch.DidChangeEvent -= this.DidChangeDay;

        base.OnDestroy();
    }

    ///////////////////////////////////////////////////////////////////
    // 開始した直後の処理
    ///////////////////////////////////////////////////////////////////
    void Awake()
    {
        // Stays hidden until UpdateDisp finds an empty result or one that holds only the player.
        this.AttentionPanelRoot.SetActive(false);
    }

    ///////////////////////////////////////////////////////////////////
    // 初期化
    ///////////////////////////////////////////////////////////////////
    public void Init(PELDETRO.Raid.RaidScreen screenData, RaidRankingPageInfo pageInfo)
    {
        // Start polls m_screenData every frame, so nothing is drawn until this has been called;
        // pageInfo must also be set, since Start reads it right away.
        m_screenData = screenData;
        m_pageInfo = pageInfo;
    }

    ///////////////////////////////////////////////////////////////////
    /// フレーム開始直前
    ///////////////////////////////////////////////////////////////////
    IEnumerator Start()
    {
        while (m_screenData == null)
        {
            yield return null;
        }
        InitInternalLabel();
        InitInternalButton();

        this.DaySwitch.Switch(m_pageInfo.IsToday, true);
        this.DaySwitch.DidChangeEvent += DidChangeDay;

        // ページスキップの作成
        m_pageSkip = View_ListItem_Raid_PageSkip.Create();
        // Created once per screen; every later UpdateDisp reuses this same instance.
        m_pageSkip.DidChangeEvent += DidChangePage;

        // The first response comes from the network cache rather than from a new request.
        // UpdateDisp dereferences m_ro, so the cache must already hold a RocRaidRankingInfoList.
        m_ro= YTSNetManager.SharedInstance.NetCaches[ServerClassCode.RocRaidRankingInfoList] as RocRaidRankingInfoList;

        this.UpdateDisp();
    }

    ///////////////////////////////////////////////////////////////////
    // 表示生成
    ///////////////////////////////////////////////////////////////////
    void UpdateDisp()
    {
        // フィルター表示
        Labels["PGM_Sort"].text = m_pageInfo.Filter.ToName();

        // フィルターボタン
        Buttons["SortButton"].GetComponent<UIButton>().enabled = RaidScreen.IsRaidEventTime || RaidScreen.IsRaidEventDelayTime;

        // 日付表示
        this.DaySwitch.gameObject.SetActive(m_pageInfo.Filter == RaidRankingPageInfo.FilterType.Contribution);

        // ページ数表示
        if (m_pageSkip != null)
        {
            // ページ情報を変更する
            m_pageSkip.Init(ITEM_NUM_IN_PAGE * m_ro.TotalNumPage, m_ro.NumPage - 1);
            // リストからページ変更項目除去
            List.Items.Remove(m_pageSkip.GetComponent<UIListItem>());
        }

        // リストクリア
        List.ClearItems(true);
        // The page skip was taken out of List.Items above, so it is not among the items being
        // cleared. AddListItem puts it back at the end, unless an attention panel ends the method
        // early.
        List.Reposition(true);

        // レスポンスに取得情報が０件の場合
        if (m_ro.RaidRankingInfoList.Length <= 0)
        {
            // With no entries the list stays empty, the page skip is not re-added, and
            // m_prevPageIndex keeps its earlier value.
            SetAttentionPanelToNoUser();
            return;
        }
        // ユーザーが１人だけで自分自身の場合
        if (m_ro.NumPage == 1 && m_ro.RaidRankingInfoList.Length == 1 && m_ro.RaidRankingInfoList[0].PlayerId == YTSApp.SharedInstance.MyUser.Info.Static.PlayerId)
        {
            // Shown only when the single entry on the single page is the player's own, e.g.
            // NumPage 1 and one row with the own PlayerId. A lone entry for anyone else still gets
            // a normal list.
            SetAttentionPanelToNowStart();
            return;
        }

        // 注意パネル不要
        this.AttentionPanelRoot.SetActive(false);

        // 新しいリストに入れ直して格納
        foreach (var addData in m_ro.RaidRankingInfoList)
        {
            // 表示するプレファブを決定
            GameObject prefab = YTSApp.SharedInstance.MyUser.IsOwnOrFriend(addData.PlayerId) ? ListItemOwnPrefab : ListItemPrefab;

            // 表示内容を作成
            var item = List.CreateItem(prefab).GetComponent<View_ListItem_RaidRanking>();
            // The filter decides which icon and point value the row shows; own and friend rows use
            // the separate prefab chosen above.
            item.Init(addData, m_pageInfo.Filter);
            // Tapping a row opens that player's profile through DidTapListItem.
            item.DidTapBodyEvent += DidTapListItem;
        }
        // ページスキップがある場合は一番後ろにつける
        if (m_pageSkip != null)
        {
            m_pageSkip.AddListItem(List);
            // Remembered as the last page actually drawn, so UpdateConnect can set the page skip
            // back to it when a request fails. The skip was set from NumPage - 1, so server page 3
            // is index 2 here.
            m_prevPageIndex = m_pageSkip.PageIndex;
        }

       // 復帰処理により初期化処理が呼ばれるため
       // 項目メッセージ周りの処理が呼ばれないことがある
       List.Reposition(true);
    }

    // データなし注意パネル表示
    void SetAttentionPanelToNoUser()
    {
        this.AttentionPanelRoot.SetActive(true);
        // The localized text goes to the first UILabel found under the panel.
        this.AttentionPanelRoot.GetComponentInChildren<UILabel>().text = Localization.instance["RAID_RANKING_ATTENTION_NO_USER"];
    }

    // 開始直後注意パネル表示
    void SetAttentionPanelToNowStart()
    {
        this.AttentionPanelRoot.SetActive(true);
        this.AttentionPanelRoot.GetComponentInChildren<UILabel>().text = Localization.instance["RAID_RANKING_ATTENTION_NOW_START"];
    }

    // ページ変更
    void DidChangePage(View_ListItem_PageSkip sender)
    {
        // The page skip counts from zero and the request counts from one, so index 2 requests page
        // 3.
        var pageInfo = m_pageInfo.Clone();
        pageInfo.Index = 1 + sender.PageIndex;
        UpdateConnect(pageInfo);
    }

    // 日変更
    void DidChangeDay(UISwitch sender)
    {
        var pageInfo = m_pageInfo.Clone();
        // 本日スイッチが変更したのでページ指定を１にして本日かどうか設定
        pageInfo.Index = 1;
        // Changing the day always restarts at page 1. IsLeft is stored as IsToday, the same flag
        // Start uses to set the switch.
        pageInfo.IsToday = sender.IsLeft;
        UpdateConnect(pageInfo);
    }

    ///////////////////////////////////////////////////////////////////
    /// 更新通信開始
    ///////////////////////////////////////////////////////////////////
    void UpdateConnect(RaidRankingPageInfo pageInfo, Action didEnd = null)
    {
        // The request is built from the candidate pageInfo; m_pageInfo changes only if the
        // response is accepted below.
        var pMessage = pageInfo.ToNetRequest();
        pMessage.ConnectToServer(res =>
        {
            // The screen can be destroyed while the request is in flight; then neither didEnd nor
            // a redraw runs.
            if (IsDestroyed)
            {
                return;
            }
            // 失敗または応答が使えない場合終了
            if (res.IsError || !res.ResultObjects.Any(i => i.Key == ServerClassCode.RocRaidRankingInfoList) || !(CheckUpdateRO(pageInfo, res.ResultObjects.Find(i => i.Key == ServerClassCode.RocRaidRankingInfoList).Value as RocRaidRankingInfoList)))
            {
                // On failure didEnd still runs, so callers such as Update can reset their flags.
                // The page skip is then rolled back to the last drawn page, undoing the index its
                // page dialog already set.
                if (didEnd != null)
                {
                    didEnd();
                }
                this.m_pageSkip.SetPageIndex(this.m_prevPageIndex);
                return;
            }

            // リクエストパラメータ設定
            m_pageInfo = pageInfo;
            // The page number is taken from the response, not the request. An own-page jump asks
            // for page 1, and CheckUpdateRO has already made sure the returned page, e.g. page 7,
            // contains the player.
            m_pageInfo.Index = m_ro.NumPage;
            // Cleared so that a later Reload or page change does not jump back to the own page.
            m_pageInfo.IsSkipToOwnPage = false;

            // 最新データを表示する。
            UpdateDisp();

            if (didEnd != null)
            {
                didEnd();
            }
        });
    }

    // 応答を確認して使えないなら失敗を返す
    bool CheckUpdateRO(RaidRankingPageInfo pageInfo, RocRaidRankingInfoList ro)
    {
        // 自身に飛んで失敗した場合NULLが帰ってくる
        if (ro == null)
        {
            // The code's note says a failed jump to the own page returns null; m_ro is left as it
            // was.
            return false;
        }

        // 自分のページへ飛ぶ場合、自分が含まれていなければ失敗
        if (pageInfo.IsSkipToOwnPage)
        {
            int targetID = YTSApp.SharedInstance.MyUser.Info.Static.PlayerId;
            // If an own-page jump returns a page without the player's id, an error dialog is shown
            // and the response is rejected.
            if (!ro.RaidRankingInfoList.Any(i => i.PlayerId == targetID))
            {
                CommonDialogFactory.CreateSystemWithClose().Init(Localization.instance["RAID_RANKING_ERROR_2"], () =>
                {
                });
                return false;
            }
        }

        // m_ro is replaced only after every check has passed, and UpdateDisp draws it next.
        m_ro = ro;

        // 成功
        return true;
    }

    // リロード
    public void Reload()
    {
        // 今の表示ページを要求する
        var pageInfo = m_pageInfo.Clone();
        // Asks again for the page now shown, using the page number from the current response.
        pageInfo.Index = m_ro.NumPage;

        // 通信更新
        UpdateConnect(pageInfo);
    }

    // 毎フレーム更新
    void Update()
    {
        // EPランキングでもレイド幕間以前にいる場合は送受信で禁止ページへ飛ぶエラーになるのでエラー出してブロック
        if (m_pageInfo.Filter != RaidRankingPageInfo.FilterType.EP)
        {
            // Only the EP ranking is guarded; the contribution ranking stays usable after the raid
            // ends.
            return;
        }
        // m_bDispErrorDialog keeps this from opening a new dialog every frame. It is cleared only
        // when the switch to contribution finishes, whether it succeeds or fails.
        if (!RaidScreen.IsRaidEventTime && !RaidScreen.IsRaidEventDelayTime && !m_bDispErrorDialog)
        {
            if (m_dialogFilter != null)
            {
                // Any open filter selector is closed first, so it is not left open beside the
                // error dialog.
                Destroy(m_dialogFilter.gameObject);
                m_dialogFilter = null;
            }

            m_bDispErrorDialog = true;
            CommonDialogFactory.CreateSystemWithClose().Init(Localization.instance["RAID_RANKING_ERROR_1"], () =>
            {
                if (IsDestroyed)
                {
                    return;
                }
                // If this request fails, the filter stays EP. Once didEnd resets the flag, the
                // dialog appears again on the next frame.
                ChangeFilter(RaidRankingPageInfo.FilterType.Contribution, () =>
                {
                    m_bDispErrorDialog = false;
                });
            });
        }
    }


    #region コールバック
    /// <summary>リスト項目選択</summary>
    void DidTapListItem(RocRaidRankingInfo ro)
    {
        // The return callback hands the current m_pageInfo to a new raid controller in ranking
        // mode, so the filter, day and page in use are passed back when the user returns from the
        // profile.
        YTSScreenNavigator.SharedInstance.GoToSceneUserPage(ro.PlayerId, UserType.PC, UserPageData.Mode.Profile, (callback) =>
         {
             RaidMainSController target = MCScreenController.Create<RaidMainSController>();
             target.SetBootModeRanking(this.m_pageInfo);
             YTSScreenNavigator.SharedInstance.GoToSceneRaid(target, callback);
         }, (bool bSuccess) =>
        {
       });
    }

    /// <summary>ボーナスの表示</summary>
    void DidTapBonus()
    {
        // 貢献度ランキングでボーナス報酬表示
        if (m_pageInfo.Filter == RaidRankingPageInfo.FilterType.Contribution)
        {
            // Contribution opens the bonus list and EP opens the player's own rank. The whole root
            // is hidden right after opening, then shown again and redrawn in the close callback.
            BonusListSController.Open(
            () =>
            {
                gameObject.transform.root.gameObject.SetActive(true);
                // 更新
                UpdateDisp();
            }, RankBonus.Mode.Raid, false);
            gameObject.transform.root.gameObject.SetActive(false);
        }
        else
        {
            MyRankSController.Open(
            () =>
            {
                gameObject.transform.root.gameObject.SetActive(true);
                // 更新
                UpdateDisp();
            }, RankBonus.Mode.Raid, null);
            gameObject.transform.root.gameObject.SetActive(false);
        }
    }

    // 自分を表示
    void DidTapMyRanking()
    {
        // Starts at page 1 with IsSkipToOwnPage set. UpdateConnect shows the page number from the
        // response, and CheckUpdateRO rejects it if the player is not on it.
        var pageInfo = m_pageInfo.Clone();
        pageInfo.Index = 1;
        pageInfo.IsSkipToOwnPage = true;

        UpdateConnect(pageInfo);
    }

    // フィルター選択
    void DidTapFilter()
    {
        // レイド中ではない場合はタップを無視する。送受信しないため
        if (!RaidScreen.IsRaidEventTime && !RaidScreen.IsRaidEventDelayTime)
        {
            // The filter cannot be changed outside the raid and its delay period.
            return;
        }

        // ダイアログの表示
        m_dialogFilter = View_DialogStringSelector.Open(new string[] { RaidRankingPageInfo.FilterType.Contribution.ToName(), RaidRankingPageInfo.FilterType.EP.ToName() }, Localization.instance["RAID_RANKING_TYPE_TITLE"], (index) =>
        {
            // Cleared on any answer, so Update does not try to destroy a selector that has already
            // answered.
            m_dialogFilter = null;
            // キャンセルかカレントタブなら何もしない
            if (index < 0 || m_pageInfo.Filter == (RaidRankingPageInfo.FilterType)index)
            {
                // A negative index means cancel. The index is cast to FilterType, so the string
                // array order above must match the numeric values of Contribution and EP.
                return;
            }

            // 幕間以外のEPへはいけないのでそのまま貢献度になるダイアログを表示して終了
            if (index == (int)RaidRankingPageInfo.FilterType.EP && !RaidScreen.IsRaidEventTime && !RaidScreen.IsRaidEventDelayTime)
            {
                // The raid can end while the selector is open. EP is then refused, and the ranking
                // falls back to contribution once the dialog is closed.
                CommonDialogFactory.CreateSystemWithClose().Init(Localization.instance["RAID_RANKING_ERROR_1"], () =>
                {
                    if (IsDestroyed)
                    {
                        return;
                    }
                    ChangeFilter(RaidRankingPageInfo.FilterType.Contribution);
                });
            }
            else
            {
                // 通信開始
                ChangeFilter((RaidRankingPageInfo.FilterType)index);
            }
        }, (int)m_pageInfo.Filter);
    }

    // フィルター変更
    void ChangeFilter(RaidRankingPageInfo.FilterType type, Action didEnd = null)
    {
        var pageInfo = m_pageInfo.Clone();
        // Each filter change starts again from page 1; didEnd goes to UpdateConnect, which calls
        // it on success and on failure.
        pageInfo.Index = 1;
        pageInfo.Filter = type;

        UpdateConnect(pageInfo, didEnd);
    }
    #endregion


    #region プロパティ
    // リスト項目プレファブ
    GameObject ListItemPrefab
    {
        get
        {
            if (m_listItemPrefab == null)
            {
                // Loaded from Resources on first use and kept for later redraws.
                m_listItemPrefab = Resources.Load("_Raid/_Ranking/ListItem_RaidRanking") as GameObject;
            }
            return m_listItemPrefab;
        }
    }

    // リスト項目プレファブ（自分）
    GameObject ListItemOwnPrefab
    {
        get
        {
            if (m_listItemOwnPrefab == null)
            {
                // Loaded lazily the same way, for the player's own rows and friends' rows.
                m_listItemOwnPrefab = Resources.Load("_Raid/_Ranking/ListItem_RaidRankingOwn") as GameObject;
            }
            return m_listItemOwnPrefab;
        }
    }
    #endregion
}
