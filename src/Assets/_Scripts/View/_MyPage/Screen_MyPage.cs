/*
 * Builds and drives the my-page home screen. On Start it hooks into the Dock and player-sync
 * events, fills the labels and HUD, and spawns the pennant, small ad banner and start-dash views
 * from Resources. The bottom icon strip, the info buttons and the leader card are created later,
 * only when InitDispIcons is called, with the card delayed by 0.1 s. The leader card is shown or
 * hidden by toggling the camera under CardAnchor. Navigation paths hide it before leaving and show
 * it again if the scene change fails. A set of tutorial methods re-targets and locks icons and
 * slide buttons so the tutorial can steer taps.
 */
using UnityEngine;

using System.IO;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using PELDETRO;
using PELDETRO.Net;
using PELDETRO.MyPage;
using PELDETRO.Raid;

using PELDETRO.SecretaryWish;

///////////////////////////////////////////////////////////////////////////////////////////////////////////////
///////////////////////////////////////////////////////////////////////////////////////////////////////////////
public class Screen_MyPage : YTSView
{	
	//=================================================================================================
	//【本体機能】

	//Unity上設定
	public GameObject CardAnchor;
	public UIList BannerList;
	public UIList InfoButtonList;
	public UIList BottomIconList;
	public UISlider ExpSlider;
	public GameObject SmallBannerAnchor;
	public GameObject StartDashAnchor;

	//表示プレハブ
	public GameObject ViewPennant { get ; private set; }	//ペナント

	//応援カードデータ
	CardLarge m_leaderCard = null;										//応援カード
	
	//初期化終了チェック
	public bool IsInitEnd { get ; private set; }

	//=================================================================================================
	//【制御用関数】


	///////////////////////////////////////////////////////////////////////////////////////////////////////////////
	///////////////////////////////////////////////////////////////////////////////////////////////////////////////
	void Awake()
	{
		// Stays false until Start has finished InitDisp, so outside code can poll IsInitEnd to
		// know the HUD and views exist.
		IsInitEnd = false;
	}

	///////////////////////////////////////////////////////////////////////////////////////////////////////////////
	///////////////////////////////////////////////////////////////////////////////////////////////////////////////
	protected override void OnDestroy()
	{
		// An exception thrown while unhooking is swallowed so base.OnDestroy still runs.
		try 
		{
			// Undoes each subscription and the delegate set in Start; otherwise the Dock and the
			// sync event would keep calling into this screen after it is destroyed.
			RocPlayerSync.DidChangeEvent -= UpdateHUD;

			var dock = Dock.SharedInstance;
			dock.IsValidGoToDelegate = null;
			dock.DidGoToErrorEvent -= DidDockGoToError;
			dock.WillChangeSubMenuOpenEvent -= WillChangeDockSubMenuOpenEvent;

			AppLogger.SharedInstance.LogEnd();
		} 
        catch (System.Exception)
		{
		}
		
		base.OnDestroy();
	}

	///////////////////////////////////////////////////////////////////////////////////////////////////////////////
	///////////////////////////////////////////////////////////////////////////////////////////////////////////////
	void Start()
	{
		AppLogger.Write("[Screen_MyPage] Start");

		if (!Directory.Exists(ClientDefine.AdvertiseDirectoryPath))
		{ 
			Directory.CreateDirectory(ClientDefine.AdvertiseDirectoryPath);
		}

		var dock = Dock.SharedInstance;
		// The Dock asks this delegate before a scene change and reports failures or sub-menu
		// toggles through the two events.
		dock.IsValidGoToDelegate = IsValidGoToScene;
		dock.DidGoToErrorEvent += DidDockGoToError;
		dock.WillChangeSubMenuOpenEvent += WillChangeDockSubMenuOpenEvent;

		RocPlayerSync.DidChangeEvent += UpdateHUD;

		InitDisp();

		AppLogger.Write("[Screen_MyPage] Start End");
		IsInitEnd = true;
	}

