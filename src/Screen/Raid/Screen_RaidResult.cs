/*
 * Shows the outcome of one finished raid. Init reads cached server data for the raid details, the
 * end result and the raid list, orders the contributors and finds the next raid, then starts a
 * coroutine chain. DispStart hides the dock and any thanks controls that are not needed, InitDisp
 * fills the rival panel and a paged contributor list, and PlayResultAnimation plays, in order, the
 * rival bar drain, the win/lose icon and the SP gain effect. A full-screen skip button jumps every
 * stage to its end state. Sending thanks sets isAlreadyThanks, which decides whether Back or Next
 * first asks for confirmation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PELDETRO;
using PELDETRO.Raid;

/**
 * @file Screen_RaidResult.cs
 * @brief レイドリザルト画面のスクリーンクラス
 */
public class Screen_RaidResult : YTSView
{
	#region 変数
	/// <summary>
	/// リストViewのリファレンス
	/// </summary>
	public UIList List;

	/// <summary>
	/// リスト項目用プレハブリファレンス(エントラントがいる場合)
	/// </summary>
	public GameObject EntrantListItem;
	
	/// <summary>
	/// リスト項目用プレハブリファレンス(エントラントがいない場合)
	/// </summary>
	public GameObject NoneListItem;

	/// <summary>
	/// SP獲得アイコンプレハブリファレンス
	/// </summary>
	public GameObject GainIcon;
	
	/// <summary>
	/// SPボーナス獲得アイコンプレハブリファレンス
	/// </summary>
	public GameObject BonusIcon;
	
	/// <summary>
	/// SP獲得アイコン表示座標の基準位置リファレンス
	/// </summary>
	public GameObject GainIconAnchor;
	
	/// <summary>
	/// 勝敗アイコンプレハブリファレンス
	/// </summary>
	public GameObject WinLoseIcon;
	
	/// <summary>
	/// 勝敗アイコン表示座標の基準位置リファレンス
	/// </summary>
	public GameObject ResultIconAnchor;
	
	/// <summary>
	/// SP非獲得演出用プレハブリファレンス
	/// </summary>
	public GameObject NotGetView;
	
	/// <summary>
	/// SP非獲得演出表示座標の基準位置リファレンス
	/// </summary>
	public GameObject NotGetViewAnchor;

	/// <summary>
	/// ドロップアイテム見る情報画面紹介バナープレハブリファレンス
	/// </summary>
	public GameObject DiscoverBonus;

	/// <summary>
	/// 相手エナジーバーリファレンス
	/// </summary>
	public UISlider RivalTeamPointBar;

	/// <summary>
	/// 獲得SPの色指定
	/// </summary>
	public Color BonusColor;

	/// <summary>
	/// エナジーアニメーション速度の調整用
	/// </summary>
	public float BarAnimSpeed = 1.0f;

	/// <summary>
	/// YTSScreen情報
	/// </summary>
	private RaidScreen m_screenData;

	/// <summary>
	/// アニメーション演出を再生中か
	/// </summary>
	private bool isPlayAnimation = true;

	/// <summary>
	/// イベントレイドかどうか
	/// </summary>
	private bool isEvent;

	/// <summary>
	/// 排除できたか
	/// </summary>
	private bool isEliminate;

	/// <summary>
	/// 感謝した経験があるかどうか
	/// </summary>
	private bool isAlreadyThanks;

	/// <summary>
	/// 全員に感謝したかどうか
	/// </summary>
	private bool isAlreadyThanksAll;
	
	/// <summary>
	/// 次レイドID保持用変数
	/// </summary>
	private int nextDetailRaidID;

	/// <summary>
	/// 次レイドのレイドテンプレートID保持用変数
	/// </summary>
	private int nextDetailRaidTemplateID;

	/// <summary>
	/// レイド情報
	/// </summary>
	private RaidInfo raidInfo;

	/// <summary>
	/// レイド貢献者リスト
	/// </summary>
	private List<RaidUserInfo> raidUserList;

	/// <summary>
	/// レイド結果情報
	/// </summary>
	private PELDETRO.Net.RocRaidEndResult roResult;

	/// <summary>
	/// ページ切り替え項目
	/// </summary>
	private View_ListItem_PageSkip pageSkip;

