/*
 * Shows an obtained item's icon and name. The "get" caption switches to the recover variant when
 * the item's use type is one of the two mission recovery types.
 */
using UnityEngine;

/// <summary>
/// ミッションミニビュー アイテムゲット
/// </summary>
public class View_MissionMiniViewItemGet : MCView
{
	//--------------------------------------------------------
	/// <summary>
	/// デストラクタ
	/// </summary>
	//--------------------------------------------------------
	protected override void OnDestroy()
	{
		base.OnDestroy ();
	}

	//--------------------------------------------------------
	/// <summary>
	/// 初期化
	/// </summary>
	//--------------------------------------------------------
	public void Init(int itemId)
	{
		InitInternalSprite();

		PELDETRO.Item item = new PELDETRO.Item(itemId);
		Sprites["ItemIcon"].spriteName = item.SpriteName;
		this.Sprites["ItemName"].spriteName = item.SpriteName;

		bool isRecoverMission = false;
		// Only these two use types pick the recover caption. All other items keep the normal get
		// sprite.
		if(item.UseType == PELDETRO.ItemUseType.RecoverActionPtMission || 
			item.UseType == PELDETRO.ItemUseType.RecoverOwnerVsPtMission) 
		{
			isRecoverMission = true;
		}
		// 文言に回復っていう文字をつけるのでその処理
		// 背景は同じものを利用してImageをスワップ
		this.Sprites["Text_GET"].spriteName = (isRecoverMission) ? "Mission_Item_Recover" : "Mission_Rival_GET";
	}
}
