/*
 * Shows how many tries remain and a countdown to the gacha's end that ticks once a second, turning
 * red under three minutes and showing "-" when it runs out.
 */
using System;
using UnityEngine;

namespace PELDETRO.StepUpGacha
{
	public class View_ListItem_StepUpGacha_Limit : MCView
	{
		public void Init(StepUpGachaData data)
		{
			InitInternalLabel();

			this.data = data;

			if (Labels.ContainsKey("PGM_Chance"))
			{
				// The chance label is optional; only the LimitNumber prefab is loaded for
				// limited-exec gachas.
				Labels["PGM_Chance"].text = data.RemainingExecGachaNum.ToString();
			}

			InitTimer();
		}

		private void OnApplicationPause(bool bPause)
		{
			if (bPause)
			{
			}
			else
			{
				// On resume the time is read again from data.RemainingTime, so the countdown
				// restarts from that value rather than from where ticking stopped during the
				// pause.
				InitRemainingTime();
			}
		}

		protected override void OnDestroy() {

			base.OnDestroy();
		}
		
		private void InitTimer()
		{
			InitRemainingTime();
			// The first tick comes almost at once, then one every second.
			InvokeRepeating("UpdateTimer", 0.001f, 1.0f);
		}

		private void InitRemainingTime()
		{
			remainingTime = data.RemainingTime;
		}

		private void UpdateTimer()
		{
			DateTime dt;
			DateTime t0 = new DateTime(0);
			// Seconds are added to tick zero, so 90061 seconds becomes day 2, 01:01:01, shown as
			// 01 days 01 hours 01 minutes 01 seconds.
			dt = t0.AddSeconds(remainingTime);
			// PGM_Limit
			Labels["PGM_Limit"].text =
				string.Format("あと{0:D2}日{1:D2}時間{2:D2}分{3:D2}秒", dt.Day - 1, dt.Hour, dt.Minute, dt.Second);

			// The current value is shown first and then decremented, so 0 shows as zeros and the
			// next tick stops the timer with "-".
			if (--remainingTime < 0)
			{
				CancelInvoke("UpdateTimer");
				
				// 時間切れ
				Labels["PGM_Limit"].text = "-";
				Labels["PGM_Limit"].color = Color.black;
			}
			else if (remainingTime < 60 * 3)
			{
				Labels["PGM_Limit"].color = Color.red;
			}
		}

		StepUpGachaData data;
		long remainingTime;
	}
}
