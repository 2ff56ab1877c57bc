/*
 * Writes career statistics into labels that are named after each ScoreType value. For example, the
 * value 0 fills "PGM_Data01" from DispInfoArray[0] with its text and colour. A null ScoreData or a
 * null array leaves the labels as they were.
 */
using System;
using UnityEngine;

namespace PELDETRO.UserPage.History
{
	public class View_CareerStatistics : YTSView
	{
		protected override void OnDestroy()
		{
			base.OnDestroy();
		}
		
		// 各項目を初期化
		public void Init()
		{
			InitInternalLabel();
		}
		
		// データ更新
		public void UpdateDisp( ScoreData data )
		{
			if ( data == null || data.DispInfoArray == null )
			{
				return;
			}
			
			// Typeによってループする回数は変わる
			foreach( var type in Enum.GetValues( typeof( ScoreType ) ) )
			{
				// 名前をint変換して区別
				string buttonName					= string.Format ( "PGM_Data{0:D2}", (int)type + 1);

				Labels[buttonName].text				= data.DispInfoArray[ (int)type ].Text;
				Labels[buttonName].color			= data.DispInfoArray[ (int)type ].TextColor;
			}
		}
	}
}
