/*
 * HUD for the skill-mix screen. It shows the user's YP, a menu button label that follows the slide
 * menu's open state, and a help message keyed by the current mode. Init wires these handlers and
 * OnDestroy removes them.
 */
using UnityEngine;
using PELDETRO;

/// <summary>
/// スキル合成画面でのHUDのView.
/// </summary>
public class View_SkillMix_HUD : MCView
{
	public View_SkillMixMenu Menu;
	SkillMixData m_data;

	protected override void OnDestroy ()
	{
		PELDETRO.Net.RocPlayerSync.DidChangeEvent -= DidChangePlayerSync;
		Menu.SlideMenu.DidOpenCloseMoveEvent -= DidChangeOpen;
		if (m_data != null) {
			m_data.DidChangeMode -= DidChangeMode;
		}
		base.OnDestroy ();
	}

	public void Init (SkillMixData data)
	{
		m_data = data;
		InitInternalLabel ();
		InitInternalButton ();
		Labels ["PGM_MenuBtnText"].text = Localization.instance ["COMMON_SUBMENU"];
		Menu.SlideMenu.DidOpenCloseMoveEvent += DidChangeOpen;
		PELDETRO.Net.RocPlayerSync.DidChangeEvent += DidChangePlayerSync;
		// Called once directly so the YP label shows the current value before any sync event
		// arrives.
		DidChangePlayerSync (YTSApp.SharedInstance.MyUser.Info.Static);
		
		data.DidChangeMode += DidChangeMode;
		Labels ["PGM_HelpMessage"].text = Localization.instance ["SKILLMIX_HELP_MESSAGE_" + data.NowMode.ToString ()];
	}
	
	void DidChangePlayerSync (PELDETRO.Net.RocPlayerSync ro)
	{
		// "#,0" groups thousands, so 12345 becomes "12,345".
		Labels ["PGM_YP"].text = ro.Yp.ToString ("#,0");
	}
	
	void DidChangeOpen (UISlideMenu sender, bool bOpened)
	{
		string label = bOpened ? "COMMON_CLOSE" : "COMMON_SUBMENU";
		Labels ["PGM_MenuBtnText"].text = Localization.instance [label];
	}
	
	void DidChangeMode (SkillMixData.Mode mode, SkillMixData.Screen screen)
	{
		// The key is built from the mode's enum name, e.g. SKILLMIX_HELP_MESSAGE_SkillUp. The
		// message animation is then restarted.
		Labels ["PGM_HelpMessage"].text = Localization.instance ["SKILLMIX_HELP_MESSAGE_" + mode.ToString ()];
		Labels ["PGM_HelpMessage"].GetComponent<YTSHelpMessageAnim> ().ReStart ();
	}

	void DidTapMenu ()
	{
		Menu.SlideMenu.StartOpenCloseMove (null);
	}
}
