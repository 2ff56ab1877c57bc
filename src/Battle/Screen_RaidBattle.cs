/*
 * Shows a raid boss's detail screen and drives the attack flow from it. Start waits for Init,
 * hooks the shared RaidBattleData events, builds the RaidInfo and the user page skip from the
 * cached details response, then builds the list (header, fixed items, one page of joined users,
 * notes). Reload fetches the details again and rebuilds, and CheckRaidFinished swaps in the
 * already-finished dialog when the raid is no longer active. An attack request from the battle
 * data leads through an optional digest to a scoreboard whose buttons go to rematch, relief
 * request, close or reward. The m_bEnabledButtonAction flag is shared by the back, owner and rival
 * taps so only one navigation runs at a time.
 */
using PELDETRO;
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using PELDETRO.Net;
using PELDETRO.Raid;

/// <summary>
/// 討伐ボス戦闘Screen
/// </summary>
public class Screen_RaidBattle : YTSView, PELDETRO.IViewReloadable
{
	#region Public variables

	/// <summary>
	/// ミニカードのアンカー
	/// </summary>
	public GameObject MiniCardAnchor;

	/// <summary>
	/// ライバルのポイントを示すバー
	/// </summary>
	public UISlider RivalPointBar;

	/// <summary>
	/// コンテンツを表示するリストオブジェクト
	/// </summary>
	public UIList List;

	/// <summary>
	/// ドラッグパネル
	/// </summary>
	public UIDraggablePanel DragPanel;

	/// <summary>
	/// 回復アイテムを開くアニメーション速度
	/// </summary>
	public float RecoverMenuAnimSpeed;

	/// <summary>
	/// トップ
	/// </summary>
	public GameObject TopItemPrefab;

	/// <summary>
	/// 回復アイテム
	/// </summary>
	public GameObject RecoverItemPrefab;

	/// <summary>
	/// バックボタン
	/// </summary>
	public GameObject BackItemPrefab;

	/// <summary>
	/// ユーザーの見出し
	/// </summary>
	public GameObject UserCaptionItemPrefab;

	/// <summary>
	/// 協力した人のリスト
	/// </summary>
	public GameObject JoinedUserItemPrefab;

	#endregion


	#region Private variables
	/// <summary>
	/// 渡されたデータ
	/// </summary>
	private PELDETRO.Raid.RaidScreen m_screenData;

	/// <summary>
	/// 渡された参加情報
	/// </summary>
	private PELDETRO.Raid.RaidInfo m_raidInfo;

	/// <summary>
	/// 参加情報のリスト
	/// </summary>
	private PELDETRO.Raid.RaidUserInfo[] m_raidUserList;

	/// <summary>
	/// 表示してるユーザーリスト
	/// </summary>
	private ListItem_RaidJoinedUser[] m_dispUserListItems = new ListItem_RaidJoinedUser[0];

	/// <summary>
	/// トップパーツ
	/// </summary>
	private View_ListItem_RaidBattleTop m_topView;

	/// <summary>
	/// 回復パーツ
	/// </summary>
	private View_ListItem_RaidBattleRecover m_recoverView;

	/// <summary>
	/// バックボタン
	/// </summary>
	private GameObject m_backButtonView;

	/// <summary>
	/// ユーザーの見出し
	/// </summary>
	private GameObject m_userCaptionView;

	/// <summary>
	/// ページスキップ
	/// </summary>
	private View_ListItem_PageSkip m_pageSkip;

	/// <summary>
	/// 注意書き
	/// </summary>
	private ListItem_RaidBattle_Notes m_notesView;

	/// <summary>
	/// 討伐ボス戦闘用のスコアボード
	/// </summary>
	private View_ScoreBoard_ResultHUD m_scoreboard;

	/// <summary>
	/// 討伐ボス戦闘情報
	/// </summary>
	private PELDETRO.Raid.RaidBattleData m_battleData = new PELDETRO.Raid.RaidBattleData();

	/// <summary>
	/// [戦う][トップへ]ボタンが押されたかどうか.
	/// </summary>
	private bool m_bEnabledButtonAction = true;

	#endregion


	#region Public methods

	/// <summary>
	/// DestroyEvent.
	/// </summary>
	protected override void OnDestroy()
	{
		// Removes the two handlers Start added so the battle data no longer calls into this
		// destroyed screen; if Start never got that far, removing a delegate that was never added
		// does nothing.
		if (m_battleData != null)
		{
			m_battleData.WillRaidAttackEvent -= BattleStart;
			m_battleData.WillOpenCloseRecoverMenuEvent -= WillOpenCloseRecoverMenu;
		}
		// The page skip is created by Start and destroyed here explicitly together with its
		// handler; it is null if Start was still waiting for Init.
		if (m_pageSkip != null)
		{
			m_pageSkip.DidChangeEvent -= DidChangePage;
			Destroy(m_pageSkip.gameObject);
		}
		base.OnDestroy();

	}

