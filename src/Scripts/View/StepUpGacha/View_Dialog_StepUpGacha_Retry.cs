/*
 * Opens the dialog shown after tapping Next on a retry gacha result. The dialog chooses a prefab
 * layout from the retry cost and retry limit, fills optional labels, and forwards its two button
 * taps to delegates the caller sets.
 */
using System;
using UnityEngine;
using PELDETRO.Net;
using PELDETRO.StepUpGacha;

namespace PELDETRO.StepUpGacha
{
	/// <summary>
	/// ステップアップガチャ 次へ ダイアログ.
	/// </summary>
	public class View_Dialog_StepUpGacha_Retry : MCView
	{
		public Action DidTapRetryDelegate;
		public Action DidTapDecidedDelegate;
		
		/// <summary>
		/// ダイアログを開く.
		/// </summary>
		public static View_Dialog_StepUpGacha_Retry Open(StepUpGachaResultData data)
		{
			string prefabPath = "_StepUpGacha/Dialog_StepUpGacha_Retry";
			// Layout by cost and limit: cost above 0 with no limit gives "_YC"; cost above 0 with
			// a limit gives the base prefab; no cost with a limit gives "_Rest"; otherwise
			// "_Free".
			if (data.RetryUseValue > 0) {
				if (data.MaxRetryNum <= 0) {
					prefabPath += "_YC";
				}
			} else {
				if (data.MaxRetryNum > 0) {
					prefabPath += "_Rest";
				} else {
					prefabPath += "_Free";
				}
			}
			GameObject prefab = MCSceneAssets.Load(prefabPath) as GameObject;
			// Created with no parent, outside the result screen's hierarchy.
			GameObject go = MCUIManager.CreateChild(null, prefab);
			View_Dialog_StepUpGacha_Retry scr = go.GetComponent<View_Dialog_StepUpGacha_Retry>();
			scr.Init(data);
			return scr;
		}
		
		/// <summary>
		/// 削除.
		/// </summary>
		protected override void OnDestroy()
		{
			// Clears the caller's handlers on destruction so they are not kept alive by the
			// destroyed dialog.
			DidTapRetryDelegate = null;
			DidTapDecidedDelegate = null;
			base.OnDestroy();
		}
		
		/// <summary>
		/// 初期化.
		/// </summary>
		public void Init(StepUpGachaResultData data)
		{
			InitInternalLabel();
			InitInternalButton();
			if (Labels.ContainsKey("PGM_YC")) {
				Labels["PGM_YC"].text = data.RetryUseValue.ToString();
			}
			if (Labels.ContainsKey("PGM_Rest")) {
				Labels["PGM_Rest"].text = data.RemainingRetryNum.ToString();
			}
			// Only some layouts carry the cost and rest labels, so each label is filled only if
			// present. Retry is disabled when no retries remain.
			if (data.RemainingRetryNum <= 0) {
				Buttons["RetryButton"].SetEnable(false);
			}
		}
		
		private void DidTapRetry()
		{
			if (DidTapRetryDelegate != null) {
				DidTapRetryDelegate();
			}
		}
		
		private void DidTapDecided()
		{
			if (DidTapDecidedDelegate != null) {
				DidTapDecidedDelegate();
			}
		}
	}
}
