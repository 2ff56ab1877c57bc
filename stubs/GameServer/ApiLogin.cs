// Stand-in for the game server's APIs of the boot, login and my page, and the Roc arrays that
// many answers share (card, item, friend, player state). Each method's name is the ApiName it answers (ReqApi*.ApiName);
// each Roc array is laid out as its Roc*.Parse in src/ reads it. Not the real server.
using System;
using System.Collections.Generic;
using System.Linq;
using PELDETRO.Net;

namespace GameServer
{
	public static partial class Api
	{
		#region shared Roc arrays
		/// <summary>RocCard: [code, CardId, CardIndex, Created, -, -, IsLeader, -, IsProtected, IsPut, Level, MaxLevel, NowExp,
		/// NextExp, Condition, Values, Cooperation, ReactionSpeeds, Skills, SkillReleaseCount, AbExpCount, AbExpValues,
		/// AbExpReactionSpeeds, SpecialEffectId, NewPosisionId, NewNumBattingOrder, NewIsLocked].</summary>
		public static object[] RocCard(World w, Card c) => Roc.Make(ServerClassCode.RocCard,
			c.Id, c.Index, c.Created, 0, 0, c.Index == w.Player.LeaderCardIndex ? 1 : 0, 0, c.Protected, c.Put,
			c.Level, c.MaxLevel, c.Exp, c.NextExp, c.Condition, c.Values, c.Cooperation, c.ReactionSpeeds,
			Roc.List(c.Skills, s => RocSkill(s)), c.SkillReleaseCount, c.AbExpCount, c.AbExpValues, c.AbExpReactionSpeeds,
			c.SpecialEffectId, c.Positions, c.Orders, c.Locks);

		public static List<object> RocCards(World w, IEnumerable<Card> cards) => Roc.List(cards, c => RocCard(w, c));

		/// <summary>RocSkill: [code, SkillId, SkillLevel, Values, ReactionSpeeds, SkillIndex]; Values are the 15 ability gains
		/// that Skill.CalcuSkillAbility reads (plain rule: the level for each).</summary>
		public static object[] RocSkill(Skill s) => Roc.Make(ServerClassCode.RocSkill, s.Id, s.Level, Enumerable.Repeat(s.Level, 15).ToArray(), new int[0], s.Index);

		/// <summary>RocItem: [code, ItemId, ItemIndex, ItemCount, UseCount (the uses left today)].</summary>
		public static object[] RocItem(Item i) => Roc.Make(ServerClassCode.RocItem, i.Id, i.Index, i.Count, i.UsesLeft);

		/// <summary>RocTeamColorList per team set (their make-up's colours): [code, [[code, TeamColorId, InvocationRate], ...]].</summary>
		public static List<object> TeamColors(World w) => Roc.List(Enumerable.Range(0, 3), set =>
			Roc.Make(ServerClassCode.RocTeamColorList, Roc.List(TeamColorsOf(w, set), c => Roc.Make(ServerClassCode.RocTeamColor, c[0], c[1]))));

		/// <summary>RocFriendInfo (24 fields in the order of its Parse).</summary>
		public static object[] RocFriendInfo(Friend f) => Roc.Make(ServerClassCode.RocFriendInfo,
			f.PlayerId, f.FriendIndex, f.State, f.Place, f.RegisterDate, f.RecvScoutSpecially, f.OwnerName, f.TeamName, f.LeaderCardId,
			f.AbExpCount, f.Level, f.FunTeamId, f.PennantClass, f.PennantRanking, 30, f.LastLoginDate, f.NowTeamCost,
			f.PennantLeagueLevel, f.TeamPower, f.RecvRaidCount, f.LastRaidAttackTime, f.OwnerClass, f.RecvAbilityExplosion);

