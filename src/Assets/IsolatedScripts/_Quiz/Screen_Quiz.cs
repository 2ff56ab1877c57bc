/*
 * Root of the quiz screen, reachable through the static SharedInstance set in Awake. Init loads
 * per-category progress from the cached server quiz info and schedules the top list view. Only one
 * child view lives under _ViewAnchor at a time, replaced by ViewCreateTop or ViewCreateMain. Other
 * quiz views read availability and clear state from here, write progress back through
 * SetQuestionIndex, and drive the secretary message and pose.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using PELDETRO.Net;

public class Screen_Quiz : MCView
{
	public static Screen_Quiz SharedInstance;

	/// <summary>
	/// Progress for each (quiz, category) pair. QuestionIndex holds the index of the last correctly
	/// answered question.
	/// </summary>
	List<Advance> advance;

	public int m_quizID;
	public int m_quizCategory;

	public GameObject m_view;
	public GameObject m_viewAnchor;

	//----------------------------------------------------------------------
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

    //----------------------------------------------------------------------
    void Awake()
	{
		SharedInstance = this;
		m_viewAnchor = transform.Find( "_ViewAnchor" ).gameObject;
	}

    //----------------------------------------------------------------------
    public void Init()
	{
		InitInternalLabel();
		InitInternalSprite();

		// The top view is created 0.1 seconds later, so it runs after the progress list below has
		// been filled.
		Invoke( "ViewCreateTop", 0.1f );

		advance = new List<Advance>();

		RocQuizInfoList quizList = YTSNetManager.SharedInstance.NetCaches[ ServerClassCode.RocQuizInfoList ] as RocQuizInfoList;
		if ( quizList != null )
		{
			foreach ( var info in quizList.RocQuizInfo )
				advance.Add( new Advance( info.QuizId, info.CategoryId, info.QuestionIndex ) );
		}

		PELDETRO.FirstDescriptType type = PELDETRO.FirstDescriptType.Quiz;
		PELDETRO.FirstDescriptHelper.CheckDisp( type, gameObject );
	}

	public bool IsQuizIDEnable( int quizID )
	{
		Tm_quiz_control_list struQuiz = YTSParams.GetQuizTitleInfo( quizID );
		if ( struQuiz == null )						return false;
		if ( struQuiz.is_impossible != 0 )			return false;
		
		ulong startDay		= struQuiz.start_day;
		ulong endDay		= struQuiz.end_day;
		ulong serverTime	= YTSNetManager.SharedInstance.ServerTime;

		// Both bounds are inclusive: a quiz is on when start_day <= server time <= end_day.
		if ( startDay > serverTime )	return false;
		if ( endDay   < serverTime )	return false;
		return true;
	}

	public bool IsQuizAllClear( int quizID )
	{
		var list = YTSParams.GetQuizCategoryList( quizID );
		foreach ( var info in list )
		{
			if ( ! IsCategoryAllClear( quizID, info.category_id ) )	return false;
		}
		return true;
	}

	public bool IsCategoryAllClear( int quizID, int categoryID )
	{
		var qList = YTSParams.GetQuizQuestionList( quizID, categoryID );
		// With four questions, a stored index of 3 gives 4 >= 4, so the category is cleared. No
		// record gives 0, which is not cleared.
		return ( GetQuestionIndex( quizID, categoryID ) >= qList.Length );
	}

	public Advance GetAdvanceInfo( int quizID, int categoryID )
	{
		Advance[] indices	= advance.Where( p => p.QuizId == quizID && p.CategoryId == categoryID ).ToArray();
		if ( indices.Length == 0 )	return null;
		// If several entries match, only the first is used.
		return indices[ 0 ];
	}
	public void SetQuestionIndex( int quizID, int categoryID, int index  )
	{
		var info = GetAdvanceInfo( quizID, categoryID );
		if ( info == null )
		{
			advance.Add( new Advance( quizID, categoryID, index ) );
		}
		else
		{
			info.QuestionIndex	= index;
		}
	}
	public int GetQuestionIndex( int quizID, int categoryID )
	{
		var info = GetAdvanceInfo( quizID, categoryID );
		if ( info == null )			return 0;
		// Returns the next question to ask: one past the stored index, or 0 when nothing is
		// recorded for the pair.
		return info.QuestionIndex+1;
	}

	public void ViewRemove()
	{
		if ( m_view == null ) 	return;
		Destroy( m_view );
	}

	public void ViewCreateTop()
	{
		ViewRemove();

		var go = MCUIManager.CreateChild( m_viewAnchor, Resources.Load( "_Quiz/View_QuizList" ) as GameObject );
		go.AddComponent<View_QuizTop>().Init();
		
		m_view = go;
	}
	public void ViewCreateMain()
	{
		ViewRemove();

		var go = MCUIManager.CreateChild( m_viewAnchor, Resources.Load( "_Quiz/View_QuizQuestion" ) as GameObject );
		// quizID and quizCategory must be set beforehand, as ListItem_QuizCategory does for the
		// category before calling this.
		go.AddComponent<View_QuizMain>().Init( quizID, quizCategory, GetQuestionIndex( quizID, quizCategory ) );

		m_view = go;
	}

	public void SetSecretaryMessage( string msg )
	{
		var label = Labels[ "PGM_Question" ];
		var speed = label.GetComponent<UILabelChangeSpeedExtension>();
		speed.Play( msg );


	}

	public void SetSecretaryPose( int id )
	{
		// An id of 3 selects sprite "Pose3".
		Sprites[ "Secretary" ].spriteName = "Pose" + id.ToString();
	}

	public int quizID
	{
		get{ return m_quizID; }
		set{ m_quizID = value;}
	}
	public int quizCategory
	{
		get{ return m_quizCategory; }
		set{ m_quizCategory = value;}
	}


	public GameObject GetAllCorrectAnchor()
	{
		return transform.Find( "AllCorrectAnchor" ).gameObject;
	}

	public class Advance
	{
		public int QuizId;
		public int CategoryId;
		public int QuestionIndex;
		
		public Advance( int _QuizId, int _CategoryId, int _QuestionIndex )
		{
			QuizId = _QuizId;
			CategoryId = _CategoryId;
			QuestionIndex = _QuestionIndex;
		}
	}

}
