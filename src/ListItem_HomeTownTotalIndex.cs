/*
 * Shows total hometown progress as rank divided by 10 with one decimal, so 537 gives "53.7%", and
 * types the description of area 6.
 */
using UnityEngine;

public class ListItem_HomeTownTotalIndex : MCView {

	/// <summary>
	/// 終了処理
	/// </summary>
	protected override void OnDestroy() {
		base.OnDestroy();
	}
	
	/// <summary>
	/// 初期化
	/// </summary>
	public void Init(int rank)
	{
		// Atlas,Labels,UISprite,アニメーションのコンポーネントを取得
		InitInternalLabel();

		// 合計%
		Labels["PGM_Progress"].text = ( (float)rank / 10 ).ToString("F1") + "%";

		UILabelChangeSpeedExtension label = Labels["PGM_Message"].GetComponent<UILabelChangeSpeedExtension>();
		label.Play( Screen_HomeTown.GetAreaInfo( 6 ) );
	}
}