		/// <summary>RocPresentInfo: [code, TemplateId, Index, Count, SendPlayerId, MessageId, RegisterDate, DeleteDate, TitleMsg,
		/// OperationMsg, CardSkill, PlayerName, Value00, Value01, SpecialEffectId].</summary>
		public static object[] RocPresentInfo(Present p) => Roc.Make(ServerClassCode.RocPresentInfo,
			p.TemplateId, p.Index, p.Count, p.SendPlayerId, p.MessageId, p.RegisterDate, p.DeleteDate, p.Title, p.Message,
			Roc.Empty, p.PlayerName, p.Value00, p.Value01, p.SpecialEffectId);

		static object[] PlayerSync(World w)
		{
			var p = w.Player;
			int[] t = p.GachaTickets;
			int T(int i) => i < t.Length ? t[i] : 0;
			var leader = w.Leader;
			return Roc.Make(ServerClassCode.RocPlayerSync,
				p.PlayerId, p.HomeGroundId, p.FunTeamId, p.OwnerName, p.TeamName, p.AbbreviatedTeamName, p.SelfIntroduction,
				p.Level, p.Exp, leader != null ? leader.Id : 0UL, p.PennantRanking, p.PennantWinningPercentage, p.PennantGamesPlayed,
				p.PennantWins, p.PennantLosses, p.PennantLeagueNum, p.PennantClass, p.EventNum, p.PennantLeagueLevel,
				p.NowTeamCost, p.MaxTeamCost, p.ActionPoint, p.MaxActionPoint, p.HealingActionTime, p.HealingGameTime, p.GamePoint, p.MaxGamePoint,
				p.CheerPoint, p.Yp, p.Yc, p.Sp, p.Ep, p.MaxNumCard, w.NowNumCard, p.MaxNumPutCard, w.NowNumPutCard,
				p.TutorialCount, TeamValue(w, 2), TeamValue(w, 3), p.GoldTicketCount, p.PlatinumTicketCount, p.LastCheerPointUseDay, p.NowCheerPointUseCount,
				p.FriendMax, p.IsBirthday, p.SnsFlag, p.PlayerInfoUpdateFlag, p.BeginnerGuidanceFlag, T(0), T(1), T(2),
				p.QuestDialogStep, p.OwnerVsRank, p.HealingOwnerVsTime, p.OwnerVsPoint, p.MaxOwnerVsPoint, T(3), T(4), T(5),
				p.PushNotificationBits, p.FreshScoutCount, 0, 0UL, 0UL, p.SpecialCoachingTicketCount, T(6), T(7), T(8), T(9), T(10),
				p.CheerPointMax, p.CheerPointCount1day);
		}

		static object[] PlayerAsync(World w)
		{
			var p = w.Player;
			var lb = w.LoginBonus;
			bool bonus = lb.Items.Count > 0 && lb.LastGainDay < DayStart(World.Now);
			var games = w.Events.PennantGames.Where(g => g.Mine).ToList();
			// IsPennantNocheck: the games not looked at (low 4 bits) and, above them, those played since my page last told of them
			int nocheck = Math.Min(15, games.Count(g => g.Checked == 0)), played = games.Count(g => g.Num > w.Events.PennantGamesTold);
			int conditionChanged = w.Cards.Any(c => !w.ConditionsSent.TryGetValue(c.Index, out int sent) || sent != c.Condition) ? 1 : 0;
			int friendUpdate = FriendsSignature(w) != w.FriendsSent ? 1 : 0;
			int albumUpdate = w.Cards.Any(c => !w.Events.Album.Contains((int)c.Id)) ? 1 : 0;
			int pennantStart = p.PennantClass != 0 && games.Count < w.Events.PennantSeasonGames ? 1 : 0;
			return Roc.Make(ServerClassCode.RocPlayerAsync,
				p.PlayerId, 0, nocheck | played << 4, conditionChanged, w.Messages.Count(m => m.BoardPlayerId == p.PlayerId), w.Presents.Count, w.Events.Guerdons.Count,
				w.Friends.Count, w.Friends.Count(f => f.State == FriendAppliedToMe), friendUpdate, bonus ? 1 : 0, albumUpdate,	// FriendNum: the friend list's entries (friends and applications), as RocPlayerAsync counts them
				w.Rows("Tm_quiz_control").Any() ? 1 : 0, QuestNotification(w), p.SecretaryDescriptionReadFlg, p.Results.Count > 0 ? 1 : 0, pennantStart);
		}

