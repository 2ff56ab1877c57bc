/*
 * A dialog shown when a box gacha's stock runs out. It displays data.SpecialCaseYC as the price
 * and forwards Yes and No to delegates that the caller sets on the returned instance.
 */
using UnityEngine;
using System;


namespace PELDETRO.StepUpGacha
{
	public class View_Dialog_StepUpGacha_StockOut : MCView
	{
		public static View_Dialog_StepUpGacha_StockOut Open(StepUpGachaData data)
		{
			// The dialog is created at the UI root, and Init is called before it is returned, so
			// the caller only needs to attach the delegates.
			GameObject dlgGo = MCUIManager.CreateChild(null, MCSceneAssets.Load("_StepUpGacha/Dialog_StepUpGacha_StockOut") as GameObject);
			View_Dialog_StepUpGacha_StockOut dlg = dlgGo.GetComponent<View_Dialog_StepUpGacha_StockOut>();
			dlg.Init(data);
			
			return dlg;
		}

		protected override void OnDestroy()
		{
			DidTapYesDelegate = null;
			DidTapNoDelegate = null;
			
			base.OnDestroy();
		}

		public void Init(StepUpGachaData data)
		{
			// Label初期化
			InitInternalLabel();

			Labels["PGM_Price"].text = data.SpecialCaseYC.ToString();
		}

		public Action DidTapYesDelegate;
		public Action DidTapNoDelegate;


		private void DidTapYes()
		{
			// An unset delegate makes the tap do nothing; both are cleared in OnDestroy.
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
