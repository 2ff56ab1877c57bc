/*
 * Handles the gacha top taps that lead to other scenes. Each handler disables the view's buttons,
 * asks the navigator for the scene change, and turns the buttons back on only if the change
 * reports failure. On success the buttons stay disabled while the scene leaves.
 */
using PELDETRO;
using UnityEngine;

public class View_Listitem_GachaTop_Transition : MCView
{
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	private void DidTapScout()
	{
		IsEnableButton = false;

		YTSScreenNavigator.SharedInstance.GoToSceneScout((bool bSuccess) =>
		{
			if (!bSuccess)
			{
				IsEnableButton = true;
			}
		});
	}

	/// <summary>
	/// Boxガチャボタンを押された
	/// </summary>
	private void DidTapBoxGacha()
	{
		var ce = PELDETRO.Net.YTSParams.GetNowRaidCantrolEvent();
		// With no current raid control event, the Box gacha tap goes to my page instead of the box
		// gacha scene.
		if (ce == null)
		{
			IsEnableButton = false;

			YTSScreenNavigator.SharedInstance.GoToSceneMypage((bool bSuccess) =>
			{
				if (!bSuccess)
				{
					IsEnableButton = true;
				}
			});
		}
		else
		{
			IsEnableButton = false;

			YTSScreenNavigator.SharedInstance.GoToSceneBoxGacha((bool bSuccess) =>
			{
				if (!bSuccess)
				{
					IsEnableButton = true;
				}
			});
		}
	}

	/// <summary>
	/// Step-Upガチャボタンを押された
	/// </summary>
	private void DidTapStepUpGacha()
	{
		IsEnableButton = false;

		YTSScreenNavigator.SharedInstance.GoToSceneStepUpGacha((bSuccess, bErrorExpired) =>
		{
			if (!bSuccess)
			{
				IsEnableButton = true;
			}
		});
	}
}