	/// <summary>
	/// Init
	/// </summary>
	/// <returns></returns>
	private IEnumerator Start()
	{
		// Start is a coroutine and yields one frame at a time until Init has set m_screenData, so
		// Init may be called after the object is instantiated, as
		// RaidDetailSController.OnDispStart does right after CreateChild.
		while (m_screenData == null)
		{
			yield return null;
		}
		m_battleData.WillRaidAttackEvent += BattleStart;
		m_battleData.WillOpenCloseRecoverMenuEvent += WillOpenCloseRecoverMenu;
		// The raid data comes from the network cache, not from m_screenData; only the first
		// RocRaidInfo entry is used.
		var _ro = YTSNetManager.SharedInstance.NetCaches[ServerClassCode.RocRaidDetailsInfo] as RocRaidDetailsInfo;
		m_raidInfo = new PELDETRO.Raid.RaidInfo( _ro.RocRaidInfo[0] );

		// ユーザーリスト
		m_pageSkip = View_ListItem_PageSkip.Create();
		// The page skip is sized by the total entry count and starts on page 0; AddUserList later
		// asks it for the current page's top index and item count.
		m_pageSkip.Init(_ro.RocRaidEntryInfo.Length, 0);
		m_pageSkip.DidChangeEvent += DidChangePage;

		// Must run after m_raidInfo and m_pageSkip are set, because UpdateHeader reads m_raidInfo
		// and UpdateDisp calls m_pageSkip.AddListItem.
		UpdateDisp();
		// 去ボス終了済みならダイアログ表示
		CheckRaidFinished();

		// にぎわい横もUIを消す
		Dock.SharedInstance.IsVisible = false;
	}

	/// <summary>
	/// Init
	/// </summary>
	/// <param name="data"></param>
	public void Init(PELDETRO.Raid.RaidScreen data)
	{
		// 引数のデータ
		m_screenData = data;


		// UIの初期化	
		base.InitInternalLabel();
		// These calls fill the Labels, Sprites, Buttons and SFLabels dictionaries that
		// UpdateHeader and DidTapReload index by name; Start waits for Init, so they exist before
		// the first UpdateDisp.
		base.InitInternalSprite();
		base.InitInternalButton();
		base.InitInternalSFLabel();
	}

	#endregion


	#region Private methods

	/// <summary>
	/// 表示ページが変わったら呼ばれる
	/// </summary>
	/// <param name="sender"></param>
	private void DidChangePage(View_ListItem_PageSkip sender)
	{
		// Any page change rebuilds the whole list, header included, and AddUserList then creates
		// the user items for the new page.
		UpdateDisp();
	}

	/// <summary>
	/// ヘッダー情報を更新
	/// </summary>
	private void UpdateHeader()
	{
		// 情報取得
		var _myUser = YTSApp.SharedInstance.MyUser;
		// The header mixes the player's own data (team name, Raid team set power, leader card)
		// with the rival's data taken from m_raidInfo.
		var _userInfo = _myUser.Info.Static;
		// チーム名
		if (SFLabels.ContainsKey("PGM_TeamNameVisitor"))
		{
			// The SF labels are looked up with ContainsKey so a prefab without them still works,
			// while the plain Labels are indexed directly and must exist.
			SFLabels["PGM_TeamNameVisitor"].Text = _userInfo.TeamName;
		}
		// 戦力
		Labels["PGM_TeamPower"].text = _myUser.GetTeamSet(PELDETRO.OrderSetInfo.SetType.Raid).TotalPower.ToString();
		// 自分のチームリーダーのミニカード
		CardSmall.CreateForSprite(new PELDETRO.PlayerCard(_userInfo.LeaderCardId), _myUser.CardList.LeaderCard.IsBurst, (CardSmall card) =>
		{
			// The mini card arrives through a callback; if the screen was destroyed in the
			// meantime the card is destroyed instead of being attached to the anchor.
			if (IsDestroyed)
			{
				Destroy(card.gameObject);
				return;
			}
			MCUIManager.AddChild(MiniCardAnchor, card.gameObject);
		});
		// バトルレベル
		Labels["PGM_BossLv"].text = "Lv." + m_raidInfo.RivalTeamLevel.ToString();
		// 討伐相手チーム名
		Labels["PGM_TeamNameHome"].text = m_raidInfo.RivalTeamName;
		// ライバルのランクマーク
		Sprites["TeamRank"].spriteName = m_raidInfo.RivalRank.ToSpriteName();
		// ライバルのチームマーク
		Sprites["TeamMark"].spriteName = m_raidInfo.RivalTeam.ToSpriteNameOfLogoS();
		// バトル進行度
		RivalPointBar.sliderValue = m_raidInfo.RivalPointPercent;
		// 対戦相手値
		Labels["PGM_TeamPointNow"].text = m_raidInfo.RivalPointNow.ToString();
		Labels["PGM_TeamPointMax"].text = m_raidInfo.RivalPointMax.ToString();
		// チームネーム
		if (SFLabels.ContainsKey("PGM_DiscoverName"))
		{
			SFLabels["PGM_DiscoverName"].Text = m_raidInfo.OwnerName;
		}
		// 自作戦だけ協力者数・出撃可能ライン表示情報表示しない
		if( m_raidInfo.IsSelfRaid )
		{
			// On the player's own raid the helper count label and value are hidden; otherwise they
			// are shown with HelpedCount.
			Labels["Label_HelpNum"].enabled = false;
			Labels["PGM_HelpNum"].enabled = false;
		}
		else
		{
			Labels["Label_HelpNum"].enabled = true;
			Labels["PGM_HelpNum"].enabled = true;
			Labels["PGM_HelpNum"].text = m_raidInfo.HelpedCount.ToString();
		}
	}

