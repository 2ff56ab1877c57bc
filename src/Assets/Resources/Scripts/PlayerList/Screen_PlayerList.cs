/*
 * Displays the player's card list, or the warehouse list, as a paged and filtered scroll list.
 * Init binds the shared PlayerListData, wires the static row option delegates and creates the page
 * skip row. DidChangeFilter then runs the filter over the data's NowCardList, and UpdateDisp
 * rebuilds the current page with a slide-in animation. Row taps for protect, leader and warehouse
 * send server requests and lock input until the reply. Awake must run before Init, because Init
 * ends in DidChangeFilter, which needs the filter view created in Awake.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using PELDETRO;
using PELDETRO.Net;

public class Screen_PlayerList : MCView
{
	public GameObject CardFilterAnchor;

	public UIList List;

	public GameObject TitleBar;

	public GameObject NoItemRoot;


	// for static
	private OwnPlayerCard[] m_nowPlayerCardList;
	private View_CardFilter m_cardFilterView;
	private View_ListItem_PageSkip m_pageSkip;

	// for common
	private PlayerListData m_commonData;
	private string m_notes;

	// animation
	private Vector3 m_originPosList;
	private UIDraggablePanel m_drag;
	private Vector4 m_originClipRange;

	/// <summary>
	/// Constructor/Destructor
	/// </summary>
	protected override void OnDestroy()
	{
		// These option delegates are static and shared by every row, so they are cleared here to
		// stop rows calling back into a destroyed screen.
		View_ListItem_PlayerOption.DidTapProtectDelegate	= null;
		View_ListItem_PlayerOption.DidTapLeaderDelegate		= null;
		View_ListItem_PlayerOption.DidTapWarehouseDelegate	= null;

		if(m_cardFilterView != null)
		{
			m_cardFilterView.DidChangeEvent -= DidChangeFilter;

			MonoBehaviour.Destroy(m_cardFilterView);
			m_cardFilterView = null;
		}

		if(m_pageSkip != null)
		{
			m_pageSkip.DidChangeEvent -= DidChangePage;
			MonoBehaviour.Destroy(m_pageSkip.gameObject);
			m_pageSkip = null;
		}

		if(m_commonData != null)
		{
			m_commonData.DidChangeMode		-= DidChangeMode;
			m_commonData.DidRequestWarehouse -= DidRequestWarehouse;
		}

		base.OnDestroy();
	}

	/// <summary>
	/// Unity message
	/// </summary>
	void Awake()
	{
		m_cardFilterView = MCUIManager.CreateChild(CardFilterAnchor, View_CardFilter.Prefab).GetComponent<View_CardFilter>();
		m_cardFilterView.Init(CardFilterType.CardList, List);
		m_cardFilterView.DidChangeEvent += DidChangeFilter;

		NoItemRoot.SetActive(false);
	}

	// Use this for initialization
	void Start()
	{

	}

	/// <summary>
	/// Initialization
	/// </summary>
	/// <param name="data">Data.</param>
	public void Init(PlayerListData data)
	{
		// Unhooks the previous data first, so a repeated Init neither leaves handlers on the old
		// object nor adds duplicates.
		if(m_commonData != null)
		{
			m_commonData.DidChangeMode		-= DidChangeMode;
			m_commonData.DidRequestWarehouse -= DidRequestWarehouse;
		}
		m_commonData = data;
		m_commonData.DidChangeMode		+= DidChangeMode;
		m_commonData.DidRequestWarehouse += DidRequestWarehouse;

		RemovePageSkip();
		List.ClearItems(true);

		if(m_commonData.NowMode == PlayerListData.Mode.PlayerList)
		{
			View_ListItem_PlayerOption.DidTapProtectDelegate	= DidTapProtect;
			View_ListItem_PlayerOption.DidTapLeaderDelegate		= DidTapSetLeader;
			View_ListItem_PlayerOption.DidTapWarehouseDelegate	= DidTapWarehouse;
		}
		else
		{
			// Outside PlayerList mode the leader delegate is null, so rows get protect and
			// warehouse handlers but no set-leader handler.
			View_ListItem_PlayerOption.DidTapProtectDelegate	= DidTapProtect;
			View_ListItem_PlayerOption.DidTapLeaderDelegate		= null;
			View_ListItem_PlayerOption.DidTapWarehouseDelegate	= DidTapWarehouse;
		}

		// The page skip row is created only once and then reused; RemovePageSkip keeps it out of
		// each clear so that later refreshes can add it again.
		if(m_pageSkip == null)
		{
			m_pageSkip = View_ListItem_PageSkip.Create();
			m_pageSkip.DidChangeEvent += DidChangePage;
		}

		if(m_drag == null)
		{
			// The draggable panel is looked up once from the list's parents, but its position and
			// clip range are recorded on every Init.
			m_drag = NGUITools.FindInParents<UIDraggablePanel>(List.gameObject);
		}
		m_originPosList = m_drag.gameObject.transform.localPosition;
		m_originClipRange = m_drag.panel.clipRange;

		// Title
		MCSimpleView TitleBarInfo = TitleBar.GetComponent<MCSimpleView>();
		TitleBarInfo.InitLabel();

		bool IsWarehouseMode = m_commonData.IsWarehouseMode;
		TitleBarInfo.Labels["PGM_MenuTitleText"].text = IsWarehouseMode ? Localization.instance["WAREHOUSELIST_TOP"] : Localization.instance["PLAYERLIST_TOP"];
		m_notes = IsWarehouseMode ? Localization.instance["WAREHOUSELIST_WARNING"] : Localization.instance["PLAYERLIST_WARNING"];

		// Draws the first page; this needs m_pageSkip, which is why the page skip row is created
		// above.
		DidChangeFilter();
	}

	/// <summary>
	/// Static Functions
	/// </summary>
	void UpdateDisp()
	{
		// disp
		RemovePageSkip();
		// Clearing happens after the page skip row has been taken out of Items, so the reused row
		// is not cleared along with the card rows.
		List.ClearItems(true);
		List.Reposition(/*bForceToTopLeft*/true);

		// With no cards the list stays empty: there is no notes row, no slide animation, and input
		// is not locked.
		if(m_nowPlayerCardList.Length <= 0)
		{
			return;
		}


		// Moves the panel off to the right and locks input; ToScreenIn undoes both after the rows
		// are built.
		ToScreenOut();


		// list add
		int startIndex = m_pageSkip.GetNowPageTopIndex();
		// Example: if the page top index is 20 and the page holds 10 items, rows are created for
		// cards 20 to 29.
		for(int i=0; i<m_pageSkip.GetNowPageItemLength(); ++i)
		{
			// The row type is chosen from the current filter.
			View_ListItem_Player_Base item = View_ListItem_Player_Base.CreateListItemByCardFilter(List, m_cardFilterView.Filter);
			item.Init(m_nowPlayerCardList[startIndex + i]);
			item.SetEnableOption(true);
			item.SetEnableCardSeason();
		}

		// The page skip row and then the notes row are added after the cards, so they sit at the
		// end of the list.
		m_pageSkip.AddListItem(List);

		// notes
		MCSimpleView note = List.CreateItem(Resources.Load("_PlayerList/ListItem_PlayerListNotes") as GameObject).GetComponent<MCSimpleView>();
		note.InitLabel();
		note.Labels["PGM_Notes"].text = m_notes;
	

		StartCoroutine(ToScreenIn());
	}
		
	private void ToScreenOut()
	{
		MCUIManager.SharedInstance.LockInput = true;
		m_originPosList = m_drag.gameObject.transform.localPosition;
		m_originClipRange = m_drag.panel.clipRange;
		// Shifts x by 1000 units, for example from 0 to 1000, and keeps y and z.
		m_drag.gameObject.transform.localPosition = new Vector3(m_originPosList.x + 1000.0f, m_originPosList.y, m_originPosList.z);

	}

	private IEnumerator ToScreenIn()
	{
		// Waits 0.4 seconds before snapping the panel back; input stays locked until this
		// coroutine reaches its end.
		yield return new WaitForSeconds(0.4f);

		m_drag.gameObject.transform.localPosition = m_originPosList;
		m_drag.panel.clipRange = m_originClipRange;
		List.Reposition(/*bForceToTopLeft*/true);

		MCUIManager.SharedInstance.LockInput = false;
	}


	/// <summary>
	/// Event callback
	/// </summary>
	private void DidChangeMode(PlayerListData.Mode mode)
	{
	}

	private void DidChangePage(View_ListItem_PageSkip sender)
	{
		// An open filter panel is closed before the page is redrawn.
		if(m_cardFilterView.IsOpened)
		{
			m_cardFilterView.DidTapOpenClose();
		}
		UpdateDisp();
	}

	private void DidChangeFilter()
	{
		m_nowPlayerCardList = m_cardFilterView.Apply(m_commonData.NowCardList);
		NoItemRoot.SetActive(m_nowPlayerCardList.Length <= 0);
		// A filter change resets paging to the first page for the new card count.
		m_pageSkip.Init(m_nowPlayerCardList.Length, 0);
		UpdateDisp();
	}


	/// <summary>
	/// Request callback.
	/// </summary>
	private void DidRequestWarehouse()
	{
		m_nowPlayerCardList = m_cardFilterView.Apply(m_commonData.NowCardList);
		NoItemRoot.SetActive(m_nowPlayerCardList.Length <= 0);
		// Unlike a filter change, a warehouse move keeps the current page: the index is saved,
		// paging is rebuilt for the new count, and the index is restored, so a user on page 3
		// stays on page 3.
		int backup = m_pageSkip.PageIndex;
		m_pageSkip.Init(m_nowPlayerCardList.Length, 0);
		m_pageSkip.SetPageIndex(backup);
		UpdateDisp();
	}

	/// <summary>
	/// Functions
	/// </summary>
	private void RemovePageSkip()
	{
		//倉庫選手管理から、プレイヤー一覧に戻ってきた時に"#95でページ21のカーソルが表示されない"リグレッション解消
		if (m_pageSkip != null) List.Items.Remove(m_pageSkip.GetComponent<UIListItem>());
	}

	private void DidTapProtect(View_ListItem_Player_Base owner)
	{
		// Cards under burst or workout protection can't be toggled here; an error dialog is shown
		// and no request is sent.
		if (owner.Player.IsBurstProtected)
		{
			View_DialogClose dialog = CommonDialogFactory.CreateSystemErrorWithClose();
			dialog.Init(Localization.instance["BURST_UNPROTECT_DIALOG"], null);
			return;
		}
		if (owner.Player.IsWorkoutProtected)
		{
			View_DialogClose dialog = CommonDialogFactory.CreateSystemErrorWithClose();
			dialog.Init(Localization.instance["OWNERVS_WORKOUT_UNPROTECT"], null);
			return;
		}

		MCUIManager.SharedInstance.LockInput = true;

		ReqApiUpdateProtect req = NetCommand.REQ_API_UPDATE_PROTECT.ToRequest() as ReqApiUpdateProtect;
		req.card_index = owner.Player.Index;
		// Sends the opposite of the current state: an unprotected card sends 1 and a protected
		// card sends 0.
		req.is_protected = Convert.ToInt32(!owner.Player.IsProtected);

		req.ConnectToServer(obj =>
			{
				// Input is unlocked before the IsDestroyed check, so the lock is released even if
				// the screen is gone when the reply arrives; the leader and warehouse handlers use
				// the same order.
				MCUIManager.SharedInstance.LockInput = false;
				
				if(IsDestroyed) return;

				if(!obj.IsError)
				{
					// Only this row is redrawn on success; on an error nothing changes.
					owner.UpdateDisp();
				}
			});
	}

	private void DidTapSetLeader(View_ListItem_Player_Base owner)
	{
		MCUIManager.SharedInstance.LockInput = true;

		// API call. NetRequest
		ReqApiSetLeader req = NetCommand.REQ_API_SET_LEADER.ToRequest() as ReqApiSetLeader;
		req.card_index = owner.Player.Index;
		req.ConnectToServer(res =>
			{
				MCUIManager.SharedInstance.LockInput = false;

				if(IsDestroyed) return;

				if(!res.IsError)
				{
					owner.UpdateDisp();
				}
			});
	}

	private void DidTapWarehouse(View_ListItem_Player_Base owner)
	{
		MCUIManager.SharedInstance.LockInput = true;

		ReqApiUpdateWarehouseControl req = NetCommand.REQ_API_UPDATE_WAREHOUSE_CONTROL.ToRequest() as ReqApiUpdateWarehouseControl;
		// Sends a single card index in the CSV field, with the target state taken from the shared
		// data.
		req.card_index_csv = owner.Player.Index.ToString();
		req.warehouse_state = m_commonData.RequestControlState;

		req.ConnectToServer(res =>
			{
				MCUIManager.SharedInstance.LockInput = false;

				if(IsDestroyed) return;
				
				if(!res.IsError)
				{
					// On success the shared data is told through DidRequest, instead of this row
					// being redrawn.
					m_commonData.DidRequest();
				}
			});
	}

}
