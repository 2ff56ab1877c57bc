/*
 * Shows the team level-up screen. InitDisp or InitDispForTutorial fills the before (_B) and after
 * (_A) labels. A matching event coroutine then waits for DidTap and either runs the level-up item
 * gacha or shows three secretary messages, after which it destroys the screen's object. The
 * secretary view is created the first time it is used.
 */
using System;
using System.Collections;
using UnityEngine;
using PELDETRO;
using PELDETRO.Net;

public class Screen_MissionLevelUp : MCView, IMissionEvent {
	
	private View_TutorialSecretaryMessage m_viewMessage;
	private bool m_bDidTap;
	private MissionLevelUpFlow.FromType m_type;
	private View_TutorialSecretaryMessage SecretaryView {
		get {
			if (this.m_viewMessage == null) {
				this.m_viewMessage = View_TutorialSecretaryMessage.Create(base.gameObject);
			}
			return this.m_viewMessage;
		}
	}
	
	/// <summary>
	/// The tap flag is reset only after the 2 s delay, so earlier taps are ignored. The gacha
	/// request used depends on m_type. The local flag is cleared by the gacha's close callback.
	/// </summary>
	public IEnumerator eventCoroutine() {
		yield return new WaitForSeconds(2.0f);
		this.m_bDidTap = false;
		while (!this.m_bDidTap) {
			yield return null;
		}
		
		NetCommand command = (this.m_type == MissionLevelUpFlow.FromType.ActiveMission) ? NetCommand.REQ_API_MISSION_LEVELUP_ITEMGACHA : NetCommand.REQ_API_MISSION_LEVELUP_ITEMGACHA_FORTUTOR;
		bool bViewingItemGacha = true;
		MissionHelper.DispItemGacha(base.gameObject, command, ItemGachaData.GachaCategory.LevelUp, true, delegate(bool obj) {
			bViewingItemGacha = false;
		});
		
		while (bViewingItemGacha) {
			yield return null;
		}
		yield return new WaitForSeconds(0.5f);
		UnityEngine.Object.Destroy(base.gameObject);
	}
	
	public void InitDisp(int level, MissionLevelUpFlow.FromType type) {
		this.InitInternalLabel();
		this.m_type = type;
		// Reads team-table rows for the new level and the one below it.
		Tm_team_list lastInfo = YTSParams.GetTeamInfo(level - 1);
		Tm_team_list curInfo = YTSParams.GetTeamInfo(level);
		RocPlayerSync teamInfo = YTSApp.SharedInstance.MyUser.Info.Static;
		// The earlier action maximum is taken as the player's current maximum minus the table
		// increase. For a current maximum of 120 with table values 110 (new level) and 100
		// (previous level), the result is 110.
		int lastActionMax = teamInfo.MaxActionPoint - (curInfo.action_point_max - lastInfo.action_point_max);
		base.Labels["PGM_TeamLv_B"].text = (level - 1).ToString();
		base.Labels["PGM_TeamLv_A"].text = level.ToString();
		base.Labels["PGM_ActionMax_B"].text = lastActionMax.ToString();
		base.Labels["PGM_ActionMax_A"].text = teamInfo.MaxActionPoint.ToString();
		base.Labels["PGM_CostMax_B"].text = lastInfo.cost_max.ToString();
		base.Labels["PGM_CostMax_A"].text = curInfo.cost_max.ToString();
		base.Labels["PGM_FrendMax_B"].text = lastInfo.friend_max.ToString();
		base.Labels["PGM_FrendMax_A"].text = curInfo.friend_max.ToString();
	}
	
	public void InitDispForTutorial(int level) {
		this.InitInternalLabel();
		
		Tm_team_list lastInfo = YTSParams.GetTeamInfo(level - 1);
		Tm_team_list curInfo = YTSParams.GetTeamInfo(level);
		
		base.Labels["PGM_TeamLv_B"].text = (level - 1).ToString();
		base.Labels["PGM_TeamLv_A"].text = level.ToString();
		
		// The tutorial version shows table values directly rather than the player's own maximum.
		base.Labels["PGM_ActionMax_B"].text = lastInfo.action_point_max.ToString();
		base.Labels["PGM_ActionMax_A"].text = curInfo.action_point_max.ToString();
		
		base.Labels["PGM_CostMax_B"].text = lastInfo.cost_max.ToString();
		base.Labels["PGM_CostMax_A"].text = curInfo.cost_max.ToString();
	
		base.Labels["PGM_FrendMax_B"].text = lastInfo.friend_max.ToString();
		base.Labels["PGM_FrendMax_A"].text = curInfo.friend_max.ToString();
	}
		
	public IEnumerator eventCoroutineForTutorial() {
		yield return new WaitForSeconds(2.5f);
		
		// Waits until the message label has shown the last character of its last page, then shows
		// three secretary messages one after another.
		var secretaryMessageLabel = base.GetComponentInChildren<UILabelChangeSpeedExtension>();
		while (!secretaryMessageLabel.IsDispLastPageLastChar) {
			yield return null;
		}
		
		yield return base.StartCoroutine(DispSecretaryView(SecretaryLookType.Pleasure, Localization.instance["TUTORIAL_4_3_8_1_SECRETARY_TEXT"]));
		yield return base.StartCoroutine(DispSecretaryView(SecretaryLookType.Choice, Localization.instance["TUTORIAL_4_3_8_2_SECRETARY_TEXT"]));
		yield return base.StartCoroutine(DispSecretaryView(SecretaryLookType.Pleasure, Localization.instance["TUTORIAL_4_3_8_3_SECRETARY_TEXT"]));
		
		SecretaryView.IsVisible = false;
		
		// After the messages, one tap closes the screen.
		this.m_bDidTap = false;
		while (!this.m_bDidTap) {
			yield return null;
		}		
		UnityEngine.Object.Destroy(this.gameObject);
	}
	
	/// <summary>
	/// Completes when the secretary view's close callback runs.
	/// </summary>
	IEnumerator DispSecretaryView(SecretaryLookType type, string text)  {
		var isClose = false;
		SecretaryView.Disp(type,text, delegate { isClose = true; });
		while (!isClose) {
			yield return null;
		}
	}
	
	private void DidTap() {
		this.m_bDidTap = true;
	}
}
