// J29-J36: the event modes (raid, owner versus, workout, super burst, burst challenge, ranking rewards, quiz, hometown).
// Each mode is entered as its my-page icon / dock menu item does (the navigator's GoToScene*), then driven by its own handlers.
using System;
using PELDETRO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class EventModeTests
	{
		static T Find<T>() where T : Component => (T)UnityEngine.Object.FindObjectOfType(typeof(T));

		static void Tap<T>(GameHost game, string handler) where T : Component
		{
			Assert.True(game.RunUntil(() => Find<T>() != null), typeof(T).Name);
			Find<T>().SendMessage(handler);
		}

		static void Enter(GameHost game, Action<YTSScreenNavigator> goTo, YTSScene scene)
		{
			game.LoginToMyPage();
			goTo(YTSScreenNavigator.SharedInstance);
			Assert.True(game.RunUntil(() => YTSScreenNavigator.SharedInstance.NowScene == scene), scene.ToString());
		}

		/// <summary>The raid list, a rival's battle screen and one attack: the scoreboard comes up.</summary>
		static void AttackTheRaidRival(GameHost game)
		{
			Enter(game, n => n.GoToSceneRaid(b => { }), YTSScene.Raid);
			Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_PointNow: " + game.Server.World.Events.RaidHp)), "the rival on the list");
			GameObject.Find("ListItem_RaidTop_Rival").SendMessage("DidTapStart");
			Tap<View_ListItem_RaidBattleTop>(game, "DidTapUse1Button");
			Assert.True(game.RunUntil(() => Find<Screen_ScoreBoard_Result>() != null), "the scoreboard");
		}

		#region J29 raid
		[Fact]
		public void AttackingTheRaidRivalShowsTheScoreboardAndTheListThenShowsItsPointsLeft()
		{
			using (var game = new GameHost())
			{
				AttackTheRaidRival(game);
				var e = game.Server.World.Events;
				Assert.True(e.RaidHp < 1000);
				Assert.Equal(200, game.Server.World.Player.GamePoint);	// one of three game points
				Tap<View_ScoreBoard_HUD>(game, "DidTapClose");
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_PointNow: " + e.RaidHp) && Find<Screen_RaidTop>() != null), "back on the list");
				Assert.Contains("PGM_GamePointNow: 2", game.Screen);
				Assert.Contains("PGM_GetNum: " + e.RaidPoint, game.Screen);
			}
		}

		[Fact]
		public void AReliefRequestAfterAnAttackReachesTheFriendsOnce()
		{
			using (var game = new GameHost())
			{
				AttackTheRaidRival(game);
				Tap<View_ScoreBoard_ResultHUD>(game, "DidTapRestartConfigInherit");
				Tap<Dialog_ReliefRequest>(game, "DidTapReliefRequest");
				Assert.True(game.RunUntil(() => Find<Dialog_ReliefRequestFinish>() != null), "relief sent");
				Assert.Equal(1, game.Server.World.Events.RaidReliefCount);
				Assert.All(game.Server.World.Friends, f => Assert.Equal(1, f.RecvRaidCount));
			}
		}

		[Fact]
		public void BeatingTheRivalLeadsToTheResultWithItsReward()
		{
			using (var game = new GameHost())
			{
				game.Server.World.Events.RaidHp = 40;
				int sp = game.Server.World.Player.Sp;
				AttackTheRaidRival(game);
				Tap<View_ScoreBoard_ResultHUD>(game, "DidTapReceipt");
				Assert.True(game.RunUntil(() => Find<Screen_RaidResult>() != null && game.Screen.Contains("PGM_RestPoint: 0")), "the result");
				Assert.True(game.RunUntil(() => game.Server.World.Events.RaidResultGained == 1), "the reward taken");
				Assert.True(game.Server.World.Player.Sp > sp);
			}
		}
		#endregion

		#region J30 owner versus
		[Fact]
		public void AnOwnerVersusGameAgainstARivalIsCountedAndShowsTheScoreboard()
		{
			using (var game = new GameHost())
			{
				Enter(game, n => n.GoToSceneOwnerVersus(b => { }, PELDETRO.OwnerVersus.OwnerVersusScreen.Mode.Top), YTSScene.OwnerVersus);
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_TeamName: スラッガーズ")), "the rivals");
				var rival = GameObject.Find("ListItem_OwnerVersusTopUser");
				rival.SendMessage("OnPress", true);
				rival.SendMessage("OnPress", false);
				Tap<View_ListItem_OwnerVersusBattleTop>(game, "DidTapNormalPowerBattle");
				Assert.True(game.RunUntil(() => Find<Screen_ScoreBoard_Result>() != null && game.Screen.Contains("PGM_TeamNameHome: スラッガーズ")), "the scoreboard");
				var e = game.Server.World.Events;
				Assert.Equal(1, e.OvWin + e.OvLose + e.OvDraw);
				Assert.Equal(400, game.Server.World.Player.OwnerVsPoint);
			}
		}
		#endregion

		#region J34 ranking rewards
		[Fact]
		public void TheRaidRankingsBonusButtonShowsMyRankTheNextRankerAndTheirRewards()
		{
			using (var game = new GameHost())
			{
				Enter(game, n => n.GoToSceneRaid(b => { }), YTSScene.Raid);
				Tap<Screen_RaidTop>(game, "DidTapRanking");
				Tap<Screen_RaidRanking>(game, "DidTapBonus");
				Assert.True(game.RunUntil(() => Find<Screen_MyRank>() != null), "my rank");
				var screen = game.Screen;
				Assert.Contains("PGM_Data1: 5", screen);			// the next ranker: 5th, 50 points, 51 to pass
				Assert.Contains("PGM_Data3: 51", screen);
				Assert.Contains("PGM_Data: 試合ドリンク", screen);	// the rewards of ranks 4 and below
			}
		}
		#endregion

		#region J35 quiz
		[Fact]
		public void TheQuizListsItsCategoriesAndARightAnswerIsRewardedOnce()
		{
			using (var game = new GameHost())
			{
				Enter(game, n => n.GoToSceneQuiz(b => { }), YTSScene.Quiz);
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_QuizTitle: ルール") && game.Screen.Contains("PGM_QuizTitle: 歴史")), "the categories");
				int presents = game.Server.World.Presents.Count;
				GameObject.Find("ListItem_QuizTitle").SendMessage("DidTapItem");
				Assert.True(game.RunUntil(() => Find<View_QuizMain>() != null && game.Screen.Contains("PGM_Label_Answer1: ")), "the question");
				// the right answer's side is drawn at random: tap that side
				Find<View_QuizMain>().SendMessage(Find<View_QuizMain>().m_answerFlag ? "DidTapLeft" : "DidTapRight");
				Assert.True(game.RunUntil(() => game.Server.World.Events.QuizAnswered.Contains(11) && game.Server.World.Presents.Count > presents), "the answer sent");
				EngineLoop.RunFrames(30);
				Assert.Equal(presents + 1, game.Server.World.Presents.Count);
			}
		}
		#endregion

		#region J36 hometown
		[Fact]
		public void TheHometownShowsItsAreasWithTheHomeAreaRankedUp()
		{
			using (var game = new GameHost())
			{
				Enter(game, n => n.GoToSceneHometown(b => { }), YTSScene.Hometown);
				Assert.True(game.RunUntil(() => Find<Screen_HomeTown>() != null && game.Screen.Contains("View_HomeTown_Item")), "the areas");
				var screen = game.Screen;
				Assert.Contains("PGM_Progress: 0.0%", screen);
				Assert.Contains("RankIcon: cmn_RankIcon_G", screen);	// the home area (rank 2)
				Assert.Contains("RankIcon: cmn_RankIcon_H", screen);
			}
		}
		#endregion
	}
}
