/*
 * Keeps the user page's title in step with the current mode. It subscribes to UserPageData's
 * DidChangeMode in Init and unsubscribes on destroy. Back and close taps go to UserPageData.
 * UpdateButton chooses which button shows: back when there is a previous user, otherwise close
 * only when a close animation is needed, so the two never show together.
 */
using UnityEngine;
using PELDETRO;

/// <summary>
/// ユーザーページのHUD(表示中の画面名と、前のユーザーへ戻る/閉じるボタン).
/// </summary>
public class View_UserPage_HUD : MCView
{
    UserPageData m_commonData;
    bool m_isExistPrevUser;

    protected override void OnDestroy()
    {
        if ( m_commonData != null ) {
            m_commonData.DidChangeMode -= DidChangeMode;
        }
        base.OnDestroy();
    }

    public void Init( UserPageData commonData )
    {
        m_commonData = commonData;
        InitInternalLabel();
        InitInternalButton();
        m_commonData.DidChangeMode += DidChangeMode;
        Labels["PGM_Title"].text = Localization.instance["USERPAGE_TITLE_" + m_commonData.NowMode];
    }

    void DidChangeMode( UserPageData.Mode mode, System.Action<bool> didLoad )
    {
        Labels["PGM_Title"].text = Localization.instance["USERPAGE_TITLE_" + mode];
    }

    /// <summary>
    /// 戻るボタン(前のユーザーがいるとき)と閉じるボタン(他画面から開いたとき)の表示を更新する
    /// </summary>
    public void UpdateButton( bool isExistPrevUser, bool isNeedCloseAnim )
    {
        m_isExistPrevUser = isExistPrevUser;
        Buttons["BackButton"].gameObject.SetActive( isExistPrevUser );
        Buttons["CloseButton"].gameObject.SetActive( !isExistPrevUser && isNeedCloseAnim );
    }

    void DidTapBack()
    {
        // This repeats the check made by the last UpdateButton call, so a back tap does nothing
        // when no previous user was reported.
        if ( m_isExistPrevUser ) {
            m_commonData.BackToOtherUserPage();
        }
    }

    void DidTapClose()
    {
        m_commonData.CloseUserPage();
    }
}
