/*
 * Asks whether to pay the burst challenge with YC or with tickets and reports the choice through
 * three events. Init shows one of two panels depending on whether enough tickets are held, and
 * enables the ticket button on the same condition. The YC and ticket taps only raise their events
 * and leave closing to the owner; the back tap destroys the dialog itself.
 */
using UnityEngine;
using PELDETRO;
using BurstChallenge = PELDETRO.BurstChallenge;

public class View_Dialog_BurstChallengeWaySelect : MCView {

	[SerializeField] GameObject EnoughTicketPanel;
	[SerializeField] GameObject NotEnoughTicketPanel;

	#region Event Handling
	public event System.Action DidTapPaidYCEvent;
	public event System.Action DidTapUseTicketEvent;
	public event System.Action DidTapBackEvent;
	#endregion    Event Handling


	//---------------------------------------------   public メソッド   -------------------------------------------------------

	/// <summary>
	/// 破棄および解放処理 
	/// </summary>
	protected override void OnDestroy()
	{
		// Clearing the events on destroy drops the owner's handlers, so none can fire from a
		// destroyed dialog.
		DidTapPaidYCEvent = null;
		DidTapUseTicketEvent = null;
		DidTapBackEvent = null;

		base.OnDestroy();
	}

	/// <summary>
	/// 開始：外部から呼ばれてこれが初めての起動する処理
	/// </summary>
	public void Init(BurstChallenge.BurstChallengeData commonData)
	{
		InitInternalLabel();
		InitInternalButton();

		if (commonData.IsEnoughTicket) {
			EnoughTicketPanel   .SetActive (true);
			// Prices are filled only in the enough-ticket panel; the other panel shows no prices.
			Labels ["PGM_PriceTicket"].text = string.Format(Localization.instance["BURST_CHALLENGE_WAYSELECT_TICKET_SUFFIX"], commonData.UseTicketValue.ToString());
			Labels ["PGM_PriceYC"].text     = string.Format(Localization.instance["BURST_CHALLENGE_WAYSELECT_YC_SUFFIX"], commonData.UseYCPoint.ToString());
		} else {
			NotEnoughTicketPanel.SetActive (true);
		}

		this.Buttons ["Button_Ticket"].SetEnable(commonData.IsEnoughTicket);
	}

	//---------------------------------------------   privateメソッド   -------------------------------------------------------

	/// <summary>
	/// YCを使った
	/// </summary>
	void DidTapYC()
	{
		if(DidTapPaidYCEvent != null) DidTapPaidYCEvent();
	}

	/// <summary>
	/// チケットを使った 
	/// </summary>
	void DidTapTicket()
	{
		if(DidTapUseTicketEvent != null) DidTapUseTicketEvent();
	}

	/// <summary>
	/// もどる
	/// </summary>
	void DidTapBack(){

		// Unity's Destroy takes effect at the end of the frame, so the back event below still runs
		// before the object is gone.
		GameObject.Destroy (this.gameObject);

		// バック処理
		if(DidTapBackEvent != null) DidTapBackEvent();
	}
}