	/// <summary>
	/// リストの要素表示更新
	/// </summary>
	private void UpdateDisp()
	{
		// ヘッダー更新
		UpdateHeader();

		// リストのクリア
		List.ClearItems(false);
		// 現在の画面情報は削除
		DestroyUserList();

		// トップ・回復・バック　生成・配置
		if (m_topView == null)
		{
			// 初めての生成
			m_topView = List.CreateItem(TopItemPrefab).GetComponent<View_ListItem_RaidBattleTop>();
			// The top view and the recover view both get the same m_battleData, whose
			// WillRaidAttack and WillOpenCloseRecoverMenu events Start wired to BattleStart and
			// WillOpenCloseRecoverMenu.
			m_topView.Init(m_battleData, m_raidInfo);
		}
		else
		{
			// 更新
			m_topView.UpdateRaidInfo(m_raidInfo);
			// Topは毎回生成の必要がないので
			List.AddItem(m_topView.GetComponent<UIListItem>());
		}

		// The fixed items (top, recover, back, caption, notes) are created on the first pass and
		// kept in fields; later passes re-add them to the list after ClearItems, while the user
		// items are destroyed and recreated every time.
		if (m_recoverView == null)
		{
			// 初回生成
			m_recoverView = List.CreateItem(RecoverItemPrefab).GetComponent<View_ListItem_RaidBattleRecover>();
			m_recoverView.Init(m_battleData);
		}
		else
		{
			// 再利用
			List.AddItem(m_recoverView.GetComponent<UIListItem>());
			// On every rebuild after the first, Cancel is called on the reused recover view.
			m_recoverView.Cancel();
		}

		if (m_backButtonView == null)
		{
			m_backButtonView = List.CreateItem(BackItemPrefab).gameObject;
			m_backButtonView.GetComponent<MCSimpleView>().InitButton();
			// The back button's target is this screen's game object, so its tap is handled on this
			// screen.
			m_backButtonView.GetComponent<MCSimpleView>().Buttons["BackButton"].target = gameObject;
		}
		else
		{
			List.AddItem(m_backButtonView.GetComponent<UIListItem>());
		}

		// ユーザーの見出し　生成・配置
		if (m_userCaptionView == null)
		{
			m_userCaptionView = List.CreateItem(UserCaptionItemPrefab).gameObject;
		}
		else
		{
			List.AddItem(m_userCaptionView.GetComponent<UIListItem>());
		}

		// ユーザー生成　
		AddUserList();

		// ページスキップ配置
		m_pageSkip.AddListItem(List);

		// 注意書き生成・配置
		if (m_notesView == null)
		{
			// The notes prefab is loaded once through the static Prefab property, and its two
			// localized texts are set only when it is created.
			m_notesView = List.CreateItem(ListItem_RaidBattle_Notes.Prefab).GetComponent<ListItem_RaidBattle_Notes>();
			m_notesView.Init(Localization.instance["RAID_DETAIL_WARNING_0"], Localization.instance["RAID_DETAIL_WARNING_1"]);
		}
		else
		{
			List.AddItem(m_notesView.GetComponent<UIListItem>());
		}

		// リストの更新
		List.Reposition(true);
	}

