/*
 * Shows a ranking result for one of several result types, and the type selects the icon and every
 * localized text key. The secretary message plays first while Window is hidden. When it ends,
 * DidEndSecretaryMessage shows Window and plays its animation, and only after that can a tap close
 * the dialog. Earlier taps page the secretary text.
 */
using UnityEngine;
using System;
using System.Collections;
using PELDETRO;
using PELDETRO.Net;
using AnnounceResult = PELDETRO.AnnounceResult;

public class Dialog_AnnounceRankingResult : YTSView {
	public static Dialog_AnnounceRankingResult Create( RocVariousResultInfo ro, Action didClose )
	{
		Dialog_AnnounceRankingResult view = (Instantiate( Resources.Load( "_Mypage/Dialog_AnnounceRankingResult" ) ) as GameObject).GetComponent<Dialog_AnnounceRankingResult>();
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
	private void Init( RocVariousResultInfo ro, Action didClose )
	{
		m_didClose = didClose;
		InitInternalSprite();
		InitInternalLabel();
		InitInternalSFLabel();
		InitDisp( ro );
	}

	private void InitDisp( RocVariousResultInfo ro )
	{
		AnnounceResult.AnnounceResultType type = (AnnounceResult.AnnounceResultType)ro.VariousResultType;

		string spr = string.Empty;
		switch( type )
		{
		case AnnounceResult.AnnounceResultType.RaidNormal:		spr = "Icon_Rival";		break;
		case AnnounceResult.AnnounceResultType.OwnerVsNormal:	spr = "Icon_Owner";		break;
		case AnnounceResult.AnnounceResultType.RaidEvent:		spr = "Icon_EP";		break;
		case AnnounceResult.AnnounceResultType.OwnerVsEvent:	spr = "Icon_Fan";		break;
		case AnnounceResult.AnnounceResultType.Burst:			spr = "Icon_Burst";		break;
		// Types without a case get an empty sprite name.
		default:			break;
		}
		Sprites[ "Icon" ].spriteName = spr;

		// Value00 and Value01 are unix times, converted and formatted as month/day hour:minute to
		// fill the two placeholders of ANNOUNCE_TERM.
		string term0 = UnixTimeHelper.GetDateTimeJST( (ulong)ro.Value00 ).ToString( "MM/dd HH:mm" );
		string term1 = UnixTimeHelper.GetDateTimeJST( (ulong)ro.Value01 ).ToString( "MM/dd HH:mm" );

		// Keys are built from the enum name, so RaidNormal reads ANNOUNCE_TITLE_1_RaidNormal.
		SFLabels[ "PGM_Title1" ].Text = Localization.instance[ "ANNOUNCE_TITLE_1_" + type.ToString() ];
		SFLabels[ "PGM_Title2" ].Text = Localization.instance[ "ANNOUNCE_TITLE_2_" + type.ToString() ];
		SFLabels[ "PGM_Time" ].Text = string.Format( Localization.instance[ "ANNOUNCE_TERM" ], term0, term1 );
		Labels[ "PGM_Rank" ].Text = ro.Ranking.ToString();

		SFLabels[ "PGM_Note" ].Text = Localization.instance[ "ANNOUNCE_NOTE_" + type.ToString() ];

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
			// Cleared first so a second tap in the same frame cannot run the callback again,
			// because Destroy takes effect only at the end of the frame.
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
