// Stand-in for the game server's social APIs: user pages, message boards, friends (states of
// FriendUserState: 1 applied, 2 applied to me, 3 friend), invites, SNS and the secretary's quests, on the world's
// players and messages, answered in the Roc layouts of src/. Not the real server.
using System;
using System.Collections.Generic;
using System.Linq;
using PELDETRO.Net;

namespace GameServer
{
	public static partial class Api
	{
		const int FriendApplied = 1, FriendAppliedToMe = 2, FriendOk = 3;

		#region user page
		/// <summary>RocTeam (28 values) of the player, of another one (target_player_id) or of an NPC team (player_type 1,
		/// UserType.NPC: the raid's rival, as the raid plays it).</summary>
		static void get_team(Call c)
		{
			var w = c.W;
			var p = w.Player;
			int target = c.Int("target_player_id", p.PlayerId);
			c.TargetPlayerId = target;
			if (c.Int("player_type") == PlayerTypeNpc)
			{
				var npc = NpcSide(w, target);
				c.Add(ServerClassCode.RocTeam, npc.Name, npc.Name, (ulong)target, NpcCost(w, npc), NpcCost(w, npc), RaidRivalLevel, 1, 1, 0, 0, 0, 0, 0, 0,
					0, 1, "", World.Now, 0, npc.Power, npc.Leader, RaidRivalLevel, 0, 0, 1, 1, 0);
				return;
			}
			if (target == 0 || target == p.PlayerId)
			{
				var leader = w.Leader;
				int main = Math.Max(0, Array.FindIndex(p.OrderUser, o => (o & 1) != 0));	// the pennant's team set (OrderSetInfo.SetType.Main)
				c.Add(ServerClassCode.RocTeam, p.TeamName, p.OwnerName, (ulong)p.PlayerId, OrderCost(w, main), p.MaxTeamCost, p.Level, p.PennantLeagueLevel,
					p.PennantLeagueNum, p.PennantRanking, p.PennantWins, w.Friends.Count, p.FriendMax, p.FunTeamId, p.HomeGroundId,
					w.Events.Album.Count * 100 / Math.Max(1, w.Rows("Tm_players").Count()), p.PennantClass, p.TeamComment, World.Now, 0, OrderPower(w, main),
					leader?.Id ?? 0UL, leader?.Level ?? 1, leader?.AbExpCount ?? 0, 0, p.OwnerClass, p.OwnerClass, 0);
				return;
			}
			var f = w.Someone(target) ?? throw new ApiRefused("no player " + target, StandInServer.FAILED);
			c.Add(ServerClassCode.RocTeam, f.TeamName, f.OwnerName, (ulong)f.PlayerId, f.NowTeamCost, f.MaxTeamCost, f.Level, f.PennantLeagueLevel, 1, f.PennantRanking,
				f.PennantWins, f.FriendIds.Count, f.FriendMax, f.FunTeamId, 0, f.AlbumRate, f.PennantClass, f.Comment, f.LastLoginDate, w.Friends.Contains(f) ? f.State : 0,
				f.TeamPower, f.LeaderCardId, 1, f.AbExpCount, 0, f.OwnerClass, f.OwnerClass, 0);
		}

		/// <summary>UserType.NPC; the level of the raid's rival (RocRaidInfo.RivalLevel).</summary>
		const int PlayerTypeNpc = 1, RaidRivalLevel = 10;

		/// <summary>An NPC team (Tm_npc_team_name) as the raid plays it: the template players, the player's power.</summary>
		static Side NpcSide(World w, int id) => OtherSide(w, id, true, Math.Max(1, TeamPower(w)));

		/// <summary>The team cost of an NPC team: the Tm_players cost (column 23) of its batters and pitcher.</summary>
		static int NpcCost(World w, Side npc) => npc.Batters.Append(npc.Pitcher).Sum(id => w.PlayerTemplate(id) is var r && r != null ? World.I(r, 23) : 0);

