/*
 * Runs the box draw screen. Init takes the current raid-control event, looks up that event's box
 * management record, and copies the first box info from the cached server response. The screen
 * then swaps one child view at a time (top, effect, result) under itself. Other views reach it
 * through the static SharedInstance set in Awake, so Init must run before they call the stock,
 * reset or draw queries, because those read m_info and m_management. PlayGacha stores the chosen
 * card-control row and opens a confirm dialog. On confirm, the dialog sends the draw request and,
 * on success, switches to the result view. The reset checks combine the remaining reset count with
 * the record's reset_type and the current stock totals.
 */
using UnityEngine;

/// <summary>
/// 
/// </summary>
public class Screen_BoxGacha : MCView {
	/// <summary>
	/// 
	/// </summary>
	public static Screen_BoxGacha
		SharedInstance;
	/// <summary>
	/// Card-control row chosen by the last PlayGacha call. PlayGachaEX and IsPlayGachaEX read its
	/// cost and ids, so PlayGacha must have run before either of them is used, including by the
	/// retry button on the result view.
	/// </summary>
	public PELDETRO.Net.Tm_box_gacha_get_card_control_list 
		m_gachaHistory;
	/// <summary>
	/// Per-rarity maximum stock of generic (non-special) cards, indexed directly by rarity value
	/// and filled by InitStockRarity.
	/// </summary>
	public int[]
		m_stockRarity;
	/// <summary>
	/// The single child view on show; each GoTo method destroys it before creating the next one.
	/// </summary>
	public GameObject m_view;
	public PELDETRO.Net.RocBoxGachaInfo m_info;
	/// <summary>
	/// Copied from RemainReplenishCount in Init. It is only consulted when IsResetCountLimitless is
	/// false.
	/// </summary>
	public int m_resetCount;
	public PELDETRO.Net.Tm_box_gacha_management_list m_management;
	private PELDETRO.Net.Tm_raid_control_list m_raidControl;
	
	/// <summary>
	/// 
	/// </summary>
	public bool IsDispOldDesign {
		get {
			// With no management record (no event running) the new design is used.
			if ( m_management == null ) {
				return false;
			}
			// 1:OLD 0:NEW
			return ( m_management.is_design_old == 1 );
		}
	}
	/// <summary>
	/// 
	/// </summary>
	/// <value><c>true</c> if this instance is reset count limitless; otherwise, <c>false</c>.</value>
	public bool IsResetCountLimitless {
		get {
			// A missing record or a reset_count of 0 both mean unlimited resets, so IsReset and
			// IsResetCount skip the m_resetCount test.
			if ( m_management == null ) {
				return true;
			}
			
			return ( m_management.reset_count == 0 );
		}
	}
	
	//////////////////////////////////////////////////
	#region event Methods
	
	protected override void OnDestroy()
	{
		try {
			// Unhooks the static event so it stops calling UpdateHUD on a destroyed screen. Any
			// exception is swallowed so base.OnDestroy still runs.
			PELDETRO.Net.RocPlayerSync.DidChangeEvent -= UpdateHUD;
		} catch( System.Exception )
		{
		}
		
		base.OnDestroy();
	}
	private void Awake() {
		// Set on Awake so views created later can find this screen; a newer instance replaces an
		// older one.
		SharedInstance = this;
	}
	
	#endregion
	
	
	//////////////////////////////////////////////////
	#region public Methods
	
	public void Init() {
		m_raidControl = PELDETRO.Net.YTSParams.GetNowRaidCantrolEvent();
		// m_management stays null when no event is running, and the null fallbacks in the
		// properties above then apply.
		if ( m_raidControl != null ) {
			m_management = PELDETRO.Net.YTSParams.GetNowBoxGachaManagement( m_raidControl.gacha_version );
		}
		InitInternalLabel();
		
		{
			PELDETRO.Net.RocGetBoxGachaInfo ro = YTSNetManager.SharedInstance.NetCaches[ PELDETRO.Net.ServerClassCode.RocGetBoxGachaInfo ] as PELDETRO.Net.RocGetBoxGachaInfo;	

			// Only the first entry of the box info list is used by this screen.
			m_info = ro.BoxGachaInfoList[0];
			
			m_resetCount = m_info.RemainReplenishCount;
		}
		
		PELDETRO.PlayerInfoData myinfo = YTSApp.SharedInstance.MyUser.Info;
		Labels["PGM_EPNum"].text = myinfo.Static.Ep.ToString("#,0");
		// Unity's Invoke calls GoToTop by name 0.1 seconds later, so renaming that method breaks
		// this call without a compile error.
		Invoke("GoToTop", 0.1F);
		
		// Keeps the EP label current whenever player sync changes; the matching unsubscribe is in
		// OnDestroy.
		PELDETRO.Net.RocPlayerSync.DidChangeEvent += UpdateHUD;
		// Must come after m_management is assigned, since InitStockRarity reads it through
		// TmBoxGachaManagement.
		InitStockRarity();
	}
	private void UpdateHUD( PELDETRO.Net.RocPlayerSync ro=null) {
		PELDETRO.PlayerInfoData myinfo = YTSApp.SharedInstance.MyUser.Info;
		Labels["PGM_EPNum"].text = myinfo.Static.Ep.ToString("#,0");
	}