	/// <summary>
	/// ユーザーリストの破棄
	/// </summary>
	private void DestroyUserList()
	{
		// Destroys the previous page's user items; the first call finds the initial empty array
		// and does nothing, and AddUserList replaces the array right after.
		foreach (var _i in m_dispUserListItems)
		{
			Destroy(_i.gameObject);
		}
	}

	/// <summary>
	/// ユーザーリストのアイテムの追加
	/// </summary>
	private void AddUserList()
	{
		// 情報取得
		var _ro = YTSNetManager.SharedInstance.NetCaches[ServerClassCode.RocRaidDetailsInfo] as RocRaidDetailsInfo;
		
		
		// ダメージ(大)、協力回数(大)、PlayerID(小)でソート
		var _list = new List<PELDETRO.Raid.RaidUserInfo>();
		// The full entry list is rebuilt from the cache on every call, even when only the page
		// changed.
		foreach (var _kvp in _ro.RocRaidEntryInfo)
		{
			_list.Add(new PELDETRO.Raid.RaidUserInfo( _kvp ));
		}
		// Sorts by DamageTotal descending, then AttackCount descending, then PlayerID ascending;
		// for example, x with damage 100 and y with damage 300 give 300 - 100 = 200 > 0, so y
		// comes before x.
		_list.Sort((RaidUserInfo x, RaidUserInfo y) =>
		{
			int dDmg = y.DamageTotal - x.DamageTotal;
			if (dDmg != 0)
			{
				return dDmg;
			}
			int dCount = y.AttackCount - x.AttackCount;
			if (dCount != 0)
			{
				return dCount;
			}
			return x.PlayerID - y.PlayerID;
		});

		// 作成者をトップに持ってくる
		var _owner = _list.Find(i => i.PlayerID == _ro.RocRaidInfo[0].OwnerPlayerId);
		// The owner is moved to index 0 whatever their rank, so sorted [A, B, Owner] becomes
		// [Owner, A, B]; if the owner has no entry the order is unchanged.
		if (_owner != null)
		{
			_list.Remove(_owner);
			_list.Insert(0, _owner);
		}

		m_raidUserList = _list.ToArray();

		// ページスキップでアイテム制限
		m_dispUserListItems = new ListItem_RaidJoinedUser[m_pageSkip.GetNowPageItemLength()];
		var _topIndex = m_pageSkip.GetNowPageTopIndex();
		// Shows the window from the page's top index onward; for example, a top index of 10 and a
		// page length of 10 show sorted entries 10 to 19.
		for (int i = 0; i < m_pageSkip.GetNowPageItemLength(); ++i)
		{
			m_dispUserListItems[i] = List.CreateItem(JoinedUserItemPrefab).GetComponent<ListItem_RaidJoinedUser>();
			m_dispUserListItems[i].Init(m_raidUserList[_topIndex + i]);
		}
	}

	/// <summary>
	/// リロード
	/// </summary>
	public void Reload()
	{
		// 詳細取得
		PELDETRO.Raid.RaidHelper.RequestDetailToServer(m_screenData.DetailRaidID, m_screenData.DetailRaidTemplateID, (bool bSuccess) =>
		{
			// A response that arrives after destruction, or a failed request, leaves the current
			// display as it was.
			if (IsDestroyed)
			{
				return;
			}
			if (!bSuccess)
			{
				return;
			}
			var _ro = YTSNetManager.SharedInstance.NetCaches[ServerClassCode.RocRaidDetailsInfo] as RocRaidDetailsInfo;
			m_raidInfo = new PELDETRO.Raid.RaidInfo( _ro.RocRaidInfo[0] );
			// A reload always returns to the first page, even if another page was being shown.
			m_pageSkip.Init(_ro.RocRaidEntryInfo.Length, 0);
			// The rebuild runs before the finished check, so the screen shows the latest state
			// behind the dialog.
			UpdateDisp();
			// 去ボス終了済みならダイアログ表示
			CheckRaidFinished();
		});
	}

