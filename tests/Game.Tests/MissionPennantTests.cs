// Mission (story games, level up, item use), pennant (the league season), match digest & scoreboard.
extern alias GS;
using System.Linq;
using PELDETRO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class MissionPennantTests
	{
		/// <summary>A game of the seeded player (GameHost.LoginToMyPage answers my page's notices).</summary>
		static GameHost NewGame() => new GameHost();

		/// <summary>My page → the mission icon → the stage select of the stage being played.</summary>
		static void OpenMission(GameHost game)
		{
			game.LoginToMyPage();
			Assert.True(game.RunUntil(() => GameObject.Find("ListItem_MypageIcon_Mission(Clone)") != null), game.Screen);
			game.Tap("ListItem_MypageIcon_Mission(Clone)", "DidTap");
			Assert.True(game.RunUntil(() => GameObject.Find("ViewMissionSelectPrefab") != null && game.Screen.Contains("TextTexture: Btn_Start")), game.Screen);
		}

		static string Label(GameHost game, string name) =>
			game.Screen.Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.StartsWith(name + ":"))?.Substring(name.Length + 1).Trim();

		[Fact]
		public void MissionFromMyPagePlaysAnInningAndShowsItsRunsAndTheActionPointsSpent()
		{
			using (var game = NewGame())
			{
				OpenMission(game);
				game.Tap("BottomButtons", "DidTapBottomButton0");		// start the selected game
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_Caption3: 5")), game.Screen);
				game.Tap("BottomButtons", "DidTapBottomButton0");		// play the first inning
				Assert.True(game.RunUntil(() => game.Screen.Contains("TextTexture: Btn_Continue")), game.Screen);

				var m = game.Server.World.Missions.First(x => x.Id == 5);		// the seed's game under way, at its third inning
				Assert.Equal(3, m.Inning);
				Assert.Equal(m.HPoints[2].ToString(), Label(game, "PGM_Home3"));
				Assert.Equal(m.VPoints[2].ToString(), Label(game, "PGM_Visitor3"));
				Assert.Equal(25, game.Server.World.Player.ActionPoint);		// 30 less the level's 5
				Assert.Equal("25 (-5)", Label(game, "PGM_NumAction"));
			}
		}

		[Fact]
		public void AfterHoursInTheBackgroundTheMissionScreenWaitsForTheTimeoutsRebootWithoutTheRaidInfo()
		{
			using (var game = NewGame())
			{
				OpenMission(game);
				UserInput.Pause(true);
				DeviceClock.MoveAhead(7);			// seven hours in the background (the host's `clock 7`)
				UserInput.Pause(false);
				// the next screen change tells and clears the caches: the mission screen, still updating behind the dialog, goes on without the raid info
				game.Tap("Dock(Clone)", "DidTapMyPage");
				Assert.True(game.RunUntil(() => game.Screen.Contains("長時間操作がなかったため、タイトルに戻ります。")), game.Screen);
				game.RunUntil(() => false, 120);		// a few of its half-second updates
				game.Tap("Dialog_SystemError(Clone)", "DidTap");
				Assert.True(game.RunUntil(() => YTSScreenNavigator.SharedInstance.NowScene == YTSScene.Title), "the title after the reboot");
			}
		}

		/// <summary>Plays the stage's games inning by inning from the stage select, as a player taps through them.</summary>
		static void PlayInnings(GameHost game, System.Func<bool> until)
		{
			// innings until the condition holds, and on the way (each tapped when shown, the later first): the level up's screens, the
			// secret scout found (its free normal scout, shared with the friends), the burst challenge met (trained for YC, the
			// ticket shared), the game set and the next game
			var taps = new[] { ("Screen_MissionLevelUpEffect", "DidTap"), ("Screen_MissionLevelUp", "DidTap"), ("Dialog_SecretScout_Sended(Clone)", "DidTap"),
				("Screen_SecretScout_Friend", "DidTapSend"), ("View_SecretScout_Success2", "Screen_SecretScout_Success DidTapEnd"),
				("View_SecretScout_Success1", "Screen_SecretScout_Success DidTapReverse"), ("Screen_SecretScout_Effect", "DidTapResult"),
				("Dialog_SecretScout_ConfirmNormal(Clone)", "DidTapYes"), ("Screen_SecretScoutTop", "DidTapNormalScout"),
				("Dialog_BurstChallenge_SharedTicket", "DidTap"), ("Screen_BurstChallenge_Friend", "DidTapShareTicket"), ("Screen_BurstChallenge_Result", "DidTapNext"),
				("View_BurstChallenge_Effect1", "DidTapNext"), ("View_BurstChallenge_Drama_Success", "DidTapNext"), ("View_BurstChallenge_Drama_Fail", "DidTapNext"),
				("View_BurstChallenge_Drama_Traning", "DidTapNext"), ("Dialog_BurstChallenge_LegendaryCoachPractice(Clone)", "DidTapYes"),
				("Dialog_BurstChallengeWaySelect(Clone)", "DidTapYC"), ("Screen_BurstChallenge_Top", "DidTapPaidOrUsedTicket"),
				("BottomButtons/BottomButton0", "BottomButtons DidTapBottomButton0") };
			int frame = 0;
			bool TapShown()
			{
				var (shown, tap) = taps.FirstOrDefault(t => UserInput.Find(t.Item1) != null && UICamera.ColliderOn(UserInput.Find(t.Item1)));
				if (shown == "Screen_SecretScoutTop" || shown == "Screen_BurstChallenge_Top") Assert.DoesNotContain("View_BottomFooter", game.Screen);		// the mission's footer went with its scene
				var to = tap?.Split(' ');
				return tap != null && UserInput.Tap(to.Length > 1 ? to[0] : shown, to.Last());
			}
			Assert.True(game.RunUntil(() => until() || (++frame % 20 == 0 && TapShown() && false), 20000), game.Screen);
		}

		[Fact]
		public void WithoutActionPointsNoInningIsPlayedAndAStaminaDrinkFillsThem()
		{
			using (var game = NewGame())
			{
				OpenMission(game);
				PlayInnings(game, () => GameObject.Find("Screen_MissionPowerEmpty(Clone)") != null);		// until an inning is refused
				Assert.Equal("2/32", Label(game, "PGM_AP"));		// two points left of level 6's 32: the sixth game's second inning is refused
				Assert.Equal("6", Label(game, "PGM_Caption3"));
				Assert.Null(Label(game, "PGM_Home2"));
				Assert.Equal(1, game.Server.World.Missions.First(x => x.Id == 6).Inning);

				game.Tap("Screen_MissionPowerEmpty(Clone)", "DidTapItem1");		// the stamina drink
				Assert.True(game.RunUntil(() => GameObject.Find("Dialog_MissionItemUse(Clone)") != null), game.Screen);
				game.Tap("Dialog_MissionItemUse(Clone)", "DidTapUse");
				Assert.True(game.RunUntil(() => GameObject.Find("Dialog_MissionItemUseResult(Clone)") != null), game.Screen);
				Assert.Equal("32", Label(game, "PGM_Ap"));			// the drink fills the maximum
				Assert.Equal("2", Label(game, "PGM_Num"));			// of the seed's three
				Assert.True(game.RunUntil(() => Label(game, "PGM_NumAction") == "32 (-5)"), game.Screen);
			}
		}

		[Fact]
		public void CheerPointsFillTheActionPointsUpToTheDaysUses()
		{
			using (var game = NewGame())
			{
				var p = game.Server.World.Player;
				OpenMission(game);
				PlayInnings(game, () => GameObject.Find("Screen_MissionPowerEmpty(Clone)") != null);		// the action points spent: 2 of level 6's 32
				game.Tap("Screen_MissionPowerEmpty(Clone)", "DidTapCheerPoint");
				Assert.True(game.RunUntil(() => GameObject.Find("Dialog_MissionPointUse(Clone)") != null), game.Screen);
				game.Tap("Dialog_MissionPointUse(Clone)", "DidTapUse");
				Assert.True(game.RunUntil(() => GameObject.Find("Dialog_MissionPointUseResult(Clone)") != null), game.Screen);
				Assert.Equal(32, p.ActionPoint);			// the stamina drink's 100 % for 30 cheer points
				Assert.Equal(0, p.CheerPoint);					// the seed's 30
				Assert.Equal("32", Label(game, "PGM_Ap"));
				Assert.True(YTSApp.SharedInstance.MyUser.Info.Static.IsLimitUseCheerPoint);		// the day's one use is spent
			}
		}

		[Fact]
		public void TheSeedsGameLevelsUpAtItsFourthInningWhichFindsASecretScout()
		{
			using (var game = NewGame())
			{
				OpenMission(game);						// the seed's game at its third inning, 1400 exp: level 6 at 1500 (Tm_team), an inning gives 50
				game.Tap("BottomButtons", "DidTapBottomButton0");
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_Caption3: 5")), game.Screen);
				game.Tap("BottomButtons", "DidTapBottomButton0");
				Assert.True(game.RunUntil(() => game.Screen.Contains("TextTexture: Btn_Continue")), game.Screen);
				Assert.Equal(5, game.Server.World.Player.Level);
				game.Tap("BottomButtons", "DidTapBottomButton0");
				Assert.True(game.RunUntil(() => GameObject.Find("Screen_MissionLevelUpEffect") != null), game.Screen);
				game.Tap("Screen_MissionLevelUpEffect", "DidTap");
				Assert.True(game.RunUntil(() => GameObject.Find("Screen_MissionLevelUp") != null), game.Screen);
				Assert.Equal(6, game.Server.World.Player.Level);
				Assert.Equal("5", Label(game, "PGM_TeamLv_B"));
				Assert.Equal("6", Label(game, "PGM_TeamLv_A"));
				Assert.Equal("30", Label(game, "PGM_ActionMax_B"));		// Tm_team level 5, as the seed holds it
				Assert.Equal("32", Label(game, "PGM_ActionMax_A"));		// Tm_team level 6
				// the screen takes a tap after its effect (two seconds): the player taps until it closes; the fourth inning's event follows
				Assert.True(game.RunUntil(() => (GameObject.Find("Screen_MissionLevelUp") != null && UserInput.Tap("Screen_MissionLevelUp", "DidTap") && false)
					|| (YTSScreenNavigator.SharedInstance.NowScene == YTSScene.SecretScout && GameObject.Find("Screen_SecretScoutTop") != null)), game.Screen);
			}
		}

		[Fact]
		public void WithAutoSellOnTheCardAnInningWinsIsSoldForItsPrice()
		{
			using (var game = NewGame())
			{
				var w = game.Server.World;
				OpenMission(game);
				game.Tap("Screen_Mission", "DidTapAutoSell");
				Assert.True(game.RunUntil(() => GameObject.Find("Dialog_CardAutoSellConfirm") != null), game.Screen);
				game.Tap("Dialog_CardAutoSellConfirm", "DidTapYes");
				Assert.True(game.RunUntil(() => w.Player.AutoSell == 1 && game.Screen.Contains("AutoSellBtnSprite: Mission_AutoSell_BtnOn")), game.Screen);
				int cards = w.Cards.Count, yp = w.Player.Yp;
				game.Tap("BottomButtons", "DidTapBottomButton0");
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_Caption3: 5")), game.Screen);
				game.Tap("BottomButtons", "DidTapBottomButton0");		// the third inning: a card joins
				Assert.True(game.RunUntil(() => !string.IsNullOrEmpty(Label(game, "PGM_CardSellYp"))), game.Screen);
				Assert.Equal(cards, w.Cards.Count);
				Assert.True(w.Player.Yp > yp);
				Assert.Equal((w.Player.Yp - yp).ToString(), Label(game, "PGM_CardSellYp"));
				Assert.True(game.RunUntil(() => Label(game, "PGM_YP") == w.Player.Yp.ToString("#,0")), game.Screen);		// the HUD counts the sale in
			}
		}

		[Fact]
		public void TheEighthInningMeetsABurstChallengeWhileTheBurstEventIsOn()
		{
			using (var game = NewGame())
			{
				var m = game.Server.World.Missions.First(x => x.Id == 5);
				OpenMission(game);
				PlayInnings(game, () => YTSScreenNavigator.SharedInstance.NowScene == YTSScene.BurstChallenge);		// the seed's game played on from its third inning
				Assert.Equal(8, m.Inning);
			}
		}

		[Fact]
		public void SpentPointsRecoverByTheWorldsClockAsTheClientCountsThem()
		{
			using (var game = NewGame())
			{
				var p = game.Server.World.Player;
				OpenMission(game);
				PlayInnings(game, () => GameObject.Find("Screen_MissionPowerEmpty(Clone)") != null);		// the action points spent: 2 of level 6's 32
				game.Tap("Screen_MissionPowerEmpty(Clone)", "DidTapMission");
				Assert.True(game.RunUntil(() => UserInput.Tap("Dock(Clone)", "DidTapMyPage")), game.Screen);
				game.AnswerNotices(() => UserInput.Tap("ListItem_MypageIcon_Raid(Clone)", "DidTap"));
				Assert.True(game.RunUntil(() => UserInput.Tap("ListItem_RaidTop_Rival", "DidTapStart")), game.Screen);
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_GamePointNowBefore") && UserInput.Tap("TopItemPrefab", "DidTapUse3Button")), game.Screen);
				Assert.True(game.RunUntil(() => p.GamePoint == 0 && GameObject.Find("View_ScoreBoard_HUD") != null), game.Screen);	// a full-power attack: the three game points
				ulong since = p.HealingActionTime;
				GS::GameServer.World.MoveClock(0.5);		// half an hour waited (the server's console: `clock 0.5`)
				Assert.True(game.RunUntil(() => (GameObject.Find("View_ScoreBoard_HUD") != null && UserInput.Tap("View_ScoreBoard_HUD", "DidTapClose") && false)
					|| (GameObject.Find("View_ScoreBoard_HUD") == null && UserInput.Tap("Dock(Clone)", "DidTapMission"))), game.Screen);
				Assert.True(game.RunUntil(() => UserInput.Tap("ListItemPrefab[ミッション]", "DidTap")), game.Screen);
				Assert.True(game.RunUntil(() => game.Screen.Contains("TextTexture: Btn_Start")), game.Screen);
				Assert.Equal(12, p.ActionPoint);			// ten action points (one per 180 s)
				Assert.InRange(p.GamePoint, 200, 210);		// two game points (a hundredth per 9 s)
				Assert.Equal(since + 1800, p.HealingActionTime);		// the part of a point already waited is kept
				var sync = YTSApp.SharedInstance.MyUser.Info.Static;
				Assert.Equal(12, sync.ActionPointWithRecovery);
				Assert.True(game.RunUntil(() => Label(game, "PGM_Points") == "2/3"), game.Screen);		// the mission's game points
			}
		}

		[Fact]
		public void TheStagesOpenGameIsWatchedAsADigestAndThenItsScoreboard()
		{
			using (var game = NewGame())
			{
				var w = game.Server.World;
				OpenMission(game);
				// the stage's games played through (the seed's fifth under way, then the sixth; the stamina drink once the points run out): the open game comes next
				PlayInnings(game, () => GameObject.Find("Screen_MissionPowerEmpty(Clone)") != null);
				game.Tap("Screen_MissionPowerEmpty(Clone)", "DidTapItem1");
				Assert.True(game.RunUntil(() => GameObject.Find("Dialog_MissionItemUse(Clone)") != null), game.Screen);
				game.Tap("Dialog_MissionItemUse(Clone)", "DidTapUse");
				PlayInnings(game, () => game.Screen.Contains("TextTexture: Btn_View"));
				Assert.Equal("7", Label(game, "PGM_Caption3"));		// the stage's seventh and last game
				Assert.True(w.Missions.Where(x => x.Id <= 6).All(x => x.Cleared == 1));
				game.Tap("BottomButtons", "DidTapBottomButton0");
				Assert.True(game.RunUntil(() => GameObject.Find("Screen_Digest") != null), game.Screen);
				Assert.Contains("PGM_Team_v: パワフルズ", game.Screen);
				Assert.True(game.RunUntil(() => !string.IsNullOrEmpty(Label(game, "PGM_Bottom9"))), game.Screen);	// the innings shown one by one

				var m = w.Missions.First(x => x.Id == 7);
				Assert.True(game.RunUntil(() => Label(game, "PGM_TopTotal") == m.HPoints.Sum().ToString() && Label(game, "PGM_BottomTotal") == m.VPoints.Sum().ToString()), game.Screen);	// a half inning's runs count up
				Assert.Equal(m.HPoints.Sum() > m.VPoints.Sum() ? 1 : 0, m.Cleared);
			}
		}

		/// <summary>My page → the pennant view: the match list of the games the season has played by the clock and not yet looked at.</summary>
		static void OpenPennant(GameHost game)
		{
			game.LoginToMyPage();
			Assert.True(game.RunUntil(() => GameObject.Find("View_Mypage_Pennant_Rookie") != null), game.Screen);
			game.Tap("View_Mypage_Pennant_Rookie", "DidTapBody");
			Assert.True(game.RunUntil(() => GameObject.Find("Screen_Pennant_MatchList") != null && (game.Screen.Contains("PGM_NumberOfGames") || game.Screen.Contains("Button_ConfirmEvent"))), game.Screen);
		}

		/// <summary>The game the match list has shown (the latest of those looked at).</summary>
		static GS::GameServer.PennantGame Shown(GameHost game) => game.Server.World.Events.PennantGames.Last(g => g.Mine && g.Checked == 1);

		[Fact]
		public void PennantFromMyPageListsTheGamesTheSeasonHasPlayedByTheClockWithMyPagesRankFromTheStandings()
		{
			using (var game = NewGame())
			{
				OpenPennant(game);
				var w = game.Server.World;
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_NumberOfGames")), game.Screen);
				string screen = game.Screen;
				var rivals = screen.Substring(screen.IndexOf("Screen_Pennant_MatchList")).Split('\n').Select(l => l.Trim())
					.Where(l => l.StartsWith("PGM_TeamName: ")).ToList();
				// the seed's season began 700 s ago: its first section (節, five games at 4:00), the NPC teams in turn, after the opening event
				Assert.Contains("PGM_LabelContents: ペナントレース開幕！", screen);
				Assert.Equal(new[] { "レッドスターズ", "ブルーウェーブ", "グリーンフォレスト", "イエローサンズ", "ホワイトベアーズ" }.Select(t => "PGM_TeamName: " + t), rivals);
				Assert.Equal(Enumerable.Repeat("PGM_Time: 4:00", 5), screen.Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("PGM_Time: ")));
				Assert.Equal(30, w.Events.PennantGames.Count);		// each game six: the player's and the other ten teams'
				var wins = w.Events.PennantGames.Where(g => g.Mine).Count(g => g.FastNpc == 0 ? g.FastScore > g.LastScore : g.LastScore > g.FastScore);
				Assert.Equal(wins, w.Player.PennantWins);
				Assert.Equal(w.Player.PennantRanking, YTSApp.SharedInstance.MyUser.Info.Static.PennantRanking);

				// the games looked at one by one: each shows its icon by its score (the player the visitor in the five)
				ConfirmEvent(game, 1);
				string[] Results() => System.Text.RegularExpressions.Regex.Matches(game.Screen, @"(WinLoseIcon: \w+)\s+[^\n]*\s+PGM_ScoreVisitor: (\d+)\s+PGM_ScoreHome: (\d+)")
					.Select(m => m.Groups[1] + " " + m.Groups[2] + "-" + m.Groups[3]).ToArray();
				for (int n = 1; n <= 5; n++)
				{
					Assert.True(game.RunUntil(() => UICamera.ColliderOn(UserInput.Find("Button_ViewResults"))), game.Screen);
					game.Tap("Screen_Pennant_MatchList", "DidTapSimpleCheck");
					Assert.True(game.RunUntil(() => Results().Length == n), n + "\n" + game.Screen);
				}
				Assert.Equal(new[] { "WinLoseIcon: Pennant_WinIcon 4-2", "WinLoseIcon: Pennant_DrawIcon 2-2", "WinLoseIcon: Pennant_WinIcon 1-0", "WinLoseIcon: Pennant_WinIcon 7-0", "WinLoseIcon: Pennant_WinIcon 4-2" }, Results());
			}
		}

		[Fact]
		public void APennantGameConfirmedFromTheMatchListShowsItsScoreboardAndTheSecretarysAdvice()
		{
			using (var game = NewGame())
			{
				OpenPennant(game);
				ConfirmEvent(game, 1);								// the season's opening comes before its games
				game.Tap("Screen_Pennant_MatchList", "DidTapScoreboard");		// a game not yet seen is the one selected
				Assert.True(game.RunUntil(() => GameObject.Find("View_ScoreBoard_ResultHUD") != null && !string.IsNullOrEmpty(Label(game, "PGM_Bottom9"))), game.Screen);
				var pg = Shown(game);
				Assert.Equal(pg.FastScore.ToString(), Label(game, "PGM_TopTotal"));
				Assert.Equal(pg.LastScore.ToString(), Label(game, "PGM_BottomTotal"));
				Assert.Equal(pg.LastRuns[8].ToString(), Label(game, "PGM_Bottom9"));	// the innings as played

				game.Tap("View_ScoreBoard_ResultHUD", "DidTapAdviceButton");		// the secretary reads the two orders
				Assert.True(game.RunUntil(() => GameObject.Find("Screen_SecretaryAdvice") != null && Label(game, "PGM_Message")?.Replace("\\n", "") ==
					"こちらの戦力2430、相手チームは2400。ほぼ互角の勝負です。先制点が勝負の分かれ目になりそうです！"), game.Screen);	// Tm_advice_list, the default advice: the two teams' power
			}
		}

		[Fact]
		public void APennantGamesDigestNamesItsTwoTeamsAndEndsInItsScoreboard()
		{
			using (var game = NewGame())
			{
				OpenPennant(game);
				ConfirmEvent(game, 1);								// the season's opening comes before its games
				game.Tap("Screen_Pennant_MatchList", "DidTapDispDigest");
				Assert.True(game.RunUntil(() => GameObject.Find("Screen_Digest") != null), game.Screen);
				var pg = Shown(game);
				var rival = game.Server.World.Rows("Tm_npc_team_name").First(r => GS::GameServer.World.I(r, 0) == pg.LastId);
				Assert.Contains("PGM_Team_v: パワフルズ", game.Screen);		// the teams by their places in the season's team list
				Assert.Contains("PGM_Team_h: " + GS::GameServer.World.S(rival, 1), game.Screen);
				Assert.True(game.RunUntil(() => GameObject.Find("View_ScoreBoard_ResultHUD") != null && !string.IsNullOrEmpty(Label(game, "PGM_Bottom9"))), game.Screen);
				Assert.Equal(pg.FastScore.ToString(), Label(game, "PGM_TopTotal"));
				Assert.Equal("閉じる", Label(game, "PGM_RightBtnTitle"));		// the right button closes the board, the left shows the next game
				Assert.Equal("次へ", Label(game, "PGM_LeftBtnTitle"));
				// the winning and losing pitchers with their records after the season's first game; a draw names none
				foreach (var (row, record) in new[] { ("勝投手", "1勝0敗0S"), ("敗投手", "0勝1敗0S") })
					Assert.Matches("itemName: " + row + "\\s+result" + (pg.FastScore == pg.LastScore ? "\\r?\\n" : ": .+" + record), game.Screen);
				// the play-by-play's first scoring half inning: its score reads visitor-home
				int half = Enumerable.Range(0, 18).First(h => (h % 2 == 0 ? pg.FastRuns : pg.LastRuns)[h / 2] > 0);
				game.RunUntil(() => false, 60);
				game.Tap("View_ScoreBoard_HUD", "DidTapMenu");
				game.Tap("View_ScoreBoardMenu", "DidTapMenuScore");
				Assert.True(game.RunUntil(() => { if (Label(game, "PGM_GameScore") != null) return true; UserInput.Tap("View_ScoreBoard_PlayByPlay", "DidTapNext"); return false; }), game.Screen);
				Assert.Equal(half % 2 == 0 ? pg.FastRuns[half / 2] + "-0" : "0-" + pg.LastRuns[half / 2], Label(game, "PGM_GameScore"));
				game.Tap("View_ScoreBoard_HUD", "DidTapMenu");
				game.Tap("View_ScoreBoardMenu", "DidTapMenuFielderScore");		// my batters: the seed's lead-off plays short
				Assert.True(game.RunUntil(() => Label(game, "PGM_PositionName") == "遊"), game.Screen);
			}
		}

		[Fact]
		public void TheSeasonsStandingsAndIndividualRecordsComeFromItsGames()
		{
			using (var game = NewGame())
			{
				var w = game.Server.World;
				OpenPennant(game);
				ConfirmEvent(game, 1);
				game.Tap("Screen_Pennant_MatchList", "DidTapAllCheck");
				Assert.True(game.RunUntil(() => GameObject.Find("GoDialogConfirmAllCheck(Clone)") != null), game.Screen);
				game.Tap("GoDialogConfirmAllCheck(Clone)", "DidTapOk");			// all the games looked at: the standings
				Assert.True(game.RunUntil(() => GameObject.Find("Screen_Pennant_ScheduleResult") != null && game.Screen.Contains("PGM_Title: 首位打者")), game.Screen);
				var lines = game.Screen.Split('\n').Select(l => l.Trim()).ToList();
				int mine = lines.IndexOf("PGM_TeamName: パワフルズ");
				var mySeason = w.Events.PennantGames.Where(g => g.Mine).ToList();
				Assert.Equal("PGM_RankNum: " + w.Player.PennantRanking, lines[mine - 1]);
				Assert.Equal("PGM_VictoryNum: " + w.Player.PennantWins, lines[mine + 1]);
				Assert.Equal("PGM_DrawNum: " + mySeason.Count(g => g.FastScore == g.LastScore), lines[mine + 3]);
				// the schedule: the latest section (節) played, its five games under their start time
				Assert.Equal(new[] { "PGM_Time: 4:00" }.Concat(mySeason.Select(g => "PGM_GameNum: " + g.Num)), lines.SkipWhile(l => l != "Screen_Pennant_ScheduleResult").Where(l => l.StartsWith("PGM_Time: ") || l.StartsWith("PGM_GameNum: ")));
				// each card's own season (get_pennant_card_info): the ordered cards played every game, the others none; the pitcher won the team's wins
				var cards = YTSApp.SharedInstance.MyUser.CardList.List;
				var ace = w.Cards.First(c => c.Positions[0] >= 14);
				Assert.All(w.Cards, c => Assert.Equal(c.Orders[0] > 0 || c == ace ? mySeason.Count : 0, cards.First(x => x.Index == c.Index).PennantRecord.GameNum));
				Assert.Equal("PGM_VictoryNum: " + cards.First(x => x.Index == ace.Index).PennantRecord.Title_0, lines[mine + 1]);

				Assert.False(UserInput.Tap("BeforeSeason", "GoBeforeSeason"), "no previous season in the world's first");
				game.Tap("scheduleList/individualResultTitle", "DidTapGoToIndividualPerformanceDetail");
				Assert.True(game.RunUntil(() => GameObject.Find("Screen_Pennant_RankingDetails") != null && game.Screen.Contains("PGM_IndexTitle: 打点王ランキング")), game.Screen);
				lines = game.Screen.Split('\n').Select(l => l.Trim()).ToList();
				// a side's runs are dealt round its nine from the lead-off (the stand-in's rule): the lead-off batters lead the runs batted in
				int LeadOff(int runs) => System.Math.Min(4, runs / 9 + (runs % 9 > 0 ? 1 : 0));
				int most = w.Events.PennantGames.SelectMany(g => new[] { (g.FastNpc, g.FastId, g.FastScore), (g.LastNpc, g.LastId, g.LastScore) })
					.GroupBy(t => (t.Item1, t.Item2)).Max(t => t.Sum(x => LeadOff(x.Item3)));
				int rbi = lines.IndexOf("PGM_IndexTitle: 打点王ランキング");
				Assert.Equal("PGM_PlayerScore: " + most, lines.Skip(rbi).First(l => l.StartsWith("PGM_PlayerScore: ")));
			}
		}

		/// <summary>Confirms the match list's event: each window it opens is tapped through until none is left.</summary>
		static void ConfirmEvent(GameHost game, int eventNum)
		{
			Assert.True(game.RunUntil(() => game.Screen.Contains("Button_ConfirmEvent")), game.Screen);
			game.Tap("Screen_Pennant_MatchList", "DidTapConfirmEvent");
			var w = game.Server.World;
			Assert.True(game.RunUntil(() =>
			{
				var window = (PennantEventWindow)Object.FindObjectOfType(typeof(PennantEventWindow));
				if (window != null && window.gameObject.activeInHierarchy)
				{
					game.Tap(window.name, "DidTap");
				}
				return w.Events.PennantEventChecked >= eventNum && Object.FindObjectOfType(typeof(PennantEventWindow)) == null;
			}, 6000), game.Screen);
		}

		[Fact]
		public void TheSeasonsOpeningEventPaysItsDayAwardsForTheSeedsFirstGameWonAndMyPageShowsThem()
		{
			using (var game = NewGame())
			{
				OpenPennant(game);
				int yp = int.Parse(Label(game, "PGM_YPNum"), System.Globalization.NumberStyles.AllowThousands);
				ConfirmEvent(game, 1);							// the seed's first game won 4-2: the day's pitcher and batter, 500 YP each
				game.Tap("Dock(Clone)", "DidTapMyPage");
				Assert.True(game.RunUntil(() => GameObject.Find("Screen_MypageMain(Clone)") != null && Label(game, "PGM_YPNum") == (yp + 1000).ToString("#,0")), game.Screen);
			}
		}

		[Fact]
		public void AfterTheSeasonsLastGameTheClosingEventGivesTheAwardOfThePlayersRank()
		{
			using (var game = NewGame())
			{
				GS::GameServer.World.MoveClock(12);		// the player comes back twelve hours on: the season's 144 games (a section of five every 1500 s) played
				OpenPennant(game);
				// the season looked at item by item (each event's windows tapped through, each game's result seen) up to the closing event
				bool On(string button) => UserInput.Find(button) != null && UICamera.ColliderOn(UserInput.Find(button));
				int Yp() => int.Parse(Label(game, "PGM_YPNum"), System.Globalization.NumberStyles.AllowThousands);
				int yp = 0;
				Assert.True(game.RunUntil(() =>
				{
					var window = (PennantEventWindow)Object.FindObjectOfType(typeof(PennantEventWindow));
					if (GameObject.Find("Dialog_Pennant_EventDailyMVP(Clone)") != null) return true;
					if (window != null && window.gameObject.activeInHierarchy) game.Tap(window.name, "DidTap");
					else if (On("Button_ConfirmEvent")) { Assert.True(Yp() >= yp, "the HUD's YP never drops: the games' YP it added is the world's too"); yp = Yp(); game.Tap("Screen_Pennant_MatchList", "DidTapConfirmEvent"); }
					else if (On("Button_ViewResults")) game.Tap("Screen_Pennant_MatchList", "DidTapSimpleCheck");
					return false;
				}, 30000), game.Screen);
				// the closing event: MVP, titles, the result; the award of the final rank, 1000 YP for the 6th ... 6000 for the 1st
				string rank = game.Screen.Split("TopResultInfo")[1].Split('\n').Select(l => l.Trim()).First(l => l.StartsWith("PGM_Rank: "));
				int rankAward = (7 - int.Parse(rank.Substring(10).TrimEnd('位'))) * 1000;
				Assert.Equal(rankAward + "YP獲得", Label(game, "PGM_PrizeYP1"));
				foreach (var names in new[] { "Dialog_Pennant_EventDailyMVP", "Screen_Pennant_EventPersonalTitle", "Dialog_PennantEventResult|Dialog_PennantEventResultFailure" })
				{
					GameObject window = null;
					Assert.True(game.RunUntil(() => (window = names.Split('|').Select(n => GameObject.Find(n + "(Clone)")).FirstOrDefault(g => g != null)) != null), game.Screen);
					game.Tap(window.name, "DidTap");
				}
				Assert.True(game.RunUntil(() => Object.FindObjectOfType(typeof(PennantEventWindow)) == null && Label(game, "PGM_EventBtnTitle") == "ペナントへ"), game.Screen);
				Assert.True(Yp() - yp >= rankAward, "with the MVP's and the titles' awards");
				var p = game.Server.World.Player;
				Assert.Equal(p.PennantWins + "勝" + p.PennantLosses + "敗" + (p.PennantGamesPlayed - p.PennantWins - p.PennantLosses) + "分", Label(game, "PGM_Record"));	// the closing event's record
			}
		}
	}
}