		/// <summary>A team set's power and cost as team edit sums them (TeamSet.TotalPower, TotalCost): its members' Power and Tm_players cost (column 23).</summary>
		static int OrderPower(World w, int set) => w.Cards.Where(x => x.Put == 0 && x.Positions[set] > 0).Sum(x => Power(w, x.Id, x.Values, x));
		static int OrderCost(World w, int set) => w.Cards.Where(x => x.Put == 0 && x.Positions[set] > 0).Sum(x => World.I(w.PlayerTemplate(x.Id), 23));

		/// <summary>RocStartingMembers: [code, [RocCard], OrderUser, OrderPower, OrderCost]: the ordered cards of team set 0 and each set's power
		/// and cost; another player or an NPC team: a card at each of the 25 positions (TeamSet.Position), its nine batters and its pitcher
		/// as games play them and the rest picked from its id's place in Tm_players as they are (the world keeps no cards of others), with
		/// its own power and cost.</summary>
		static void get_starting_members(Call c)
		{
			var w = c.W;
			int target = c.Int("target_player_id", w.Player.PlayerId);
			c.TargetPlayerId = target;
			bool npc = c.Int("player_type") == PlayerTypeNpc;
			if (npc || (target != 0 && target != w.Player.PlayerId))
			{
				var side = OtherSide(w, target, npc, Math.Max(1, TeamPower(w)));
				var templates = w.Rows("Tm_players").Select(r => World.U(r, 0)).ToArray();
				var members = Enumerable.Range(1, 25).Select(pos => NpcCard(pos, pos <= side.Batters.Length ? side.Batters[pos - 1] : pos == 14 ? side.Pitcher
					: templates[(target * 3 + pos - 1) % templates.Length], pos, pos <= side.Batters.Length ? pos : 0)).ToList();
				int cost = npc ? NpcCost(w, side) : w.Someone(target).NowTeamCost;
				c.Add(ServerClassCode.RocStartingMembers, Roc.List(members, x => RocCard(w, x)), new[] { 7, 0, 0 }, new[] { side.Power, side.Power, side.Power }, new[] { cost, cost, cost });
				return;
			}
			var sets = new[] { 0, 1, 2 };
			c.Add(ServerClassCode.RocStartingMembers, RocCards(w, w.Cards.Where(x => x.Positions[0] > 0)), w.Player.OrderUser, sets.Select(s => OrderPower(w, s)).ToArray(),
				sets.Select(s => OrderCost(w, s)).ToArray());
		}

		/// <summary>A card of an NPC team: the template at a position and batting order of every team set.</summary>
		static Card NpcCard(int index, ulong id, int position, int order) => new Card
		{
			Index = index, Id = id, Created = World.Now, Level = RaidRivalLevel, Positions = new[] { position, position, position }, Orders = new[] { order, order, order },
		};

		/// <summary>RocAlbum: [code, PlayersTemplateIds]: the players the player has had (and now has); another player's: as many of
		/// Tm_players as its album rate says (the world keeps no cards of others).</summary>
		static void get_album(Call c)
		{
			var w = c.W;
			c.TargetPlayerId = c.Int("target_player_id", w.Player.PlayerId);
			var other = c.TargetPlayerId != w.Player.PlayerId ? w.Someone(c.TargetPlayerId) ?? throw new ApiRefused("no player " + c.TargetPlayerId, StandInServer.FAILED) : null;
			var templates = w.Rows("Tm_players").Select(r => World.U(r, 0)).ToList();
			var ids = other != null ? templates.Take(templates.Count * other.AlbumRate / 100).ToArray()
				: w.Events.Album.Select(i => (ulong)i).Concat(w.Cards.Select(x => x.Id)).Distinct().OrderBy(i => i).ToArray();
			c.Add(ServerClassCode.RocAlbum, ids);
		}

		/// <summary>Another player asked for (target_player_id), or null for the player's own.</summary>
		static Friend Other(Call c) => c.TargetPlayerId != c.W.Player.PlayerId ? c.W.Someone(c.TargetPlayerId) ?? throw new ApiRefused("no player " + c.TargetPlayerId, StandInServer.FAILED) : null;