	/// <summary>
	/// 討伐終了チェック
	/// </summary>
	private bool CheckRaidFinished()
	{
		// Returns true only when the raid is inactive and the dialog has been opened;
		// ReliefRequest uses this to skip its own finish dialog.
		bool _result = false;

		// 終了済み
		if (!m_raidInfo.IsActive)
		{
			_result = true;
			// ダイアログ表示
			Dialog_RaidBattleAlreadyFinished finishedDialog = Dialog_RaidBattleAlreadyFinished.Create();
			// On close the dialog checks whether the player has an entry in the cached details:
			// joined players fetch the result list and switch to game-result mode, others go back
			// to NowList. The dialog is destroyed only when that mode change succeeds, since this
			// dialog does not destroy itself.
			finishedDialog.Init(m_raidInfo, () =>
			{
				var _ro = YTSNetManager.SharedInstance.NetCaches[ServerClassCode.RocRaidDetailsInfo] as RocRaidDetailsInfo;
				bool _isJoined = System.Array.Find(_ro.RocRaidEntryInfo, (i) =>
				{
					return i.PlayerId == YTSApp.SharedInstance.MyUser.Info.Static.PlayerId;
				}) != null;
				if (_isJoined)
				{
					// 参加済み
					RaidHelper.InfoListRequestResultToServer((bool bSuccess) =>
					{
						// A failed result-list request or a destroyed screen stops here and leaves
						// the dialog open.
						if (!bSuccess || IsDestroyed)
						{
							return;
						}
						// 詳細へ。ここからリザルト画面へ
						m_screenData.ChangeGameResultMode(m_raidInfo.RaidID, m_raidInfo.RaidTemplateID, (bool bSuccessResult) =>
						{
							if (bSuccessResult)
							{
								DestroyScoreBoard();
								Destroy(finishedDialog.gameObject);
							}
						});
					});
				}
				else
				{
					// 未参加
					m_screenData.ChangeMode(RaidScreen.Mode.NowList, (bool bSuccessList) =>
					{
						if (bSuccessList)
						{
							// にぎわい横を表示する
							if (Dock.SharedInstance != null)
							{
								Dock.SharedInstance.IsVisible = true;
							}

							DestroyScoreBoard();
							Destroy(finishedDialog.gameObject);
						}
					});
				}
			});
		}
		return _result;
	}

	/// <summary>
	/// 回復メニュー開けるときの処理
	/// </summary>
	private void WillOpenCloseRecoverMenu(bool bOpen)
	{
		if (m_recoverView == null)
		{
			return;
		}

		// 入力禁止
		MCUIManager.SharedInstance.LockInput = true;

		// 開くときは1倍、閉じるときは0倍
		Vector3 _scale = bOpen ? Vector3.one : new Vector3(1f, 0f, 1f);
		// iTween calls the update and complete handlers by method name on this game object, so
		// renaming OnUpdateOpenCloseRecover or DidOpenCloseRecoverMenu would silently break them.
		Hashtable _args = iTween.Hash(
			"scale", _scale ,//出現位置
			"speed", RecoverMenuAnimSpeed,//iTweenの速度
			"easetype", iTween.EaseType.easeOutQuad,//入り方
			"onupdate", "OnUpdateOpenCloseRecover",
			"onupdatetarget", gameObject,
			"oncomplete", "DidOpenCloseRecoverMenu",
			"oncompletetarget", gameObject);
		//iTweenでズームアニメーションをかける
		iTween.ScaleTo(m_recoverView.gameObject, _args);
	}

	/// <summary>
	/// アニメ中の処理
	/// </summary>
	private void OnUpdateOpenCloseRecover()
	{
		// リストの更新　10回呼ぶのが気になるけど、壁移動追従にはこれが妥当かな
		List.Reposition(false);
		// Repositions on every tween step so the items below follow the recover view's changing
		// height, and keeps the drag panel within its bounds.
		DragPanel.RestrictWithinBounds(false);
	}

	/// <summary>
	/// アニメ終了時の処理
	/// </summary>
	private void DidOpenCloseRecoverMenu()
	{
		// A final reposition at the end of the tween, after which input is unlocked.
		OnUpdateOpenCloseRecover();
		// 入力有効
		MCUIManager.SharedInstance.LockInput = false;
	}

