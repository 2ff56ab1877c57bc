/*
 * Lets the player pick friends to receive a shared scout and sends their player IDs to the server.
 * Init stores the scout data and derives the selection cap, and Start waits for that data before
 * building the friend array from the network cache and showing the first page. The selection is
 * kept in m_checkList as player IDs rather than in the list items, so each page change rebuilds
 * the items and re-applies their checks from it. Sending checks the count against the cap and
 * posts the IDs. Once the completion dialog has been closed, any later tap on send just calls the
 * end callback.
 */
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using UnityEngine;
using PELDETRO;
using PELDETRO.Net;

/// <summary>
/// フレンド一覧から指定して送信
/// </summary>
public class Screen_SecretScout_Friend : MCView
{
	public UIList List;
	private GameObject m_listItemPrefab;

	/// <summary>
	/// Player IDs currently checked, kept across page changes; DidCheckChange never adds an ID that
	/// is already present.
	/// </summary>
	private readonly List<int> m_checkList = new List<int>();
	/// <summary>
	/// Selection cap set in Init as send_count of the first extra-parameter row times successNum,
	/// e.g. 3 × 2 = 6.
	/// </summary>
	private int SEND_PLAYER_NUM_MAX;

	private SecretScoutData m_data;
	private int m_successNum;
	private RocFriendInfo[] m_list;
	private System.Action m_didEnd;
	/// <summary>
	/// Becomes true only when the send-complete dialog is closed; after that DidTapSend skips
	/// validation and calls m_didEnd directly.
	/// </summary>
	private bool m_bDidSend;

	private View_ListItem_PageSkip m_pageSkip;

    protected override void OnDestroy()
    {
	    // Unsubscribe before destroying so the page-skip object no longer holds a handler on this
	    // screen.
	    if (m_pageSkip != null)
	    {
		    m_pageSkip.DidChangeEvent -= DidChangePage;
		    Destroy(m_pageSkip.gameObject);
		    m_pageSkip = null;
	    }

		m_didEnd = null;
		m_listItemPrefab = null;

	    base.OnDestroy();
    }

    public void Init(SecretScoutData data, int successNum, System.Action didEnd)
    {
		m_data = data;
		m_successNum = successNum;
		m_didEnd = didEnd;
		m_bDidSend = false;
		// Only the first row (items[0]) of the parameter table is read.
		int sendCount = YTSApp.SharedInstance.ParamManager.GetParam<Tm_secret_scout_extra>().items[0].send_count;
		SEND_PLAYER_NUM_MAX = sendCount * successNum;
    }
	
	/// <summary>
	/// Start can run before Init has been called, so it yields one frame at a time until m_data is
	/// set.
	/// </summary>
	IEnumerator Start()
	{
		// Initが呼ばれたら直後にフレンドリストが来る
		while (m_data == null)
		{
			yield return null;
		}

		this.InitInternalLabel();
		m_list = this.FirstSortRoList();
		this.InitDisp();
    }

