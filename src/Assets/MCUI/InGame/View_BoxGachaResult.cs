/*
 * Shows the result of a box draw. Init reads the cached gain list, starts the effect view, and
 * builds the result list only after the effect ends. IsEleven chooses the layout. The multi layout
 * puts retry and back buttons above and below the per-lot entries and adds the exchange-stock
 * list. The single layout shows the card, the item and the stock list. Stock and retry data come
 * from Screen_BoxGacha through SharedInstance. While this view exists,
 * View_CardDetail.LastDispState.IsEnable is true, and it is set false on destroy.
 */
using PELDETRO;
using UnityEngine;

/// <summary>
/// 
/// </summary>
public class View_BoxGachaResult : MCView {
	public static View_BoxGachaResult
		SharedInstance;
	
	//////////////////////////////////////////////////
	
	private UIList m_grid;
	private PELDETRO.Net.RocGachaGainItemList m_ro;
	
	
	//////////////////////////////////////////////////
	#region event Methods
	
	private void Awake() {
		// Set on Awake; the latest instance replaces any earlier one.
		SharedInstance = this;
		
		View_CardDetail.LastDispState.IsEnable = true;
	}
	protected override void OnDestroy() {
		
		View_CardDetail.LastDispState.IsEnable = false;
		base.OnDestroy();
	}
	
	private void Update() {
		if ( m_grid == null ) {
			return;
		}
		
		// Pins the list container's x to 0 every frame, so the list can only move vertically.
		Vector3 pos = m_grid.transform.parent.localPosition;
		pos.x = 0;
		m_grid.transform.parent.localPosition = pos;
	}
	
	#endregion
	
	
	//////////////////////////////////////////////////
	#region public Methods
	
	public void Init() {
		m_ro = YTSNetManager.SharedInstance.NetCaches[ PELDETRO.Net.ServerClassCode.RocGachaGainItemList ] as PELDETRO.Net.RocGachaGainItemList;
		
		// The effect view is created with no parent, apart from this view, and destroys itself
		// when it finishes.
		GameObject obj = MCUIManager.CreateChild( null, Resources.Load("_BoxGacha/View_BoxGachaEffect") as GameObject );
		
		
		// Multi draws use the event effect, which reads the lot list so it can show items as well
		// as cards.
		if ( IsEleven( m_ro ) ) {
			obj.AddComponent<View_BoxGachaEffect>().Init( View_BoxGachaEffect.Type.Events, () => {
				InitDisp();
			});
		} else {
			obj.AddComponent<View_BoxGachaEffect>().Init( View_BoxGachaEffect.Type.Single, () => {
				InitDisp();
			});
		}
	}
	
	private void InitDisp() {
		// Internals and the grid are set up only after the effect ends; until then m_grid is null
		// and Update returns early.
		InitInternalLabel();
		InitInternalButton();
		InitInternalSprite();
		
		m_grid = transform.Find("_ResultList/_ResultList/grid").GetComponent<UIList>();
		
		// Bonus and present messages sit at the top of the list.
		if ( m_ro.IsHaveBonus )	{
			ListItemAddMessage(Localization.instance["SPECIALSCOUT_RESULT_BUNUS"]);
		}
		if ( m_ro.IsCardToPresent ) {
			ListItemAddMessage(Localization.instance["SPECIALSCOUT_RESULT_PRESENT"]);
		}
		
		if ( IsEleven( m_ro ) ) {
			// The multi layout repeats the retry button set above and below the results.
			AddItemRetryButton();
			AddItemChangeStock();
			
			InitListItemElevenCard();// 獲得品準備
			
			AddItemRetryButton();
		} else {
			AddItemCardL();
			AddItemItemL( m_ro );
			AddItemChangeStock();
		}
		
		// The notes entry is always added last, after every layout.
		UpdateBodyNote();

		m_grid.Reposition(true);
	}

