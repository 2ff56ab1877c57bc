// Stand-in for the game server's player database: one player's world, seeded from data/world.json and kept in memory,
// so that what a request changes shows in the next answer. Plain rules only; not the real server's data model.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using PELDETRO.Net;

namespace GameServer
{
	public sealed class Player
	{
		public int PlayerId, HomeGroundId, FunTeamId, Level = 1, Exp, NextExp = 100, LeaderCardIndex;
		public string OwnerName = "", TeamName = "", AbbreviatedTeamName = "", SelfIntroduction = "", TeamComment = "";
		/// <summary>The player's results of ended rankings that my page announces once: [VariousResultType, Ranking, Value00 (term start), Value01 (term end), Value02].</summary>
		public List<int[]> Results = new List<int[]>();
		public int PennantRanking, PennantWinningPercentage, PennantGamesPlayed, PennantWins, PennantLosses, PennantLeagueNum = 1,
			PennantClass = 1, PennantLeagueLevel = 1, PennantId = 1, EventNum;
		/// <summary>Game and owner-versus points count in hundredths, as the client reads them (100 = one point).</summary>
		public int NowTeamCost, MaxTeamCost = 100, ActionPoint = 10, MaxActionPoint = 10, GamePoint = 300, MaxGamePoint = 300;
		/// <summary>Since when each point recovers (a point not full gains one per its interval from then; set to now while it is full).</summary>
		public ulong HealingActionTime, HealingGameTime, HealingOwnerVsTime;
		public int CheerPoint, CheerPointMax = 10, CheerPointCount1day, NowCheerPointUseCount;
		public ulong LastCheerPointUseDay;
		public int Yp, Yc, Sp, Ep, MaxNumCard = 100, MaxNumPutCard = 100, TutorialCount = 10, FriendMax = 30;
		public int GoldTicketCount, PlatinumTicketCount, SpecialCoachingTicketCount, FreshScoutCount;
		public int[] GachaTickets = new int[11];
		public int IsBirthday, SnsFlag, PlayerInfoUpdateFlag, BeginnerGuidanceFlag, QuestDialogStep, PushNotificationBits = -1;
		public int OwnerVsRank = 1, OwnerVsPoint = 500, MaxOwnerVsPoint = 500, OwnerClass = 1, CardProtectFlg = 1, AutoSell;
		/// <summary>1 when the player said to be under 20 (update_birthday): a monthly purchase limit.</summary>
		public int Under20, DebugFlags;
		/// <summary>YC bought with money this month (android/ios_payment_end).</summary>
		public int PurchasedYc;
		public ulong SecretaryDescriptionReadFlg;
		public string AccountId = "", Password = "";
		/// <summary>The push notification token of the player's device (push_notification_update_device_token).</summary>
		public string DeviceToken = "";
		/// <summary>1 once a mail address and password are registered (scm_change_account); a provisional account before.</summary>
		public int Registered;
		/// <summary>The birthday given at registration (yyyyMMdd).</summary>
		public string Birthday = "";
		/// <summary>A banned account: its login gets the ban's text (RocAccountStatusText), until BanStopTime (0: for good).</summary>
		public int Banned;
		public ulong BanStopTime;
		public string BanText = "";
		public int[] OrderUser = { 1, 2, 3 };
		/// <summary>The Noah SDK's ID of the player's device (update_noah_id).</summary>
		public string NoahId = "";
		public int OrderId;
	}

	public sealed class Card
	{
		public int Index;
		public ulong Id;
		public ulong Created;
		public int Level = 1, MaxLevel = 30, Exp, NextExp = 100, Condition = 2, Cooperation, SkillReleaseCount, AbExpCount, SpecialEffectId;
		public int Protected, Put;
		public int[] Values = new int[15], ReactionSpeeds = new int[9], AbExpValues = new int[15], AbExpReactionSpeeds = new int[9];
		public List<Skill> Skills = new List<Skill>();
		/// <summary>Position, batting order and lock of each of the three team sets.</summary>
		public int[] Positions = new int[3], Orders = new int[3], Locks = new int[3];
	}

