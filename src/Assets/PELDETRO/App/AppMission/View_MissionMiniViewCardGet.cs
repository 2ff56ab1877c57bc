/*
 * Shows a newly obtained card twice: two large card images, one under each anchor. It then picks
 * the animation clip from the auto-sell setting and the sale amount, and keeps the YP figure on
 * the mission HUD in step with the sale.
 */
using UnityEngine;

/// <summary>
/// ミッションミニビュー カードゲット
/// </summary>
public class View_MissionMiniViewCardGet : MCView
{
	public GameObject CardAnchor;
	public GameObject CardAnchorLarge;
	
	/// <summary>
	/// 初期化
	/// </summary>
	public void Init(PELDETRO.PlayerCard card, int sellYp = 0)
	{
		this.InitInternalLabel();
				
		// Card creation is asynchronous. If the view has already been destroyed when the card
		// arrives, the card is destroyed instead of attached.
		CardLarge.Create(card.ID, (CardLarge obj) => {
			if (IsDestroyed) {
				GameObject.Destroy(obj.gameObject);
				return;
			}	
			MCUIManager.AddChild(CardAnchor, obj.gameObject);
		});
		CardLarge.Create(card.ID, (CardLarge obj) => {
			if (IsDestroyed) {
				GameObject.Destroy(obj.gameObject);
				return;
			}
			MCUIManager.AddChild(CardAnchorLarge, obj.gameObject);
		});

		string clipName = "View_MissionMiniViewCardGet";

		// 自動売却対象枚数
		if(MissionData.IsCardAutoSell) {
			// A positive `sellYp` means the card was sold. The sell clip then shows the amount,
			// and `m_bAutoSell` makes `Update` animate the HUD once the clip ends.
			if(sellYp > 0) {
				Labels["PGM_CardSellYp"].text = sellYp.ToString();
				clipName = "View_MissionMiniViewCardGet_Sell";
				m_bAutoSell = true;

			} else {
				// With auto-sell on, nothing sold and YP at or above 99999999, the NotSell clip
				// plays. Otherwise the default clip set above is kept.
				if(YTSApp.SharedInstance.MyUser.Info.Static.Yp >= 99999999) {
					clipName = "View_MissionMiniViewCardGet_NotSell";
				}
			}
		}

		this.animation.Play(clipName);
	}

	/// <summary>
	/// タップイベント
	/// </summary>
	private void DidTap()
	{
		// Moving every state's time to its length skips all clips to their last frame.
		foreach (AnimationState state in animation) {
			state.time = state.length;
		}

		// 売却アニメーションが再生していなければ、アニメーション無しでYPを更新しておく
		this.UpdateDispHUD(false);
	}
	
	// 売却表示中はアニメーションでYPを表示するのでtrueがは
	/// <summary>
	/// カード売却処理が再生中の場合のみtrue
	/// </summary>
	private bool m_bAutoSell;
	
	/// <summary>
	/// カード売却処理が再生中は、YPにアニメーション表示する
	/// </summary>
	private void Update()
	{
		// This runs once per sale, because the flag is cleared right after the HUD starts its
		// count-up.
		if( m_bAutoSell == true && this.animation.isPlaying == false) {
			this.UpdateDispHUD(true);
			m_bAutoSell = false;
		}
	}

	/// <summary>
	/// カードが売却された場合、HUD表示を更新する
	/// </summary>
	private void UpdateDispHUD(bool bWithAnim)
	{
		// This finds any HUD in the scene. If there is none, the update is skipped.
		View_Mission_HUD hud = FindObjectOfType(typeof( View_Mission_HUD )) as View_Mission_HUD;
		if(hud != null) {
			hud.UpdateDispYP(bWithAnim);
		}
	}
}