	/// <summary>
	/// 討伐ボス戦用ゲームプレイ
	/// </summary>
	/// <param name="didEnd">戦闘終了時に呼ぶメソッド</param>
	private void BattleStart(Action<bool> didEnd)
	{
		// リクエスト
		var _reqAttack = NetCommand.REQ_API_RAID_GAME_PLAY.ToRequest() as ReqApiRaidGamePlay;
		_reqAttack.raid_id = m_raidInfo.RaidID;
		_reqAttack.raid_template_id = m_raidInfo.RaidTemplateID;
		// The attack type is sent as its int value. The item list is then sorted in place by
		// UsePriority, highest first, and the IDs are joined with commas; for example, IDs 12 and
		// 7 become "12,7". With no items, use_item is left unset.
		_reqAttack.raid_attack = (int)m_battleData.AttackType;

		// 優先度順にソート
		m_battleData.ItemList.ItemList.Sort((a, b) => { return b.UsePriority - a.UsePriority; });
		// 使用アイテム
		var _useItemList = m_battleData.ItemList.ItemList.ToArray();
		
		// 使用アイテムが存在する場合
		if (_useItemList.Length > 0)
		{
			// ID一覧を"123,456,789"の文字列に変換
			string _itemIds = string.Join(",", Array.ConvertAll<PELDETRO.Raid.RaidRecoverItem, string>(_useItemList, i => i.ID.ToString()));
			
			// ID一覧をセット
			_reqAttack.use_item = _itemIds;
		}

		// 接続
		_reqAttack.ConnectToServer((NetResponse res) =>
		{
			if (IsDestroyed)
			{
				return;
			}
			// On error the attack is reported as failed; time-up, raid-ended and no-item codes
			// also trigger Reload so the screen shows the server's new state, which may open the
			// finished dialog.
			if (res.IsError)
			{
				didEnd(false);
				// 討伐ボス常時更新
				if (res.ResultCode == ServerResultCode.ERR_RAID_ATTACK_TIMEUP || res.ResultCode == ServerResultCode.ERR_RAID_END || res.ResultCode == ServerResultCode.ERR_RAID_NOT_ITEM)
				{
					Reload();
				}
			}
			else
			{
				// スコアボードを消す
				DestroyScoreBoard();
				// On success the old scoreboard is removed before the battle scene is shown.
				DispBattleScene( didEnd );
			}
		});
		
	}

	/// <summary>
	/// 戦闘用シーン表示
	/// </summary>
	private void DispBattleScene( Action<bool> didEnd )
	{
		// Screenを消す
		gameObject.SetActive(false);

		// Both the play result and the attack info come from the network cache; if either is
		// missing, an error dialog is shown and the attack ends as failed.
		var _roSB = YTSNetManager.SharedInstance.NetCaches[ServerClassCode.RocRaidGamePlay] as RocRaidGamePlay;
		var _roInfo = YTSNetManager.SharedInstance.NetCaches[ServerClassCode.RocRaidAttackInfo] as RocRaidAttackInfo;
		// 与えられたデータが無しなら戻る
		if (_roSB == null || _roInfo == null)
		{
			// 表示エラーもして戻る
			YTSNetManager.DispInvalidROErrorDialog(() =>
			{
				didEnd(false);
			});
			return;
		}

		RaidAttackInfo _attackInfo = new PELDETRO.Raid.RaidAttackInfo(_roInfo, m_raidInfo);

		// In digest mode the dock is hidden and the first digest entry is played; the scoreboard
		// is shown when playback finishes.
		if (m_battleData.IsDigest)
		{
			// にぎわい横OFF
			Dock.SharedInstance.IsVisible = false;
			// ダイジェスト再生
			Screen_Digest.Open(gameObject, _roSB.Digest[0], () =>
			{
				DispScoreBoard(_roSB, _attackInfo, didEnd);
			});
		}
		else
		{
			DispScoreBoard(_roSB, _attackInfo, didEnd);
		}

	}

	/// <summary>
	/// スコアボード表示
	/// </summary>
	/// <param name="roSB">Ro s b.</param>
	/// <param name="didEnd">Did end.</param>
	private void DispScoreBoard(RocRaidGamePlay roSB, RaidAttackInfo attackInfo, Action<bool> didEnd)
	{
		// にぎわい横ON
		Dock.SharedInstance.IsVisible = true;

		// スコアボード生成
		m_scoreboard = View_ScoreBoard_ResultHUD.Create();

		// When the boss is eliminated, only the reward and close callbacks are given and the
		// second and fourth callbacks are null; otherwise rematch, relief request, close and a
		// fourth callback are passed.
		if (attackInfo.IsEliminate)
		{
			// 討伐完了
			m_scoreboard.DispStart(
				roSB,
				attackInfo,
				() =>
				{
					// ダイアログ経由で完了にダメージ・ポイント・全バー最大化のアニメーション中に参加者リストが更新されるのを防ぐ
					ReceiptReward(didEnd);
				},
				null,
				() =>
				{
					CloseScoreBoard(didEnd);//終了
				},
				null);
		}
		else
		{
			m_scoreboard.DispStart(
				roSB,
				attackInfo,
				() =>
				{
					Rematch(didEnd);// 再戦
				},
				() =>
				{
					ReliefRequest(didEnd);// 協力要請
				},
				() =>
				{
					CloseScoreBoard(didEnd);// 終了
				},
				() =>
				{
					// すでに協力要請を１回している、または自分の討伐戦ではない
					if( m_raidInfo.ReliefCount > 0 || !m_raidInfo.IsSelfRaid )
					{
						// The left button is the relief-request button; it is disabled when a
						// relief request has already been made or the raid is not the player's
						// own.
						m_scoreboard.DisableLeftButton();
					}
				});
		}
	}

