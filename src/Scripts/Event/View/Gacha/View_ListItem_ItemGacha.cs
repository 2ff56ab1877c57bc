/*
 * Reel row for one prize. It stores the Item that Dialog_ItemGacha searches when it computes where
 * to stop, and it shows either a fixed secret-scout icon or a View_ListItem_ItemInfo added at
 * runtime.
 */
using PELDETRO;
using UnityEngine;

public class View_ListItem_ItemGacha : MCView {
	
	public Item Item { get; private set; }

	protected override void OnDestroy(){
		base.OnDestroy();
	}

	public void Init(Item item, bool isSpecial)
	{
		Item = item;
		InitInternalLabel();
		InitInternalSprite();

		if (item.UseType == ItemUseType.SecretScout) {
			InitForSecretScout(item);
		} else {
			var infoView = gameObject.AddComponent<View_ListItem_ItemInfo>();
			infoView.Init(item);
		}

		// For example, a count of 3 shows as "x3".
		Labels["PGM_num"].text = "x" + item.Count.ToString();
		// Picks the reel background variant, either ItemGacha_Reel_Special or
		// ItemGacha_Reel_Normal.
		Sprites["Reel"].spriteName = "ItemGacha_Reel_"+(isSpecial ? "Special" : "Normal");
	}

	private void InitForSecretScout(Item item) {
		Sprites["ItemIcon"].spriteName = Item.GetSpriteName(1073741824);
	}
}
