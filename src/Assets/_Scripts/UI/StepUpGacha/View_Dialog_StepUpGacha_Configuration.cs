/*
 * Shows the user's current Yc balance next to the balance after paying data.UseYC.
 */
using UnityEngine;


namespace PELDETRO.StepUpGacha
{
	public class View_Dialog_StepUpGacha_Configuration : MCView
	{
		public void Init(StepUpGachaData data)
		{
			InitInternalLabel();
			
			int yc = YTSApp.SharedInstance.MyUser.Info.Static.Yc;
			Labels["PGM_Before"].text = yc.ToString();
			// For example, Yc 500 with UseYC 300 shows 500 and 200.
			Labels["PGM_After"].text = (yc - data.UseYC).ToString();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
		}
	}
}
