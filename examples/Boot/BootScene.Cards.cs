// What the prefabs of the cards area (team edit, player list, mixes, items, present box) held that the code needs.
using UnityEngine;

public static partial class BootScene
{
	static partial void RegisterCards()
	{
		// the present box's menu: its sliding panel is a child (View_PresentBoxMenu.Init hides the panel, not the menu with its tabs)
		Resources.RegisterPrefabChildren("_PresentBox/View_PresentBoxMenu", typeof(UISlideMenu), "SlideMenu");
		// the item list's "no item" text sits on a panel of its own, which Screen_ItemList hides (not the list's panel)
		Resources.RegisterPrefabChildren("_ItemList/Screen_Itemlist", typeof(UIPanel), "NoItemText");
	}
}