	public PELDETRO.Net.RocBoxGachaStockInfoItem GetStockInfo( int rarity ) {
		// First stock entry with this rarity, or null if none matches.
		return System.Array.Find( m_info.BoxGachaStockInfo, i => i.Rarity == rarity );
	}
	public PELDETRO.Net.RocBoxGachaStockInfoItem GetStockNowLeader( ulong cardID ) {
		// Stock entry for one specific card, matched by template id; null when that card has no
		// entry.
		return System.Array.Find( m_info.BoxGachaStockInfo, i => i.PlayersTemplateId == cardID );
	}
	public PELDETRO.Net.Tm_box_gacha_get_special_card_list_0_list GetLeaderCardInfo( ulong cardID ) {
		return PELDETRO.Net.YTSParams.GetBoxGachaSpecialCardInfo( cardID );
	}
	public PELDETRO.Net.RocBoxGachaStockInfoItem GetStockNowRarity( int rarity ) {
		// Generic entries carry a template id of 0, so this returns the non-special slot for the
		// rarity.
		return System.Array.Find( m_info.BoxGachaStockInfo, i => i.PlayersTemplateId == 0 && i.Rarity == rarity );
	}
	public PELDETRO.Net.RocBoxGachaStockInfoItem[] GetStockInfoList() {
		return m_info.BoxGachaStockInfo;
	}
	/// <summary>
	/// Sums every entry of the rarity, special and generic alike; for example two rarity-3 entries
	/// with Stock 2 and 5 give 7.
	/// </summary>
	public int GetRarityFromStock( int rarity ) {
		int now_count = 0;
		foreach( PELDETRO.Net.RocBoxGachaStockInfoItem item in m_info.BoxGachaStockInfo ) {
			if ( item.Rarity != rarity ) {
				continue;
			}
			now_count += item.Stock;
		}
		return now_count;
	}
	
	#endregion
	
	//////////////////////////////////////////////////
	#region Changed Screen
	
	public void ViewRemove() {
		if ( m_view == null ) {
			return;
		}
		Destroy( m_view );
		
	}
	public void GoToTop() {
		ViewRemove();
		// The top view's behaviour component is attached at runtime and initialised right after
		// the prefab is created.
		m_view = MCUIManager.CreateChild( this.gameObject, Resources.Load("_BoxGacha/View_BoxGachaMain") as GameObject );
		m_view.AddComponent<View_BoxGachaTop>().Init();
	}
	public void GoToEffect() {
		ViewRemove();
		// The effect prefab is created without a script component here.
		m_view = MCUIManager.CreateChild( this.gameObject, Resources.Load("_BoxGacha/View_BoxGachaEffect") as GameObject );
	}
	public void GoToResult() {
		ViewRemove();
		m_view = MCUIManager.CreateChild( this.gameObject, Resources.Load("_BoxGacha/View_BoxGachaResult") as GameObject );
		m_view.AddComponent<View_BoxGachaResult>().Init();
	}
	
	#endregion
	
	//////////////////////////////////////////////////
	#region 選手詳細
	
	public void OpenLeader() {
		// Moves this screen 5000 units up to hide it while the leader screen is open. The leader
		// screen is created under the parent so it is not moved too, and its callback puts this
		// screen back at the origin.
		transform.localPosition = new Vector3( 0, 5000, 0);
		GameObject screen = MCUIManager.CreateChild( transform.parent.gameObject, Resources.Load("_BoxGacha/Screen_BoxGachaLeader") as GameObject );
		screen.AddComponent<Screen_BoxGachaLeader>().Init( () => {
			transform.localPosition = new Vector3( 0, 0, 0);
			});
	}
	#endregion
	
	//////////////////////////////////////////////////
	#region ガシャ処理
	
