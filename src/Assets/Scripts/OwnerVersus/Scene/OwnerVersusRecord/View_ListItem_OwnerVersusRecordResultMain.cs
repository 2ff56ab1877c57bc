/*
 * Renders one row of the owner-versus record list: the local user's leader card and class icon on
 * the left, the opponent's on the right, win and loss lamps, counts and a result icon. Init stores
 * the data and fills the row. SetScoreView then attaches a detail view that starts collapsed. A
 * row tap scales that view open or shut with iTween, repositioning the parent list and clamping
 * its drag panel each frame while input is locked. Tapping a card opens that player's profile,
 * which returns to the record mode of the owner-versus screen.
 */
using UnityEngine;

public class View_ListItem_OwnerVersusRecordResultMain : YTSView
{
    /**
     * 機体カード描画位置(左).
     * */
    public GameObject LeftCardAnchor;

    /**
     * 機体カード描画位置(右).
     * */
    public GameObject RightCardAnchor;

    /**
     * クラスアイコン描画位置(左).
     * */
    public GameObject LeftClassAnchor;

    /**
     * クラスアイコン描画位置(右).
     * */
    public GameObject RightClassAnchor;

    /**
     * 対戦結果の詳細描画スピード.
     * */
    public float OpenCloseSpeed = 3.0f;

    #region class method

    private static GameObject InnerPrefab;
    public static GameObject Prefab
    {
        get
        {
            if (InnerPrefab == null)
            {
                InnerPrefab = Resources.Load("_OwnerVersus/_Record/ListItem_OwnerVersusRecordResultMain") as GameObject;
            }
            return InnerPrefab;
        }
    }

    protected override void OnDestroy()
    {
        // Destroying any row clears the shared cache, so the next Prefab access loads the resource
        // again.
        InnerPrefab = null;
        base.OnDestroy();
    }

    #endregion

    #region member

    /**
     * 表示データ.
     * */
    private PELDETRO.OwnerVersus.OwnerVersusRecordResultData m_resultData;

    /**
     * 詳細ビューの表示フラグ.
     * */
    private bool m_bOpenScoreView;

    /**
     * 詳細ビュー表示中に次に閉じるか開くかのフラグ.
     * */
    private bool m_bNextOpenClose;

    /**
     * 対戦結果の詳細ビュー.
     * */
    private View_ListItem_OwnerVersusRecordResultScore m_scoreView;

    /**
     * このビューの親になるリスト
     * */
    private UIList m_parentList;

    /**
     * 親のドラッグパネル
     * */
    private UIDraggablePanel m_parentDragPanel;

    #endregion

    /**
     * 初期化.
     * @param resultData    対戦結果データ
     * */
    public void Init(PELDETRO.OwnerVersus.OwnerVersusRecordResultData resultData)
    {
        // InitDisp reads this field and indexes Labels and Sprites by name, so it runs after the
        // field is set and both lookups are initialised.
        m_resultData = resultData;

        InitInternalLabel();
        InitInternalSprite();

        InitDisp();
    }

    /**
     * 表示処理.
     * */
    private void InitDisp()
    {
        // The left side always shows the local user from MyUser; only its class icon comes from
        // the result data.
        PELDETRO.MyUserInfo myUser = YTSApp.SharedInstance.MyUser;
        PELDETRO.Net.RocPlayerSync itemsSelf = myUser.Info.Static;

        // 対戦日時
        this.Labels["PGM_Date"].text = PELDETRO.UnixTimeHelper.UnixTimeToDateTimeString(m_resultData.PlayTime);

        // 機体カード／クラスアイコン
        CardSmall.CreateForButton(
            new PELDETRO.PlayerCard(itemsSelf.LeaderCardId),
            myUser.CardList.LeaderCard.IsBurst,
            DidTapMyUser,
            card =>
            {
                // If this row was destroyed before the callback runs, the card is destroyed
                // instead of being attached.
                if (this.IsDestroyed)
                {
                    GameObject.Destroy(card.gameObject);
                    return;
                }

                MCUIManager.AddChild(LeftCardAnchor, card.gameObject);
            });

        Component classIconObj1 = m_resultData.OwnOwnerClass.CreateClassIcon();
        MCUIManager.AddChild(LeftClassAnchor, classIconObj1.gameObject);

        CardSmall.CreateForButton(
            new PELDETRO.PlayerCard(m_resultData.TargetLeaderId),
            m_resultData.TargetIsBurst,
            DidTapTargetUser,
            card =>
            {
                if (this.IsDestroyed)
                {
                    GameObject.Destroy(card.gameObject);
                    return;
                }

                MCUIManager.AddChild(RightCardAnchor, card.gameObject);
            });

        Component classIconObj2 = m_resultData.TargetOwnerClass.CreateClassIcon();
        MCUIManager.AddChild(RightClassAnchor, classIconObj2.gameObject);

        // 勝敗
        for (int i = 0; i < 5; i++)
        {
            // A lamp is On when its index is below the count: WinCount 3 lights Win1_0 to Win1_2
            // and leaves Win1_3 and Win1_4 Off. The Win2 row does the same with LoseCount, and
            // draws appear only in the label below.
            this.Sprites["Win1_"+ i].spriteName =
                (i < m_resultData.WinCount) ? "OwnerStats_On" : "OwnerStats_Off";
            this.Sprites["Win2_" + i].spriteName =
                (i < m_resultData.LoseCount) ? "OwnerStats_On" : "OwnerStats_Off";
        }

        this.Labels["PGM_Win"].text = m_resultData.WinCount.ToString();
        this.Labels["PGM_Lose"].text = m_resultData.LoseCount.ToString();
        this.Labels["PGM_Draw"].text = m_resultData.DrawCount.ToString();

        PELDETRO.OwnerVersus.OwnerVersusRecordResultData.IssueType issue = m_resultData.GetIssue();
        // For any issue other than WIN or LOSE, both icons stay hidden.
        this.Sprites["ResultIcon1"].enabled = issue == PELDETRO.OwnerVersus.OwnerVersusRecordResultData.IssueType.WIN;
        this.Sprites["ResultIcon2"].enabled = issue == PELDETRO.OwnerVersus.OwnerVersusRecordResultData.IssueType.LOSE;
    }