	public sealed class Skill
	{
		public int Id, Level = 1, Index;
	}

	public sealed class Item
	{
		public int Id, Index, Count;
		/// <summary>Uses made on the day that starts at UseDay; a new day counts afresh.</summary>
		public int UseCount;
		public ulong UseDay;
		/// <summary>Tm_item_use count_1day of the item (0: no daily limit), from the master.</summary>
		[System.Text.Json.Serialization.JsonIgnore] public int Count1Day;

		/// <summary>The uses left today, as RocItem.UseCount tells the client (999, the client's USE_COUNT_INFINITY, without a limit).</summary>
		public int UsesLeft => Count1Day <= 0 ? 999 : Math.Max(0, Count1Day - (UseDay == Api.DayStart(World.Now) ? UseCount : 0));
	}

	public sealed class Friend
	{
		public int PlayerId, FriendIndex, State, Place, RecvScoutSpecially, Level = 1, FunTeamId, PennantClass = 1, PennantRanking,
			NowTeamCost, PennantLeagueLevel = 1, TeamPower, RecvRaidCount, OwnerClass = 1, RecvAbilityExplosion, AbExpCount;
		public string OwnerName = "", TeamName = "", Comment = "";
		public ulong LeaderCardId, RegisterDate, LastLoginDate, LastRaidAttackTime;
		/// <summary>What the player's own page shows: its team cost limit, friend limit, album rate (%), pennant wins and its friends' ids.</summary>
		public int MaxTeamCost = 100, FriendMax = 30, AlbumRate, PennantWins;
		public List<int> FriendIds = new List<int>();
		/// <summary>Its pennant record as its user page shows it: the season's games and losses, its finished seasons, its collection
		/// and the cards that won its awards (in EventState's layouts).</summary>
		public int PennantGamesPlayed, PennantLosses;
		public List<int[]> Seasons = new List<int[]>(), AwardPlayers = new List<int[]>();
		public int[][] Collection = { new int[21], new int[21] };
	}

	public sealed class Present
	{
		/// <summary>Kind: 0 card (TemplateId = card id), 1 item (TemplateId = item id), 2 point (Value00 = point type).</summary>
		public int Kind, Index, Count = 1, SendPlayerId, MessageId, Value00, Value01, SpecialEffectId;
		public ulong TemplateId, RegisterDate, DeleteDate;
		public string Title = "", Message = "", PlayerName = "";
	}

	public sealed class BoardMessage
	{
		/// <summary>MessageType: 0 a fixed phrase, 1 a free text (Dialog_SendMsg_Input's message_type).</summary>
		public int BoardPlayerId, SendPlayerId, Index, MessageType = 1;
		public string SendPlayerName = "", Message = "";
		public ulong RegisterDate, LeaderCardId;
	}

	public sealed class Banner
	{
		public int Id, Priority, Category, ActionId, GachaDestinationId;
		public string Url = "", BannerUrl = "", Ticker = "";
		/// <summary>1 for a banner taken down; its showing time (0: no limit).</summary>
		public int IsImpossible;
		public ulong StartTime, EndTime;
	}

	public sealed class LoginBonus
	{
		public int Id = 1, Step, NextSpecialStep = 7, Gained;
		public ulong LastGainDay;
		/// <summary>Seed setting: 1 when the day's bonus counts as taken at the server's start (so a login goes to my page
		/// without the bonus dialog); 0 for a seed whose first login of the day gets it.</summary>
		public int TakenToday;
		/// <summary>Per step: [itemId, count].</summary>
		public List<int[]> Items = new List<int[]>();
		public string Title = "", Text = "", NewsUrl = "", NewsText = "";
		/// <summary>The secretary's line on the day's bonus ({0}: the day of the bonus).</summary>
		public string SecretaryText = "";
		/// <summary>The event login bonus (Tm_new_login_bonus_control): the steps drawn and when the last one started.</summary>
		public int EventStep;
		public ulong EventStepStart;
	}

	public sealed class Quest
	{
		/// <summary>ConditionId: the play the quest counts (Api.QuestCondition*), as the server's quest table holds it.</summary>
		public int Id, Step, ConditionCount, Received, ConditionId;
	}

