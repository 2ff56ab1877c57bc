// What the services' prefabs held (push notification settings, card protection settings), read off the code that uses it.
using UnityEngine;
using PELDETRO.Config.Notification;
using PELDETRO.Config.ProtectCard;

public static partial class BootScene
{
	static partial void RegisterServices()
	{
		// the push notification settings and the card protection settings: each list item's view has an on/off switch
		// (its InitDisp takes the UISwitch among its children and shows nothing without one)
		Resources.RegisterPrefabInit(typeof(View_ListItem_PushNotice), HasASwitch);
		Resources.RegisterPrefabInit(typeof(View_ListItem_ProtectCard), HasASwitch);
		// the push notification settings' decide button (Buttons["Button_Decide"]) sends DidTapDecide to the view
		Resources.RegisterPrefabInit(typeof(View_Config_PushNotification), view =>
		{
			var decide = view.transform.Find("Button_Decide").gameObject.GetComponent<UIButtonMessage>();
			decide.target = view.gameObject;
			decide.functionName = "DidTapDecide";
		});
	}

	/// <summary>A settings list item's switch: a child holding the UISwitch.</summary>
	static void HasASwitch(Component item)
	{
		if (item.GetComponentInChildren<UISwitch>() == null) item.transform.Find("Switch").gameObject.AddComponent<UISwitch>();
	}
}
