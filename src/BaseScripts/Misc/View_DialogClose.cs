/*
 * Shows a message dialog with one button. The tap destroys the dialog and then runs the optional
 * callback.
 */
using UnityEngine;
using System;

public class View_DialogClose : MCView {

	private System.Action m_didTapDelegate;

	protected override void OnDestroy () {
		base.OnDestroy ();
	}

	public void Init(string message, System.Action didTap = null )
	{
		InitInternalLabel();
		InitInternalButton();

		// The message is written to whichever of the two label keys the prefab has, or to both.
		if(this.Labels.ContainsKey("Message")) {
			this.Labels["Message"].text = message;
		}
		if(this.Labels.ContainsKey("PGM_Message")) {
			this.Labels["PGM_Message"].text = message;
		}
		m_didTapDelegate = didTap;
	}

	void DidTap()
	{
		UnityEngine.Object.Destroy(this.gameObject);
		if( m_didTapDelegate != null ){
			m_didTapDelegate();
		}
	}
}