	public sealed class MissionProgress
	{
		public int Id, Paragraph = 1, Game = 1, Inning, Cleared;
		public List<int> HPoints = new List<int>(), VPoints = new List<int>();
	}

	/// <summary>State of the events and modes (raid, owner versus, quiz, gachas, hometown, pennant).</summary>
	public sealed class EventState
	{
		public int RaidId = 1, RaidTemplateId = 1, RaidHp = 1000, RaidMaxHp = 1000, RaidPoint, RaidRanking, RaidResultGained;
		/// <summary>Attacks made on the raid rival; relief requests sent for it (one allowed).</summary>
		public int RaidBattles, RaidReliefCount;
		public int OvWin, OvLose, OvDraw, OvRanking = 1, OvPoint;
		/// <summary>The raid's and owner versus' points of the day PointDay (JST yyyyMMdd).</summary>
		public int PointDay, RaidPointToday, OvPointToday;
		/// <summary>The EP that the raid paid (its attacks' and its reward's): in all, and of the day PointDay.</summary>
		public int RaidEp, RaidEpToday;
		public List<int> QuizAnswered = new List<int>();
		public Dictionary<string, int> GachaDraws = new Dictionary<string, int>();
		/// <summary>The gachas' draws of their top rarity, which their winners lists show (the seed's: other players').</summary>
		public List<GachaWinner> GachaWinners = new List<GachaWinner>();
		public int BoxReplenish;
		/// <summary>Step-up gachas: each one's step, and the cards of a retry step drawn and not kept yet: [index, state, card id].</summary>
		public Dictionary<int, int> StepUpSteps = new Dictionary<int, int>();
		public Dictionary<int, List<ulong[]>> StepUpRedraws = new Dictionary<int, List<ulong[]>>();
		public Dictionary<string, int> BoxDrawn = new Dictionary<string, int>();
		public int HometownCount = 1;
		public List<int> Album = new List<int>();
		public int AbExpRanking, AbExpArousal, AbExpChallenges, Trainings, LastOvRival;
		public List<int> PickupCards = new List<int>(), LastOvGame = new List<int>();
		/// <summary>The owner-versus matches played, the last first: [rival's playerId, my class-rank id, my team power, time, my runs x5, the rival's runs x5].</summary>
		public List<int[]> OvHistory = new List<int[]>();
		/// <summary>Owner training: each row's stage and the index of the card it trains.</summary>
		public Dictionary<int, int> TrainingStages = new Dictionary<int, int>(), TrainingCards = new Dictionary<int, int>();
		/// <summary>Burst history: [result, time, execType, cardId].</summary>
		public List<int[]> AbExpHistory = new List<int[]>();
		/// <summary>Hometown rewards waiting: [itemIndex, areaId, rank]; the last index given.</summary>
		public List<int[]> Guerdons = new List<int[]>();
		public int GuerdonIndex;
		/// <summary>The hometown: when it began (unix time), its six areas [exp at the start, exp a day] and the rank each area
		/// (and the total, 6) last raised a reward for.</summary>
		public ulong HometownStart;
		public List<int[]> HometownAreas = new List<int[]>();
		public List<int> HometownRanks = new List<int>();
		public List<PennantGame> PennantGames = new List<PennantGame>();
		/// <summary>The games of a pennant season, and the last season event the player has looked at (8 = the season's closing).</summary>
		public int PennantSeasonGames = 144, PennantEventChecked;
		/// <summary>The last pennant game that my page has told of (get_player_async's IsPennantNocheck).</summary>
		public int PennantGamesTold;
		/// <summary>The season's clock: a game's time every PennantGameInterval seconds from PennantSeasonStart, a section's games played at
		/// its first game's time (the seed gives how long before the server's start the season began, PennantStartedAgo).</summary>
		public int PennantGameInterval = 300, PennantStartedAgo;
		public ulong PennantSeasonStart;
		/// <summary>The season's awards given: event number * 100 + award type.</summary>
		public List<int> PennantAwardsPaid = new List<int>();
		public List<int> Invitees = new List<int>(), SnsPrize = new List<int>();
		/// <summary>The day (its start) of the last post per SNS (1 Twitter, 2 Facebook).</summary>
		public Dictionary<int, ulong> SnsPosts = new Dictionary<int, ulong>();
		/// <summary>The boards whose cheer point the player has had, and the day (its start) it had it.</summary>
		public Dictionary<int, ulong> CheerDays = new Dictionary<int, ulong>();
		/// <summary>The player's cards that won a pennant award: [league, award, title (-1 none), season, cardId, Value00..04].</summary>
		public List<int[]> AwardPlayers = new List<int[]>();
		public int InvitedBy;
		/// <summary>When the player registered who invited it.</summary>
		public ulong InvitedAt;
		/// <summary>Finished pennant seasons: [season, class, leagueRank, interLeagueRank, ctRank, csRank, leagueLevel].</summary>
		public List<int[]> Seasons = new List<int[]>();
		/// <summary>Pennant prizes and titles won, per league (normal, premiere): the 21 counts of the collection.</summary>
		public int[][] Collection = { new int[21], new int[21] };
	}

