/*
 * Runs one quiz category question by question. Init builds a touch blocker, the answer mark and
 * two reward icons, shows the prizes, and displays the question at the given index. A random flag
 * puts the true answer on the left or right button. A tap plays the mark animation. On a correct
 * answer the server is told and progress is saved, then either the Next button or the clear
 * animations follow. A wrong answer keeps the same index, so Next asks the same question again.
 */
using PELDETRO;
using UnityEngine;
using System.Linq;
using System.Collections;
using PELDETRO.Net;

public class View_QuizMain : MCView
{
	public BoxCollider IsDisableTouch;
    Transform getIconAnchor1;
    Transform getIconAnchor2;

	public int m_quizID;
	public int m_categoryID;
	public int m_questionIndex;
	public bool m_answerFlag;

	GameObject		m_answerMark;

    GameObject getIcon1;
    GameObject getIcon2;

	public Tm_quiz_question_list_list[] m_list;

	//----------------------------------------------------------------------
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	//----------------------------------------------------------------------
	public void Init( int quizID, int quizCategory, int questionIndex )
	{
        	// A 640 by 960 collider, left disabled. PlayAnswerMark enables it while the mark
        	// animation plays, to block touches.
        	IsDisableTouch = gameObject.AddComponent<BoxCollider>();
        	IsDisableTouch.size = new Vector3( 640, 960, -100 );
        	IsDisableTouch.enabled = false;

		m_quizID		= quizID;
		m_categoryID	= quizCategory;
        getIconAnchor1 = transform.Find("Effect/GetIconAnchor1");
        getIconAnchor2 = transform.Find("Effect/GetIconAnchor2");

		m_questionIndex	= questionIndex;
		m_list			= YTSParams.GetQuizQuestionList( quizID, quizCategory );

		m_answerMark	= MCUIManager.CreateChild( gameObject, Resources.Load( "_Quiz/View_AnswerCorrect" ) as GameObject );
        getIcon1 = MCUIManager.CreateChild(getIconAnchor1.gameObject, Resources.Load("_Quiz/View_QuizIcon") as GameObject);
        getIcon2 = MCUIManager.CreateChild(getIconAnchor2.gameObject, Resources.Load("_Quiz/View_QuizIcon") as GameObject);



		InitInternalLabel();
		InitInternalButton();
		InitInternalSprite();

		Buttons[ "NextButton" ].target			= gameObject;
		Buttons[ "NextButton" ].functionName	= "DidTapNext";
		Buttons[ "BackButton" ].target			= gameObject;
		Buttons[ "BackButton" ].functionName	= "DidTapBack";

		// Prize labels and sprites use the clear and all-clear item fields of the category's last
		// question.
		var quizInfo		= m_list.Last();
		var item			= new PELDETRO.Item( quizInfo.clear_item_id, quizInfo.clear_item_count );
		Labels[ "PGM_Prize1" ].text = item.NameWithCount;
		Screen_HomeTown.SetItemSprite( Sprites[ "Item1" ], quizInfo.clear_item_id );
		var item2 = new PELDETRO.Item( quizInfo.all_clear_item_id, quizInfo.all_clear_item_count );
		Labels[ "PGM_Prize2" ].text = item2.NameWithCount;
		Screen_HomeTown.SetItemSprite( Sprites[ "Item2" ], quizInfo.all_clear_item_id );


		Buttons[ "AnswerButton1" ].target			= gameObject;
		Buttons[ "AnswerButton1" ].functionName		= "DidTapLeft";
		Buttons[ "AnswerButton2" ].target			= gameObject;
		Buttons[ "AnswerButton2" ].functionName		= "DidTapRight";


		m_answerMark.SetActive( false );
        getIcon1.SetActive(false);
        getIcon2.SetActive(false);

		ResetAnswerFlag();
		ViewCreate();
	}

	void ViewCreate()
	{
		// m_questionIndex must lie inside m_list. It comes from GetQuestionIndex and rises by one
		// per correct answer.
		var quizInfo = m_list[ m_questionIndex ];

		m_answerMark.SetActive( false );
        getIcon1.SetActive(false);
        getIcon2.SetActive(false);

		Buttons[ "AnswerButton1" ].GetComponent<BoxCollider>().enabled = true;
		Buttons[ "AnswerButton2" ].GetComponent<BoxCollider>().enabled = true;
		Sprites[ "Background1" ].spriteName = "cmn_Btn_2_normal";
		Sprites[ "Background2" ].spriteName = "cmn_Btn_2_normal";

		Screen_Quiz.SharedInstance.SetSecretaryMessage( quizInfo.question_text );
		Screen_Quiz.SharedInstance.SetSecretaryPose(1);

		// When m_answerFlag is true the true text is on button 1 (left); otherwise it is on button
		// 2 (right).
		if ( m_answerFlag )
		{
			Labels[ "PGM_Label_Answer1" ].text		= quizInfo.answer_true_text;
			Labels[ "PGM_Label_Answer2" ].text		= quizInfo.answer_false_text;
		}
		else
		{
			Labels[ "PGM_Label_Answer1" ].text		= quizInfo.answer_false_text;
			Labels[ "PGM_Label_Answer2" ].text		= quizInfo.answer_true_text;
		}

		Labels[ "PGM_Label_Commentary" ].text		= Localization.instance[ "QUIZ_PLEASE_CHOOSE" ];


		Buttons[ "NextButton" ].gameObject.SetActive( false );
	}

	void ResetAnswerFlag()
	{
		// True about half the time: Range(0, 100) returns 0 to 99, and values below 50 give true.
		m_answerFlag = ( UnityEngine.Random.Range( 0, 100 ) < 50 ) ? true : false;
	}

