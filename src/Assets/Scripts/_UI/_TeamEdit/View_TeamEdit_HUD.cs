/*
 * Team edit HUD. It shows the team's total power and the current set number, refreshes both on
 * every mode change, and switches the menu button label between close and submenu to follow the
 * slide menu's open state.
 */
using UnityEngine;
using PELDETRO;
using PELDETRO.Net;

public class View_TeamEdit_HUD : MCView
{
	public View_TeamEditMenu Menu;
	                        
	private TeamEditData m_commonData;
	
	protected override void OnDestroy()
	{
		Menu.SlideMenu.DidOpenCloseMoveEvent -= DidChangeOpen;
		
		if (m_commonData != null) {
			m_commonData.DidChangeMode -= DidChangeMode;
		}
		
		base.OnDestroy();
	}
	
	public void Init(TeamEditData data)
	{
		// overrideはしない方針に仕様が変わったので こちらの順番をかえればOK
		InitInternalLabel();
		InitInternalSprite();
		InitInternalButton();

		m_commonData = data;
		m_commonData.DidChangeMode += DidChangeMode;

        Menu.SlideMenu.DidOpenCloseMoveEvent += DidChangeOpen;
	}
	
	private void DidChangeMode(TeamEditData.Mode mode)
	{
		UpdateDisp();
	}
	
	private void DidChangeOpen(UISlideMenu sender,bool bOpened)
	{
        var labelKey = bOpened ? "COMMON_CLOSE" : "COMMON_SUBMENU";
        Labels["PGM_MenuBtn"].text = Localization.instance[labelKey];
	}
	
	public void UpdateDisp()
	{
		Labels["PGM_TeamPower"].text = m_commonData.TeamSet.TotalPower.ToString ();

        // A set source type of 0 shows the sprite "Set1", 1 shows "Set2", and so on.
        Sprites["EditSetNum"].spriteName = "Set" + (1 + (int)m_commonData.NowSetSourceType);
	}
	
	private void DidTapMenu()
	{
		Menu.SlideMenu.StartOpenCloseMove( null );
	}
	
}
