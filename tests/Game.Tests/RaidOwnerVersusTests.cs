// Raid and owner versus, entered from my page's icons as a player goes: the points a raid attack pays, the rival beaten
// with the seed's raid drinks and its reward; an owner-versus match of five games, its result and the record's rank.
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Each test builds its own GameHost, so the EP, fans and points it compares start from the
	/// seed's values.
	/// </summary>
	public class RaidOwnerVersusTests
	{
		/// <summary>
		/// This gives the text after "name:" on the first trimmed screen line that starts with it.
		/// It is null while no such line is shown, so the RunUntil waits read null as not there
		/// yet.
		/// </summary>
		static string Label(GameHost game, string name) =>
			game.Screen.Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.StartsWith(name + ":"))?.Substring(name.Length + 1).Trim();

		/// <summary>What the scoreboard's result row of an item (勝投手, 敗投手 ...) shows.</summary>
		static string Row(GameHost game, string item)
		{
			var lines = game.Screen.Split('\n').Select(l => l.Trim()).ToList();
			// The value is the line right after the item's name line. It is null while the item is
			// not on screen.
			int i = lines.IndexOf("itemName: " + item);
			return i < 0 ? null : lines[i + 1];
		}

		/// <summary>
		/// It logs in first, so the icon is always opened from my page. The icon is a clone made
		/// when my page builds its list, hence the wait before the tap.
		/// </summary>
		static void OpenIcon(GameHost game, string icon)
		{
			game.LoginToMyPage();
			Assert.True(game.RunUntil(() => GameObject.Find(icon) != null), game.Screen);
			game.Tap(icon, "DidTap");
		}

		/// <summary>The raid list → its rival's battle screen.</summary>
		static void OpenRival(GameHost game)
		{
			Assert.True(game.RunUntil(() => GameObject.Find("ListItem_RaidTop_Rival") != null), game.Screen);
			game.Tap("ListItem_RaidTop_Rival", "DidTapStart");
			// Attack taps TopItemPrefab next, so this waits for both the prefab and the game point
			// label.
			Assert.True(game.RunUntil(() => GameObject.Find("TopItemPrefab") != null && game.Screen.Contains("PGM_GamePointNowBefore")), game.Screen);
		}

		/// <summary>A full-power attack (three game points), after the raid drink when the points are spent: the scoreboard comes up.</summary>
		static void Attack(GameHost game, bool drink)
		{
			// The seed's game points cover the first attack; later attacks need the drink to fill
			// them again.
			if (drink)
			{
				game.Tap("TopItemPrefab", "DidTapRecover");
				game.Tap("ListItemUseItem2", "DidTap");			// レイドドリンク: the game points filled
			}
			// This is the count before the tap. The wait ends only on exactly one more battle, so
			// a scoreboard left from an earlier attack does not pass for this one.
			int battles = game.Server.World.Events.RaidBattles;
			game.Tap("TopItemPrefab", "DidTapUse3Button");
			Assert.True(game.RunUntil(() => game.Server.World.Events.RaidBattles == battles + 1 && GameObject.Find("View_ScoreBoard_HUD") != null), game.Screen);
		}

		/// <summary>Closes the scoreboard once its count is done (the player taps until the raid list is back).</summary>
		static void CloseScoreboard(GameHost game) =>
			Assert.True(game.RunUntil(() => (GameObject.Find("View_ScoreBoard_HUD") != null && UserInput.Tap("View_ScoreBoard_HUD", "DidTapClose") && false)
				|| (GameObject.Find("View_ScoreBoard_HUD") == null && GameObject.Find("ListItem_RaidTop_Rival") != null)), game.Screen);

		[Fact]
		public void ARaidAttackPaysTheEventPointsTheHudCounts()
		{
			using (var game = new GameHost())
			{
				var p = game.Server.World.Player;
				// Both are read before the attack. SP must stay as it is, since the raid pays EP.
				int ep = p.Ep, sp = p.Sp;
				OpenIcon(game, "ListItem_MypageIcon_Raid(Clone)");
				OpenRival(game);
				Attack(game, false);
				Assert.True(game.RunUntil(() => Row(game, "勝投手") != null), game.Screen);
				var pitchers = new[] { Row(game, "勝投手"), Row(game, "敗投手") };
				Assert.Contains("result: 山田　太郎", pitchers);		// the player's pitcher and the rival's (the nine of NPC team 1, by its id)
				Assert.Contains("result: 木村　健太", pitchers);
				// After a single attack the event's raid point total is this attack's damage. The
				// EP is a tenth of it by integer division, so 157 damage pays 15.
				int damage = game.Server.World.Events.RaidPoint;
				Assert.Equal(ep + damage / 10, p.Ep);			// the seed's raid is in its event period (Tm_raid_control): EP, a tenth of the damage
				Assert.Equal(sp, p.Sp);
				CloseScoreboard(game);
				// The HUD label is compared in the "#,0" form, with a group separator: 1234 EP
				// reads "1,234".
				Assert.True(game.RunUntil(() => game.Screen.Contains("PointIcon: Item_EP_mini") && Label(game, "PGM_Point") == p.Ep.ToString("#,0")), game.Screen);	// as the HUD writes it (the seed holds EP)
			}
		}

		[Fact]
		public void TheSeedsGamePointsAndRaidDrinksBeatTheRivalAndItsRewardIsTaken()
		{
			using (var game = new GameHost())
			{
				var e = game.Server.World.Events;
				OpenIcon(game, "ListItem_MypageIcon_Raid(Clone)");
				OpenRival(game);
				Attack(game, false);
				while (e.RaidHp > 0)						// the seed's six drinks: seven attacks of at least 150 points each
				{
					CloseScoreboard(game);
					OpenRival(game);
					Attack(game, true);
				}
				// EP is read after the last attack and before the reward is taken, so the +100
				// below is the reward alone.
				int ep = game.Server.World.Player.Ep;
				// The reward is taken from the result HUD of the attack that brought the rival's
				// HP to zero.
				game.Tap("View_ScoreBoard_ResultHUD", "DidTapReceipt");
				Assert.True(game.RunUntil(() => GameObject.Find("Screen_RaidResult") != null && game.Screen.Contains("PGM_RestPoint: 0")), game.Screen);
				Assert.True(game.RunUntil(() => Label(game, "PGM_SPNum") == "100"), game.Screen);		// the raid's rival row (Tm_raid_team_control)
				Assert.Equal("Item_EP_mini", Label(game, "EP_mini"));		// an event raid (0x61xxxxxx) in its event's period: EP
				Assert.Equal(ep + 100, game.Server.World.Player.Ep);
				game.Tap("Screen_RaidResult", "DidTapBack");
				Assert.True(game.RunUntil(() => GameObject.Find("Screen_RaidTop") != null && Label(game, "PGM_Point") == (ep + 100).ToString("#,0")), game.Screen);	// the HUD counts the reward in
				game.Tap("Screen_RaidTop", "DidTapRanking");
				// The trailing newline keeps a larger number that begins with the same digits from
				// matching. RaidPoint holds all the attacks' damage: 1234 gives 123 + 100 = 223.
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_Point: " + (e.RaidPoint / 10 + 100) + "\n")), game.Screen);	// my EP in the EP ranking: the attacks' and the reward's
			}
		}

		[Fact]
		public void AReliefRequestReachesTheFriendsOnceAndASecondIsRefused()
		{
			using (var game = new GameHost())
			{
				var w = game.Server.World;
				OpenIcon(game, "ListItem_MypageIcon_Raid(Clone)");
				OpenRival(game);
				Attack(game, false);
				// There are two passes. The first request is sent and its finish dialog closed;
				// the second must be refused, so no finish dialog is awaited for it.
				for (int i = 0; i < 2; i++)
				{
					game.Tap("View_ScoreBoard_ResultHUD", "DidTapRestartConfigInherit");
					Assert.True(game.RunUntil(() => GameObject.Find("Dialog_ReliefRequest(Clone)") != null), game.Screen);
					game.Tap("Dialog_ReliefRequest(Clone)", "DidTapReliefRequest");
					if (i == 0)
					{
						Assert.True(game.RunUntil(() => GameObject.Find("Dialog_ReliefRequestFinish(Clone)") != null), game.Screen);
						Assert.All(w.Friends, f => Assert.Equal(1, f.RecvRaidCount));
						game.Tap("Dialog_ReliefRequestFinish(Clone)", "DidTapClose");
					}
				}
				Assert.True(game.RunUntil(() => Label(game, "PGM_Message") == "救援依頼はこれ以上送れません。"), game.Screen);	// ERR_PUSH_RAID_HELP_REQUEST_OVER
				// The server counted one request and no friend got a second, so the refused one
				// went to nobody.
				Assert.Equal(1, w.Events.RaidReliefCount);
				Assert.All(w.Friends, f => Assert.Equal(1, f.RecvRaidCount));
			}
		}

		/// <summary>My page → owner versus → the first rival → a normal-power match: its first game's scoreboard.</summary>
		static void PlayMatch(GameHost game)
		{
			Assert.True(game.RunUntil(() => GameObject.Find("ListItem_OwnerVersusTopUser") != null), game.Screen);
			game.Tap("ListItem_OwnerVersusTopUser", "OnPress");		// the finger lifted from the rival
			Assert.True(game.RunUntil(() => GameObject.Find("TopPrefab") != null && game.Screen.Contains("NormalPowerButton")), game.Screen);
			game.Tap("TopPrefab", "DidTapNormalPowerBattle");
			// The bottom total marks the scoreboard as filled in, not just built.
			Assert.True(game.RunUntil(() => GameObject.Find("Screen_ScoreBoard_Result") != null && game.Screen.Contains("PGM_BottomTotal")), game.Screen);
		}

		[Fact]
		public void AnOwnerVersusMatchsResultTellsWhatItsFiveGamesWere()
		{
			using (var game = new GameHost())
			{
				var e = game.Server.World.Events;
				int before = e.OvPoint;							// the seed's fans before the match
				OpenIcon(game, "ListItem_MypageIcon_OwnerVersus(Clone)");
				PlayMatch(game);
				Assert.Equal(400, game.Server.World.Player.OwnerVsPoint);		// the match took one of the seed's five owner-versus points
				// the match as the server played it: per game the player's runs and the rival's
				var games = Enumerable.Range(0, 5).Select(i => (me: e.LastOvGame.Skip(i * 36).Take(9).Sum(), rival: e.LastOvGame.Skip(i * 36 + 9).Take(9).Sum())).ToList();
				Assert.True(game.RunUntil(() => Label(game, "PGM_TopTotal") == games[0].me.ToString() && Label(game, "PGM_BottomTotal") == games[0].rival.ToString()),
					game.Screen);		// the first game's scoreboard, the player's runs on top
				Assert.True(game.RunUntil(() => Row(game, "勝投手") != null), game.Screen);
				// The rows are ordered ordinally, so the expected pair need not follow which side
				// won. In a draw both rows read a bare "result".
				Assert.Equal(games[0].me == games[0].rival ? new[] { "result", "result" } : new[] { "result: 山田　太郎", "result: 林　大輔" },	// none in a draw
					new[] { Row(game, "勝投手"), Row(game, "敗投手") }.OrderBy(r => r, System.StringComparer.Ordinal));	// the player's and the rival's (ライバルE's nine, by its id)
				game.Tap("View_ScoreBoard_ResultHUD", "DidTapNextGame");
				Assert.True(game.RunUntil(() => Label(game, "PGM_TopTotal") == games[1].me.ToString() && Label(game, "PGM_BottomTotal") == games[1].rival.ToString()), game.Screen);
				game.Tap("View_ScoreBoard_ResultHUD", "DidTapReturnResult");
				Assert.True(game.RunUntil(() => GameObject.Find("Screen_OwnerVersusResult") != null && Label(game, "PGM_MyScore5") != null), game.Screen);
				// A game is won only on more runs and lost only on fewer; equal runs are the draws
				// counted below.
				int won = games.Count(g => g.me > g.rival), lost = games.Count(g => g.me < g.rival);
				Assert.True(game.RunUntil(() => Label(game, "PGM_Win") == won.ToString() && Label(game, "PGM_Lose") == lost.ToString()), game.Screen);	// counted as the games show
				Assert.Equal(lost.ToString(), Label(game, "PGM_Lose"));
				Assert.Equal((5 - won - lost).ToString(), Label(game, "PGM_Drow"));
				for (int i = 0; i < 5; i++)
				{
					Assert.Equal(games[i].me.ToString(), Label(game, "PGM_MyScore" + (i + 1)));
					Assert.Equal(games[i].rival.ToString(), Label(game, "PGM_OpponentScore" + (i + 1)));
				}
				// The pennant follows the games: more won than lost wins the match, an equal count
				// draws it.
				Assert.Equal(won > lost ? "Pennant_WinIcon" : won < lost ? "Pennant_LoseIcon" : "Pennant_DrawIcon", Label(game, "TotalResultIcon"));
				// Max keeps the fans from dropping below zero. From 15 fans, 0 wins and 2 losses
				// give max(0, 15 − 20) − 15 = −15, not −20. Three wins and one loss give 30 + 50 =
				// 80.
				int fans = System.Math.Max(0, before + won * 10 + (won > lost ? 50 : won < lost ? -20 : 0)) - before;	// 10 fans a game won, 50 more a match won, 20 less a match lost
				Assert.Equal(before + fans, e.OvPoint);
				Assert.True(game.RunUntil(() => Label(game, "PGM_GetFunNum") == fans.ToString()), game.Screen);
				game.Tap("GameDetailButton2", "OnClick");		// the second game's detail, as its scoreboard
				game.Tap("Dialog_MatchDetailTransition(Clone)", "DidTapScoreBoard");
				Assert.True(game.RunUntil(() => Label(game, "PGM_Title") == "第2試合" && Label(game, "PGM_TopTotal") == games[1].me.ToString()), game.Screen);
			}
		}

		[Fact]
		public void AMatchWhoseFansReachTheNextRanksPointsShowsTheRankUp()
		{
			using (var game = new GameHost())
			{
				var e = game.Server.World.Events;
				OpenIcon(game, "ListItem_MypageIcon_OwnerVersus(Clone)");
				// the seed's 900 fans are class 1's last rank (Tm_owner_vs_up_down_control: 100 points a rank); matches until class 2's rank 2
				// (on the fresh seed's draws the second match reaches class 2, the third its rank 2)
				int before = 0;
				// The loop stops once the fans reach 1100. "before" keeps the fans at the start of
				// the last match, so the rank-up checked below is that match's.
				while (e.OvPoint < 1100)
				{
					// From the second pass on, the previous match's result screen is still up.
					if (GameObject.Find("Screen_OwnerVersusResult") != null) game.Tap("Screen_OwnerVersusResult", "DidTapClose");	// back to the rivals
					before = e.OvPoint;
					PlayMatch(game);
					game.Tap("View_ScoreBoard_ResultHUD", "DidTapReturnResult");
					Assert.True(game.RunUntil(() => Label(game, "PGM_GetFunNum") != null), game.Screen);
				}
				// The last match started at 1000 fans or more, so the icon shows the step from
				// rank 1 to rank 2 within class 2.
				Assert.True(before >= 1000, "from class 2's rank 1: " + before);
				Assert.Equal(12, game.Server.World.Player.OwnerClass);		// the class-rank row of the points
				Assert.True(game.RunUntil(() => Label(game, "FluctuationIcon") == "Owner_RankUp"), game.Screen);
			}
		}

		[Fact]
		public void AnOwnerVersusGamesAdviceReadsItsTwoOrders()
		{
			using (var game = new GameHost())
			{
				OpenIcon(game, "ListItem_MypageIcon_OwnerVersus(Clone)");
				PlayMatch(game);
				game.Tap("View_ScoreBoard_ResultHUD", "DidTapAdviceButton");		// the secretary reads the two orders of the game shown
				// The message holds a literal backslash-n, which is removed before the prefix is
				// compared. "== true" turns a missing label into no match.
				Assert.True(game.RunUntil(() => GameObject.Find("Screen_SecretaryAdvice") != null && Label(game, "PGM_Message")?.Replace("\\n", "").StartsWith("こちらの戦力2430、相手チームは") == true), game.Screen);
			}
		}

		[Fact]
		public void TheOwnerVersusRecordsRankIsItsPlaceInTheRankingAfterTheMatchesFans()
		{
			using (var game = new GameHost())
			{
				OpenIcon(game, "ListItem_MypageIcon_OwnerVersus(Clone)");
				PlayMatch(game);
				game.Tap("View_ScoreBoard_ResultHUD", "DidTapReturnResult");
				Assert.True(game.RunUntil(() => GameObject.Find("Screen_OwnerVersusResult") != null && Label(game, "PGM_MyScore5") != null), game.Screen);
				game.Tap("Screen_OwnerVersusResult", "DidTapClose");		// back to the rivals
				Assert.True(game.RunUntil(() => GameObject.Find("ListItem_OwnerVersusTopUser") != null), game.Screen);
				game.Tap("View_OwnerVersusTop_Menu", "DidTapRecord");
				Assert.True(game.RunUntil(() => Label(game, "PGM_PlayerRank") != null), game.Screen);
				// The rank is read here and compared with the whole event's ranking after the
				// switch below.
				string rank = Label(game, "PGM_PlayerRank");
				Assert.True(game.RunUntil(() => UserInput.Tap("ListItem_OwnerVersusRecordResultMain", "DidTapOpen")), game.Screen);	// the match in the record's history
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_OwnerName2: ライバルE")), game.Screen);
				game.Tap("ListItem_OwnerVersusRecordRanking", "DidTapRanking");
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_TeamName: パワフルズ")), game.Screen);		// today's ranking first
				game.Tap("DaySwitch", "OnClick");		// the whole event's, where the record's rank is counted (the seed's fans and the match's)
				// The trailing newline keeps a longer number from matching. The wait ends only
				// once the whole event's list shows the player's fans.
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_Point: " + game.Server.World.Events.OvPoint + "\n")), game.Screen);
				var lines = game.Screen.Split('\n').Select(l => l.Trim()).ToList();
				// The player's entry is three lines: the team name, then its rank, then its
				// points.
				int mine = lines.IndexOf("PGM_TeamName: パワフルズ");
				Assert.Equal("PGM_Ranking: " + rank, lines[mine + 1]);
				Assert.Equal("PGM_Point: " + game.Server.World.Events.OvPoint, lines[mine + 2]);
			}
		}
	}
}