		/// <summary>The friends and their states, as the client last got them (get_player_async's IsUpdateFriend).</summary>
		static string FriendsSignature(World w) => string.Join(",", w.Friends.Select(f => f.PlayerId + ":" + f.State));

		/// <summary>The start of the (JST) day of a time, as the client's daily resets count.</summary>
		public static ulong DayStart(ulong t) => (t + 9 * 3600) / 86400 * 86400 - 9 * 3600;

		/// <summary>RocCardList: [code, cards, team colours].</summary>
		static void AddCardList(Call c)
		{
			c.W.ConditionsSent = c.W.Cards.ToDictionary(x => x.Index, x => x.Condition);
			c.Add(ServerClassCode.RocCardList, RocCards(c.W, c.W.Cards), TeamColors(c.W));
		}

		static void AddItemList(Call c) => c.Add(ServerClassCode.RocItemList, Roc.List(c.W.Items, RocItem));
		#endregion

		#region boot
		static void is_end_of_service(Call c) => c.Add(ServerClassCode.RocIsEndOfService, c.W.EndOfService);

		/// <summary>The app log upload: kept in World.AppLogs.</summary>
		static void debug_send_app_log(Call c) => c.W.AppLogs.Add(c.Str("log_text"));
		#endregion

		#region login
		/// <summary>The login of a provisional account by its device's ID and password (acc_id, acc_pw): a device that the world
		/// does not know gets a new account, with no player yet (IsCreatePlayer 0: the client goes to the start edit).
		/// RocScmDummyLogin: [code, Password, IsCreatePlayer, TutorialCount, IsInterim, ServerTime].</summary>
		static void scm_dummy_login(Call c)
		{
			var p = c.W.Account(c.Str("acc_id"));
			if (c.Str("acc_id").Length == 0 || p != null && (p.Registered != 0 || c.Str("acc_pw") != p.Password)) c.Fail("wrong account or password", ErrorLogin);
			p = p ?? c.W.NewAccount(c.Str("acc_id"));
			if (IsBanned(c, p)) return;
			c.W.LogIn(p);
			c.W.SessionId++;
			c.Add(ServerClassCode.RocScmDummyLogin, p.Password, p.TeamName.Length > 0 ? 1 : 0, p.TutorialCount, 1, World.Now);
		}

		/// <summary>Login with the registered mail address and password (refused with ERROR_LOGIN_01 otherwise).
		/// RocScmRegularLogin: [code, IsCreatePlayer, TutorialCount, IsInterim, ServerTime, IsJustAge, TotalYc, PurchaseLimit].</summary>
		static void scm_regular_login(Call c)
		{
			var p = c.W.Account(c.Str("acc_id"));
			if (p == null || p.Registered == 0 || c.Str("acc_pw") != p.Password) c.Fail("wrong account or password", ErrorLogin);
			if (IsBanned(c, p)) return;
			c.W.LogIn(p);
			c.W.SessionId++;
			c.Add(ServerClassCode.RocScmRegularLogin, p.TeamName.Length > 0 ? 1 : 0, p.TutorialCount, 0, World.Now, 1, p.Yc, 0);
		}

		/// <summary>A banned account's login answers only the ban (RocAccountStatusText: [code, StopTime, StatusText]), until its stop time.</summary>
		static bool IsBanned(Call c, Player p)
		{
			if (p.Banned == 0 || p.BanStopTime != 0 && p.BanStopTime <= World.Now) return false;
			c.Add(ServerClassCode.RocAccountStatusText, p.BanStopTime, p.BanText);
			return true;
		}

		static void dummy_login(Call c) => scm_dummy_login(c);

		/// <summary>ServerResultCodeHelper's ERROR_LOGIN_01.</summary>
		const int ErrorLogin = 0x8009;


