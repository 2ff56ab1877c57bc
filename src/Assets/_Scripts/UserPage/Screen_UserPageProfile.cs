/*
 * Fills the profile page from the team record of the currently viewed user and handles its
 * buttons. Init wires up the buttons and labels and then calls InitDisp. InitDisp fills every
 * label, loads the leader card asynchronously and picks one of three layouts: your own page,
 * another PC player, or any other user type. The tap handlers open dialogs or change the page
 * mode. Two request helpers disable the buttons while they wait for the server and enable them
 * again when it answers. Each helper calls its completion action only when the response has no
 * error.
 */
using PELDETRO;
using UnityEngine;
using PELDETRO.Net;

public class Screen_UserPageProfile : YTSView 
{
	public GameObject				CardAnchor;
	public UIPanel					LastLoginPanel;
	public UIPanel					SearchIDPanel;

	UserPageData					m_commonData;
	
	/// <summary>
	/// The record passed to InitDisp, kept for the friend-request check and the league and class
	/// lookups.
	/// </summary>
	PELDETRO.Net.RocTeam					m_ro;
	
	/// <summary>
	/// The search id derived from the player id; it is shared by the displayed ID label and the
	/// copy-to-clipboard action.
	/// </summary>
	ulong							m_searchId;
	
	/// <summary>
	/// Set only once the asynchronous card load finishes, so it stays null until then. OnDestroy
	/// destroys it because it is parented under CardAnchor rather than owned by this view.
	/// </summary>
	CardLarge						m_cardLarge;
	
	protected override void OnDestroy()
	{
		if( m_cardLarge != null )
		{
			Destroy( m_cardLarge.gameObject );
		}
		
		base.OnDestroy();
	}

	public void Init( UserPageData data )
	{
		m_commonData								= data;
		
		InitInternalButton();
		InitInternalLabel();
		InitInternalSFLabel();

		PELDETRO.UserPageUserInfo user					= m_commonData.NowUserPageInfo;

		InitDisp( user.PlayerID, user.ProfileRO );
	}
	
