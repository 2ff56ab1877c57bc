/*
 * Shows one row in the quiz picker. It displays the quiz title, passes its GameObject to the
 * callback when tapped, and exposes the quiz ID for the picker's Decide step.
 */
using UnityEngine;
using System.Collections;
using PELDETRO.Net;

public class ListItem_QuizSelect : MCView
{
	public Tm_quiz_control_list m_info;
	System.Action<GameObject> m_didTap;

	//----------------------------------------------------------------------
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	//----------------------------------------------------------------------
	public void Init( Tm_quiz_control_list info, System.Action<GameObject> didTap )
	{
		m_info		= info;
		m_didTap	= didTap;
		
		InitInternalLabel();

		Labels[ "PGM_QuizTitle" ].text = m_info.quiz_text;
	}

	void DidTap()
	{
		StartCoroutine( DidTapFunc() );
	}

	IEnumerator DidTapFunc()
	{
		// The callback runs one frame after the tap rather than inside the tap handler.
		yield return null;

		if ( m_didTap != null )
			m_didTap( gameObject );
	}


	public int GetQuizID()
	{
		return m_info.quiz_id;
	}
}