		/// <summary>New player (once): name, team and home ground. Answers the player and the starting team (the seed's cards and
		/// team sets), which the client does not ask for after creating.</summary>
		static void create_player(Call c)
		{
			var p = c.W.Player;
			if (p.TeamName.Length > 0) c.Fail("the player is created already");
			if (c.Str("team_name").Length == 0 || c.Str("owner_name").Length == 0) c.Fail("names are required");
			p.TeamName = c.Str("team_name");
			p.OwnerName = c.Str("owner_name");
			p.HomeGroundId = c.Int("home_ground_id");
			p.FunTeamId = c.Int("fun_team_id");
			if (c.W.Cards.Count == 0) c.W.GiveStarterTeam();
			c.Add(PlayerSync(c.W));
			c.Add(PlayerAsync(c.W));
			get_card_list(c);
		}

		static void get_player_sync(Call c)
		{
			c.Add(PlayerSync(c.W));
			if (c.W.Player.DebugFlags != 0) c.Add(ServerClassCode.RocDebugFlags, c.W.Player.DebugFlags);
		}

		/// <summary>With RocRaidSituation: [code, RaidActive (a rival is out), RaidResult (a beaten rival's reward not taken)], which my page reads,
		/// and the hometown rewards waiting (RocHometownGuerdonList), which my page's cut-in gives; the season's record as played by the clock
		/// (RocPennantPlayerSync: [code, PennantRanking, PennantWinningPercentage, PennantGamesPlayed, PennantWins, PennantLosses, PennantLeagueNum,
		/// PennantClass, EventNum, PennantLeagueLevel]), which my page's pennant panel reads.</summary>
		static void get_player_async(Call c)
		{
			var e = c.W.Events;
			var p = c.W.Player;
			c.Add(PlayerAsync(c.W));
			c.Add(ServerClassCode.RocPennantPlayerSync, p.PennantRanking, p.PennantWinningPercentage, p.PennantGamesPlayed, p.PennantWins, p.PennantLosses, p.PennantLeagueNum, p.PennantClass, p.EventNum, p.PennantLeagueLevel);
			if (e.PennantGames.Count > 0) e.PennantGamesTold = e.PennantGames.Max(g => g.Num);	// my page tells of them once
			if (e.Guerdons.Count > 0) c.Add(ServerClassCode.RocHometownGuerdonList, e.Guerdons.Count, Guerdons(c.W));
			if (IsLoginBonusDue(c.W)) c.Add(LoginBonusList(c.W));
			c.Add(ServerClassCode.RocRaidSituation, e.RaidHp > 0 ? 1 : 0, e.RaidHp <= 0 && e.RaidResultGained == 0 ? 1 : 0);
		}
		/// <summary>The cards, and with them which team set each game kind uses (RocOrderSet [code, OrderUser]: per set, the bits
		/// of the kinds it plays: 1 pennant, 2 raid, 4 owner versus), which team edit reads.</summary>
		static void get_card_list(Call c)
		{
			AddCardList(c);
			c.Add(ServerClassCode.RocOrderSet, c.W.Player.OrderUser);
		}
		static void get_item_list(Call c) => AddItemList(c);

		/// <summary>RocFriendInfoList: [code, TargetPlayerId, FriendCount, friends] of the player or of another one (target_player_id:
		/// its friends, the player among them); offset/count page the list.</summary>
		static void get_friend_list(Call c)
		{
			var w = c.W;
			c.TargetPlayerId = c.Int("target_player_id", w.Player.PlayerId);
			var other = c.TargetPlayerId != w.Player.PlayerId ? w.Someone(c.TargetPlayerId) ?? throw new ApiRefused("no player " + c.TargetPlayerId, StandInServer.FAILED) : null;
			var list = other == null ? w.Friends.ToList()
				: other.FriendIds.Select(id => id == w.Player.PlayerId ? Me(w, other) : w.Someone(id)).Where(f => f != null).ToList();
			if (other == null) w.FriendsSent = FriendsSignature(w);
			int offset = c.Int("offset"), count = c.Int("count", list.Count);
			var page = list.Skip(offset).Take(count <= 0 ? list.Count : count);
			c.Add(ServerClassCode.RocFriendInfoList, c.TargetPlayerId, list.Count, Roc.List(page, RocFriendInfo));
		}

