// Team edit, player list, card sell, card mix, skill mix, item list & use, present box.
extern alias GS;
using System;
using System.Linq;
using PELDETRO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class CardItemTests
	{
		/// <summary>Opens a dock tab's sub-menu (DidTapPlayer, DidTapEtc) and taps its entry that reads label.</summary>
		static void TapDock(GameHost game, string tab, string label)
		{
			// UserInput.Tap is retried on every step until it succeeds; a failure message carries
			// the screen dump.
			Assert.True(game.RunUntil(() => UserInput.Tap("Dock(Clone)", tab)), "the dock\n" + game.Screen);	// once my page lets it be tapped
			// Dock entries are addressed by their label in brackets, as in ListItemPrefab[売却].
			Assert.True(game.RunUntil(() => UserInput.Find("ListItemPrefab[" + label + "]") != null), "dock entry " + label + "\n" + game.Screen);
			game.Tap("ListItemPrefab[" + label + "]", "DidTap");
		}

		/// <summary>A tap on a view's button, which sends its handler to the view: refused (the test fails) when the button is off.</summary>
		static void TapButton(Component view, string button, string handler)
		{
			// The named UIButton is searched among inactive children too; when none matches, the
			// view's own object is checked instead.
			var go = view.GetComponentsInChildren<UIButton>(true).FirstOrDefault(b => b.gameObject.name == button)?.gameObject ?? view.gameObject;
			Assert.True(UICamera.ColliderOn(go), button + " of " + view.name + " is off");
			// The handler goes to the view itself by SendMessage, so the button's own tap wiring
			// is bypassed once its collider is found on.
			view.SendMessage(handler);
		}

		/// <summary>
		/// Returns the first active object of type T, or null while none exists, which is what the
		/// RunUntil conditions below rely on.
		/// </summary>
		static T Find<T>() where T : Component => UnityEngine.Object.FindObjectOfType(typeof(T)) as T;

		/// <summary>The screen T once its card list is up.</summary>
		static T Listed<T>() where T : Component
		{
			var screen = Find<T>();
			// Null until the screen holds at least one player list item, so waiting on Listed
			// waits for the list and not only for the screen.
			return screen != null && screen.GetComponentInChildren<View_ListItem_Player_Base>() != null ? screen : null;
		}

		/// <summary>Taps the list item of the card with that index on a screen (NGUI sends OnClick to the tapped object),
		/// turning the list's pages (10 a page) until it shows.</summary>
		static void TapCard(GameHost game, Component screen, int index)
		{
			// Item is queried again on every call because turning a page rebuilds the list items.
			View_ListItem_Player_Base Item() => screen.GetComponentsInChildren<View_ListItem_Player_Base>()
				.FirstOrDefault(i => i.Player != null && i.Player.Index == index);
			// Each round waits up to 30 steps for the card; if it is not shown and a page-skip
			// view exists, DidTapNext turns the page. After at most five turns, cards up to the
			// sixth page can be reached.
			for (int page = 0; !game.RunUntil(() => Item() != null, 30) && Find<View_ListItem_PageSkip>() != null && page < 5; page++)
				Find<View_ListItem_PageSkip>().SendMessage("DidTapNext");
			Assert.True(Item() != null, "card " + index + " not listed");
			// NGUI would send OnClick to a tapped object, so sending it to the item's GameObject
			// stands in for the tap.
			Item().gameObject.SendMessage("OnClick");
		}

		/// <summary>Taps an effect screen (DidTap: the first tap skips its animation, the next closes it) until it is gone.</summary>
		static void TapAway<T>(GameHost game) where T : Component
		{
			// There are at most five taps, and each waits up to 30 steps for the screen to go; a
			// screen that outlasts them is simply left.
			for (int i = 0; i < 5 && Find<T>() != null; i++)
			{
				Find<T>().SendMessage("DidTap");
				game.RunUntil(() => Find<T>() == null, 30);
			}
		}

		/// <summary>The text a view's label of that name shows (null when none is drawn).</summary>
		static string Label(Component view, string name) =>
			view.GetComponentsInChildren<UILabel>(true).FirstOrDefault(l => l.gameObject.name == name && l.isVisible)?.text;

		[Fact]
		public void SellingACardPaysItsPriceAndTakesItFromTheTeam()
		{
			using (var game = new GameHost())
			{
				game.LoginToMyPage();
				TapDock(game, "DidTapPlayer", "売却");
				Assert.True(game.RunUntil(() => Listed<Screen_CardSellSelectCard>() != null), game.Screen);
				// Card 13 is selected, then selling goes through the select screen and the confirm
				// screen, each with its own DidTapSell.
				TapCard(game, Find<Screen_CardSellSelectCard>(), 13);
				Find<Screen_CardSellSelectCard>().SendMessage("DidTapSell");
				Assert.True(game.RunUntil(() => Find<Screen_CardSellConfirm>() != null));
				// The confirm screen shows the price that the finish dialog then adds: 5000 YP
				// held + 110 = 5110.
				Assert.Equal("110YP", Label(Find<Screen_CardSellConfirm>(), "PGM_Price"));
				Find<Screen_CardSellConfirm>().SendMessage("DidTapSell");
				Assert.True(game.RunUntil(() => Find<Dialog_CardSellFinish>() != null));
				Assert.Equal("5110YP", Label(Find<Dialog_CardSellFinish>(), "PGM_YP_After"));
				// The card must be gone both from the server's world and from the client's cached
				// card list.
				Assert.Null(game.Server.World.Card(13));
				Assert.DoesNotContain(YTSApp.SharedInstance.MyUser.CardList.List, c => c.Index == 13);
			}
		}

		/// <summary>Card mix from my page: base card 4, material card 13, up to the confirmation.</summary>
		static void MixToConfirm(GameHost game)
		{
			game.LoginToMyPage();
			TapDock(game, "DidTapPlayer", "合成");
			Assert.True(game.RunUntil(() => Listed<Screen_CardMixSelectBase>() != null), game.Screen);
			TapCard(game, Find<Screen_CardMixSelectBase>(), 4);
			Assert.True(game.RunUntil(() => Listed<Screen_CardMixSelectSubNormal>() != null), game.Screen);
			TapCard(game, Find<Screen_CardMixSelectSubNormal>(), 13);
			// DidTapMix on the material screen opens the confirmation; the mix itself is sent only
			// from the confirm screen.
			Find<Screen_CardMixSelectSubNormal>().SendMessage("DidTapMix");
			Assert.True(game.RunUntil(() => Find<Screen_CardMixConfirmCards>() != null));
		}

		[Fact]
		public void MixingAMaterialCardLevelsTheBaseCardUp()
		{
			using (var game = new GameHost())
			{
				MixToConfirm(game);
				// The confirmation shows a cost of 10, and the server's YP afterwards is 5000 − 10
				// = 4990.
				Assert.Equal("10", Label(Find<Screen_CardMixConfirmCards>(), "PGM_Data1"));
				Find<Screen_CardMixConfirmCards>().SendMessage("DidTapMix");
				// The wait needs both the effect screen and "Level: 2" in the dump, so the level
				// is checked before the effect is tapped away.
				Assert.True(game.RunUntil(() => Find<Screen_MixEffectResultCardMixNormal>() != null && game.Screen.Contains("Level: 2")), game.Screen);
				TapAway<Screen_MixEffectResultCardMixNormal>(game);
				Assert.True(game.RunUntil(() => Find<Screen_CardMixResult>() != null), game.Screen);
				Assert.Equal("2", Label(Find<Screen_CardMixResult>(), "PGM_Level_B"));
				Assert.Null(game.Server.World.Card(13));
				Assert.Equal(4990, game.Server.World.Player.Yp);
			}
		}

		#region team edit
		/// <summary>Opens the team edit menu and taps one of its entries.</summary>
		static void TeamEditMenu(GameHost game, string handler)
		{
			game.RunUntil(() => false, 60);		// the menu slides
			// After the slide, the menu is opened with DidTapMenu only if it is not already shown,
			// then the game runs another 60 steps.
			if (UserInput.Find("View_TeamEdit_HUD(Clone)/Menu") == null)
			{
				game.Tap("View_TeamEdit_HUD(Clone)", "DidTapMenu");
				game.RunUntil(() => false, 60);
			}
			// The entry's handler is tapped on Menu, retried until the tap takes.
			Assert.True(game.RunUntil(() => UserInput.Tap("Menu", handler)), "menu " + handler + "\n" + game.Screen);
		}

		[Fact]
		public void AHawksPlayerJoiningTheBattingOrderBringsTheRedTeamColourAndTheAnalysisSpeaks()
		{
			using (var game = new GameHost())
			{
				game.LoginToMyPage();
				TapDock(game, "DidTapPlayer", "チーム編成");
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_PlayerName: 吉田　一輝")), game.Screen);
				// the analysis' first words (Tm_advice_analyze_list): the team's power and its team colours
				string Analysis(int colors) => "総合戦力は7646、発動中のチームカラーは" + colors + "つです。項目をタップすると詳しく分析しますね。";
				TeamEditMenu(game, "DidTapAnalysis");
				// Before the change the analysis must count zero team colours.
				Assert.True(game.RunUntil(() => Find<Screen_TeamEditAnalyze>() != null && Label(Find<Screen_TeamEditAnalyze>(), "PGM_Message")?.Replace("\n", "") == Analysis(0)), game.Screen);
				TeamEditMenu(game, "DidTapTeamColor");
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_ColorNum: 0")), game.Screen);	// nine batters of nine teams

				// 林 (Hawks, on the bench) for the designated hitter: with the catcher 佐藤, two Hawks bat
				TeamEditMenu(game, "DidTapFielder");
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_PlayerName: 吉田　一輝")), game.Screen);
				game.RunUntil(() => false, 30);
				// Pressing the FielderItems8 slot starts a change of that position.
				game.Tap("FielderItems8", "DidPress");
				Assert.True(game.RunUntil(() => UserInput.Tap("Dialog_TeamEdit_ChangeConfirm(Clone)", "DidTapChange")), game.Screen);
				// The replacement is picked from TargetPlayerList by the name in brackets once its
				// item exists.
				Assert.True(game.RunUntil(() => UserInput.Find("TargetPlayerList/ListItem_Player(Clone)[林]") != null), game.Screen);
				game.Tap("TargetPlayerList/ListItem_Player(Clone)[林]", "OnClick");
				Assert.True(game.RunUntil(() => UserInput.Tap("Dialog_TeamEdit_ChangeCheck", "DidTapYes")), game.Screen);
				game.RunUntil(() => false, 30);
				// Deciding saves the order, and the team colour that comes into effect opens its
				// dialog.
				TeamEditMenu(game, "DidTapDecide");
				Assert.True(game.RunUntil(() => UserInput.Find("Dialog_Invoke_TeamColor(Clone)") != null), game.Screen);
				// The server's card 17 already has its first order set before the dialog is
				// closed.
				Assert.Equal(9, game.Server.World.Card(17).Orders[0]);
				game.Tap("Dialog_Invoke_TeamColor(Clone)", "DidTapClose");
				TeamEditMenu(game, "DidTapTeamColor");
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_ColorNum: 1")), game.Screen);
				Assert.Contains("PGM_Name: レッド", game.Screen);
				// The percentage is the share of the team colour among the batters, rounded down:
				// 2 of 9 is 22.2%, shown as 22%.
				Assert.Contains("PGM_Percent: 22%", game.Screen);		// 2 of the 9 batters
				TeamEditMenu(game, "DidTapAnalysis");
				// After the change the analysis must count one team colour.
				Assert.True(game.RunUntil(() => Find<Screen_TeamEditAnalyze>() != null && Label(Find<Screen_TeamEditAnalyze>(), "PGM_Message")?.Replace("\n", "") == Analysis(1)), game.Screen);
			}
		}
		#endregion

		#region player list
		[Fact]
		public void ProtectingOrStoringACardChangesThatCardAlone()
		{
			using (var game = new GameHost())
			{
				game.LoginToMyPage();
				TapDock(game, "DidTapPlayer", "保有カード");
				var cards = YTSApp.SharedInstance.MyUser.CardList;
				// MyPageTeamTests.OpenOptions opens card 2's options; TapButton fails if its
				// ProtectButton's collider is off.
				TapButton(MyPageTeamTests.OpenOptions(game, 2), "ProtectButton", "DidTapProtect");
				// The server's flag is waited for first, then the client's cached card.
				Assert.True(game.RunUntil(() => game.Server.World.Card(2).Protected == 1), game.Screen);
				Assert.True(game.RunUntil(() => cards.List.First(c => c.Index == 2).IsProtected));
				Assert.Equal(new[] { 1, 2 }, cards.List.Where(c => c.IsProtected).Select(c => c.Index).OrderBy(i => i));	// card 1 was protected before

				TapButton(MyPageTeamTests.OpenOptions(game, 12), "StoreButton", "DidTapWarehouse");
				Assert.True(game.RunUntil(() => game.Server.World.Card(12).Put == 1), game.Screen);
				// Card 12's list item must disappear while card 13's stays, so the list was
				// rebuilt and not emptied.
				Assert.True(game.RunUntil(() => MyPageTeamTests.ListItemOf(12) == null && MyPageTeamTests.ListItemOf(13) != null), game.Screen);
				Assert.Equal(new[] { 12 }, cards.ListOfWarehouse.Select(c => c.Index));
				// The client's list holds every server card but the stored one.
				Assert.Equal(game.Server.World.Cards.Count - 1, cards.List.Length);
			}
		}
		#endregion

		#region item use
		/// <summary>The item list's entry of an item, by the name it shows.</summary>
		static View_ListItem_ItemUse ItemEntry(string name) => UnityEngine.Object.FindObjectsOfType(typeof(View_ListItem_ItemUse)).Cast<View_ListItem_ItemUse>()
			.FirstOrDefault(v => Label(v, "PGM_nameText") == name);

		[Fact]
		public void AStaminaDrinkWithUsesLeftFillsTheActionPointsAndCountsTheDaysUsesDown()
		{
			using (var game = new GameHost())
			{
				game.LoginToMyPage();
				PlayAnInning(game);			// a mission inning spends 5 of the 30 action points
				// Before any use, the drink's message shows 0 of 1 uses for the day.
				Assert.Equal("本日の使用回数(0/1)", DrinkMessage(game));
				TapButton(ItemEntry("スタミナドリンク"), "UseButton", "DidTapUse");
				Assert.True(game.RunUntil(() => Find<Screen_ItemUse>() != null));
				// The preview shows the action points after use, 30, which is the maximum.
				Assert.Equal("30", Label(Find<Screen_ItemUse>(), "PGM_EffectAfter"));
				Find<Screen_ItemUse>().SendMessage("DidTapUse");
				Assert.True(game.RunUntil(() => Find<Dialog_ItemUseResult>() != null), game.Screen);
				// The server's count drops from three to two: one drink was spent.
				Assert.Equal(2, game.Server.World.Item(10).Count);
				Assert.Equal(30, game.Server.World.Player.ActionPoint);
				Find<Dialog_ItemUseResult>().SendMessage("DidTapClose");
				// back in the list: the day's one use made; with the action points full the drink can't be used now
				Assert.True(game.RunUntil(() => Find<Dialog_ItemUseResult>() == null && ItemEntry("スタミナドリンク") != null
					&& Label(ItemEntry("スタミナドリンク"), "PGM_numText") == "2"), game.Screen);
				Assert.Equal(1, YTSApp.SharedInstance.MyUser.ItemList.List.First(i => i.ID == 10).TodayUseCount);
				Assert.Equal("現在使用できません", Label(ItemEntry("スタミナドリンク"), "PGM_message"));
				// With the day's use made, the entry's use button has its collider off.
				Assert.False(UICamera.ColliderOn(UseButton(ItemEntry("スタミナドリンク"))));
				// a scout ticket is drawn in its scout: used here, the server refuses it (CMD_ITEM_CHECK) and it stays
				TapButton(ItemEntry("ゴールドチケット"), "UseButton", "DidTapUse");
				Assert.True(game.RunUntil(() => Find<Screen_ItemUse>() != null));
				Find<Screen_ItemUse>().SendMessage("DidTapUse");
				// The refusal arrives as an error message in the dump, and the ticket count on the
				// server stays at 2.
				Assert.True(game.RunUntil(() => game.Screen.Contains("Message: このアイテムはここでは使用できません。")), game.Screen);
				Assert.Equal(2, game.Server.World.Item(101).Count);
				// The error dialog is closed first, then the item-use screen.
				game.Tap("Dialog_SystemError(Clone)", "DidTap");
				game.Tap("Screen_ItemUse", "DidTapClose");
				// the medal leads to the medal shop; the coach is not an item to use but the coach tab's, to the card mix
				Assert.True(ItemEntry("コーチ") == null, game.Screen);
				Assert.Equal("メダルショップへ", Label(ItemEntry("メダル"), "PGM_ButtonText"));
				TapButton(ItemEntry("メダル"), "UseButton", "DidTapMedalShop");
				// The medal's button leads to the medal shop, which lists the coach.
				Assert.True(game.RunUntil(() => UserInput.Find("MedalShopListPrefab[コーチ]") != null), game.Screen);
				TapDock(game, "DidTapEtc", "アイテム");
				// The item list's menu is opened by its bracketed title, retried until the tap
				// takes.
				Assert.True(game.RunUntil(() => UserInput.Tap("View_ItemListMenu(Clone)[メニュー]", "DidTapOpenClose")), game.Screen);
				game.RunUntil(() => false, 30);
				game.Tap("View_ItemListMenu(Clone)", "DidTapCoach");
				// The coach tab must list the 強化合成 entry, and tapping the coach there must open
				// the card mix's base list.
				Assert.True(game.RunUntil(() => UserInput.Find("ListItem_Item[強化合成]") != null && UserInput.Tap("ListItem_Item[コーチ]", "DidTapCoach")), game.Screen);
				Assert.True(game.RunUntil(() => Listed<Screen_CardMixSelectBase_Normal>() != null), game.Screen);
			}
		}

		/// <summary>
		/// Inactive buttons are searched too; First throws when the entry has no UseButton.
		/// </summary>
		static GameObject UseButton(Component entry) => entry.GetComponentsInChildren<UIButton>(true).First(b => b.name == "UseButton").gameObject;

		/// <summary>The dock's my page (its notices answered) → the mission icon → the game under way: its next inning played.</summary>
		static void PlayAnInning(GameHost game)
		{
			// Until the scene is my page, each step taps the dock's my-page button; "&& false"
			// keeps the condition false after a tap, and the tap stops once the scene is reached.
			Assert.True(game.RunUntil(() => YTSScreenNavigator.SharedInstance.NowScene == YTSScene.Mypage || UserInput.Tap("Dock(Clone)", "DidTapMyPage") && false), game.Screen);
			// Notices are answered until the mission icon appears.
			game.AnswerNotices(() => UserInput.Find("ListItem_MypageIcon_Mission(Clone)") != null);
			game.Tap("ListItem_MypageIcon_Mission(Clone)", "DidTap");
			Assert.True(game.RunUntil(() => game.Screen.Contains("TextTexture: Btn_Start")), game.Screen);
			game.Tap("BottomButtons", "DidTapBottomButton0");		// the game of the stage
			Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_Caption3: ")), game.Screen);
			// The game runs 30 steps between the two taps of the same bottom button, so the second
			// tap reaches the inning's button.
			game.RunUntil(() => false, 30);
			game.Tap("BottomButtons", "DidTapBottomButton0");		// an inning
			// The inning ends with either the continue button or the mission level-up effect; the
			// later callers handle the level up.
			Assert.True(game.RunUntil(() => game.Screen.Contains("TextTexture: Btn_Continue") || UserInput.Find("Screen_MissionLevelUpEffect") != null), game.Screen);
		}

		/// <summary>The dock's item list: what the stamina drink's entry says.</summary>
		static string DrinkMessage(GameHost game)
		{
			TapDock(game, "DidTapEtc", "アイテム");
			// The wait needs the entry and a message that is not empty.
			Assert.True(game.RunUntil(() => ItemEntry("スタミナドリンク") != null && Label(ItemEntry("スタミナドリンク"), "PGM_message") != ""), game.Screen);
			return Label(ItemEntry("スタミナドリンク"), "PGM_message");
		}

		[Fact]
		public void ADrinkUsedUpTodayIsRefusedAndANewDayCountsItsUsesAfresh()
		{
			using (var game = new GameHost())
			{
				// One full use: the entry's button, the item-use screen, the result dialog and its
				// close.
				void UseDrink()
				{
					TapButton(ItemEntry("スタミナドリンク"), "UseButton", "DidTapUse");
					Assert.True(game.RunUntil(() => Find<Screen_ItemUse>() != null));
					Find<Screen_ItemUse>().SendMessage("DidTapUse");
					Assert.True(game.RunUntil(() => Find<Dialog_ItemUseResult>() != null), game.Screen);
					Find<Dialog_ItemUseResult>().SendMessage("DidTapClose");
				}
				game.LoginToMyPage();
				PlayAnInning(game);
				Assert.Equal("本日の使用回数(0/1)", DrinkMessage(game));		// a use a day (Tm_item_use)
				UseDrink();
				PlayAnInning(game);			// the fourth inning: a level up (which fills the action points) and a secret scout, drawn
				// The level-up effect is tapped away first.
				game.Tap("Screen_MissionLevelUpEffect", "DidTap");
				// While the level-up screen shows, it is tapped and the condition stays false; the
				// wait ends when the secret scout's top screen appears.
				Assert.True(game.RunUntil(() => (UserInput.Find("Screen_MissionLevelUp") != null && UserInput.Tap("Screen_MissionLevelUp", "DidTap") && false)
					|| UserInput.Find("Screen_SecretScoutTop") != null), game.Screen);
				Find<Screen_SecretScout_Top>().SendMessage("DidTapNormalScout");
				Assert.True(game.RunUntil(() => UserInput.Tap("Dialog_SecretScout_ConfirmNormal(Clone)", "DidTapYes")), game.Screen);
				// Each step taps the effect's start and, if that tap took, its result, until the
				// success screen shows.
				Assert.True(game.RunUntil(() => Find<Screen_SecretScout_Success>() != null || UserInput.Tap("Screen_SecretScout_Effect", "DidTapStartBody") && UserInput.Tap("Screen_SecretScout_Effect", "DidTapResult") && false), game.Screen);
				Find<Screen_SecretScout_Success>().SendMessage("DidTapEnd");
				// The friend list must have items before sending, or DidTapSend would have no one
				// to share with.
				Assert.True(game.RunUntil(() => Find<Screen_SecretScout_Friend>()?.List.Items.Count > 0), game.Screen);	// shared with the friends
				game.Tap("Screen_SecretScout_Friend", "DidTapSend");
				Assert.True(game.RunUntil(() => UserInput.Tap("Dialog_SecretScout_Sended(Clone)", "DidTap")), game.Screen);
				PlayAnInning(game);			// with points to fill again, the drink is refused: the day's use is made
				// The message now shows that the day's limit of 1 has been reached.
				Assert.Equal("本日の使用上限に達しました(1/1)", DrinkMessage(game));
				Assert.False(UICamera.ColliderOn(UseButton(ItemEntry("スタミナドリンク"))));
				// The server's static World is reached through the GS extern alias declared at the
				// top.
				GS::GameServer.World.MoveClock(24);		// a day on (the action points recovered meanwhile): after an inning the drink's uses count afresh
				PlayAnInning(game);
				Assert.Equal("本日の使用回数(0/1)", DrinkMessage(game));
				UseDrink();
				// The count goes from 2 to 1 with the second day's use, three drinks in all minus
				// two.
				Assert.True(game.RunUntil(() => ItemEntry("スタミナドリンク") != null && Label(ItemEntry("スタミナドリンク"), "PGM_numText") == "1"), game.Screen);
			}
		}
		#endregion

		#region present box
		/// <summary>
		/// Receipt list items are left out, so the count is of presents not yet received.
		/// </summary>
		static View_ListItem_Present[] Presents() => UnityEngine.Object.FindObjectsOfType(typeof(View_ListItem_Present)).Cast<View_ListItem_Present>()
			.Where(v => !v.name.StartsWith("ListItem_PresentReceipt")).ToArray();

		/// <summary>Opens the present box's menu and taps a tab (DidTapWhole, DidTapCard, DidTapScout, DidTapItem); waits for its list.</summary>
		static void TapTab(GameHost game, string tab, PresentBoxData.Mode mode)
		{
			game.Tap("View_PresentBoxMenu", "DidTapOpenClose");
			game.RunUntil(() => false, 30);
			game.Tap("View_PresentBoxMenu", tab);
			// The screen must be a subclass of Screen_PresentBox_Base and not the base itself, its
			// list must be non-empty and the controller present.
			Assert.True(game.RunUntil(() => Find<Screen_PresentBox_Base>() != null && Find<Screen_PresentBox_Base>().GetType() != typeof(Screen_PresentBox_Base)
				&& Presents().Length > 0 && Find<PresentBoxSController>() != null), game.Screen);
			// The game runs another 30 steps after the list appears, before the test reads it.
			game.RunUntil(() => false, 30);
		}

		[Fact]
		public void EachTabOfThePresentBoxListsItsOwnPresentsAndEachIsReceived()
		{
			using (var game = new GameHost())
			{
				game.LoginToMyPage();
				TapDock(game, "DidTapEtc", "プレゼントボックス");
				// At first the box lists every present the server holds.
				Assert.True(game.RunUntil(() => Presents().Length == game.Server.World.Presents.Count), game.Screen);
				// Titles are sorted ordinally and joined, so the check does not depend on list
				// order.
				string Titles() => string.Join(",", Presents().Select(v => Label(v, "PGM_TitleText")).OrderBy(t => t, StringComparer.Ordinal));

				TapTab(game, "DidTapCard", PresentBoxData.Mode.PlayerCard);
				Assert.True(game.RunUntil(() => Titles() == "ログインボーナス"), Titles());
				Presents()[0].SendMessage("DidTapReceipt");
				// After the receipt the tab has no unreceived presents left, and a receipt item is
				// in the dump.
				Assert.True(game.RunUntil(() => Presents().Length == 0 && game.Screen.Contains("ListItem_PresentReceipt")), game.Screen);
				// The highest card index on the server is taken as the card just received.
				int added = game.Server.World.Cards.Max(c => c.Index);
				Assert.Contains(YTSApp.SharedInstance.MyUser.CardList.List, c => c.Index == added && c.ID == 10010005);

				TapTab(game, "DidTapScout", PresentBoxData.Mode.SecretScout);
				Assert.Equal("シークレットスカウト", Titles());

				TapTab(game, "DidTapItem", PresentBoxData.Mode.Item);
				Assert.Contains("お詫び", Titles());	// the drinks and the YP (beside the items of the day's login bonus)
				Assert.Contains("イベント報酬", Titles());
				Assert.DoesNotContain("シークレットスカウト", Titles());
				Presents().First(v => Label(v, "PGM_TitleText") == "イベント報酬").SendMessage("DidTapReceipt");
				// The YP header reads 6,000, the same value the server's Yp is checked for below.
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_YPNum: 6,000")), game.Screen);
				game.RunUntil(() => false, 30);
				// No auto-sell dialog opens, so the reward was received as it is.
				Assert.Null(Find<Dialog_PresentBoxAutoSell>());		// received as it is, not sold
				Assert.DoesNotContain("イベント報酬", Titles());	// the received one left the list
				Assert.Equal(6000, game.Server.World.Player.Yp);
				// receive-all, among them a skill slot item while one (its maximum) is held: that one sold for its price, and the dialog
				// tells so (with the day's login bonus of 500 YP)
				Assert.Contains("補填", Titles());
				// The receive-all item is tapped through OnClick, which stands in for the tap.
				game.Tap("ListItem_PresentAllReceipt(Clone)", "OnClick");
				Assert.True(game.RunUntil(() => Find<Dialog_PresentBoxAutoSell>() != null), game.Screen);
				// The dialog shows 6000 before and 6510 after for one item sold; 510 gained − 500
				// login bonus = 10 for the sold item.
				Assert.Equal("6000 6510 1", string.Join(" ", new[] { "PGM_YP_Befor", "PGM_YP_After", "PGM_ItemNum" }.Select(l => Label(Find<Dialog_PresentBoxAutoSell>(), l))));
				Find<Dialog_PresentBoxAutoSell>().SendMessage("DidTapClose");
				// The header, the closed dialog and the empty list are all waited for together.
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_YPNum: 6,510") && Find<Dialog_PresentBoxAutoSell>() == null && Presents().Length == 0), game.Screen);
			}
		}
		#endregion

		/// <summary>Taps the mix effects (each tap skips an animation or closes it) until cond holds.</summary>
		static bool SkipEffects(GameHost game, Func<bool> cond)
		{
			// Up to ten rounds; each waits up to 100 steps for cond, and between rounds taps every
			// MCView whose object name starts with Screen_MixEffectResult. The last line checks
			// cond once more.
			for (int i = 0; i < 10 && !game.RunUntil(cond, 100); i++)
				foreach (var effect in UnityEngine.Object.FindObjectsOfType(typeof(MCView)).Cast<Component>().Where(v => v.name.StartsWith("Screen_MixEffectResult")))
					effect.SendMessage("DidTap");
			return cond();
		}

		[Fact]
		public void ALimitBreakByACardOrBySupervisorsRaisesTheMaxLevelForThePriceItsScreenShows()
		{
			using (var game = new GameHost())
			{
				game.LoginToMyPage();
				// the switch to supervisors takes card 2, which card 12 and the supervisors can both break, to the supervisors
				TapDock(game, "DidTapPlayer", "限界突破");
				Assert.True(game.RunUntil(() => Listed<Screen_CardMixSelectBase_Limit>() != null), game.Screen);
				game.RunUntil(() => false, 30);
				// IsSwitchPlayer is static, so the screen's current switch state is read before
				// the click that toggles it.
				if (Screen_CardMixSelectBase_Limit.IsSwitchPlayer)
					Find<Screen_CardMixSelectBase_Limit>().SubSwitch.SendMessage("OnClick");
				TapCard(game, Find<Screen_CardMixSelectBase_Limit>(), 2);
				Assert.True(game.RunUntil(() => Find<Screen_CardMixSelectSubLimit>() != null), game.Screen);
				game.RunUntil(() => false, 30);
				// The sub screen must show the card list and not the supervisors, or the test
				// fails with the screen dump.
				Assert.True(Find<Screen_CardMixSelectSubLimit>().ItemList.gameObject.activeInHierarchy, "the card list, not the supervisors\n" + game.Screen);

				// by a card of the same player (card 12 for card 2)
				TapDock(game, "DidTapPlayer", "限界突破");
				Assert.True(game.RunUntil(() => Listed<Screen_CardMixSelectBase_Limit>() != null), game.Screen);
				if (!Screen_CardMixSelectBase_Limit.IsSwitchPlayer)		// the switch to the cards that a card can break
					Find<Screen_CardMixSelectBase_Limit>().SubSwitch.SendMessage("OnClick");
				TapCard(game, Find<Screen_CardMixSelectBase_Limit>(), 2);
				Assert.True(game.RunUntil(() => Listed<Screen_CardMixSelectSubLimit>() != null), game.Screen);
				// Only the sub screen's CardList is searched, not the whole screen.
				TapCard(game, Find<Screen_CardMixSelectSubLimit>().CardList, 12);
				Assert.True(game.RunUntil(() => Find<Screen_CardMixConfirmCards>() != null), game.Screen);
				Assert.Equal("10", Label(Find<Screen_CardMixConfirmCards>(), "PGM_Data1"));
				Find<Screen_CardMixConfirmCards>().SendMessage("DidTapMix");
				Assert.True(SkipEffects(game, () => Find<Screen_CardMixResult>() != null), game.Screen);
				// The base card's level after the break is 31.
				Assert.Equal("31", Label(Find<Screen_CardMixResult>(), "PGM_Level_B"));
				// The server's YP is 4990, the 10 that the confirmation showed.
				Assert.Equal(5000 - 10, game.Server.World.Player.Yp);
				Assert.Null(game.Server.World.Card(12));

				// by ten supervisors of the card's team
				TapDock(game, "DidTapPlayer", "限界突破");
				Assert.True(game.RunUntil(() => Find<Screen_CardMixSelectBase_Limit>() != null), game.Screen);
				game.RunUntil(() => false, 30);
				Find<Screen_CardMixSelectBase_Limit>().SubSwitch.SendMessage("OnClick");		// to the cards that supervisors can break
				TapCard(game, Find<Screen_CardMixSelectBase_Limit>(), 2);
				Assert.True(game.RunUntil(() => Find<Screen_CardMixSelectSubLimit>() != null), game.Screen);
				game.RunUntil(() => false, 30);
				// If the card list is not active, TypeSwitch flips the sub screen to the
				// supervisors.
				if (!Find<Screen_CardMixSelectSubLimit>().ItemList.gameObject.activeInHierarchy)
					Find<Screen_CardMixSelectSubLimit>().TypeSwitch.SendMessage("OnClick");
				Assert.True(game.RunUntil(() => Find<ListItem_CardMixManagerUse>() != null), game.Screen);
				TapButton(Find<ListItem_CardMixManagerUse>(), "UseButton", "DidTap");
				Assert.True(game.RunUntil(() => Find<Screen_CardMixConfirmItems>() != null), game.Screen);
				Assert.Equal("100", Label(Find<Screen_CardMixConfirmItems>(), "PGM_RequireYP"));
				Find<Screen_CardMixConfirmItems>().SendMessage("DidTapMix");
				Assert.True(SkipEffects(game, () => Find<Screen_CardMixResult>() != null), game.Screen);
				Assert.Equal("32", Label(Find<Screen_CardMixResult>(), "PGM_Level_B"));
				// 5000 − 10 − 100 = 4890: both breaks are charged, and the supervisor item 40 is
				// used up.
				Assert.Equal(5000 - 10 - 100, game.Server.World.Player.Yp);
				Assert.Equal(0, game.Server.World.Item(40).Count);
			}
		}

		[Fact]
		public void SpecialSupervisorsEvolveACardAtItsLastLevelForThePriceItsScreenShows()
		{
			using (var game = new GameHost())
			{
				game.LoginToMyPage();
				TapDock(game, "DidTapEtc", "アイテム");
				Assert.True(game.RunUntil(() => UserInput.Tap("View_ItemListMenu(Clone)[メニュー]", "DidTapOpenClose")), game.Screen);
				game.RunUntil(() => false, 30);
				game.Tap("View_ItemListMenu(Clone)", "DidTapSupervisor");
				Assert.True(game.RunUntil(() => UserInput.Find("ListItem_Item[タイガース特別監督]") != null), game.Screen);
				// The special supervisor's entry opens, through DidTapSuper, the list of cards it
				// can evolve.
				game.Tap("ListItem_Item[タイガース特別監督]", "DidTapSuper");
				Assert.True(game.RunUntil(() => Listed<Screen_CardMixSelectBase_Special>() != null), game.Screen);
				TapCard(game, Find<Screen_CardMixSelectBase_Special>(), 30);
				Assert.True(game.RunUntil(() => Find<ListItem_CardMixManagerUse>() != null), game.Screen);
				TapButton(Find<ListItem_CardMixManagerUse>(), "UseButton", "DidTap");
				Assert.True(game.RunUntil(() => Find<Screen_CardMixConfirmItems>() != null), game.Screen);
				Assert.Equal("100", Label(Find<Screen_CardMixConfirmItems>(), "PGM_RequireYP"));
				Find<Screen_CardMixConfirmItems>().SendMessage("DidTapMix");
				Assert.True(SkipEffects(game, () => Find<Screen_CardMixResultSpecial>() != null), game.Screen);
				Assert.Equal("レギュラー", Label(Find<Screen_CardMixResultSpecial>(), "PGM_Rarity_After"));
				// The server's card keeps index 30 but takes the new id; the client's list must
				// show the same id.
				Assert.Equal(10010026UL, game.Server.World.Card(30).Id);
				Assert.Equal(5000 - 100, game.Server.World.Player.Yp);
				Assert.Contains(YTSApp.SharedInstance.MyUser.CardList.List, c => c.Index == 30 && c.ID == 10010026);
			}
		}

		[Fact]
		public void MixTheServerRefusesForLackOfYpEndsInTheErrorDialogAndKeepsTheMaterial()
		{
			using (var game = new GameHost())
			{
				MixToConfirm(game);
				// The YP is cut on the server only after the confirmation showed its cost of 10,
				// so the client sends the mix and the server must refuse it with 5 held.
				game.Server.World.Player.Yp = 5;
				Find<Screen_CardMixConfirmCards>().SendMessage("DidTapMix");
				Assert.True(game.RunUntil(() => GameObject.Find("Dialog_SystemError(Clone)") != null), game.Screen);
				// The refused mix leaves the material card on the server and in the client's list,
				// and no effect screen opens.
				Assert.NotNull(game.Server.World.Card(13));
				Assert.Contains(YTSApp.SharedInstance.MyUser.CardList.List, c => c.Index == 13);
				Assert.Null(Find<Screen_MixEffectResultCardMixNormal>());
			}
		}

		/// <summary>Taps the list entry (a skill slot, a skill) of a screen whose label shows that text.</summary>
		static void TapEntry<T>(GameHost game, string text) where T : Component
		{
			// Only active labels are searched, and an entry matches when any of its labels reads
			// text exactly.
			Component Entry() => Find<T>()?.GetComponentsInChildren<ListItem_SkillSlot>().FirstOrDefault(v => v.GetComponentsInChildren<UILabel>().Any(l => l.text == text));
			Assert.True(game.RunUntil(() => Entry() != null), game.Screen);
			Entry().SendMessage("DidTap");
		}

		[Fact]
		public void GrantingASkillMovesItFromTheMaterialCardToTheBaseCard()
		{
			using (var game = new GameHost())
			{
				game.LoginToMyPage();
				TapDock(game, "DidTapPlayer", "スキル付与");
				Assert.True(game.RunUntil(() => Listed<Screen_SkillMixSelectBase>() != null), game.Screen);
				TapCard(game, Find<Screen_SkillMixSelectBase>(), 4);
				// the first (empty) slot, then the skill to grant, then the card that gives it
				Assert.True(game.RunUntil(() => Find<Screen_SkillMixSelectSlot>()?.GetComponentInChildren<ListItem_SkillSlot>() != null), game.Screen);
				// The first slot listed is the one tapped.
				Find<Screen_SkillMixSelectSlot>().GetComponentInChildren<ListItem_SkillSlot>().SendMessage("DidTap");
				// a category tapped in the filter's selector, then closed, is not taken: a re-sort still lists 速球 (a common skill)
				Assert.True(game.RunUntil(() => UserInput.Tap("View_SkillFilter", "DidTapSelecter")), game.Screen);
				Assert.True(game.RunUntil(() => UserInput.Tap("ListItem_CardSelector[野手]", "DidTap")), game.Screen);
				game.RunUntil(() => false, 30);		// the list centres it
				game.Tap("Dialog_SkillSelector(Clone)", "DidTapClose");
				// The sort is set to ranks from low to high through the string selector.
				game.Tap("View_SkillFilter", "DidTapSort");
				Assert.True(game.RunUntil(() => UserInput.Tap("Dialog_StringSelector(Clone)/List/ListItemPrefab[ランクが低い順]", "DidTap")), game.Screen);
				game.RunUntil(() => false, 5);		// the list centres it
				game.Tap("Dialog_StringSelector(Clone)", "DidTapOk");
				game.RunUntil(() => false, 30);		// the skills are listed anew
				TapEntry<Screen_SkillMixSelectSkill>(game, "速球");
				Assert.True(game.RunUntil(() => Listed<Screen_SkillMixSelectSub>() != null), game.Screen);
				TapCard(game, Find<Screen_SkillMixSelectSub>(), 14);
				Assert.True(game.RunUntil(() => Find<Screen_SkillMixConfirm>() != null), game.Screen);
				// The confirmation asks 1 YP, which the server charges below.
				Assert.Equal("1", Label(Find<Screen_SkillMixConfirm>(), "PGM_NeedYP"));
				Find<Screen_SkillMixConfirm>().SendMessage("DidTapOk");
				Assert.True(game.RunUntil(() => Find<Dialog_SkillMixCheck>() != null), game.Screen);
				Find<Dialog_SkillMixCheck>().SendMessage("DidTapOk");
				// Unlike SkipEffects, this loop matches the effects by component type name and not
				// by object name.
				for (int i = 0; i < 10 && !game.RunUntil(() => Find<Screen_SkillMixResultGrant>() != null, 100); i++)
					foreach (var effect in UnityEngine.Object.FindObjectsOfType(typeof(MCView)).Cast<Component>().Where(v => v.GetType().Name.StartsWith("Screen_MixEffectResult")))
						effect.SendMessage("DidTap");
				Assert.True(Find<Screen_SkillMixResultGrant>() != null, game.Screen);
				// On the server, the base card has skill 2 in slot index 0, and the material card
				// 14 is gone.
				Assert.Contains(game.Server.World.Card(4).Skills, k => k.Id == 2 && k.Index == 0);
				Assert.Null(game.Server.World.Card(14));
				Assert.Contains(YTSApp.SharedInstance.MyUser.CardList.List.First(c => c.Index == 4).SkillList.List, k => k.ID == 2);
				Assert.Equal(5000 - 1, game.Server.World.Player.Yp);		// charged what the confirmation showed
			}
		}

		[Fact]
		public void SkillUpWithAMaterialCardOfTheSameSkillRaisesItsLevel()
		{
			using (var game = new GameHost())
			{
				game.LoginToMyPage();
				TapDock(game, "DidTapPlayer", "スキル強化");
				Assert.True(game.RunUntil(() => Listed<Screen_SkillMixSelectBase>() != null), game.Screen);
				TapCard(game, Find<Screen_SkillMixSelectBase>(), 1);
				// the switch to material players, then card 1's skill, then the card of the same skill
				Assert.True(game.RunUntil(() => Find<Screen_SkillMixSelectSlotUp>()?.GetComponentInChildren<ListItem_SkillSlot>() != null), game.Screen);
				if (!Screen_SkillMixSelectSlotUp.IsSwitchPlayer)
					Find<Screen_SkillMixSelectSlotUp>().SubSwitch.SendMessage("OnClick");
				TapEntry<Screen_SkillMixSelectSlotUp>(game, "ど根性");
				Assert.True(game.RunUntil(() => Listed<Screen_SkillMixSelectSub>() != null), game.Screen);
				TapCard(game, Find<Screen_SkillMixSelectSub>(), 15);
				Assert.True(game.RunUntil(() => Find<Screen_SkillMixConfirm>() != null), game.Screen);
				Assert.Equal("1", Label(Find<Screen_SkillMixConfirm>(), "PGM_NeedYP"));
				Find<Screen_SkillMixConfirm>().SendMessage("DidTapOk");
				Assert.True(game.RunUntil(() => Find<Dialog_SkillMixCheck>() != null), game.Screen);
				Find<Dialog_SkillMixCheck>().SendMessage("DidTapOk");
				for (int i = 0; i < 10 && !game.RunUntil(() => Find<Screen_SkillMixResultUp>() != null, 100); i++)
					foreach (var effect in UnityEngine.Object.FindObjectsOfType(typeof(MCView)).Cast<Component>().Where(v => v.GetType().Name.StartsWith("Screen_MixEffectResult")))
						effect.SendMessage("DidTap");
				Assert.True(Find<Screen_SkillMixResultUp>() != null, game.Screen);
				// Skill 1 goes from level 1 to 2, and card 15 is used up.
				Assert.Equal(2, game.Server.World.Card(1).Skills.Single(k => k.Id == 1).Level);
				Assert.Null(game.Server.World.Card(15));
				Assert.Equal(2, YTSApp.SharedInstance.MyUser.CardList.List.First(c => c.Index == 1).SkillList.GetSkillById(1).Level);
				Assert.Equal(5000 - 1, game.Server.World.Player.Yp);
			}
		}

		[Fact]
		public void SkillCoachesRaiseASkillOfTheirRankALevelEachForThePriceTheirScreenShows()
		{
			using (var game = new GameHost())
			{
				game.LoginToMyPage();
				TapDock(game, "DidTapPlayer", "スキル強化");
				Assert.True(game.RunUntil(() => Find<Screen_SkillMixSelectBase>() != null), game.Screen);
				game.RunUntil(() => false, 30);
				if (Screen_SkillMixSelectBase.IsSwitchPlayer)		// the switch to the cards that coaches can raise
					Find<Screen_SkillMixSelectBase>().SubSwitch.SendMessage("OnClick");
				Assert.True(game.RunUntil(() => Listed<Screen_SkillMixSelectBase>() != null), game.Screen);
				TapCard(game, Find<Screen_SkillMixSelectBase>(), 1);
				TapEntry<Screen_SkillMixSelectSlotUp>(game, "ど根性");
				// The coach entry appears once the skill is chosen.
				Assert.True(game.RunUntil(() => Find<ListItem_CardMixCoachUse>() != null), game.Screen);
				Find<ListItem_CardMixCoachUse>().SendMessage("DidTap");
				Assert.True(game.RunUntil(() => Find<Dialog_SkillMixItemCount>() != null), game.Screen);
				Assert.Equal("3", Label(Find<Dialog_SkillMixItemCount>(), "PGM_UseNum"));		// all three coaches
				Find<Dialog_SkillMixItemCount>().SendMessage("DidTapOk");
				Assert.True(game.RunUntil(() => Find<Screen_SkillMixConfirmItem>() != null), game.Screen);
				// Three coaches cost 3 YP, as the server's 5000 − 3 confirms.
				Assert.Equal("3", Label(Find<Screen_SkillMixConfirmItem>(), "PGM_NeedYP"));
				Find<Screen_SkillMixConfirmItem>().SendMessage("DidTapOk");
				Assert.True(SkipEffects(game, () => Find<Screen_SkillMixResultUp>() != null), game.Screen);
				// Each coach raises the skill one level: from 1 plus three coaches it reaches 4.
				Assert.Equal("Lv.4", Label(Find<Screen_SkillMixResultUp>(), "PGM_SkillLevel_B"));
				Assert.Equal(4, game.Server.World.Card(1).Skills.Single(k => k.Id == 1).Level);
				// All three coaches (item 42) are spent.
				Assert.Equal(0, game.Server.World.Item(42).Count);
				Assert.Equal(5000 - 3, game.Server.World.Player.Yp);
			}
		}

		[Fact]
		public void SkillExpandListsOnlyBurstCardsAndOpensTheirFourthSlotForTheFrameItem()
		{
			using (var game = new GameHost())
			{
				game.LoginToMyPage();
				TapDock(game, "DidTapPlayer", "スキル枠拡張");
				// Returns the indexes of the listed cards, or an empty array while the screen is
				// absent.
				int[] Shown() => Find<Screen_SkillMixSelectBase>()?.GetComponentsInChildren<View_ListItem_Player_Base>()
					.Where(i => i.Player != null).Select(i => i.Player.Index).ToArray() ?? new int[0];
				Assert.True(game.RunUntil(() => Shown().Length > 0), game.Screen);
				Assert.Equal(new[] { 20 }, Shown());		// card 20 has had its ability explosion
				TapCard(game, Find<Screen_SkillMixSelectBase>(), 20);
				Assert.True(game.RunUntil(() => Find<Screen_SkillExpandConfirm>() != null), game.Screen);
				// The expansion is confirmed with DidTapUse, then the effects are tapped until the
				// result shows.
				Find<Screen_SkillExpandConfirm>().SendMessage("DidTapUse");
				for (int i = 0; i < 10 && !game.RunUntil(() => Find<Screen_SkillExpandResult>() != null, 100); i++)
					foreach (var effect in UnityEngine.Object.FindObjectsOfType(typeof(MCView)).Cast<Component>().Where(v => v.GetType().Name.StartsWith("Screen_MixEffectResult")))
						effect.SendMessage("DidTap");
				Assert.True(Find<Screen_SkillExpandResult>() != null, game.Screen);
				// The result shows four skill slots after expansion.
				Assert.Equal("4", Label(Find<Screen_SkillExpandResult>(), "PGM_SkillFrame_After"));
				Assert.Equal(1, game.Server.World.Card(20).SkillReleaseCount);
				// An item 23 that is gone from the server counts as zero here, as does one whose
				// count is zero.
				Assert.Equal(0, game.Server.World.Item(23)?.Count ?? 0);
				Assert.Equal(5000 - 1000, game.Server.World.Player.Yp);		// the first slot's release_point
			}
		}
	}
}
