using UnityEngine;
using PELDETRO;

/// <summary>
/// 枚数が１１枚以上の時の物品を獲得リスト
/// </summary>
public class ListItem_BoxGachaGetItemEleven : MCView
{
	protected override void OnDestroy ()
	{
		base.OnDestroy ();
	}

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="itemID">Item ID.</param>
	/// <param name="itemCount">Item count.</param>
	public void Init(int itemID, int itemCount)
	{
		InitInternalLabel ();
		// Sprites are not initialized here because only Labels and Buttons are used.
		InitInternalButton ();
		
		var item = new Item (itemID, itemCount);
		Labels ["PGM_Name"].text = item.Name;
		Labels ["PGM_Info"].text = item.Description;
		
		// Each Init call adds another View_ListItem_ItemInfo to this object.
		var view = gameObject.AddComponent<View_ListItem_ItemInfo> ();
		view.Init (item);
	}
}