		/// <summary>The player as it shows in another player's friend list.</summary>
		static Friend Me(World w, Friend of)
		{
			var p = w.Player;
			return new Friend
			{
				PlayerId = p.PlayerId, State = FriendOk, OwnerName = p.OwnerName, TeamName = p.TeamName, LeaderCardId = w.Leader?.Id ?? 0, Level = p.Level,
				FunTeamId = p.FunTeamId, PennantClass = p.PennantClass, PennantRanking = p.PennantRanking, NowTeamCost = p.NowTeamCost, TeamPower = TeamPower(w),
				OwnerClass = p.OwnerClass, RegisterDate = of.RegisterDate, LastLoginDate = World.Now,
			};
		}

		/// <summary>A campaign serial (cid, serial): a serial that the world holds gives its present (to the present box) once to
		/// each player; nothing for another serial or a second time (an empty list). RocCampaignPresent: [code, [RocPresentInfo]].</summary>
		static void recieve_campaign_present(Call c)
		{
			var w = c.W;
			var campaign = w.Campaigns.FirstOrDefault(k => k.Cid == c.Str("cid") && k.Serial == c.Str("serial") && !k.TakenBy.Contains(w.Player.PlayerId));
			if (campaign == null)
			{
				c.Add(ServerClassCode.RocCampaignPresent, Roc.Empty);
				return;
			}
			campaign.TakenBy.Add(w.Player.PlayerId);
			var present = NewPresent(w, campaign.Kind, campaign.TemplateId, campaign.Count, campaign.Title);
			c.Add(ServerClassCode.RocCampaignPresent, Roc.One(RocPresentInfo(present)));
		}

		/// <summary>Keeps the device's push token on the player (the pushes go to it); no Roc.</summary>
		static void push_notification_update_device_token(Call c)
		{
			if (c.Str("device_token").Length == 0) c.Fail("no device token");
			c.W.Player.DeviceToken = c.Str("device_token");
		}

		static void push_notification_control(Call c)
		{
			if (c.Has("reception_bit_flg")) c.W.Player.PushNotificationBits = c.Int("reception_bit_flg");
			c.Add(ServerClassCode.RocPushNotificationControl, c.W.Player.PushNotificationBits);
		}

		/// <summary>The Noah SDK's ID of the player's device, kept on the player.</summary>
		static void update_noah_id(Call c)
		{
			if (c.Str("noah_id").Length == 0) c.Fail("no noah id");
			c.W.Player.NoahId = c.Str("noah_id");
		}
		#endregion

		#region account
		/// <summary>Registers a mail address, password and birthday (yyyyMMdd) for the (provisional) account; the mail address must
		/// not be another account's. RocScmRegistrationInfo: [code, AccId, AccPw].</summary>
		static void scm_change_account(Call c)
		{
			var p = AccountOf(c, "now_acc_id", "now_acc_pw");
			if (c.Str("new_acc_id").Length == 0 || c.Str("new_acc_pw").Length == 0) c.Fail("mail address and password are required");
			CheckFree(c, p, c.Str("new_acc_id"));
			p.AccountId = c.Str("new_acc_id");
			p.Password = c.Str("new_acc_pw");
			p.Registered = 1;
			SetBirthday(p, c.Str("birthday"));
			c.Add(ServerClassCode.RocScmRegistrationInfo, p.AccountId, p.Password);
		}

