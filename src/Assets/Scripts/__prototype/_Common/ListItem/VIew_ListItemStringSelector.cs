/*
 * Shows a text row in a list and, when tapped, passes the row's GameObject to the callback given
 * to Init.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class VIew_ListItemStringSelector : MCView {

	private System.Action<GameObject> m_didTap;

	protected override void OnDestroy () {
		base.OnDestroy ();
	}
	public void Init(string text, System.Action<GameObject> didTap = null )
	{
		m_didTap = didTap;

		InitInternalLabel();
		this.Labels["PGM_Text"].text = text;

	}

	void DidTap()
	{
		StartCoroutine (DidTapFunc ());
	}

	IEnumerator DidTapFunc()
	{
		// The callback runs one frame after the tap, not during the tap handler itself.
		yield return null;
		if( m_didTap != null ){
			m_didTap( this.gameObject );
		}
	}


}
