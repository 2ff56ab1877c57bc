/*
 * Shows what using an item will change, as before and after values. The first Init fills in the
 * item info and computes the effect for the item's use type from the user's static info. The
 * second Init copies finished label texts from another instance instead of recomputing them.
 */
using UnityEngine;
using PELDETRO;

public class View_ItemUseInfo : MCView {
	public Item Item;

	public View_ItemUseInfo() {
	}

	protected override void OnDestroy() {
		base.OnDestroy();
	}

	public void Init(Item item) {
		Item = item;
		InitInternalLabel();
		InitInternalButton();
		gameObject.AddComponent<View_ListItem_ItemInfo>().InitForItem(item);

		InitDispEffect();
	}

	public void Init(View_ItemUseInfo sourceView) {
		Item = sourceView.Item;
		InitInternalLabel();
		InitInternalButton();

		// Only these five labels are copied, and the source must already have run the other Init
		// so that its labels hold values.
		Labels["PGM_numBeforeText"].text = sourceView.Labels["PGM_numBeforeText"].text;
		Labels["PGM_numAfterText"].text = sourceView.Labels["PGM_numAfterText"].text;

		Labels["PGM_EffectBefore"].text = sourceView.Labels["PGM_EffectBefore"].text;
		Labels["PGM_EffectAfter"].text = sourceView.Labels["PGM_EffectAfter"].text;
		Labels["PGM_EffectText"].text = sourceView.Labels["PGM_EffectText"].text;
	}

	void InitDispEffect() {
		switch (Item.UseType) {
			case ItemUseType.RecoveryActionPt: {
					var d = YTSApp.SharedInstance.MyUser.Info.Static;
					Labels["PGM_EffectBefore"].text = d.ActionPointWithRecovery.ToString();
					// Value0 is a percentage of the maximum. For example, with a maximum of 100
					// and Value0 of 30, a current value of 40 becomes 70; the result is capped at
					// the maximum.
					Labels["PGM_EffectAfter"].text = Mathf.Clamp((d.ActionPointWithRecovery + (d.MaxActionPoint * Item.Value0) / 100), 0, d.MaxActionPoint).ToString();
					Labels["PGM_EffectText"].text = Localization.instance["ITEMUSE_ACTION_POINT"];
					break;
				}
			case ItemUseType.RecoveryGamePt: {
					var d = YTSApp.SharedInstance.MyUser.Info.Static;
					Labels["PGM_EffectBefore"].text = d.GamePointForDisplay.ToString();
					// Value0 is scaled down by 100 before it is added, so a Value0 of 300 adds 3;
					// the result is capped at the display maximum.
					Labels["PGM_EffectAfter"].text = Mathf.Clamp((d.GamePointForDisplay + (Item.Value0 / 100)), 0, d.MaxGamePointForDisplay).ToString();
					Labels["PGM_EffectText"].text = Localization.instance["ITEMUSE_GAME_POINT"];
					break;
				}
			case ItemUseType.RecoveryOwnerVSPt: {
					var d = YTSApp.SharedInstance.MyUser.Info.Static;
					Labels["PGM_EffectBefore"].text = d.OwnerVsPointForDisplay.ToString();
					Labels["PGM_EffectAfter"].text = Mathf.Clamp((d.OwnerVsPointForDisplay + (Item.Value0 / 100)), 0, d.MaxOwnerVsPointForDisplay).ToString();
					Labels["PGM_EffectText"].text = Localization.instance["ITEMUSE_OWNERVS_POINT"];
					break;
				}
			case ItemUseType.CapacityUpCard: {
					var d = YTSApp.SharedInstance.MyUser.Info.Static;
					Labels["PGM_EffectBefore"].text = d.MaxNumCard.ToString();
					// Card capacity adds Value0 directly, and the preview is capped at 300.
					Labels["PGM_EffectAfter"].text =  Mathf.Clamp((d.MaxNumCard + Item.Value0), 0, 300).ToString();
					Labels["PGM_EffectText"].text = Localization.instance["ITEMUSE_CARD"];
					break;
				}
			case ItemUseType.CapacityUpWarehouse: {
					var d = YTSApp.SharedInstance.MyUser.Info.Static;
					Labels["PGM_EffectBefore"].text = d.MaxNumPutCard.ToString();
					// Warehouse capacity has no upper cap; only negative results are floored at 0.
					Labels["PGM_EffectAfter"].text = Mathf.Max(0, (d.MaxNumPutCard + Item.Value0)).ToString();
					Labels["PGM_EffectText"].text = Localization.instance["ITEMUSE_WAREHOUSE"];
					break;
				}
			case ItemUseType.RecoverActionPtMission:
			case ItemUseType.ContributeUpMission:
			case ItemUseType.SpUpMission: {
					Debug.LogError("TODO : 未実装");
					break;
				}
		}
	}
}