	/// <summary>
	/// 再戦
	/// </summary>
	/// <param name="didEnd"></param>
	private void Rematch(Action<bool> didEnd)
	{
		// The battle is reported as ended before the detail mode is reloaded; the scoreboard is
		// destroyed only if that mode change succeeds.
		didEnd(true);

		m_screenData.ChangeDetailMode(m_screenData.DetailRaidID, m_screenData.DetailRaidTemplateID, (bool bSuccess) =>
		{
			if (bSuccess)
			{
				DestroyScoreBoard();
			}
		});
	}

	/// <summary>
	/// 協力要請
	/// </summary>
	/// <param name="didEnd"></param>
	private void ReliefRequest(Action<bool> didEnd)
	{
		// Confirming sends the relief push-notification request; cancelling destroys the dialog
		// and ends with success.
		Dialog_ReliefRequest dlg = Dialog_ReliefRequest.Create();
		dlg.Init(() =>
		{
			var _reqRelief = NetCommand.REQ_API_SEND_RAID_PUSH_NOTIFICATION.ToRequest() as ReqApiSendRaidPushNotification;
			_reqRelief.raid_id = m_raidInfo.RaidID;
			_reqRelief.raid_template_id = m_raidInfo.RaidTemplateID;

			_reqRelief.ConnectToServer((NetResponse res) =>
			{
				if (IsDestroyed)
				{
					Destroy(dlg.gameObject);
					return;
				}
				// 対象がいない、または上限に達している
				if (res.ResultCode == ServerResultCode.ERR_PUSH_RAID_HELP_REQUEST_NOTHING || res.ResultCode == ServerResultCode.ERR_PUSH_RAID_HELP_REQUEST_OVER)
				{
					Destroy(dlg.gameObject);
					m_scoreboard.DisableLeftButton();
					didEnd(true);
					return;
				}

				if (!res.IsError)
				{

					// サーバーから受け取ったRaidの状態を表示する
					RocRaidDetailsInfo _detailInfo = res.ResultObjects.Find((o) => { return o.Key == ServerClassCode.RocRaidDetailsInfo; }).Value as RocRaidDetailsInfo;
					if (_detailInfo == null)
					{
						Destroy(dlg.gameObject);
						// With no detail info, an error dialog is shown and the flow restarts
						// through Rematch.
						YTSNetManager.DispInvalidROErrorDialog(() =>
						{
							// 最初からやり直す
							Rematch(didEnd);
						});
						return;
					}
					else
					{
						// 情報更新
						m_raidInfo = new PELDETRO.Raid.RaidInfo( _detailInfo.RocRaidInfo[0] );
						// ダイアログ破棄
						Destroy(dlg.gameObject);
						// 退治完了ならば完了から戦闘再開するので、協力申請完了ダイアログは要らない
						bool _bFinished = CheckRaidFinished();
						// If the raid has just finished, the already-finished dialog takes over;
						// otherwise a finish dialog is shown, which destroys itself when closed.
						if (!_bFinished)
						{
							// 完了ダイアログ
							Dialog_ReliefRequestFinish _finisihDialog = Dialog_ReliefRequestFinish.Create();
							_finisihDialog.Init(() =>
							{
								// 協力要請ボタンを無効にする
								m_scoreboard.DisableLeftButton();
								didEnd(true);
							});
						}
						else
						{
							// 協力要請ボタンを無効にする
							m_scoreboard.DisableLeftButton();
							didEnd(true);
						}
					}
				}
				else
				{
					didEnd(false);
				}
			});
		}, () =>
		{
			Destroy(dlg.gameObject);
			didEnd(true);
		});

	}

	/// <summary>
	/// スコアボードから離れる
	/// </summary>
	/// <param name="didEnd"></param>
	private void CloseScoreBoard(Action<bool> didEnd)
	{
		// Reports the battle as ended, then leaves through the same path as the back button,
		// including its double-tap guard.
		didEnd(true);
		DidTapBack();
	}

	/// <summary>
	/// ごほうび情報受取
	/// </summary>
	/// <param name="didEnd"></param>
	private void ReceiptReward(Action<bool> didEnd)
	{
		// Reports the battle as ended, fetches the result list, then switches to game-result mode
		// for this raid; the mode-change result is ignored.
		didEnd(true);
		PELDETRO.Raid.RaidHelper.InfoListRequestResultToServer((bool bSuccess) =>
		{
			if (bSuccess && !IsDestroyed)
			{
				// 再戦とかと違うため、スコアボードの破棄ではなく詳細の再参照画面へ
				m_screenData.ChangeGameResultMode(m_screenData.DetailRaidID, m_screenData.DetailRaidTemplateID, (bool bChangeSuccess) =>
				{

				});
			}
		});
	}