		/// <summary>Keeps a birthday (yyyyMMdd): a player under 20 by it gets the monthly purchase limit.</summary>
		static void SetBirthday(Player p, string birthday)
		{
			if (!DateTime.TryParseExact(birthday, "yyyyMMdd", null, System.Globalization.DateTimeStyles.None, out var born)) return;
			var today = DateTimeOffset.FromUnixTimeSeconds((long)World.Now).AddHours(9).Date;
			int age = today.Year - born.Year - (today < born.AddYears(today.Year - born.Year) ? 1 : 0);
			p.Birthday = birthday;
			p.IsBirthday = 1;
			p.Under20 = age < 20 ? 1 : 0;
		}

		/// <summary>The account of the ID and password sent (refused with ERROR_LOGIN_01 when none has them).</summary>
		static Player AccountOf(Call c, string idKey, string passwordKey)
		{
			var p = c.W.Account(c.Str(idKey));
			if (p == null || c.Str(passwordKey) != p.Password) c.Fail("wrong account or password", ErrorLogin);
			return p;
		}

		/// <summary>A mail address can be one account's only.</summary>
		static void CheckFree(Call c, Player p, string mail)
		{
			var other = c.W.Account(mail);
			if (other != null && other != p) c.Fail("the mail address is another account's", ErrorLogin);
		}

		/// <summary>Changes the mail address of a registered account. RocScmChangeMail: [code, AccId].</summary>
		static void scm_change_accid(Call c)
		{
			var p = AccountOf(c, "now_acc_id", "acc_pw");
			if (p.Registered == 0) c.Fail("not registered", ErrorLogin);
			if (c.Str("new_acc_id").Length == 0) c.Fail("empty mail address");
			CheckFree(c, p, c.Str("new_acc_id"));
			p.AccountId = c.Str("new_acc_id");
			c.Add(ServerClassCode.RocScmChangeMail, p.AccountId);
		}

		/// <summary>Changes the password of a registered account. RocScmChangePassword: [code, AccPw].</summary>
		static void scm_change_password(Call c)
		{
			var p = AccountOf(c, "acc_id", "now_acc_pw");
			if (p.Registered == 0) c.Fail("not registered", ErrorLogin);
			if (c.Str("new_acc_pw").Length == 0) c.Fail("empty password");
			p.Password = c.Str("new_acc_pw");
			c.Add(ServerClassCode.RocScmChangePassword, p.Password);
		}
		#endregion

		#region my page
		/// <summary>RocGetAdBannerList: [code, [[code, AdBannerId, IsImpossible, ViewPriority, Category, StartTime, EndTime,
		/// ActionId, Url, BannerUrl, TickerText, GachaDestinationId], ...]].</summary>
		static void get_ad_banner_list(Call c)
		{
			c.Add(ServerClassCode.RocGetAdBannerList, Roc.List(c.W.Banners, b => Roc.Make(ServerClassCode.RocAdBannerList,
				b.Id, b.IsImpossible, b.Priority, b.Category, b.StartTime, b.EndTime, b.ActionId, b.Url, b.BannerUrl, b.Ticker, b.GachaDestinationId)));
		}

