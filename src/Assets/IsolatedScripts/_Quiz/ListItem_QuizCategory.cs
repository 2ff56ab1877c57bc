/*
 * Shows one quiz category row. Init fills the title, icon, question count and the two prize
 * labels. A fully cleared category has its start button hidden. Otherwise the cleared sprite is
 * hidden and the start button is routed to DidTapItem, which stores the category on Screen_Quiz
 * and opens the question view.
 */
using PELDETRO;
using UnityEngine;
using System.Linq;
using PELDETRO.Net;

public class ListItem_QuizCategory : MCView
{
	public Tm_quiz_category_list_list m_info;

	//----------------------------------------------------------------------
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	//----------------------------------------------------------------------
	public void Init( Tm_quiz_category_list_list info )
	{
		m_info = info;

		InitInternalLabel();
		InitInternalSprite();
		InitInternalButton();

		Labels[ "PGM_QuizTitle" ].text = info.category_text;

		var qList	= YTSParams.GetQuizQuestionList( m_info.quiz_id, m_info.category_id );

		// Prizes come from the category's last question. Last() throws on an empty question list.
		var dataList= qList.Last();
		var item	= new PELDETRO.Item( dataList.clear_item_id, dataList.clear_item_count );
		Labels[ "PGM_Prize1" ].text = item.NameWithCount;
		var item2	= new PELDETRO.Item( dataList.all_clear_item_id, dataList.all_clear_item_count );
		Labels[ "PGM_Prize2" ].text = item2.NameWithCount;

		// The icon number is zero-padded to two digits, so 5 gives "icon05".
		Sprites[ "QuizIcon" ].spriteName	= "icon" + m_info.category_icon.ToString("D2");
		Labels[ "PGM_QuizNum" ].text		= string.Format( Localization.instance[ "QUIZ_ALL_NUMBER" ], qList.Length );

		if ( Screen_Quiz.SharedInstance.IsCategoryAllClear( m_info.quiz_id, m_info.category_id ) )
		{
			Buttons[ "StartButton" ].gameObject.SetActive( false );
		}
		else
		{
			Sprites[ "quiz_01" ].gameObject.SetActive( false );

			Buttons[ "StartButton" ].target			= gameObject;
			Buttons[ "StartButton" ].functionName	= "DidTapItem";
		}
	}

	void DidTapItem()
	{
		Screen_Quiz.SharedInstance.quizCategory = m_info.category_id;
		Screen_Quiz.SharedInstance.ViewCreateMain();
	}

}
