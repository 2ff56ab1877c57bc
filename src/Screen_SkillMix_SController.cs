/*
 * Drives the skill mix scene. It owns one SkillMixData that is shared with the HUD, the menu and
 * every screen, and it swaps a single screen prefab under the ScreenAnchor object whenever that
 * data reports a mode or screen change. OnDispStart starts a coroutine that waits for Start, hands
 * the shared data to the HUD and menu found in the scene, waits a frame, subscribes to
 * DidChangeMode and then enters BootMode at SelectBase. Each change closes the dock if it is open,
 * routes by mode to that mode's table of screen prefabs, and checks the first-time description for
 * that mode.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PELDETRO;


public class Screen_SkillMix_SController : MCScreenController
{
	/// <summary>
	/// Mode entered when the scene opens, set on the component.
	/// </summary>
	public SkillMixData.Mode BootMode;

	public View_SkillMix_HUD ViewHUD { get; private set; }
	public View_SkillMixMenu ViewMenu { get; private set; }

	/// <summary>
	/// The single shared state object; screens receive it through Init and move the flow by calling
	/// ChangeScreen or ChangeMode on it.
	/// </summary>
	private readonly SkillMixData m_commonData = new SkillMixData();

	private GameObject m_nowScreenGo;
	/// <summary>
	/// Set in Start; OnDispStart may come earlier, so InitDispProc waits on this flag before
	/// looking up scene objects.
	/// </summary>
	private bool m_bStarted;
	


	private void Start()
	{
		m_bStarted = true;
	}


	public override void Dispose()
	{
		View_ListItem_PlayerSkill.ClearCaches();
		// Turns off the card detail state that OnDispStart turned on.
		View_CardDetail.LastDispState.IsEnable = false;
		base.Dispose();
	}


	public override void OnInit(System.Action<bool> didEnd)
	{
		// Nothing to load here, so initialisation reports success at once.
		didEnd(true);
	}

	
	public override void OnDispStart()
	{
		YTSApp.SharedInstance.PartsAssets.ClearMemCache();

		View_CardDetail.LastDispState.IsEnable = true;

		YTSSoundControl.SharedInstance.PlayBGM(YTSSoundClip.BGM_Main, true);

		StartCoroutine(InitDispProc());
	}


	private IEnumerator InitDispProc()
	{
		while(!m_bStarted) {
			yield return null;
		}

		
		//**********************************************************************
		// HUDの生成
		ViewHUD = FindObjectOfType(typeof(View_SkillMix_HUD)) as View_SkillMix_HUD;
		ViewHUD.Init(m_commonData);

		// ドックの初期化
		ViewMenu = FindObjectOfType(typeof(View_SkillMixMenu)) as View_SkillMixMenu;
		ViewMenu.Init(m_commonData);

		yield return null;

		//**********************************************************************
		m_commonData.DidChangeMode += GoNextScreen;
		m_commonData.ChangeMode(BootMode, SkillMixData.Screen.SelectBase);
	}


	private void GoNextScreen(SkillMixData.Mode newMode, SkillMixData.Screen newScreen)
	{
		// An open dock is closed before the screen is replaced.
		if(Dock.SharedInstance.IsNowOpen) {
			Dock.SharedInstance.DidTapOpenClose();
		}

		switch(newMode) {
			case SkillMixData.Mode.SkillGrant:
				NextScreenSkillGrant(newScreen);
				// Each mode checks its own first-description type, on every screen change within
				// that mode.
				FirstDescriptHelper.CheckDisp(FirstDescriptType.SkillMixGrant, gameObject);
				break;
			case SkillMixData.Mode.SkillUp:
				NextScreenSkillUp(newScreen);
				FirstDescriptHelper.CheckDisp(FirstDescriptType.SkillMixUp, gameObject);
				break;
			case SkillMixData.Mode.SkillExpand:
				NextScreenSkillExpand(newScreen);
				FirstDescriptHelper.CheckDisp(FirstDescriptType.SkillExpand, gameObject);
				break;
		}
	}


	/// <summary>
	/// Only one screen exists at a time: the old one is destroyed and forgotten before the new
	/// prefab is loaded from Resources under "_SkillMix/" and attached to the object tagged
	/// ScreenAnchor.
	/// </summary>
	private void CreateScreen(string prefabName)
	{
		// 前のスクリーンを消す
		if(m_nowScreenGo != null) {
			GameObject.Destroy(m_nowScreenGo);
			GC.Collect();
			m_nowScreenGo = null;
		}

		GameObject anchor = GameObject.FindWithTag("ScreenAnchor");
		m_nowScreenGo = MCUIManager.CreateChild(anchor, Resources.Load("_SkillMix/" + prefabName) as GameObject);
	}


	/// <summary>
	/// A screen value missing from a mode's switch creates nothing, so the current screen stays up
	/// even though NowScreen has changed.
	/// </summary>
	private void NextScreenSkillGrant(SkillMixData.Screen newScreen)
	{
		switch(newScreen) {
			case SkillMixData.Screen.SelectBase:
				CreateScreen("Screen_SkillMixSelectBase");
				m_nowScreenGo.GetComponent<Screen_SkillMixSelectBase>().Init(m_commonData);
				break;
			case SkillMixData.Screen.SelectSlot:
				CreateScreen("Screen_SkillMixSelectSlot");
				m_nowScreenGo.GetComponent<Screen_SkillMixSelectSlot>().Init(m_commonData);
				break;
			case SkillMixData.Screen.SelectSkill:
				CreateScreen("Screen_SkillMixSelectSkill");
				m_nowScreenGo.GetComponent<Screen_SkillMixSelectSkill>().Init(m_commonData);
				break;
			case SkillMixData.Screen.SelectSub:
				CreateScreen("Screen_SkillMixSelectSub");
				m_nowScreenGo.GetComponent<Screen_SkillMixSelectSub>().Init(m_commonData);
				break;
			case SkillMixData.Screen.Confirm:
				CreateScreen("Screen_SkillMixConfirm");
				m_nowScreenGo.GetComponent<Screen_SkillMixConfirm>().Init(m_commonData);
				break;
			case SkillMixData.Screen.Result:
				CreateScreen("Screen_SkillMixResultGrant");
				m_nowScreenGo.GetComponent<Screen_SkillMixResultGrant>().Init(m_commonData);
				break;
		}
	}


	private void NextScreenSkillUp(SkillMixData.Screen newScreen)
	{
		
		switch(newScreen) {
			case SkillMixData.Screen.SelectBase:
				// The skill-up base screen has its own prefab but uses the same
				// Screen_SkillMixSelectBase component as grant.
				CreateScreen("Screen_SkillMixSelectBaseUp");
				m_nowScreenGo.GetComponent<Screen_SkillMixSelectBase>().Init(m_commonData);
				break;
			case SkillMixData.Screen.SelectSlot:
				CreateScreen("Screen_SkillMixSelectSlotUp");
				m_nowScreenGo.GetComponent<Screen_SkillMixSelectSlotUp>().Init(m_commonData);
				break;
			case SkillMixData.Screen.SelectSub:
				CreateScreen("Screen_SkillMixSelectSub");
				m_nowScreenGo.GetComponent<Screen_SkillMixSelectSub>().Init(m_commonData);
				break;
			case SkillMixData.Screen.SelectItem:
				CreateScreen("Screen_SkillMixSelectItem");
				m_nowScreenGo.GetComponent<Screen_SkillMixSelectItem>().Init(m_commonData);
				break;
			case SkillMixData.Screen.Confirm:
				CreateScreen("Screen_SkillMixConfirm");
				m_nowScreenGo.GetComponent<Screen_SkillMixConfirm>().Init(m_commonData);
				break;
			case SkillMixData.Screen.ConfirmItem:
				CreateScreen("Screen_SkillMixConfirmItem");
				m_nowScreenGo.GetComponent<Screen_SkillMixConfirmItem>().Init(m_commonData);
				break;
			case SkillMixData.Screen.Result:
				CreateScreen("Screen_SkillMixResultUp");
				m_nowScreenGo.GetComponent<Screen_SkillMixResultUp>().Init(m_commonData);
				break;
		}
		
	}

	/// <summary>
	/// Skill expand goes straight from base selection to its own confirm and result screens.
	/// </summary>
	private void NextScreenSkillExpand(SkillMixData.Screen newScreen)
	{
		switch(newScreen) {
			case SkillMixData.Screen.SelectBase:
				CreateScreen("Screen_SkillMixSelectBase");
				m_nowScreenGo.GetComponent<Screen_SkillMixSelectBase>().Init(m_commonData);
				break;
			case SkillMixData.Screen.Confirm:
				CreateScreen("Screen_SkillExpandConfirm");
				m_nowScreenGo.GetComponent<Screen_SkillExpandConfirm>().Init(m_commonData);
				break;
			case SkillMixData.Screen.Result:
				CreateScreen("Screen_SkillExpandResult");
				m_nowScreenGo.GetComponent<Screen_SkillExpandResult>().Init(m_commonData);
				break;
		}
	}


}
