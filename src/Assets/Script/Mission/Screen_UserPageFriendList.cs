/*
 * Shows another user's friend list one page at a time, with a filter view and a page-skip control.
 * Init stores the page data, and Start polls each frame until that data exists before building the
 * display. The raw friend entries are wrapped once into m_FriendInfoList. Filter changes re-derive
 * m_sortedInfoList from it, and UpdatePage rebuilds the rows for the page the page-skip control
 * reports.
 */
using System;
using System.Collections;
using UnityEngine;
using PELDETRO;
using PELDETRO.Net;

public class Screen_UserPageFriendList : MCView
{
    public UIList List;
    public GameObject FilterAnchor;

    private UserPageData m_commonData;
    /// <summary>
    /// 表示中のフレンド情報
    /// </summary>
    private FriendUserInfo[] m_FriendInfoList;
    /// <summary>
    /// ソートされたフレンド情報
    /// </summary>
    private FriendUserInfo[] m_sortedInfoList;
    /// <summary>
    /// フレンドフィルター
    /// </summary>
    private View_FriendFilter m_friendFilterView;
    /// <summary>
    /// リストに表示しているページ
    /// </summary>
    private View_ListItem_PageSkip m_pageSkip;

    protected override void OnDestroy()
    {
        if (m_pageSkip != null)
        {
            // Unsubscribes and destroys the page-skip control. The filter view is only
            // unsubscribed.
            m_pageSkip.DidChangeEvent -= DidChangePage;
            Destroy(m_pageSkip.gameObject);
        }
        if (m_friendFilterView != null)
        {
            m_friendFilterView.DidChangeEvent -= DidChangeFilter;
        }

        base.OnDestroy();
    }

    IEnumerator Start()
    {
        // 時間がかかる可能性をはらんでいるため遅延して呼ぶ
        while (m_commonData == null)
        {
            yield return null;
        }
        InitDisp();
    }

    /// <summary>
    /// 他人のフレンド一覧に使用
    /// </summary>
    public void Init(UserPageData data)
    {
        m_commonData = data;
        this.InitInternalLabel();
        this.InitInternalButton();
    }

    private void InitDisp()
    {
        var profile = m_commonData.NowUserPageInfo.ProfileRO;
        // Shows the count as current over maximum, for example "12/50".
        Labels["PGM_FriendNum"].text = profile.NowNumFriend + "/" + profile.MaxNumFriend;

        var otherFriendInfo = m_commonData.NowUserPageInfo.FriendListRO.FriendInfoList;
        m_FriendInfoList = new FriendUserInfo[otherFriendInfo.Length];
        for (int i = 0; i < otherFriendInfo.Length; i++)
        {
            m_FriendInfoList[i] = new FriendUserInfo(otherFriendInfo[i]);
        }

        // With no friends, only the empty label is shown. No filter, page-skip control or rows are
        // created.
        if (m_FriendInfoList.Length == 0)
        {
            Labels["NoFriendLabel"].enabled = true;
            return;
        }
        Labels["NoFriendLabel"].enabled = false;

        // The filter view is created once and kept across calls.
        if (m_friendFilterView == null)
        {
            m_friendFilterView = MCUIManager.CreateChild(FilterAnchor, View_FriendFilter.Prefab).GetComponent<View_FriendFilter>();
            m_friendFilterView.DidChangeEvent += DidChangeFilter;
        }
        m_sortedInfoList = m_friendFilterView.Filter.Apply(m_FriendInfoList);

        m_pageSkip = View_ListItem_PageSkip.Create();
        // Paging starts on page 0 over the filtered count.
        m_pageSkip.Init(m_sortedInfoList.Length, 0);
        m_pageSkip.DidChangeEvent += DidChangePage;

        UpdatePage();
    }

    /// <summary>
    /// ページが切り替わった時
    /// </summary>
    private void DidChangePage(View_ListItem_PageSkip sender)
    {
        this.UpdatePage();
    }

    /// <summary>
    /// フィルタ条件を変更した時
    /// </summary>
    private void DidChangeFilter()
    {
        m_sortedInfoList = m_friendFilterView.Filter.Apply(m_FriendInfoList);

        // ページスキップを新規作成・エラー回避
        if (m_pageSkip != null)
        {
            // The filtered count may have changed, so paging restarts from page 0.
            m_pageSkip.Init(m_sortedInfoList.Length, 0);
        }

        this.UpdatePage();
    }

    /// <summary>
    /// ページを更新する
    /// </summary>
    private void UpdatePage()
    {
        // ページスキップ以外全削除
        List.Items.Remove(m_pageSkip.GetComponent<UIListItem>());
        // The page-skip row was taken out of Items first so the clear leaves it alone. It is added
        // back after the new rows.
        List.ClearItems(true);

        // ページ処理
        List.Reposition(true);
        // Rows cover indices start through start + length − 1 of the filtered array. If a page
        // held 10 rows, the second page would start at index 10.
        int start = m_pageSkip.GetNowPageTopIndex();
        for (int i = 0; i < m_pageSkip.GetNowPageItemLength(); i++)
        {
            ListItem_FriendList friendInfoItem = List.CreateItem(ListItem_FriendList.Prefab).GetComponent<ListItem_FriendList>();
            friendInfoItem.GetComponent<View_ListItem_FriendInfo>().Init(m_sortedInfoList[start + i]);
            friendInfoItem.InitForOther(m_sortedInfoList[start + i]);
            // Tapping a row's user link opens that user's page through DidTapOtherUserLink.
            friendInfoItem.DidTapUserLink += DidTapOtherUserLink;
        }
        m_pageSkip.AddListItem(List);

        List.Reposition(true);
    }

    /// <summary>
    /// プロフィールを表示する
    /// </summary>
    private void DidTapUserPage()
    {
        m_commonData.ChangeMode(UserPageData.Mode.Profile, (bool obj) =>
        {
            // 画面遷移演出終わり
        });
    }

    /// <summary>
    /// フリップフレンド一覧をタップ
    /// </summary>
    private void DidTapOtherUserLink(int playerId, Action<bool> didLoad)
    {
        // 選んだユーザーの画面へ遷移する
        m_commonData.GoToOtherUserPage(playerId, UserType.PC, UserPageData.Mode.Profile, didLoad);
    }
}
