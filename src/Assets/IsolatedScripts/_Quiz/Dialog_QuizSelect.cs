/*
 * Builds a scrollable quiz picker. Init keeps each quiz that is inside its active period and
 * unlocked, sorts the list, spawns one list item per quiz under the grid and centres the first.
 * Tapping an item centres it. Decide passes the centred item's quiz ID to the callback and
 * destroys the dialog.
 */
using UnityEngine;
using System.Collections.Generic;
using PELDETRO.Net;

public class Dialog_QuizSelect : MCView
{
	UICenterOnChildEx centerItem;
	System.Action<int> m_didEnd;

	//----------------------------------------------------------------------
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	//----------------------------------------------------------------------
	public void Init( System.Action<int> didEnd )
	{
		m_didEnd		= didEnd;

		Transform grid	= transform.Find( "Window/ScrollList/grid" );
		centerItem		= grid.GetComponent<UICenterOnChildEx>();
		var prefab		= Resources.Load( "_Quiz/ListItem_QuizSelect" ) as GameObject;
		var infoList	= YTSApp.SharedInstance.ParamManager.GetParam<Tm_quiz_control>().items;

		List<Tm_quiz_control_list> stageList = new List<Tm_quiz_control_list>();
		foreach ( var info in infoList)
		{
			if ( ! Screen_Quiz.SharedInstance.IsQuizIDEnable( info.quiz_id ) )
				continue;

			if ( ! IsItemEnabled( info ) )
				continue;
			stageList.Add( info );
		}
		stageList.Sort( (a,b)=>{
			if ( a.quiz_type != b.quiz_type )
				return a.quiz_type - b.quiz_type;
			return a.quiz_id - b.quiz_id;
		});

		for ( int i = 0 ; i < stageList.Count ; i++ )
		{
			var go = Instantiate( prefab ) as GameObject;
			go.transform.parent			= grid;
			go.transform.localScale		= Vector3.one;
			// Items are stacked 36 units apart going down, so index 2 sits at y = -72.
			go.transform.localPosition	= new Vector3( 0.0f, i*(-36), 0.0f );

			go.AddComponent<ListItem_QuizSelect>()
				.Init( stageList[ i ], DidTapListItem );

			if ( centerItem.centeredObject == null )
				centerItem.centeredObject = go;
		}
	}

	void DidTapListItem( GameObject go )
	{
		centerItem.centeredObject = go;
	}

	bool IsItemEnabled( Tm_quiz_control_list info )
	{
		// A type 0 quiz is unlocked only when every type 0 quiz with a smaller ID is fully
		// cleared. With type 0 IDs 1, 2 and 3, ID 3 needs both 1 and 2 cleared. Other types are
		// always unlocked here. The scan covers every table item, including ones outside their
		// active period.
		if ( info.quiz_type != 0 )	return true;

		var list = YTSApp.SharedInstance.ParamManager.GetParam<Tm_quiz_control>().items;
		foreach ( var item in list )
		{
			if ( item.quiz_type != 0 )	continue;
			if ( item.quiz_id >= info.quiz_id )	continue;

			if ( Screen_Quiz.SharedInstance.IsQuizAllClear( item.quiz_id ) )	continue;
			return false;
		}
		return true;
	}


	void startCenter( GameObject obj )
	{
		centerItem.centeredObject = obj;
	}

	void DidTapDecide()
	{
		// With no items nothing is centred, so Decide does nothing and the dialog stays open.
		if ( centerItem.centeredObject == null )	return;

		int id = centerItem.centeredObject.GetComponent<ListItem_QuizSelect>().GetQuizID();

		m_didEnd( id );

		Destroy( gameObject );
	}

	void DidTapClose()
	{
		Destroy( gameObject );
	}

}
