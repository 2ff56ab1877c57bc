/*
 * Plays the league ranking result as a staged sequence: an intro animation, a count-up of the
 * league level, a count-down onto the current rank, then the previous-season comparison and a
 * secretary message. Each step starts the next through coroutines, iTween completion callbacks and
 * a delayed Invoke, and all of them end in DispRankingImmediate. A tap while m_bSkippable is set
 * jumps straight to that final state, and later taps page the secretary text. Create instantiates
 * the prefab and runs Init, which stores the result values before InitDisp reads them.
 */
using UnityEngine;
using System;
using System.Collections;
using PELDETRO;
using PELDETRO.Net;

public class Dialog_AnnounceLeagueRankingResult : YTSView {
	public static Dialog_AnnounceLeagueRankingResult Create( RocVariousResultInfo ro, Action didClose )
	{
		Dialog_AnnounceLeagueRankingResult view = (Instantiate( Resources.Load( "_Mypage/Dialog_AnnounceLeagueRankingResult" ) ) as GameObject).GetComponent<Dialog_AnnounceLeagueRankingResult>();
		view.Init( ro, didClose );
		return view;
	}

	// Script
	public Animation SecretaryAnim;
	public UILabelChangeSpeedExtension SecretaryTextLabel;

	// Variable
	private Action		m_didClose;
	/// <summary>
	/// True only from the end of the intro animation until DispRankingImmediate runs; it decides
	/// what a skip tap does.
	/// </summary>
	private bool		m_bSkippable = false;
	private int			m_nowRank;
	private int			m_oldRank;
	private int			m_season;
	private int			m_leagueLv;
	private string		m_secretaryText;

	// Initialize
	private void Init( RocVariousResultInfo ro, Action didClose )
	{
		m_didClose = didClose;
		InitInternalSprite();
		InitInternalLabel();
		InitInternalSFLabel();

		// An old rank of 0 later hides every previous-season label.
		m_leagueLv = ro.Value00;
		m_season = ro.Value01;
		m_nowRank = ro.Ranking;
		m_oldRank = ro.Value02;

		InitDisp();
	}