	/// <summary>
	/// Tm_box_gacha_managements strage info
	/// </summary>
	/// <returns></returns>
	public PELDETRO.Net.Tm_box_gacha_management_list TmBoxGachaManagement(){
		return m_management;
	}
	/// <summary>
	/// 
	/// </summary>
	/// <returns></returns>
	public int GetCardStockAllNOW() {
		// Current total stock across all entries, special and generic.
		int sum = 0;
		foreach( PELDETRO.Net.RocBoxGachaStockInfoItem info in m_info.BoxGachaStockInfo ) {
			sum += info.Stock;
		}
		return sum;
	}
	public int GetCardStockAllMAX() {
		int sum = 0;
		
		// Maximum total is the sum of the record's seven per-rarity stock fields. It needs a
		// management record, so it relies on an event being active.
		sum += TmBoxGachaManagement().stock_players_n;
		sum += TmBoxGachaManagement().stock_players_r;
		sum += TmBoxGachaManagement().stock_players_g;
		sum += TmBoxGachaManagement().stock_players_s;
		sum += TmBoxGachaManagement().stock_players_ss;
		sum += TmBoxGachaManagement().stock_players_us;
		sum += TmBoxGachaManagement().stock_players_le;
		return sum;
	}
	/// <summary>
	/// 
	/// </summary>
	/// <returns></returns>
	public PELDETRO.Net.Tm_box_gacha_get_card_control_list TmBoxGachaCardControl( int version, int gacha_type ) {
		return PELDETRO.Net.YTSParams.GetBoxGachaCardControl( version, gacha_type );
	}
	/// <summary>
	/// Plaies the gacha.
	/// </summary>
	/// <param name="info">Info.</param>
	public void PlayGacha( PELDETRO.Net.Tm_box_gacha_get_card_control_list info ) {
		// Stores the row so that retries from the result view repeat the same draw.
		m_gachaHistory = info;
		PlayGachaEX();
	}
	/// <summary>
	/// Plaies the gacha EX.
	/// </summary>
	public void PlayGachaEX() {
		PELDETRO.PlayerInfoData myinfo = YTSApp.SharedInstance.MyUser.Info;
		// The dialog is shown with the current EP and the EP left after paying use_value; the
		// second callback (cancel) does nothing.
		GameObject dialog = MCUIManager.CreateChild( null, Resources.Load("_BoxGacha/Dialog_BoxGachaConfiguration") as GameObject );
		dialog.AddComponent<Dialog_BoxGachaConfiguration>().Init( myinfo.Static.Ep, myinfo.Static.Ep - m_gachaHistory.use_value, () => {
			// Buttons stay disabled while the request is in flight and are re-enabled on any
			// response, errors included. Only a successful response moves on to the result view.
			IsEnableButton = false;
			PELDETRO.Net.ReqApiBoxGachaDrawLots req = PELDETRO.Net.NetCommandExtension.ToRequest( PELDETRO.Net.NetCommand.REQ_API_BOX_GACHA_DRAW_LOTS ) as PELDETRO.Net.ReqApiBoxGachaDrawLots;
			req.version = m_gachaHistory.version;
			req.gacha_id = m_gachaHistory.gacha_template_id;
			req.use_type = 1;
			PELDETRO.Net.ReqApiBaseExtension.ConnectToServer( req, (PELDETRO.Net.NetResponse res) => {
				IsEnableButton = true;
				if ( res.IsError ) {
					return;
				}
				SharedInstance.GoToResult();
			});
		}, () => {
		} );
	}
	/// <summary>
	/// Determines whether this instance is play gacha EX.
	/// </summary>
	/// <returns><c>true</c> if this instance is play gacha EX; otherwise, <c>false</c>.</returns>
	public bool IsPlayGachaEX() {
		PELDETRO.PlayerInfoData myinfo = YTSApp.SharedInstance.MyUser.Info;
		// Enough EP when the balance is at least the cost; an exact match counts as enough.
		return ( myinfo.Static.Ep >= m_gachaHistory.use_value );
	}
	/// <summary>
	/// Gets the change stock count.
	/// </summary>
	/// <returns>The change stock count.</returns>
	public int GetChangeStockCount() {
		return m_info.m_changeStock.Count;
	}
	/// <summary>
	/// Gets the change stock info.
	/// </summary>
	/// <returns>The change stock info.</returns>
	/// <param name="index">Index.</param>
	public PELDETRO.Net.RocBoxGachaStockInfoItem GetChangeStockInfo( int index ) {
		// The index goes straight to the list indexer, so it must lie between 0 and
		// GetChangeStockCount() - 1.
		return m_info.m_changeStock[index];
	}
	/// <summary>
	/// Determines whether this instance is reset.
	/// </summary>
	/// <returns><c>true</c> if this instance is reset; otherwise, <c>false</c>.</returns>
	public bool IsReset() {
		
		// With a limited count and none left, no reset is offered whatever the reset type.
		if ( !IsResetCountLimitless ) {
			if ( m_resetCount <= 0 ) {
				return false;
			}
		}
		
		// Type 0 allows a reset once anything has been drawn. For example, a maximum of 100 with
		// 97 remaining gives true, and a full box gives false.
		switch( TmBoxGachaManagement().reset_type ) {
			case 0:
			{
				if ( GetCardStockAllNOW() != GetCardStockAllMAX() ) {
					return true;
				}
				break;	
			}
			case 1:
			{
				// Type 1 allows a reset only when every special card listed in the parameter table
				// has zero stock; the first card still in stock returns false.
				PELDETRO.Net.Tm_box_gacha_get_special_card_list_0 list = YTSApp.SharedInstance.ParamManager.GetParam<PELDETRO.Net.Tm_box_gacha_get_special_card_list_0>();
				foreach( PELDETRO.Net.Tm_box_gacha_get_special_card_list_0_list info in list.items ) {
					if ( GetStockNowLeader(info.card_id).Stock > 0 ) {
						return false;
					}
				}
				return true;
			}
		}
		// Other reset types, or type 0 with a full box, fall through to false.
		return false;
	}
	
