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

		PELDETROScreenNavigator.SharedInstance.GoToSceneScout((bool bSuccess) =>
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
		var ce = PELDETRO.Net.PELDETROParams.GetNowRaidCantrolEvent();
		if (ce == null)
		{
			IsEnableButton = false;

			PELDETROScreenNavigator.SharedInstance.GoToSceneMypage((bool bSuccess) =>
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

			PELDETROScreenNavigator.SharedInstance.GoToSceneBoxGacha((bool bSuccess) =>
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

		PELDETROScreenNavigator.SharedInstance.GoToSceneStepUpGacha((bSuccess, bErrorExpired) =>
		{
			if (!bSuccess)
			{
				IsEnableButton = true;
			}
		});
	}
}