		/// <summary>RocPennantCollection: [code, [normal league's 21 counts, premiere's]] of the player or of another one.</summary>
		static void get_pennant_collection(Call c)
		{
			var w = c.W;
			c.TargetPlayerId = c.Int("target_player_id", w.Player.PlayerId);
			c.Add(ServerClassCode.RocPennantCollection, (Other(c)?.Collection ?? w.Events.Collection).Cast<object>().ToList());
		}

		/// <summary>RocPennantPlayersCollection: [code, [AwardPlayers: SeasonNum, CardId, Value00..04]]: the cards of the player (or of another
		/// one) that won the award (and title) asked in the league asked (EventState.AwardPlayers).</summary>
		static void get_pennant_players_collection(Call c)
		{
			var w = c.W;
			c.TargetPlayerId = c.Int("target_player_id", w.Player.PlayerId);
			int league = c.Int("league"), award = c.Int("award"), title = c.Int("title", -1);
			var rows = (Other(c)?.AwardPlayers ?? w.Events.AwardPlayers).Where(a => a[0] == league && a[1] == award && (a[2] == title || title < 0)).ToList();
			c.Add(ServerClassCode.RocPennantPlayersCollection, Roc.List(rows, a => new object[] { a[3], (ulong)a[4], a[5], a[6], a[7], a[8], a[9] }));
		}

		/// <summary>RocPennantSeasonHistory: [code, [finished seasons]] and RocPennantScoreHistory: [code, [normal, premiere]: GamesPlayed,
		/// Wins, Losses, WinningPercentage, then 11 team totals the world does not keep], of the player or of another one.</summary>
		static void get_pennant_season_history(Call c)
		{
			var w = c.W;
			var p = w.Player;
			c.TargetPlayerId = c.Int("target_player_id", p.PlayerId);
			var f = Other(c);
			c.Add(ServerClassCode.RocPennantSeasonHistory, (f?.Seasons ?? w.Events.Seasons).Cast<object>().ToList());
			var leagues = new List<object>();
			for (int league = 0; league < 2; league++)
			{
				var row = new int[15];
				if ((league == 1) == ((f?.PennantClass ?? p.PennantClass) == 3))
				{
					row[0] = f?.PennantGamesPlayed ?? p.PennantGamesPlayed; row[1] = f?.PennantWins ?? p.PennantWins; row[2] = f?.PennantLosses ?? p.PennantLosses;
					row[3] = f != null ? f.PennantWins * 1000 / Math.Max(1, f.PennantWins + f.PennantLosses) : p.PennantWinningPercentage;
				}
				leagues.Add(row);
			}
			c.Add(ServerClassCode.RocPennantScoreHistory, leagues);
		}

		/// <summary>Another player's card (RocFriendInfo); none for an id that no player has (the search tells "not found").</summary>
		static void get_other_player_info(Call c)
		{
			c.TargetPlayerId = c.Int("target_player_id");
			var f = c.W.Someone(c.TargetPlayerId);
			if (f != null) c.Add(RocFriendInfo(f));
		}
		#endregion

		#region message board
		/// <summary>RocMessageBoardList: [code, TargetPlayerId, MessageCount, [RocMessageBoardInfo: code, SendPlayerId, SendPlayerName,
		/// MessageIndex, Message, RegisterDate, LeaderCardId, AbExpCount]]; filter 1 (MessageFilterType.IgnoreFixedPhrase) leaves out the fixed phrases.</summary>
		static void get_message_board_list(Call c)
		{
			var w = c.W;
			int target = c.Int("target_player_id", w.Player.PlayerId);
			c.TargetPlayerId = target;
			bool noFixed = c.Int("filter") == 1;
			var list = w.Messages.Where(m => m.BoardPlayerId == target && !(noFixed && m.MessageType == FixedPhrase)).OrderByDescending(m => m.Index).ToList();
			int offset = c.Int("offset"), count = c.Int("count", list.Count);
			c.Add(ServerClassCode.RocMessageBoardList, target, list.Count, Roc.List(list.Skip(offset).Take(count <= 0 ? list.Count : count),
				m => Roc.Make(ServerClassCode.RocMessageBoardInfo, m.SendPlayerId, m.SendPlayerName, m.Index, m.Message, m.RegisterDate, m.LeaderCardId, 0)));
		}

