/*
 * Shows one message board entry as a list row. Init fills in the sender name, the message text, a
 * MM/dd date with a time, and a new-message icon, and it stores three callbacks. Start waits until
 * Init has supplied the message record, then loads a small leader card and places it under the
 * CardAnchor child. Taps on the row, jump, delete and reply controls are passed to those callbacks
 * along with this row. DeleteMessage swaps the text and disables the delete and reply buttons, so
 * the row stays in the list but can no longer be acted on.
 */
using UnityEngine;
using System.Collections;
using PELDETRO.Net;

public class ListItem_MessageBoard : YTSView
{
    private System.Action<ListItem_MessageBoard, UserPageData.Mode> m_didTapMessage;
    private System.Action<ListItem_MessageBoard> m_didTapDelete;
    private System.Action<ListItem_MessageBoard> m_didTapReply;

    public bool MessageIsDeleted { get; private set; }
    public RocMessageBoardInfo MessageBoardInfoRo { get; private set; }

    private void Awake()
    {
    }

    private IEnumerator Start ()
    {
        // Start can run before Init. Polling every frame until the record is set keeps the card
        // from being built from a null record.
        while( MessageBoardInfoRo == null ) { yield return null; }

        var ro = MessageBoardInfoRo;
        CardSmall.CreateForSprite( new PELDETRO.PlayerCard( ro.LeaderCardId ), ro.AbExpCount != 0,
            ( CardSmall cardSmall ) =>
            {
                // The card loads asynchronously, so this row may already be destroyed when it
                // arrives. In that case the new card is destroyed instead of being attached to a
                // dead parent.
                if( IsDestroyed ) { Destroy( cardSmall.gameObject ); return; }
                MCUIManager.AddChild( transform.FindChild( "CardAnchor" ).gameObject, cardSmall.gameObject );
            } );
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    public void Init( RocMessageBoardInfo messageBoardInfoRo,
        System.Action<ListItem_MessageBoard, UserPageData.Mode> didTapMessage,
        System.Action<ListItem_MessageBoard> didTapDelete,
        System.Action<ListItem_MessageBoard> didTapReply )
    {
        InitInternalLabel();
        InitInternalButton();
        InitInternalSprite();
        InitInternalSFLabel();

        MessageIsDeleted = false;

        MessageBoardInfoRo = messageBoardInfoRo;

        m_didTapMessage = didTapMessage;
        m_didTapDelete = didTapDelete;
        m_didTapReply = didTapReply;

        var date = PELDETRO.UnixTimeHelper.GetDateTimeJST( MessageBoardInfoRo.RegisterDate ).ToString( "MM/dd" )
            + " "
            + PELDETRO.UnixTimeHelper.UnixTimeToTimeString( MessageBoardInfoRo.RegisterDate );

        SFLabels[ "PGM_Text_Name" ].Text = MessageBoardInfoRo.SendPlayerName;
        SFLabels[ "PGM_Text_Message" ].Text = MessageBoardInfoRo.Message;
        Labels[ "PGM_Text_Time" ].text = date;

        // The icon is only toggled when the prefab has it. A row counts as new unless the last
        // checked time is strictly later than its register time; for example, checked at 1000 and
        // registered at 1000 still shows the icon.
        if( Sprites.ContainsKey( "cmn_NewIcon" ) )
        {
            var isOld = YTSApp.SharedInstance.LocalData.CheckedTime.TimeMessageBoard > MessageBoardInfoRo.RegisterDate;
            Sprites[ "cmn_NewIcon" ].enabled = !isOld;
        }
    }

    public void UpdateMessage( string message )
    {
        SFLabels[ "PGM_Text_Message" ].Text = message;
    }

    public void DeleteMessage( string message )
    {
        UpdateMessage( message );

        MessageIsDeleted = true;

        if( Buttons.ContainsKey( "DeleteButton" ) ) { Buttons[ "DeleteButton" ].SetEnable( false ); }
        if( Buttons.ContainsKey( "ReplyButton" ) ) { Buttons[ "ReplyButton" ].SetEnable( false ); }
    }

    private void OnClick()
    {
        // Taps that ended a drag are ignored, so scrolling the list does not open the sender's
        // profile.
        if( UICamera.currentTouch.dragStarted == false )
        {
            if( m_didTapMessage != null ) { m_didTapMessage( this, UserPageData.Mode.Profile ); }
        }
    }


    private void DidTapJump()
    {
        if( m_didTapMessage != null ) { m_didTapMessage( this, UserPageData.Mode.MessageBoard ); }
    }

    private void DidTapDelete()
    {
        if( m_didTapDelete != null ) { m_didTapDelete( this ); }
    }

    private void DidTapReply()
    {
        if( m_didTapReply != null ) { m_didTapReply( this ); }
    }

    private void DidLoadCardSmall( CardSmall cardSmall )
    {

    }
}
