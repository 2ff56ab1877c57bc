// My page, team edit, owned player list, card detail & card lists: driven from my page as a player does.
extern alias GS;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PELDETRO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Tests that drive the client from login through the screens a player taps, each against a
	/// fresh GameHost, checking both the screen text and the server-side world after each step.
	/// </summary>
	public class MyPageTeamTests
	{
		/// <summary>
		/// GameObject.Find only returns active objects and gives null when none has that name, so
		/// tests use it both to look up an object and to test whether a screen is shown.
		/// </summary>
		static GameObject Find(string name) => GameObject.Find(name);

		/// <summary>
		/// Returns the first active object of type T or null, so tests can wait on `Find&lt;T&gt;()
		/// != null` until a screen or dialog opens and on `== null` until it closes.
		/// </summary>
		static T Find<T>() where T : Component => (T)UnityEngine.Object.FindObjectOfType(typeof(T));

		/// <summary>
		/// SendMessage calls the method with that name on every component of the object, which
		/// stands in for a tap; an object that isn't there throws instead of failing quietly.
		/// </summary>
		static void Tap(string name, string handler) => Find(name).SendMessage(handler);

		/// <summary>Runs the action with the log's warnings, errors and exceptions caught; returns what was logged.</summary>
		static string Logged(Action action)
		{
			// The previous error writer is kept so the finally block can put it back even when an
			// assertion inside the action throws.
			var was = Console.Error;
			var log = new StringWriter();
			Console.SetError(log);
			try { action(); }
			finally { Console.SetError(was); }
			// Callers look in this text for the "[Exception]" and "[Error]" markers.
			return log.ToString();
		}

		#region my page
		[Fact]
		public void MyPageShowsTheTeamThePennantTheRaidAndTheNoticesFromTheServer()
		{
			using (var game = new GameHost())
			{
				// Login runs inside Logged so that errors raised while my page loads are caught
				// too.
				string log = Logged(() =>
				{
					game.LoginToMyPage();
					Assert.True(game.RunUntil(() => game.Screen.Contains("Myoji: YAMADA")), game.Screen);	// the leader card
				});
				// The screen is read once after the leader card appears, so every check below runs
				// against the same frame.
				string screen = game.Screen;
				Assert.DoesNotContain("[Exception]", log);
				Assert.DoesNotContain("[Error]", log);
				Assert.Contains("PGM_TeamName: パワフルズ", screen);
				// The place is zero-padded to two digits, so 3 gives "RankFlag_num_03".
				Assert.Contains("RankFlag_num: RankFlag_num_" + game.Server.World.Player.PennantRanking.ToString("D2"), screen);	// the standings' place
				Assert.Contains("PGM_Text: レイドのライバルが出現中です", screen);	// a raid rival is out (RocRaidSituation)
				Assert.Contains("ListItem_MyPageInfoPresent", screen);				// presents waiting
			}
		}

		[Fact]
		public void AnEndedRankingIsAnnouncedOnMyPageOnce()
		{
			using (var game = new GameHost())	// the seed's ended raid ranking: 3rd
			{
				game.LogIn();
				// Notices are answered until the ranking dialog turns up among them.
				game.AnswerNotices(() => Find<Dialog_AnnounceRankingResult>() != null);
				var dialog = Find<Dialog_AnnounceRankingResult>();
				Assert.Equal("3", dialog.Labels["PGM_Rank"].text);
				// The server's result list is already empty while the dialog is still open, which
				// is why it should not be announced a second time.
				Assert.Empty(game.Server.World.Player.Results);
				// A destroyed Unity object compares as false, so skip is tapped again on each step
				// until the dialog is gone.
				Assert.True(game.RunUntil(() => { if (dialog) dialog.SendMessage("DidTapSkip"); return !dialog; }), game.Screen);
				game.AnswerNotices(() => Find("ListItem_MypageIcon_TeamEdit(Clone)") != null);

				// Leaving for team edit and coming back through the dock reloads my page, which is
				// the second chance for the announcement to show.
				Tap("ListItem_MypageIcon_TeamEdit(Clone)", "DidTap");
				Assert.True(game.RunUntil(() => Find<Screen_TeamEditFielder>() != null), game.Screen);
				Dock.SharedInstance.SendMessage("DidTapMyPage");
				game.AnswerNotices(() => Find("ListItem_MypageIcon_TeamEdit(Clone)") != null);
				Assert.Null(Find<Dialog_AnnounceRankingResult>());
			}
		}
		#endregion

		#region team edit
		static void OpenTeamEditMenu(GameHost game, string handler)
		{
			// The HUD's menu has to open before its handler can be sent to the object named
			// "Menu".
			Tap("View_TeamEdit_HUD(Clone)", "DidTapMenu");
			Assert.True(game.RunUntil(() => Find("Menu") != null));
			Tap("Menu", handler);
		}

		static void SwapFirstTwoBatters(GameHost game)
		{
			Tap("ListItem_MypageIcon_TeamEdit(Clone)", "DidTap");
			Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_PlayerName: 佐藤　次郎")), game.Screen);
			OpenTeamEditMenu(game, "DidTapBattingOrder");
			// The fixed run of 30 steps lets the list finish settling before it is tapped.
			Assert.True(game.RunUntil(() => Find("ListItems0") != null));
			game.RunUntil(() => false, 30);
			// Tapping the first row and then the second swaps the two batters.
			Tap("ListItems0", "DidTap");
			Tap("ListItems1", "DidTap");
			// After the swap the first row shows the player who had been second.
			Assert.True(game.RunUntil(() => Find<Screen_TeamEditBatter>().ListItems[0].Labels["PGM_PlayerName"].text == "高橋　四郎"), game.Screen);
			game.RunUntil(() => false, 30);
			// Decide sends the new order to the server, so callers check the world afterwards.
			OpenTeamEditMenu(game, "DidTapDecide");
		}

		[Fact]
		public void TeamEditShowsTheOrderAndSavesASwapOfBatters()
		{
			using (var game = new GameHost())
			{
				game.LoginToMyPage();
				var world = game.Server.World;
				string log = Logged(() => SwapFirstTwoBatters(game));
				Assert.DoesNotContain("[Exception]", log);
				// Card 5 starts as the first batter and card 4 as the second, so the save leaves
				// card 4 with order 1 and card 5 with order 2.
				Assert.True(game.RunUntil(() => world.Card(4).Orders[0] == 1), game.Screen);
				Assert.Equal(2, world.Card(5).Orders[0]);
				// The client's card list has no unsaved changes once the save is done.
				Assert.False(YTSApp.SharedInstance.MyUser.CardList.IsChanged);
			}
		}

		[Fact]
		public void ATeamOverTheCostCapIsNotSaved()
		{
			// The seed is copied so this test can edit world.json without affecting the other
			// tests.
			string seed = GameHost.CopySeed();
			string file = Path.Combine(seed, "world.json");
			// The cost cap drops from 100 to 50, which the swapped team goes over.
			File.WriteAllText(file, File.ReadAllText(file).Replace("\"max_team_cost\": 100,", "\"max_team_cost\": 50,"));
			using (var game = new GameHost(seed))
			{
				game.LoginToMyPage();
				SwapFirstTwoBatters(game);
				Assert.True(game.RunUntil(() => game.Screen.Contains("コストオーバー")), game.Screen);
				// Card 5 still has order 1, so nothing from the rejected team reached the server.
				Assert.Equal(1, game.Server.World.Card(5).Orders[0]);
			}
		}

		[Fact]
		public void TheRecommendedTeamIsAFullRosterWithinTheCostCapAndIsSaved()
		{
			using (var game = new GameHost())
			{
				game.LoginToMyPage();
				var world = game.Server.World;
				Tap("ListItem_MypageIcon_TeamEdit(Clone)", "DidTap");
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_PlayerName: 佐藤　次郎")), game.Screen);
				OpenTeamEditMenu(game, "DidTapRecommend");
				Assert.True(game.RunUntil(() => Find<Dialog_TeamEdit_Recommend>() != null), game.Screen);
				game.RunUntil(() => false, 30);
				Find<Dialog_TeamEdit_Recommend>().SendMessage("DidTapPower");
				Assert.True(game.RunUntil(() => Find<Dialog_TeamEdit_RecommendDetail>() != null), game.Screen);
				game.RunUntil(() => false, 30);
				Find<Dialog_TeamEdit_RecommendDetail>().SendMessage("DidTapClose");
				game.RunUntil(() => false, 30);
				// The first positions of all cards are recorded, and a change from that record
				// shows the recommended team has been saved.
				string before = string.Join(",", world.Cards.Select(c => c.Positions[0]));
				OpenTeamEditMenu(game, "DidTapDecide");
				Assert.True(game.RunUntil(() => string.Join(",", world.Cards.Select(c => c.Positions[0])) != before), game.Screen);
				var team = world.Cards.Where(c => c.Positions[0] != 0).ToList();
				// Positions 1 to 25 must each be held by exactly one card.
				Assert.Equal(Enumerable.Range(1, 25), team.Select(c => c.Positions[0]).OrderBy(p => p));
				var players = team.Select(c => world.PlayerTemplate(c.Id)).ToList();
				// The 25 templates must give 25 different values at index 2.
				Assert.Equal(25, players.Select(r => GS::GameServer.World.I(r, 2)).Distinct().Count());		// one card a person
				// The values at index 23, summed over the team, must stay within the player's
				// MaxTeamCost.
				Assert.True(players.Sum(r => GS::GameServer.World.I(r, 23)) <= world.Player.MaxTeamCost);
			}
		}
		#endregion

		#region owned player list
		/// <summary>Taps an entry of the dock's player sub-menu (View_DockSubMenu builds one such item for each mode of its list).</summary>
		static void TapDockSubMenu(View_ListItem_DockSubMenu.Mode mode)
		{
			// The menu item is built from its resource and started in the chosen mode, which
			// stands in for opening the dock's sub-menu.
			var go = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("_Common/View_ListItem_DockSubMenu"));
			go.GetComponent<View_ListItem_DockSubMenu>().Init(mode);
			go.SendMessage("DidTap");
		}

		/// <summary>
		/// Returns null when the card is not on the shown page; items with no Player are skipped.
		/// </summary>
		internal static View_ListItem_Player_Base ListItemOf(int cardIndex) => UnityEngine.Object.FindObjectsOfType(typeof(View_ListItem_Player_Base))
			.OfType<View_ListItem_Player_Base>().FirstOrDefault(i => i.Player != null && i.Player.Index == cardIndex);

		/// <summary>Opens the options of the listed card with that index (the list shows 10 cards a page).</summary>
		internal static View_ListItem_PlayerOption OpenOptions(GameHost game, int cardIndex)
		{
			// The list is opened only when it is not already shown, so a second call keeps the
			// current page.
			if (Find<Screen_PlayerList>() == null) TapDockSubMenu(View_ListItem_DockSubMenu.Mode.PlayerList);
			// Cards are indexed from 1, so page p begins with card 1 + p*10; page 0 waits for card
			// 1 and page 1 for card 11.
			Assert.True(game.RunUntil(() => Find<View_ListItem_PageSkip>() != null && ListItemOf(1 + Find<View_ListItem_PageSkip>().PageIndex * 10) != null), game.Screen);
			// At most one page forward is taken, so from page 0 card 12 is reached but card 25
			// would not be.
			if (ListItemOf(cardIndex) == null) Find<View_ListItem_PageSkip>().SendMessage("DidTapNext");
			Assert.True(game.RunUntil(() => ListItemOf(cardIndex) != null), game.Screen);
			game.RunUntil(() => false, 30);
			ListItemOf(cardIndex).SendMessage("DidTapOption");
			// The options panel has to be open before any of its buttons are tapped.
			Assert.True(game.RunUntil(() => Find<View_ListItem_PlayerOption>() != null && Find<View_ListItem_PlayerOption>().IsOpen), game.Screen);
			game.RunUntil(() => false, 30);
			return Find<View_ListItem_PlayerOption>();
		}

		[Fact]
		public void PlayerListSetsTheLeaderFromACardsOptions()
		{
			using (var game = new GameHost())
			{
				game.LoginToMyPage();
				OpenOptions(game, 2).SendMessage("DidTapSetLeader");
				Assert.True(game.RunUntil(() => game.Server.World.Player.LeaderCardIndex == 2), game.Screen);
				// The client's own card list must also report the new leader, not only the server.
				Assert.True(game.RunUntil(() => YTSApp.SharedInstance.MyUser.CardList.LeaderCard.Index == 2));
				Assert.True(ListItemOf(2).Sprites["Leader"].enabled);
			}
		}

		[Fact]
		public void ACardOutOfTheOrderGoesToTheWarehouseAndAnOrderedOneCannot()
		{
			using (var game = new GameHost())
			{
				game.LoginToMyPage();
				var option = OpenOptions(game, 3);
				// Card 3 is in the batting order, so the panel explains why it can't be stored and
				// disables its store button.
				Assert.Equal("オーダー中の選手は預けられません", option.Labels["PGM_Note"].text);
				Assert.False(option.Buttons["StoreButton"].GetEnable());

				// Card 12 sits on the second page and is out of the order, so it can be stored.
				OpenOptions(game, 12).SendMessage("DidTapWarehouse");
				Assert.True(game.RunUntil(() => game.Server.World.Card(12).Put == 1), game.Screen);
				// A stored card drops out of the owned list and shows up in the warehouse list
				// instead.
				Assert.True(game.RunUntil(() => ListItemOf(12) == null), game.Screen);
				Assert.Contains(YTSApp.SharedInstance.MyUser.CardList.ListOfWarehouse, c => c.Index == 12);
			}
		}
		#endregion

		#region card detail, card lists
		[Fact]
		public void TheLeaderCardOnMyPageOpensItsDetailWithTheAbilitiesOnItsBack()
		{
			using (var game = new GameHost())
			{
				game.LoginToMyPage();
				Assert.True(game.RunUntil(() => game.Screen.Contains("Myoji: YAMADA")), game.Screen);
				Tap("Screen_MypageMain(Clone)", "DidTapCard");
				// The card can only be flipped once its buttons are enabled.
				Assert.True(game.RunUntil(() => Find<View_CardDetail>() != null && Find<View_CardDetail>().IsEnableButton), game.Screen);
				Find<View_CardDetail>().DidTapReverse();
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_AbilityValue0: 30")), game.Screen);	// the card's first value from the server
				string screen = game.Screen;
				Assert.Contains("PGM_Name: 山田　太郎", screen);
				Assert.Contains("PGM_Level: 5", screen);
				Assert.Contains("PGM_BallName1: スライダー", screen);		// its second ball (Tm_players value_05)
				Tap("Screen_CardDetail(Clone)", "DidTapClose");
				Assert.True(game.RunUntil(() => Find<Screen_CardDetail>() == null));
			}
		}

		[Fact]
		public void TheCardFilterOfThePlayerListShowsOnlyThePitchers()
		{
			using (var game = new GameHost())
			{
				game.LoginToMyPage();
				TapDockSubMenu(View_ListItem_DockSubMenu.Mode.PlayerList);
				Assert.True(game.RunUntil(() => ListItemOf(2) != null), game.Screen);
				game.RunUntil(() => false, 30);
				var filter = Find<View_CardFilter>();
				filter.SendMessage("DidTapSelecter");
				// The selector is ready once its list holds at least one item.
				Assert.True(game.RunUntil(() => Find<Dialog_CardSelector>() != null && Find<Dialog_CardSelector>().PlayerList.Items.Count > 0), game.Screen);
				game.RunUntil(() => false, 30);
				var pitcher = Find<Dialog_CardSelector>().PlayerList.GetComponentsInChildren<View_ListItem_CardFilter>()
					.First(i => PELDETRO.CardFilter.PlayerSelectType.Pitcher.Equals(i.Type));
				pitcher.SendMessage("DidTap");
				// Tapping moves the item to the centre, and the centred item is what Decide uses.
				Assert.True(game.RunUntil(() => Find<Dialog_CardSelector>().PlayerListCenter.centeredObject == pitcher.gameObject));
				Find<Dialog_CardSelector>().SendMessage("DidTapDecide");
				Assert.True(game.RunUntil(() => ListItemOf(2) == null && ListItemOf(1) != null), game.Screen);	// the catcher goes, the pitcher stays
				var listed = UnityEngine.Object.FindObjectsOfType(typeof(View_ListItem_Player_Base)).OfType<View_ListItem_Player_Base>().Where(i => i.Player != null).ToList();
				// Every item left on the page must hold a pitcher.
				Assert.All(listed, i => Assert.True(i.Player.IsTypePitcher));
				Assert.Equal(10, listed.Count);		// 12 pitchers, 10 a page
			}
		}
		#endregion
	}
}
