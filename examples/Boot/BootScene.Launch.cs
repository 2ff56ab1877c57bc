// What the prefabs and scenes of the launch held (J01-J08: title, login, account forms, start edit, tutorial), read off
// the code that uses them.
using UnityEngine;

public static partial class BootScene
{
	static partial void RegisterLaunch()
	{
		// the title: its web view is the one that WebViewOpen makes (the prefab's field is empty until then)
		Resources.RegisterPrefabInit(typeof(Screen_Title), c =>
		{
			var title = (Screen_Title)c;
			if (title.WebViewObject != null) Object.DestroyImmediate(title.WebViewObject.gameObject);
			title.WebViewObject = null;
		});
		// "I have an ID": the login form's input labels (mail address, password)
		Resources.RegisterPrefabChildren("_Common/Screen_Login", typeof(UISysFontLabel), "PGM_MailAdress", "PGM_Password");
		// the start edit's card get: the new team's 25 players (TeamSet.POSITION_LENGTH) in five lines of five, each a card
		// view with its name label and the name's background
		Resources.RegisterPrefabArray(typeof(Screen_StartEdit_CardGet), "OneLinePlayers", 5, (o, i) =>
		{
			var line = ((Component)o).transform;
			for (int n = 1; n <= 5; n++)
			{
				var player = line.Find("View_StartEdit_Player" + n);
				player.Find("PGM_PlayerName").gameObject.AddComponent<UILabel>();
				player.Find("NameBg").gameObject.AddComponent<UISprite>();
				player.gameObject.AddComponent<View_StartEdit_Player>();
			}
		});
		// my page's icon list scrolls in its draggable panel (the list's parent in the prefab, the screen's root here)
		Resources.RegisterPrefabScript("_Mypage/Screen_MypageMain", typeof(Screen_MyPage), typeof(UIDraggablePanel));
	}
}