	//応援カード表示
	private void DidDockGoToError()
	{
		// A failed Dock navigation leaves the player on this screen, so the card hidden by
		// IsValidGoToScene is shown again.
		SetDispLeaderCard(true);
	}

	private void WillChangeDockSubMenuOpenEvent(bool bOpen)
	{
		// Also serves as the ChangeSceneEvent handler of icons and info buttons: true (leaving or
		// menu open) hides the card, false shows it.
		SetDispLeaderCard(!bOpen);
	}

	private void IsValidGoToScene(System.Action<bool> callback)
	{
		// Never blocks navigation: it only hides the card and then approves with true.
		SetDispLeaderCard(false);
		callback(true);
	}


	///////////////////////////////////////////////////////////////////////////////////////////////////////////////
	///////////////////////////////////////////////////////////////////////////////////////////////////////////////
	private void InitDisp()
	{
		InitInternalLabel();
		InitInternalButton();
		InitInternalSprite();
		InitInternalSFLabel();
		// Fills the HUD once here; after that RocPlayerSync.DidChangeEvent refreshes it.
		UpdateHUD();

		InitPennantView();
		InitSmallGachaBanner();
		CheckDispStartDashView();
	}

	private void InitPennantView()
	{
		// Premiere users get the premier pennant prefab, all others the rookie one.
		string sPrefabName = YTSApp.SharedInstance.MyUser.Info.Static.IsPremiere ? "_MyPage/View_Mypage_Pennant_Premier" : "_MyPage/View_Mypage_Pennant_Rookie";

		ViewPennant = MCUIManager.CreateChild(this.gameObject, Resources.Load(sPrefabName) as GameObject);
		var viewPennant = ViewPennant.GetComponent<View_Mypage_Pennant>();
		viewPennant.Init();
		viewPennant.SetEnableMypageCard = (bool bEnable) => SetDispLeaderCard(bEnable);
	}

	private void InitSmallGachaBanner()
	{
		var res = YTSNetManager.SharedInstance.NetCaches[ServerClassCode.RocGetAdBannerList] as RocGetAdBannerList;
		if (res == null) {
			// Without the cached banner list response an error dialog is shown and no banner is
			// built.
			YTSNetManager.DispInvalidROErrorDialog(() => {});
			return;
		}

		// Keeps banners of category 6 that do not have IsImpossible equal to 1 and whose time
		// window contains the server time. A StartTime or EndTime of 0 leaves that side open, so 0
		// and 0 means always eligible.
		var list = res.AdBannerList.Where(i =>
			i.Category == 6
			&& i.IsImpossible != 1
			&& (i.StartTime == 0 || i.StartTime <= YTSNetManager.SharedInstance.ServerTime)
			&& (i.EndTime == 0 || i.EndTime >= YTSNetManager.SharedInstance.ServerTime)
		);

		if (list.Count() <= 0) return;

		// Only one small banner is shown, the one with the lowest ViewPriority. For example,
		// priorities 3, 1 and 2 select the one with 1.
		RocAdBannerList item = list.OrderBy(i => i.ViewPriority).FirstOrDefault();

		var gameObject = MCUIManager.CreateChild(SmallBannerAnchor, Resources.Load("_MyPage/_Banner/MypageSmallBannerContainer") as GameObject);
		
		var listItem = gameObject.AddComponent<ListItem_Banner>();
		listItem.InitForMypageSmallBanner(item, 0.1f);
	}

