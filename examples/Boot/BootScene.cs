// The start of the program: Unity's part and no more. It builds what the app's first scene ("boot") and the
// "reboot" scene would hold (the scene files are not in the repo), maps the game's server host names to the
// game-server stand-in on this machine, and runs the engine stand-in's frame loop.
using System;
using System.Collections.Generic;
using PELDETRO.Net;
using UnityEngine;
using M = View_ListItem_DockSubMenu.Mode;

public static partial class BootScene
{
	// What each area's prefabs and scenes held (one file each, BootScene.<area>.cs)
	static partial void RegisterLaunch();
	static partial void RegisterHome();
	static partial void RegisterCards();
	static partial void RegisterShop();
	static partial void RegisterModes();
	static partial void RegisterEvents();
	static partial void RegisterSocial();
	static partial void RegisterServices();

	/// <summary>Sends every host that the code names (YTSServerHelper's URLs) to the stand-in at hostAndPort.</summary>
	public static void MapHosts(string hostAndPort)
	{
		HostMap.Clear();
		foreach (YTSServer s in Enum.GetValues(typeof(YTSServer)))
		{
			HostMap.Set(new Uri(s.ToURL()).Host, hostAndPort);
		}
	}

	static void RegisterDockSubMenu(string path, params View_ListItem_DockSubMenu.Mode[] entries)
	{
		Resources.RegisterPrefabScript(path, typeof(View_DockSubMenu));
		Resources.RegisterPrefabValue(path, "ModeItems", entries);
	}

	/// <summary>A dialog's secretary text that sends DidEndSecretaryMessage to the dialog at its end (as the dialogs' prefabs set it).</summary>
	static void TellsWhenRead(UILabelChangeSpeedExtension label, Component dialog)
	{
		label.DidEndFunctionTarget = dialog.gameObject;
		label.DidEndFunctionName = "DidEndSecretaryMessage";
	}

