using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PELDETRO;
using PELDETRO.SecretaryWish;
using PELDETRO.Net;

/// <summary>
/// 秘書おねがい事イベント画面
/// </summary>
public class Screen_SecretaryWishEvent : PELDETRO.SecretaryWish.Screen_SecretaryWishBase
{
    /// <summary>フレーム数</summary>
    private readonly int FRAME = 20;
    /// <summary>補完フレーム数</summary>
    private readonly int COMP_FRAME = 10;

    /// <summary>
    /// みおねがいリスト
    /// </summary>
    private RocGetQuestList roQuestList = null;

    /// <summary>
    /// The no-quest message is hidden before Init runs, so it appears only once IsExistItem finds
    /// an empty list.
    /// </summary>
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
        // 初見
        InitInternal(commonData);

        // 秘書おねがい事
        roQuestList = YTSNetManager.SharedInstance.NetCaches[ServerClassCode.RocGetQuestList] as RocGetQuestList;
        // A missing or differently typed cache entry gives null through the as cast; the error
        // dialog is shown and no list is built.
        if (roQuestList == null)
        {
            // 不正なレスポンスで表示して、ロビーへ
            YTSNetManager.DispInvalidROErrorDialog(() => { });
            return;
        }

        // ページリセット
        InitPageSkip();
        // InitPageSkip runs first so the page count and index used by UpdateDisp match the current
        // filtered list.
        UpdateDisp();
    }

    /// <summary>
    /// 表示更新
    /// </summary>
    private void UpdateDisp()
    {
        // Input stays locked from here until either the empty-list return below or the ScreenIn
        // callback.
        MCUIManager.SharedInstance.LockInput = true;

        // リストアイテムクリア
        RemovePageSkip();
        // RemovePageSkip first takes the page-skip row out of Items, so it is not cleared together
        // with the quest rows; AddListItem puts it back at the end.
        List.ClearItems(true);

        if (!IsExistItem())
        {
            MCUIManager.SharedInstance.LockInput = false;
            return;
        }

        // 画面外へ
        ScreenOut();

        // リストアイテム生成
        var prefab = Resources.Load("_SecretaryWish/ListItem_SecretaryWishMain") as GameObject;
        // The filtered array is taken once, since the property re-runs the Where filter on every
        // read.
        var parrentList = ParentQuestInfoList;
        for (int i = 0; i < pageSkip.GetNowPageItemLength(); i++)
        {
            // The page offset uses a fixed ten rows per page: on PageIndex 1, loop index 3 reads
            // element 13 of the filtered list.
            var parentInfo = parrentList[i + (pageSkip.PageIndex * 10)];
            var data = new QuestData(parentInfo, roQuestList.ServerTime);
            // The new badge comes from the locally stored event data, which the controller
            // refreshes from each event-list response.
            if (commonData.LocalEventData.IsNewState(data.ID))
            {
                data.EnableNewState();
            }
            InitListItem(prefab, data);
        }
        // The page-skip row is added after the quest rows so it sits at the bottom of the list.
        pageSkip.AddListItem(List);

        // 開始アニメ
        ScreenIn();
    }

    /// <summary>
    /// 表示するアイテムがあるかどうか
    /// </summary>
    private bool IsExistItem()
    {
        // This also toggles the no-quest message, so one call both decides and updates the empty
        // state.
        bool isExist = ParentQuestInfoList.Length > 0;
        NoQuest.SetActive(!isExist);
        return isExist;
    }

    /// <summary>
    /// リストアイテム作成
    /// </summary>
    /// <param name="prefab">項目</param>
    /// <param name="data">おねがい事情報</param>
    private void InitListItem(GameObject prefab, QuestData data)
    {
        // The prefab's root must carry View_Listitem_SecretaryWishEvent_Parent; DidReceivedPrize
        // loads the same prefab for appended rows.
        var item = List.CreateItem(prefab).GetComponent<View_Listitem_SecretaryWishEvent_Parent>();
        item.Init(data, commonData);

        // アクション設定
        item.DidReceivedPrizeDelegate = DidReceivedPrize;
        item.DidTapQuestChildDelegate = DidTapQuestChild;
    }

    /// <summary>
    /// 画面外まで飛ばす(演出なしでいい時)
    /// </summary>
    private void ScreenOut()
    {
        ToScreenOut();
    }

    /// <summary>
    /// 表示位置戻す
    /// </summary>
    private void ScreenIn()
    {
        // The lock is released in the callback, after ToScreenIn has restored the position and
        // clip range and repositioned the list.
        StartCoroutine(ToScreenIn(() =>
        {
            // タップ無効解除
            MCUIManager.SharedInstance.LockInput = false;
        }));
    }

    /// <summary>
    /// ページスキップ生成
    /// </summary>
    private void InitPageSkip(int index = 0)
    {
        // The page count comes from the filtered parent list, so quests whose reward was received
        // do not count toward pages.
        int itemNum = ParentQuestInfoList.Length;
        pageSkip.Init(itemNum, index);
    }

    /// <summary>
    /// ページ切り替え時(ページスキップからの呼び出し前提)
    /// </summary>
    /// <param name="page"></param>
    protected override void DidChangePage(View_ListItem_PageSkip page)
    {
        base.DidChangePage(page);
        // Any page change rebuilds the whole list for the new PageIndex.
        UpdateDisp();
    }

    /// <summary>
    /// 報酬受け取り時。リスト全体の更新を行う
    /// </summary>
    /// <param name="_item"></param>
    private void DidReceivedPrize(View_Listitem_SecretaryWishEvent _item)
    {
        // 自分の要素を削除
        RemoveItemReceivedPrize(_item);
        // myuser.isget_wish_krの更新
        UpdateAchievedFlag();

        // 親クエストの最後なら次の要素を追加
        if (_item.Data.IsParent)
        {
            // This is taken before InitPageSkip recounts pages from the shorter list, so the test
            // uses the page count from before the removal.
            bool isFinalPage = (pageSkip.PageIndex == pageSkip.PageLength - 1);
            // ページリセット
            RemovePageSkip();
            // Re-initialising with the current index keeps the player on the same page while the
            // page count shrinks.
            InitPageSkip(pageSkip.PageIndex);
            pageSkip.SetPageIndex(pageSkip.PageIndex);

            // リストの最後であれば処理終了
            if (List.Items.Count <= 0)
            {
                // The removed row was the last one on the page, so the page is rebuilt through the
                // same path as a page change.
                DidChangePage(pageSkip);
                return;
            }
            else if (!isFinalPage)
            {
                // 表示アイテム数
                int dispNum = 10;
                // 親クエスト情報
                var parrentList = ParentQuestInfoList;
                // アイテム数
                var itemNum = pageSkip.GetNowPageItemLength();
                // 実際のx番目
                int idx = itemNum - 1 + (pageSkip.PageIndex * dispNum);
                // idx is the last slot of the current page after the removal: with ten rows on
                // PageIndex 0, itemNum is 10 and idx is 9, the parent quest that moved up from the
                // next page. The bound check covers pages that now hold fewer rows.
                if (idx < parrentList.Length)
                {
                    var parentInfo = parrentList[idx];
                    var data = new QuestData(parentInfo, roQuestList.ServerTime);
                    if (commonData.LocalEventData.IsNewState(data.ID))
                    {
                        data.EnableNewState();
                    }
                    InitListItem(Resources.Load("_SecretaryWish/ListItem_SecretaryWishMain") as GameObject, data);
                }
            }

            // The page-skip row removed above is re-added so it follows the appended quest.
            pageSkip.AddListItem(List);
        }

        // For a child quest only its own row is removed before the remaining rows are repositioned
        // here.
        List.Reposition(false);
        drag.RestrictWithinBounds(false);     // スポーン位置戻し(引っ張らないと直らないので強制的に)
    }

    /// <summary>
    /// クエスト受け取り成功時の処理
    /// </summary>
    /// <param name="_item">処理対象のクエスト</param>
    private void RemoveItemReceivedPrize(View_Listitem_SecretaryWishEvent _item)
    {
        int idx = GetQuestIndex(_item);
        // The row is found by its UIListItem component, so removal works wherever expansion has
        // moved it.
        List.RemoveAt(idx, true);
    }

    /// <summary>
    /// ユーザーのisget_wish_krの更新
    /// </summary>
    private void UpdateAchievedFlag()
    {
        var isAchieved = IsExistAchievedQuest();
        // The flag covers every quest in the response, including those hidden from the list, not
        // only the current page.
        YTSApp.SharedInstance.MyUser.Info.Dynamic.UpdateFromEventRewardFlag(isAchieved);
    }

    /// <summary>
    /// 達成してるイベントキーストがあるかどうか
    /// </summary>
    private bool IsExistAchievedQuest()
    {
        // Any parent or child in the Achieved state makes the result true; only a response with
        // none gives false.
        foreach (var parrent in roQuestList.QuestInfoList)
        {
            // 自分自身確認
            if (parrent.State == (int)QuestState.Achieved)
            {
                return true;
            }
            else if (parrent.ChildQuestInfoList.Any(i => i.State == (int)QuestState.Achieved))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// クエストの詳細表示
    /// </summary>
    private void DidTapQuestChild(View_Listitem_SecretaryWishEvent_Parent parent, System.Action didEnd)
    {
        MCUIManager.SharedInstance.LockInput = true;
        // The same tap toggles the parent: a closed parent expands and an open one contracts.
        if (!parent.IsExpansionChild)
        {
            ExpansionChild(parent, didEnd);
        }
        else
        {
            ContractionChild(parent, didEnd);
        }
    }

    /// <summary>
    /// 子クエストの情報表示
    /// </summary>
    /// <param name="parent">選択した子クエスト</param>
    private void ExpansionChild(View_Listitem_SecretaryWishEvent_Parent parent, System.Action didEnd)
    {
        // 開いている親クエストがあるなら閉じておく
        var alreadyExpansionParent = GetAlreadyExpansionParent();
        if (alreadyExpansionParent != null)
        {
            // 閉じたら位置が変わっちゃうので等分動かす
            var originPos = parent.gameObject.transform.localPosition;
            // Only one parent is kept open: the other one is collapsed at once, without animation,
            // before the new children are inserted.
            ContractionChildWithoutAnim(alreadyExpansionParent);
            alreadyExpansionParent.Reset();
            var nextPos = parent.gameObject.transform.localPosition;
            if (nextPos != originPos)
            {
                // If the collapsed rows were above the tapped parent, that parent moved up;
                // shifting the panel by the difference keeps it at the same place on screen.
                drag.MoveRelative(originPos - nextPos);
                drag.RestrictWithinBounds(false);
            }
        }

        // 挿入箇所
        int idx = GetQuestIndex(parent);
        // The index is read after the other parent was collapsed, because that removal shifts the
        // positions of later rows.
        InsertChildQuest(idx, parent);

        StartCoroutine(ExpansionAnimation(parent, () =>
        {
            MCUIManager.SharedInstance.LockInput = false;
            if (didEnd != null) didEnd();
        }));
    }

    /// <summary>
    /// 子クエストの情報縮小
    /// </summary>
    /// <param name="parent">選択した子クエスト</param>
    private void ContractionChild(View_Listitem_SecretaryWishEvent_Parent parent, System.Action didEnd)
    {
        // The rows are removed only after the shrink animation ends, so they stay in Items while
        // their scale runs down.
        StartCoroutine(ContractionAnimation(parent, () =>
        {
            RemoveChildQuestList(parent);

            MCUIManager.SharedInstance.LockInput = false;
            if (didEnd != null) didEnd();
        }));
    }

    /// <summary>
    /// 進行中用の挿入インデックスで挿入する
    /// </summary>
    /// <param name="idx"></param>
    /// <param name="parent"></param>
    private void InsertChildQuest(int idx, View_Listitem_SecretaryWishEvent_Parent parent)
    {
        // Children go directly after the parent, in order: with the parent at index 4, child 0
        // goes to 5 and child 2 to 7. RemoveChildQuestList depends on this layout.
        for (int i = 0; i < parent.ChildrenList.Count; i++)
        {
            var itemChild = parent.ChildrenList[i];
            MCUIManager.AddChild(List.gameObject, itemChild);
            // 挿入
            List.InsertItem(idx + i + 1, itemChild.GetComponent<UIListItem>());
        }
    }

    /// <summary>
    /// 子クエスト情報縮小(アニメなし)
    /// </summary>
    /// <param name="parent"></param>
    private void ContractionChildWithoutAnim(View_Listitem_SecretaryWishEvent_Parent parent)
    {
        RemoveChildQuestList(parent);
    }

    /// <summary>
    /// 子クエストリスト削除
    /// </summary>
    /// <param name="parent"></param>
    private void RemoveChildQuestList(View_Listitem_SecretaryWishEvent_Parent parent)
    {
        // 親の位置取得し、リスト範囲を指定して削除
        int idx = GetQuestIndex(parent);
        // This removes exactly the ChildrenList.Count rows following the parent, the block that
        // InsertChildQuest placed there.
        List.RemoveRange(
            idx + 1,
            parent.ChildrenList.Count,
            true);

        // 相対位置設定
        List.Reposition(false);
    }

    /// <summary>
    /// すでに拡大表示してる親クエストを取得する
    /// </summary>
    /// <returns></returns>
    private View_Listitem_SecretaryWishEvent_Parent GetAlreadyExpansionParent()
    {
        // The search covers this screen's child objects rather than List.Items; the first expanded
        // parent found is returned, or null if there is none.
        var parents = GetComponentsInChildren<View_Listitem_SecretaryWishEvent_Parent>();
        foreach (var p in parents)
        {
            if (p.IsExpansionChild)
            {
                return p;
            }
        }
        return null;
    }

    /// <summary>
    /// View_Listitem_SecretaryWishEvent_Parentのリストインデックス取得
    /// </summary>
    /// <param name="parent"></param>
    /// <returns></returns>
    private int GetQuestIndex(View_Listitem_SecretaryWishEvent parent)
    {
        var parentListitem = parent.gameObject.GetComponent<UIListItem>();
        // FindIndex gives -1 when the row is not in Items.
        int idx = List.Items.FindIndex(i => i == parentListitem);
        return idx;
    }

    /// <summary>
    /// 子クエストの開くアニメ
    /// </summary>
    /// <returns></returns>
    private IEnumerator ExpansionAnimation(View_Listitem_SecretaryWishEvent_Parent parent, System.Action didExpansion)
    {
        int childNum = parent.ChildrenList.Count;                                   // 挿入情報数
        // Each step adds 0.1 to a row's y scale, so a row grows from 0 to full height in ten
        // frames.
        float addVal = 1f / COMP_FRAME;                                             // アニメ完了フレームあたりのスケール変化量
        int animStartIdx = 0;                                                       // スケール変化開始インデックス
        int curFrame = 0;                                                           // 現在フレーム
        // A row starts once curFrame passes i times interval: with 3 children the interval is 2,
        // so child 0 starts growing on frame 1, child 1 on frame 3 and child 2 on frame 5.
        int interval = CalcStartInterval(childNum);                                 // 変化開始間隔

        while (animStartIdx <= childNum - 1)
        {
            for (int i = animStartIdx; i < childNum; i++)
            {
                // Rows that have reached full scale move animStartIdx forward so later frames skip
                // them; the loop ends when the last child is full.
                if (parent.ChildrenList[i].transform.localScale.y >= 1f)
                {
                    // 変化終了しているなら次
                    animStartIdx = i + 1;
                }
                else
                {
                    if (curFrame <= (i * interval))
                    {
                        // 開始時間になってないなら次
                        continue;
                    }
                    else
                    {
                        // 変更後のスケールで入れなおす(最大値は超えない)
                        FlexibleListItem(parent.ChildrenList[i], addVal);
                    }
                }
            }
            // Repositioning every frame lets the rows below follow the growing heights.
            List.Reposition(false);
            drag.RestrictWithinBounds(false);
            curFrame++;
            yield return null;
        }

        if (didExpansion != null) didExpansion();
    }

    /// <summary>
    /// 子クエストが閉じるアニメ
    /// </summary>
    /// <returns></returns>
    private IEnumerator ContractionAnimation(View_Listitem_SecretaryWishEvent_Parent parent, System.Action didContraction)
    {
        float addVal = -1f / COMP_FRAME;                                            // アニメ完了フレームあたりのスケール変化量
        int childNum = parent.ChildrenList.Count;                                   // 挿入情報数
        // Closing runs from the last child back to the first.
        int animStartIdx = childNum - 1;                                            // スケール変化開始インデックス
        int curFrame = 0;                                                           // 現在フレーム
        int interval = CalcStartInterval(childNum);                                 // 変化開始間隔

        while (0 <= animStartIdx)
        {
            for (int i = animStartIdx; i >= 0; i--)
            {
                if (parent.ChildrenList[i].transform.localScale.y <= 0f)
                {
                    // 変化終了しているなら次
                    animStartIdx = i - 1;
                }
                else
                {
                    // The last child waits one interval and each earlier child one interval more:
                    // with 3 children and interval 2, child 2 starts shrinking on frame 3, child 1
                    // on frame 5 and child 0 on frame 7.
                    if (curFrame <= ((childNum - i) * interval))
                    {
                        // 開始時間になってないなら次
                        continue;
                    }
                    else
                    {
                        // 変更後のスケールで入れなおす(最大値は超えない)
                        FlexibleListItem(parent.ChildrenList[i], addVal);
                    }
                }
            }
            List.Reposition(false);
            drag.RestrictWithinBounds(false);
            curFrame++;
            yield return null;
        }

        if (didContraction != null) didContraction();
    }

    /// <summary>
    /// 挿入情報数から、アニメの開始間隔を計算する
    /// </summary>
    /// <returns></returns>
    private int CalcStartInterval(int insertNum)
    {
        // Integer division splits the ten spare frames among the children and then subtracts one:
        // 3 children give 10/3-1 = 2, 5 children give 1, and 10 children give 0, which is raised
        // to 1.
        int result = Mathf.FloorToInt((FRAME - COMP_FRAME) / insertNum - 1);
        if (result <= 0)
        {
            result = 1;
        }
        return result;
    }

    /// <summary>
    ///  縦伸ばしアニメ
    /// </summary>
    /// <param name="target"></param>
    /// <param name="addScale"></param>
    private void FlexibleListItem(GameObject target, float addScale)
    {
        // The scale is clamped to 0..1, so the last step never overshoots and the finish tests in
        // both animations are met exactly.
        float scaleY = Mathf.Clamp(target.transform.localScale.y + addScale, 0, 1);
        Vector3 vec = new Vector3(target.transform.localScale.x, scaleY, target.transform.localScale.z);
        target.transform.localScale = vec;
        foreach (var widget in target.GetComponentsInChildren<UIWidget>())
        {
            // The NGUI widgets are marked changed so they are redrawn at the new scale.
            widget.MarkAsChanged();
        }
    }

    /// <summary>
    /// 親クエストのクエスト情報
    /// </summary>
    private RocQuestInfo[] ParentQuestInfoList
    {
        get
        {
            // Quests in the ReceivedReward state are dropped; the array is rebuilt each time the
            // property is read.
            return roQuestList.QuestInfoList.Where(i => i.State != (int)QuestState.ReceivedReward).ToArray();
        }
    }

}