	private void CheckDispStartDashView()
	{
		// The start-dash view exists only during the start-dash span; otherwise StartDashAnchor
		// stays empty.
		if (!YTSApp.SharedInstance.MyUser.Info.Static.IsNowStartDashSpan) return;

		var gameObject = MCUIManager.CreateChildFromResources(StartDashAnchor, "_Mypage/View_Mypage_StartDash", typeof(GameObject)) as GameObject;
		var stermView = gameObject.GetComponent<View_Mypage_StartDash>();
		// Tapping hides the card and goes to the mission scene; the card returns only if that
		// scene change fails.
		stermView.DidTapDelegate = () =>{
			SetDispLeaderCard(false);
			YTSScreenNavigator.SharedInstance.GoToSceneMission(false, (bSuccess) => {
				if (!bSuccess) SetDispLeaderCard(true);
			});
		};
		stermView.Init();
	}

    IEnumerator InitBottomIcon()
    {
        // Drops icons whose IsDisp is false and sorts the rest by ViewPriority ascending. The
        // query is lazy, so both foreach and Count() re-evaluate it.
        var list = YTSParams.GetMypageIconData().items
            .Select(i => new MyPageIconData(i))
            .Where(i => i.IsDisp);
        list = list.OrderBy(i => i.ViewPriority);

        foreach (var item in list)          // ソート順に表示
        {
            var go = View_ListItem_MypageIcon.Create(item);
            BottomIconList.AddItem(go.GetComponent<UIListItem>());
            go.ChangeSceneEvent += WillChangeDockSubMenuOpenEvent;
        }

        BottomIconList.Reposition();

        // With three or fewer icons, dragging is switched off and both slide buttons are hidden.
        if (list.Count() <= 3)  // 常に3件以下確定なら、非アクティブにして操作不可にする
        {
            BottomIconList.transform.parent.gameObject.GetComponent<UIDraggablePanel>().enabled = false;
            Buttons["SlideButton_L"].gameObject.SetActive(false);
            Buttons["SlideButton_R"].gameObject.SetActive(false);
        }

        // Recenter runs one frame after Reposition, once the repositioned items are in place.
        yield return null;
        BottomIconList.gameObject.GetComponent<UICenterOnChildEx>().Recenter();
    }

    /// <summary>
    /// ro defaults to null so the method works both as the sync event handler and as a direct call.
    /// Its value is not read; every value comes from MyUser.Info.
    /// </summary>
    private void UpdateHUD(RocPlayerSync ro = null)
	{
		var playerInfo = YTSApp.SharedInstance.MyUser.Info;

		// The team-name label may be absent, and its text is only assigned when it differs.
		if (SFLabels.ContainsKey("PGM_TeamName")) {
			if (SFLabels["PGM_TeamName"].Text != playerInfo.Static.TeamName) {
				SFLabels["PGM_TeamName"].Text = playerInfo.Static.TeamName;
			}
		}

		// Level is right-aligned to width 4, so level 7 gives "   7". YP and YC get group
		// separators, so 1234567 gives "1,234,567" under a comma-grouping culture.
		Labels["PGM_TeamLevel"].text = string.Format("{0,4}", playerInfo.Static.Level);
		Labels["PGM_YPNum"].text     = string.Format("{0}"  , playerInfo.Static.Yp.ToString("#,0"));
		Labels["PGM_YCNum"].text     = string.Format("{0}"  , playerInfo.Static.Yc.ToString("#,0"));
		ExpSlider.sliderValue        = playerInfo.Static.ExpPercent;

        Sprites["LogoIcon"].spriteName = ((TeamID)playerInfo.Static.FunTeamId).ToSpriteNameOfLogoS();
    }

	private void InitCard()
	{
		// While m_leaderCard is set, repeat calls do nothing.
		if (m_leaderCard != null) return;

		var ownPlayerCard = YTSApp.SharedInstance.MyUser.CardList.LeaderCard;
		if (ownPlayerCard == null) return;

		// Creation completes in a callback. If the screen was destroyed by then, the new card is
		// destroyed instead of attached, and m_leaderCard is set only after parenting and scaling
		// to half size.
		CardLarge.Create(ownPlayerCard, (card) => {
			if (IsDestroyed) {
				Destroy(card.gameObject);
				return;
			}

			MCUIManager.AddChild(CardAnchor, card.gameObject);
			card.transform.localScale = new UnityEngine.Vector3(0.5f, 0.5f, 1f);
			m_leaderCard = card;
		});
	}

