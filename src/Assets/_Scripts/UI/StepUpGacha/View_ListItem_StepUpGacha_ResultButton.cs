using UnityEngine;
using System;


namespace PELDETRO.StepUpGacha
{
	/// <summary>
	/// The button row on the result view. Return, Next, Finish and Retry taps are each forwarded to
	/// their own delegate, and the Retry button is optional.
	/// </summary>
	public class View_ListItem_StepUpGacha_ResultButton : MCView
	{
		public Action DidTapReturnDelegate;
		public Action DidTapNextDelegate;
		public Action DidTapFinishDelegate;
		public Action DidTapRetryDelegate;


		public void Init()
		{
			InitInternalButton();
		}

		public void SetEnableRetryButton(bool bEnabled)
		{
			// Prefabs without a Retry button ignore this call.
			if (Buttons.ContainsKey("Retry"))
			{
				Buttons["Retry"].SetEnable(bEnabled);
			}
		}

		protected override void OnDestroy()
		{
			DidTapReturnDelegate = null;
			DidTapNextDelegate = null;
			DidTapFinishDelegate = null;
			DidTapRetryDelegate = null;
			
			base.OnDestroy();
		}

		private void DidTapReturn()
		{
			// An unset delegate makes the tap do nothing; OnDestroy clears all four.
			if (DidTapReturnDelegate != null)
			{
				DidTapReturnDelegate();
			}
		}

		private void DidTapNext()
		{
			if (DidTapNextDelegate != null)
			{
				DidTapNextDelegate();
			}
		}

		private void DidTapFinish()
		{
			if (DidTapFinishDelegate != null)
			{
				DidTapFinishDelegate();
			}
		}

		private void DidTapRetry()
		{
			if (DidTapRetryDelegate != null)
			{
				DidTapRetryDelegate();
			}
		}
	}
}
