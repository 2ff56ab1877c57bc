/*
 * Confirmation dialog that shows a before and after value; OK runs didYes, Back runs didNo, and
 * either one then destroys the dialog.
 */
using System;
using UnityEngine;
using PELDETRO;

public class Dialog_BoxGachaConfiguration : MCView
{
	Action m_didYes;
	Action m_didNo;

	protected override void OnDestroy ()
	{
		base.OnDestroy ();
	}

	public void Init(int bfValue,int afValue, Action didYes,Action didNo)
	{
		// Both callbacks are invoked later without a null check, so callers must pass non-null
		// actions.
		this.m_didYes = didYes;
		this.m_didNo = didNo;
		this.InitInternalLabel();
		this.InitInternalButton();

		this.Labels["PGM_Before"].text = bfValue.ToString();
		this.Labels["PGM_After"].text = afValue.ToString();

		// Buttons dispatch by method name, so renaming DidTapYes or DidTapNo breaks them.
		Buttons["OKButton"].target = gameObject;
		Buttons["OKButton"].functionName = "DidTapYes";
		Buttons["BackButton"].target = gameObject;
		Buttons["BackButton"].functionName = "DidTapNo";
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