	public void InitDispIcons()
	{
		// Once any info button exists, a second call returns without building anything.
		if (InfoButtonList.Items.Count > 0) return;

		StartCoroutine(InitBottomIcon());
		InitInfoButtonList();
		// The card is created 0.1 s later by method name; SetVisivleLeaderCardForTutorial cancels
		// this pending call.
		Invoke("InitCard", 0.1f);
	}

	private void InitInfoButtonList()
	{
		// Shows at most five info buttons. The first five kinds can fill every slot, and the
		// message and login-bonus buttons only take slots still free.
		int nCount = 0;
		var playerAsync = YTSApp.SharedInstance.MyUser.Info.Dynamic;

		////////////////////////////////
		// レイドリザルト
		if (RaidScreen.IsExistResultist) {
			CreateInfoButton("ListItem_MyPageInfoRaid");
			++nCount;
		}

		// プレゼント
		if (0 < playerAsync.PresentCount) {
			CreateInfoButton("ListItem_MyPageInfoPresent");
			++nCount;
		}

		// 友達申請
		if (0 < playerAsync.FriendMotionCount) {
			CreateInfoButton("ListItem_MyPageInfoFriends");
			++nCount;
		}

		// 秘書クエストの報酬受取
		if (SecretaryWishHelper.IsExistReward) {
			CreateInfoButton("ListItem_MyPageInfoQuest");
			++nCount;
		}

		// クイズ
		if (playerAsync.IsQuiz != 0) {
			CreateInfoButton("ListItem_MyPageInfoQuiz");
			++nCount;
		}

		// All five slots are taken, so message and login bonus are skipped, but Reposition must
		// still run before returning.
		if (5 <= nCount) {
			InfoButtonList.Reposition();
			return;
		}

        ////////////////////////////////
        // 公式お知らせ
        if (0 < playerAsync.MessageCount) {
			CreateInfoButton("ListItem_MyPageInfoMessage");
			// For example, four earlier buttons plus the message give 5, which leaves no room for
			// the login bonus.
			if (++nCount == 5) {
				InfoButtonList.Reposition();
				return;
			}
		}

		// ログインボーナス
		if (IsExistLoginBonusNotice()) {
			CreateInfoButton("ListItem_MyPageInfoBonus");
			++nCount;
		}

		InfoButtonList.Reposition();
	}

	private void CreateInfoButton(string prefabName)
	{
		// Passes this screen so the button can toggle the leader card itself.
		var view = InfoButtonList.CreateItem(Resources.Load("_MyPage/_InfoButtons/" + prefabName) as GameObject).GetComponent<View_ListItem_MyPageInfo>();
		view.Init(this);
		view.ChangeSceneEvent += WillChangeDockSubMenuOpenEvent;
	}

	/// <summary>
	/// A login-bonus button is due if the cached bonus list asks for its icon or the event info has
	/// a non-zero next special step. A missing cache counts as no.
	/// </summary>
	private bool IsExistLoginBonusNotice()
	{
		var bonusMaster = YTSNetManager.SharedInstance.NetCaches[ServerClassCode.RocLoginBonusItemList] as RocLoginBonusItemList;
		if (bonusMaster != null && bonusMaster.IsLoginBonusIcon != 0) return true;

		var bonus = YTSNetManager.SharedInstance.NetCaches[ServerClassCode.RocLoginBonusEventInfo] as RocLoginBonusEventInfo;
		if (bonus != null && bonus.NextSpecialStep != 0) return true;

		return false;
	}