		/// <summary>RocLoginBonusEventInfo: [code, LoginBonusId, Step, NextSpecialStep, StepStartTime, normal item gacha,
		/// special item gacha, NextNormalItemId, NextNormalItemCount, NextSpecialItemId, NextSpecialItemCount].
		/// The event's steps are Tm_new_login_bonus_control's rows of the bonus; a step's draw comes once its time (next_bonus_time
		/// after the last step's start) has come, when my page asks with is_limited_day (1): the normal item gacha each step, the
		/// special one at the special step (Tm_item_gacha_control: item_gacha_type 0 normal, 1 special). NextSpecialStep is 0 once
		/// the special step is drawn (the last step). Asked without is_limited_day (the notice button), it only tells the state.</summary>
		static void login_bonus_get_info(Call c)
		{
			var w = c.W;
			var lb = w.LoginBonus;
			ulong now = World.Now;
			var steps = w.Rows("Tm_new_login_bonus_control").Where(r => World.I(r, 0) == lb.Id).OrderBy(r => World.I(r, 1)).ToList();
			object[] noGacha = Roc.Make(ServerClassCode.RocItemGachaExecDrawLots, 0, Roc.Empty, Roc.Empty);
			object[] normal = noGacha, special = noGacha;
			ulong wait = lb.EventStep > 0 && lb.EventStep <= steps.Count ? World.U(steps[lb.EventStep - 1], 2) : 0;
			if (c.Int("is_limited_day") == 1 && lb.EventStep < Math.Min(steps.Count, lb.NextSpecialStep) && (lb.EventStep == 0 || now >= lb.EventStepStart + wait))
			{
				lb.EventStep++;
				lb.EventStepStart = now;
				int Gacha(int type) => w.Rows("Tm_item_gacha_control").Where(r => World.I(r, 1) == type).Select(r => World.I(r, 0)).FirstOrDefault();
				normal = ItemGacha(w, Gacha(0));
				if (lb.EventStep == lb.NextSpecialStep) special = ItemGacha(w, Gacha(1));
			}
			bool last = lb.EventStep >= Math.Min(steps.Count, lb.NextSpecialStep);
			int[] next = lb.Items.Count > 0 ? lb.Items[lb.EventStep % lb.Items.Count] : new[] { 0, 0 };
			int[] sp = lb.Items.Count > 0 ? lb.Items[Math.Min(lb.NextSpecialStep, lb.Items.Count) - 1] : new[] { 0, 0 };
			c.Add(ServerClassCode.RocLoginBonusEventInfo, lb.Id, lb.EventStep, last ? 0 : lb.NextSpecialStep, lb.EventStepStart, normal, special,
				next[0], next[1], sp[0], sp[1]);
		}

		static void login_bonus_event_get_info(Call c) => login_bonus_get_info(c);

		/// <summary>RocLoginBonusItemList: [code, [the day's RocLoginBonusItem (LoginBonusIndex = its step, from 1) while not taken],
		/// [RocLoginBonusNews], [the next day's RocLoginBonusItem], IsLoginBonusIcon]; RocLoginBonusItem: [code, LoginBonusIndex,
		/// ItemTemplateId, ItemCount, LoginBonusTitle, LoginBonusText0, LoginBonusText1].</summary>
		static object[] LoginBonusList(World w)
		{
			var lb = w.LoginBonus;
			var today = Roc.Empty;
			var next = Roc.Empty;
			if (IsLoginBonusDue(w))
				for (int i = 0; i < 2; i++)
				{
					int[] it = lb.Items[(lb.Step + i) % lb.Items.Count];
					(i == 0 ? today : next).Add(Roc.Make(ServerClassCode.RocLoginBonusItem, i == 0 ? lb.Step + 1 : 0, it[0], it[1], lb.Title, lb.Text,
						string.Format(lb.SecretaryText, lb.Step + 1 + i)));
				}
			var news = today.Count > 0 && lb.NewsUrl.Length > 0 ? Roc.One(Roc.Make(ServerClassCode.RocLoginBonusNews, lb.NewsUrl, lb.NewsText)) : Roc.Empty;
			return Roc.Make(ServerClassCode.RocLoginBonusItemList, today, news, next, today.Count);
		}

		static bool IsLoginBonusDue(World w) => w.LoginBonus.Items.Count > 0 && w.LoginBonus.LastGainDay < DayStart(World.Now);

		/// <summary>Takes the day's login bonus (login_bonus_index as the list gave it; once a day): the item goes to the present
		/// box. Answers the player's counts and the list with nothing left to take.</summary>
		static void gain_login_bonus(Call c)
		{
			var w = c.W;
			var lb = w.LoginBonus;
			if (!IsLoginBonusDue(w) || c.Int("login_bonus_index") != lb.Step + 1) c.Fail("no login bonus to take");
			int[] it = lb.Items[lb.Step % lb.Items.Count];
			lb.Step++;
			lb.LastGainDay = DayStart(World.Now);
			NewPresent(w, 1, (ulong)it[0], it[1], lb.Title);
			c.Add(PlayerAsync(w));
			c.Add(LoginBonusList(w));
		}

