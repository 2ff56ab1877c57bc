/*
 * Shows a hometown cut-in whose background atlas depends on rank, types out a message and plays a
 * cheer sound. Init must run first, because it wires the tap button to DidTapBack, which destroys
 * the object only after the whole message has been shown.
 */
using UnityEngine;

public class CutIn_HomeTown1 : MCView {

	UILabelChangeSpeedExtension m_label=null;

	/// <summary>
	/// 終了処理
	/// </summary>
	protected override void OnDestroy() {
		base.OnDestroy();
	}
	
	/// <summary>
	/// 初期化
	/// </summary>
	public void Init(int hometownID, int rank, string message)
	{
		// Atlas,Labels,UISprite,アニメーションのコンポーネントを取得
		InitInternalLabel();
		InitInternalSprite();
		InitInternalButton();

		Buttons["TapButton"].target = gameObject;
		Buttons["TapButton"].functionName = "DidTapBack";

		// ランクによって画像を切りかえ
		UIAtlas _atlas = YTSApp.SharedInstance.PartsAssets.AtlasCache.Find((UIAtlas i)=>{ return i.name == GetHomeTownBGAtlas( rank ); } );
		if( _atlas != null )
		{
			Sprites["HTbg01"].atlas = _atlas;
		} 

		// メッセージ
		m_label = Labels["PGM_Message"].GetComponent<UILabelChangeSpeedExtension>();
		m_label.Play( message );

		YTSSoundControl.SharedInstance.PlaySE( YTSSoundClip.SE_Cheer, false);
	}

	void DidTapBack()
	{
		// Taps before Init are ignored because m_label is still null.
		if( m_label == null ) return;

		if( m_label.IsDispLastPageLastChar == false ) return; // 途中は見えない
		
		Destroy(gameObject);
		return;
	}	

	string GetHomeTownBGAtlas( int rank)
	{
		// Example: rank 4 gives HomeTownBG1_Atlas, and ranks below 0 or above 9 fall to the
		// default.
		switch( rank )
		{
			case 0:
			case 1:
			case 2:
				return "HomeTownBG0_Atlas";
			case 3:
			case 4:
			case 5:
				return "HomeTownBG1_Atlas";
			case 6:
			case 7:
			case 8:
			case 9:
				return "HomeTownBG2_Atlas";
			default:
				return "HomeTownBG3_Atlas";
		}
	}
}
