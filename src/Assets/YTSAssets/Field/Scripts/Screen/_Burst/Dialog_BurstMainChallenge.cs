/*
 * A confirmation dialog for starting a challenge. Start reads the cached RocAbExpInfo and the
 * current control data, and the dialog destroys itself if any of the three lookups returns null.
 * It shows the YP and ticket cost for the current challenge count, marks whichever resource is
 * short, and enables Yes only when both are enough. Yes hands the first pickup card to a new
 * challenge controller and navigates to the challenge scene; the callback returns to the burst
 * main top.
 */
using UnityEngine;

using PELDETRO;
using PELDETRO.Net;
using PELDETRO.Burst;

public class Dialog_BurstMainChallenge : MCView
{
	private RocAbExpInfo m_ro;

	public static Dialog_BurstMainChallenge Create()
	{
		var screenGO = MCUIManager.CreateChildFromResources(null,
		                                                    "_BurstMain/_Top/Dialog_BurstMainChallenge",
		                                                    typeof(GameObject)
		                                                   );
		return screenGO.GetComponent<Dialog_BurstMainChallenge>();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	void Start()
	{
		InitInternalLabel();
		InitInternalButton();

		m_ro = YTSNetManager.SharedInstance.NetCaches[ServerClassCode.RocAbExpInfo]
			as RocAbExpInfo;

		if( m_ro == null ){
			Destroy(this.gameObject);
			return;
		}

		var abControlData = YTSParams.GetNowAbExplosionControl();
		if( abControlData == null ){
			Destroy(this.gameObject);
			return;
		}
		// Example: 3 of 3 challenges gives bMax true, so challengeNum is 5. Both the cost row
		// lookup and the title key suffix ("..._COUNT_5") then use 5 instead of the raw count.
		bool bMax = m_ro.NowChallengeNum == m_ro.MaxChallengeNum;
		int challengeNum = bMax ? 5 : m_ro.NowChallengeNum; //最大の時には、値を簡単にするためにとりあえず5を入れとく。
		var controlData = YTSParams.GetChallnegeCostControl(abControlData.ab_explosion_id, challengeNum);
		if( controlData == null ){
			Destroy(this.gameObject);
			return;
		}

		Labels["PGM_WindowTitle"].text = Localization.instance["BURST_MAIN_TOP_CHALLENGE_COUNT_"+challengeNum];
		Labels["PGM_NeedYP"].text = controlData.use_value_yp.ToString("#,0");
		Labels["PGM_NeedTicketNum"].text = controlData.use_value_special_guidance_tickets.ToString();

		var playerInfo = YTSApp.SharedInstance.MyUser.Info.Static;
		bool bYPEnough = playerInfo.Yp >= controlData.use_value_yp;
		Labels["Label_LackYP"].enabled = !bYPEnough;
		bool bTicketEnough = playerInfo.SpecialCoachingTicketCount >= controlData.use_value_special_guidance_tickets;
		Labels["Label_LackTicket"].enabled = !bTicketEnough;

		// Yes stays disabled unless both YP and tickets cover the cost; either shortage also shows
		// its own lack label.
		Buttons["ButtonYes"].SetEnable(bYPEnough && bTicketEnough);
	}

	//ハンドラ
	void DidTapYes()
	{
		//★開始！！
		var challengeController = MCScreenController.Create<BurstChallengeSController>();
		var card = new OwnPlayerCard(m_ro.PickupCardList[0]);
		// The raw NowChallengeNum is passed here, not the adjusted challengeNum used for display
		// and cost.
		challengeController.InitFromBurstMain(card, m_ro.NowChallengeNum, m_ro.MaxChallengeNum);
		
		YTSScreenNavigator.SharedInstance.GoToSceneBurstChallenge(challengeController,
		                                                          callback => {
			//成否に関わらず、チャレンジの乱数更新を試みる。
			YTSScreenNavigator.SharedInstance.GoToSceneBurstMain(callback, BurstMainScreen.Mode.Top);
		});
		
		// The dialog is destroyed right after navigation starts; the callback only uses the
		// navigator, not this dialog.
		Destroy(this.gameObject); //自身を破棄
	}
	
	void DidTapNo(){
		Destroy(this.gameObject); //自身を破棄
	}
}
