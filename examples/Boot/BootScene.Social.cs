// What the social screens' prefabs and scenes held (user page, friends, invite, SNS, secretary wishes): registered
// through the engine stand-in, each read off the code that uses it.
using UnityEngine;

public static partial class BootScene
{
	static partial void RegisterSocial()
	{
		// the user page's and the friend screens' menus: the sliding panel is a child (Init hides the panel, not the menu with its open button)
		Resources.RegisterPrefabChildren("_UserPage/View_UserPageMenu", typeof(UISlideMenu), "SlideMenu");
		Resources.RegisterPrefabChildren("_FriendList/View_FriendListMenu", typeof(UISlideMenu), "SlideMenu");
		// the user page's record: the season history and the career statistics are views of their own, each with its labels
		Resources.RegisterPrefabChildren("_UserPage/Screen_UserPageRecord", typeof(PELDETRO.UserPage.History.View_SeasonHistory), "View_SeasonHistory");
		Resources.RegisterPrefabChildren("_UserPage/Screen_UserPageRecord", typeof(PELDETRO.UserPage.History.View_CareerStatistics), "View_CareerStatistics");
		// the device's SNS sign-in plug-ins (YTSTwitter, YTSFacebook)
		SnsSignInPlugin.Install();
	}
}