	/// <summary>
	/// アニメーションスキップ用ボタン
	/// </summary>
	private GameObject skipBtn;

	/// <summary>
	/// 勝敗アイコンのアニメーション
	/// </summary>
	private Animation winLoseAnim;

	/// <summary>
	/// SP獲得演出のアニメーション
	/// </summary>
	private Animation gainBonusAnim;

	/// <summary>
	/// SP獲得アイコン(スコアボーナス表示前)
	/// </summary>
	private GameObject gainIconObj;
	#endregion
	#region プロパティ
	#endregion
	#region Unity
	/// <summary>
	/// デストラクタ
	/// </summary>
	/// <returns>無し</returns>
	protected override void OnDestroy()
	{
		// Unsubscribes before destroying the page-skip row so it cannot call DidChangePage on this
		// screen while it is being torn down.
		if (this.pageSkip != null) {
			this.pageSkip.DidChangeEvent -= this.DidChangePage;
			Destroy (this.pageSkip.gameObject);
			this.pageSkip = null;
		}
		
		// Brings back the dock that DispStart hid when the screen began showing.
		Dock.SharedInstance.IsVisible = true;
		
		base.OnDestroy ();
	}

	/// <summary>
	/// 開始時に呼び出される
	/// </summary>
	/// <returns>無し</returns>
	void Start() 
	{
	}
	#endregion
	#region public
	/// <summary>
	/// 自身を初期化する
	/// </summary>
	/// <returns>無し</returns>
	public void Init(RaidScreen data)
	{
		// Input stays locked until PlayResultAnimation unlocks it, so no tap reaches the screen
		// while data, list and animations are still being prepared.
		MCUIManager.SharedInstance.LockInput = true;
		
		this.m_screenData = data;
		
		this.InitInternalLabel();
		this.InitInternalSprite();
		this.InitInternalButton();
		this.InitInternalSFLabel();

		var details = YTSNetManager.SharedInstance.NetCaches[PELDETRO.Net.ServerClassCode.RocRaidDetailsInfo] as PELDETRO.Net.RocRaidDetailsInfo;
		// Without cached raid details there is nothing to show, so an error dialog is shown and
		// closing it returns to the result list.
		if (details == null) {
			YTSNetManager.DispInvalidROErrorDialog (() => {
				this.GoResultScreen ();
			});
			return;
		}
		
		// レイド情報
		this.raidInfo = new RaidInfo (details.RocRaidInfo [0]);
		
		// リザルト順に並び替え
		var entries = details.RocRaidEntryInfo;
		// Ranks by AttackRivalPoint descending, then AttackRivalCount descending, then PlayerId
		// descending. Example: points 500, 500 and 300 with counts 3, 5 and 9 give the order
		// 500/5, 500/3, 300/9.
		Array.Sort(entries, (x, y) => {
			if (y.AttackRivalPoint == x.AttackRivalPoint) {
				if(y.AttackRivalCount == x.AttackRivalCount) {
					// 与ダメージ数・近接回数が同じ場合はプレイヤーIDで決定
					return y.PlayerId - x.PlayerId;
				}
				
				// 攻撃回数が多い方
				return y.AttackRivalCount - x.AttackRivalCount;
			}
			
			// 与ダメージ数が大きい方
			return y.AttackRivalPoint - x.AttackRivalPoint; 
		});
		
		// 貢献者リスト作成
		this.raidUserList = new List<RaidUserInfo>();
		// Self is inserted at index 0 and everyone else is appended, so the other players keep
		// their sorted rank behind self.
		foreach (var entry in entries) {
			// 自分が存在する場合は先頭に
			if(this.IsMyself(entry.PlayerId))
			{
				raidUserList.Insert(0, new RaidUserInfo(entry));
			}
			else {
				raidUserList.Add (new RaidUserInfo (entry));
			}
		}
		
		// オーナーを先頭に
		var owner = raidUserList.Find (i => i.PlayerID == this.raidInfo.OwnerID);
		// The owner is moved to the front after self was, so the order becomes owner, then self if
		// self is someone else, then the ranked rest. Example: [self, A, Owner, B] becomes [Owner,
		// self, A, B].
		if (owner != null) {
			this.raidUserList.Remove(owner);
			this.raidUserList.Insert(0, owner);
		}

		// 次のレイドを取得
		var raidList = YTSNetManager.SharedInstance.NetCaches[PELDETRO.Net.ServerClassCode.RocRaidInfoList] as PELDETRO.Net.RocRaidInfoList;
		var filter = YTSApp.SharedInstance.LocalData.Filter.RaidFilter;
		var sorted = PELDETRO.Raid.RaidHelper.GetSortedRaidInfoList(raidList.RocRaidInfo, filter);

		// If the current raid is not in the sorted list, FindIndex gives -1, so current + 1 is 0
		// and the first raid becomes the next one.
		int current = Array.FindIndex(sorted, (PELDETRO.Raid.RaidInfo i) => { return i.RaidID == data.DetailRaidID; } );

		// -1 means there is no next raid. The check below hides NEXT, and GoNextResult returns
		// early on it.
		nextDetailRaidID = -1;
		nextDetailRaidTemplateID = -1;
		if( current + 1 < sorted.Length )
		{
			nextDetailRaidID = sorted[current + 1].RaidID;
			nextDetailRaidTemplateID = sorted[current + 1].RaidTemplateID;
		}
		
		this.roResult = YTSNetManager.SharedInstance.NetCaches[PELDETRO.Net.ServerClassCode.RocRaidEndResult] as PELDETRO.Net.RocRaidEndResult;
		
		//イベント判定
		this.isEvent = PELDETRO.Raid.RaidHelper.CheckIsEventRaid((uint)this.m_screenData.DetailRaidTemplateID);
		//討伐成功判定
		this.isEliminate = this.raidInfo.RivalPointNow <= 0;

		// レイド発見ボーナスが無い時、紹介を行わない
		if( !this.isEliminate || this.roResult.BonusEpsp > 0 )
		{
			// The discovery-bonus banner stays visible only when the raid was eliminated and
			// BonusEpsp is 0 or less.
			this.DiscoverBonus.SetActive( false );
		}
		
		// NEXT調整
		if (nextDetailRaidID < 0 || nextDetailRaidTemplateID < 0) {
			this.InactiveNextButton();
		}
		
		// Display runs as a coroutine so DispStart can wait one frame before touching the labels
		// and list.
		StartCoroutine(DispStart());
	}
	#endregion
	#region Coroutine
	/// <summary>
	/// 演出を再生して表示を開始
	/// </summary>
	/// <returns>処理が終了する度に返る</returns>
	private IEnumerator DispStart()
	{
		Dock.SharedInstance.IsVisible = false;
		
		yield return null;
		
		// 自分のレイドではない場合，自分のみ参加していた場合感謝ボタン不要
		if (!raidInfo.IsSelfRaid || this.IsEntrantMyselfOnly() || raidUserList.Count <= 0) {
			// Thanks are not offered for another player's raid, when self is the only entrant, or
			// when there are no entrants. isAlreadyThanks is set here so that leaving skips the
			// confirmation dialog.
			this.HideAllThanksButton();
			Labels["Label_Message"].text = string.Empty;
			this.isAlreadyThanks = true;
		}
		
		this.InitDisp();
		
		StartCoroutine (this.PlayResultAnimation ());
	}
	#endregion