	/// <summary>A card of a gacha's top rarity drawn: the gacha ("gacha" or "step" and its id, as GachaDraws counts it), the player, when.</summary>
	public sealed class GachaWinner
	{
		public string Gacha = "";
		public ulong CardId, Date;
		public int PlayerId;
	}

	/// <summary>A campaign's serial (the URL scheme's cid and serial): its present goes once to each player.</summary>
	public sealed class Campaign
	{
		public string Cid = "", Serial = "";
		/// <summary>The present: Kind, TemplateId and Count as Present's.</summary>
		public int Kind, Count = 1;
		public ulong TemplateId;
		public string Title = "";
		public List<int> TakenBy = new List<int>();
	}

	public sealed class Maintenance
	{
		public int Id = 1, StartTime, EndTime, RedisplayTime = 60;
		public string Title = "", Message = "";
	}

	public sealed class World
	{
		static readonly JsonSerializerOptions s_json = new JsonSerializerOptions
		{
			PropertyNamingPolicy = JsonNamingPolicy.SnakeCaseLower,
			IncludeFields = true,
			ReadCommentHandling = JsonCommentHandling.Skip,
			AllowTrailingCommas = true,
		};

		/// <summary>The player of the account logged in last (the seed's player at the start).</summary>
		public Player Player = new Player();
		/// <summary>The world's other accounts (the seed's player is Player); a device that the world does not know adds one.</summary>
		public List<Player> Accounts = new List<Player>();
		/// <summary>What a new account's player starts with (its points and limits; no team, the tutorial not started).</summary>
		public Player NewPlayer = new Player();
		public List<Campaign> Campaigns = new List<Campaign>();
		public List<Card> Cards = new List<Card>();
		public List<Item> Items = new List<Item>();
		public List<Friend> Friends = new List<Friend>();
		/// <summary>Other players met in searches, rankings and owner versus (not friends).</summary>
		public List<Friend> Others = new List<Friend>();
		public List<Present> Presents = new List<Present>();
		public List<BoardMessage> Messages = new List<BoardMessage>();
		public List<Banner> Banners = new List<Banner>();
		public LoginBonus LoginBonus = new LoginBonus();
		public List<Quest> Quests = new List<Quest>();
		public List<MissionProgress> Missions = new List<MissionProgress>();
		public EventState Events = new EventState();
		public int EndOfService;
		/// <summary>An emergency maintenance notice that every answer carries while it is set (RocEmergencyMaintenance).</summary>
		public Maintenance Maintenance;
		/// <summary>The app logs the client sent (debug_send_app_log), as the server collects them.</summary>
		[System.Text.Json.Serialization.JsonIgnore] public List<string> AppLogs = new List<string>();

