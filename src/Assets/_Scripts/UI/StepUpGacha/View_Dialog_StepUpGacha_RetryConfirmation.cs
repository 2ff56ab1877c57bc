/*
 * A retry-confirmation dialog. It shows how many redraws are involved and, when retrying costs
 * something, the balance before and after paying RetryUseValue; Yes and No are forwarded to
 * caller-set delegates.
 */
using UnityEngine;
using System;


namespace PELDETRO.StepUpGacha
{
	public class View_Dialog_StepUpGacha_RetryConfirmation : MCView
	{
		public static View_Dialog_StepUpGacha_RetryConfirmation Open(StepUpGachaData data, int redrawNum)
		{
			int useYC = data.RetryUseValue;
			string resPath = "_StepUpGacha/Dialog_StepUpGacha_RetryCheck";
			// RetryUseValue above zero loads the prefab with the "YC" suffix; otherwise it loads
			// the one with the "Free" suffix. One script serves both.
			if (useYC > 0)
			{
				resPath += "YC";
			}
			else
			{
				resPath += "Free";
			}

			GameObject dlgGo = MCUIManager.CreateChild(null, MCSceneAssets.Load(resPath) as GameObject);
			View_Dialog_StepUpGacha_RetryConfirmation dlg = dlgGo.GetComponent<View_Dialog_StepUpGacha_RetryConfirmation>();
			dlg.Init(data, redrawNum);
			
			return dlg;
		}

		protected override void OnDestroy()
		{
			DidTapYesDelegate = null;
			DidTapNoDelegate = null;
			
			base.OnDestroy();
		}

		public void Init(StepUpGachaData data, int redrawNum)
		{
			// Label初期化
			InitInternalLabel();
			
			Labels["PGM_RetryNum"].text = redrawNum.ToString();

			int yc = YTSApp.SharedInstance.MyUser.Info.Static.Yc;
			// The before and after labels are filled only when the loaded prefab has them. For
			// example, Yc 1000 with RetryUseValue 300 shows 1000 and 700.
			if (Labels.ContainsKey("PGM_Before"))
			{
				Labels["PGM_Before"].text = yc.ToString();
			}
			if (Labels.ContainsKey("PGM_After"))
			{
				int num = yc - data.RetryUseValue;
				Labels["PGM_After"].text = num.ToString();
			}
		}

		public Action DidTapYesDelegate;
		public Action DidTapNoDelegate;


		private void DidTapYes()
		{
			// An unset delegate makes the tap do nothing; OnDestroy clears both delegates.
			if (DidTapYesDelegate != null)
			{
				DidTapYesDelegate();
			}
		}

		private void DidTapNo()
		{
			if (DidTapNoDelegate != null)
			{
				DidTapNoDelegate();
			}
		}

	}
}
