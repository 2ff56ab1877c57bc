/*
 * List row that explains one special-effect type, showing an icon chosen by type and localized
 * text keyed by the type name.
 */
using UnityEngine;
using PELDETRO;

public class View_ListItemSpecialEffectDetail : YTSView
{
	/// <summary>
	/// Loads the prefab from Resources on every read; nothing is cached.
	/// </summary>
	public static GameObject Prefab {
		get {
			return Resources.Load("_Common/ListItem_SpecialEffectDetail") as GameObject;
		}
	}

	public void Init(SpecialEffect.EffectType type){
		InitInternalSprite();
		InitInternalSFLabel();
		
		// Types without a case keep an empty sprite name, which clears the icon.
		var spriteName = string.Empty;
		switch (type) {
		case SpecialEffect.EffectType.Condition: spriteName = "Icon_Condition"; break;
		case SpecialEffect.EffectType.BattingOrder: spriteName = "Icon_arrow"; break;
		case SpecialEffect.EffectType.Battery: spriteName = "Icon_arrow"; break;
		case SpecialEffect.EffectType.Pennant: spriteName = "Icon_YP"; break;
		case SpecialEffect.EffectType.OwnerVsNormal : spriteName = "Icon_YP"; break;
		case SpecialEffect.EffectType.RaidNormal: spriteName = "Icon_SP"; break;
		case SpecialEffect.EffectType.RaidEvent: spriteName = "Icon_EP"; break;
		case SpecialEffect.EffectType.OwnerVsEvent : spriteName = "Icon_Fan"; break;
		default:
			break;
		}
		Sprites["Icon"].spriteName = spriteName;
		
		// For example, Pennant reads the key SPECIAL_EFFECT_DETAIL_Pennant.
		SFLabels["PGM_Text"].Text = Localization.instance["SPECIAL_EFFECT_DETAIL_" + type.ToString()];
	}
}
