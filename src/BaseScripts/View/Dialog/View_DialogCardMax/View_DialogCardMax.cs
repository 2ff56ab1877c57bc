/*
 * Warns that the card count has reached its limit. It shows the current and maximum counts and
 * offers closing, going to card sell or going to card mix.
 */
using PELDETRO;
using UnityEngine;
using System;

public class View_DialogCardMax : MCView
{
	private System.Action m_didEnd;

	public static View_DialogCardMax Create(System.Action didEnd)
	{
		View_DialogCardMax dlgObj = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate((UnityEngine.GameObject)Resources.Load("_Common/Dialog_CardOverFlow"))).GetComponent<View_DialogCardMax>();
		dlgObj.Init(didEnd);
		return dlgObj;
	}

	public void Init(System.Action didEnd)
	{
		InitInternalLabel();
		InitInternalButton();

		m_didEnd = didEnd;

		// The counts come from the current user's static info and use the localized unit suffix.
		Labels["PGM_NowNum"].text = YTSApp.SharedInstance.MyUser.Info.Static.NowNumCard.ToString()+Localization.instance["COMMON_UNIT_PLAYER"];
		Labels["PGM_MaxNum"].text = YTSApp.SharedInstance.MyUser.Info.Static.MaxNumCard.ToString()+Localization.instance["COMMON_UNIT_PLAYER"];
	}

	private void Destruct()
	{
		Destroy (this.gameObject);
		if(m_didEnd != null) {
			m_didEnd();
		}
	}

	void DidTapClose()
	{
		Destruct();
	}

	void DidTapLeft()
	{
		YTSScreenNavigator.SharedInstance.GoToSceneCardSell();
		// The dialog closes right after card sell navigation is requested.
		Destruct();
	}

	void DidTapRight()
	{
		// The dialog stays open if card mix navigation fails, and only a successful change closes
		// it.
		YTSScreenNavigator.SharedInstance.GoToCardMix(CardMixData.Mode.MixNormal, delegate(bool bSuccess) {
			if(bSuccess) {
				Destruct();
			}
		});
	}
}