	void InitDisp( int playerId, PELDETRO.Net.RocTeam ro )
	{
		m_ro										= ro;
		
		SFLabels["PGM_TeamName"].Text				= ro.TeamName;
		SFLabels["PGM_OwnerName"].Text				= ro.OwnerName;
		
		m_searchId									= PELDETRO.Net.RocPlayerSync.PlayerIDToSearchID( playerId );
		
		// Splits the search id into two zero-padded five-digit groups: 1234567890 shows as
		// "12345-67890", and 42 shows as "00000-00042".
		Labels["PGM_ID"].text						= string.Format( "{0:D5}-{1:D5}", m_searchId / 100000UL, m_searchId % 100000UL );

		Labels["PGM_Cost"].text						= ro.NowCost.ToString() + "/" + ro.MaxCost.ToString();
		Labels["PGM_TeamPower"].text				= ro.TeamPower.ToString();
		Labels["PGM_TeamLevel"].text				= ro.Level.ToString();
		Labels["PGM_LeagueLevel"].text				= ro.LeagueLevel.ToString();
		Labels["PGM_LeagueName"].text				= PennantLocalizeText.GetPennantClassName( ro.AssignedLeague );
		Labels["PGM_LeagueWins"].text				= ro.NumVictory.ToString() + Localization.instance["USERPAGE_PROFILE_VICTORY"];
		Labels["PGM_Friends"].text					= ro.NowNumFriend.ToString() + "/" + ro.MaxNumFriend.ToString();
		Labels["PGM_FanTeam"].text					= PELDETRO.TeamIDExt.GetShortName( ro.FunTeamId );
		Labels["PGM_HomeTown"].text					= PELDETRO.Net.YTSParams.GetHometownName( ro.HomeTownId ).hometown_name;
		Labels["PGM_GetRate"].text					= ro.AlbumRate.ToString();
		
		{
			// A league of 0 means no league is assigned, so the rank shows "-" instead of a rank
			// string.
			if( m_ro.AssignedLeague == 0 )
			{
				Labels["PGM_LeagueRank"].text = "-";
			}
			else
			{
				Labels["PGM_LeagueRank"].text = PennantLocalizeText.GetRankString(ro.NumRank);
			}
		}

		// Owner class and major-league days are shown only for PC users; all other types get "-".
		if( m_commonData.NowUserPageInfo.Type == PELDETRO.UserType.PC )
		{
			PELDETRO.OwnerVersus.OwnerVersusClassData nowClass = new PELDETRO.OwnerVersus.OwnerVersusClassData( m_ro.OwnerClass );
			PELDETRO.OwnerVersus.OwnerVersusClassData maxClass = new PELDETRO.OwnerVersus.OwnerVersusClassData( m_ro.MaxOwnerClass );

			Labels["PGM_NowOwnerClass"].text = nowClass.ToClassRankString();
			Labels["PGM_MaxOwnerClass"].text = maxClass.ToClassRankString();

			Labels["PGM_MajorDays"].text = string.Format( Localization.instance["COMMON_DAYS"], m_ro.MejorDay );
		}
		else
		{
			Labels["PGM_NowOwnerClass"].text = "-";
			Labels["PGM_MaxOwnerClass"].text = "-";
			Labels["PGM_MajorDays"].text = "-";
		}

		// The card arrives in a callback, so the view may already be gone by then; in that case
		// the new card is destroyed at once so it does not linger. The card is shown at half scale
		// inside CardAnchor.
		CardLarge.Create( ro.LeaderCardId, (obj)=> 
		{
			if( IsDestroyed )
			{
				Destroy( obj.gameObject );
				
				return;
			}
			
			obj.DidEndInit += () => 
			{
				// Level and burst/skill markers are set after the card reports that its init has
				// ended. A nonzero AbExpCount or LeaderCardSkill turns the matching marker on.
				obj.UpdateDispLevel( ro.LeaderCardLevel );
				obj.UpdateDispBurstAndSkill( ( ro.AbExpCount != 0 ), ( ro.LeaderCardSkill != 0 ) );
			};
			
			MCUIManager.AddChild( CardAnchor, obj.gameObject );
			
			obj.transform.localScale				= new Vector3(0.5f, 0.5f, 1.0f );
			
			m_cardLarge = obj;
		});
		
		{
			PELDETRO.Net.RocPlayerSync info 				= YTSApp.SharedInstance.MyUser.Info.Static;

			// On your own page, the comment comes from the local user's SelfIntroduction rather
			// than from the fetched record, and the last-login panel is disabled.
			if( m_commonData.NowUserPageInfo.IsSelfUser )
			{
				SFLabels["PGM_Message"].Text			= info.SelfIntroduction;
				Buttons["InviteButton"].gameObject.SetActive(false);
				LastLoginPanel.enabled					= false;
			}
			else if( m_commonData.NowUserPageInfo.Type == PELDETRO.UserType.PC )
			{
				SFLabels["PGM_Message"].Text			= ro.Comment;
				Buttons["EditTextButton"].gameObject.SetActive(false);
				Labels["PGM_LastLogin"].text			= PELDETRO.UnixTimeHelper.UnixTimeToDateTimeString( (ulong)ro.LastLoginDate );
				
				PELDETRO.FriendUserState state				= YTSApp.SharedInstance.MyUser.FriendList.GetFriendUserState( m_commonData.NowUserPageInfo.PlayerID );
				
				// Only the Invalid state, meaning no relation yet, enables the invite button. The
				// other listed states only change the label and disable it. A state not listed
				// here leaves both as they are.
				switch( state )
				{
				case PELDETRO.FriendUserState.Invalid:
					Labels["PGM_InviteButtonlabel"].text	= Localization.instance["FRIEND_BUTTON_SEND_REQUEST"];
					Buttons["InviteButton"].SetEnable(true);
					break;
				case PELDETRO.FriendUserState.SendApplied:
					Labels["PGM_InviteButtonlabel"].text	= Localization.instance["FRIEND_BUTTON_ALREADY_REQUEST"];
					Buttons["InviteButton"].SetEnable(false);
					break;
				case PELDETRO.FriendUserState.ReceiveApplied:
					Labels["PGM_InviteButtonlabel"].text	= Localization.instance["FRIEND_BUTTON_RECEIVE_REQUEST"];
					Buttons["InviteButton"].SetEnable(false);
					break;
				case PELDETRO.FriendUserState.Friend:
					Labels["PGM_InviteButtonlabel"].text 	= Localization.instance["FRIEND_BUTTON_FRIEND"];
					Buttons["InviteButton"].SetEnable(false);
					break;
				}
			}
			else
			{
				// This layout is used for any type that is neither you nor a PC. It hides the ID,
				// login and social widgets and blanks the fields that do not apply. The league
				// name is blanked only when no league is assigned.
				LastLoginPanel.gameObject.SetActive(false);
				SearchIDPanel.gameObject.SetActive(false);

				Buttons["EditTextButton"].gameObject.SetActive(false);
				Buttons["FriendListButton"].gameObject.SetActive(false);
				Buttons["InviteButton"].gameObject.SetActive(false);
				Buttons["MessageButton"].gameObject.SetActive(false);
				
				Labels["PGM_LeagueLevel"].text			= "-";
				Labels["PGM_LeagueWins"].text			= "-";
				Labels["PGM_Friends"].text				= "-";
				Labels["PGM_FanTeam"].text				= "-";
				Labels["PGM_HomeTown"].text				= "-";
				Labels["PGM_GetRate"].text				= "-";
				
				if( m_ro.AssignedLeague == 0 )
				{
					Labels["PGM_LeagueName"].text = "-";
					Labels["PGM_LeagueRank"].text = "-";
				}
			}
		}
	}

