/*
 * The execute-button row. Its image is a banner loaded from ExecButtonURL, and a tap calls
 * DidTapExecDelegate, which the top screen sets to start the gacha.
 */
using UnityEngine;
using System;


namespace PELDETRO.StepUpGacha
{
	public class View_ListItem_StepUpGacha_Exec : MCView
	{
		public Action DidTapExecDelegate;

		public View_Banner Banner;


		public void Init(StepUpGachaData data)
		{
			Banner.Init(data.ExecButtonURL);
		}

		protected override void OnDestroy()
		{
			DidTapExecDelegate = null;
			
			base.OnDestroy();
		}

		private void DidTapExec()
		{
			if (DidTapExecDelegate != null)
			{
				DidTapExecDelegate();
			}
		}
	}
}
