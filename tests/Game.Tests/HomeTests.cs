// My page's notice buttons and PlayerAsync's flags, the login bonus, the dock, the scoreboard and its digest, banners and Noah: from the program's
// start, through the screens as a player taps them.
extern alias GS;
using System;
using System.Collections.Generic;
using System.Linq;
using PELDETRO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Each fact starts its own GameHost, logs in with the seeded account and drives the screens
	/// with taps and frame runs; the assertions read the server's World or the client's YTSApp
	/// state.
	/// </summary>
	public class HomeTests
	{
		/// <summary>
		/// The cast is needed because this FindObjectOfType overload returns a plain Object, or
		/// null when no object of the type is found.
		/// </summary>
		static T Find<T>() where T : Component => (T)UnityEngine.Object.FindObjectOfType(typeof(T));

		/// <summary>
		/// My page counts as up once its team-edit icon exists, the same condition LoginToMyPage
		/// passes to AnswerNotices.
		/// </summary>
		static bool MyPageIsUp() => UserInput.Find("ListItem_MypageIcon_TeamEdit(Clone)") != null;

		/// <summary>
		/// Goes back through the dock and answers the notices that can show again on a return to my
		/// page, so the next tap finds its icons.
		/// </summary>
		static void BackToMyPage(GameHost game)
		{
			game.Tap("Dock(Clone)", "DidTapMyPage");
			Assert.True(game.RunUntil(() => YTSScreenNavigator.SharedInstance.NowScene == YTSScene.Mypage), game.Screen);
			game.AnswerNotices(MyPageIsUp);
		}

		#region my page's notice buttons
		[Fact]
		public void MyPagesNoticeButtonsOpenThePresentsAndTheFriendRequests()
		{
			using (var game = new GameHost())
			{
				game.LoginToMyPage();
				game.Tap("ListItem_MyPageInfoPresent", "DidTap");
				// Each wait passes the screen dump as its failure message, so a timeout shows what
				// was on screen.
				Assert.True(game.RunUntil(() => YTSScreenNavigator.SharedInstance.NowScene == YTSScene.PresentBox), game.Screen);
				BackToMyPage(game);
				game.Tap("ListItem_MyPageInfoFriends", "DidTap");
				Assert.True(game.RunUntil(() => YTSScreenNavigator.SharedInstance.NowScene == YTSScene.FriendList), game.Screen);
			}
		}

		[Fact]
		public void AGamePlayedSinceTheLastVisitIsToldOnceAndAChangedConditionReloadsTheCards()
		{
			using (var game = new GameHost())
			{
				game.LoginToMyPage();
				var world = game.Server.World;
				// MoveClock is static on the server's World type; half an hour on plays the
				// season's next section, and card 2's condition is changed on the server
				// meanwhile.
				GS::GameServer.World.MoveClock(0.5);	// half an hour on: the season's next section is played
				world.Card(2).Condition = 4;
				// Leaving my page for team edit and coming back is what brings the client to fetch
				// the changed state.
				game.Tap("ListItem_MypageIcon_TeamEdit(Clone)", "DidTap");
				Assert.True(game.RunUntil(() => YTSScreenNavigator.SharedInstance.NowScene == YTSScene.TeamEdit), game.Screen);
				game.Tap("Dock(Clone)", "DidTapMyPage");
				Assert.True(game.RunUntil(() => UserInput.Find("Screen_UpdatePennant(Clone)") != null), game.Screen);
				// The pennant news is tapped on every frame until my page's icons are up, since it
				// can take several taps.
				Assert.True(game.RunUntil(() => { UserInput.Tap("Screen_UpdatePennant(Clone)", "DidTapBody"); return MyPageIsUp(); }), game.Screen);
				// The server's condition 4 reaches the client's card list as VeryGood.
				Assert.Equal(PlayerCondition.VeryGood, YTSApp.SharedInstance.MyUser.CardList.ListAll.First(c => c.Index == 2).Condition);
				var p = world.Player;	// the pennant panel: the record with the section played meanwhile
				// The record reads wins, losses and draws, with draws derived as games played less
				// wins and losses: 3 played, 2 won and 0 lost read 2勝0敗1分; the rank sprite takes
				// two digits, so rank 3 reads RankFlag_num_03.
				Assert.True(game.RunUntil(() => game.Screen.Contains($"PGM_Text_Victory: {p.PennantWins}勝{p.PennantLosses}敗{p.PennantGamesPlayed - p.PennantWins - p.PennantLosses}分\n")
					&& game.Screen.Contains("RankFlag_num: RankFlag_num_" + p.PennantRanking.ToString("D2"))), game.Screen);

				game.Tap("ListItem_MypageIcon_TeamEdit(Clone)", "DidTap");
				Assert.True(game.RunUntil(() => YTSScreenNavigator.SharedInstance.NowScene == YTSScene.TeamEdit), game.Screen);
				game.Tap("Dock(Clone)", "DidTapMyPage");
				Assert.True(game.RunUntil(() => YTSScreenNavigator.SharedInstance.NowScene == YTSScene.Mypage && MyPageIsUp()), game.Screen);
				// A second return to my page brings no pennant news again.
				Assert.Null(UserInput.Find("Screen_UpdatePennant(Clone)"));	// told once; the game still waits to be looked at
				// The client's unchecked count equals the server's games of the player's own with
				// Checked still 0.
				Assert.Equal(world.Events.PennantGames.Count(g => g.Mine && g.Checked == 0), YTSApp.SharedInstance.MyUser.Info.Dynamic.IsPennantNocheck);
			}
		}

		[Fact]
		public void AFriendRequestThatCameMeanwhileIsListedByTheFriendNotice()
		{
			using (var game = new GameHost())
			{
				game.LoginToMyPage();
				game.Tap("ListItem_MyPageInfoFriends", "DidTap");
				// The seed's request is listed; the one added below is not yet there.
				Assert.True(game.RunUntil(() => game.Screen.Contains("申請者C")), game.Screen);
				Assert.DoesNotContain("ライバルD", game.Screen);
				// ApplyToMe adds a request to the player from player 100005; a null result would
				// mean nothing was added.
				Assert.NotNull(game.Server.ApplyToMe(100005));	// another player (the server console's `apply 100005`) applies meanwhile
				BackToMyPage(game);
				game.Tap("ListItem_MyPageInfoFriends", "DidTap");
				// The new request shows on the next opening, so the list is not kept from the
				// first visit.
				Assert.True(game.RunUntil(() => game.Screen.Contains("ライバルD")), game.Screen);	// the list is fetched again
			}
		}
		#endregion

		#region login bonus
		[Fact]
		public void TheDaysBonusAndTheEventBonusDrawAreTakenOnceAndTheNextVisitOffersNone()
		{
			// the seed's day: its bonuses not taken yet, and the event bonus' first step
			using (var game = new GameHost())
			{
				var world = game.Server.World;
				// The presents are counted before logging in, so that what the bonuses add can be
				// measured.
				int presents = world.Presents.Count;
				game.LogIn();
				Assert.True(game.RunUntil(() => UserInput.Find("Dialog_ItemGacha(Clone)") != null), game.Screen);	// the event bonus' draw
				// Notices are answered only up to the login bonus dialog, which stays open for the
				// check of its line.
				game.AnswerNotices(() => UserInput.Find("Dialog_LoginBonus") != null);
				Assert.True(game.RunUntil(() => game.Screen.Contains("1日目のログインボーナスよ。")), game.Screen);	// the secretary's line
				game.AnswerNotices(MyPageIsUp);
				// Step and EventStep of 1 each: each bonus was taken exactly once on the first
				// day.
				Assert.Equal(1, world.LoginBonus.Step);
				Assert.Equal(1, world.LoginBonus.EventStep);
				Assert.Equal(presents + 2, world.Presents.Count);	// the day's item and the drawn one

				game.Tap("ListItem_MypageIcon_TeamEdit(Clone)", "DidTap");
				Assert.True(game.RunUntil(() => YTSScreenNavigator.SharedInstance.NowScene == YTSScene.TeamEdit), game.Screen);
				game.Tap("Dock(Clone)", "DidTapMyPage");
				Assert.True(game.RunUntil(() => YTSScreenNavigator.SharedInstance.NowScene == YTSScene.Mypage && MyPageIsUp()), game.Screen);
				// On the same day's second visit neither dialog opens and the present count below
				// stays the same.
				Assert.Null(UserInput.Find("Dialog_ItemGacha(Clone)"));
				Assert.Null(UserInput.Find("Dialog_LoginBonus"));
				Assert.Equal(presents + 2, world.Presents.Count);

				// the next day (the world's clock a day on): the day's next bonus, and the event bonus' next step, whose time (a day after the step's start) has come
				GS::GameServer.World.MoveClock(24);
				game.Tap("ListItem_MypageIcon_TeamEdit(Clone)", "DidTap");
				Assert.True(game.RunUntil(() => YTSScreenNavigator.SharedInstance.NowScene == YTSScene.TeamEdit), game.Screen);
				game.Tap("Dock(Clone)", "DidTapMyPage");
				// The first call stops at the event bonus' draw and the second at the day's bonus,
				// which stays open for the check of its line.
				game.AnswerNotices(() => UserInput.Find("Dialog_ItemGacha(Clone)") != null);	// after the news of the season's games played meanwhile
				game.AnswerNotices(() => UserInput.Find("Dialog_LoginBonus") != null);
				Assert.True(game.RunUntil(() => game.Screen.Contains("2日目のログインボーナスよ。")), game.Screen);
				game.AnswerNotices(MyPageIsUp);
				Assert.Equal(2, world.LoginBonus.Step);
				Assert.Equal(2, world.LoginBonus.EventStep);
				// Two presents more than after the first day: the second day's item and the second
				// draw.
				Assert.Equal(presents + 4, world.Presents.Count);
			}
		}
		#endregion

		#region dock
		[Fact]
		public void EachEntryOfTheDocksOtherMenuOpensItsScreen()
		{
			using (var game = new GameHost())
			{
				game.LoginToMyPage();
				var opened = new List<string>();
				// Each of the six entries of the dock's other menu is opened from my page in turn.
				foreach (var entry in new[] { "ユーザーページ", "ショップ", "アイテム", "ともだち", "プレゼントボックス", "設定" })
				{
					game.Tap("Dock(Clone)", "DidTapEtc");
					Assert.True(game.RunUntil(() => UserInput.Find("ListItemPrefab[" + entry + "]") != null), game.Screen);
					// Thirty frames let the menu's entries settle before one is tapped.
					game.RunUntil(() => false, 30);
					game.Tap("ListItemPrefab[" + entry + "]", "DidTap");
					// One entry opens a dialog over my page instead of changing the scene, hence
					// the second condition.
					Assert.True(game.RunUntil(() => YTSScreenNavigator.SharedInstance.NowScene != YTSScene.Mypage || UserInput.Find("Dialog_OptionTop(Clone)") != null), entry + "\n" + game.Screen);
					// Only the count of entries opened is asserted; the scene names are collected
					// for it.
					opened.Add(YTSScreenNavigator.SharedInstance.NowScene.ToString());
					BackToMyPage(game);
				}
				Assert.Equal(6, opened.Count);
			}
		}
		#endregion

		#region scoreboard and digest
		[Fact]
		public void TheRaidsDigestBoxShowsTheDigestThenTheScoreboardWhoseMenuWorksAndWhichClosesCleanly()
		{
			using (var game = new GameHost())
			{
				game.LoginToMyPage();
				game.Tap("Dock(Clone)", "DidTapMission");
				Assert.True(game.RunUntil(() => UserInput.Find("ListItemPrefab[レイドバトル]") != null), game.Screen);
				game.RunUntil(() => false, 30);
				game.Tap("ListItemPrefab[レイドバトル]", "DidTap");
				// The raid top is ready once its rival item is listed and its points show 1000.
				Assert.True(game.RunUntil(() => UserInput.Find("ListItem_RaidTop_Rival") != null && game.Screen.Contains("PGM_PointNow: 1000")), game.Screen);
				game.Tap("ListItem_RaidTop_Rival", "DidTapStart");
				Assert.True(game.RunUntil(() => Find<View_ListItem_RaidBattleTop>() != null), game.Screen);
				game.RunUntil(() => false, 30);
				// A tap needs the object's name as its spec, so the battle top's name is read and
				// its Checkbox child addressed by path.
				string top = Find<View_ListItem_RaidBattleTop>().name;
				// The checkbox is ticked before the attack, after which the digest screen is
				// awaited.
				game.Tap(top + "/Checkbox", "OnClick");
				game.Tap(top, "DidTapUse1Button");
				Assert.True(game.RunUntil(() => Find<Screen_Digest>() != null), game.Screen);
				// The digest is skipped on every frame it is up until the result screen appears;
				// the if relies on Unity's implicit bool, which is false for a missing or
				// destroyed object.
				Assert.True(game.RunUntil(() => { if (Find<Screen_Digest>()) Find<Screen_Digest>().SendMessage("DidTapSkip"); return Find<Screen_ScoreBoard_Result>() != null; }), game.Screen);

				var hud = Find<View_ScoreBoard_ResultHUD>();
				// The result screen sits two levels under the HUD.
				Assert.Same(hud.transform, Find<Screen_ScoreBoard_Result>().transform.parent.parent);	// on the HUD's MovePoint
				// With includeInactive true, the HUD holds exactly one menu even counting hidden
				// objects, and both of the HUD's references point to it.
				var menu = Assert.Single(hud.GetComponentsInChildren<View_ScoreBoardMenu>(true));	// one menu, which the HUD's button opens
				Assert.Same(menu, hud.ViewMenu);
				Assert.Same(menu, hud.ViewHUD.Menu);
				game.RunUntil(() => false, 60);
				var log = new System.IO.StringWriter();
				var was = Console.Error;
				// Console.Error is captured only around the menu's taps so that an exception
				// logged by them fails here; the finally puts back the writer that was there
				// before, keeping GameHost's own log check for the rest of the run.
				Console.SetError(log);
				try
				{
					game.Tap("View_ScoreBoard_HUD", "DidTapMenu");
					game.Tap("View_ScoreBoardMenu", "DidTapMenuScore");
					Assert.True(game.RunUntil(() => UserInput.Find("View_ScoreBoard_PlayByPlay") != null), game.Screen);
					game.RunUntil(() => false, 30);
				}
				finally { Console.SetError(was); }
				Assert.DoesNotContain("Exception", log.ToString());
				// the play-by-play, inning by inning: the batters who drove runs in
				Assert.True(game.RunUntil(() => { UserInput.Tap("View_ScoreBoard_PlayByPlay", "DidTapNext"); return game.Screen.Contains("センター前ヒット"); }), game.Screen);
				Assert.Matches("PGM_PlayerName: \\S+", game.Screen);
				// the batters' and the pitchers' views from the menu: my team's lead-off batter's line (the seed's shortstop), then its pitcher's nine innings
				foreach (var (entry, line) in new[] { ("DidTapMenuFielderScore", "PGM_BattingOrder: 1\\s+PGM_PositionName: 遊\\s+PGM_PlayerName: .+\\s+PGM_BattingAvarage: [.\\d]+\\s+PGM_AtBats: 4"),
					("DidTapMenuPitcherScore", "PGM_PlayerName: .+\\s+PGM_EarnedRunAverage: [.\\d]+\\s+PGM_PlateAppearances: \\d+\\s+PGM_InningsPitched: 9") })
				{
					// Sixty frames let the previous view settle before the menu is opened again.
					game.RunUntil(() => false, 60);
					game.Tap("View_ScoreBoard_HUD", "DidTapMenu");
					game.Tap("View_ScoreBoardMenu", entry);
					Assert.True(game.RunUntil(() => System.Text.RegularExpressions.Regex.IsMatch(game.Screen, line)), game.Screen);
				}
				// Closing the HUD returns to the raid top and removes both the result screen and
				// its menu.
				game.Tap("View_ScoreBoard_HUD", "DidTapClose");
				Assert.True(game.RunUntil(() => Find<Screen_RaidTop>() != null), game.Screen);
				Assert.Null(Find<Screen_ScoreBoard_Result>());
				Assert.Null(Find<View_ScoreBoardMenu>());
			}
		}

		[Fact]
		public void OwnerVersusDigestBoxShowsTheGamesDigestBeforeItsScoreboard()
		{
			using (var game = new GameHost())
			{
				game.LoginToMyPage();
				game.Tap("Dock(Clone)", "DidTapMission");
				Assert.True(game.RunUntil(() => UserInput.Find("ListItemPrefab[オーナーVS]") != null), game.Screen);
				game.RunUntil(() => false, 30);
				game.Tap("ListItemPrefab[オーナーVS]", "DidTap");
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_TeamName: スラッガーズ")), game.Screen);
				var rival = UserInput.Find("ListItem_OwnerVersusTopUser");
				// The rival item reacts to a press and a release, sent as two OnPress messages.
				rival.SendMessage("OnPress", true);
				rival.SendMessage("OnPress", false);
				Assert.True(game.RunUntil(() => Find<View_ListItem_OwnerVersusBattleTop>() != null), game.Screen);
				game.RunUntil(() => false, 30);
				var top = Find<View_ListItem_OwnerVersusBattleTop>();
				// The digest checkbox starts unticked, and the click below ticks it.
				Assert.False(top.CheckBoxDigest.isChecked);
				top.CheckBoxDigest.SendMessage("OnClick");
				top.SendMessage("DidTapNormalPowerBattle");
				Assert.True(game.RunUntil(() => Find<Screen_Digest>() != null), game.Screen);
				// The view type chosen is stored in the local filter data.
				Assert.Equal(PELDETRO.OwnerVersus.OwnerVersusBattleData.BattleViewType.Digest, YTSApp.SharedInstance.LocalData.Filter.OwnerVersusViewType);	// kept for the next game
				Assert.True(game.RunUntil(() => { if (Find<Screen_Digest>()) Find<Screen_Digest>().SendMessage("DidTapSkip"); return Find<Screen_ScoreBoard_Result>() != null; }), game.Screen);
				game.RunUntil(() => false, 60);

				// the next game: the board closes with its HUD and the next one comes alone
				var log = new System.IO.StringWriter();
				var was = Console.Error;
				Console.SetError(log);
				try
				{
					var first = Find<Screen_ScoreBoard_Result>();
					// DidTapRight moves on to the next game; !first is true once the first board
					// has been destroyed.
					first.SendMessage("DidTapRight");
					Assert.True(game.RunUntil(() => !first && Find<Screen_ScoreBoard_Result>() != null), game.Screen);
					game.RunUntil(() => false, 60);
				}
				finally { Console.SetError(was); }
				Assert.DoesNotContain("Exception", log.ToString());
				// After the change only one result board exists.
				Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(Screen_ScoreBoard_Result)));
			}
		}
		#endregion

		#region banners and Noah
		[Fact]
		public void MyPageShowsTheBannersOnNowAndATapGoesWhereItsActionSays()
		{
			using (var game = new GameHost())
			{
				game.LoginToMyPage();
				Assert.True(game.RunUntil(() => Find<Screen_Banner>() != null), game.Screen);
				game.RunUntil(() => false, 30);
				var banners = Find<Screen_Banner>().GetComponentsInChildren<ListItem_Banner>();
				// Only priorities 1 to 3 remain, sorted here so the order on screen does not
				// matter.
				Assert.Equal(new[] { 1, 2, 3 }, banners.Select(b => b.ViewPriority).OrderBy(p => p));	// the ended raid banner and the one taken down are not shown
				// The banner with priority 3 is tapped, and the shop scene is expected next.
				var shop = banners.First(b => b.ViewPriority == 3);
				shop.SendMessage("DidTapBanner");
				Assert.True(game.RunUntil(() => YTSScreenNavigator.SharedInstance.NowScene == YTSScene.Shop), game.Screen);
			}
		}

		[Fact]
		public void TheDevicesNoahIdIsSentOnceAndKeptOnThePlayer()
		{
			using (var game = new GameHost())
			{
				game.LoginToMyPage();
				string id = NoahUnity.Noah.Instance.GetNoahID();
				// After login the device's ID reaches the server's player, and the client no
				// longer needs to send it.
				Assert.True(game.RunUntil(() => game.Server.World.Player.NoahId == id), game.Screen);
				Assert.False(NoahHandler.SharedInstance.IsNeedSendID);
				int sent = 0;
				// From here on the server's log hook counts each request to the Noah ID endpoint.
				game.Server.Log = line => { if (line.Contains("/api/update_noah_id")) sent++; };
				// Restart keeps the saved data and the same server, so the sent flag survives the
				// new start.
				game.Restart();	// the next start: the ID was sent
				Assert.True(game.RunUntil(() => UserInput.Find("Screen_Title") != null), game.Screen);
				game.Tap("Screen_Title", "DidTapStart");	// the registered account logs in by itself
				Assert.True(game.RunUntil(() => YTSScreenNavigator.SharedInstance.NowScene == YTSScene.Mypage), game.Screen);
				// A hundred and twenty frames give any send time to happen before the count is
				// checked.
				game.RunUntil(() => false, 120);
				Assert.Equal(0, sent);	// the same ID is not sent again
				Assert.Equal(id, game.Server.World.Player.NoahId);
			}
		}
		#endregion
	}
}
