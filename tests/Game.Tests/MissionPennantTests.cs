// J27 mission (story games, level up, item use), J28 pennant (the league season), J44 match digest & scoreboard.
extern alias GS;
using System.Linq;
using PELDETRO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class MissionPennantTests
	{
		/// <summary>A game whose player took today's login bonus already (so my page shows its icons at once).</summary>
		static GameHost NewGame()
		{
			var game = new GameHost();
			game.Server.World.LoginBonus.LastGainDay = GS::GameServer.World.Now;
			return game;
		}

		static void Tap(string name, string handler)
		{
			var go = GameObject.Find(name);
			Assert.True(go != null, name);
			go.SendMessage(handler);
		}

		/// <summary>My page → the mission icon → the stage select of the stage being played.</summary>
		static void OpenMission(GameHost game)
		{
			game.LoginToMyPage();
			Assert.True(game.RunUntil(() => GameObject.Find("ListItem_MypageIcon_Mission(Clone)") != null), game.Screen);
			Tap("ListItem_MypageIcon_Mission(Clone)", "DidTap");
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
				Tap("BottomButtons", "DidTapBottomButton0");		// start the selected game
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_Caption3: 1")), game.Screen);
				Tap("BottomButtons", "DidTapBottomButton0");		// play the first inning
				Assert.True(game.RunUntil(() => game.Screen.Contains("TextTexture: Btn_Continue")), game.Screen);

				var m = game.Server.World.Missions.First(x => x.Id == 1);
				Assert.Equal(1, m.Inning);
				Assert.Equal(m.HPoints[0].ToString(), Label(game, "PGM_Home1"));
				Assert.Equal(m.VPoints[0].ToString(), Label(game, "PGM_Visitor1"));
				Assert.Equal(5, game.Server.World.Player.ActionPoint);		// 10 less the level's 5
				Assert.Equal("5 (-5)", Label(game, "PGM_NumAction"));
			}
		}

		[Fact]
		public void WithoutActionPointsNoInningIsPlayedAndAStaminaDrinkFillsThem()
		{
			using (var game = NewGame())
			{
				game.Server.World.Player.ActionPoint = 0;
				OpenMission(game);
				Tap("BottomButtons", "DidTapBottomButton0");
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_Caption3: 1")), game.Screen);
				Tap("BottomButtons", "DidTapBottomButton0");
				Assert.True(game.RunUntil(() => GameObject.Find("Screen_MissionPowerEmpty(Clone)") != null), game.Screen);
				Assert.Equal(0, game.Server.World.Missions.First(x => x.Id == 1).Inning);

				Tap("Screen_MissionPowerEmpty(Clone)", "DidTapItem1");		// the stamina drink
				Assert.True(game.RunUntil(() => GameObject.Find("Dialog_MissionItemUse(Clone)") != null), game.Screen);
				Tap("Dialog_MissionItemUse(Clone)", "DidTapUse");
				Assert.True(game.RunUntil(() => GameObject.Find("Dialog_MissionItemUseResult(Clone)") != null), game.Screen);
				Assert.Equal(10, game.Server.World.Player.ActionPoint);
				Assert.Equal(2, game.Server.World.Items.First(i => i.Id == 10).Count);
				Assert.Equal("10 (-5)", Label(game, "PGM_NumAction"));
			}
		}

		[Fact]
		public void CheerPointsFillTheActionPointsUpToTheDaysUses()
		{
			using (var game = NewGame())
			{
				var p = game.Server.World.Player;
				p.ActionPoint = 0;
				p.CheerPoint = 40;
				p.CheerPointCount1day = 1;
				OpenMission(game);
				Tap("BottomButtons", "DidTapBottomButton0");
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_Caption3: 1")), game.Screen);
				Tap("BottomButtons", "DidTapBottomButton0");
				Assert.True(game.RunUntil(() => GameObject.Find("Screen_MissionPowerEmpty(Clone)") != null), game.Screen);
				Tap("Screen_MissionPowerEmpty(Clone)", "DidTapCheerPoint");
				Assert.True(game.RunUntil(() => GameObject.Find("Dialog_MissionPointUse(Clone)") != null), game.Screen);
				Tap("Dialog_MissionPointUse(Clone)", "DidTapUse");
				Assert.True(game.RunUntil(() => GameObject.Find("Dialog_MissionPointUseResult(Clone)") != null), game.Screen);
				Assert.Equal(10, p.ActionPoint);			// the stamina drink's 100 % for 30 cheer points
				Assert.Equal(10, p.CheerPoint);
				Assert.Equal("10", Label(game, "PGM_Ap"));
				Assert.True(YTSApp.SharedInstance.MyUser.Info.Static.IsLimitUseCheerPoint);		// the day's one use is spent
			}
		}

		[Fact]
		public void AnInningThatReachesTheNextLevelShowsTheLevelUp()
		{
			using (var game = NewGame())
			{
				game.Server.World.Player.Exp = 1490;			// level 6 at 1500 (Tm_team), an inning gives 50
				OpenMission(game);
				Tap("BottomButtons", "DidTapBottomButton0");
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_Caption3: 1")), game.Screen);
				Tap("BottomButtons", "DidTapBottomButton0");
				Assert.True(game.RunUntil(() => GameObject.Find("Screen_MissionLevelUpEffect") != null), game.Screen);
				Tap("Screen_MissionLevelUpEffect", "DidTap");
				Assert.True(game.RunUntil(() => GameObject.Find("Screen_MissionLevelUp") != null), game.Screen);
				Assert.Equal(6, game.Server.World.Player.Level);
				Assert.Equal("5", Label(game, "PGM_TeamLv_B"));
				Assert.Equal("6", Label(game, "PGM_TeamLv_A"));
				Assert.Equal("32", Label(game, "PGM_ActionMax_A"));		// Tm_team level 6
			}
		}

		[Fact]
		public void TheStagesOpenGameIsWatchedAsADigestAndThenItsScoreboard()
		{
			using (var game = NewGame())
			{
				var w = game.Server.World;
				w.Missions.Clear();
				for (int i = 1; i <= 6; i++) w.Missions.Add(new GS::GameServer.MissionProgress { Id = i, Inning = 9, Cleared = 1 });
				OpenMission(game);
				Tap("BottomButtons", "DidTapBottomButton0");		// the open game is the one selected
				Assert.True(game.RunUntil(() => game.Screen.Contains("TextTexture: Btn_View")), game.Screen);
				Tap("BottomButtons", "DidTapBottomButton0");
				Assert.True(game.RunUntil(() => GameObject.Find("Screen_Digest") != null), game.Screen);
				Assert.Contains("PGM_Team_v: パワフルズ", game.Screen);
				Assert.True(game.RunUntil(() => !string.IsNullOrEmpty(Label(game, "PGM_Bottom9"))), game.Screen);	// the innings shown one by one

				var m = w.Missions.First(x => x.Id == 7);
				Assert.Equal(m.HPoints.Sum().ToString(), Label(game, "PGM_TopTotal"));
				Assert.Equal(m.VPoints.Sum().ToString(), Label(game, "PGM_BottomTotal"));
				Assert.Equal(m.HPoints.Sum() > m.VPoints.Sum() ? 1 : 0, m.Cleared);
			}
		}

		[Fact]
		public void PennantFromMyPageShowsTheLeagueOfSixTeamsReadBackFromTheSavedAnswers()
		{
			using (var game = NewGame())
			{
				game.LoginToMyPage();
				Assert.True(game.RunUntil(() => GameObject.Find("View_Mypage_Pennant_Rookie") != null), game.Screen);
				Tap("View_Mypage_Pennant_Rookie", "DidTapBody");
				Assert.True(game.RunUntil(() => YTSScreenNavigator.SharedInstance.NowScene == YTSScene.Pennant && game.Screen.Contains("rankingContents")), game.Screen);
				string screen = game.Screen;
				var teams = screen.Substring(screen.IndexOf("Screen_Pennant_ScheduleResult")).Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("PGM_TeamName: ")).Take(6).ToList();
				Assert.Equal(new[] { "パワフルズ", "レッドスターズ", "ブルーウェーブ", "グリーンフォレスト", "イエローサンズ", "ホワイトベアーズ" },
					teams.Select(t => t.Substring("PGM_TeamName: ".Length)));
			}
		}

		[Fact]
		public void PennantGamesNotYetSeenAreListedInTheMatchListAgainstTheirRivals()
		{
			using (var game = NewGame())
			{
				GS::GameServer.Api.PlayPennantGame(game.Server.World);		// the season's schedule plays two games
				GS::GameServer.Api.PlayPennantGame(game.Server.World);
				game.LoginToMyPage();
				Assert.True(game.RunUntil(() => GameObject.Find("View_Mypage_Pennant_Rookie") != null), game.Screen);
				Tap("View_Mypage_Pennant_Rookie", "DidTapBody");
				Assert.True(game.RunUntil(() => GameObject.Find("Screen_Pennant_MatchList") != null && game.Screen.Contains("PGM_NumberOfGames")), game.Screen);
				string screen = game.Screen;
				var rivals = screen.Substring(screen.IndexOf("Screen_Pennant_MatchList")).Split('\n').Select(l => l.Trim())
					.Where(l => l.StartsWith("PGM_TeamName: ")).ToList();
				Assert.Equal(new[] { "PGM_TeamName: レッドスターズ", "PGM_TeamName: ブルーウェーブ" }, rivals);
				Assert.Null(GameObject.Find("Screen_Pennant_ScheduleResult"));
			}
		}

		[Fact]
		public void APennantGameConfirmedFromTheMatchListShowsItsScoreboardAndTheSecretarysAdvice()
		{
			using (var game = NewGame())
			{
				var pg = GS::GameServer.Api.PlayPennantGame(game.Server.World);
				game.LoginToMyPage();
				Assert.True(game.RunUntil(() => GameObject.Find("View_Mypage_Pennant_Rookie") != null), game.Screen);
				Tap("View_Mypage_Pennant_Rookie", "DidTapBody");
				Assert.True(game.RunUntil(() => GameObject.Find("Screen_Pennant_MatchList") != null && game.Screen.Contains("PGM_NumberOfGames")), game.Screen);
				Tap("Screen_Pennant_MatchList", "DidTapScoreboard");		// the game not yet seen is the one selected
				Assert.True(game.RunUntil(() => GameObject.Find("View_ScoreBoard_ResultHUD") != null && !string.IsNullOrEmpty(Label(game, "PGM_Bottom9"))), game.Screen);
				Assert.Equal(1, pg.Checked);
				Assert.Equal(pg.FastScore.ToString(), Label(game, "PGM_TopTotal"));
				Assert.Equal(pg.LastScore.ToString(), Label(game, "PGM_BottomTotal"));

				Tap("View_ScoreBoard_ResultHUD", "DidTapAdviceButton");		// the secretary reads the two orders
				Assert.True(game.RunUntil(() => GameObject.Find("Screen_SecretaryAdvice") != null && Label(game, "PGM_Message") == "アドバイス0"), game.Screen);	// Tm_advice_list, the default advice
			}
		}

		[Fact]
		public void APennantGamesDigestNamesItsTwoTeamsAndEndsInItsScoreboard()
		{
			using (var game = NewGame())
			{
				var pg = GS::GameServer.Api.PlayPennantGame(game.Server.World);
				game.LoginToMyPage();
				Assert.True(game.RunUntil(() => GameObject.Find("View_Mypage_Pennant_Rookie") != null), game.Screen);
				Tap("View_Mypage_Pennant_Rookie", "DidTapBody");
				Assert.True(game.RunUntil(() => GameObject.Find("Screen_Pennant_MatchList") != null && game.Screen.Contains("PGM_NumberOfGames")), game.Screen);
				Tap("Screen_Pennant_MatchList", "DidTapDispDigest");
				Assert.True(game.RunUntil(() => GameObject.Find("Screen_Digest") != null), game.Screen);
				Assert.Contains("PGM_Team_v: パワフルズ", game.Screen);		// the teams by their places in the season's team list
				Assert.Contains("PGM_Team_h: レッドスターズ", game.Screen);
				Assert.True(game.RunUntil(() => GameObject.Find("View_ScoreBoard_ResultHUD") != null && !string.IsNullOrEmpty(Label(game, "PGM_Bottom9"))), game.Screen);
				Assert.Equal(1, pg.Checked);
				Assert.Equal(pg.FastScore.ToString(), Label(game, "PGM_TopTotal"));
			}
		}

		[Fact]
		public void AfterTheSeasonsLastGameTheClosingEventGivesTheAwardOfThePlayersRank()
		{
			using (var game = NewGame())
			{
				var w = game.Server.World;
				w.Events.PennantSeasonGames = 2;
				GS::GameServer.Api.PlayPennantGame(w).Checked = 1;		// the season's two games, already looked at
				GS::GameServer.Api.PlayPennantGame(w).Checked = 1;
				int yp = w.Player.Yp;
				game.LoginToMyPage();
				Assert.True(game.RunUntil(() => GameObject.Find("View_Mypage_Pennant_Rookie") != null), game.Screen);
				Tap("View_Mypage_Pennant_Rookie", "DidTapBody");
				Assert.True(game.RunUntil(() => GameObject.Find("Screen_Pennant_MatchList") != null && game.Screen.Contains("PENNANT_EVENT_CONFIRM_BTN_TITLE")), game.Screen);
				Tap("Screen_Pennant_MatchList", "DidTapConfirmEvent");			// the closing event: MVP, titles, the result
				Assert.True(game.RunUntil(() => GameObject.Find("Dialog_Pennant_EventDailyMVP(Clone)") != null), game.Screen);
				Assert.True(w.Player.Yp - yp >= 1000, "the award of the rank: 1000 YP for the 6th ... 6000 for the 1st");
				Assert.Equal((w.Player.Yp - yp) + "YP獲得", Label(game, "PGM_PrizeYP1"));
				foreach (var names in new[] { "Dialog_Pennant_EventDailyMVP", "Screen_Pennant_EventPersonalTitle", "Dialog_PennantEventResult|Dialog_PennantEventResultFailure" })
				{
					GameObject window = null;
					Assert.True(game.RunUntil(() => (window = names.Split('|').Select(n => GameObject.Find(n + "(Clone)")).FirstOrDefault(g => g != null)) != null), game.Screen);
					window.GetComponent<PennantEventWindow>().Duration = 0.2f;		// the prefab's slide
					window.SendMessage("DidTap");
				}
				Assert.True(game.RunUntil(() => w.Events.PennantEventChecked == 8 && Object.FindObjectOfType(typeof(PennantEventWindow)) == null), game.Screen);
			}
		}
	}
}