    /**
     * 対戦結果の詳細ビューセット.
     * @param view              対戦結果の詳細ビューのインスタンス
     * @param parentList        このビューの親に設定されるリスト
     * @param parentDragPanel   下のリストのドラッグパネル
     * */
    public void SetScoreView(View_ListItem_OwnerVersusRecordResultScore view, UIList parentList, UIDraggablePanel parentDragPanel)
    {
        m_scoreView = view;
        m_parentList = parentList;
        m_parentDragPanel = parentDragPanel;

        // Sets the closed state: flag false, zero height and inactive, which is the same state a
        // finished close tween leaves.
        m_bOpenScoreView = false;
        m_scoreView.transform.localScale = new Vector3(1.0f, 0.0f, 1.0f);
        m_scoreView.gameObject.SetActive(false);
    }

    /**
     * 詳細ビューの開閉
     * @param bOpen     trueで開く
     * */
    private void OpenCloseTween(bool bOpen)
    {
        // Input stays locked until the tween's completion callback, so a second tap cannot start
        // an overlapping tween.
        MCUIManager.SharedInstance.LockInput = true;

        if (bOpen)
        {
            // The view is activated before it grows; on close it is deactivated only after the
            // tween ends.
            m_scoreView.gameObject.SetActive(true);
        }
        Vector3 scl = bOpen ? Vector3.one : new Vector3(1.0f, 0.0f, 1.0f);
        // iTween calls these callbacks by name on this row's gameObject, so the method names must
        // match. Using speed rather than a fixed time makes the duration depend on OpenCloseSpeed.
        System.Collections.Hashtable hash = iTween.Hash(
            "scale", scl,
            "speed", OpenCloseSpeed,
            "easetype", iTween.EaseType.easeOutQuad,
            "onupdate", "OnUpdateOpenCloseRecover",
            "onupdatetarget", gameObject,
            "oncomplete", "DidOpenCloseRecoverMenu",
            "oncompletetarget", gameObject);
        iTween.ScaleTo(m_scoreView.gameObject, hash);

        // m_bOpenScoreView keeps the old state until DidOpenCloseRecoverMenu commits this target.
        m_bNextOpenClose = bOpen;
    }

    /**
     * 開閉時の動的レポジション
     * */
    private void OnUpdateOpenCloseRecover()
    {
        // Runs every tween frame, so rows below follow the detail view's changing height and the
        // drag panel stays within bounds.
        m_parentList.Reposition(false);
        m_parentDragPanel.RestrictWithinBounds(false);
    }

    /**
     * 詳細の開閉終了時
     * */
    private void DidOpenCloseRecoverMenu()
    {
        OnUpdateOpenCloseRecover();

        // Input is unlocked after one last reposition at the final scale; a closed view is then
        // deactivated to match the state SetScoreView sets.
        MCUIManager.SharedInstance.LockInput = false;

        m_bOpenScoreView = m_bNextOpenClose;
        if (!m_bNextOpenClose)
        {
            m_scoreView.gameObject.SetActive(false);
        }
    }

    /**
     * タッチイベント.
     * */
    private void DidTapOpen()
    {
        // Rows with no detail view ignore taps.
        if (m_scoreView == null)
        {
            return;
        }

        OpenCloseTween(!m_bOpenScoreView);
    }

    #region card events

    /**
     * マイユーザタップイベント
     * @param card  カード
     * */
    private void DidTapMyUser(CardSmall card)
    {
        // Adapter from the CardSmall button callback, which passes the tapped card to the
        // parameterless handler.
        DidTapMyUser();
    }

    /**
     * マイユーザタップイベント
     * */
    private void DidTapMyUser()
    {
        PELDETRO.Net.RocPlayerSync itemStatic = YTSApp.SharedInstance.MyUser.Info.Static;
        // The callback given to the profile page leads back to Record mode; the final success flag
        // is ignored.
        YTSScreenNavigator.SharedInstance.GoToSceneUserPage(
            itemStatic.PlayerId,
            PELDETRO.UserType.PC,
            UserPageData.Mode.Profile,
            callback =>
            {
                YTSScreenNavigator.SharedInstance.GoToSceneOwnerVersus(
                    callback, PELDETRO.OwnerVersus.OwnerVersusScreen.Mode.Record);
            },
            bSuccess => { });
    }

    /**
     * 対戦相手タップイベント
     * @param card  カード
     * */
    private void DidTapTargetUser(CardSmall card)
    {
        DidTapTargetUser();
    }

    /**
     * 対戦相手タップイベント
     * */
    private void DidTapTargetUser()
    {
        // Same navigation as DidTapMyUser, but with the opponent's TargetPlayerId.
        YTSScreenNavigator.SharedInstance.GoToSceneUserPage(
            m_resultData.TargetPlayerId,
            PELDETRO.UserType.PC,
            UserPageData.Mode.Profile,
            callback =>
            {
                YTSScreenNavigator.SharedInstance.GoToSceneOwnerVersus(
                    callback, PELDETRO.OwnerVersus.OwnerVersusScreen.Mode.Record);
            },
            bSuccess => { });
    }

    #endregion

}