		/// <summary>Master tables by name (rows as JSON arrays), from data/master/param_*.json.</summary>
		[System.Text.Json.Serialization.JsonIgnore] public Dictionary<string, JsonArray> Master = new Dictionary<string, JsonArray>();
		/// <summary>The words the input check masks (data/ng_words.txt, one a line).</summary>
		[System.Text.Json.Serialization.JsonIgnore] public List<string> NgWords = new List<string>();
		[System.Text.Json.Serialization.JsonIgnore] public int SessionId = 1;
		/// <summary>Each card's condition as the client last got the card list (get_player_async's IsConditionChange).</summary>
		[System.Text.Json.Serialization.JsonIgnore] public Dictionary<int, int> ConditionsSent = new Dictionary<int, int>();
		/// <summary>The friend list as the client last got it (get_player_async's IsUpdateFriend).</summary>
		[System.Text.Json.Serialization.JsonIgnore] public string FriendsSent;
		[System.Text.Json.Serialization.JsonIgnore] public Random Rand = new Random(1);
		/// <summary>The cards, items and mission progress of the accounts not logged in; the seed's team, which a new player's team starts as.</summary>
		[System.Text.Json.Serialization.JsonIgnore] readonly Dictionary<Player, (List<Card>, List<Item>, List<MissionProgress>)> m_belongings = new Dictionary<Player, (List<Card>, List<Item>, List<MissionProgress>)>();
		[System.Text.Json.Serialization.JsonIgnore] string m_starterCards;
		[System.Text.Json.Serialization.JsonIgnore] int m_starterLeader;

		/// <summary>How far the world's clock is set forward (MoveClock), in seconds; a world loaded starts on the machine's clock.</summary>
		static long s_clockAhead;

		public static ulong Now => (ulong)(DateTimeOffset.UtcNow.ToUnixTimeSeconds() + s_clockAhead);

		/// <summary>Sets the world's clock forward by hours (0.5: half an hour), as the time a player waits: the next request finds the points recovered,
		/// the season's days played and a new day begun, as the real clock would.</summary>
		public static void MoveClock(double hours) => s_clockAhead += (long)(hours * 3600);

		/// <summary>The operator ends the service (the console's `endofservice`): the next start opens the service end page.</summary>
		public void EndService() => EndOfService = 1;

		/// <summary>The operator's emergency maintenance notice (the console's `maintenance &lt;title&gt; &lt;message&gt;`), which every answer
		/// carries from then on; each notice takes the next id, so that the client shows it once.</summary>
		public void AnnounceMaintenance(string title, string message) => Maintenance = new Maintenance { Id = (Maintenance?.Id ?? 0) + 1, Title = title, Message = message };

		public static World Load(string seedDir)
		{
			s_clockAhead = 0;
			var w = JsonSerializer.Deserialize<World>(File.ReadAllText(Path.Combine(seedDir, "world.json")), s_json);
			foreach (var file in Directory.GetFiles(Path.Combine(seedDir, "master"), "param_*.json"))
				foreach (var table in JsonNode.Parse(File.ReadAllText(file)).AsObject())
					w.Master[table.Key] = table.Value.AsArray();
			string ng = Path.Combine(seedDir, "ng_words.txt");
			if (File.Exists(ng)) w.NgWords = File.ReadAllLines(ng).Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#")).ToList();
			ulong now = Now;
			if (w.Events.PennantSeasonStart == 0) w.Events.PennantSeasonStart = now - (ulong)w.Events.PennantStartedAgo;
			if (w.LoginBonus.TakenToday != 0) w.LoginBonus.LastGainDay = now;
			foreach (var c in w.Cards) if (c.Created == 0) c.Created = now - 86400;
			foreach (var i in w.Items) i.Count1Day = w.Count1Day(i.Id);
			if (w.Events.HometownStart == 0) w.Events.HometownStart = now - 7 * 86400;
			foreach (var p in w.Presents) { if (p.RegisterDate == 0) p.RegisterDate = now - 3600; if (p.DeleteDate == 0) p.DeleteDate = now + 30 * 86400; }
			foreach (var m in w.Messages) if (m.RegisterDate == 0) m.RegisterDate = now - 7200;
			foreach (var x in w.Events.GachaWinners) if (x.Date == 0) x.Date = now - 86400;
			foreach (var f in w.Friends.Concat(w.Others)) { if (f.RegisterDate == 0) f.RegisterDate = now - 86400; if (f.LastLoginDate == 0) f.LastLoginDate = now - 600; }
			w.Accounts.Insert(0, w.Player);
			w.m_starterCards = JsonSerializer.Serialize(w.Cards, s_json);
			w.m_starterLeader = w.Player.LeaderCardIndex;
			// the seed's other accounts that have a team start with the seed's team, as a new player's does
			foreach (var a in w.Accounts.Skip(1).Where(a => a.TeamName.Length > 0))
				w.m_belongings[a] = (JsonSerializer.Deserialize<List<Card>>(w.m_starterCards, s_json), new List<Item>(), new List<MissionProgress>());
			return w;
		}

