/*
 * Builds the record page from the viewed user's data. It fills the season history list and the
 * career statistics panel. A league switch picks whether the statistics show the normal or the
 * premiere score set. The page starts on Normal, and each switch change redraws the statistics
 * from the matching ScoreData.
 */
using UnityEngine;
using PELDETRO.UserPage;
using PELDETRO.UserPage.History;

namespace PELDETRO.UserPage.History
{
	public class Screen_UserPageRecord : YTSView 
	{
		enum League
		{
			Normal,
			Premiere,
		}

		UserPageData	commonData;
		
		League			currentLeague;

		View_CareerStatistics viewCS;

		protected override void OnDestroy()
		{
			base.OnDestroy();
		}
		
		public void Init( UserPageData data )
		{
			commonData							= data;
			
			// The page always starts on the normal league, and the switch is set to match before
			// its handler is attached.
			currentLeague						= League.Normal;

			InitDisp();
		}

		void InitDisp()
		{
			// SeasonHistory(選手成績記録)の表示
			InitDispSeasonHistory();

			// CareerStatistics(通算成績)の作成, 表示
			InitDispCareerStatistics();
		}

		void InitDispSeasonHistory()
		{
			View_SeasonHistory viewSH				= gameObject.GetComponentInChildren<View_SeasonHistory>();
			viewSH.Init( commonData.NowUserPageInfo.SeasonHistory );
		}

		void InitDispCareerStatistics()
		{
			UISwitch sw 							= gameObject.GetComponentInChildren<UISwitch>();
			sw.Switch( IsPremiere, true );
			// The handler is attached after the initial Switch call.
			sw.DidChangeEvent += DidLeagueSwitch;
			
			viewCS									= gameObject.GetComponentInChildren<View_CareerStatistics>();
			viewCS.Init();
			
			UpdateCareerStatistics();
		}

		void UpdateCareerStatistics()
		{
			ScoreHistoryData shData 				= commonData.NowUserPageInfo.ScoreHistory;
			ScoreData scoreData						= IsPremiere ? shData.ScoreDataPremiere : shData.ScoreDataNormal;
			
			viewCS.UpdateDisp( scoreData );
		}
		
		bool IsPremiere
		{
			get { return ( currentLeague == League.Premiere ); }
		}
		
		void DidLeagueSwitch( UISwitch leagueSwitch )
		{
			// The left side of the switch means Premiere and the right side means Normal;
			// UpdateCareerStatistics then shows the matching score set.
			currentLeague						= leagueSwitch.IsLeft ? League.Premiere : League.Normal;
			
			UpdateCareerStatistics();
		}
	}
}
