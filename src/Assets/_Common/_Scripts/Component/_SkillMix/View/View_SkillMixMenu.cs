/*
 * Slide-out menu for switching the skill-mix mode. Init subscribes to SkillMixData and to the
 * slide menu's move events, and each mode button calls ChangeMode with the SelectBase screen.
 * SlideMenu is assigned in Start, so Init must run after Start.
 */
using UnityEngine;
using PELDETRO;

/// <summary>
/// スキル合成画面でのオブジェクト切り替えメニューのView.
/// </summary>
[RequireComponent (typeof(UISlideMenu))]
public class View_SkillMixMenu : MCView
{
	SkillMixData m_commonData;
	
	public UISlideMenu SlideMenu {
		get;
		private set;
	}
	
	void Start ()
	{
		InitInternalLabel ();
		InitInternalButton ();
		SlideMenu = GetComponent<UISlideMenu> ();
	}

	protected override void OnDestroy ()
	{
		if (m_commonData != null) {
			m_commonData.DidChangeMode -= DidChangeMode;
		}
		base.OnDestroy ();
	}

	public void Init (SkillMixData data)
	{
		m_commonData = data;
		m_commonData.DidChangeMode += DidChangeMode;
		
		SlideMenu.Init (null);
		// While the menu slides, input is locked and the buttons are disabled. The dock hides when
		// opening starts and comes back only once closing has finished.
		SlideMenu.WillOpenCloseMoveEvent += (UISlideMenu sender, bool IsWillOpen) => {
			if (IsWillOpen) {
				Dock.SharedInstance.IsVisible = false;
			}
			SetButtonEnable (false);
		};
		SlideMenu.DidOpenCloseMoveEvent += (UISlideMenu sender, bool bOpened) => {
			if (!bOpened) {
				Dock.SharedInstance.IsVisible = true;
			}
			SetButtonEnable (true);
		};
	}
	
	void DidChangeMode (SkillMixData.Mode mode, SkillMixData.Screen screen)
	{
	}
	
	/// <summary>
	/// When buttons are re-enabled, the one whose key equals the current mode's name stays
	/// disabled, so the active mode cannot be picked again.
	/// </summary>
	void SetButtonEnable (bool bEnable)
	{
		MCUIManager.SharedInstance.LockInput = !bEnable;
		IsEnableButton = bEnable;
		if (bEnable && m_commonData != null && Buttons.ContainsKey (m_commonData.NowMode.ToString ())) {
			Buttons [m_commonData.NowMode.ToString ()].SetEnable (false);
		}
	}

	public void DidTapOpenClose ()
	{
		SlideMenu.StartOpenCloseMove (null);
	}

	void DidTapSkillGrant ()
	{
		DidTapModeChangeButton (SkillMixData.Mode.SkillGrant);
	}
	
	void DidTapSkillUp ()
	{
		DidTapModeChangeButton (SkillMixData.Mode.SkillUp);
	}
	
	void DidTapSkillExpand ()
	{
		DidTapModeChangeButton (SkillMixData.Mode.SkillExpand);
	}

	void DidTapModeChangeButton (SkillMixData.Mode newMode)
	{
		// Input stays locked until the menu has closed after a 0.5 second delay.
		MCUIManager.SharedInstance.LockInput = true;
		m_commonData.ChangeMode (newMode, SkillMixData.Screen.SelectBase);
		SlideMenu.StartCloseDelay (0.5f, () => MCUIManager.SharedInstance.LockInput = false);
	}
}