	/// <summary>
	/// スコアボード破棄
	/// </summary>
	private void DestroyScoreBoard()
	{
		if (m_scoreboard != null)
		{
			// The field is set to null after destroying, so later calls do nothing.
			Destroy(m_scoreboard.gameObject);
			m_scoreboard = null;
		}
	}


	/// <summary>
	/// 再読み込み
	/// </summary>
	private void DidTapReload()
	{
		Reload();
		// 連続で押して送信するとエラーが出てしまうので、ボタンに3秒タイマーを設置
		Buttons["ReloadButton"].SetEnable(false);
		// The reload button stays disabled for 3 seconds; UnlockReloadButton is called by name
		// through Invoke.
		Invoke("UnlockReloadButton", 3f);
	}

	/// <summary>
	/// 戻るボタンが押されたら呼ばれる
	/// </summary>
	private void DidTapBack()
	{
		// The flag is cleared while a mode change or page navigation is running and set again only
		// in its callback, and only if the screen still exists.
		if (!m_bEnabledButtonAction)
		{
			return;
		}
		m_bEnabledButtonAction = false;
		m_screenData.ChangeMode(RaidScreen.Mode.NowList, (bool bSuccess) =>
		{
			if (!IsDestroyed)
			{
				m_bEnabledButtonAction = true;
				if (!bSuccess)
				{
					return;
				}
				// にぎわい横を表示する
				if (Dock.SharedInstance != null)
				{
					Dock.SharedInstance.IsVisible = true;
				}
			}
		});
	}

	/// <summary>
	/// プレイヤーチームをタップ
	/// </summary>
	void DidTapOwnerTeam()
	{
		if (!m_bEnabledButtonAction)
		{
			return;
		}
		m_bEnabledButtonAction = false;

		// プレイヤー情報ページへ
		// 遷移先のScreenControllerを指定
		YTSScreenNavigator.SharedInstance.GoToSceneUserPage(
			m_raidInfo.OwnerID, PELDETRO.UserType.PC, UserPageData.Mode.Profile,
			(Action<bool> callBack) =>
			{
				// 戻ったVerの討伐詳細を作る
				RaidMainSController _raidMainScreenController = MCScreenController.Create<RaidMainSController>();
				// The return route builds a RaidMainSController that boots into Detail mode for
				// this same raid, so coming back from the profile page reopens this screen.
				_raidMainScreenController.BootMode = RaidScreen.Mode.Detail;
				_raidMainScreenController.BootRaidId = m_raidInfo.RaidID;
				_raidMainScreenController.BootRaidTemplateId = m_raidInfo.RaidTemplateID;
				YTSScreenNavigator.SharedInstance.GoToSceneRaid(_raidMainScreenController, callBack);
			},
			(bool bSuccess) =>
			{
				if (!IsDestroyed)
				{
					m_bEnabledButtonAction = true;
				}
			}
		);
	}

	/// <summary>
	/// 討伐ボスチームをタップ
	/// </summary>
	private void DidTapRivalTeam()
	{
		if (!m_bEnabledButtonAction)
		{
			return;
		}
		m_bEnabledButtonAction = false;

		// 敵情報ページへ
		// 遷移先のScreenControllerを指定
		YTSScreenNavigator.SharedInstance.GoToSceneUserPage(
			m_raidInfo.RivalID, PELDETRO.UserType.NPC, UserPageData.Mode.Profile,
			(Action<bool> callBack) =>
			{
			// 戻ったVerの討伐詳細を作る
				RaidMainSController _raidMainScreenController = MCScreenController.Create<RaidMainSController>();
				// Same return route as the owner tap, built for the rival's profile page.
				_raidMainScreenController.BootMode = RaidScreen.Mode.Detail;
				_raidMainScreenController.BootRaidId = m_raidInfo.RaidID;
				_raidMainScreenController.BootRaidTemplateId = m_raidInfo.RaidTemplateID;
				YTSScreenNavigator.SharedInstance.GoToSceneRaid(_raidMainScreenController, callBack);
			},
			(bool bSuccess) =>
			{
				if (!IsDestroyed)
				{
					m_bEnabledButtonAction = true;
				}
			}
		);
	}

	/// <summary>
	/// リロード用ボタンのタッチを無効から戻す.
	/// </summary>
	private void UnlockReloadButton()
	{
		// Invoke can fire after the screen is destroyed, so the button is touched only while the
		// screen still exists.
		if (IsDestroyed)
		{
			return;
		}
		Buttons["ReloadButton"].SetEnable(true);
	}
	#endregion
}
