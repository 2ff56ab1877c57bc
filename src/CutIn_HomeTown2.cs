/*
 * Shows a hometown cut-in with the town's name and icon, then types the secretary message after a
 * delay. A tap after the message has fully shown runs the stored callback and destroys the object.
 */
using UnityEngine;
using System.Collections;

public class CutIn_HomeTown2 : MCView {

	UILabelChangeSpeedExtension m_label=null;
	/// <summary>
	/// Static, so every instance shares it and each Init replaces the callback stored by an earlier
	/// one.
	/// </summary>
	static System.Action m_didEnd;

	/// <summary>
	/// 終了処理
	/// </summary>
	protected override void OnDestroy() {
		base.OnDestroy();
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init(int hometownID, System.Action didEnd)
	{
		m_didEnd = didEnd;

		// Atlas,Labels,UISprite,アニメーションのコンポーネントを取得
		InitInternalLabel();
		InitInternalSprite();
		InitInternalButton();

		Sprites["Townicon"].spriteName = Screen_HomeTown.GetAreaIconName(0);
		
		Buttons["TapButton"].target = gameObject;
		Buttons["TapButton"].functionName = "DidTapBack";

		Labels["PGM_TownName"].text = Screen_HomeTown.GetAreaName( hometownID );
		Sprites["Townicon"].spriteName = Screen_HomeTown.GetAreaIconName( hometownID );
		Labels["PGM_Message"].text = string.Empty;
		StartCoroutine( DrawText(hometownID) );
	}	

	IEnumerator DrawText( int id )
	{
		// Until this delay ends, m_label stays null, so DidTapBack ignores taps during the first
		// 1.2 seconds.
		yield return new WaitForSeconds( 1.2f );
		m_label = Labels["PGM_Message"].GetComponent<UILabelChangeSpeedExtension>();
		m_label.Play( Screen_HomeTown.GetSecretaryMessage( id ) );
	}

	void DidTapBack()
	{
		if( m_label == null ) return;

		if( m_label.IsDispLastPageLastChar == false ) return; // 途中は見えない

		if( m_didEnd != null )
		{
			m_didEnd();
		}

		Destroy(gameObject);
		return;
	}
}
