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
				int ep = game.Server.World.Player.Ep;		// the seed's raid is in its event period (Tm_raid_control): EP
				AttackTheRaidRival(game);
				Tap<View_ScoreBoard_ResultHUD>(game, "DidTapReceipt");
				Assert.True(game.RunUntil(() => Find<Screen_RaidResult>() != null && game.Screen.Contains("PGM_RestPoint: 0")), "the result");
				Assert.True(game.RunUntil(() => game.Server.World.Events.RaidResultGained == 1), "the reward taken");
				Assert.True(game.Server.World.Player.Ep > ep);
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

		#region J31 owner training (workout)
		[Fact]
		public void TheWorkoutShowsOneCardPerTrainingRowAndATrainingEvolvesItsCard()
		{
			using (var game = new GameHost())
			{
				Enter(game, n => n.GoToSceneOwnerVersus(b => { }, PELDETRO.OwnerVersus.OwnerVersusScreen.Mode.Workout), YTSScene.OwnerVersus);
				Assert.True(game.RunUntil(() => Find<PELDETRO.OwnerVersus.Workout.View_WorkoutPlayer>() != null), "the training cards");
				Assert.Contains("PGM_Name: 山田　太郎", game.Screen);	// the three rows' cards
				Assert.Contains("PGM_Name: 佐藤　次郎", game.Screen);
				Assert.Contains("PGM_Name: 鈴木　三郎", game.Screen);
				GameObject.Find("View_WorkoutPlayer").SendMessage("DidTapWorkout");
				Tap<Dialog_Workout_Check>(game, "DidTapOk");
				var w = game.Server.World;
				Assert.True(game.RunUntil(() => w.Events.Trainings == 1), "trained");
				Assert.Equal(10010006UL, w.Card(1).Id);	// the star evolved into the row's ultra star
				Assert.True(game.RunUntil(() => game.Screen.Contains("Name_jp: 伊藤　六郎")), "the result shows the ultra star");
				Tap<Screen_WorkoutLimitUpEffect>(game, "DidTap");
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_TryNum: 2") && game.Screen.Contains("RarityIcon: icon_us2")), "the card and the count updated");
			}
		}
		#endregion

		#region J32-J33 super burst
		[Fact]
		public void TheSuperBurstTopListsThePickedUpCards()
		{
			using (var game = new GameHost())
			{
				Enter(game, n => n.GoToSceneBurstMain(b => { }), YTSScene.BurstMain);
				Assert.True(game.RunUntil(() => Find<View_ListItem_Player>() != null), "the pickup cards");
				Assert.Contains("PGM_Name: 佐藤　次郎", game.Screen);	// the seed's pickup cards 2, 3 and 4
				Assert.Contains("PGM_Name: 鈴木　三郎", game.Screen);
				Assert.Contains("PGM_Name: 高橋　四郎", game.Screen);
			}
		}

		[Fact]
		public void WithNothingPickedUpTheTopOffersAPickupThatChoosesThreeCardsForItsPrice()
		{
			using (var game = new GameHost())
			{
				var w = game.Server.World;
				w.Events.PickupCards.Clear();
				w.Player.Yp = 12000;
				Enter(game, n => n.GoToSceneBurstMain(b => { }), YTSScene.BurstMain);
				Assert.True(game.RunUntil(() => game.Screen.Contains("PickupButton")), "the not-picked-up view");
				Assert.Null(Find<View_ListItem_Player>());
				Tap<Screen_BurstMainTop>(game, "DidTapPickup");
				Tap<Dialog_BurstMainPickup>(game, "DidTapYes");
				Assert.True(game.RunUntil(() => Find<View_ListItem_Player>() != null), "the picked cards");
				Assert.Equal(3, w.Events.PickupCards.Count);
				Assert.Equal(2000, w.Player.Yp);	// 10000 YP and a ticket
				Assert.Equal(0, w.Player.SpecialCoachingTicketCount);
			}
		}

		[Fact]
		public void ABurstChallengeOfTheFirstPickupCardIsPaidAndShowsItsResult()
		{
			using (var game = new GameHost())
			{
				Enter(game, n => n.GoToSceneBurstMain(b => { }), YTSScene.BurstMain);
				Tap<Screen_BurstMainTop>(game, "DidTapChallenge");
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_NeedYP")), "the challenge's cost");
				Tap<Dialog_BurstMainChallenge>(game, "DidTapYes");
				Assert.True(game.RunUntil(() => YTSScreenNavigator.SharedInstance.NowScene == YTSScene.BurstChallenge), "the challenge");
				var w = game.Server.World;
				w.Rand = new System.Random(0);	// the server's draw: a success
				Tap<Screen_BurstChallenge_Top>(game, "DidTapPaid");
				Tap<View_Dialog_BurstChallenge_LegendaryCoachPractice>(game, "DidTapYes");
				Tap<View_BurstChallenge_Drama>(game, "DidTapNext");	// the training
				EngineLoop.Step();
				Tap<View_BurstChallenge_Drama>(game, "DidTapNext");	// the success
				Tap<View_BurstChallenge_Awakening>(game, "DidTapNext");
				Assert.True(game.RunUntil(() => Find<Screen_BurstChallenge_Result>() != null), "the result");
				Assert.Contains("PGM_AbilityNum0: 43 (+2)", game.Screen);	// 佐藤, the first pickup card: every ability +2
				Assert.Equal(1, w.Card(2).AbExpCount);
				Assert.Equal(4000, w.Player.Yp);	// the first challenge's 1000 YP and 50 YC
				Assert.Equal(2950, w.Player.Yc);
			}
		}
		#endregion
	}
}
