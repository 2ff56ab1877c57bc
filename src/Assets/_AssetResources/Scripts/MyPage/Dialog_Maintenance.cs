/*
 * Shows an emergency maintenance title and message. The OK tap runs the end callback once, clears
 * it and destroys the dialog, and OnDestroy also drops the callback.
 */
using UnityEngine;
using System;
using PELDETRO;
using PELDETRO.Net;

public class Dialog_Maintenance : MCView
{
	private Action				m_didEnd;

	protected override void OnDestroy()
	{
		m_didEnd = null;
		base.OnDestroy();
	}

	public void Init( RocEmergencyMaintenance ro, Action didEnd )
	{
		m_didEnd = didEnd;

		InitInternalLabel();

		Labels[ "PGM_Title" ].text = ro.Title;
		Labels[ "PGM_Message" ].text = ro.Message;
	}

	private void DidTapOk()
	{
		if( m_didEnd != null )
		{
			m_didEnd();
			m_didEnd = null;
			UnityEngine.Object.Destroy( this.gameObject );
		}
	}
}