		/// <summary>The results waiting to be announced, once (they are then taken off).
		/// RocVariousResultList: [code, VariousResultFlg, [RocVariousResultInfo], RocVariousResultInfoOt]; RocVariousResultInfo:
		/// [code, VariousResultType, Ranking, Value00, Value01, Value02]; RocVariousResultInfoOt (workout): [code, type, CardIds, CardLevels].</summary>
		static void get_various_result(Call c)
		{
			var results = c.W.Player.Results.ToList();
			c.W.Player.Results.Clear();
			c.Add(ServerClassCode.RocVariousResultList, results.Count > 0 ? 1 : 0,
				Roc.List(results, r => Roc.Make(ServerClassCode.RocVariousResultInfo, r[0], r[1], r[2], r[3], r[4])),
				Roc.Make(ServerClassCode.RocVariousResultInfoOt, 6, new ulong[0], new int[0]));
		}

		/// <summary>RocPennantId: [code, PennantNum, PennantIdBefore, PennantIdNow, PennantClassBefore, PennantClassNow]: no earlier season
		/// (0) until the world has finished one before the current season.</summary>
		static void get_pennant_id(Call c)
		{
			var p = c.W.Player;
			var before = c.W.Events.Seasons.Where(s => s[0] < p.PennantLeagueNum).OrderBy(s => s[0]).LastOrDefault();
			c.Add(ServerClassCode.RocPennantId, p.PennantLeagueNum, before == null ? 0 : Math.Max(1, p.PennantId - 1), p.PennantId, before?[1] ?? 0, p.PennantClass);
		}

		/// <summary>RocPennantCardInfo: [code, [[PennantNum, GamesPlayed, Value0..9] per card asked, in the order asked]]: each card's line in the
		/// season's games (PlayerPennantRecord's order) if it plays in the order or as its pitcher (another player's: its cards by their
		/// ids, as its starting members hold them): a pitcher's innings, wins, strikeouts and ERA; a batter's hits, runs, at bats,
		/// strikeouts, RBI and average.</summary>
		static void get_pennant_card_info(Call c)
		{
			c.TargetPlayerId = c.Int("target_player_id", c.W.Player.PlayerId);
			var lines = SeasonLines(c.W).Where(l => l.Npc == 0 && l.Id == c.TargetPlayerId).ToList();
			var ids = c.Ints("card_id_csv");
			var rows = c.Ints("card_index_csv").Select((index, k) => c.TargetPlayerId != c.W.Player.PlayerId
				? lines.FirstOrDefault(l => k < ids.Length && l.Card == (ulong)ids[k]) : c.W.Card(index) is var card && card != null && (card.Orders[0] > 0 || card.Positions[0] >= 14)
				? lines.FirstOrDefault(l => l.Card == card.Id) : null).Select(l => l ?? new SeasonLine()).Select(l => (object)(l.Innings > 0
				? new object[] { c.W.Player.PennantLeagueNum, l.PGames, 0, 0, 0, l.Innings, 0, 0, l.Wins, l.PStrikeouts, l.Era, 0 }
				: new object[] { c.W.Player.PennantLeagueNum, l.Games, 0, l.Hits, l.Runs, l.AtBats, l.Strikeouts, 0, l.Rbi, 0, l.Average, l.Average * 2 })).ToList();
			c.Add(ServerClassCode.RocPennantCardInfo, rows);
		}
		#endregion

		#region presents (shared by login bonus, gacha, present box)
		public static Present NewPresent(World w, int kind, ulong templateId, int count, string title)
		{
			var p = new Present
			{
				Kind = kind, TemplateId = templateId, Count = count, Title = title ?? "",
				Index = w.Presents.Count == 0 ? 1 : w.Presents.Max(x => x.Index) + 1,
				RegisterDate = World.Now, DeleteDate = World.Now + 30 * 86400,
			};
			w.Presents.Add(p);
			return p;
		}
		#endregion
	}
}
