/*
 * Confirmation dialog for a paid burst challenge that shows the cost and the balance before and
 * after, in either YC or ticket mode. Yes and No each raise their event and then destroy the
 * dialog.
 */
using UnityEngine;
using PELDETRO;

/// <summary>
/// 使用ポイントYC/Ticketの疑似ダイアログ
/// </summary>
public class View_Dialog_BurstChallenge_LegendaryCoachPractice : MCView {

	/// <summary>
	/// Exactly one of these title panels is activated by Init, depending on which cost is zero.
	/// </summary>
	[SerializeField] GameObject TitlePanelUseYC;	// YC表示モード
	[SerializeField] GameObject TitlePanelUseTicket;// チケット表示モード

	//---------------------------------------------   public メソッド   -------------------------------------------------------

	#region Event Handling
	public event System.Action DidTapYesEvent;
	public event System.Action DidTapNoEvent;
	#endregion    Event Handling

	/// <summary>
	/// 破棄および解放処理 
	/// </summary>
	protected override void OnDestroy()
	{
		DidTapYesEvent = null;
		DidTapNoEvent = null;

		base.OnDestroy();
	}

	/// <summary>
	/// 開始：外部から呼ばれてこれが初めての起動する処理
	/// </summary>
	public void Init(int useYC, int useTicket, int haveNumTicket)
	{
		InitInternalLabel();

		// A ticket cost of 0 selects YC mode, even if useYC is also 0. With 5000 YC and a cost of
		// 300, before shows 5000 and after 4700.
		if(useTicket == 0) {		// YC
			TitlePanelUseYC.SetActive(true);

			var beforeValue = YTSApp.SharedInstance.MyUser.Info.Static.Yc;
			var afterValue  = beforeValue - useYC;
			
			Labels ["PGM_Message"].text      = string.Format(Localization.instance["BURST_CHALLENGE_TOP_LEGENDARY_COACH_PRACTICE_MESSAGE_YC"], useYC);
			Labels ["PGM_Points_Before"].text = beforeValue.ToString();
			Labels ["PGM_Points_After"].text  = afterValue.ToString();
		} else if(useYC == 0) {		// Ticket
			TitlePanelUseTicket.SetActive(true);
			
			var beforeValue = haveNumTicket;
			var afterValue  = beforeValue - useTicket;
			
			Labels ["PGM_Message"].text   = string.Format(Localization.instance["BURST_CHALLENGE_TOP_LEGENDARY_COACH_PRACTICE_MESSAGE_TICKET"], useTicket);
			Labels ["PGM_Points_Before"].text = beforeValue.ToString();
			Labels ["PGM_Points_After"].text  = afterValue.ToString();
		}
		
	}

	//---------------------------------------------   privateメソッド   -------------------------------------------------------

	/// <summary>
	/// はい
	/// </summary>
	private void DidTapYes()
	{
		if(DidTapYesEvent != null){
			// Handlers run before the dialog is destroyed, so they can still read it.
			DidTapYesEvent();
		}
		this.DestroySelf();
	}

	/// <summary>
	/// いいえ
	/// </summary>
	private void DidTapNo()
	{
		if(DidTapNoEvent != null) {
			DidTapNoEvent();
		}
		this.DestroySelf();
	}

	/// <summary> 削除する </summary>
	private void DestroySelf()
	{
		GameObject.Destroy(this.gameObject);
	}
}