    ///////////////////////////////////////////////////////////////////////////////////////////////////////////////
    ///////////////////////////////////////////////////////////////////////////////////////////////////////////////
    public void SetDispLeaderCard(bool bEnable)
	{
		// Hides or shows the card only by switching the camera under CardAnchor; the card object
		// is kept.
		CardAnchor.camera.enabled = bEnable;
	}

    #region "チュートリアル関連関数"

    /// <summary>
    /// Blocks rightward drags, disables every icon's tap collider and both slide buttons, and
    /// returns the team-edit icon, which is found by name.
    /// </summary>
    public View_ListItem_MypageIcon InitTutorialBottomIcons()
    {
        GameObject viewEditIcon = null;
        foreach (var item in BottomIconList.Items) {
            item.AdjustDragInputFunc = AdjustDragInputAtBottomIcon;
            item.DidTapEvent = (sender, bTap) => {
                // Releasing without a tap re-enables the panel that AdjustDragInputAtBottomIcon
                // switched off.
                if (!bTap) sender.draggablePanel.enabled = true;
            };
            if (item.gameObject.name.IndexOf("ListItem_MypageIcon_TeamEdit") >= 0) {
                viewEditIcon = item.gameObject;
            }
            item.gameObject.GetComponentInChildren<UIButtonMessageOnDragPanel>().collider.enabled = false;
        }

        Buttons["SlideButton_L"].collider.enabled = false;
        Buttons["SlideButton_R"].collider.enabled = false;

        return viewEditIcon.GetComponent<View_ListItem_MypageIcon>();
    }

    static Vector2 AdjustDragInputAtBottomIcon(UIListItem sender, Vector2 delta)
    {
        // A positive x delta disables the panel and is zeroed, so only leftward drags pass. For
        // example, (5, 2) becomes (0, 2).
        if (0 < delta.x) {
            sender.draggablePanel.enabled = false;
            delta.x = 0;
        }
        return delta;
    }

    public void InitTutorial1_3(View_ListItem_MypageIcon editIcon, GameObject tapTarget, string tapMethodName)
    {
        // Stops taps and leftover drag momentum, then recenters so the strip is at rest before the
        // arrow is placed.
        BottomIconList.IsEnableTap = false;
        BottomIconList.DraggablePanel.currentMomentum = Vector3.zero;
        BottomIconList.gameObject.GetComponent<UICenterOnChildEx>().Recenter();

        var icon = editIcon.gameObject;
        var anchor = icon.GetComponent<View_ListItem_MypageIcon>().TutorialArrowAnchor;
        MCUIManager.CreateChildFromResources(anchor, "_Tutorial/View_Tutorial_Allow_R", typeof(GameObject));
        UIButtonMessageOnDragPanel button = icon.GetComponentInChildren<UIButtonMessageOnDragPanel>();
        // The edit icon's button now sends tapMethodName to tapTarget, and its collider, turned
        // off in InitTutorialBottomIcons, is switched back on.
        button.target = tapTarget;
        button.functionName = tapMethodName;
        icon.GetComponentInChildren<UIButtonMessageOnDragPanel>().collider.enabled = true;
    }

    public void InitTutorial3_1(GameObject tapTarget, string tapMethodName)
    {
        BottomIconList.IsEnableTap = false;
        // Both slide buttons lose their collider and sprite, so the strip cannot be scrolled with
        // them.
        InitTutorial3_1Cursor(Buttons["SlideButton_L"].gameObject);
        InitTutorial3_1Cursor(Buttons["SlideButton_R"].gameObject);

        foreach (var item in BottomIconList.Items) {
            // Only the mission icon stays tappable and is redirected to the tutorial target; every
            // other icon loses its collider.
            if (item.gameObject.name.IndexOf("ListItem_MypageIcon_Mission") >= 0) {
                UIButtonMessageOnDragPanel button = item.gameObject.GetComponentInChildren<UIButtonMessageOnDragPanel>();
                button.target = tapTarget;
                button.functionName = tapMethodName;
            } else {
                item.gameObject.GetComponentInChildren<UIButtonMessageOnDragPanel>().collider.enabled = false;
            }
        }
    }

