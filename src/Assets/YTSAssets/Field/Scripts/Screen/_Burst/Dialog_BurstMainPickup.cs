/*
 * A confirmation dialog for picking up cards, created by Create and then set up by Init. Init
 * picks the title and confirm text with suffix "1" for a first pickup and "2" otherwise. It shows
 * the reset cost from the burst parameters and enables Yes only when YP and tickets both cover it.
 * Yes sends the pickup request and closes the dialog once a response arrives.
 */
using UnityEngine;

using PELDETRO;
using PELDETRO.Net;
using PELDETRO.Burst;

public class Dialog_BurstMainPickup : MCView
{
	public static Dialog_BurstMainPickup Create()
	{
		var screenGO = MCUIManager.CreateChildFromResources(null,
		                                                    "_BurstMain/_Top/Dialog_BurstMainPickup",
		                                                    typeof(GameObject)
		                                                   );
		return screenGO.GetComponent<Dialog_BurstMainPickup>();
	}

	public void Init(bool bFirstPickup)
	{
		InitInternalLabel();
		InitInternalButton();

		var paramControl = YTSParams.GetBurstParamControl();
		string suffix = bFirstPickup ? "1" : "2";
		Labels["PGM_WindowTitle"].text = Localization.instance["BURST_MAIN_TOP_PICKUP_TITLE_"+suffix];
		Labels["PGM_IsOK"].text = Localization.instance["BURST_MAIN_TOP_PICKUP_CONFIRM_"+suffix];
		Labels["PGM_NeedYP"].text = paramControl.reset_need_value_yp.ToString("#,0");
		Labels["PGM_NeedTicketNum"].text = paramControl.reset_need_value_ticket.ToString();

		var playerInfo = YTSApp.SharedInstance.MyUser.Info.Static;
		bool bYPEnough = playerInfo.Yp >= paramControl.reset_need_value_yp;
		Labels["Label_LackYP"].enabled = !bYPEnough;
		bool bTicketEnough = playerInfo.SpecialCoachingTicketCount >= paramControl.reset_need_value_ticket;
		Labels["Label_LackTicket"].enabled = !bTicketEnough;

		Buttons["ButtonYes"].SetEnable(bYPEnough && bTicketEnough);
	}

	//ハンドラ
	void DidTapYes()
	{
		var req = NetCommand.REQ_API_PICKUP_ABILITY_EXPLOSION_CARD.ToRequest();
		req.ConnectToServer(res => {
			// If the dialog was already destroyed while the request was in flight, the response is
			// ignored.
			if( IsDestroyed ){ return; }

			if (res.IsError) {
				// On this error code the cached RocAbExpInfo is told to send its change event, so
				// subscribed views can redraw from the cache.
				if( res.ResultCode == ServerResultCode.ERR_ABILITY_EXPLOSION_NOT_TIME ){
					// 同時にチャレンジしてピックアップコンプリートになるようなケース。
					// 画面遷移時の更新タイミングで見つかることは稀で、
					// 主にチャレンジ直後や、各コメント表示後の処理遷移直前とかに起きそう。
					// ただそうした状態で Dialog の画面描画待ちになることはあまりないと思うので、
					// あくまでなにかのケース向けのケアとして。
					var ro = YTSNetManager.SharedInstance.NetCaches[ServerClassCode.RocAbExpInfo]
						as RocAbExpInfo;
					ro.SendChangeEvent();

				}
			}

			// Reached for both success and error responses, so the dialog closes after any reply.
			Destroy(this.gameObject); //自身を破棄
		});
	}
	
	void DidTapNo(){
		Destroy(this.gameObject); //自身を破棄
	}
}