	/// <summary>
	/// Same stock test as reset type 0, without the reset count check.
	/// </summary>
	public bool IsResetOne() {
		if ( GetCardStockAllNOW() == GetCardStockAllMAX() ) {
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Same special-card test as reset type 1, without the reset count check.
	/// </summary>
	public bool IsResetAll() {
		PELDETRO.Net.Tm_box_gacha_get_special_card_list_0 list = YTSApp.SharedInstance.ParamManager.GetParam<PELDETRO.Net.Tm_box_gacha_get_special_card_list_0>();
		foreach( PELDETRO.Net.Tm_box_gacha_get_special_card_list_0_list info in list.items ) {
			if ( GetStockNowLeader(info.card_id).Stock > 0 ) {
				return false;
			}
		}
		return true;
	}
	/// <summary>
	/// 回数条件チェック
	/// </summary>
	/// <returns><c>true</c>, if count was issed, <c>false</c> otherwise.</returns>
	public bool IsResetCount() {
		if ( !IsResetCountLimitless ) {
			if ( m_resetCount <= 0 ) {
				return false;
			}
		}
		return true;
	}
	
	/// <summary>
	/// 
	/// </summary>
	/// <returns>The card stock MA.</returns>
	public int GetCardStockMAX(int rarity) {
		// The rarity value is used directly as the index, so it must be 0 to 15.
		return m_stockRarity[ rarity ];
	}

	public void InitStockRarity() {
		// Sixteen slots hold rarity values up to 15. Indexes without a case keep 0 before the
		// subtraction below.
		m_stockRarity = new int[16];
		for( int i=0; i<16; ++i ) {
			switch( i ) {
				case 0:	// Rarity.N:
					m_stockRarity[i] = TmBoxGachaManagement().stock_players_n;
					break;
				case 1:	// Rarity.R:
					m_stockRarity[i] = TmBoxGachaManagement().stock_players_r;
					break;
				case 2:	// Rarity.G:
					m_stockRarity[i] = TmBoxGachaManagement().stock_players_g;
					break;		
				case 3:	// Rarity.S:
					m_stockRarity[i] = TmBoxGachaManagement().stock_players_s;
					break;
				case 4:	// Rarity.SS:
					m_stockRarity[i] = TmBoxGachaManagement().stock_players_ss;
					break;
				case 10:	// Rarity.US:
					m_stockRarity[i] = TmBoxGachaManagement().stock_players_us;
					break;
				case 15:	// Rarity.LE:
					m_stockRarity[i] = TmBoxGachaManagement().stock_players_le;
					break;
			}
			//設定されている個数分は選手ちゃんの確保
			foreach( PELDETRO.Net.Tm_box_gacha_get_special_card_list_0_list list in YTSApp.SharedInstance.ParamManager.GetParam<PELDETRO.Net.Tm_box_gacha_get_special_card_list_0>().items ) {
				if ( list.rarity != i ) {
					continue;
				}
				m_stockRarity[i] -= list.stock;
			}
		}
	}
	
	#endregion
	
}
