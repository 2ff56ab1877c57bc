// What the prefabs and scenes of the launch held (title, login, account forms, start edit, tutorial), read off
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
			// DestroyImmediate does not null the field. It is cleared next so the title sees no
			// web view until WebViewOpen makes one.
			if (title.WebViewObject != null) Object.DestroyImmediate(title.WebViewObject.gameObject);
			title.WebViewObject = null;
		});
		// the ban's dialog: its message, into which the ban's term goes
		Resources.RegisterPrefabInit(typeof(Dialog_Ban), c => c.transform.Find("PGM_Message").gameObject.AddComponent<UILabel>().text =
			"このアカウントは{0}ご利用いただけません。");
		// "I have an ID": the login form's input labels (mail address, password)
		Resources.RegisterPrefabChildren("_Common/Screen_Login", typeof(UISysFontLabel), "PGM_MailAdress", "PGM_Password");
		// the start edit's card get: the new team's 25 players (TeamSet.POSITION_LENGTH) in five lines of five, each a card
		// view with its name label and the name's background
		Resources.RegisterPrefabArray(typeof(Screen_StartEdit_CardGet), "OneLinePlayers", 5, (o, i) =>
		{
			// Five lines of five make the 25 players. Each line needs children
			// View_StartEdit_Player1 to View_StartEdit_Player5.
			var line = ((Component)o).transform;
			for (int n = 1; n <= 5; n++)
			{
				var player = line.Find("View_StartEdit_Player" + n);
				player.Find("PGM_PlayerName").gameObject.AddComponent<UILabel>();
				player.Find("NameBg").gameObject.AddComponent<UISprite>();
				player.gameObject.AddComponent<View_StartEdit_Player>();
			}
		});
		// the config's registration data: per field (EditPlayerInfoType) a mask shown once it is changed, and its state's label
		Resources.RegisterPrefabArray(typeof(View_Config_DataChange), "MaskArray", System.Enum.GetValues(typeof(EditPlayerInfoType)).Length,
			(o, i) => ((GameObject)o).SetActive(false));
		// This runs alongside the MaskArray registration above, which sizes the masks by the same
		// enum.
		Resources.RegisterPrefabInit(typeof(View_Config_DataChange), c =>
		{
			// The labels are numbered from 01 with two digits, one per EditPlayerInfoType value.
			// With three values they are PGM_text01, PGM_text02 and PGM_text03.
			for (int i = 1; i <= System.Enum.GetValues(typeof(EditPlayerInfoType)).Length; i++)
				c.transform.Find(string.Format("PGM_text{0:D2}", i)).gameObject.AddComponent<UILabel>();
		});
		// the tutorial's views: the button of the first guide's "next"
		Resources.RegisterPrefabChildren("_Tutorial/1/View_Tutorial1122", typeof(UIButtonMessage), "Button");
		// the card mix's effect in the tutorial: its animation plays by itself (the code waits for its end)
		Resources.RegisterPrefabScript("_Tutorial/5/View_Tutorial531", typeof(PlaysAutomatically));
		// my page's icons: each a button of its own inside the list item (the tutorial leaves only the one it points at tappable)
		foreach (PELDETRO.MyPage.MyPageIconType type in System.Enum.GetValues(typeof(PELDETRO.MyPage.MyPageIconType)))
			Resources.RegisterPrefabChildren("_Mypage/_BottomIcon/ListItem_MypageIcon_" + type, typeof(UIButtonMessageOnDragPanel), "Button");
		// my page's icon list scrolls in its draggable panel (the list's parent in the prefab, the screen's root here)
		Resources.RegisterPrefabScript("_Mypage/Screen_MypageMain", typeof(Screen_MyPage), typeof(UIDraggablePanel));
	}

	/// <summary>A prefab whose Animation plays automatically (Animation.playAutomatically): its clip plays as it appears.</summary>
	sealed class PlaysAutomatically : MonoBehaviour
	{
		/// <summary>
		/// Plays on Awake, so the clip starts as the object appears. An object without an Animation
		/// throws here.
		/// </summary>
		void Awake() => GetComponent<Animation>().Play();
	}
}