		#region accounts
		/// <summary>The account of an ID (a device's ID while provisional, then its mail address).</summary>
		public Player Account(string accountId) => accountId.Length == 0 ? null : Accounts.FirstOrDefault(a => a.AccountId == accountId);

		/// <summary>A provisional account for a device's ID: a player not created yet (no team) who has not started the tutorial.</summary>
		public Player NewAccount(string accountId)
		{
			var p = JsonSerializer.Deserialize<Player>(JsonSerializer.Serialize(NewPlayer, s_json), s_json);
			p.PlayerId = Accounts.Select(a => a.PlayerId).Concat(Friends.Concat(Others).Select(f => f.PlayerId)).Max() + 1;	// an id no other player has
			p.AccountId = accountId;
			p.TeamName = "";
			p.TutorialCount = 0;
			p.Password = "pw" + p.PlayerId;
			Accounts.Add(p);
			return p;
		}

		/// <summary>Makes an account the one logged in: its cards, items and mission progress come with it (a new account's missions start at the first game).</summary>
		public void LogIn(Player p)
		{
			if (p == Player) return;
			m_belongings[Player] = (Cards, Items, Missions);
			(Cards, Items, Missions) = m_belongings.TryGetValue(p, out var b) ? b : (new List<Card>(), new List<Item>(), new List<MissionProgress>());
			m_belongings.Remove(p);
			Player = p;
		}

		/// <summary>A new player's team: the seed's team as the world began, with its leader.</summary>
		public void GiveStarterTeam()
		{
			ulong now = Now;
			Cards = JsonSerializer.Deserialize<List<Card>>(m_starterCards, s_json);
			Player.LeaderCardIndex = m_starterLeader;
			foreach (var c in Cards) c.Created = now;
		}
		#endregion

		#region master data
		public IEnumerable<JsonArray> Rows(string table) =>
			Master.TryGetValue(table, out var rows) ? rows.Select(r => r.AsArray()) : Enumerable.Empty<JsonArray>();

		public static int I(JsonArray row, int i) => row.Count > i && row[i] != null && row[i].GetValueKind() == JsonValueKind.Number ? (int)row[i].GetValue<double>() : 0;
		public static ulong U(JsonArray row, int i) => row.Count > i && row[i] != null && row[i].GetValueKind() == JsonValueKind.Number ? (ulong)row[i].GetValue<double>() : 0;
		public static string S(JsonArray row, int i) => row.Count > i && row[i] != null ? row[i].ToString() : "";

		/// <summary>The Tm_players row of a card id (template).</summary>
		public JsonArray PlayerTemplate(ulong id) => Rows("Tm_players").FirstOrDefault(r => U(r, 0) == id);
		#endregion

		#region cards
		public Card Card(int index) => Cards.FirstOrDefault(c => c.Index == index);
		public int NowNumCard => Cards.Count(c => c.Put == 0);
		public int NowNumPutCard => Cards.Count(c => c.Put != 0);
		public Card Leader => Card(Player.LeaderCardIndex) ?? Cards.FirstOrDefault();