	/// <summary>
	/// Initial order: the cached friend list unchanged, or, for a scout from the present box, the
	/// friend who sent it moved to the front with the rest in cached order. Example: cache [A,B,C]
	/// with sender B gives [B,A,C].
	/// </summary>
	private RocFriendInfo[] FirstSortRoList()
	{
		RocFriendInfoList roList = YTSNetManager.SharedInstance.NetCaches[ServerClassCode.RocFriendInfoList] as RocFriendInfoList;
		if (!m_data.IsFromPresentBox)
		{
			return roList.FriendInfoList;
		}
		
		List<RocFriendInfo> originList = new List<RocFriendInfo>(roList.FriendInfoList);
		List<RocFriendInfo> sortedList = new List<RocFriendInfo>(roList.FriendInfoList.Length);
		RocFriendInfo sendFriendUser = originList.Find(i => i.TargetPlayerId == m_data.PresentItem.SendPlayerID);
		if (sendFriendUser != null)
		{
			originList.Remove(sendFriendUser);
			sortedList.Add(sendFriendUser);
		}
		return sortedList.Concat(originList).ToArray();
	}
	/// <summary>
	/// Same sender-first rule as FirstSortRoList, but the remaining friends are shuffled by
	/// repeatedly taking a random index from those left (the int overload of Random.Range excludes
	/// the upper bound).
	/// </summary>
	private RocFriendInfo[] SortRoList()
	{
		RocFriendInfoList roList = YTSNetManager.SharedInstance.NetCaches[ServerClassCode.RocFriendInfoList] as RocFriendInfoList;
		List<RocFriendInfo> originList = new List<RocFriendInfo>(roList.FriendInfoList);
		List<RocFriendInfo> sortedList = new List<RocFriendInfo>(roList.FriendInfoList.Length);
		if (m_data.IsFromPresentBox)
		{
			RocFriendInfo sendFriendUser = originList.Find(i => i.TargetPlayerId == m_data.PresentItem.SendPlayerID);
			if (sendFriendUser != null)
			{
				originList.Remove(sendFriendUser);
				sortedList.Add(sendFriendUser);
			}
		}
		while (originList.Count > 0)
		{
			RocFriendInfo info = originList[Random.Range(0, originList.Count)];
			originList.Remove(info);
			sortedList.Add(info);
		}
		return sortedList.ToArray();
	}

	/// <summary>
	/// The page-skip control is created only once. Every call replaces the selection with the first
	/// SEND_PLAYER_NUM_MAX friends of m_list, so after a random reorder a new set is preselected.
	/// With a cap of 6 and 4 friends, all 4 are checked.
	/// </summary>
	private void InitDisp()
	{
		if (m_pageSkip == null)
		{
			m_pageSkip = View_ListItem_PageSkip.Create();
			m_pageSkip.DidChangeEvent += DidChangePage;
		}

		m_pageSkip.Init(m_list.Length, 0);

		int checkNum = SEND_PLAYER_NUM_MAX;
		m_checkList.Clear();
		for (int i = 0; i < checkNum && i < m_list.Length; i++)
		{
			m_checkList.Add(m_list[i].TargetPlayerId);
		}

		// 一通り表示してからリストのチェック反映
		foreach (View_ListItem_SecretScoutFriend listItem in this.UpdateList())
		{
			View_ListItem_SecretScoutFriend item = listItem;
			if (m_checkList.Any(i => i == item.FriendUser.PlayerID))
			{
				item.CheckBox.isChecked = true;
			}
		}
	}

	/// <summary>
	/// Rebuilds only the current page, using the page-skip control's top index and item count to
	/// index into m_list.
	/// </summary>
	private IEnumerable<View_ListItem_SecretScoutFriend> UpdateList()
	{
        //ページスキップのUIリストアイテムがキャッシュされるのでデタッチしてから全消し
        List.Items.Remove(m_pageSkip.GetComponent<UIListItem>());
        List.ClearItems(true);
        
		//表示開始位置
		int idxBase = m_pageSkip.GetNowPageTopIndex();

		//リストを更新
		for (int i = 0; i < m_pageSkip.GetNowPageItemLength(); i++)
		{
			View_ListItem_SecretScoutFriend listItem;
			// Any exception while building or initialising a row skips that row without showing
			// it.
			try
			{
				//FriendUserInfoのインスタンスを作る
				FriendUserInfo user = new FriendUserInfo(m_list[idxBase + i]);
				//リストアイテムを生成
                listItem = List.CreateItem(ListItemPrefab).GetComponent<View_ListItem_SecretScoutFriend>();
				//リストアイテムの初期化
				listItem.Init(user, DidCheckChange);
			}
			catch
			{
				continue;
			}
			yield return listItem;
		}

		//リストにスキップボタンを追加する
		m_pageSkip.AddListItem(List);
		//リストを再配置
		List.Reposition(true);
	}
	/// <summary>
	/// Checkbox callback from each list item. Checking adds the ID once, and unchecking removes
	/// every copy. The counter label is then refreshed.
	/// </summary>
	private void DidCheckChange(FriendUserInfo user, bool bChecked)
	{
		if (bChecked)
		{
			if (!m_checkList.Any(i => i == user.PlayerID))
			{
				m_checkList.Add(user.PlayerID);
			}
		}
		else
		{
			m_checkList.RemoveAll(i => i == user.PlayerID);
		}
		this.UpdateLabel();
	}
	private void DidChangePage(View_ListItem_PageSkip sender)
	{
		foreach (View_ListItem_SecretScoutFriend listItem in this.UpdateList())
		{
			View_ListItem_SecretScoutFriend item = listItem;
			// Checks are set to both true and false because every item is newly created for the
			// page.
			item.CheckBox.isChecked = m_checkList.Any(i => i == item.FriendUser.PlayerID);
		}
	}
	private void UpdateLabel()
	{
		// The count turns red when the selection exceeds the cap, using NGUI colour tags. The
		// denominator is the cap clipped to the number of friends, e.g. 3 friends with cap 6 shows
		// "/ 3".
		string colorStr = m_checkList.Count > SEND_PLAYER_NUM_MAX ? "ff0000" : "ffffff";
		this.Labels["PGM_GameNumText"].text = string.Format("[{2}]{0,2}[-]/{1,2}", m_checkList.Count, Mathf.Min(m_list.Length, SEND_PLAYER_NUM_MAX), colorStr);
		this.Labels["PGM_YCNum"].text = string.Format("{0}", YTSApp.SharedInstance.MyUser.Info.Static.Yc.ToString("#,0"));
	}