		/// <summary>message_type of a fixed phrase (Dialog_SendMsg_Input: 0 a fixed phrase, 1 a typed text).</summary>
		const int FixedPhrase = 0;

		static BoardMessage Write(Call c, int target)
		{
			var w = c.W;
			string message = c.Str("message");
			if (string.IsNullOrEmpty(message)) throw new ApiRefused("empty message", StandInServer.FAILED);
			var m = new BoardMessage
			{
				BoardPlayerId = target, SendPlayerId = w.Player.PlayerId, SendPlayerName = w.Player.OwnerName, Message = message, RegisterDate = World.Now,
				LeaderCardId = w.Leader?.Id ?? 0, Index = w.Messages.Where(x => x.BoardPlayerId == target).Select(x => x.Index).DefaultIfEmpty(0).Max() + 1,
				MessageType = c.Int("message_type", 1),
			};
			w.Messages.Add(m);
			return m;
		}

		/// <summary>The cheer point of writing on another player's board: one a day per board, up to the points' max
		/// (CheerPointCount1day is the day's uses of the points, not their gains).</summary>
		static int Cheer(World w, int target)
		{
			var p = w.Player;
			ulong today = DayStart(World.Now);
			if (target == p.PlayerId || p.CheerPoint >= p.CheerPointMax || (w.Events.CheerDays.TryGetValue(target, out var day) && day >= today)) return 0;
			w.Events.CheerDays[target] = today;
			p.CheerPoint++;
			return 1;
		}

		/// <summary>Writing on another player's board gives a cheer point once a day per board (up to the day's max).
		/// RocWriteMessageBoardComment: [code, OldCheerPoint, NowCheerPoint, GainCheerPoint, CheerPointMax, CheerPointCount1day].</summary>
		static void write_message_board_comment(Call c)
		{
			var w = c.W;
			int target = c.Int("target_player_id", w.Player.PlayerId);
			Write(c, target);
			int old = w.Player.CheerPoint, gain = Cheer(w, target);
			c.TargetPlayerId = target;
			c.Add(ServerClassCode.RocWriteMessageBoardComment, old, w.Player.CheerPoint, gain, w.Player.CheerPointMax, w.Player.CheerPointCount1day);
		}

		/// <summary>The same message on several boards (target_player_id_list, comma separated).
		/// RocWriteMsgBoardCommentMulti (6 values) and a RocWriteMsgBoardCommentItem [code, TargetPlayerId, GainCheerPoint] per board.</summary>
		static void write_message_board_comment_multi(Call c)
		{
			var w = c.W;
			int old = w.Player.CheerPoint, total = 0;
			foreach (int target in c.Ints("target_player_id_list"))
			{
				Write(c, target);
				int gain = Cheer(w, target);
				total += gain;
				c.Add(ServerClassCode.RocWriteMsgBoardCommentItem, target, gain);
			}
			c.Add(ServerClassCode.RocWriteMsgBoardCommentMulti, old, w.Player.CheerPoint, total, w.Player.CheerPointMax, w.Player.CheerPointCount1day);
		}

		/// <summary>Deletes a message of the player's board (or one the player wrote). RocDeleteMessageBoardComment: [code, TargetPlayerId, MessageIndex].</summary>
		static void delete_message_board_comment(Call c)
		{
			var w = c.W;
			int target = c.Int("target_player_id", w.Player.PlayerId), index = c.Int("message_index");
			var m = w.Messages.FirstOrDefault(x => x.BoardPlayerId == target && x.Index == index) ?? throw new ApiRefused("no message", StandInServer.FAILED);
			if (target != w.Player.PlayerId && m.SendPlayerId != w.Player.PlayerId) c.Fail("not the player's message");
			w.Messages.Remove(m);
			c.TargetPlayerId = target;
			c.Add(ServerClassCode.RocDeleteMessageBoardComment, target, index);
		}