		/// <summary>A new card of a template: level 1, abilities from the template's first values.</summary>
		public Card NewCard(ulong id)
		{
			var card = new Card { Index = Cards.Count == 0 ? 1 : Cards.Max(c => c.Index) + 1, Id = id, Created = Now };
			var row = PlayerTemplate(id);
			if (row != null)
			{
				// Tm_players: 25 cooperation, 26 lv_max, 28.. value_00.. (the abilities at level 1); a pitcher's (13 main_position 0)
				// balls are value_04, 06 .. 22 (each after its type, 03 .. 21), then control and mental (value_23, 24)
				card.Cooperation = I(row, 25);
				card.MaxLevel = Math.Max(1, I(row, 26));
				for (int i = 0; i < card.Values.Length; i++) card.Values[i] = I(row, I(row, 13) != 0 || i < 3 ? 28 + i : i < 13 ? 26 + 2 * i : 38 + i);
				// reaction speed (catcher, first .. short, outfield): 200 at the main position (13), enough to field it
				for (int i = 0; i < card.ReactionSpeeds.Length; i++) card.ReactionSpeeds[i] = i == I(row, 13) - 1 ? 200 : 50;
			}
			Cards.Add(card);
			return card;
		}

		/// <summary>Removes cards; a leader, a protected card or a card in the order can not go.</summary>
		public void RemoveCards(IEnumerable<int> indexes)
		{
			var list = indexes.Select(i => Card(i) ?? throw new ApiRefused("no card " + i, StandInServer.FAILED)).ToList();
			foreach (var c in list)
				if (c.Index == Player.LeaderCardIndex || c.Protected != 0)
					throw new ApiRefused("card " + c.Index + " is the leader or protected", StandInServer.FAILED);
			foreach (var c in list) Cards.Remove(c);
		}
		#endregion

		#region items
		public Item Item(int id) => Items.FirstOrDefault(i => i.Id == id);
		public Item ItemByIndex(int index) => Items.FirstOrDefault(i => i.Index == index);

		/// <summary>Tm_item_use count_1day: the uses a day an item allows (0: no limit).</summary>
		public int Count1Day(int id) { var row = Rows("Tm_item_use").FirstOrDefault(r => I(r, 0) == id); return row == null ? 0 : I(row, 7); }

		public Item AddItem(int id, int count)
		{
			var item = Item(id);
			if (item == null)
			{
				item = new Item { Id = id, Index = Items.Count == 0 ? 1 : Items.Max(i => i.Index) + 1, Count1Day = Count1Day(id) };
				Items.Add(item);
			}
			item.Count += count;
			return item;
		}

		/// <summary>Takes count of an item; refused when the player has fewer, or when its uses of the day are spent.</summary>
		public Item UseItem(int id, int count)
		{
			var item = Item(id);
			if (item == null || item.Count < count) throw new ApiRefused("not enough of item " + id, StandInServer.FAILED);
			if (item.Count1Day > 0 && item.UsesLeft < count) throw new ApiRefused("item " + id + " used up today", StandInServer.FAILED);
			ulong today = Api.DayStart(Now);
			if (item.UseDay != today) { item.UseDay = today; item.UseCount = 0; }
			item.Count -= count;
			item.UseCount += count;
			return item;
		}
		#endregion

		#region points
		/// <summary>Point types (the point item ids of Tm_item_use): 1 YC, 2 YP, 3 SP, 4 EP, 5 medal (kept as item 5, as the client counts it).</summary>
		public static bool IsPoint(int itemId) => itemId >= 1 && itemId <= 5;

		public int GetPoint(int type) => type switch { 1 => Player.Yc, 2 => Player.Yp, 3 => Player.Sp, 4 => Player.Ep, 5 => Item(5)?.Count ?? 0, _ => 0 };

		public int AddPoint(int type, int value)
		{
			switch (type)
			{
				case 1: Player.Yc += value; break;
				case 2: Player.Yp += value; break;
				case 3: Player.Sp += value; break;
				case 4: Player.Ep += value; break;
				case 5: AddItem(5, value); break;
			}
			return GetPoint(type);
		}

		public void Pay(ref int wallet, int cost, string what)
		{
			if (wallet < cost) throw new ApiRefused("not enough " + what, StandInServer.FAILED);
			wallet -= cost;
		}
		#endregion

		public Friend Someone(int playerId) => Friends.Concat(Others).FirstOrDefault(f => f.PlayerId == playerId);
	}
}
