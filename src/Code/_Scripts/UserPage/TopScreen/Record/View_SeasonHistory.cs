/*
 * Fills a scrolling list with one item per season record. It shows arrows when more rows lie above
 * or below the visible area. The list items are built in a coroutine. One frame later it finds the
 * draggable panel and records the scroll range. From then on, Update shows or hides each arrow
 * from the panel's current y position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PELDETRO.UserPage.History
{
	public class View_SeasonHistory : MCView
	{
		public UIList 					List;				// NGUIのリスト
		public GameObject				ListArrowUpper;
		public GameObject				ListArrowLower;
		public GameObject				NoRecordObj;		// 記録無しの時に表示するオブジェクト
		
		bool							isInit;
		
		// スクロール関連
		bool							isScroll;
		UIDraggablePanel				drag;
		float							minPosY;
		float							maxPosY;

		void Awake()
		{
			SetActiveArrowUpper( false );
			SetActiveArrowLower( false );
		}
		
		protected override void OnDestroy()
		{
			base.OnDestroy();
		}
		

		void Update()
		{		
			// 初期化未了 or スクロールしない時は関数を抜ける
			if ( !isInit || !isScroll )
			{
				return;
			}
			
			// スクロールの位置．履歴データが表示しきれない時だけ働くので候補は上下を探索するだけで済む．
			float y 	= drag.gameObject.transform.localPosition.y;
			
			// 上の矢印
			bool bScroll = (minPosY + 5f) <= y; 
			SetActiveArrowUpper( bScroll );
			
			// 下の矢印
			bScroll = ( maxPosY - 5f ) >= y;
			SetActiveArrowLower( bScroll );
		}
		
		// 初期化
		public void Init( SeasonHistoryData data )
		{
			InitInternalLabel();
			// The no-record object is hidden first so a reused view does not keep showing it.
			NoRecordObj.SetActive( false );
			
			InitDisp( data );
		}
		
		// 表示の初期化
		void InitDisp( SeasonHistoryData data )
		{
			List.ClearItems( true );
			
			if ( data.HistoryLength > 0 )
			{
				StartCoroutine( InitDispExistRecord( data ) );
			}
			else
			{
				InitDispNoRecord();
			}
		}
		
		IEnumerator InitDispExistRecord( SeasonHistoryData data )
		{
			GameObject go		= Resources.Load( "_UserPage/ListItem_UserPageRecord") as GameObject;
			
			for( int i=0; i<data.HistoryLength; i++ )
			{
				var item = List.CreateItem( go );
				item.gameObject.GetComponent<View_ListItem_UserPageRecord>().Init( data.GetSeasonData(i) );
			}
			
			List.Reposition( true );
			
			// Waits one frame before looking up the draggable panel and reading its bounds.
			yield return null;
			
			drag		= NGUITools.FindInParents<UIDraggablePanel>( List.gameObject );
			
			if ( drag == null )
			{
				// Without a draggable panel or vertical movement, isInit stays false, so Update
				// never changes the arrows and both remain hidden as set in Awake.
				yield break;
			}
			
			isScroll	= drag.shouldMoveVertically;
			if ( !isScroll )
			{
				yield break;
			}
			
			float listHeight			= drag.panel.clipRange.w;
			float scrollHeight			= drag.bounds.size.y;
			
			minPosY						= drag.gameObject.transform.localPosition.y;
			maxPosY						= scrollHeight - listHeight + minPosY;
			
			isInit						= true;
		}
		
		// 記録無し
		void InitDispNoRecord()
		{
			NoRecordObj.SetActive( true );
		}
		
		// 以下 矢印の表示切替
		void SetActiveArrowUpper( bool isActive )
		{
			ListArrowUpper.SetActive( isActive );
		}
		
		void SetActiveArrowLower( bool isActive )
		{
			ListArrowLower.SetActive( isActive );
		}

	}
}
