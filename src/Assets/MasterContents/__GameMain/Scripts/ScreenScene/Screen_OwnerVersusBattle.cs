/*
 * Shows the pre-battle screen of an owner-versus match: a header comparing the player's team with
 * the opponent's, and a scrolling list of top, expand, recover, back and notes items. Init must be
 * called first; the Start coroutine waits until it has run, then hooks the battle-data events,
 * fills the header and builds the list. One OwnerVersusBattleData is shared with the list items,
 * so their planned item uses, attack type and view type reach BattleStart, which runs on
 * WillAttackEvent and sends the play request. Open and close requests on that data drive the
 * recover item's scale tween here.
 */
using System.Collections;
using PELDETRO;
using PELDETRO.OwnerVersus;
using PELDETRO.Net;

public class Screen_OwnerVersusBattle : YTSView ,
    IViewReloadable
{
	public UIList List;
	public UIDraggablePanel DragPanel;
	public UnityEngine.GameObject TopPrefab;
	public UnityEngine.GameObject ExpandPrefab;
	public UnityEngine.GameObject RecoverPrefab;
	public UnityEngine.GameObject BackPrefab;
	public UnityEngine.GameObject MiniCardAnchor1;
	public UnityEngine.GameObject MiniCardAnchor2;
	public UnityEngine.GameObject ClassAnchor1;
	public UnityEngine.GameObject ClassAnchor2;
	public float RecoverMenuAnimSpeed;

	private View_ListItem_OwnerVersusBattleTop m_topView;
	private View_ListItem_OwnerVersusBattleExpand m_expandView;
	private View_ListItem_OwnerVersusBattleRecover m_recoverView;
	private UnityEngine.GameObject m_backButtonView;
	private View_ListItem_SimpleNotes m_notesView;

	private OwnerVersusScreen m_screenData;
	/// <summary>
	/// Shared with every list item; it carries planned items, attack type and view type between
	/// them and this screen.
	/// </summary>
	private OwnerVersusBattleData m_battleData = new OwnerVersusBattleData();

	protected override void OnDestroy()
	{
		if (m_battleData != null)
		{
			m_battleData.WillAttackEvent -= BattleStart;
			m_battleData.WillOpenCloseRecoverMenuEvent -= WillOpenCloseRecoverMenu;
		}
		base.OnDestroy();
	}

	private IEnumerator Start()
	{
		// Waits a frame at a time until Init has set the screen data, since the header and the
		// list both read it.
		while(m_screenData == null)
		{
			yield return null;
		}
		m_battleData.WillAttackEvent += BattleStart;
		m_battleData.WillOpenCloseRecoverMenuEvent += WillOpenCloseRecoverMenu;

		InitDisp();

		UpdateDisp();

		// The dock stays hidden on this screen; the back and target-change paths show it again
		// only after a successful mode change.
		Dock.SharedInstance.IsVisible = false;
	}
	
	public void Init(OwnerVersusScreen data)
    {
        m_screenData = data;
        InitInternalLabel();
        InitInternalSprite();
        InitInternalButton();
	    InitInternalSFLabel();
	}

	private void InitDisp()
	{
		// ユーザー
		MyUserInfo userInfo = YTSApp.SharedInstance.MyUser;
		RocPlayerSync info = userInfo.Info.Static;
        OwnerVersusUserInfo userData = m_screenData.DetailUserInfo;
		
		// The card is made asynchronously; if the screen is destroyed before the callback, the
		// card is destroyed instead of being parented.
		CardSmall.CreateForSprite(new PlayerCard(info.LeaderCardId), userInfo.CardList.LeaderCard.IsBurst, (card) =>
		{
			if(IsDestroyed)
			{
				UnityEngine.Object.Destroy(card.gameObject);
				return;
			}
			MCUIManager.AddChild(MiniCardAnchor1, card.gameObject);
		});

		MCUIManager.AddChild(ClassAnchor1, m_screenData.VersusInfo.OwnerClass.CreateClassIcon().gameObject);

		TeamSet teamSet = userInfo.GetTeamSet(OrderSetInfo.SetType.OwnerVS);

		SFLabels["PGM_TeamName1"].Text = info.TeamName;
		Labels["PGM_TeamLevel1"].text = info.Level.ToString();
	    Labels["PGM_LeagueLevel1"].text = info.PennantLeagueLevel > 0 ? info.PennantLeagueLevel.ToString() : "-";

        Labels["PGM_TeamPower1"].text = teamSet.TotalPower.ToString();
		Sprites["TeamRank1"].spriteName = teamSet.GetRankTotal().ToSpriteName();

		// 相手
		CardSmall.CreateForSprite(new PlayerCard(userData.LeaderCardID), userData.IsLeaderBurst, (card) =>
		{
			if(IsDestroyed)
			{
				UnityEngine.Object.Destroy(card.gameObject);
				return;
			}
			MCUIManager.AddChild(MiniCardAnchor2, card.gameObject);
		});

		MCUIManager.AddChild(ClassAnchor2, userData.OwnerClass.CreateClassIcon().gameObject);

		SFLabels["PGM_TeamName2"].Text = userData.TeamName;
		Labels["PGM_TeamLevel2"].text = userData.TeamLevel.ToString();
	    Labels["PGM_LeagueLevel2"].text = userData.GetStrLeagueLv();

        Labels["PGM_TeamPower2"].text = userData.TeamPower.ToString();
		Sprites["TeamRank2"].spriteName = userData.TeamRank.ToSpriteName();

    }

	private void UpdateDisp()
	{
		// Each item view is created once and kept in a field, so a rebuild re-adds the same
		// objects to the emptied list.
		List.ClearItems(false);

		InitTopView();

		if (m_expandView == null)
		{
			m_expandView = List.CreateItem(ExpandPrefab).GetComponent<View_ListItem_OwnerVersusBattleExpand>();
			m_expandView.Init(m_battleData);
		}
		else
		{
			List.AddItem(m_expandView.GetComponent<UIListItem>());
		}

		if (m_recoverView == null)
		{
			m_recoverView = List.CreateItem(RecoverPrefab).GetComponent<View_ListItem_OwnerVersusBattleRecover>();
			m_recoverView.Init(m_battleData);
		}
		else
		{
			List.AddItem(m_recoverView.GetComponent<UIListItem>());
			// On a rebuild the recover menu is cancelled, which collapses it and drops any planned
			// item uses.
			m_recoverView.Cancel();
		}

		if (m_backButtonView == null)
		{
			m_backButtonView = List.CreateItem(BackPrefab).gameObject;
			m_backButtonView.GetComponent<MCSimpleView>().InitButton();
			m_backButtonView.GetComponent<MCSimpleView>().Buttons["BackButton"].target = gameObject;
		}
		else
		{
			List.AddItem(m_backButtonView.GetComponent<UIListItem>());
		}

		if (m_notesView == null)
		{
			m_notesView = List.CreateItem(View_ListItem_SimpleNotes.Prefab).GetComponent<View_ListItem_SimpleNotes>();
			m_notesView.Init(
				Localization.instance["OWNERVS_DETAIL_NOTE_TITLE"],
				Localization.instance["OWNERVS_DETAIL_NOTE_MESSAGE"]
			);
		}
		else
		{
			List.AddItem(m_notesView.ListItem);
		}

		List.Reposition(true);
	}

	private void InitTopView()
	{
		if (m_topView == null)
		{
			m_topView = List.CreateItem(TopPrefab).GetComponent<View_ListItem_OwnerVersusBattleTop>();
			m_topView.Init(m_battleData, m_screenData);
		}
		else
		{
			List.AddItem(m_topView.GetComponent<UIListItem>());
		}
	}

	private void WillOpenCloseRecoverMenu(bool bOpen)
	{
		if (m_recoverView == null)
		{
			return;
		}

		// Input stays locked until DidOpenCloseRecoverMenu runs at the end of the tween.
		MCUIManager.SharedInstance.LockInput = true;

		var endValue = bOpen ? UnityEngine.Vector3.one : new UnityEngine.Vector3(1, 0, 1);
		// Opening scales to full height and closing flattens Y to 0; iTween finds the update and
		// complete callbacks by method name, and with a speed value the duration depends on how
		// far the scale must travel.
		var args = iTween.Hash(
			"scale", endValue,
			"speed", RecoverMenuAnimSpeed,
			"easetype", iTween.EaseType.easeOutQuad,
			"onupdate", "OnUpdateOpenCloseRecover",
			"onupdatetarget", gameObject,
			"oncomplete", "DidOpenCloseRecoverMenu",
			"oncompletetarget", gameObject
		);
		iTween.ScaleTo(m_recoverView.gameObject, args);
	}
	private void OnUpdateOpenCloseRecover()
	{
		// Runs on each tween step so the list follows the item's changing height and the drag
		// panel eases back within bounds.
		List.Reposition(false);
		DragPanel.RestrictWithinBounds(instant:false);
	}
	private void DidOpenCloseRecoverMenu()
	{
		OnUpdateOpenCloseRecover();
		MCUIManager.SharedInstance.LockInput = false;
	}

	private void BattleStart(System.Action<bool> didEnd)
	{
		var req = NetCommand.REQ_API_PLAY_OWNER_VS_GAME.ToRequest() as ReqApiPlayOwnerVsGame;
		req.target_player_id = m_screenData.DetailUserInfo.PlayerID;
		req.attack_type = (int)m_battleData.AttackType;

		// Sorts the shared list in place by descending UsePriority, so priorities 1, 3, 2 are sent
		// as 3, 2, 1.
		m_battleData.ItemList.ItemList.Sort((a, b) =>
		{
			return b.UsePriority - a.UsePriority;
		});

		OwnerVersusRecoverItem[] items = m_battleData.ItemList.ItemList.ToArray();
		if (items.Length > 0)
		{
		    // Items with IDs 10 and 12 become "10,12"; with no planned items use_item is not set.
		    string str = string.Join(",", System.Array.ConvertAll(items, item => item.ID.ToString()));
			req.use_item = str;
		}

		req.ConnectToServer(res =>
		{
			if(IsDestroyed)
			{
				return;
			}
			if (res.IsError)
			{
				// Failure is reported first; full-points or missing-item errors then rebuild the
				// list, and a target change returns to the top mode.
				didEnd(false);
				if (res.ResultCode == ServerResultCode.ERR_OWNER_VS_POINT_FULL ||
					res.ResultCode == ServerResultCode.ERR_OWNER_VS_NOT_ITEM)
				{
					Reload();
				}
				if (res.ResultCode == ServerResultCode.ERR_OWNER_VS_TARGET_CHANGE)
				{
					m_screenData.ChangeMode(OwnerVersusScreen.Mode.Top, (bool bSuccess) =>
					{
						if (!bSuccess)
						{
							return;
						}
						// ドックを戻すだけのtempコード
						if (Dock.SharedInstance != null)
						{
							Dock.SharedInstance.IsVisible = true;
						}
					});
				}
				return;
			}
			// On success the result view chosen in the battle data opens, the dock closes at once,
			// and the caller learns whether the scene change worked.
			m_screenData.ChangeResultMode(m_battleData.Viewtype, (bool bSceneChangeSuccess) =>
			{
				Dock.SharedInstance.OpenCloseImmediate(false);
				didEnd(bSceneChangeSuccess);
			});
		});
	}

	private void DidTapReload()
	{
		Reload();
		Buttons["ReloadButton"].SetEnable(false);
		// Reload stays blocked for 3 seconds; Invoke finds UnlockReloadButton by its name.
		Invoke("UnlockReloadButton", 3f);
	}

	private void DidTapBack()
	{
		m_screenData.ChangeMode(OwnerVersusScreen.Mode.Top, (bool bSuccess) =>
		{
			if (!bSuccess)
			{
				return;
			}
			// ドックを戻すだけのtempコード
			if (Dock.SharedInstance != null)
			{
				Dock.SharedInstance.IsVisible = true;
			}
		});
	}

	private void UnlockReloadButton()
	{
		if(IsDestroyed)
		{
			return;
		}
		Buttons["ReloadButton"].SetEnable(true);
	}

	public void Reload()
	{
		UpdateDisp();
	}


}