	#region 表示初期化
	/// <summary>
	/// Returns true when every entry is self, and also when the list is empty.
	/// </summary>
	private bool IsEntrantMyselfOnly() {
		foreach(var user in raidUserList) {
			if( !IsMyself(user.PlayerID) ) {
				return false;
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// 画面の内容を初期表示する
	/// </summary>
	/// <returns>無し</returns>
	private void InitDisp()
	{
		this.InitRivalTeamView();
		this.InitBonusView();

		// The page-skip row exists only when there are entrants. Its DidChangeEvent rebuilds the
		// list for the chosen page.
		if (this.raidUserList.Count > 0) {
			this.pageSkip = View_ListItem_PageSkip.Create ();
			this.pageSkip.DidChangeEvent += this.DidChangePage;
			this.pageSkip.Init (this.raidUserList.Count, 0);

			this.InitEntrantList ();
		} else {
			// エントラントがいない場合は空表示
			this.InitEmptyList();
		}
	}
	
	/// <summary>
	/// エントラントリストを初期化する
	/// </summary>
	/// <returns>無し</returns>
	private void InitEntrantList()
	{
		// Rebuilds only the current page, from the page's top index for the page's item count, so
		// this must run again on each page change.
		List.ClearItems (true);
		
		int idx = pageSkip.GetNowPageTopIndex ();
		int endIdx = idx + pageSkip.GetNowPageItemLength ();
		for (int i = idx; i < endIdx; ++i) {
			var item_obj = List.CreateItem(this.EntrantListItem);
			var item = item_obj.GetComponent<ListItem_RaidJoinedUser>();
			
			item.Init(raidUserList[i], this.DidTapThanks);
			// Each rebuild reads isAlreadyThanksAll, so rows on pages opened after a bulk thanks
			// show a disabled button.
			if (!raidInfo.IsSelfRaid) {
				item.HideThanksButton(); // 自分のレイドでない場合，感謝ボタン非表示
			}
			else if(this.isAlreadyThanksAll) {
				item.DisableThanksButton(); // 全員に感謝送信後
			}
		}
		
		// The page-skip row is appended only when there are 10 or more contributors.
		if (this.raidUserList.Count >= 10)
		{
			// ページのスキップボタン
			this.pageSkip.AddListItem (List);
		}
		
		this.List.Reposition (true);
	}
	
	/// <summary>
	/// エントラントがいない旨の項目を表示する
	/// </summary>
	/// <returns>無し</returns>
	private void InitEmptyList()
	{
		var item_obj = List.CreateItem(NoneListItem);
		var item = item_obj.GetComponent<MCSimpleView>();
		item.InitLabel();

		// With no entrants, a single placeholder row is shown with localized text.
		item.Labels["PGM_Text"].text = Localization.instance["RAID_GAME_RESULT_0"];
		
		this.List.Reposition (true);
	}
	
	/// <summary>
	/// 相手チーム側の情報を初期化
	/// </summary>
	/// <returns>無し</returns>
	private void InitRivalTeamView()
	{
		this.SFLabels["PGM_Finder"].Text = this.raidInfo.OwnerName;

		// On your own raid both help-time labels are blank. On other raids the help count is shown
		// and the upper list background is hidden.
		if (this.raidInfo.IsSelfRaid) {
			// 自分のレイドは赤ブロック
			Sprites["LogoPlate"].spriteName = "LogoPlate1";
			Labels["PGM_HelpTime"].text = string.Empty;
			Labels["Label_HelpTime"].text = string.Empty;
		}
		else {
			// 自分のレイド以外は青ブロック
			Sprites["LogoPlate"].spriteName = "LogoPlate0";
			Labels["PGM_HelpTime"].text = this.raidInfo.HelpedCount.ToString();
			
			// 他人が作ったレイドは上部リスト背景非表示
			Sprites["ListBg02"].gameObject.SetActive(false);
		}

		Sprites["TeamMark"].spriteName = this.raidInfo.RivalTeam.ToSpriteNameOfLogoS();
		Sprites["TeamRank"].spriteName = this.raidInfo.RivalRank.ToSpriteName();
		Labels["PGM_TeamName"].text = this.raidInfo.RivalTeamName;
		Labels["PGM_TeamLevel"].text = this.raidInfo.RivalTeamLevel.ToString();
		Labels["PGM_MaxPoint"].text = this.raidInfo.RivalPointMax.ToString();

		// Event raids use the EP icon and other raids the SP icon; InitBonusView makes the same
		// event/normal choice for the coin icon.
		Sprites["EP_mini"].spriteName = isEvent ? "Item_EP_mini" : "Item_SP_mini";
	}

	/// <summary>
	/// ボーナス情報の初期化
	/// </summary>
	/// <returns>無し</returns>
	private void InitBonusView() {
		// 為替アイコン表示
		Sprites["CoinIcon"].spriteName = isEvent ? "0x20000502" : "0x20000501";
	}
	#endregion
	#region 演出
	/// <summary>
	/// エナジーバーの増減演出→討伐成否演出の後、SP獲得演出
	/// </summary>
	/// <returns>処理が終了する度に返る</returns>
	IEnumerator PlayResultAnimation(System.Action didAnimation = null)
	{
		// The skip button is added and input unlocked only once the animation sequence begins.
		AddSkipBtn();
		MCUIManager.SharedInstance.LockInput = false;

		// Fraction of the rival's points left. Example: 300 of 1200 gives 0.25, so the bar tweens
		// from 1.0 down to 0.25.
		float restPer = (float)this.raidInfo.RivalPointNow / (float)this.raidInfo.RivalPointMax;
		yield return StartCoroutine (TweenRivalTeamPointBar (1.0f, restPer));

		yield return StartCoroutine (this.DispWinLoseIcon ());
		yield return StartCoroutine (GainBonus());
		RemoveSkipBtn();

		if (didAnimation != null) {
			didAnimation();
		}
	}

	IEnumerator TweenRivalTeamPointBar(float from, float to)
	{
		yield return null;
		
		// A non-decreasing target, for example 1.0 when no damage was dealt, is set at once
		// without a tween, and the label shows the matching points.
		if (to >= from) {
			// そのまま即位置代入
			UpdateExpBarHandler( to );
			Labels["PGM_RestPoint"].text = ((int)(this.raidInfo.RivalPointMax * to)).ToString();
			yield break;
		}
		
		// Set before the tween starts; CompleteExpBarHandler clears it, which ends the wait loop
		// below.
		this.isPlayAnimation = true;

		Hashtable hash = iTween.Hash (
			"from", from,
			"to", to,
			"speed", this.BarAnimSpeed,
			"onupdate", "UpdateExpBarHandler",
			"oncomplete", "CompleteExpBarHandler"
		);
		// iTween calls UpdateExpBarHandler and CompleteExpBarHandler by name on this object, so
		// renaming those methods would break the bar and leave the loop waiting forever.
		iTween.ValueTo (this.gameObject, hash);

		// アニメーション終了待機
		while( this.isPlayAnimation ) {
			yield return null;
		}

		// Points are recovered from the fraction. Example: 1200 * 0.25 = 300.
		Labels["PGM_RestPoint"].text = ((int)(this.raidInfo.RivalPointMax * to)).ToString();
	}
	
	/// <summary>
	/// レイドのエナジーバーを更新
	/// </summary>
	/// <returns>無し</returns>
	private void UpdateExpBarHandler( float value ) 
	{
		this.RivalTeamPointBar.sliderValue = value;
	}

	/// <summary>
	/// バー操作終了通知(アニメションで操作完了したことを知らせるため)
	/// </summary>
	/// <returns>無し</returns>
	private void CompleteExpBarHandler() 
	{ 
		// 操作完了を通知
		this.isPlayAnimation = false;
	}

	/// <summary>
	/// 勝敗アイコンを表示する(アニメーション演出)
	/// </summary>
	/// <returns>処理が終了する度に返る</returns>
	private IEnumerator DispWinLoseIcon()
	{
		yield return null;
		
		// The icon sprite shows win when the rival's points reached 0 or below, and loss
		// otherwise. The stored Animation also tells DidTapAnimSkip that this stage has started.
		GameObject go = MCUIManager.CreateChild(this.ResultIconAnchor, this.WinLoseIcon);
		
		// 勝利･敗北画像判定
		go.GetComponentInChildren<UISprite> ().spriteName = this.isEliminate ? "BattleWin" : "BattleLose";

		// 表示アニメーション設定
		this.winLoseAnim = go.GetComponentInChildren<Animation> ();
		this.winLoseAnim.Play ();
		
		while ( this.winLoseAnim.isPlaying ) {
			yield return null;
		}
	}

	/// <summary>
	/// SP獲得演出(アニメーション演出)
	/// </summary>
	/// <returns>処理が終了する度に返る</returns>
	private IEnumerator GainBonus()
	{
		yield return null;

		// On success the BonusEpsp amount is shown with the plain gain icon. If RaidSpId is above
		// 0, that icon is then replaced by the score bonus icon and the amount is recoloured with
		// BonusColor.
		if (this.isEliminate) {
			Labels["PGM_SPNum"].text = this.roResult.BonusEpsp.ToString();
			
			var goIcon = MCUIManager.CreateChild(this.GainIconAnchor, this.GainIcon);
			// Kept so that DidTapAnimSkip can swap the plain icon for the bonus icon if a skip
			// comes before the bonus stage.
			this.gainIconObj = goIcon;
			this.gainBonusAnim = goIcon.GetComponentInChildren<Animation>();
			this.gainBonusAnim.Play ();
			while ( this.gainBonusAnim.isPlaying ) {
				yield return null;
			}

			// レイドスコアボーナス
			if (this.roResult.RaidSpId > 0) {
				MCUIManager.SafeDestroy( ref goIcon );

				var goBonus = MCUIManager.CreateChild(this.GainIconAnchor, this.BonusIcon);
				var viewBonus = goBonus.GetComponent<View_RaidScore_BonusIcon>();
				viewBonus.Init(this.roResult.RaidSpId);
				
				Labels["PGM_SPNum"].color = this.BonusColor;
				
				viewBonus.BonusAnimation.Play();
				while ( viewBonus.BonusAnimation.isPlaying ) {
					yield return null;
				}
			}
		}
		else {
			// On failure only the not-obtained effect is played.
			this.gainBonusAnim = MCUIManager.CreateChild(this.NotGetViewAnchor, this.NotGetView).GetComponentInChildren<Animation>();
			this.gainBonusAnim.Play();
			
			while ( this.gainBonusAnim.isPlaying ) {
				yield return null;
			}
		}
	}

	/// <summary>
	/// ページが切り替わった時
	/// </summary>
	/// <returns>無し</returns>
	private void DidChangePage(View_ListItem_PageSkip sender)
	{
		// Takes the page-skip row out of List.Items before InitEntrantList clears the list and, at
		// 10 or more entries, appends the row again.
		this.List.Items.Remove (pageSkip.GetComponent<UIListItem> ());
		this.InitEntrantList ();
	}
	#endregion
	#region ボタン処理
	/// <summary>
	/// 全員に感謝ボタンを押した時の処理
	/// </summary>
	/// <returns>無し</returns>
	private void DidTapBulkPostThanks()
	{
		// Collects every contributor except self as the recipients of one bulk message.
		var playerIdList = new List<int>();
		foreach (var userInfo in this.raidUserList) {
			if (this.IsMyself (userInfo.PlayerID)) {
				continue;
			}
			
			playerIdList.Add(userInfo.PlayerID);
		}
		
		var dialog = Dialog_SendMsg_Input.Open(playerIdList.ToArray(), "MESSAGEBOARD_SEND_ALL");
		// The default message depends on whether the raid was eliminated.
		dialog.DefaultMessage = this.isEliminate ? Localization.instance["RAID_DEFAULT_THANKS_ALL"] : Localization.instance["RAID_DEFAULT_THANKS_FAILED"];
		// On success the rows on the current page, and the bulk button, are disabled.
		// isAlreadyThanksAll disables rows built later on other pages.
		dialog.DidEndSuccess += () => {
			foreach(var uiItem in this.List.Items) {
				var item = uiItem.GetComponent<ListItem_RaidJoinedUser>();
				if (item != null) {
					item.DisableThanksButton();
				}
			}
			
			this.DisableAllThanksButton();
			this.isAlreadyThanksAll = true;
			this.isAlreadyThanks = true;
		};
		dialog.DidEndCancel += () => {};
	}
	
	/// <summary>
	/// 感謝ボタンを押した時の処理
	/// </summary>
	/// <returns>無し</returns>
	private void DidTapThanks(ListItem_RaidJoinedUser item)
	{
		// 感謝送信ダイアログ表示
		var dialog = Dialog_SendMsg_Input.Open (item.UserInfo.PlayerID, item.UserInfo.OwnerName, "MESSAGEBOARD_SEND");
		dialog.DefaultMessage = this.isEliminate ? Localization.instance["RAID_DEFAULT_THANKS_INDIV"] : Localization.instance["RAID_DEFAULT_THANKS_FAILED"];
		// A single individual thanks also disables the bulk button and counts as having thanked.
		dialog.DidEndSuccess += () => {
			item.DisableThanksButton();
			this.DisableAllThanksButton();
			this.isAlreadyThanks = true;
		};
		dialog.DidEndCancel += () => {};
	}

	/// <summary>
	/// 帰るボタンを押した時の処理
	/// </summary>
	/// <returns>無し</returns>
	private void DidTapBack()
	{
		// Until some thanks has been sent, leaving asks for confirmation first, and only Yes goes
		// back.
		if (!isAlreadyThanks) {
			this.DispAttentionDialog(this.GoResultScreen);
		}
		else {
			this.GoResultScreen();
		}
	}
	
	void GoResultScreen()
	{
		this.m_screenData.ChangeMode(RaidScreen.Mode.ResultList, bChangeSuccess => {});
	}

	/// <summary>
	/// NEXTボタンを押した時の処理
	/// </summary>
	/// <returns>無し</returns>
	private void DidTapNextResult()
	{
		// The same confirmation rule as Back applies before moving on to the next result.
		if (!isAlreadyThanks) {
			this.DispAttentionDialog(this.GoNextResult);
		}
		else {
			this.GoNextResult();
		}
	}
	
	void GoNextResult()
	{
		// 次の処理判定
		if (nextDetailRaidID < 0 || nextDetailRaidTemplateID < 0) {
			return;
		}
		
		// Switches this screen to the result of the next raid found in Init.
		this.m_screenData.ChangeGameResultMode(this.nextDetailRaidID, this.nextDetailRaidTemplateID, bChangeSuccess => {});
	}

	void DispAttentionDialog(System.Action didTapYes)
	{
		var dialog = CommonDialogFactory.CreateSystemWithYesNo ();
		// Yes runs the given action before disposing the dialog, and No only disposes it.
		dialog.DidTapYesEvent += () => {
			didTapYes ();
			dialog.Dispose ();
		};
		dialog.DidTapNoEvent += () => {
			dialog.Dispose ();
		};
		
		dialog.Init (Localization.instance ["RAID_GAME_RESULT_1"]);
	}
	
	private void DidTapRivalTeam()
	{
		// Opens the rival NPC's profile; the callback from that page returns to the raid scene.
		YTSScreenNavigator.SharedInstance.GoToSceneUserPage (this.raidInfo.RivalID, PELDETRO.UserType.NPC, UserPageData.Mode.Profile,
			callBack => {
				YTSScreenNavigator.SharedInstance.GoToSceneRaid (callBack);
			},
			bSuccess => {});
	}
	
	/// <summary>
	/// アニメーションスキップ
	/// </summary>
	/// <returns>無し</returns>
	private void DidTapAnimSkip()
	{
		Debug.Log("======================== DidTapSkipAnim!!!!!!!! ========================");
		// Stops the coroutine chain wherever it was. Every Animation under this object is jumped
		// to its end, and any stage not yet created is created here and jumped to its end as well.
		StopAllCoroutines();

		foreach (var anim in GetComponentsInChildren<Animation>()) {
			AnimationSkip(anim);
		}

		// バーの動きを止めるのと位置の強制移動
		iTween.Stop(gameObject);
		// The same remaining fraction that PlayResultAnimation tweens toward, set directly.
		float per = (float)this.raidInfo.RivalPointNow / (float)this.raidInfo.RivalPointMax;
		RivalTeamPointBar.sliderValue = per;
		Labels["PGM_RestPoint"].text = ((int)(this.raidInfo.RivalPointMax * per)).ToString();

		// 勝敗アイコン
		if (winLoseAnim == null) 
		{
			// winLoseAnim is still null only if DispWinLoseIcon had not yet created the icon.
			var go = MCUIManager.CreateChild(this.ResultIconAnchor, this.WinLoseIcon);
			go.GetComponentInChildren<UISprite> ().spriteName = this.isEliminate ? "BattleWin" : "BattleLose";

			winLoseAnim = go.GetComponentInChildren<Animation>();
			winLoseAnim.Play();

			this.AnimationSkip(winLoseAnim);
		}

		// SP獲得演出
		if (this.isEliminate && this.roResult.RaidSpId > 0 && this.gainIconObj != null) {
			// If only the plain gain icon exists but a score bonus is due, the icon is removed and
			// gainBonusAnim is cleared so the block below rebuilds this stage, ending on the bonus
			// icon.
			MCUIManager.SafeDestroy( ref this.gainIconObj );
			this.gainBonusAnim = null;
		}
		// A null gainBonusAnim means the SP stage had not started or was reset above. This repeats
		// GainBonus without waiting.
		if (this.gainBonusAnim == null) 
		{
			if (this.isEliminate) {
				Labels["PGM_SPNum"].text = this.roResult.BonusEpsp.ToString();

				var goIcon = MCUIManager.CreateChild(this.GainIconAnchor, this.GainIcon);
				this.gainBonusAnim = goIcon.GetComponentInChildren<Animation>();
				this.gainBonusAnim.Play();
				this.AnimationSkip(this.gainBonusAnim);

				// レイドスコアボーナス
				if (this.roResult.RaidSpId > 0) {
					MCUIManager.SafeDestroy( ref goIcon );

					var goBonus = MCUIManager.CreateChild(this.GainIconAnchor, this.BonusIcon);
					var viewBonus = goBonus.GetComponent<View_RaidScore_BonusIcon>();
					viewBonus.Init(this.roResult.RaidSpId);

					Labels["PGM_SPNum"].color = this.BonusColor;

					viewBonus.BonusAnimation.Play();
					this.AnimationSkip(viewBonus.BonusAnimation);
				}
			}
			else {
				this.gainBonusAnim = MCUIManager.CreateChild(this.NotGetViewAnchor, this.NotGetView).GetComponentInChildren<Animation>();
				this.gainBonusAnim.Play();

				this.AnimationSkip(this.gainBonusAnim);
			}
		}

		RemoveSkipBtn ();
	}

	/// <summary>
	/// 指定アニメーションの終了状態にする
	/// </summary>
	/// <returns>無し</returns>
	private void AnimationSkip(Animation animation)
	{
		// Setting each state's time to its length puts the animation on its last frame.
		foreach (AnimationState state in animation) {
			state.time = state.length;
		}
	}

	/// <summary>
	/// アニメーションのスキップボタン追加
	/// </summary>
	/// <returns>無し</returns>
	private void AddSkipBtn() {
		// Any earlier skip button is removed first, so at most one exists.
		RemoveSkipBtn ();
		
		// ボタンスキップ用のGameObject生成
		skipBtn = new GameObject(gameObject.name + "_SkipBtn");
		skipBtn.transform.localPosition = new Vector3(0,-0,-100f);
		MCUIManager.AddChild (gameObject, skipBtn);
		
		// コライダー添付
		var collider = skipBtn.AddComponent<BoxCollider>();
		// The collider spans 640 by 960 so a tap over that area reaches the button.
		collider.size = new Vector3 (640f, 960f, 0f);
		
		// コールバック呼び出し添付
		var uiButtonMessage = skipBtn.AddComponent<UIButtonMessage>();
		// On release the button sends DidTapAnimSkip to this object by name.
		uiButtonMessage.target = gameObject;
		uiButtonMessage.functionName = "DidTapAnimSkip";
		uiButtonMessage.trigger = UIButtonMessage.Trigger.OnRelease;
	}
	
	/// <summary>
	/// アニメーションのスキップボタン削除
	/// </summary>
	/// <returns>無し</returns>
	private void RemoveSkipBtn() {
		if (skipBtn != null) {
			Destroy (skipBtn);
			skipBtn = null;
		}
	}
	#endregion
	#region その他の機能
	/// <summary>
	/// 自分のものかどうか
	/// </summary>
	/// <returns>自分ならtrue</returns>
	private bool IsMyself(int playerID)
	{
		// Compares against the logged-in user's player id.
		return (playerID == YTSApp.SharedInstance.MyUser.Info.Static.PlayerId);
	}

	/// <summary>
	/// 全員に感謝ボタンを非アクティブにする
	/// </summary>
	/// <returns>無し</returns> 
	private void DisableAllThanksButton()
	{
		this.Buttons ["AllThanksButton"].SetEnable(false);
	}
	
	/// <summary>
	/// 全員に感謝ボタンを非表示にする
	/// </summary>
	/// <returns>無し</returns>
	private void HideAllThanksButton()
	{
		this.Buttons ["AllThanksButton"].gameObject.SetActive (false);
	}

	/// <summary>
	/// NEXTボタンを非表示にして、中央に移動
	/// </summary>
	/// <returns>無し</returns>
	private void InactiveNextButton()
	{
		// Besides being hidden, NEXT is moved to x = 0.
		Buttons["NextButton"].gameObject.SetActive(false);

		var pos = Buttons["NextButton"].gameObject.transform.localPosition;
		pos.x = 0;
		Buttons["NextButton"].gameObject.transform.localPosition = pos;
	}
	#endregion
}
