/*
 * Confirmation dialog for resetting the box gacha; it reads the reset count from
 * Screen_BoxGacha.SharedInstance, which must exist when Init runs. OK and Back run their callbacks
 * and then destroy the dialog.
 */
using System;
using UnityEngine;
using PELDETRO;

public class Dialog_BoxGachaReset : MCView
{
	Action m_didYes;
	Action m_didNo;

	protected override void OnDestroy ()
	{
		base.OnDestroy ();
	}

	public void Init(Action didYes,Action didNo)
	{
		this.m_didYes = didYes;
		this.m_didNo = didNo;
		this.InitInternalLabel();
		this.InitInternalButton();
		Buttons["OKButton"].target = gameObject;
		Buttons["OKButton"].functionName = "DidTapYes";
		Buttons["BackButton"].target = gameObject;
		Buttons["BackButton"].functionName = "DidTapNo";
		
		// The reset count is passed as the format argument of the localized template.
		Labels["PGM_ResetCount"].text = string.Format(Localization.instance["BOX_GACHA_RESET_COUNT"],Screen_BoxGacha.SharedInstance.m_resetCount);
	}
	
	void DidTapYes()
	{
		m_didYes();
		Destroy(gameObject);
	}
	
	void DidTapNo()
	{
		m_didNo();
		Destroy(gameObject);
	}
}