	private void DidTapRandom()
	{
		// Reshuffles the friends, keeping the sender first, and resets the preselection through
		// InitDisp.
		m_list = this.SortRoList();
		this.InitDisp();
	}

	private void DidTapSend()
	{
		if (m_bDidSend)
		{
			m_didEnd();
			return;
		}

		// Sending is refused with a dialog when nothing is selected or the selection exceeds the
		// cap.
		if (m_checkList.Count <= 0)
		{
			CommonDialogFactory.CreateSystemWithClose().Init(Localization.instance["SECRETSCOUT_FRIEND_1"], null);
			return;
		}
		if (m_checkList.Count > SEND_PLAYER_NUM_MAX)
		{
			CommonDialogFactory.CreateSystemWithClose().Init(Localization.instance["SECRETSCOUT_ERROR_1"], null);
			return;
		}

		// ポケット秘書頼み送信リクエスト
		var req = NetCommand.REQ_API_SHARE_SPECIAL_SCOUT.ToRequest() as ReqApiShareSpecialScout;
		// IDs are sent as one comma-separated string, e.g. "101,205".
		req.player_id_csv = string.Join(",", m_checkList.Select(i => i.ToString()).ToArray());
		req.scout_id = m_data.ScoutID.ToString();
		req.success_num = m_successNum;
		req.ConnectToServer(res =>
		{
			// Nothing happens if the screen was destroyed while waiting or the server returned an
			// error; the completion dialog appears only on success.
			if (this.IsDestroyed || res.IsError)
			{
				return;
			}
			this.DispDialogSendEnd();
		});
	}

	private void DispDialogSendEnd()
	{
		GameObject go = Resources.Load("_SecretScout/Dialog_SecretScout_Sended", typeof(GameObject)) as GameObject;
		var dialog = Instantiate(go) as GameObject;
		View_DialogClose closeView = dialog.GetComponent<View_DialogClose>();
		// Closing the dialog destroys it, marks the send as done, then ends the screen.
		closeView.Init(string.Empty, () =>
		{
			Destroy(closeView.gameObject);
			m_bDidSend = true;
			m_didEnd();
		});
	}
	
	/// <summary>
	/// Loaded from Resources on first use and cached; the reference is cleared in OnDestroy.
	/// </summary>
	private GameObject ListItemPrefab
	{
		get
		{
			if (m_listItemPrefab == null)
			{
				m_listItemPrefab = Resources.Load("_SecretScout/ListItem_SecretScout_Friend", typeof(GameObject)) as GameObject;
			}
			return m_listItemPrefab;
		}
	}
}
