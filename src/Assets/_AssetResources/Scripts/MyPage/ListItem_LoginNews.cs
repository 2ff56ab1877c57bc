/*
 * Fills a login news list item. When the URL is not "0", it starts a download and a coroutine that
 * polls each frame until the texture arrives, then sets it on the banner/Texture child.
 */
using UnityEngine;
using System.Collections;
using PELDETRO;
using PELDETRO.Net;
using MeldavelMC.Unity.Net;

public class ListItem_LoginNews : MCView {
	private Texture2D m_newsData;
	private RocLoginBonusNews m_info;

	public void Init( RocLoginBonusNews info )
	{
		m_info = info;
		InitInternalLabel();
		InitInternalButton();
		InitInternalSprite();
		
		if( info.Url != "0" ) {
			DownloadImg( info.Url );
			StartCoroutine( SetNewsImage() );
		}
	}

	public string GetSecretaryMessage() {
		return m_info.LoginBonusText;
	}

	public void DownloadImg( string url ) {
		MCNetManager.SharedInstance.StartConnectGet( "LoginNews", MCDownloadDataType.LOGINNEWS.GetNetPriority(), url, MCDownloadDataType.LOGINNEWS.ToString() , (con) => {
			// A result that arrives after destruction or carries an error is ignored, so the
			// polling coroutine keeps waiting.
			if( IsDestroyed ) return;
			if( con.IsError ) return;
			m_newsData = con.WWW.texture;
		} );
	}

	private IEnumerator SetNewsImage(){
		while( m_newsData == null ){
			yield return null;
		 }
		UITexture ui = transform.Find( "banner/Texture" ).GetComponent<UITexture>();
		ui.mainTexture = m_newsData;
	}
}
