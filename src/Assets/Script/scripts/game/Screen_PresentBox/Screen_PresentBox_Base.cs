/*
 * Base screen for one present box tab. It waits for Init to supply shared data, then builds a
 * paged UIList of present rows, with optional header rows above them for all-receipt, the last
 * receipt result and the filter. Page changes, receipts and refreshes all lead to UpdatePageSkip,
 * which reloads items and the page count, followed by UpdateDisp, which rebuilds the rows.
 * Subclasses override UpdatePageSkip to re-order m_items, and UpdateDisp to create header rows
 * before calling the base.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PELDETRO;
using PELDETRO.Net;

public class Screen_PresentBox_Base : MCView
{
	public UIList List;

	/// <summary>
	/// Page to open on the next Start. UpdatePageSkip reads it once and then clears it.
	/// </summary>
	public static System.Nullable<int> BootPageIndex;

	protected PresentBoxData m_commonData { get; private set; }

	/// <summary>
	/// Header rows survive rebuilds. ClearListItem detaches them instead of destroying them.
	/// </summary>
	protected UIListItem m_listItemAllReceipt;

	protected UIListItem m_listItemFilter;

	protected View_ListItem_PageSkip m_pageSkip { get; private set; }

	/// <summary>
	/// Items currently paged, possibly re-ordered by a subclass. Page indexes refer to positions in
	/// this array, not in m_commonData.Items.
	/// </summary>
	protected PresentItem[] m_items { get; private set; }

	/// <summary>
	/// Result row for the most recent receipt. It is dropped on a page change and replaced on the
	/// next receipt.
	/// </summary>
	protected UIListItem m_listItemReceipt;

	protected override void OnDestroy()
	{
		// Unsubscribe before destroying the page control so its event cannot call back into this
		// screen.
		if (m_pageSkip != null)
		{
			m_pageSkip.DidChangeEvent -= DidChangePage;
			UnityEngine.Object.Destroy(m_pageSkip.gameObject);
			m_pageSkip = null;
		}
		if (m_listItemAllReceipt != null)
		{
			UnityEngine.Object.Destroy(m_listItemAllReceipt.gameObject);
		}
		if (m_listItemFilter != null)
		{
			UnityEngine.Object.Destroy(m_listItemFilter.gameObject);
		}
		base.OnDestroy();
	}

	/// <summary>
	/// Pins the list parent's x position to 0 on every frame, keeping the list from drifting
	/// sideways.
	/// </summary>
	private void Update()
	{
		UnityEngine.Vector3 localPosition = List.transform.parent.localPosition;
		localPosition.x = 0f;
		List.transform.parent.localPosition = localPosition;
	}

	public void Init(PresentBoxData commonData)
	{
		m_commonData = commonData;
	}

	/// <summary>
	/// Polls each frame until Init has run. The page control must exist and UpdatePageSkip must run
	/// before UpdateDisp, because UpdateDisp reads the item count from m_pageSkip.
	/// </summary>
	private IEnumerator Start()
	{
		while (m_commonData == null)
		{
			yield return null;
		}
		InitInternalLabel();
		NGUITools.FindInParents<UIPanel>(Labels["PGM_NoItem"].gameObject).enabled = false;
		List = GetComponentInChildren<UIList>();
		m_pageSkip = View_ListItem_PageSkip.Create();
		m_pageSkip.DidChangeEvent += DidChangePage;
		UpdatePageSkip();
		UpdateDisp();
	}

	/// <summary>
	/// The receipt result row only stays on the page where the receipt happened.
	/// </summary>
	private void DidChangePage(View_ListItem_PageSkip sender)
	{
		if (m_listItemReceipt != null)
		{
			UnityEngine.Object.Destroy(m_listItemReceipt.gameObject);
			m_listItemReceipt = null;
		}
		UpdateDisp();
	}

	protected virtual void UpdateDisp()
	{
		ClearListItem();
		if (m_pageSkip.ListItemLength <= 0)
		{
			UpdateDispEmpty();
		}
		else
		{
			UpdateDispPresent();
		}
	}

	/// <summary>
	/// The all-receipt row is hidden and left out of the list. The receipt row is still added, so
	/// the result of receiving the last item stays visible. The message key comes from the mode
	/// name, for example mode Item gives "PRESENTBOX_LIST_NO_Item".
	/// </summary>
	private void UpdateDispEmpty()
	{
		if (m_listItemAllReceipt != null)
		{
			m_listItemAllReceipt.gameObject.SetActive(false);
		}
		if (m_listItemReceipt != null)
		{
			List.AddItem(m_listItemReceipt);
		}
		if (m_listItemFilter != null)
		{
			List.AddItem(m_listItemFilter);
		}
		List.Reposition(true);
		NGUITools.FindInParents<UIPanel>(Labels["PGM_NoItem"].gameObject).enabled = true;
		Labels["PGM_NoItem"].text = Localization.instance["PRESENTBOX_LIST_NO_" + m_commonData.NowMode.ToString()];
	}

	private void UpdateDispPresent()
	{
		NGUITools.FindInParents<UIPanel>(Labels["PGM_NoItem"].gameObject).enabled = false;
		if (m_listItemAllReceipt != null)
		{
			m_listItemAllReceipt.gameObject.SetActive(true);
			List.AddItem(m_listItemAllReceipt);
		}
		if (m_listItemReceipt != null)
		{
			List.AddItem(m_listItemReceipt);
		}
		if (m_listItemFilter != null)
		{
			List.AddItem(m_listItemFilter);
		}
		// With a top index of 20 and 10 items on the page, rows are built for m_items[20] through
		// m_items[29].
		int nowPageTopIndex = m_pageSkip.GetNowPageTopIndex();
		for (int i = 0; i < m_pageSkip.GetNowPageItemLength(); i++)
		{
			View_ListItem_Present view_ListItem_Present = View_ListItem_Present.Create();
			view_ListItem_Present.Init(m_items[nowPageTopIndex + i], m_commonData.NowMode);
			view_ListItem_Present.DidTapReceiptDelegate = DidTapReceipt;
			view_ListItem_Present.DidTapSubActionDelegate = DidTapSubAction;
			List.AddItem(view_ListItem_Present.GetComponent<UIListItem>());
		}
		// The page control row and the notes row are appended after the item rows.
		m_pageSkip.AddListItem(List);
		List.CreateItem(Resources.Load("_PresentBox/ListItem_Present_Notes") as GameObject);
		List.Reposition(true);
	}

	/// <summary>
	/// Removes the persistent rows from List.Items and re-parents them before ClearItems runs, so
	/// clearing affects only the per-page present rows.
	/// </summary>
	protected void ClearListItem()
	{
		if (m_pageSkip != null)
		{
			List.Items.Remove(m_pageSkip.GetComponent<UIListItem>());
			MCUIManager.AddChild(null, m_pageSkip.gameObject);
		}
		if (m_listItemAllReceipt != null)
		{
			List.Items.Remove(m_listItemAllReceipt);
			MCUIManager.AddChild(null, m_listItemAllReceipt.gameObject);
		}
		if (m_listItemReceipt != null)
		{
			List.Items.Remove(m_listItemReceipt);
			MCUIManager.AddChild(null, m_listItemReceipt.gameObject);
		}
		if (m_listItemFilter != null)
		{
			List.Items.Remove(m_listItemFilter);
			MCUIManager.AddChild(null, m_listItemFilter.gameObject);
		}
		List.ClearItems(true);
		List.Reposition(true);
	}

	/// <summary>
	/// Keeps the current page (or a pending BootPageIndex) across the re-init with the new item
	/// count. It resets m_items to the unfiltered data, which overriding subclasses then re-order.
	/// </summary>
	protected virtual void UpdatePageSkip()
	{
		int pageIndex = m_pageSkip.PageIndex;
		if (BootPageIndex.HasValue)
		{
			pageIndex = BootPageIndex.Value;
			BootPageIndex = default(System.Nullable<int>);
		}
		m_pageSkip.Init(m_commonData.Items.Length, 0);
		m_pageSkip.SetPageIndex(pageIndex);
		m_items = m_commonData.Items;
	}

	private UIListItem CreateListItem(int idx)
	{
		View_ListItem_Present view_ListItem_Present = View_ListItem_Present.Create();
		view_ListItem_Present.Init(m_items[idx], m_commonData.NowMode);
		view_ListItem_Present.DidTapReceiptDelegate = DidTapReceipt;
		view_ListItem_Present.DidTapSubActionDelegate = DidTapSubAction;
		return view_ListItem_Present.GetComponent<UIListItem>();
	}

	/// <summary>
	/// Asks the shared data for the refresh request of the current mode; a null request does
	/// nothing. On success, input is locked while didEndSuccess runs and the screen is rebuilt.
	/// Failure, or a screen destroyed in the meantime, changes nothing.
	/// </summary>
	protected virtual void RefleshDisp(System.Action didEndSuccess = null)
	{
		System.Action<System.Action<bool>> nowListFunc = m_commonData.GetRequestNowListFunc();
		if (nowListFunc == null)
		{
			return;
		}
		nowListFunc(delegate(bool bSuccess)
		{
			if (!base.IsDestroyed && bSuccess)
			{
				MCUIManager.SharedInstance.LockInput = true;
				if (didEndSuccess != null)
				{
					didEndSuccess();
				}
				UpdatePageSkip();
				UpdateDisp();
				MCUIManager.SharedInstance.LockInput = false;
			}
		});
	}

	/// <summary>
	/// Secret scout items open the scout scene instead of being received. Cards are blocked while
	/// the card box is full, and the overflow dialog refreshes the list when it closes. Other items
	/// must pass the user's capacity check.
	/// </summary>
	private void DidTapReceipt(PresentItem item)
	{
		if (item.TypeName == TemplateIDType.SecretScout)
		{
			SecretScoutSController sc = MCScreenController.Create<SecretScoutSController>();
			sc.InitFromPresentItem(item);
			GoToSceneSecretScout(sc);
		}
		else if (item.TypeName == TemplateIDType.PlayerCard)
		{
			if (YTSApp.SharedInstance.MyUser.IsCardMax)
			{
				Dialog_PresentBoxCardOverFlow.Create().Init(delegate
				{
					RefleshDisp();
				});
				return;
			}
			ReceiptItemCard(item);
		}
		else if (CheckCanReceiptItem(item))
		{
			ReceiptItemCard(item);
		}
	}

	/// <summary>
	/// Mode and page are captured now, so the return callback can rebuild the present box in the
	/// same mode and, through BootPageIndex, on the same page.
	/// </summary>
	protected void GoToSceneSecretScout(SecretScoutSController sc)
	{
		PresentBoxData.Mode nowMode = m_commonData.NowMode;
		int pageIndex = m_pageSkip.PageIndex;
		YTSScreenNavigator.SharedInstance.GoToSceneSecretScout(sc, delegate(System.Action<bool> callback)
		{
			PresentBoxSController presentBoxSController = MCScreenController.Create<PresentBoxSController>();
			presentBoxSController.BootMode = nowMode;
			Screen_PresentBox_Base.BootPageIndex = pageIndex;
			YTSScreenNavigator.SharedInstance.GoToScenePresentBox(presentBoxSController, callback);
		});
	}

	/// <summary>
	/// Sends the item index as the CSV. A connect error does nothing, and a server error refreshes
	/// from the server. A response without the gain result shows an error dialog, then refreshes.
	/// Otherwise the screen rebuilds locally with a receipt row showing the first point change, and
	/// shows the auto-sell dialog if the server sold the item.
	/// </summary>
	private void ReceiptItemCard(PresentItem item)
	{
		ReqApiGainPresentInfo reqApiGainPresentInfo = NetCommand.REQ_API_GAIN_PRESENT_INFO.ToRequest() as ReqApiGainPresentInfo;
		reqApiGainPresentInfo.item_index_csv = item.Index.ToString();
		reqApiGainPresentInfo.ConnectToServer(delegate(NetResponse res)
		{
			if (!base.IsDestroyed && !res.IsConnectError)
			{
				if (res.IsServerError)
				{
					RefleshDisp();
					return;
				}
				RocGainPresentInfo rocGainPresentInfo = res.ResultObjects.Find((KeyValuePair<ServerClassCode, IMsgPack> i) => i.Key == ServerClassCode.RocGainPresentInfo).Value as RocGainPresentInfo;
				if (rocGainPresentInfo == null)
				{
					YTSNetManager.DispInvalidROErrorDialog(delegate
					{
						RefleshDisp();
					});
				}
				else
				{
					CreateListItemReceipt(item, (rocGainPresentInfo.AddPointList.Length > 0) ? rocGainPresentInfo.AddPointList[0] : null);
					UpdatePageSkip();
					UpdateDisp();
					if (rocGainPresentInfo.IsAutoSelled)
					{
						Dialog_PresentBoxAutoSell.Create().Init(item, rocGainPresentInfo, null);
					}
				}
			}
		});
	}

	/// <summary>
	/// Uses the "Change" prefab variant when a value change exists, and fills in its before and
	/// after values. The row is not added to the list here; UpdateDisp adds it.
	/// </summary>
	private void CreateListItemReceipt(PresentItem item, RocValueInfo valueInfo)
	{
		if (m_listItemReceipt != null)
		{
			UnityEngine.Object.Destroy(m_listItemReceipt.gameObject);
			m_listItemReceipt = null;
		}
		bool flag = valueInfo != null;
		string path = "_PresentBox/ListItem_PresentReceipt" + (flag ? "Change" : string.Empty);
		GameObject gameObject = UnityEngine.Object.Instantiate(Resources.Load(path)) as GameObject;
		View_ListItem_Present component = gameObject.GetComponent<View_ListItem_Present>();
		component.Init(item, m_commonData.NowMode);
		if (flag)
		{
			InitListItemPointReceipt(component, valueInfo);
		}
		m_listItemReceipt = gameObject.GetComponent<UIListItem>();
	}

	/// <summary>
	/// "{0,7}" right-aligns to width 7, so 1500 becomes "   1500".
	/// </summary>
	protected static void InitListItemPointReceipt(View_ListItem_Present listItem, RocValueInfo valueInfo)
	{
		listItem.Labels["PGM_BeforeData"].text = string.Format("{0,7}", valueInfo.OldValue);
		listItem.Labels["PGM_AfterData"].text = string.Format("{0,7}", valueInfo.NowValue);
	}

	/// <summary>
	/// Returns false after opening the overflow dialog, which refreshes the list when it closes.
	/// </summary>
	private bool CheckCanReceiptItem(PresentItem item)
	{
		if (!YTSApp.SharedInstance.MyUser.IsCanReceiptItem(item))
		{
			Dialog_PresentBoxOverFlow.Create().Init(item, delegate
			{
				RefleshDisp();
			});
			return false;
		}
		return true;
	}

	protected virtual void DidTapSubAction(PresentItem item)
	{
	}

	/// <summary>
	/// Replaces the paged items and re-inits the page control, keeping the current page index.
	/// </summary>
	protected void UpdatePresentItems(PresentItem[] list)
	{
		m_items = list;
		m_pageSkip.Init(m_items.Length, m_pageSkip.PageIndex);
	}
}
