/*
 * Shows the normal or achieved quest list one page at a time, each page coming from a server
 * request built from the shared SecretaryWishData. Init reads the cached response and UpdateDisp
 * rebuilds the rows. A page change, a row's reload or the detail dialog's reload calls
 * UpdateRequest, which fetches again and then calls UpdateDisp. After the rows return on screen
 * their animations play, followed by either the first-time description or the quest detail and
 * progress notice dialogs. Input is locked during each rebuild and released only at the end of
 * that chain.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using PELDETRO;
using PELDETRO.SecretaryWish;
using PELDETRO.Net;

/// <summary>
/// 秘書おねがい事画面
/// </summary>
public class Screen_SecretaryWishNormal : PELDETRO.SecretaryWish.Screen_SecretaryWishBase
{
    /// <summary>
    /// サーバから渡されたリスト
    /// </summary>
    private RocGetQuestList roQuestList = null;

    /// <summary>
    /// 前のページインデックス
    /// </summary>
    private int m_prevPageIndex;

    protected void Awake()
    {
        // 子供エラー
        NoQuest.SetActive(false);
        // ラベル初期化
        InitInternalLabel();
    }

    protected override void OnDestroy()
    {
        // 親クラスの破棄
        base.OnDestroy();
    }

    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="commonData">操作用データ</param>
    public void Init(SecretaryWishData commonData)
    {
        InitInternal(commonData);

        // 秘書おねがい事
        roQuestList = YTSNetManager.SharedInstance.NetCaches[ServerClassCode.RocGetQuestList] as RocGetQuestList;

        UpdateDisp();
    }

    /// <summary>
    /// 表示更新
    /// </summary>
    private void UpdateDisp()
    {
        MCUIManager.SharedInstance.LockInput = true;

        // リストアイテムクリア
        RemovePageSkip();
        List.ClearItems(true);
        // The page-skip is set up before the empty check so its count and index reflect the new
        // response.
        UpdatePageSkip(roQuestList);

        bool isExist = roQuestList.QuestInfoList.Length <= 0;
        // The message is shown when the response holds no quests.
        NoQuest.SetActive(isExist);
        // 子要素なし
        if (isExist)
        {
            MCUIManager.SharedInstance.LockInput = false;
            return;
        }

        // 終了アニメ
        ToScreenOut();

        // new判定用
        LocalQuestData localData = new LocalQuestData();

        // リストアイテム生成
        var srcListItem = Resources.Load("_SecretaryWish/ListItem_SecretaryWishNomal") as GameObject;
        for (int i = 0; i < pageSkip.GetNowPageItemLength(); i++)
        {
            // The response is read from index zero on every page; the request built from
            // commonData carries the page index.
            var info = roQuestList.QuestInfoList[i];
            var data = new QuestData(info);
            // Quests not yet recorded as shown in the local data are flagged new; Save below
            // stores the state after this pass.
            if (!localData.IsDisp(data.ID))
            {
                data.EnableNewState();
            }
            InitListItem(srcListItem, data);
        }

        pageSkip.AddListItem(List);

        // This is remembered so a failed page request can set the page-skip back to this page.
        m_prevPageIndex = pageSkip.PageIndex;
        localData.Save();

        ScreenIn();
    }

    /// <summary>
    /// リストアイテム作成
    /// </summary>
    /// <param name="srcGo">項目</param>
    /// <param name="data">おねがい事情報</param>
    private void InitListItem(GameObject srcGo, QuestData data)
    {
        var item = List.CreateItem(srcGo).GetComponent<View_Listitem_SecretaryWishNormal>();
        item.Init(data);
        // クエスト詳細ダイアログ
        item.DidTapDetailDelegate = OpenQuestDetailDialog;
        item.ReloadDelegate = UpdateRequest;
    }

    /// <summary>
    /// 表示位置戻す
    /// </summary>
    private void ScreenIn()
    {
        // 戻しながらアニメーションも待つ
        StartCoroutine(ToScreenIn(() =>
        {
            // アニメーション後
            StartCoroutine(PlayListItemAnimation(() =>
            {
                // When the first-time description opens, the detail and notice checks are deferred
                // to its end event instead of running now.
                if(CheckDispFirstDescription() == false)
                {
                    CheckDispQuestDetail();
                    CheckDispSecretaryNotice();                    
                }

                // タップ無効解除
                MCUIManager.SharedInstance.LockInput = false;
            }));
        }));
    }

    /// <summary>
    /// /ページスキップ更新
    /// </summary>
    /// <param name="ro"></param>
    private void UpdatePageSkip(RocGetQuestList ro)
    {
        // The page count starts from the response's total quest count, not from the length of the
        // returned list.
        int itemNum = ro.QuestCount;

        if(commonData.IsPrimaryNormal)
        {
            // In the first chapter the page-skip counts a single item, giving one page.
            itemNum = 1;
        }

        // ページスキップの初期化
        pageSkip.InitWithItemNumPerPage(itemNum, commonData.MaxDispNum, commonData.Index);

        // A saved index past the end is clamped to the last page: Index 3 with PageLength 2
        // becomes 1.
        if(commonData.Index >= pageSkip.PageLength)
        {
            commonData.Index = pageSkip.PageLength - 1;

            pageSkip.SetPageIndex(commonData.Index);
        }
    }

    /// <summary>
    /// リストアイテムに装飾
    /// </summary>
    /// <returns></returns>
    private IEnumerator PlayListItemAnimation(System.Action didAnim)
    {
        // シークレットのアニメ開始
        foreach (var item in List.Items)
        {
            // Rows without the normal list-item view are skipped.
            var itemQuest = item.gameObject.GetComponent<View_Listitem_SecretaryWishNormal>();
            if (itemQuest == null)
            {
                continue;
            }
            itemQuest.PlayAnimation();
        }

        // シークレットのアニメ終了確認
        while (IsListItemAnimPlay())
        {
            // The coroutine waits one frame at a time until no row reports its animation as
            // playing.
            yield return null;
        }

        didAnim();
    }

    /// <summary>
    /// アニメーション再生中があるかどうか
    /// </summary>
    private bool IsListItemAnimPlay()
    {
        foreach (var item in List.Items)
        {
            var itemQuest = item.gameObject.GetComponent<View_Listitem_SecretaryWishNormal>();

            if (itemQuest == null)
            {
                continue;
            }
            else if (itemQuest.IsPlayAnimation())
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 進行状況に合わせて秘書表示
    /// </summary>
    private void CheckDispSecretaryNotice()
    {
        // 現在進行状況
        QuestProgress progress = SecretaryWishHelper.CurrentQuestProgress;
        // Only the PrimaryCompletion stage shows a notice.
        if (progress == QuestProgress.PrimaryCompletion)
        {
            View_Dialog_SecretaryWishInfo dlg = View_Dialog_SecretaryWishInfo.Create(gameObject);
            dlg.DidJumpDelegate = () =>
            {
                SecretaryWishHelper.RequestUpdateProgress(isSuccess =>
                {
                    if (isSuccess)
                    {
                        // The dialog stays open if the progress update fails.
                        Destroy(dlg.gameObject);
                    }
                });
            };

            // おねがい事内容の表示
            string title = Localization.instance[string.Format("SECRETARY_WISH_NOTIFICATION_TITLE_{0}", (int)progress)];
            string msg = Localization.instance[string.Format("SECRETARY_WISH_NOTIFICATION_MESSAGE_{0}", (int)progress)];
            string btn = Localization.instance[string.Format("SECRETARY_WISH_NOTIFICATION_BUTTON_{0}", (int)progress)];

            // The texts come from keys ending in the numeric progress value, so each stage can
            // have its own title, message and button.
            dlg.Open(title, msg, btn);
        }
    }

    /// <summary>
    /// 初回説明の表示確認
    /// </summary>
    private bool CheckDispFirstDescription()
    {
        var bDisp = FirstDescriptHelper.CheckDisp(FirstDescriptType.SecretaryWish, gameObject);
        
        if (bDisp == false)
        {
            return false;
        }

        // The follow-up dialogs are registered on the description's end event; returning true
        // makes the caller skip them for now.
        FirstDescriptHelper.NowScreen.DidEndEvent += () =>
        {
            CheckDispQuestDetail();
            CheckDispSecretaryNotice();
        };

        return true;
    }

    /// <summary>
    /// チュートリアルによるおねがい事詳細表示の初期化
    /// </summary>
    private void CheckDispQuestDetail()
    {
        // 詳細確認できるのは第一章だけ
        if (!commonData.IsPrimaryNormal)
        {
            return;
        }

        // 子要素からおねがい事情報を引っ張る
        foreach (var item in List.Items)
        {
            var itemQuest = item.gameObject.GetComponent<View_Listitem_SecretaryWishNormal>();
            if (itemQuest == null)
            {
                continue;
            }

            // 完了していない更新だけ行う
            if (itemQuest.Data.State != QuestState.ReceivedOrder)
            {
                continue;
            }

            // Only the first row still in the ReceivedOrder state gets its detail opened.
            OpenQuestDetailDialog(itemQuest.Data);
            break;
        }
    }

    /// <summary>
    /// クエスト詳細ダイアログ
    /// </summary>
    private void OpenQuestDetailDialog(QuestData data)
    {
        // 詳細情報
        var wishDialog = Resources.Load("_SecretaryWish/Dialog_SecretaryWishDetail") as GameObject;
        var detailView = MCUIManager.CreateChild(gameObject, wishDialog);

        var detailDlg = detailView.GetComponent<View_Dialog_SecretaryWishDetail>();
        detailDlg.ReloadDelegate = UpdateRequest;
        detailDlg.Init(data);

        // 受注していない情報は非表示
        if (commonData.IsPrimaryNormal && (data.State == QuestState.ReceivedOrder))
        {
            // In the first chapter, a quest in the ReceivedOrder state gets its detail dialog
            // without a close button.
            detailDlg.HideCloseButton();
        }
    }

    /// <summary>
    /// ページ切り替え時
    /// </summary>
    /// <param name="page"></param>
    protected override void DidChangePage(View_ListItem_PageSkip page)
    {
        base.DidChangePage(page);
        // 保存
        commonData.Index = page.PageIndex;
        // The page index is stored before the request, since ToRequest builds the request from
        // commonData.
        UpdateRequest();
    }

    /// <summary>
    /// サーバからデータを再取得する
    /// </summary>
    private void UpdateRequest(System.Action didRequest = null)
    {
        // ローディング
        View_NowLoading.SharedInstance.IsVisibleLock = true;

        // データ取得
        var req = commonData.ToRequest();
        req.ConnectToServer((res) =>
        {
            if (IsDestroyed || res.IsError)
            {
                View_NowLoading.SharedInstance.ForceVisibleOff();
                // On error or destruction, the page-skip goes back to the last page that was
                // shown.
                pageSkip.SetPageIndex(m_prevPageIndex);
                return;
            }

            // とってきたおねがい事リストをみて
            roQuestList = res.ResultObjects.Find(i => (i.Key == ServerClassCode.RocGetQuestList)).Value as
                                           RocGetQuestList;
            if (roQuestList == null)
            {
                View_NowLoading.SharedInstance.ForceVisibleOff();
                YTSNetManager.DispInvalidROErrorDialog(null);
                return;
            }

            // 含まれる
            if (commonData.Index > 0
            && roQuestList.QuestInfoList.Length <= 0)
            {
                // 前のページへ
                commonData.Index--;

                // An empty page beyond the first steps back one page and requests again: an empty
                // Index 2 retries with 1, and so on until a page has quests or Index reaches 0.
                UpdateRequest(didRequest);
                return;
            }

            View_NowLoading.SharedInstance.ForceVisibleOff();

            // didRequest runs before the list is rebuilt.
            if (didRequest != null)
            {
                didRequest();
            }

            UpdateDisp();
        });
    }
}
