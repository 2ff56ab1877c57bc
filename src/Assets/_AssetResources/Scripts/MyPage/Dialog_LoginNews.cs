/*
 * Shows one login news banner with its secretary text. Init wires the PlateBlack button to DidTap,
 * and each ViewCreate destroys the previous banner before adding a new ListItem_LoginNews under
 * _NewsList.
 */
using UnityEngine;
using System;
using PELDETRO;
using PELDETRO.Net;

public class Dialog_LoginNews : MCView
{
	private Action				m_didEnd;
	private GameObject			m_banner;

	public void Init( Action didEnd )
	{
		m_didEnd = didEnd;

		InitInternalLabel();
		InitInternalButton();
		InitInternalSprite();

		Buttons[ "PlateBlack" ].target = this.gameObject;
		Buttons[ "PlateBlack" ].functionName = "DidTap";
	}
	public void ViewCreate( RocLoginBonusNews info )
	{
		if( m_banner != null ) Destroy( m_banner );

		// リストに行追加
		m_banner = MCUIManager.CreateChild( this.transform.Find( "_NewsList" ).gameObject,
											Resources.Load( "_Mypage/ListItem_LoginNews" ) as GameObject);
		m_banner.AddComponent<ListItem_LoginNews>().Init( info );
		Labels[ "PGM_Label_SecretaryText" ].GetComponent<UILabelChangeSpeedExtension>().Play( info.LoginBonusText );
	}

	public void DidTap()
	{
		// Requires Init to have set the callback.
		m_didEnd();
	}
}
