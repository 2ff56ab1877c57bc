/*
 * HUD showing the player's YC, YP and coaching ticket count. It redraws from the static player
 * info on player-sync changes and on RocAbExpInfo changes, and unsubscribes both in OnDestroy.
 */
using UnityEngine;

using PELDETRO;
using PELDETRO.Net;
using PELDETRO.Burst;

public class View_BurstMainTop_HUD : MCView
{
	protected override void OnDestroy()
	{
		RocPlayerSync.DidChangeEvent -= DidChangePlayerSync;
		RocAbExpInfo.DidChangeEvent -= DidChangeAbExpInfo;
		base.OnDestroy();
	}

	void Start()
	{
		InitInternalLabel();
		RocPlayerSync.DidChangeEvent += DidChangePlayerSync;
		RocAbExpInfo.DidChangeEvent += DidChangeAbExpInfo;

		// Draws once right away, since no change event may fire before the first frame.
		DidChangePlayerSync(YTSApp.SharedInstance.MyUser.Info.Static);
	}

	private void DidChangePlayerSync(RocPlayerSync ro)
	{
		Labels["PGM_YCNum"].text = ro.Yc.ToString("#,0");
		Labels["PGM_YPNum"].text = ro.Yp.ToString("#,0");
		//この表示要素へは BurstMainScreen の IsEventTerm を確認して計算したほうが安全そう。
		//これが成立してるのは多分 RocAbExpInfo.DidChangeEvent での View 生成と、
		//そこから Destroy されるまでの間だけだと思う。
		if( BurstMainScreen.IsEventTerm ){
			Labels["PGM_CoachNum"].text = ro.SpecialCoachingTicketCount.ToString();
		}
		else {
			Labels["PGM_CoachNum"].text = "-";
		}
	}

	private void DidChangeAbExpInfo(RocAbExpInfo ro)
	{
		//タイマー更新とか挟まった時に。
		DidChangePlayerSync(YTSApp.SharedInstance.MyUser.Info.Static);
	}
}