	/// <summary>
	/// 
	/// </summary>
	private void UpdateBodyNote() {
		string strLocKey = "SPECIALSCOUT_NOTE_NORMAL";
		
		UIListItem item = m_grid.CreateItem( Resources.Load( "_Scout/ListItem_ScoutNotes", typeof( GameObject ) ) as GameObject );
		
		// Only the first label named PGM_Notes receives the text.
		foreach( UILabel l in item.gameObject.GetComponentsInChildren<UILabel>() ) {
			if ( l.name == "PGM_Notes" ) {
				l.text = Localization.instance[strLocKey];
				break;
			}
		}
	}
	
	//交換枠専用リストアイテム
	/// <summary>
	/// 
	/// </summary>
	private void AddItemChangeStock() {
		// With no exchange entries, neither the title nor any rows are added.
		if ( Screen_BoxGacha.SharedInstance.GetChangeStockCount() <= 0  ) {
			return;
		}
		
		//リストアイテム追加
		m_grid.CreateItem( Resources.Load( "_BoxGacha/ListItem_BoxGachaStockListTitle" ) as GameObject );
		for( int i=0; i<Screen_BoxGacha.SharedInstance.GetChangeStockCount(); ++i ) {
			AddStockListItem( i );
		}
	}
	/// <summary>
	/// 
	/// </summary>
	/// <param name="idx">Index.</param>
	private void AddStockListItem( int idx ) {
		// A stored old-design flag picks the older prefab; with no management record the new one
		// is used.
		if ( Screen_BoxGacha.SharedInstance.IsDispOldDesign ) 
		{
			// 選手カード枠
			UIListItem item = m_grid.CreateItem( Resources.Load( "_BoxGacha/ListItem_BoxGachaStockList2" ) as GameObject );
			item.gameObject.AddComponent<ListItem_BoxGachaChangeStock>().Init( Screen_BoxGacha.SharedInstance.GetChangeStockInfo( idx ) );
		}
		else
		{
			// 選手カード枠
			UIListItem item = m_grid.CreateItem( Resources.Load( "_BoxGacha/ListItem_BoxGachaStockList2New" ) as GameObject );
			item.gameObject.AddComponent<ListItem_BoxGachaChangeStockNew>().Init( Screen_BoxGacha.SharedInstance.GetChangeStockInfo( idx ) );
		}
	}
	/// <summary>
	/// 
	/// </summary>
	private void AddItemRetryButton() {
		GameObject obj = Resources.Load("_Scout/ListItem_ScoutButtonSet") as GameObject;
		MCSimpleView simple = m_grid.CreateItem( obj ).gameObject.GetComponent<MCSimpleView>();
		simple.InitSprite();
		simple.InitButton();
		simple.Buttons["Back"].GetComponent<UIButtonMessageOnDragPanel>().target = this.gameObject;
		simple.Buttons["Back"].GetComponent<UIButtonMessageOnDragPanel>().functionName = "DidTapBack";
		
		simple.Buttons["Retry"].GetComponent<UIButtonMessageOnDragPanel>().target = this.gameObject;
		simple.Buttons["Retry"].GetComponent<UIButtonMessageOnDragPanel>().functionName = "DidTapRetry";
		
		// Only the sprite is greyed when EP is short; the button stays wired, and DidTapRetry
		// checks EP again.
		if ( Screen_BoxGacha.SharedInstance.IsPlayGachaEX() == false ) {
			simple.Sprites["RetryImage"].spriteName = "cmn_Btn_2_disable";
		}
	}
	
	private void DidTapBack() {
		// GoToTop destroys the current child view, which is this result view, and creates the top
		// view.
		Screen_BoxGacha.SharedInstance.GoToTop();
	}
	
	#endregion
	
	
	//////////////////////////////////////////////////
	#region Getted Card Item
	
