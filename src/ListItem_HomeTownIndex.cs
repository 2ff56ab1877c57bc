/*
 * Fills one hometown index row from an area and a rank. The area name, area icon and rank icon are
 * set directly, while the area description is typed out through the label's Play.
 */
using UnityEngine;

public class ListItem_HomeTownIndex : MCView {

	/// <summary>
	/// 終了処理
	/// </summary>
	protected override void OnDestroy() {
		base.OnDestroy();
	}
	
	/// <summary>
	/// 初期化
	/// </summary>
	public void Init(int area, int rank)
	{

		// Atlas,Labels,UISprite,アニメーションのコンポーネントを取得
		InitInternalLabel();
		InitInternalSprite();
		
		Labels["PGM_Label_HomeTown"].text = Screen_HomeTown.GetAreaName( area );
		UILabelChangeSpeedExtension label = Labels["PGM_Message"].GetComponent<UILabelChangeSpeedExtension>();
		label.Play( Screen_HomeTown.GetAreaInfo( area ) );
		Sprites["icon"].spriteName = Screen_HomeTown.GetAreaIconName( area );
		
		Sprites["RankIcon"].spriteName = Screen_HomeTown.GetRankIconName( rank );
	}
}
