/*
 * Shows a workout ranking result with six ranked player cards. The result type picks the localized
 * title, note and secretary keys. The secretary message plays while Window is hidden; when it
 * ends, Window is shown and its animation plays, and only then can a tap close the dialog.
 */
using UnityEngine;
using System;
using System.Collections;
using PELDETRO;
using PELDETRO.Net;
using AnnounceResult = PELDETRO.AnnounceResult;

public class Dialog_AnnounceWorkoutRankingResult : YTSView {
	public static Dialog_AnnounceWorkoutRankingResult Create( RocVariousResultInfoOt ro, Action didClose )
	{
		Dialog_AnnounceWorkoutRankingResult view = (Instantiate( Resources.Load( "_Mypage/Dialog_AnnounceWorkoutRankingResult" ) ) as GameObject).GetComponent<Dialog_AnnounceWorkoutRankingResult>();
		view.Init( ro, didClose );
		return view;
	}

	// Script
	public UILabelChangeSpeedExtension SecretaryLabel;
	public GameObject Window;

	// Variable
	private Action	m_didClose;
	private bool	m_bClosable = false;

	// Initialize
	private void Init( RocVariousResultInfoOt ro, Action didClose )
	{
		m_didClose = didClose;
		InitInternalSprite();
		InitInternalLabel();
		InitInternalSFLabel();
		InitDisp( ro );
	}

	private void InitDisp( RocVariousResultInfoOt ro )
	{
		AnnounceResult.AnnounceResultType type = (AnnounceResult.AnnounceResultType)ro.VariousResultType;

		SFLabels[ "PGM_Title1" ].Text = Localization.instance[ "ANNOUNCE_TITLE_1_" + type.ToString() ];
		SFLabels[ "PGM_Title2" ].Text = Localization.instance[ "ANNOUNCE_TITLE_2_" + type.ToString() ];
		SFLabels[ "PGM_Note" ].Text = Localization.instance[ "ANNOUNCE_NOTE_" + type.ToString() ];

		// Entries 0 to 5 of CardId and CardLevel fill the icons and labels suffixed Rank0 to
		// Rank5, so both arrays need at least six items.
		for( int i = 0; i < 6; i++ ) {
			PlayerCard card = new PlayerCard( ro.CardId[i] );
			Sprites["RarityIcon_Rank" + i.ToString()].spriteName = card.Rarity.ToIconSpriteName();
			Labels["PGM_NameRank" + i.ToString()].text = card.FullName;
			// The card level fills the ANNOUNCE_WORKOUT_LV template.
			Labels["PGM_LevelRank" + i.ToString()].text = string.Format( Localization.instance[ "ANNOUNCE_WORKOUT_LV" ], ro.CardLevel[i] );
		}

		string text = Localization.instance[ "ANNOUNCE_SECRETARY_" + type.ToString() ];
		SecretaryLabel.Play( text );

		Window.SetActive( false );
	}

	private void DidEndSecretaryMessage()
	{
		StartCoroutine( WaitAnim() );
	}
	private IEnumerator WaitAnim()
	{
		Window.SetActive( true );
		animation.Play();
		while( animation.isPlaying ) yield return null;

		m_bClosable = true;
	}

	private void DidTapSkip()
	{
		if( m_bClosable )
		{
			// Cleared before closing so a repeated tap before Destroy completes does not run the
			// callback twice.
			m_bClosable = false;
			if( m_didClose != null ) m_didClose();
			Destroy( this.gameObject );
		}
		else if( SecretaryLabel.IsBeganPlay )
		{
			SecretaryLabel.GoNextPage();
		}
	}
}