		/// <summary>The NG-word check: the words of data/ng_words.txt (one a line) are masked with '*'.
		/// RocUserInputCheckText: [code, AfterCheckText].</summary>
		static void user_input_check_text(Call c)
		{
			string text = c.Str("input_text");
			foreach (string word in c.W.NgWords)
				if (word.Length > 0) text = text.Replace(word, new string('*', word.Length));
			c.Add(ServerClassCode.RocUserInputCheckText, text);
		}
		#endregion

		#region friends
		/// <summary>RocPlayerState: [code, PlayerId, State]: what the request made of the relation, as the client reads it:
		/// 1 now friends, 2 gone from the list (refused, taken back, ended), 3 nothing more (an application sent).</summary>
		static object[] PlayerState(int id, int state) => Roc.Make(ServerClassCode.RocPlayerState, id, state);
		const int BecameFriends = 1, Removed = 2, Unchanged = 3;

		/// <summary>Applies to a player (an application to me is taken as a friendship).</summary>
		static void friend_application(Call c)
		{
			var w = c.W;
			int id = c.Int("target_playerid");
			var f = w.Friends.FirstOrDefault(x => x.PlayerId == id);
			if (f == null)
			{
				var other = w.Others.FirstOrDefault(x => x.PlayerId == id) ?? throw new ApiRefused("no player " + id, StandInServer.FAILED);
				if (w.Friends.Count >= w.Player.FriendMax) c.Fail("friend list full");	// friends and applications count
				w.Others.Remove(other);
				other.State = FriendApplied;
				other.Place = c.Int("place");
				other.FriendIndex = w.Friends.Select(x => x.FriendIndex).DefaultIfEmpty(0).Max() + 1;
				other.RegisterDate = World.Now;
				w.Friends.Add(other);
				f = other;
			}
			else if (f.State == FriendAppliedToMe)
			{
				f.State = FriendOk;
				c.TargetPlayerId = id;
				c.Add(PlayerState(id, BecameFriends));
				return;
			}
			c.TargetPlayerId = id;
			c.Add(PlayerState(id, Unchanged));
			c.Add(RocFriendInfo(f));	// the client lists the application it sent
		}

		/// <summary>Another player of the world (not a friend) applies to the player, as its own app would: it comes into the list as an
		/// application to me (the server's console: `apply <playerId>`). Null for no such player.</summary>
		public static Friend ApplyToMe(World w, int playerId)
		{
			var f = w.Others.FirstOrDefault(x => x.PlayerId == playerId);
			if (f == null) return null;
			w.Others.Remove(f);
			f.State = FriendAppliedToMe;
			f.FriendIndex = w.Friends.Select(x => x.FriendIndex).DefaultIfEmpty(0).Max() + 1;
			f.RegisterDate = World.Now;
			w.Friends.Add(f);
			return f;
		}

		/// <summary>Answers an application: 1 accept, 2 refuse, 3 take back my own.</summary>
		static void friend_answer(Call c)
		{
			var w = c.W;
			int id = c.Int("target_playerid"), answer = c.Int("answer_type");
			var f = w.Friends.FirstOrDefault(x => x.PlayerId == id) ?? throw new ApiRefused("no application", StandInServer.FAILED);
			int state;
			if (answer == 1 && f.State == FriendAppliedToMe)
			{
				f.State = FriendOk;
				state = BecameFriends;
			}
			else if ((answer == 2 && f.State == FriendAppliedToMe) || (answer == 3 && f.State == FriendApplied))
			{
				w.Friends.Remove(f);
				f.State = 0;
				w.Others.Add(f);
				state = Removed;
			}
			else throw new ApiRefused("the application has changed", StandInServer.FAILED);
			c.TargetPlayerId = id;
			c.Add(PlayerState(id, state));
		}

		/// <summary>Ends friendships. RocPlayerStateList: [code, [RocPlayerState], DeleteCount].</summary>
		static void friend_deletes(Call c)
		{
			var w = c.W;
			var states = Roc.Empty;
			foreach (int id in c.Ints("playerid_csv"))
			{
				var f = w.Friends.FirstOrDefault(x => x.PlayerId == id);
				if (f == null) continue;
				w.Friends.Remove(f);
				f.State = 0;
				w.Others.Add(f);
				states.Add(PlayerState(id, Removed));
			}
			c.Add(ServerClassCode.RocPlayerStateList, states, states.Count);
		}
		#endregion

