/*
 * Shows the name sprite of the won item, after mapping a range of item IDs to one shared ID.
 */
using PELDETRO;
using UnityEngine;

public class View_ItemGacha_GetEffect : MCView {

	protected override void OnDestroy(){
		base.OnDestroy();
	}

	public void Init(Item item){
		InitInternalSprite();
		int itemID = CheckSecretScoutID(item.ID);
		Sprites["ItemName"].spriteName = Item.GetSpriteName(itemID);
		// Resizes the sprite to the native size of the chosen sprite.
		Sprites["ItemName"].MakePixelPerfect();
	}

	private int CheckSecretScoutID(int itemID){
		// These two IDs keep their own sprite. Any other ID from 1073741824 to 1073741879
		// inclusive collapses to 1073741824, for example 1073741900 becomes 1073741824.
		if(itemID == 1073741828 || itemID == 1073741829)
		{
			return itemID;
		}else if (1073741824 <= itemID && itemID <= 1342177279) {
			itemID = 1073741824;
		}
		
		return itemID;
	}
}