	void DidTapBack()
	{
		Screen_Quiz.SharedInstance.ViewCreateTop();
	}
	void DidTapNext()
	{
		ViewCreate();
	}

	void DidTapLeft()
	{
		// The other button's background is greyed out to show which side was chosen.
		Sprites[ "Background2" ].spriteName = "cmn_Btn_2_disable";
		StartCoroutine( PlayAnswerMark( "AnswerMark_L", CheckAnswer( true ) ) );
	}
	void DidTapRight()
	{
		Sprites[ "Background1" ].spriteName = "cmn_Btn_2_disable";
		StartCoroutine( PlayAnswerMark( "AnswerMark_R", CheckAnswer( false ) ) );
	}

	bool CheckAnswer( bool select )
	{
		// Left passes true and right passes false, so a right tap with the flag false is correct.
		return ( m_answerFlag == select );
	}

	public IEnumerator PlayAnswerMark( string animeName, bool bFlag )
	{
		// The answer colliders stay off until ViewCreate re-enables them for the next or retried
		// question.
		Buttons[ "AnswerButton1" ].GetComponent<BoxCollider>().enabled = false;
		Buttons[ "AnswerButton2" ].GetComponent<BoxCollider>().enabled = false;

        IsDisableTouch.enabled = true;

		m_answerMark.SetActive( true );

		if ( bFlag )
		{
			YTSSoundControl.SharedInstance.PlaySE( YTSSoundClip.SE_Pinpon, false );
			Sprites[ "AnswerMark" ].spriteName = "Answer_o";
		}
		else
		{
			YTSSoundControl.SharedInstance.PlaySE( YTSSoundClip.SE_Beep, false );
			Sprites[ "AnswerMark" ].spriteName = "Answer_x";
		}


		m_answerMark.animation.Play( animeName );
		while(m_answerMark.animation.isPlaying)
			yield return null;

        IsDisableTouch.enabled = false;

		// Read before m_questionIndex moves on, so the commentary at the end explains the question
		// just answered.
		var quizInfo = m_list[ m_questionIndex ];

		if ( bFlag )
		{
			var req = NetCommand.REQ_API_QUIZ_ANSWER.ToRequest() as ReqApiQuizAnswer;
			req.question_template_id = m_list[ m_questionIndex ].question_template_id;

			// The loop waits until the request callback clears isReq, which only happens on a
			// non-error response.
			bool isReq = true;
			req.ConnectToServer( ( PELDETRO.Net.NetResponse res ) => {
				if ( res.IsError )
					return;

                isReq = false;
			});
			while(isReq)
				yield return null;

			// Stores the answered index. GetQuestionIndex then returns index + 1, which matches
			// where this view's own index moves below.
			Screen_Quiz.SharedInstance.SetQuestionIndex( m_quizID, m_categoryID, m_questionIndex );

			// True once the stored index reaches the last question: index 4 of 5 questions gives 5
			// >= 5.
			if ( Screen_Quiz.SharedInstance.IsCategoryAllClear( m_quizID, m_categoryID ) )
			{
				YTSSoundControl.SharedInstance.PlaySE( YTSSoundClip.SE_Cheer, false );
				Screen_Quiz.SharedInstance.SetSecretaryMessage(Localization.instance[ "QUIZ_SECRETARY_MAIN_2" ]);
				Screen_Quiz.SharedInstance.SetSecretaryPose(3);

                // On a cleared category both reward icons play in turn, then the all-correct
                // overlay, and the Next button stays hidden.
                yield return StartCoroutine(PlayResult(getIcon1));
                yield return StartCoroutine(PlayResult(getIcon2));
    			yield return StartCoroutine( PlayAllCorrect() );
			}
			else
			{
				Screen_Quiz.SharedInstance.SetSecretaryMessage(Localization.instance[ "QUIZ_SECRETARY_MAIN_0" ]);
				Screen_Quiz.SharedInstance.SetSecretaryPose(5);

    			yield return StartCoroutine( PlayResult( getIcon1 ) );

				Labels[ "PGM_Label_Next" ].text				= Localization.instance[ "QUIZ_BUTTON_NEXT" ];
				Buttons[ "NextButton" ].gameObject.SetActive( true );
			}
			
			m_questionIndex++;
			ResetAnswerFlag();
		}
		else
		{
			Screen_Quiz.SharedInstance.SetSecretaryMessage(Localization.instance[ "QUIZ_SECRETARY_MAIN_1" ]);
			Screen_Quiz.SharedInstance.SetSecretaryPose(4);

			Labels[ "PGM_Label_Next" ].text				= Localization.instance[ "QUIZ_BUTTON_RECHALLENGE" ];
			Buttons[ "NextButton" ].gameObject.SetActive( true );
		}

		Labels[ "PGM_Label_Commentary" ].text		= quizInfo.explain_text;
	}

	public IEnumerator PlayResult( GameObject obj )
	{
		obj.SetActive( true );

		// Returns once the object's animation is no longer playing. If nothing is playing right
		// after activation, it returns at once.
		while( obj.animation.isPlaying )
			yield return null;
	}

	public IEnumerator PlayAllCorrect()
	{
		// The overlay is parented under Screen_Quiz's AllCorrectAnchor rather than this view, and
		// is destroyed when its animation ends.
		var obj = MCUIManager.CreateChild( Screen_Quiz.SharedInstance.GetAllCorrectAnchor(), Resources.Load( "_Quiz/View_AllCorrect" ) as GameObject );
		obj.SetActive( true );

		while( obj.animation.isPlaying )
			yield return null;

		Destroy( obj );
	}
}