		#region invite
		/// <summary>RocInvitePlayerInfo; its InviteDate: the invitee's registration, or the time the player registered its inviter.</summary>
		static object[] InviteInfo(Friend f, ulong date) => Roc.Make(ServerClassCode.RocInvitePlayerInfo, f.PlayerId, f.OwnerName, f.TeamName, f.LeaderCardId, f.Level,
			f.FunTeamId, f.LastLoginDate, f.NowTeamCost, f.TeamPower, date, f.State == FriendOk ? 1 : 0);

		/// <summary>RocInvitePlayerList: [code, IsInvite, IsInvitePlayer, InviteId (the running campaign's, Tm_invite_management), InviteCountMax,
		/// InviteCountNow, [invitees], [my inviter]].</summary>
		static void invite_invitee_list(Call c)
		{
			var w = c.W;
			var invitees = w.Friends.Concat(w.Others).Where(f => w.Events.Invitees.Contains(f.PlayerId)).ToList();
			var inviter = w.Someone(w.Events.InvitedBy);
			var ctl = w.Rows("Tm_invite_management").FirstOrDefault(r => World.U(r, 2) <= World.Now && World.Now <= World.U(r, 3));
			// IsInvite: the player has registered who invited it; IsInvitePlayer: it still may (a campaign is on), as Screen_Invite reads them
			c.Add(ServerClassCode.RocInvitePlayerList, inviter != null ? 1 : 0, ctl != null && inviter == null ? 1 : 0, ctl == null ? 0 : World.I(ctl, 0), ctl == null ? 0 : World.I(ctl, 4),
				invitees.Count, Roc.List(invitees, f => InviteInfo(f, f.RegisterDate)), inviter == null ? Roc.Empty : Roc.One(InviteInfo(inviter, w.Events.InvitedAt)));
		}

		/// <summary>Registers the player who invited me (target_player_id), once, while the campaign runs: the invited player's prizes of
		/// Tm_invite_management (was_point_prize 17/18, was_item_prize_0 22/23), as the prize list shows them, go to the present box.</summary>
		static void invite_register(Call c)
		{
			var w = c.W;
			int id = c.Int("target_player_id");
			var ctl = w.Rows("Tm_invite_management").FirstOrDefault(r => World.U(r, 2) <= World.Now && World.Now <= World.U(r, 3));
			if (ctl == null) c.Fail("no invite campaign");
			if (w.Events.InvitedBy != 0) c.Fail("already registered");
			if (w.Someone(id) == null) c.Fail("no player " + id);
			w.Events.InvitedBy = id;
			w.Events.InvitedAt = World.Now;
			foreach (int col in new[] { 17, 22 })
				if (World.I(ctl, col) != 0) NewPresent(w, 1, World.U(ctl, col), World.I(ctl, col + 1), "招待特典");
			invite_invitee_list(c);
		}

		static void invite_amenity_list(Call c) => invite_invitee_list(c);
		#endregion

		#region SNS
		/// <summary>The SNS of a request's sns_type (YTSTwitter 0, YTSFacebook 1) as EventState.SnsPrize keeps it: 1 Twitter, 2 Facebook.</summary>
		static int Sns(Call c) => c.Int("sns_type") == 1 ? 2 : 1;

		/// <summary>RocSnsInfo: [code, TwitterPostButtonState, FacebookPostButtonState]: 1 while the day's post is not sent; and
		/// RocSnsPostMessage: [code, TwitterPostMessage, FacebookPostMessage]: the text a post sends (SNSBase.DefaultTweetMessage).</summary>
		static void sns_get_info(Call c)
		{
			c.Add(ServerClassCode.RocSnsInfo, PostedToday(c.W, 1) ? 0 : 1, PostedToday(c.W, 2) ? 0 : 1);
			string text = c.W.Player.TeamName + " で野球カードを遊んでいます！ #PELDETRO";
			c.Add(ServerClassCode.RocSnsPostMessage, text, text);
		}

