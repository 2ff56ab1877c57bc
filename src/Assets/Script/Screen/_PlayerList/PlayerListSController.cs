/*
 * Drives the player list screen. OnInit asks the server for the warehouse card list only when the
 * user's card list does not already hold it. OnDispStart waits for Unity's Start, then binds the
 * HUD and menu views found in the scene to one shared PlayerListData. It creates the screen prefab
 * under the object tagged ScreenAnchor and switches to player-list mode. PlayerListData holds the
 * current mode and the card array for that mode, and each mode change raises DidChangeMode, which
 * re-initialises the screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PELDETRO;
using PELDETRO.Net;

public class PlayerListSController : MCScreenController {
	private Screen_PlayerList m_screen;
	private bool m_bStarted;
	private View_BottomFooter m_viewFooter;
	
	public View_PlayerList_HUD ViewHUD { get; private set; }
	public View_PlayerListMenu ViewMenu { get; private set; }
	
	private readonly PlayerListData m_commonData = new PlayerListData();
	
	void Start () {
		m_bStarted = true;
	}
	
	public override void Dispose () {
		// Undoes the flag that OnDispStart set on View_CardDetail.LastDispState.
		View_CardDetail.LastDispState.IsEnable = false;
		base.Dispose ();
	}
	
	//レスポンス後に走る
	public override void OnInit (System.Action<bool> didEnd) {
		// Warehouse data is already loaded, so init ends at once with success and no request is
		// sent.
		if( YTSApp.SharedInstance.MyUser.CardList.IsExistWarehouse ){
			didEnd(true);
			return;
		}
		
		ReqApiGetWarehouseList req = NetCommand.REQ_API_GET_WAREHOUSE_LIST.ToRequest() as ReqApiGetWarehouseList;
		req.ConnectToServer( res => {
			// The response can arrive after this controller is destroyed; in that case didEnd is
			// never called.
			if( IsDestroyed ){ return; }
			didEnd( !res.IsError );
		} );
	}
	
	public override void OnDispStart () {
		YTSApp.SharedInstance.PartsAssets.ClearMemCache();
		
		View_CardDetail.LastDispState.IsEnable = true;
		StartCoroutine( InitDispProc() );
	}
	
	private IEnumerator InitDispProc(){
		
		// OnDispStart can run before Unity calls Start, so the setup waits frame by frame until
		// Start has set the flag.
		while( m_bStarted == false ){
			yield return null;	
		}
		
		//////////////////////////////////////////////////////////////////////////////////
		//			カード一覧共通処理
		//////////////////////////////////////////////////////////////////////////////////
		
		ViewHUD
			= GameObject.FindObjectOfType( typeof( View_PlayerList_HUD ) ) as View_PlayerList_HUD;
		ViewHUD.Init( m_commonData );
		
		ViewMenu
			= GameObject.FindObjectOfType( typeof( View_PlayerListMenu ) ) as View_PlayerListMenu;
		ViewMenu.Init( m_commonData );
		
		GameObject screenGO 
			= MCUIManager.CreateChild( GameObject.FindWithTag( "ScreenAnchor" ), Resources.Load( "_PlayerList/Screen_PlayerList" ) as GameObject );
		m_screen = screenGO.GetComponent<Screen_PlayerList>();
		
		// The handler is subscribed before ChangeMode, so the first mode change already builds the
		// screen through UpdateScreen.
		m_commonData.DidChangeMode += UpdateScreen;
		m_commonData.ChangeMode( PlayerListData.Mode.PlayerList );
		
		PELDETRO.FirstDescriptHelper.CheckDisp( PELDETRO.FirstDescriptType.PlayerList, base.gameObject );
	}
	
	/// <summary>
	/// newMode is not used because Screen_PlayerList.Init is given the shared data, which already
	/// holds the new mode.
	/// </summary>
	private void UpdateScreen( PlayerListData.Mode newMode ){
		m_screen.Init( m_commonData );
	}
}

public class PlayerListData{
	private PELDETRO.OwnPlayerCard[] m_nowCardList;
	private Mode m_nowMode;
	
	public PlayerListData(){}
	
	public event System.Action<Mode> DidChangeMode;
	public event System.Action DidRequestWarehouse;
	
	public Mode NowMode{ get { return m_nowMode; } }
	public PELDETRO.OwnPlayerCard[] NowCardList{ get { return m_nowCardList; } }
	
	public bool IsWarehouseMode{ get { return ( m_nowMode == Mode.Warehouse ); } }
	
	/// <summary>
	/// Returns 0 in warehouse mode and 1 in player-list mode.
	/// </summary>
	public int RequestControlState{ get { return IsWarehouseMode ? 0 : 1; } }
	
	public enum Mode{
		PlayerList, 
		Warehouse, 
	}
	
	public void ChangeMode( Mode mode ){
		m_nowMode = mode;
		MyUserInfo user = YTSApp.SharedInstance.MyUser;
		// Picks the warehouse list or the normal card list to match the mode that was just set.
		m_nowCardList = IsWarehouseMode ? user.CardList.ListOfWarehouse : user.CardList.List;
		
		if( DidChangeMode != null ){ DidChangeMode( mode ); }
	}
	
	/// <summary>
	/// Reloads the card array for the current mode without changing the mode, then raises
	/// DidRequestWarehouse instead of DidChangeMode.
	/// </summary>
	public void DidRequest(){
		MyUserInfo user = YTSApp.SharedInstance.MyUser;
		m_nowCardList = IsWarehouseMode ? user.CardList.ListOfWarehouse : user.CardList.List;
		
		if( DidRequestWarehouse != null ){ DidRequestWarehouse(); }
	}
}