	/// <summary>Creates the GameObjects of the first scene: the app, its managers and the screen anchors.</summary>
	public static GameObject Build()
	{
		Application.RegisterScene("reboot", () => new GameObject("RebootController").AddComponent<RebootController>());
		Application.RegisterScene("TeamEdit", () => { UnityEngine.Object.Instantiate(Resources.Load("_TeamEdit/View_TeamEdit_HUD")); UnityEngine.Object.Instantiate(Resources.Load("_Common/View_BottomFooter")); });
		Application.RegisterScene("PlayerList", () => UnityEngine.Object.Instantiate(Resources.Load("_PlayerList/View_PlayerList_HUD")));
		Application.RegisterScene("userPage", () => { UnityEngine.Object.Instantiate(Resources.Load("_UserPage/View_UserPage_HUD")); UnityEngine.Object.Instantiate(Resources.Load("_UserPage/View_UserPageMenu")); });
		Application.RegisterScene("FriendList", () => { UnityEngine.Object.Instantiate(Resources.Load("_FriendList/View_FriendList_HUD")); UnityEngine.Object.Instantiate(Resources.Load("_FriendList/View_FriendListMenu")); });
		Application.RegisterScene("secretaryWish", () => UnityEngine.Object.Instantiate(Resources.Load("_SecretaryWish/View_SecretaryWish_HUD")));	// the HUD holds its menu
		// a friend list item's button layouts: two buttons, three buttons
		Resources.RegisterPrefabValue("_FriendList/ListItem_FriendList", "Button2Positions", new[] { new Vector3(-90, 0, 0), new Vector3(90, 0, 0) });
		Resources.RegisterPrefabValue("_FriendList/ListItem_FriendList", "Button3Positions", new[] { new Vector3(-180, 0, 0), new Vector3(0, 0, 0), new Vector3(180, 0, 0) });
		// the invite screen's slide menu (its two entries) and HUD (menu button, prize count), which Screen_InviteRoot drives
		Resources.RegisterPrefabChildren("_Invite/View_InviteMenu", typeof(UIButtonMessage), "ListInvite", "ListPrize");
		Resources.RegisterPrefabChildren("_Invite/View_Invite_HUD", typeof(UIButtonMessage), "FriendMenuButton");
		Resources.RegisterPrefabChildren("_Invite/View_Invite_HUD", typeof(UILabel), "PGM_MenuBtnText", "PGM_PrizeNum");
		Resources.RegisterPrefabChildren("_Invite/View_Invite_HUD", typeof(UISprite), "New");
		Application.RegisterScene("shop", () => UnityEngine.Object.Instantiate(Resources.Load("_Shop/View_Shop_HUD")));
		Application.RegisterScene("cardSell", () => UnityEngine.Object.Instantiate(Resources.Load("_CardSell/View_CardSell_HUD")));
		Application.RegisterScene("cardMix", () => UnityEngine.Object.Instantiate(Resources.Load("_CardMix/View_CardMix_HUD")));
		Application.RegisterScene("skillMix", () => UnityEngine.Object.Instantiate(Resources.Load("_SkillMix/View_SkillMix_HUD")));
		Application.RegisterScene("itemList", () => UnityEngine.Object.Instantiate(Resources.Load("_ItemList/View_ItemListMenu")));
		Application.RegisterScene("Mission", () => { UnityEngine.Object.Instantiate(Resources.Load("_Mission/View_Mission_HUD")); UnityEngine.Object.Instantiate(Resources.Load("_Common/View_BottomFooter")); });

		RegisterLaunch();
		RegisterHome();
		RegisterCards();
		RegisterShop();
		RegisterModes();
		RegisterEvents();
		RegisterSocial();
		RegisterServices();

		var camera = new GameObject("UICamera");
		camera.AddComponent<Camera>();
		camera.AddComponent<UICamera>();
		GameObject.DontDestroyOnLoad(camera);
		var anchor = new GameObject("ScreenAnchor") { tag = "ScreenAnchor" };
		anchor.transform.parent = camera.transform;
		var cardAnchor = new GameObject("CardCameraAnchor") { tag = "CardCameraAnchor" };
		cardAnchor.transform.parent = camera.transform;

		// The scene's objects that came from prefabs (not in the repo): blank placeholders holding their scripts.
		Resources.RegisterPrefabScript("_Common/Screen_Loading", typeof(View_NowLoading));
		// the gacha top's list items: each a button to a gacha (box, step-up, scout)
		foreach (var item in new[] { "ListItemGachaTransition_Box", "ListItemGachaTransition_StepUp", "ListItemGachaTransition_Normal" })
			Resources.RegisterPrefabFieldScript(typeof(Screen_GachaTop), item, typeof(View_Listitem_GachaTop_Transition));
		// the scout's banner list centres the banner the player drags to
		Resources.RegisterPrefabFieldScript(typeof(Screen_SpecialScout), "BannerList", typeof(UICenterOnChildEx));
		Resources.RegisterPrefabScript("_Scout/ListItem_ScoutBanner", typeof(View_ListItem_ScoutBanner), typeof(UIListItemInfinityLoop));
		// the box gacha's views add their scripts to the list items and dialogs themselves
		foreach (var script in new[] { typeof(ListItem_BoxGachaScout), typeof(ListItem_BoxGachaCoach), typeof(ListItem_BoxGachaStockList), typeof(ListItem_BoxGachaStockListNew),
			typeof(ListItem_BoxGachaStockBody), typeof(Dialog_BoxGachaConfiguration), typeof(ListItem_BoxGachaChangeStock), typeof(ListItem_BoxGachaChangeStockNew),
			typeof(View_BoxGachaEffect), typeof(View_BoxGachaResult) })
			Resources.RegisterAddedByCode(script);
		Resources.RegisterPrefabScript("_BoxGacha/ListItem_BoxGachaStockHeadNew", typeof(ListItem_BoxGachaStockHeadBase));
		// a gacha lineup's row: an icon (and its flash's anchor) per rarity the card comes in, hidden until shown
		foreach (var field in new[] { "RaritySprites", "EffectAnchors" })
			Resources.RegisterPrefabArray(typeof(View_ListItem_GachaLineup), field, System.Enum.GetValues(typeof(PELDETRO.CardRarity)).Length,
				(o, i) => (o is Component c ? c.gameObject : (GameObject)o).SetActive(false));
		// card mix: the base card selection of each mode (the callers ask for their abstract base)
		Resources.RegisterPrefabScript("_CardMix/Screen_CardMixSelectBase", typeof(Screen_CardMixSelectBase_Normal));
		Resources.RegisterPrefabScript("_CardMix/Screen_CardMixSelectBaseLimit", typeof(Screen_CardMixSelectBase_Limit));
		Resources.RegisterPrefabScript("_CardMix/Screen_CardMixSelectBaseSpecial", typeof(Screen_CardMixSelectBase_Special));
		// the mix effect: an anchor for each of up to 10 material cards around the base card
		Resources.RegisterPrefabArray(typeof(Screen_CardEffect), "CardAnchors", 10);
		// the item list's menu: its sliding panel is a child (Init hides the panel, not the menu)
		Resources.RegisterPrefabChildren("_ItemList/View_ItemListMenu", typeof(UISlideMenu), "SlideMenu");
		// the banner strip: Screen_Banner.Open adds it to the anchor once (it checks that none is there yet)
		Resources.RegisterAddedByCode(typeof(Screen_Banner));
		Resources.RegisterPrefabScript("_OptionConfig/Dialog_OptionSound", typeof(Screen_ConfigSound));
		// my page's pennant view: a flag and its animation per pennant class (Rookie, Normal, Premiere)
		Resources.RegisterPrefabArray(typeof(View_Mypage_Pennant), "RankFlagArray", 3);
		Resources.RegisterPrefabArray(typeof(View_Mypage_Pennant), "RankFlagAnimArray", 3);
		// the pennant match list's item prefabs, each with its view
		Resources.RegisterPrefabFieldScript(typeof(Screen_Pennant_MatchList), "NormalGameListItem", typeof(View_ListItem_PennantMatchList_Normal));
		Resources.RegisterPrefabFieldScript(typeof(Screen_Pennant_MatchList), "EventGameListItem", typeof(View_ListItem_PennantMatchList_Event));
		// team edit: a player view per position (fielders: Catcher.. StartingPitcher1, pitchers: StartingPitcher1.. Closer), a line per batting order
		Resources.RegisterPrefabArray(typeof(Screen_TeamEditFielder), "FielderItems", 14, (o, i) => ((View_TeamEdit_Player)o).Position = (PELDETRO.TeamSet.Position)(i + 1));
		Resources.RegisterPrefabArray(typeof(Screen_TeamEditPitcher), "PitcherItems", 12, (o, i) => ((View_TeamEdit_Player)o).Position = (PELDETRO.TeamSet.Position)(i + 14));
		// the user page's orders: one script, the team edit screens' player views (fielders: Catcher.. StartingPitcher1, pitchers: StartingPitcher1.. Closer)
		Resources.RegisterPrefabScript("_UserPage/Screen_TeamInfoPitcher", typeof(Screen_TeamInfoFielder));
		Resources.RegisterPrefabArray("_UserPage/Screen_TeamInfoFielder", typeof(Screen_TeamInfoFielder), "FielderItems", 14, (o, i) => ((View_TeamEdit_Player)o).Position = (PELDETRO.TeamSet.Position)(i + 1));
		Resources.RegisterPrefabArray("_UserPage/Screen_TeamInfoPitcher", typeof(Screen_TeamInfoFielder), "FielderItems", 12, (o, i) => ((View_TeamEdit_Player)o).Position = (PELDETRO.TeamSet.Position)(i + 14));
		Resources.RegisterPrefabArray(typeof(Screen_TeamEditBatter), "ListItems", 9, (o, i) => ((View_TeamEdit_BatterListItem)o).OrderNumber = i);
		Resources.RegisterPrefabArray(typeof(View_TeamEdit_BatterLine), "LinePoints", 9);
		Resources.RegisterPrefabArray(typeof(View_TeamEdit_BatterLine), "PointAnchorX", 3);
		Resources.RegisterPrefabArray(typeof(View_TeamEdit_BatterLine), "PointAnchorY", 2);
		// team edit analysis: the radar diagram's mesh, a vertex per analysed parameter and the centre
		Resources.RegisterPrefabInit(typeof(Screen_TeamEditAnalyze), c => ((Screen_TeamEditAnalyze)c).DiagramMesh.mesh.vertices =
			new Vector3[Enum.GetValues(typeof(PELDETRO.TeamEdit.AnalysisParams)).Length + 1]);
		// the secretary's advice: a radar diagram each for the own team and the rival (a vertex per analysed parameter and the centre),
		// a highlight anchor per parameter
		Resources.RegisterPrefabArray(typeof(Screen_SecretaryAdvice), "DiagramMesh", 2, (o, i) => ((MeshFilter)o).mesh.vertices =
			new Vector3[Enum.GetValues(typeof(PELDETRO.SecretaryAdvice.AnalysisParams)).Length + 1]);
		Resources.RegisterPrefabArray(typeof(Screen_SecretaryAdvice), "EffectAnchor", Enum.GetValues(typeof(PELDETRO.SecretaryAdvice.AnalysisParams)).Length);
		// every secretary text of the prefabs (the advice's, the dialogs', the tutorial's ...): three lines of twenty characters a page
		Resources.RegisterPrefabInit(typeof(UILabelChangeSpeedExtension), c =>
		{
			var message = (UILabelChangeSpeedExtension)c;
			message.MaxLineCount = 3;
			message.MaxLineTextLength = 20;
			message.PlayAutomatically = message.name == "LevelUpMessage";
		});
		// the team's level-up screen: its secretary text plays by itself as it opens (the tutorial's level-up waits for its end)
		Resources.RegisterPrefabChildren("_Mission/Screen_MissionLevelUp", typeof(UILabelChangeSpeedExtension), "LevelUpMessage");
		// my page's result announcements: the secretary's text tells its dialog when it has been read
		Resources.RegisterPrefabInit(typeof(Dialog_AnnounceRankingResult), c => TellsWhenRead(((Dialog_AnnounceRankingResult)c).SecretaryLabel, c));
		Resources.RegisterPrefabInit(typeof(Dialog_AnnounceLeagueRankingResult), c => TellsWhenRead(((Dialog_AnnounceLeagueRankingResult)c).SecretaryTextLabel, c));
		Resources.RegisterPrefabInit(typeof(Dialog_AnnounceWorkoutRankingResult), c => TellsWhenRead(((Dialog_AnnounceWorkoutRankingResult)c).SecretaryLabel, c));
		// the back of a card's detail: a tab button each for ability, skill 1, skill 2 and profile
		Resources.RegisterPrefabArray(typeof(View_CardDetailBack), "TabButtons", 4);
		// the account forms' input labels (mail address, passwords, birthday)
		Resources.RegisterPrefabChildren("_OptionConfig/_MainLogin/ListItem_MainLoginRegist", typeof(UISysFontLabel),
			"PGM_MailAdress", "PGM_Password1", "PGM_Password2", "PGM_Year", "PGM_Month", "PGM_Day");
		Resources.RegisterPrefabChildren("_OptionConfig/Dialog_PasswordChange", typeof(UISysFontLabel), "PGM_MailAdress", "PGM_Password_New1", "PGM_Password_New2");
		Resources.RegisterPrefabChildren("_OptionConfig/Dialog_MailAddressChange", typeof(UISysFontLabel),
			"PGM_MailAdress", "PGM_MailAdress_New1", "PGM_MailAdress_New2", "PGM_Password");
		// the game's scoreboard (raid, owner versus, pennant): its HUD and menu views are children of the prefab
		Resources.RegisterPrefabChildren("_Pennant/View_ScoreBoard_ResultHUD", typeof(View_ScoreBoard_HUD), "View_ScoreBoard_HUD");
		Resources.RegisterPrefabChildren("_Pennant/View_ScoreBoard_ResultHUD", typeof(View_ScoreBoardMenu), "View_ScoreBoardMenu");
		Resources.RegisterPrefabArray(typeof(Screen_ScoreBoard_Result), "WinLoseIcons", 2);	// the win/lose mark of the top and bottom team
		Resources.RegisterPrefabArray(typeof(View_RaidScore), "WinLoseIcon", 1);	// the raid scoreboard's result mark
		Resources.RegisterAddedByCode(typeof(Screen_Quiz));	// QuizSController adds it to the quiz prefab itself
		// the workout: an anchor per training card, and the five state panels (complete, entered, not entered, and their late forms)
		Resources.RegisterPrefabArray(typeof(PELDETRO.OwnerVersus.Workout.View_ListItem_OwnerVersusWorkout), "PlayerAnchorArray", 3);
		Resources.RegisterPrefabArray(typeof(PELDETRO.OwnerVersus.Workout.View_ListItem_OwnerVersusWorkout), "StateSprites", 5);
		// the owner-versus result: a button per game (its number in its name) that opens the game's detail
		Resources.RegisterPrefabInit(typeof(Screen_OwnerVersusResult), c =>
		{
			for (int i = 1; i <= 5; i++)
			{
				var button = new GameObject("GameDetailButton" + i).AddComponent<UIButtonMessage>();
				button.transform.parent = ((Screen_OwnerVersusResult)c).ViewAnchor.transform;
				button.target = c.gameObject;
				button.functionName = "DidTapReconfirmGame";
			}
		});
		// the dock's sub-menus and their entries (grouped as View_ListItem_DockSubMenu.Mode's comments group them)
		RegisterDockSubMenu("_Common/View_DockPlayerMenu", M.TeamEdit, M.CardMix, M.CardMixLimit, M.SkillExpand, M.SkillGrant, M.SkillUp, M.Burst, M.CardSell, M.PlayerList);
		RegisterDockSubMenu("_Common/View_DockMissionMenu", M.Mission, M.Raid, M.Pennant, M.Owner, M.SecretaryWish, M.Hometown);
		RegisterDockSubMenu("_Common/View_DockEtcMenu", M.Notice, M.UserPage, M.Shop, M.ItemList, M.Friend, M.PresentBox, M.Config, M.Help, M.SNS);
		var dock = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("_Common/Dock"));
		dock.transform.parent = anchor.transform;

		var app = new GameObject("YTSApp");
		app.AddComponent<YTSScreenNavigator>();
		app.AddComponent<YTSNetManager>();
		app.AddComponent<YTSSoundControl>();
		app.AddComponent<YTSNotification>();
		app.AddComponent<PELDETRO.Notification.YTSLocalNotification>();
		app.AddComponent<StoreKitEventListenerCreater>();
		var cards = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("CardAssetManager"));
		cards.transform.parent = app.transform;
		app.AddComponent<YTSApp>().IsLaunchFromBoot = true;

		new GameObject("BootController").AddComponent<BootController>();
		return app;
	}
}