		static bool PostedToday(World w, int sns) => w.Events.SnsPosts.TryGetValue(sns, out var day) && day >= DayStart(World.Now);

		/// <summary>The prize row of an SNS (Tm_sns_cooperation_prize_list "twitter_0" sign-in, "twitter_1" post, "facebook_..."):
		/// its item prize (item_prize_id_0 8, item_prize_count_0 9), which the SNS screen shows, to the present box.</summary>
		static object[] SnsPrize(World w, int sns, string kind, string title)
		{
			var row = w.Rows("Tm_sns_cooperation_prize_list").FirstOrDefault(r => World.S(r, 0) == (sns == 2 ? "facebook_" : "twitter_") + kind)
				?? throw new ApiRefused("no SNS prize " + kind, StandInServer.FAILED);
			return RocPresentInfo(NewPresent(w, 1, World.U(row, 8), World.I(row, 9), title));
		}

		/// <summary>Posts the message (to the signed-in SNS of sns_type), once a day per SNS, with its post prize.
		/// RocPostSnsMessage: [code, [RocPresentInfo]]; then RocSnsInfo and RocSnsPostMessage as after it.</summary>
		static void post_sns_message(Call c)
		{
			var w = c.W;
			int sns = Sns(c);
			if (sns == 1 ? c.Str("tw_oauth_token").Length == 0 : c.Str("fb_access_token").Length == 0) c.Fail("not signed in");
			if (c.Str("message").Length == 0) c.Fail("empty message");
			if (PostedToday(w, sns)) c.Fail("posted today");
			w.Events.SnsPosts[sns] = DayStart(World.Now);
			c.Add(ServerClassCode.RocPostSnsMessage, Roc.One(SnsPrize(w, sns, "1", "SNS投稿特典")));
			sns_get_info(c);
		}

		/// <summary>The SNS sign-in prize, once per SNS (sns_type). RocReceiveSnsEntryPresent: [code, [RocPresentInfo]].</summary>
		static void receive_sns_entry_present(Call c)
		{
			var w = c.W;
			int sns = Sns(c);
			if (sns == 1 ? c.Str("tw_oauth_token").Length == 0 : c.Str("fb_access_token").Length == 0) c.Fail("not signed in");
			var got = Roc.Empty;
			if (!w.Events.SnsPrize.Contains(sns))
			{
				w.Events.SnsPrize.Add(sns);
				got.Add(SnsPrize(w, sns, "0", "SNS連携特典"));
			}
			c.Add(ServerClassCode.RocReceiveSnsEntryPresent, got);
		}
		#endregion

		#region secretary wishes (quests)
		/// <summary>A quest of Tm_quest_list ([quest_template_id, secretary_quest_id, parent_child_id, quest_category_0, ...,
		/// point_prize_id 8, point_prize_count 9, ..., item_prize_id_0 12, item_prize_count_0 13, ...]) is achieved by one count of
		/// its category. RocQuestInfo: [code, QuestTemplateId, State (0 going, 1 achieved, 2 received), GachaDestinationId, NowCount,
		/// MaxCount, [children]].</summary>
		static object[] QuestInfo(World w, Quest q)
		{
			const int max = 1;
			int state = q.Received != 0 ? 2 : q.ConditionCount >= max ? 1 : 0;
			return Roc.Make(ServerClassCode.RocQuestInfo, q.Id, state, 0, Math.Min(q.ConditionCount, max), max, Roc.Empty);
		}

		/// <summary>A quest's type: its Tm_quest_list row's quest_category_0 (QuestType: 0 normal, 1 spot event, 2 daily event).</summary>
		static int QuestType(World w, Quest q) => w.Rows("Tm_quest_list").Where(r => World.I(r, 0) == q.Id).Select(r => World.I(r, 3)).FirstOrDefault();

		static bool RewardWaits(Quest q) => q.Received == 0 && q.ConditionCount >= 1;

