/*
 * Drives the present box's slide-out filter menu. Init stores the shared PresentBoxData, wires the
 * slide menu events and applies the closed state. The open/close button moves the menu, and the
 * four filter buttons are disabled while it moves. Each filter tap asks the server first and only
 * on success switches the mode and closes the menu. The dock is hidden while the menu opens and
 * shown again when it closes.
 */
using PELDETRO;
using UnityEngine;

public class View_PresentBoxMenu : MCView
{
	public UISlideMenu	SlideMenu { get; private set; }
	public UILabel		OpenButtonLabel;


	
	 	/// <summary>
	 	/// Shared state for the box. Its NowMode decides which filter button stays disabled, so
	 	/// Init sets it before the first SetButtonEnable call.
	 	/// </summary>
	 	PresentBoxData		m_commonData;
	

	//----------------------------------------------------------------------
	protected override void OnDestroy()
	{
		if ( this.SlideMenu != null )
			SlideMenu.DidOpenCloseMoveEvent -= DidChangeOpen;
		
		base.OnDestroy();
	}

	//----------------------------------------------------------------------
	public void Init( PresentBoxData commonData )
	{
		m_commonData = commonData;

		InitInternalButton();
		SetButtonEnable( false );

		SlideMenu = GetComponentInChildren<UISlideMenu>();
		SlideMenu.Init();
		SlideMenu.WillOpenCloseMoveEvent += ( UISlideMenu sender, bool IsWillOpen ) => {
			if ( IsWillOpen )
				Dock.SharedInstance.IsVisible = false;
		};
		SlideMenu.DidOpenCloseMoveEvent += DidChangeOpen;
		// Called by hand with no sender to apply the closed state at start: the dock is shown and
		// the label gets the submenu text.
		DidChangeOpen( null, false );
	}

	void DidChangeOpen( UISlideMenu sender, bool bOpened )
	{
		if ( ! bOpened )
			Dock.SharedInstance.IsVisible = true;

		string code = bOpened ? "COMMON_CLOSE" : "COMMON_SUBMENU";
		OpenButtonLabel.text = Localization.instance[ code ];
	}
	
	void SetButtonEnable( bool bEnable )
	{
		// A button is enabled only when bEnable is true and it is not the button for the current
		// mode. In Whole mode with bEnable true, the other three enable and Whole stays off. The
		// ScoutFile button maps to Mode.SecretScout.
		Buttons["Whole"		].SetEnable( bEnable && !( m_commonData.NowMode == PresentBoxData.Mode.Whole ) );
		Buttons["PlayerCard"].SetEnable( bEnable && !( m_commonData.NowMode == PresentBoxData.Mode.PlayerCard ) );
		Buttons["ScoutFile"	].SetEnable( bEnable && !( m_commonData.NowMode == PresentBoxData.Mode.SecretScout ) );
		Buttons["Item"		].SetEnable( bEnable && !( m_commonData.NowMode == PresentBoxData.Mode.Item ) );
	}

	public void DidTapOpenClose()
	{
		// IsOpened is read before the move starts. An open menu that is about to close shows the
		// dock, and a closed one that is about to open hides it.
		Dock.SharedInstance.IsVisible = SlideMenu.IsOpened;

		SetButtonEnable( false );
		SlideMenu.StartOpenCloseMove( () => {
			SetButtonEnable( true );
		});
	}

    void DidTapWhole()
    {
        m_commonData.RequestWholeToServer((bool bSuccess) =>
        {
            if (IsDestroyed) return;

            if (bSuccess) DidTap(PresentBoxData.Mode.Whole);
        });
    }


	void DidTapScout()
	{
		m_commonData.RequestScoutToServer( ( bool bSuccess ) => {
			if ( IsDestroyed )
				return;

			if ( bSuccess )
				DidTap( PresentBoxData.Mode.SecretScout );
		} );
	}

    void DidTapCard()
    {
        m_commonData.RequestCardToServer((bool bSuccess) =>
        {
            if (IsDestroyed) return;

            if (bSuccess) DidTap(PresentBoxData.Mode.PlayerCard);
        });
    }

    void DidTapItem()
    {
        m_commonData.RequestItemToServer((bool bSuccess) =>
        {
            if (IsDestroyed) return;

            if (bSuccess) DidTap(PresentBoxData.Mode.Item);
        });
    }

	void DidTap( PresentBoxData.Mode mode )
	{
		// Input stays locked from the mode change until the 0.5 second delayed close finishes,
		// when the dock is shown again.
		MCUIManager.SharedInstance.LockInput = true;
		m_commonData.ChangeMode( mode );
		SetButtonEnable( true );

		SlideMenu.StartCloseDelay( 0.5f, () => {
			Dock.SharedInstance.IsVisible = true;
			MCUIManager.SharedInstance.LockInput = false;
		} );
	}
}