	void CallApiFriendApplication(int playerId, System.Action didEnd )
	{
		// Buttons stay disabled until the server answers. They are not enabled again if the view
		// was destroyed while waiting.
		IsEnableButton				 			= false;

		PELDETRO.Net.ReqApiFriendApplication request	= PELDETRO.Net.NetCommand.REQ_API_FRIEND_APPLICATION.ToRequest() as PELDETRO.Net.ReqApiFriendApplication;
		request.place							= 2;
		request.target_playerid					= playerId;

		request.ConnectToServer( (PELDETRO.Net.NetResponse obj) => 
		{
			if( IsDestroyed )
			{
				return;
			}
			
			IsEnableButton						= true;
			
			if( obj.IsError )
			{
				return;
			}
			
			if( didEnd != null )
			{
				didEnd();
			}
		});
	}

	void CallApiUpdateTeamComment(string comment, System.Action didEnd )
	{
		IsEnableButton				 			= false;

		PELDETRO.Net.ReqApiUpdateTeamComment request	= PELDETRO.Net.NetCommand.REQ_API_UPDATE_TEAM_COMMENT.ToRequest() as PELDETRO.Net.ReqApiUpdateTeamComment;
		// The comment is URL-escaped before it is sent.
		request.comment							= WWW.EscapeURL( comment );

		request.ConnectToServer( (PELDETRO.Net.NetResponse obj) => 
		{
			if( IsDestroyed )
			{
				return;
			}
			
			IsEnableButton						= true;
			
			if( obj.IsError )
			{
				return;
			}
			
			if( didEnd != null )
			{
				didEnd();
			}
		});
	}

	void DidTapFriendList()
	{
		// Your own page jumps to the friend list scene, while another user's page switches this
		// page's mode to their friend list.
		bool isSelf						= m_commonData.NowUserPageInfo.IsSelfUser;

		if( isSelf )
		{
			YTSScreenNavigator.SharedInstance.GoToSceneFriendList( ( bool bSuccess ) => {}, FriendListData.Mode.FriendList );
		}
		else
		{
			m_commonData.ChangeMode( UserPageData.Mode.FriendList, obj => {} );
		}
	}
	
	void DidTapFriendRequest()
	{
		// The request is only offered when the record's FriendStatus is 0; any other value ignores
		// the tap.
		if( m_ro.FriendStatus != 0 )
		{
			return;
		}

		// Buttons are disabled while the confirmation dialog is open and enabled again when it
		// closes, whether the answer is yes or no.
		IsEnableButton								= false;

		Dialog_FriendList_ApplyCheck.Open( Localization.instance["FRIEND_CHECK_SEND_REQUEST"], ( bool isOk ) =>
		{
			IsEnableButton							= true;

			if( !isOk )
			{
				return;
			}

			CallApiFriendApplication( m_commonData.NowUserPageInfo.PlayerID, () =>
			{
				// After a successful request the button changes to the already-requested state,
				// matching what InitDisp shows for SendApplied.
				Labels["PGM_InviteButtonlabel"].text			= Localization.instance["FRIEND_BUTTON_ALREADY_REQUEST"];
				Buttons["InviteButton"].SetEnable(false);
			});
		});
	}
	
	void DidTapMessage()
	{
		m_commonData.ChangeMode(UserPageData.Mode.MessageBoard, (b)=>{});
	}
	
	void DidTapEditComment()
	{
		IsEnableButton								= false;
		// The card's background effect is paused while the comment dialog is open and turned back
		// on when it closes.
		m_cardLarge.SetEnableBGEffect( false );

		string comment								= YTSApp.SharedInstance.MyUser.Info.Static.SelfIntroduction;
		
		// The dialog starts with the current self-introduction.
		Dialog_CommentInput.Open( comment, 60, ( bool isOk, string newComment )=> 
		{
			IsEnableButton							= true;
			m_cardLarge.SetEnableBGEffect( true );

			if( !isOk )
			{
				return;
			}

			CallApiUpdateTeamComment( newComment, () =>
			{
				// The label is refreshed from the local user's SelfIntroduction, not from
				// newComment.
				SFLabels["PGM_Message"].Text = YTSApp.SharedInstance.MyUser.Info.Static.SelfIntroduction;
			});
		});
	}

	void DidTapCopyId()
	{
		// The clipboard gets the id as ten plain digits without the hyphen, for example 42 becomes
		// "0000000042", and a system dialog confirms the copy.
		PasteBoardPlugin.Set( m_searchId.ToString( "D10" ) );
		CommonDialogFactory.CreateSystemWithClose().Init( Localization.instance["USERPAGE_COPY_ID"], null );
	}
}