		/// <summary>RocPlayerAsync/RocGetQuestList GeneralNotification (IconNoticeKind): 0x01 a normal quest's reward waits, 0x02 an event quest's.</summary>
		static int QuestNotification(World w) =>
			(w.Quests.Any(q => RewardWaits(q) && QuestType(w, q) == 0) ? 0x01 : 0) | (w.Quests.Any(q => RewardWaits(q) && QuestType(w, q) != 0) ? 0x02 : 0);

		/// <summary>RocGetQuestList: [code, QuestCount, [RocQuestInfo], ServerTime, GeneralNotification] of a list (list_type, QuestCategory:
		/// 0 the normal quests not received, 1 the received ones, 2 the event quests not received), offset/count paging it (count 0: all).</summary>
		static void get_quest_list(Call c)
		{
			var w = c.W;
			foreach (var r in w.Rows("Tm_quest_list"))
				if (!w.Quests.Any(q => q.Id == World.I(r, 0))) w.Quests.Add(new Quest { Id = World.I(r, 0) });
			int type = c.Int("list_type"), offset = c.Int("offset"), count = c.Int("count");
			var list = w.Quests.Where(q => type == 1 ? q.Received != 0 : q.Received == 0 && (QuestType(w, q) == 0) == (type == 0)).ToList();
			var page = list.Skip(offset).Take(count <= 0 ? list.Count : count);
			c.Add(ServerClassCode.RocGetQuestList, list.Count, Roc.List(page, q => QuestInfo(w, q)), World.Now, QuestNotification(w));
		}

		/// <summary>The plays a quest counts (Quest.ConditionId): the client's SecretaryWishHelper.ConditionID (32.. 46: screens it reports),
		/// and these, counted where the play ends: a mission played (an inning, or a stage's open game), a raid game won.</summary>
		public const int QuestConditionMissionPlay = 1, QuestConditionRaidWin = 2;

		/// <summary>Counts a play towards the quests of its condition whose reward is not taken yet.</summary>
		public static void CountQuests(World w, int conditionId, int add = 1)
		{
			foreach (var q in w.Quests.Where(x => x.ConditionId == conditionId && x.Received == 0))
				q.ConditionCount += add;
		}

		/// <summary>Counts towards the quests of a condition the client reports (condition_id, add_count).
		/// RocQuestUpdateConditionCount: [code, ConditionId].</summary>
		static void quest_update_condition_count(Call c)
		{
			int cond = c.Int("condition_id");
			CountQuests(c.W, cond, Math.Max(1, c.Int("add_count", 1)));
			c.Add(ServerClassCode.RocQuestUpdateConditionCount, cond);
		}

		/// <summary>The secretary's dialog goes a step on. RocQuestUpdateStep: [code, QuestDialogStep].</summary>
		static void quest_update_step(Call c)
		{
			c.W.Player.QuestDialogStep++;
			c.Add(ServerClassCode.RocQuestUpdateStep, c.W.Player.QuestDialogStep);
		}

		/// <summary>Takes an achieved quest's rewards (the point prize and the item prize of Tm_quest_list) to the present box.
		/// RocQuestReceiveReward: [code, QuestTemplateId, [[code, RewardItemId, RewardItemCount]]].</summary>
		static void quest_receive_reward(Call c)
		{
			var w = c.W;
			int id = c.Int("quest_template_id");
			var q = w.Quests.FirstOrDefault(x => x.Id == id) ?? throw new ApiRefused("no quest " + id, StandInServer.FAILED);
			var row = w.Rows("Tm_quest_list").FirstOrDefault(r => World.I(r, 0) == id) ?? throw new ApiRefused("no quest " + id, StandInServer.FAILED);
			if (q.Received != 0 || q.ConditionCount < 1) c.Fail("not achieved");
			q.Received = 1;
			var rewards = Roc.Empty;
			foreach (int col in new[] { 8, 12 })
			{
				int item = World.I(row, col), count = World.I(row, col + 1);
				if (item <= 0 || count <= 0) continue;
				NewPresent(w, 1, (ulong)item, count, "秘書のお願い");
				rewards.Add(Roc.Make(ServerClassCode.RocQuestReceiveRewardItem, item, count));
			}
			c.Add(ServerClassCode.RocQuestReceiveReward, id, rewards);
		}
		#endregion
	}
}
