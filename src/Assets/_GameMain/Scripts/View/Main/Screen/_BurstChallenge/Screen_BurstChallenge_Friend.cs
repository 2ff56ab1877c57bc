/*
 * Shows the player's friends as a paged, checkable list so that burst-challenge tickets can be
 * shared with the checked friends. Init loads and sorts the friends, builds the page-skip control,
 * pre-checks the top entries up to the send limit and draws the first page. Each page change or
 * reshuffle redraws rows from friendList. The selection is kept by player ID in checkList across
 * pages. Tapping share sends the checked IDs to the server. After the result dialog is closed, the
 * sequence moves on to Finish.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using PELDETRO;
using PELDETRO.Net;
using BurstChallenge = PELDETRO.BurstChallenge;

/// <summary>
/// バーストチャレンジ　友達リストシーケンス
/// </summary>
public class Screen_BurstChallenge_Friend : MCView {
	public UIList List;

	// 友達リストの全体情報
	private FriendUserInfo[] friendList;

	// 共通データ
	private BurstChallenge.BurstChallengeData commonData = null;
	/// <summary>
	/// Loaded from Resources on first use through ListItemPrefab, then reused for every row.
	/// </summary>
	private GameObject listItemPrefab = null;
	/// <summary>
	/// Created once in Init; OnDestroy unsubscribes it and destroys it.
	/// </summary>
	private View_ListItem_PageSkip pageSkip = null;
	private int sendPlayerNumMax 		 = 0; 	 // 送れる最大数
	/// <summary>
	/// Player IDs of checked friends across all pages, not only the visible one, so a redraw can
	/// restore the ticks.
	/// </summary>
	private List<int> checkList			 = new List<int>(); // 選ばれた全体リスト
	/// <summary>
	/// Set only after the share result dialog is closed; a later share tap then goes straight to
	/// Finish.
	/// </summary>
	private bool bShared				 = false; // 送信済みかどうか

	private GameObject ListItemPrefab {
		get {
			if(listItemPrefab == null) {
				listItemPrefab	  = Resources.Load("_SecretScout/ListItem_SecretScout_Friend", typeof(GameObject)) as GameObject;
			}
			return listItemPrefab;
		}
	}

	//---------------------------------------------   public メソッド   -------------------------------------------------------

	/// <summary>
	/// 破棄および解放処理 
	/// </summary>
	protected override void OnDestroy()
	{
		if(pageSkip != null) {
			pageSkip.DidChangeEvent -= UpdateList;
			Destroy(pageSkip.gameObject);
			pageSkip = null;
		}
		listItemPrefab = null;

		base.OnDestroy ();
	}

	/// <summary>
	/// 開始：外部から呼ばれてこれが初めての起動する処理
	/// </summary>
	public void Init(BurstChallenge.BurstChallengeData data)
	{
		commonData = data;

		InitInternalLabel ();

		this.friendList = InitSortFriendList();
		if (this.friendList == null) {
			// With no list to show, the screen skips straight to the end of the sequence.
			this.commonData.GoNextSequence(BurstChallenge.Sequence.Finish);
			return;
		}

		if (pageSkip == null) {
			pageSkip = View_ListItem_PageSkip.Create ();
			pageSkip.DidChangeEvent += UpdateList;
		}
		pageSkip.Init(friendList.Length, 0);

		// 最大チケット送信数の取得
		sendPlayerNumMax = PELDETRO.Net.YTSParams.GetBurstChallnegeShareNum();

		ResetCheckList ();

		UpdateList (pageSkip);

	}

	//---------------------------------------------   privateメソッド   -------------------------------------------------------

	/// <summary>
	/// 友達リストの初期順を並び替える。
	/// ソート順：（チケット数、プレイヤーID)
	/// </summary>
	/// <returns>並び替えた友達リスト</returns>
	private FriendUserInfo[] InitSortFriendList()
	{
		// 友達のみ(申請中の相手は除く)
		var fl = System.Array.FindAll(YTSApp.SharedInstance.MyUser.FriendList.List, i => i.State == FriendUserState.Friend);
		// Orders by ticket count, highest first, and then by player ID, lowest first. For example,
		// friends with 5 and 3 tickets sort as 5, 3. Two friends with equal counts and IDs 10 and
		// 4 sort as 4, 10.
		System.Array.Sort(fl, (FriendUserInfo i, FriendUserInfo j) =>
		                  {
			if (i.SpecialTicketCount == j.SpecialTicketCount){
				return i.PlayerID - j.PlayerID;
			}
			return j.SpecialTicketCount - i.SpecialTicketCount;
		});
		return fl;
	}

	/// <summary>
	/// チェックリストを初期状態に戻す
	/// </summary>
	private void ResetCheckList()
	{
		checkList.Clear ();
		// Pre-checks the first entries of the current order, up to the send limit. With a limit of
		// 3 and 5 friends, the first 3 are checked; with 2 friends, both are checked.
		for(int i = 0; i < sendPlayerNumMax && i < friendList.Length; i++) {
			checkList.Add(friendList[i].PlayerID);
		}

	}

	/// <summary>
	/// リストを更新
	/// </summary>
	private void UpdateList(View_ListItem_PageSkip pageSkip)
	{
		// The page-skip row is taken out before clearing and added back after the new rows, so it
		// stays last in the list.
		this.List.Items.Remove (pageSkip.GetComponent <UIListItem>());
		this.List.ClearItems (true);

		var top = pageSkip.GetNowPageTopIndex();
		for (var i = 0; i < pageSkip.GetNowPageItemLength (); ++i) {
			// top is the absolute index of the page's first friend, so idx addresses the whole
			// sorted array.
			var idx				= top + i;
			var listItem		= this.List.CreateItem(ListItemPrefab).GetComponent<View_ListItem_SecretScoutFriend>();
			listItem.InitFromBurstChallenge (this.friendList[idx], this.DidCheckChange);

			if(checkList.Any(check => check == listItem.FriendUser.PlayerID) ) {
				listItem.CheckBox.isChecked = true;
			}
		}
		pageSkip.AddListItem (this.List);
		this.List.Reposition ();
	}

	// ラベルの更新
	private void UpdateLabel ()
	{
		// The count is tinted with the first color when more friends are checked than may be sent.
		var pCol = (checkList.Count > sendPlayerNumMax) ? "ff0000" : "ffffff";
		// Shows checked count over the cap, each padded to two characters. The cap is the smaller
		// of friend count and send limit; 4 checked with limit 3 and 5 friends gives 4/3 in the
		// over-limit color.
		var ticketTxt	= string.Format("[{2}]{0,2}[-]/{1,2}", checkList.Count, Mathf.Min(friendList.Length, sendPlayerNumMax), pCol);
		var ycTxt		= string.Format("{0}", YTSApp.SharedInstance.MyUser.Info.Static.Yc.ToString("#,0"));
		Labels ["PGM_GameNumText"].text = ticketTxt;
		Labels ["PGM_YCNum"].text		= ycTxt;
	}

	/// <summary>
	/// チェックが変更された
	/// </summary>
	private void DidCheckChange(FriendUserInfo user, bool bChecked)
	{
		if (bChecked) {
			// Guards against adding the same ID twice when a row is re-checked.
			if(!checkList.Any(i => i == user.PlayerID)) checkList.Add(user.PlayerID);
		}else{
			checkList.RemoveAll(i => i == user.PlayerID);
		}

		UpdateLabel ();
	}


	/// <summary>
	/// シェアボタンが押された
	/// </summary>
	private void DidTapShareTicket()
	{
		// 送信済みの場合は、終了へ進む
		if (bShared) {
			commonData.GoNextSequence(BurstChallenge.Sequence.Finish);
			return ;
		}

		// エラーメッセージ
		if (checkList.Count <= 0) {
			CommonDialogFactory.CreateSystemWithClose().Init(Localization.instance["SECRETSCOUT_FRIEND_1"]);
			return ;
		} else if (checkList.Count > sendPlayerNumMax) {
			CommonDialogFactory.CreateSystemWithClose().Init(Localization.instance["SECRETSCOUT_ERROR_1"]);
			return ;
		} 

		// サーバに通信する
		var reqApi = (PELDETRO.Net.NetCommand.REQ_API_SHARE_ABILITY_EXPLOSION).ToRequest() as PELDETRO.Net.ReqApiShareAbilityExplosion;
		// IDs go to the server as a comma-separated string, for example 12 and 7 become "12,7".
		reqApi.target_id_csv = string.Join(",", checkList.Select(i => i.ToString()).ToArray());
		reqApi.ConnectToServer((PELDETRO.Net.NetResponse res) => {
			// Nothing happens if the request failed or the screen was destroyed while waiting.
			if (this.IsDestroyed || res.IsError) return;

			DidEndShareRequest();
		});
	}

	/// <summary>
	/// 送信終了時の確認ダイアログ
	/// </summary>
	private void DidEndShareRequest()
	{
		var go = MCUIManager.CreateChildFromResources(null, "_BurstChallenge/_Share/Dialog_BurstChallenge_SharedTicket", typeof(GameObject));
		var dialog = go.GetComponent<View_DialogClose>();
		dialog.Init(string.Empty, () => {
			GameObject.Destroy(go);

			this.bShared = true;
			this.commonData.GoNextSequence(BurstChallenge.Sequence.Finish);
		});
	}

	/// <summary>
	/// 表示リストランダムに並びかえる
	/// </summary>
	private void DidTapRandomSelect()
	{
		this.friendList = RandomSortFriendList();
		// The ticks are reset to the top of the new order, and paging restarts at the first page.
		ResetCheckList();

		this.pageSkip.Init(friendList.Count<FriendUserInfo>(), 0);
		UpdateList(this.pageSkip);
	}

	/// <summary>
	/// 友達リストをランダムに並び変える
	/// </summary>
	/// <returns>並び変えたあとの友達リスト</returns>
	private FriendUserInfo[] RandomSortFriendList()
	{
		var before 	 = new List <FriendUserInfo>(friendList);
		var after  	 = new List <FriendUserInfo>(friendList.Length);
		while (before.Count > 0) {
			// Moves a randomly chosen remaining friend to the end of the result each round, so
			// every friend appears exactly once.
			var rem = before[Random.Range(0, before.Count)];
			before.Remove(rem);
			after.Add(rem);
		}
		return after.ToArray ();
	}
}
