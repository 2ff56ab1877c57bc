/*
 * Fills one season row's six labels from a SeasonData. Premiere seasons switch the row background
 * to the premier sprite. A null record returns before the labels and sprites are even initialised,
 * so that row shows nothing.
 */
using UnityEngine;

namespace PELDETRO.UserPage.History
{
	public class View_ListItem_UserPageRecord : YTSView
	{
		protected override void OnDestroy()
		{
			base.OnDestroy();
		}
		
		public void Init( PELDETRO.UserPage.History.SeasonData data )
		{		 
			if ( data == null )
			{
				return;
			}
			
			InitInternalLabel();
			InitInternalSprite();
			InitDisp ( data );
		}
		
		void InitDisp( PELDETRO.UserPage.History.SeasonData data )
		{
			Labels[ "PGM_Data01"].text	= data.SeasonNum;
			Labels[ "PGM_Data02"].text	= data.LeagueLevel;
			Labels[ "PGM_Data03"].text	= data.LeagueRank;
			Labels[ "PGM_Data04"].text	= data.InterLeagueRank;
			Labels[ "PGM_Data05"].text	= data.CtRank;
			Labels[ "PGM_Data06"].text	= data.CsRank;
			
			if( data.IsPremiere )
			{
				Sprites[ "LineBg"].spriteName = "LineBg_Premier";
			}
		}
	}
}
