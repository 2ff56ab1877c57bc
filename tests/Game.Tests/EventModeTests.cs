// The event modes (raid, owner versus, workout, super burst, burst challenge, ranking rewards, quiz, hometown).
// Each mode is entered as a player goes, by my page's icon or the dock's menu, then driven by its own handlers.
extern alias GS;
using System;
using System.Linq;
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

		/// <summary>Waits until what the screen shows can be tapped, and taps it.</summary>
		static void TapWhen(GameHost game, string spec, string method) =>
			Assert.True(game.RunUntil(() => UserInput.Tap(spec, method)), "tap " + spec + " " + method);

		/// <summary>Taps a result screen until it goes (it takes the tap once its effect has played).</summary>
		static void TapAway(GameHost game, string spec)
		{
			Assert.True(game.RunUntil(() => UserInput.Find(spec) != null), spec);
			Assert.True(game.RunUntil(() => { UserInput.Tap(spec, "DidTap"); return UserInput.Find(spec) == null; }), spec + " closed");
		}

		/// <summary>My page's raid icon: the raid list.</summary>
		static void EnterRaid(GameHost game)
		{
			game.LoginToMyPage();
			TapWhen(game, "ListItem_MypageIcon_Raid(Clone)", "DidTap");
			Assert.True(game.RunUntil(() => Find<Screen_RaidTop>() != null), "the raid list");
		}

		/// <summary>The raid list, a rival's battle screen and one attack: the scoreboard comes up.</summary>
		static void AttackTheRaidRival(GameHost game)
		{
			EnterRaid(game);
			Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_PointNow: " + game.Server.World.Events.RaidHp)), "the rival on the list");
			game.Tap("ListItem_RaidTop_Rival", "DidTapStart");
			Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_GamePointNowBefore")), "the battle screen");
			game.Tap("TopItemPrefab", "DidTapUse1Button");
			Assert.True(game.RunUntil(() => Find<Screen_ScoreBoard_Result>() != null), "the scoreboard");
		}

		#region raid
		[Fact]
		public void AttackingTheRaidRivalShowsTheScoreboardAndTheListThenShowsItsPointsLeft()
		{
			using (var game = new GameHost())
			{
				AttackTheRaidRival(game);
				var e = game.Server.World.Events;
				Assert.True(e.RaidHp < 1000);
				Assert.Equal(200, game.Server.World.Player.GamePoint);	// one of three game points
				TapWhen(game, "View_ScoreBoard_HUD", "DidTapClose");
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_PointNow: " + e.RaidHp) && Find<Screen_RaidTop>() != null), "back on the list");
				Assert.Contains("PGM_GamePointNow: 2", game.Screen);
				Assert.Contains("PGM_GetNum: " + e.RaidPoint, game.Screen);
			}
		}

		#endregion

		#region ranking rewards
		[Fact]
		public void TheRaidRankingsBonusButtonShowsMyRankTheNextRankerAndTheirRewards()
		{
			using (var game = new GameHost())
			{
				EnterRaid(game);
				TapWhen(game, "Screen_RaidTop", "DidTapRanking");
				TapWhen(game, "Screen_RaidRanking", "DidTapBonus");
				Assert.True(game.RunUntil(() => Find<Screen_MyRank>() != null), "my rank");
				var screen = game.Screen;
				Assert.Contains("PGM_Data1: 5", screen);			// the event's EP ranking: the next ranker 5th, 5 EP, 6 to pass
				Assert.Contains("PGM_Data3: 6EP", screen);
				Assert.Contains("PGM_Data: 試合ドリンク", screen);	// the rewards of ranks 4 and below
			}
		}
		[Fact]
		public void TheBurstRankingsBonusShowsMyRankAndItsBonusListWhoseTiersSayTheirRanks()
		{
			using (var game = new GameHost())
			{
				EnterBurstHub(game);
				game.Tap("View_BurstMain_Menu", "DidTapRanking");
				TapWhen(game, "Screen_BurstMainRanking", "DidTapBonus");
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_Data1: 13位")), "my rank");	// behind the seed's twelve who have burst
				game.Tap("ListItem_InfoButton_Bonus", "DidTapBonusList");
				Assert.True(game.RunUntil(() => Find<Screen_BonusList>() != null && game.Screen.Contains("PGM_Data: 1位～3位")), "the tiers");
				Assert.Contains("PGM_Data: 4位～99999位", game.Screen);
				Assert.Contains("PGM_Data: 試合ドリンク x 3", game.Screen);	// the first tier's reward
			}
		}

		[Fact]
		public void TheRaidRankingAnswersItsTypeAndDayAndTodayCountsOnlyTodaysPoints()
		{
			using (var game = new GameHost())
			{
				AttackTheRaidRival(game);
				int today = game.Server.World.Events.RaidPoint;	// the attack's: the seed's raid had none before
				TapWhen(game, "View_ScoreBoard_HUD", "DidTapClose");
				TapWhen(game, "Screen_RaidTop", "DidTapRanking");
				// the event's EP of today: a tenth of today's points; the others gained nothing today
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_Point: " + today / 10 + "\n")), "today's EP");
				Assert.Contains("PGM_Point: 0\n", game.Screen);
				TapWhen(game, "Screen_RaidRanking", "DidTapFilter");
				TapWhen(game, "Dialog_StringSelector(Clone)/List/ListItemPrefab#1", "DidTap");	// the contribution
				EngineLoop.RunFrames(5);	// the list centres it
				TapWhen(game, "Dialog_StringSelector(Clone)", "DidTapOk");
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_Point: " + today + "\n")), "today's points");
				TapWhen(game, "DaySwitch", "OnClick");	// the whole raid
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_Point: 150\n")), "the raid's points");	// ライバルE: a tenth of the team's power
				Assert.Contains("PGM_Point: " + today + "\n", game.Screen);
			}
		}

		[Fact]
		public void ARankingAnswersTenAPageAndMyRankingTurnsToThePageThatHoldsMe()
		{
			using (var game = new GameHost())
			{
				EnterBurstHub(game);	// the seed's twelve bursting players (相手1 .. 相手12) ahead of me: two pages
				game.Tap("View_BurstMain_Menu", "DidTapRanking");
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_OwnerName: 相手12")), "the first page");
				Assert.Contains("PGM_Ranking: 10", game.Screen);
				Assert.DoesNotContain("PGM_Ranking: 11", game.Screen);
				game.Tap("Screen_BurstMainRanking", "DidTapMyRanking");
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_Ranking: 13") && !game.Screen.Contains("相手12")), "my page: 11th to 14th");
			}
		}
		#endregion

		#region quiz
		/// <summary>Taps the answer button that shows the text given.</summary>
		static void Answer(GameHost game, string text) =>
			TapWhen(game, game.Screen.Contains("PGM_Label_Answer1: " + text) ? "AnswerButton1" : "AnswerButton2", "OnClick");

		[Fact]
		public void AQuizQuestionIsReadAnsweredWrongThenRightAndTheCategorysLastAnswerSendsItsAllClearPrize()
		{
			using (var game = new GameHost())
			{
				game.LoginToMyPage();
				TapWhen(game, "ListItem_MyPageInfoQuiz", "DidTap");	// my page's quiz button
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_QuizTitle: ルール") && game.Screen.Contains("PGM_QuizTitle: 歴史")), "the categories");
				var w = game.Server.World;
				int presents = w.Presents.Count;
				TapWhen(game, "ListItem_QuizTitle[ルール]", "DidTapItem");
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_Question: 問題1-1")), "the question, as the secretary says it");
				Answer(game, "×");
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_Label_Next: " + Localization.instance["QUIZ_BUTTON_RECHALLENGE"])), "wrong: try again");
				Assert.Equal(presents, w.Presents.Count);
				TapWhen(game, "View_QuizQuestion/NextButton", "OnClick");
				Answer(game, "○");
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_Label_Next: " + Localization.instance["QUIZ_BUTTON_NEXT"])), "right: the next question");
				Assert.Equal(presents + 1, w.Presents.Count);	// the question's clear item
				TapWhen(game, "View_QuizQuestion/NextButton", "OnClick");
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_Question: 問題1-2")), "the next question");
				Answer(game, "○");
				Assert.True(game.RunUntil(() => w.Presents.Count == presents + 3), "its clear item and the category's all-clear prize");
				Assert.Contains(w.Presents, p => p.TemplateId == 100 && p.Count == 1);	// プラチナチケット
				EngineLoop.RunFrames(30);
				Assert.Equal(presents + 3, w.Presents.Count);
			}
		}
		#endregion

		#region hometown
		/// <summary>Taps a cut-in's dialog until it goes (it takes the tap once its secretary has said all).</summary>
		static void TapThrough(GameHost game, string spec)
		{
			Assert.True(game.RunUntil(() => UserInput.Find(spec) != null), spec);
			Assert.True(game.RunUntil(() => { UserInput.Tap(spec, "DidTapBack"); return UserInput.Find(spec) == null; }), spec + " closed");
		}

		[Fact]
		public void TheHometownShowsItsSixAreasFromTheWorldAndTheRankReachedBringsItsRewardOnMyPage()
		{
			using (var game = new GameHost())
			{
				game.LoginToMyPage();
				TapWhen(game, "Screen_MypageMain(Clone)", "DidTapHometown");
				Assert.True(game.RunUntil(() => Find<Screen_HomeTown>() != null && game.Screen.Contains("View_HomeTown_Item")), "the areas");
				var screen = game.Screen;
				Assert.Contains("PGM_Progress: 26.3%", screen);	// 790 of the six areas' 3000 exp, a week after the town began
				var jst = DateTimeOffset.FromUnixTimeSeconds((long)GS::GameServer.World.Now).ToOffset(TimeSpan.FromHours(9));
				Assert.Contains("PGM_Date: " + (jst.Hour >= 22 ? 9 : 8) + "日目", screen);	// the town's day turns at 22:00
				Assert.Equal(6, System.Text.RegularExpressions.Regex.Matches(screen, "View_HomeTown_Item").Count);
				Assert.Contains("PGM_Name: 商業施設", screen);
				game.Tap("Screen_HomeTown", "DidTapBusiness");	// 商業施設: 200 exp, rank 2 (G); next 300 for 1500 YP
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_Label_HomeTown: 商業施設") && game.Screen.Contains("PGM_ItemName: 1500YP")), "the area's ranks");
				game.Tap("Screen_HomeTown", "DidTapBack");
				TapWhen(game, "Screen_HomeTown", "DidTapBack");
				// back on my page: 商業施設 reached rank 2, whose reward my page's cut-in gives
				var w = game.Server.World;
				int presents = w.Presents.Count;
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_TownName: 商業施設")), "the cut-in");
				TapThrough(game, "Dialog_MypageCutIn_HomeTown2");
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_GetItem: 1000YP")), "the reward");
				// its taking is refused (現在集計中です, an error after which the app goes on): the cut-in closes and the reward waits
				game.Server.ForcedResult = 0x8432;
				TapThrough(game, "Dialog_MypageCutIn_HomeTown3");
				Assert.True(game.RunUntil(() => UserInput.Find("Dialog_SystemError(Clone)") != null), "the error");
				game.Server.ForcedResult = 0;
				Assert.True(game.RunUntil(() => { UserInput.Tap("Dialog_SystemError(Clone)", "DidTap"); return UserInput.Find("View_MypageCutIn_HomeTown") == null; }), "the cut-in closed");
				Assert.Single(w.Events.Guerdons);
				// the next visit of my page gives it
				TapWhen(game, "Screen_MypageMain(Clone)", "DidTapHometown");
				TapWhen(game, "Screen_HomeTown", "DidTapBack");
				TapThrough(game, "Dialog_MypageCutIn_HomeTown2");
				TapThrough(game, "Dialog_MypageCutIn_HomeTown3");
				Assert.True(game.RunUntil(() => w.Events.Guerdons.Count == 0), "taken");
				Assert.Equal(presents + 1, w.Presents.Count);
				Assert.Contains(w.Presents, p => p.TemplateId == 2 && p.Count == 1000);
			}
		}
		[Fact]
		public void TheTotalsRankReachedBringsItsOwnRewardWithTheSecretarysWord()
		{
			using (var game = new GameHost())
			{
				var e = game.Server.World.Events;
				// the player comes back six days on (the town's 13th day): the areas' ranks reached meanwhile bring their rewards
				GS::GameServer.World.MoveClock(6 * 24);
				game.LoginToMyPage();
				TapWhen(game, "Screen_MypageMain(Clone)", "DidTapHometown");
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_Progress: 38.3%")), "the town");	// 1150 of 3000 exp
				TapWhen(game, "Screen_HomeTown", "DidTapBack");
				for (int i = 0; i < 3; i++)	// 住宅街's rank 2, 商業施設's 2 and 3
				{
					TapThrough(game, "Dialog_MypageCutIn_HomeTown2");
					TapThrough(game, "Dialog_MypageCutIn_HomeTown3");
				}
				// a day on: the areas grew 60 exp, and the total's 1210 reaches its rank 2
				GS::GameServer.World.MoveClock(24);
				TapWhen(game, "Screen_MypageMain(Clone)", "DidTapHometown");
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_Progress: 40.3%")), "the town a day on");
				Assert.Equal(new[] { 6, 2 }, e.Guerdons.Single().Skip(1));	// only the total's rank 2
				TapWhen(game, "Screen_HomeTown", "DidTapBack");
				game.AnswerNotices(() => game.Screen.Contains("PGM_Message: " + Localization.instance["HOME_TOWN_RANK_UP_SECRETARY_6"]));	// the new day's bonuses first, then the secretary's word
				TapThrough(game, "Dialog_MypageCutIn_HomeTown1");
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_GetItem: プラチナチケット")), "the total's reward");
				TapThrough(game, "Dialog_MypageCutIn_HomeTown3");
				Assert.True(game.RunUntil(() => e.Guerdons.Count == 0), "taken");
				Assert.Contains(game.Server.World.Presents, p => p.TemplateId == 100 && p.Count == 1);
			}
		}
		#endregion

		#region owner training (workout)
		/// <summary>One training from the workout screen: the row's card, its check dialog, the result's effect, and the count left.</summary>
		static void Train(GameHost game, int row, string effect, int rest)
		{
			TapWhen(game, "View_WorkoutPlayer#" + row, "DidTapWorkout");
			TapWhen(game, "Dialog_Workout_Check(Clone)", "DidTapOk");
			TapAway(game, effect);
			Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_TryNum: " + rest)), "the count left");
		}

		[Fact]
		public void TheOwnerVersusTopLeadsToTheFansThreeTrainingsWhichEvolveTheirCardsAndAFourthIsRefused()
		{
			using (var game = new GameHost())
			{
				game.LoginToMyPage();
				TapWhen(game, "ListItem_MypageIcon_OwnerVersus(Clone)", "DidTap");
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_WorkoutNum: 3")), "the top's count: 900 fans earn three");
				game.Tap("OwnerVersusTop", "DidTapWorkout");
				TapWhen(game, "View_WorkoutPlayer#1", "DidTapWorkout");
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_PowAfter: 301")), "the power the card will have");
				game.Tap("Dialog_Workout_Check(Clone)", "DidTapOk");
				TapAway(game, "Screen_MixEffectResultCardMixSpecial");
				var w = game.Server.World;
				Assert.Equal(10010006UL, w.Card(1).Id);	// the star evolved into the row's ultra star
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_TryNum: 2") && game.Screen.Contains("PGM_CardPow: 301")), "the card and the count updated");
				int presents = w.Presents.Count;
				Train(game, 2, "Screen_MixEffectResultCardMixSpecial", 1);
				Train(game, 3, "Screen_MixEffectResultCardMixSpecial", 0);
				// the stages' total reached 10: the personal achievement's reward
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_TryNum: 0") && UserInput.Find("Dialog_OwnerVsWorkout_Achievement(Clone)") != null), "the achievement");
				Assert.Equal(presents + 1, w.Presents.Count);
				Assert.All(new[] { 2, 3 }, i => Assert.Equal(10010006UL, w.Card(i).Id));	// each row's card trained once
				TapWhen(game, "View_WorkoutPlayer#1", "DidTapWorkout");
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_Message: " + Localization.instance["OWNERVS_WORKOUT_CHECK_DISABLE"].Split('\n')[0])), "no training left");
				Assert.False(UserInput.Tap("Dialog_Workout_Check(Clone)/OkButton", "OnClick"), "its OK button is off");
				game.Tap("Dialog_Workout_Check(Clone)", "DidTapCancel");
				Assert.Equal(3, w.Events.Trainings);
				// back on the top: no count while none remain
				game.Tap("View_OwnerVersusWorkout_HUD", "DidTapReturnTop");
				Assert.True(game.RunUntil(() => game.Screen.Contains("View_OwnerVersusTop_HUD") && game.Screen.Contains("PGM_TeamName: スラッガーズ")), "the top");
				Assert.DoesNotContain("GoReminingWorkoutCount", game.Screen);
			}
		}
		#endregion

		#region super burst
		/// <summary>My page, the dock's player menu and its 能力爆発 (ability explosion) entry: the super-burst hub.</summary>
		static void EnterBurstHub(GameHost game)
		{
			game.LoginToMyPage();
			OpenBurstHub(game);
		}

		static void OpenBurstHub(GameHost game)
		{
			TapWhen(game, "Dock(Clone)", "DidTapPlayer");
			TapWhen(game, "ListItemPrefab[能力爆発]", "DidTap");
			Assert.True(game.RunUntil(() => YTSScreenNavigator.SharedInstance.NowScene == YTSScene.BurstMain && Find<View_ListItem_Player>() != null), "the hub");
		}

		[Fact]
		public void TheSuperBurstHubListsThePickedUpCardsAndMyPlaceInTheBurstRanking()
		{
			using (var game = new GameHost())
			{
				EnterBurstHub(game);
				var screen = game.Screen;
				Assert.Contains("PGM_Name: 佐藤　次郎", screen);	// the seed's pickup cards 2, 3 and 4
				Assert.Contains("PGM_Name: 鈴木　三郎", screen);
				Assert.Contains("PGM_Name: 高橋　四郎", screen);
				Assert.Contains("PGM_PlayerRank: 13", screen);	// behind the seed's twelve who have burst
			}
		}

		[Fact]
		public void WithNothingPickedUpTheHubOffersAPickupThatChoosesThreeCardsForItsPrice()
		{
			using (var game = new GameHost())
			{
				var w = game.Server.World;
				w.Events.PickupCards.Clear();
				w.Player.Yp = 12000;
				game.LoginToMyPage();
				TapWhen(game, "Dock(Clone)", "DidTapPlayer");
				TapWhen(game, "ListItemPrefab[能力爆発]", "DidTap");
				Assert.True(game.RunUntil(() => game.Screen.Contains("PickupButton")), "the not-picked-up view");
				Assert.Null(Find<View_ListItem_Player>());
				game.Tap("Screen_BurstMainTop", "DidTapPickup");
				TapWhen(game, "Dialog_BurstMainPickup", "DidTapYes");
				Assert.True(game.RunUntil(() => Find<View_ListItem_Player>() != null), "the picked cards");
				Assert.Equal(3, w.Events.PickupCards.Count);
				Assert.Equal(2000, w.Player.Yp);	// 10000 YP and a ticket
				Assert.Equal(0, w.Player.SpecialCoachingTicketCount);
			}
		}

		/// <summary>The hub's first challenge as its dialog prices it, its training by YC (the one participation ticket taken): the server draws.</summary>
		static void TakeTheHubsChallenge(GameHost game)
		{
			game.Tap("Screen_BurstMainTop", "DidTapChallenge");
			Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_NeedYP: 1,000") && game.Screen.Contains("PGM_NeedTicketNum: 1")), "the first challenge's cost");
			game.Tap("Dialog_BurstMainChallenge", "DidTapYes");
			Assert.True(game.RunUntil(() => YTSScreenNavigator.SharedInstance.NowScene == YTSScene.BurstChallenge), "the challenge");
			TapWhen(game, "Screen_BurstChallenge_Top", "DidTapPaidOrUsedTicket");	// the training, by YC or tickets
			TapWhen(game, "Dialog_BurstChallengeWaySelect(Clone)", "DidTapYC");	// the one ticket goes to the participation
			TapWhen(game, "Dialog_BurstChallenge_LegendaryCoachPractice(Clone)", "DidTapYes");
			TapWhen(game, "View_BurstChallenge_Drama_Traning", "DidTapNext");
		}

		[Fact]
		public void AHubChallengeIsPaidAsItsDialogSaysShowsItsResultAndIsRecordedAsTheHubs()
		{
			using (var game = new GameHost())
			{
				EnterBurstHub(game);
				TakeTheHubsChallenge(game);	// on the fresh seed's draws the challenge is a success
				var w = game.Server.World;
				TapWhen(game, "View_BurstChallenge_Drama_Success", "DidTapNext");
				Tap<View_BurstChallenge_Awakening>(game, "DidTapNext");
				Assert.True(game.RunUntil(() => Find<Screen_BurstChallenge_Result>() != null), "the result");
				Assert.Contains("PGM_AbilityNum0: 43 (+2)", game.Screen);	// 佐藤, the first pickup card: every ability +2
				Assert.Equal(1, w.Card(2).AbExpCount);
				Assert.Equal(4000, w.Player.Yp);	// the hub's 1000 YP and participation ticket, the training's 50 YC
				Assert.Equal(0, w.Player.SpecialCoachingTicketCount);
				Assert.Equal(2950, w.Player.Yc);
				// on to the share list: the friends only, not the applicant
				Tap<Screen_BurstChallenge_Result>(game, "DidTapNext");
				Assert.True(game.RunUntil(() => game.Screen.Contains("友達A") && game.Screen.Contains("友達B")), "the friends");
				Assert.DoesNotContain("申請者C", game.Screen);
				TapWhen(game, "Screen_BurstChallenge_Friend", "DidTapShareTicket");
				TapWhen(game, "Dialog_BurstChallenge_SharedTicket", "DidTap");
				Assert.True(game.RunUntil(() => YTSScreenNavigator.SharedInstance.NowScene == YTSScene.BurstMain && UserInput.Find("View_BurstMain_Menu") != null), "back at the hub");
				game.Tap("View_BurstMain_Menu", "DidTapRecord");
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_Stage: " + Localization.instance["BURST_MAIN_RECORD_FROM_SCENE"])), "the history");
			}
		}
		[Fact]
		public void WithOnlyARequestLeftInTheFriendListTheChallengesSuccessGoesOnWithoutTheShareList()
		{
			using (var game = new GameHost())
			{
				game.LoginToMyPage();
				// both friends deleted, the applicant's request left
				TapWhen(game, "Dock(Clone)", "DidTapEtc");
				TapWhen(game, "ListItemPrefab[ともだち]", "DidTap");
				TapWhen(game, "View_SecretaryExplain", "DidTapEnd");
				foreach (var name in new[] { "友達A", "友達B" })
				{
					TapWhen(game, "ListItem_FriendList[" + name + "]", "DidTapKillFriend");
					TapWhen(game, "Dialog_FriendList_ApplyCheck(Clone)", "DidTapOk");
					Assert.True(game.RunUntil(() => !game.Screen.Contains(name)), name);
				}
				OpenBurstHub(game);
				TakeTheHubsChallenge(game);
				TapWhen(game, "View_BurstChallenge_Drama_Success", "DidTapNext");
				Tap<View_BurstChallenge_Awakening>(game, "DidTapNext");
				Tap<Screen_BurstChallenge_Result>(game, "DidTapNext");
				Assert.True(game.RunUntil(() => YTSScreenNavigator.SharedInstance.NowScene == YTSScene.BurstMain && UserInput.Find("View_BurstMain_Menu") != null), "back at the hub");
				Assert.Null(Find<Screen_BurstChallenge_Friend>());
			}
		}
		[Fact]
		public void WithoutItsParticipationTicketsTheHubsChallengeCannotBeTaken()
		{
			using (var game = new GameHost())
			{
				EnterBurstHub(game);
				TakeTheHubsChallenge(game);	// the seed's one ticket
				// the draw's screens, a success's or a failure's, on to the hub
				Assert.True(game.RunUntil(() => UserInput.Find("View_BurstChallenge_Drama_Fail") != null || UserInput.Find("View_BurstChallenge_Drama_Success") != null), "the draw");
				if (UserInput.Find("View_BurstChallenge_Drama_Success") != null)
				{
					TapWhen(game, "View_BurstChallenge_Drama_Success", "DidTapNext");
					Tap<View_BurstChallenge_Awakening>(game, "DidTapNext");
					Tap<Screen_BurstChallenge_Result>(game, "DidTapNext");
					TapWhen(game, "Screen_BurstChallenge_Friend", "DidTapShareTicket");
					TapWhen(game, "Dialog_BurstChallenge_SharedTicket", "DidTap");
				}
				else TapWhen(game, "View_BurstChallenge_Drama_Fail", "DidTapNext");
				Assert.True(game.RunUntil(() => YTSScreenNavigator.SharedInstance.NowScene == YTSScene.BurstMain && UserInput.Find("Screen_BurstMainTop") != null), "back at the hub");
				game.Tap("Screen_BurstMainTop", "DidTapChallenge");
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_NeedTicketNum: 2")), "the next challenge's cost");
				Assert.False(UserInput.Tap("Dialog_BurstMainChallenge/ButtonYes", "OnClick"), "its Yes is off");
				Assert.Equal(YTSScene.BurstMain, YTSScreenNavigator.SharedInstance.NowScene);
				Assert.Equal(4000, game.Server.World.Player.Yp);
			}
		}
		#endregion
	}
}
