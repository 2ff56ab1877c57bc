/*
 * Shows a bonus item reward. The icon and name sprites come from the item master by id, and the
 * bonus scale sprite comes from the item's `Value0`. The point icon and its caption are shown only
 * for `SpUpMission` items. For those items, the point and coin icons switch between the EP and SP
 * variants while a raid event is running. Other items always get the SP coin icon.
 */
using UnityEngine;

/// <summary>
/// ミッションミニビュー アイテムゲット
/// </summary>
public class View_MissionMiniViewItemGetBonus : MCView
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

		// アイテム名称は、アイテムを使う側から見た名称に書き変えられているので
		// アイテムマスターのSpriteNameを直接利用する
		this.Sprites["ItemIcon"].spriteName = PELDETRO.Item.GetSpriteName(itemId);

		// ★育成対応 SP補正アイテム取得の場合はIconとTexを入れ替える
		PELDETRO.Item item = new PELDETRO.Item(itemId);
		bool isSpMission = item.UseType == PELDETRO.ItemUseType.SpUpMission;
		this.Sprites["Icon_Point"].enabled = isSpMission;
		this.Sprites["Text_Get2"].enabled = isSpMission;
		// `Icon_Contri` is optional in the prefab, so it is toggled only when present. The other
		// sprite keys are indexed directly.
		if (this.Sprites.ContainsKey("Icon_Contri") == true) {
			this.Sprites["Icon_Contri"].enabled = !isSpMission;
		}

		this.Sprites["ItemName"].spriteName = PELDETRO.Item.GetSpriteName(itemId);
		// EP or SP is chosen by whether a raid event is running when `Init` is called. The choice
		// is not refreshed later.
		if (isSpMission == true) {
			this.Sprites["Icon_Point"].spriteName = "Mission_Rival_" + (PELDETRO.Raid.RaidScreen.IsRaidEventTime ? "EP2" : "SP2");
			this.Sprites["Icon_Coin"].spriteName = "Mission_Rival_" + (PELDETRO.Raid.RaidScreen.IsRaidEventTime ? "EPCoin" : "SPCoin");
		} else {
			// `Icon_Point` keeps its current sprite here and is only hidden.
			this.Sprites["Icon_Coin"].spriteName = "Mission_Rival_SPCoin";
		}
		// Set for every item, SP or not, from `Value0` through the mission helper.
		this.Sprites["Icon_PointNum"].spriteName = PELDETRO.MissionHelper.GetBonusScaleSpriteName(item.Value0);
	}
}
