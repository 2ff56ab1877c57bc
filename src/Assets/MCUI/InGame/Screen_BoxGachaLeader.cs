/*
 * Shows the leader card detail screen opened over the box screen: the EP balance, a grid with one
 * leader card item followed by a notes item, and a back button. The didEnd callback sits in a
 * static field and runs on back before the screen destroys itself, so each Init replaces the
 * previous callback.
 */
using UnityEngine;

public class Screen_BoxGachaLeader : MCView {
	//////////////////////////////////////////////////
	#region Members
	
	private UIList m_grid;
	private static System.Action m_didEnd;
	
	#endregion
	
	
	//////////////////////////////////////////////////
	#region event Methods
	
	protected override void OnDestroy() {
		base.OnDestroy();
	}
	
	#endregion
	
	
	//////////////////////////////////////////////////
	#region public Methods
	
	public void Init( System.Action didEnd ) {
		m_didEnd = didEnd;
		
		InitInternalLabel();
		InitInternalSprite();
		
		InitInternalButton();
		
		PELDETRO.PlayerInfoData myinfo = YTSApp.SharedInstance.MyUser.Info;
		Labels["PGM_EPNum"].text = myinfo.Static.Ep.ToString("#,0");
		
		// Grid items appear in creation order, so the card comes before the notes.
		m_grid = transform.Find("_ItemList/grid").GetComponent<UIList>();
		
		//選手カード作成追加
		m_grid.CreateItem( Resources.Load("_BoxGacha/ListItem_BoxGachaLeader") as GameObject ).gameObject.AddComponent<ListItem_BoxGachaLeader>().Init();
		m_grid.CreateItem( Resources.Load("_BoxGacha/ListItem_BoxGachaLeaderNotes") as GameObject );
		
		m_grid.Reposition( true );
		// The button calls the method by name, so DidTapBack must keep its name.
		Buttons["BackButton"].target = this.gameObject;
		Buttons["BackButton"].functionName = "DidTapBack";
	}
	private void DidTapBack( ) {
		if ( m_didEnd != null ) {
			m_didEnd();
		}
		Destroy( gameObject );
	}
	
	#endregion
}
