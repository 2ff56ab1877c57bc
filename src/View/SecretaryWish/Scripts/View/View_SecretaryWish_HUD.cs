/*
 * Menu button overlay for the secretary wish screen. It waits for the menu to finish initialising,
 * then follows the slide menu's open and close moves to switch the button text between close and
 * submenu.
 */
using PELDETRO;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class View_SecretaryWish_HUD : MCView
{
	public bool IsInit { get; private set; }
	public View_SecretaryWish_Menu Menu;
	
	void Awake()
	{
		IsInit = false;
	}

	protected override void OnDestroy()
	{
		Menu.SlideMenu.DidOpenCloseMoveEvent -= DidChangeOpen;
		base.OnDestroy();
	}
	
	public void Init()
	{
		InitInternalLabel();
		InitInternalButton();
		
		StartCoroutine(InitProc());
	}
	
	/// <summary>
	/// Polls once per frame. IsInit stays false until the menu is ready and the handler is
	/// attached.
	/// </summary>
	IEnumerator InitProc()
	{
		while(!Menu.IsInit) {
			yield return null;
		}
		Menu.SlideMenu.DidOpenCloseMoveEvent += DidChangeOpen;

		IsInit = true;
	}
	
	void DidChangeOpen(UISlideMenu sender, bool bOpened)
	{
		string key = bOpened ? "COMMON_CLOSE" : "COMMON_SUBMENU";
		Labels["PGM_MenuBtnText"].text = Localization.instance[key];
	}
	
	void DidTapMenu()
	{
		Menu.DidTapOpenClose ();
	}
}
