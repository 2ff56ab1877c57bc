/*
 * Shows a dialog telling the user that a retry right has expired. Open creates it and stores the
 * close callback, which runs once on the close tap before the dialog destroys itself.
 */
using UnityEngine;
using System;

namespace PELDETRO.StepUpGacha {
	/// <summary>
	/// リトライ権時限切れの表示.
	/// </summary>
	public class View_StepUpGacha_ExpiredRetryRight : MCView
	{
		private Action didClose;
		
		/// <summary>
		/// 開く
		/// </summary>
		public static void Open(Action didClose)
		{
			// Loaded through Resources.Load and created with no parent.
			GameObject go = MCUIManager.CreateChild(null, Resources.Load("_StepUpGacha/Dialog_StepUpGacha_ExpiredRetryRight") as GameObject);
			View_StepUpGacha_ExpiredRetryRight scr = go.GetComponent<View_StepUpGacha_ExpiredRetryRight>();
			scr.Init(didClose);
		}
		
		/// <summary>
		/// 削除.
		/// </summary>
		protected override void OnDestroy()
		{
			didClose = null;
			base.OnDestroy();
		}
		
		/// <summary>
		/// 初期化.
		/// </summary>
		public void Init(Action didClose)
		{
			this.didClose = didClose;
		}
		
		/// <summary>
		/// 閉じる.
		/// </summary>
		private void DidTapClose()
		{
			// The callback runs before destruction; OnDestroy then clears it.
			if (didClose != null) {
				didClose();
			}
			Destroy(gameObject);
		}
	}
}
