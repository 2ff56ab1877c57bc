// What the prefabs of the cards area (team edit, player list, mixes, items, present box) held that the code needs.
using UnityEngine;

public static partial class BootScene
{
	static partial void RegisterCards()
	{
		// the present box's menu: its sliding panel is a child (View_PresentBoxMenu.Init hides the panel, not the menu with its tabs)
		Resources.RegisterPrefabChildren("_PresentBox/View_PresentBoxMenu", typeof(UISlideMenu), "SlideMenu");
	}
}