	/// <summary>
	/// 
	/// </summary>
	public void AddItemCardL() {
		// Added only when exactly one card was drawn.
		if ( m_ro.TotalCardList.Length != 1 ) {
			return;
		}
		
		UIListItem item = m_grid.CreateItem( Resources.Load( "_Scout/ListItem_ScoutGetCard" ) as GameObject );
		item.gameObject.AddComponent<ListItem_BoxGachaGetCard>().Init( m_ro );
	}
	/// <summary>
	/// 
	/// </summary>
	/// <param name="ro">Ro.</param>
	public void AddItemItemL( PELDETRO.Net.RocGachaGainItemList ro ) {
		// Added only when exactly one item was gained.
		if ( ro.TotalItemList.Length != 1 ) {
			return;
		}
		
		UIListItem item = m_grid.CreateItem( Resources.Load( "_BoxGacha/ListItem_BoxGachaGetCoach" ) as GameObject );
		item.gameObject.AddComponent<ListItem_BoxGachaGetItem>().Init( ro );
	}

	/// <summary>
	/// 
	/// </summary>
	/// <param name="msg">Message.</param>
	private void ListItemAddMessage( string msg ) {
		GameObject obj = m_grid.CreateItem( Resources.Load( "_Scout/ListItem_ScoutMessage", typeof( GameObject ) ) as GameObject ).gameObject;
		MCSimpleView simple = obj.GetComponent<MCSimpleView>();
		simple.InitLabel();
		simple.Labels["PGM_message"].text = msg;
		
	}
	
	private void InitListItemElevenCard() {
		int item_count = 0;
		GameObject baseItem = Resources.Load("_BoxGacha/ListItem_BoxGachaGetItem") as GameObject;	// コーチ獲得 選手枠用
		PELDETRO.Net.RocGachaLotItemList ro = YTSNetManager.SharedInstance.NetCaches[ PELDETRO.Net.ServerClassCode.RocGachaLotItemList ] as PELDETRO.Net.RocGachaLotItemList;
		foreach( PELDETRO.Net.RocGachaLotItem item in ro.GachaLotItemList ) {
			if ( item.ItemType == 1 ) {
				// Card lots take TotalCardList entries in order, and item_count advances only on
				// cards. For example, lots of [item, card, card] use cards 0 and 1.
				m_grid.CreateItem( View_ListItem_ScoutCardEleven.Prefab ).GetComponent<View_ListItem_ScoutCardEleven>().Init( m_ro.TotalCardList[ item_count ] );
				++item_count;
			} else {
				// Non-card lots are built from the template id and count carried in the lot
				// itself.
				m_grid.CreateItem( baseItem ).gameObject.AddComponent<ListItem_BoxGachaGetItemEleven>().Init( (int)item.ItemTemplateId, item.ItemCount );
			}
		}
	}
	
	/// <summary>
	/// 
	/// </summary>
	/// <returns><c>true</c>, if eleven was ised, <c>false</c> otherwise.</returns>
	/// <param name="ro">Ro.</param>
	public bool IsEleven( PELDETRO.Net.RocGachaGainItemList ro ) {
		PELDETRO.Net.RocGachaLotItemList lotItemList = YTSNetManager.SharedInstance.NetCaches[ PELDETRO.Net.ServerClassCode.RocGachaLotItemList ] as PELDETRO.Net.RocGachaLotItemList;
		// The decision rests on the cached lot list alone: more than one lot means a multi result,
		// and exactly one means a single result.
		if ( lotItemList.GachaLotItemList.Length > 1 ) {
			return true;
		}
		return false;
	}
	public void DidTapRetry() {
		// Without enough EP the tap does nothing.
		if ( Screen_BoxGacha.SharedInstance.IsPlayGachaEX() == false ) {
			return;
		}
		// Repeats the draw stored by the last PlayGacha, going through the confirm dialog again.
		Screen_BoxGacha.SharedInstance.PlayGachaEX();
	}
	
	#endregion
}