    static void InitTutorial3_1Cursor(GameObject go)
    {
        go.collider.enabled = false;
        go.GetComponentInChildren<UISprite>().enabled = false;
    }


    public void SetVisivleLeaderCardForTutorial(bool bEnable)
    {
        // Cancels the delayed InitCard from InitDispIcons first, so it cannot recreate a card the
        // tutorial removes.
        CancelInvoke("InitCard");
        if (bEnable) {
            if (m_leaderCard != null) return;
            InitCard();
        } else {
            if (m_leaderCard == null) return;
            // Unlike SetDispLeaderCard, hiding here destroys the card and clears the field, so
            // InitCard can build a new one later.
            Destroy(m_leaderCard.gameObject);
            m_leaderCard = null;
        }
    }
    public void InitPennantViewForTutorial()
    {
        // Both pennant tutorial calls rely on InitPennantView having set ViewPennant.
        ViewPennant.GetComponent<View_Mypage_Pennant>().InitTutorial();
    }

    public void InitPennantViewForTutorialEnd()
    {
        ViewPennant.GetComponent<View_Mypage_Pennant>().InitTutorialEnd();
    }
    #endregion


    ///////////////////////////////////////////////////////////////////////////////////////////////////////////////
    ///////////////////////////////////////////////////////////////////////////////////////////////////////////////
    private void DidTapCard()
	{
		// Tapping does nothing until the delayed InitCard has produced the card.
		if (m_leaderCard == null) return;

		// カードプレビュー表示
		var screenCardDetail = Screen_CardDetail.Create(YTSApp.SharedInstance.MyUser.CardList.LeaderCard, () => {
			SetDispLeaderCard(true);
		});
		if (screenCardDetail == null) return;

		SetDispLeaderCard(false);

		// The detail's card anchor goes under the object tagged CardCameraAnchor, while the detail
		// screen itself is parented to this screen.
		MCUIManager.AddChild(GameObject.FindWithTag("CardCameraAnchor"), screenCardDetail.ViewDetail.CardAnchor);
		MCUIManager.AddChild(this.gameObject, screenCardDetail.gameObject);
	}

	private void DidTapHometown()
	{
		SetDispLeaderCard(false);
		YTSScreenNavigator.SharedInstance.GoToSceneHometown(DidLoadScene);
	}

	private void DidLoadScene(bool bSuccess)
	{
		// The callback may arrive after this screen is gone, so it returns early. On failure the
		// hidden card is shown again.
		if (IsDestroyed) return;
		if (!bSuccess) SetDispLeaderCard(true);
	}

    private void DidTapCursorL() { DidTapCursour(-1); }

    private void DidTapCursorR() { DidTapCursour(+1); }

    private void DidTapCursour(int addIndex)
    {
        var centerOnChildEx = BottomIconList.gameObject.GetComponent<UICenterOnChildEx>();
        var centeredItem = centerOnChildEx.centeredObject.GetComponent<UIListItem>();

        // Moves the centered icon by one with wrap-around, and adding Count keeps the value
        // non-negative. For example, with 6 icons at index 0, moving left gives (0-1+6)%6 = 5.
        int index = (BottomIconList.Items.FindIndex(i => i == centeredItem) + addIndex + BottomIconList.Items.Count) % BottomIconList.Items.Count;
        centerOnChildEx.centeredObject = BottomIconList.Items[index].gameObject;

        // Input stays locked while the strip scrolls; DidTapCursourEnd unlocks it after 1.4 s.
        MCUIManager.SharedInstance.LockInput = true;
        Invoke("DidTapCursourEnd", 1.4f);
    }

    private void DidTapCursourEnd()
    {
        MCUIManager.SharedInstance.LockInput = false;
    }
}