	private void InitDisp()
	{
		SFLabels[ "PGM_Season" ].Text = string.Format( Localization.instance[ "ANNOUNCE_LEAGUE_SEASON" ], m_season.ToString() );

		// Cleared so the count animations start from blank labels.
		Labels[ "PGM_LeagueLevel" ].text = string.Empty;
		Labels[ "PGM_LeagueRank" ].text = string.Empty;

		Labels[ "PGM_LeagueRankSeason" ].text = m_oldRank.ToString();
		// Lower rank numbers are better, so now < old picks the rank-up text: old 120 and now 95
		// show 25 with ANNOUNCE_LEAGUE_RANKUP. Equal ranks pick the rank-down key, but then
		// Label_Stay is shown and this label stays disabled.
		Labels[ "PGM_LeagueRankUp" ].text = Math.Abs( m_nowRank - m_oldRank ).ToString();
		SFLabels[ "PGM_RankDiff" ].Text = Localization.instance[ m_nowRank < m_oldRank ? "ANNOUNCE_LEAGUE_RANKUP" : "ANNOUNCE_LEAGUE_RANKDOWN" ];

		// ラベルのDisable演出
		SFLabels[ "Label_FrontSeason" ].enabled = false;
		Labels[ "PGM_LeagueRankSeason" ].enabled = false;
		SFLabels[ "Label_Rank" ].enabled = false;
		SFLabels[ "Label_From" ].enabled = false;
		Labels[ "PGM_LeagueRankUp" ].enabled = false;
		SFLabels[ "PGM_RankDiff" ].enabled = false;
		SFLabels[ "Label_Stay" ].enabled = false;

		// 秘書のメッセージを取る
		Tm_league_level_ranking_fluctuation_text_list_list ranktext1 = YTSParams.GetLeagueLvRankingDiffSecretaryText( m_oldRank != 0, ( m_oldRank - m_nowRank ) );
		Tm_league_level_ranking_text_list_list ranktext2 = YTSParams.GetLeagueLvRankingSecretaryText( m_nowRank );
		// With either entry missing the method returns before starting WaitAnim, so none of the
		// later steps run.
		if( ranktext1 == null || ranktext2 == null ) return;
		Sprites[ "Secretary" ].spriteName = ((SecretaryLookType)ranktext1.secretary_img_id).ToSpriteName();
		m_secretaryText = ranktext1.text + "[p]" + ranktext2.text;
		StartCoroutine( WaitAnim() );
	}
	private IEnumerator WaitAnim()
	{
		animation.Play();
		while( animation.isPlaying ) yield return null;

		m_bSkippable = true;
		StartCoroutine( DispLeagueLv() );
	}
	/// <summary>
	/// iTween calls OnUpdateLeagueLv by name each frame with a float going from 1 to m_leagueLv
	/// over one second, then calls OnCompleteLeagueLv.
	/// </summary>
	private IEnumerator DispLeagueLv()
	{
		yield return new WaitForSeconds( 0.5f );

		Hashtable hash = iTween.Hash( "from", 1, "to", m_leagueLv, "time", 1f, "onupdate", "OnUpdateLeagueLv", "oncomplete", "OnCompleteLeagueLv" );
		iTween.ValueTo( this.gameObject, hash );
	}
	private void OnUpdateLeagueLv( float value )
	{
		// Convert.ToInt32 rounds the float to the nearest integer, with ties going to even.
		Labels[ "PGM_LeagueLevel" ].text = Convert.ToInt32( value ).ToString();
	}
	private void OnCompleteLeagueLv()
	{
		// Writes the exact value, since the last tween update may not land on it.
		Labels[ "PGM_LeagueLevel" ].text = m_leagueLv.ToString();

		StartCoroutine( DispNowRank() );
	}
	private IEnumerator DispNowRank()
	{
		yield return new WaitForSeconds( 0.5f );

		// Starts 500 to 999 above the final rank (Random.Range excludes the int upper bound) and
		// counts down: a rank of 42 may start at 742.
		int start = m_nowRank + UnityEngine.Random.Range( 500, 1000 );
		Hashtable hash = iTween.Hash( "from", start, "to", m_nowRank, "time", 1f, "onupdate", "OnUpdateRank", "oncomplete", "OnCompleteRank" );
		iTween.ValueTo( this.gameObject, hash );
	}
	private void OnUpdateRank( float value )
	{
		Labels[ "PGM_LeagueRank" ].text = Convert.ToInt32( value ).ToString();
	}
	private void OnCompleteRank()
	{
		Labels[ "PGM_LeagueRank" ].text = m_nowRank.ToString();

		// A skip tap calls the same method, so both paths end in the same final state.
		Invoke( "DispRankingImmediate", 0.5f );
	}
	private void DispRankingImmediate()
	{
		// Clears the pending Invoke, any waiting coroutine and running tweens so none of them
		// rewrites the labels after the final values. The secretary coroutine starts only after
		// this.
		CancelInvoke();
		this.StopAllCoroutines();
		iTween.Stop( this.gameObject );
		// Cleared so a further tap goes to the secretary paging branch instead.
		m_bSkippable = false;

		Labels[ "PGM_LeagueLevel" ].text = m_leagueLv.ToString();
		Labels[ "PGM_LeagueRank" ].text = m_nowRank.ToString();

		bool bRank = ( m_oldRank != 0 );
		SFLabels[ "Label_FrontSeason" ].enabled = bRank;
		Labels[ "PGM_LeagueRankSeason" ].enabled = bRank;
		SFLabels[ "Label_Rank" ].enabled = bRank;
		if( bRank )
		{
			// Equal ranks show only the stay text; a change shows the from label, the difference
			// and its direction.
			if( m_nowRank == m_oldRank ) SFLabels[ "Label_Stay" ].enabled = true;
			else
			{
				SFLabels[ "Label_From" ].enabled = true;
				Labels[ "PGM_LeagueRankUp" ].enabled = true;
				SFLabels[ "PGM_RankDiff" ].enabled = true;
			}
		}
		StartCoroutine( DispSecretaryMessage() );
	}
	private IEnumerator DispSecretaryMessage()
	{
		SecretaryAnim.Play();
		while( SecretaryAnim.isPlaying ) yield return null;

		SecretaryTextLabel.Play( m_secretaryText );
	}

	private void DidEndSecretaryMessage()
	{
		if( m_didClose != null ) m_didClose();
		Destroy( this.gameObject );
	}

	/// <summary>
	/// Taps do nothing before the intro animation ends, or after a skip until the secretary text
	/// has begun.
	/// </summary>
	private void DidTapSkip()
	{
		if( m_bSkippable )
		{
			DispRankingImmediate();
		}
		else if( SecretaryTextLabel.IsBeganPlay )
		{
			SecretaryTextLabel.GoNextPage();
		}
	}
}
