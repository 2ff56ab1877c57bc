// Stand-in for the game server's APIs of the shop, the purchases and the gachas: draws by the rarity rates
// of the master tables (param_gacha), prices paid from the world's wallet, drawn cards added to the team (or the present
// box when it is full), answered in the Roc layouts of src/. Billing itself is the client's stand-in's: unpaid. Not the real server.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using PELDETRO.Net;

namespace GameServer
{
	public static partial class Api
	{
		const int YcPerProduct = 100;

		/// <summary>The server's price of a shop row: the column after what the client's master reads (Tm_yc_shop_list 4: YC,
		/// Tm_medal_shop_list 6: medals).</summary>
		static int ShopPrice(string table, JsonArray row) => World.I(row, table == "Tm_yc_shop_list" ? 4 : 6);

		#region draw helpers
		/// <summary>Each rarity's weight in a draw (N R G S SS US LE, as BoxRarities): its rate (from rateCol) where the candidates hold it.</summary>
		static int[] Weights(IEnumerable<(ulong id, int rarity)> candidates, JsonArray rates, int rateCol) =>
			BoxRarities.Select((r, i) => candidates.Any(p => p.rarity == r) ? Math.Max(0, World.I(rates, rateCol + i)) : 0).ToArray();

		/// <summary>Picks count cards: a rarity by the rates (n, r, g, s, ss, us, le), then one of the candidates of it.</summary>
		static List<ulong> Draw(World w, IEnumerable<(ulong id, int rarity)> candidates, JsonArray rates, int rateCol, int count)
		{
			var pool = candidates.ToList();
			var got = new List<ulong>();
			if (pool.Count == 0) return got;
			for (int n = 0; n < count; n++)
			{
				var weights = Weights(pool, rates, rateCol);
				int total = weights.Sum(), roll = total > 0 ? w.Rand.Next(total) : 0, rarity = 0, k = 0;
				if (total > 0) { while (roll >= weights[k]) roll -= weights[k++]; rarity = BoxRarities[k]; }
				else rarity = pool[w.Rand.Next(pool.Count)].rarity;
				var same = pool.Where(p => p.rarity == rarity).ToList();
				got.Add(same[w.Rand.Next(same.Count)].id);
			}
			return got;
		}

		/// <summary>Drawn cards join the team; past the card limit they go to the present box.
		/// RocGachaGainItemList: [code, [RocCard], [RocItem], [RocGachaPresent]].</summary>
		static object[] GainCards(World w, IEnumerable<ulong> ids, string title)
		{
			var cards = new List<Card>();
			var presents = Roc.Empty;
			foreach (ulong id in ids)
			{
				if (w.NowNumCard < w.Player.MaxNumCard) { cards.Add(w.NewCard(id)); continue; }
				NewPresent(w, 0, id, 1, title);
				presents.Add(GachaPresent(w, id));
			}
			return Roc.Make(ServerClassCode.RocGachaGainItemList, RocCards(w, cards), Roc.Empty, presents);
		}

		/// <summary>A drawn card sent to the present box, as the result shows it (RocGachaPresent).</summary>
		static object[] GachaPresent(World w, ulong id)
		{
			var t = w.PlayerTemplate(id);
			return Roc.Make(ServerClassCode.RocGachaPresent, 1, 1, id, 1, t == null ? new int[15] : Enumerable.Range(28, 15).Select(i => World.I(t, i)).ToArray(),
				t == null ? 0 : World.I(t, 25), new int[9], Roc.Empty, t == null ? 30 : World.I(t, 26), 0);
		}

		/// <summary>Pays a gacha: value type 1 YC, 2 SP, 3 EP (GachaPointType); answers [old, now].</summary>
		static int[] PayGacha(World w, int valueType, int value)
		{
			var p = w.Player;
			int old;
			switch (valueType)
			{
				case 1: old = p.Yc; w.Pay(ref p.Yc, value, "YC"); return new[] { old, p.Yc };
				case 2: old = p.Sp; w.Pay(ref p.Sp, value, "SP"); return new[] { old, p.Sp };
				case 3: old = p.Ep; w.Pay(ref p.Ep, value, "EP"); return new[] { old, p.Ep };
			}
			return new[] { 0, 0 };
		}

		static int Draws(World w, string key) => w.Events.GachaDraws.TryGetValue(key, out var n) ? n : 0;

		/// <summary>A gacha's top rarity: the highest that its draw gives by the rates (-1 none).</summary>
		static int TopRarity(IEnumerable<(ulong id, int rarity)> candidates, JsonArray rates, int rateCol)
		{
			int i = Array.FindLastIndex(Weights(candidates, rates, rateCol), x => x > 0);
			return i < 0 ? -1 : BoxRarities[i];
		}

		/// <summary>The player's drawn cards of the gacha's top rarity join its winners (gacha: "gacha" or "step" and its id).</summary>
		static void Won(World w, string gacha, IEnumerable<ulong> ids, int top)
		{
			foreach (ulong id in ids.Where(x => Rarity(w, x) == top))
				w.Events.GachaWinners.Add(new GachaWinner { Gacha = gacha, CardId = id, PlayerId = w.Player.PlayerId, Date = World.Now });
		}

		/// <summary>A gacha's winners, newest first. RocGachaPrizeWinner: [code, PlayersTemplateId, PlayerId, OwnerName, TeamName, GainDate].</summary>
		static List<object> Winners(World w, string gacha) => Roc.List(w.Events.GachaWinners.Where(x => x.Gacha == gacha).OrderByDescending(x => x.Date), x =>
		{
			var p = w.Accounts.FirstOrDefault(a => a.PlayerId == x.PlayerId);
			var f = w.Someone(x.PlayerId);
			return Roc.Make(ServerClassCode.RocGachaPrizeWinner, x.CardId, x.PlayerId, p?.OwnerName ?? f?.OwnerName ?? "", p?.TeamName ?? f?.TeamName ?? "", (int)x.Date);
		});
		#endregion

		#region shop
		/// <summary>RocShopItemList: [code, [RocShopItemListInfo], [RocMedalShopItemListInfo]] from Tm_yc_shop_list and Tm_medal_shop_list.</summary>
		static void get_shop_item_list(Call c)
		{
			ulong now = World.Now;
			int prio = 0;
			// Count1day / CountPeriod are what is left to buy (the client's Count1DayNow / CountLimitNow)
			c.Add(ServerClassCode.RocShopItemList,
				Roc.List(c.W.Rows("Tm_yc_shop_list"), r => Roc.Make(ServerClassCode.RocShopItemListInfo, World.I(r, 0), new[] { World.I(r, 0) }, new[] { 1 },
					new int[0], new int[0], ShopPrice("Tm_yc_shop_list", r), Left(c.W, "shop", r, 1), World.I(r, 1), Left(c.W, "shop", r, 3), World.I(r, 3), now - 86400, now + 30 * 86400, 0, 0, ++prio,
					ItemName(c.W, World.I(r, 0)), ItemText(c.W, World.I(r, 0)), "")),
				Roc.List(c.W.Rows("Tm_medal_shop_list"), r => Roc.Make(ServerClassCode.RocMedalShopItemListInfo, World.I(r, 0), new[] { World.I(r, 0) }, new[] { 1 },
					new int[0], new int[0], ShopPrice("Tm_medal_shop_list", r), Left(c.W, "medal", r, 1), World.I(r, 1), Left(c.W, "medal", r, 2), World.I(r, 2), now - 86400, now + 30 * 86400, 0, 0, ++prio,
					ItemName(c.W, World.I(r, 0)), ItemText(c.W, World.I(r, 0)), 0)));
		}

		/// <summary>What is left to buy of a shop row under the limit in column col (0 when the row has no such limit).</summary>
		static int Left(World w, string key, JsonArray row, int col) => World.I(row, col) == 0 ? 0 : Math.Max(0, World.I(row, col) - Draws(w, key + World.I(row, 0)));

		static string ItemName(World w, int id) => w.Rows("Tm_item_use_name").Where(r => World.I(r, 0) == id).Select(r => World.S(r, 1)).FirstOrDefault() ?? "";
		static string ItemText(World w, int id) => w.Rows("Tm_item_use_name").Where(r => World.I(r, 0) == id).Select(r => World.S(r, 2)).FirstOrDefault() ?? "";

		/// <summary>Buys for YC, at most count_1day a day. RocBuyShop: [code, NowYc, UseYc, ItemId, Count1day, CountPeriod, [RocItem]].</summary>
		static void buy_item(Call c) => Buy(c, "Tm_yc_shop_list", "shop", ServerClassCode.RocBuyShop);

		/// <summary>Buys for medals. RocBuyMedalShop: [code, NowMedal, UseMedal, ItemId, Count1day, CountPeriod, [RocItem]].</summary>
		static void buy_medal_item(Call c) => Buy(c, "Tm_medal_shop_list", "medal", ServerClassCode.RocBuyMedalShop);

		static void Buy(Call c, string table, string key, ServerClassCode code)
		{
			var w = c.W;
			int id = c.Int("item_template_id"), count = Math.Max(1, c.Int("item_count", 1));
			var row = w.Rows(table).FirstOrDefault(r => World.I(r, 0) == id) ?? throw new ApiRefused("not in the shop", StandInServer.FAILED);
			int bought = Draws(w, key + id), periodCol = code == ServerClassCode.RocBuyShop ? 3 : 2;
			if (World.I(row, 1) > 0 && bought + count > World.I(row, 1)) c.Fail("bought up today");
			if (World.I(row, periodCol) > 0 && bought + count > World.I(row, periodCol)) c.Fail("bought up for the period");
			int cost = ShopPrice(table, row) * count;
			if (code == ServerClassCode.RocBuyShop) w.Pay(ref w.Player.Yc, cost, "YC"); else w.UseItem(5, cost);
			w.Events.GachaDraws[key + id] = bought + count;
			var item = w.AddItem(id, count);
			// a scout ticket (Tm_item_use's use type 100 platinum, 101 gold, 102.. special) is also what the scouts count
			int use = w.Rows("Tm_item_use").Where(r => World.I(r, 0) == id).Select(r => World.I(r, 1)).FirstOrDefault();
			if (use >= 100 && use <= 112) Tickets(w, use - 99) += count;
			c.Add(code, code == ServerClassCode.RocBuyShop ? w.Player.Yc : w.GetPoint(5), cost, id, Left(w, key, row, 1), Left(w, key, row, periodCol), Roc.One(RocItem(item)));
			c.Add(PlayerSync(w));
		}
		#endregion

		#region purchase (the billing stand-in answers unpaid; these answer the server's side)
		/// <summary>Under 20 the month's purchases are limited to 5000 (a minor, Maxage 1); else no limit to reach.</summary>
		static object[] MonthlyPurchase(World w)
		{
			int limit = w.Player.Under20 == 1 ? 5000 : int.MaxValue;
			return Roc.Make(ServerClassCode.RocCheckMonthlyPurchase, w.Player.PurchasedYc, w.Player.PurchasedYc, limit, limit, w.Player.Under20);
		}

		/// <summary>is_under20 = 1 puts a monthly limit. RocCheckMonthlyPurchase: [code, Amount, Scamount, Limit, Sclimit, Maxage].</summary>
		static void update_birthday(Call c)
		{
			c.W.Player.Under20 = c.Int("is_under20") == 1 ? 1 : 0;
			c.W.Player.IsBirthday = 1;
			c.Add(PlayerSync(c.W));
			c.Add(MonthlyPurchase(c.W));
		}

		static void ios_payment_prior_processing(Call c) => c.Add(MonthlyPurchase(c.W));

		/// <summary>The YC products (every item of the YC shop list as a product of 100 YC a step).
		/// RocAppleShopList: [code, [[code, ItemTemplateId, AppleId, Yc, StartTime, EndTime, DrawFlag, NewArrived, SaleFlag, ViewPriority]]].</summary>
		static void get_apple_shop_list(Call c)
		{
			ulong now = World.Now;
			c.Add(ServerClassCode.RocAppleShopList, Roc.List(Enumerable.Range(1, 3), i => Roc.Make(ServerClassCode.RocAppleShopInfo,
				1000 + i, "yc" + (YcPerProduct * i), YcPerProduct * i, now - 86400, now + 30 * 86400, 1, 0, 0, i)));
		}

		static void get_android_shop_list(Call c) => get_apple_shop_list(c);

		/// <summary>A finished purchase (only after the billing stand-in was told to succeed): the product's YC is added.
		/// RocItunesRegistReceipt: [code, NowYc, AddYc, Omake, TransactionFlag].</summary>
		static void ios_payment_end(Call c)
		{
			int product = c.Int("item_template_id") - 1000;
			if (product < 1 || product > 3) c.Fail("unknown product");
			int add = YcPerProduct * product;
			if (c.W.Player.PurchasedYc + add > (c.W.Player.Under20 == 1 ? 5000 : int.MaxValue)) c.Fail("over the monthly limit");
			c.W.Player.Yc += add;
			c.W.Player.PurchasedYc += add;
			c.Add(ServerClassCode.RocItunesRegistReceipt, c.W.Player.Yc, add, "", 1);
		}

		static void android_payment_end(Call c) => ios_payment_end(c);

		static void android_payment_start(Call c)
		{
			int product = c.Int("item_template_id") - 1000;
			if (product < 1 || product > 3) c.Fail("unknown product");
		}
		#endregion

		#region special scout (gacha)
		/// <summary>RocGachaInfoList: [code, [[code, GachaTemplateId, RemainFirstValueCount, [winners], RemainLimitedGachaCount]]].</summary>
		static void get_gacha_info_list(Call c) => c.Add(ServerClassCode.RocGachaInfoList,
			Roc.List(c.W.Rows("Tm_gacha_get_card_control").Where(r => World.I(r, 1) == 0), r => Roc.Make(ServerClassCode.RocGachaInfo,
				World.I(r, 0), RemainFirstValue(c.W, r), Winners(c.W, "gacha" + World.I(r, 0)), RemainLimited(c.W, r))));

		/// <summary>The first-time price (first_value) holds for the first draw paid in points.</summary>
		static int RemainFirstValue(World w, JsonArray ctl) => World.I(ctl, 8) > 0 && Draws(w, "gachapt" + World.I(ctl, 0)) == 0 ? 1 : 0;

		/// <summary>Draws left of a gacha limited in times: the server's column 31 of Tm_gacha_get_card_control (after what the
		/// client's master reads) holds the limit, 0 for none.</summary>
		static int RemainLimited(World w, JsonArray ctl) => World.I(ctl, 31) > 0 ? Math.Max(0, World.I(ctl, 31) - Draws(w, "gacha" + World.I(ctl, 0))) : 0;

		/// <summary>A scout ticket's count (GachaTicketType): 1 platinum, 2 gold, 3.. the special tickets 1..11.</summary>
		static ref int Tickets(World w, int type)
		{
			if (type == 1) return ref w.Player.PlatinumTicketCount;
			if (type == 2) return ref w.Player.GoldTicketCount;
			if (type < 3 || type - 3 >= w.Player.GachaTickets.Length) throw new ApiRefused("no ticket for this gacha", StandInServer.FAILED);
			return ref w.Player.GachaTickets[type - 3];
		}

		/// <summary>Draws a gacha (Tm_gacha_get_card_control): use_type 1 pays its points (the first draw at first_value), 2 a ticket.
		/// RocDrawGachaLots: [code, GachaId, GachaType, UseValueType, UseTicketType, UseValue, NowValue, OldValue,
		/// RemainFirstValueCount, NowNumCard, RemainLimitedGachaCount], then RocGachaGainItemList.</summary>
		static void draw_gacha_lots(Call c)
		{
			var w = c.W;
			int id = c.Int("gacha_id"), useType = c.Int("use_type");
			var ctl = w.Rows("Tm_gacha_get_card_control").FirstOrDefault(r => World.I(r, 0) == id && World.I(r, 1) == 0)
				?? throw new ApiRefused("no gacha " + id, StandInServer.FAILED);
			int draws = Draws(w, "gacha" + id);
			if (World.I(ctl, 31) > 0 && RemainLimited(w, ctl) == 0) c.Fail("no draws left of this gacha");
			int valueType = 0, ticketType = 0, used = 0;
			int[] oldNow = { 0, 0 };
			if (useType == 2)
			{
				ticketType = World.I(ctl, 9);
				used = Math.Max(1, World.I(ctl, 10));
				if (ticketType == 0) c.Fail("no ticket for this gacha");
				int old = Tickets(w, ticketType);
				w.Pay(ref Tickets(w, ticketType), used, "tickets");
				oldNow = new[] { old, Tickets(w, ticketType) };
			}
			else
			{
				valueType = World.I(ctl, 6);
				used = RemainFirstValue(w, ctl) > 0 ? World.I(ctl, 8) : World.I(ctl, 7);
				oldNow = PayGacha(w, valueType, used);
				w.Events.GachaDraws["gachapt" + id] = Draws(w, "gachapt" + id) + 1;
			}
			w.Events.GachaDraws["gacha" + id] = draws + 1;
			int table = World.I(ctl, 2);
			var pool = w.Rows("Tm_gacha_get_card_list").Where(r => World.I(r, 0) == table && World.I(r, 5) == 0).Select(r => (World.U(r, 1), World.I(r, 2))).ToList();
			var cards = Draw(w, pool, ctl, 14, Math.Max(1, World.I(ctl, 5)));
			Won(w, "gacha" + id, cards, TopRarity(pool, ctl, 14));
			var gain = GainCards(w, cards, "スカウト");
			c.Add(ServerClassCode.RocDrawGachaLots, id, World.I(ctl, 3), valueType, ticketType, used, oldNow[1], oldNow[0], RemainFirstValue(w, ctl), w.NowNumCard,
				RemainLimited(w, ctl));
			c.Add(gain);
		}
		#endregion

		#region box gacha
		static JsonArray BoxManagement(World w) => w.Rows("Tm_box_gacha_management").FirstOrDefault();

		/// <summary>The box's version: its management row's (the event's box, which the client sends back with each request).</summary>
		static int BoxVersion(World w) => BoxManagement(w) is JsonArray mgmt ? World.I(mgmt, 0) : 0;

		/// <summary>Rarity columns of Tm_box_gacha_management's stock_players_n.. (15..21): N R G S SS US LE.</summary>
		static readonly int[] BoxRarities = { 0, 1, 2, 3, 4, 10, 15 };

		/// <summary>What the box holds, less what was drawn since it was filled: the special cards of
		/// Tm_box_gacha_get_special_card_list_0 [card_id, view_priority, stock, rarity], and per rarity the rest of the management's
		/// stock_players_x (15..).</summary>
		static List<(ulong id, int stock, int rarity)> BoxItems(World w) =>
			StockLeft(w, "box", w.Rows("Tm_box_gacha_get_special_card_list_0").Select(r => (World.U(r, 0), World.I(r, 2), World.I(r, 3))), BoxManagement(w), 15);

		/// <summary>A box's stock less its draws (counted under prefix + card id, and prefix + "r" + rarity): the special cards
		/// (id = the card), and per rarity the rest of the management row's stock columns from stockCol (N R G S SS US LE; id = 0,
		/// any card of that rarity).</summary>
		static List<(ulong id, int stock, int rarity)> StockLeft(World w, string prefix, IEnumerable<(ulong id, int stock, int rarity)> specials, JsonArray mgmt, int stockCol)
		{
			var list = specials.ToList();
			var items = list.Select(x => (x.id, Math.Max(0, x.stock - Draws(w, prefix + x.id)), x.rarity)).ToList();
			for (int i = 0; mgmt != null && i < BoxRarities.Length; i++)
			{
				int r = BoxRarities[i], stock = World.I(mgmt, stockCol + i) - list.Where(x => x.rarity == r).Sum(x => x.stock);
				if (stock > 0) items.Add((0UL, Math.Max(0, stock - Draws(w, prefix + "r" + r)), r));
			}
			return items;
		}

		/// <summary>Draws up to count units from a box's stock (StockLeft's), each counted as drawn; a rarity's unit gives a card of that rarity.</summary>
		static List<ulong> DrawFromStock(World w, string prefix, IEnumerable<(ulong id, int stock, int rarity)> items, int count)
		{
			var left = items.SelectMany(s => Enumerable.Repeat((s.id, s.rarity), s.stock)).ToList();
			var drawn = new List<ulong>();
			for (int n = 0; n < count && left.Count > 0; n++)
			{
				int k = w.Rand.Next(left.Count);
				var (cardId, rarity) = left[k];
				string key = cardId != 0 ? prefix + cardId : prefix + "r" + rarity;
				w.Events.GachaDraws[key] = Draws(w, key) + 1;
				left.RemoveAt(k);
				if (cardId == 0)
				{
					var same = w.Rows("Tm_players").Where(r => World.I(r, 10) == rarity).Select(r => World.U(r, 0)).ToList();
					cardId = same.Count > 0 ? same[w.Rand.Next(same.Count)] : w.Rows("Tm_players").Select(r => World.U(r, 0)).First();
				}
				drawn.Add(cardId);
			}
			return drawn;
		}

		/// <summary>RocBoxGachaStockInfoItem: [code, ItemType (1 a card), Rarity, PlayersTemplateId, Stock].</summary>
		static List<object> BoxStock(IEnumerable<(ulong id, int stock, int rarity)> items) =>
			Roc.List(items, s => Roc.Make(ServerClassCode.RocBoxGachaStockInfoItem, 1, s.rarity, s.id, s.stock));

		static object[] BoxInfo(World w)
		{
			var mgmt = BoxManagement(w);
			int resets = mgmt == null ? 0 : World.I(mgmt, 3);
			var lots = Roc.List(w.Rows("Tm_box_gacha_get_card_control"),
				r => Roc.Make(ServerClassCode.RocBoxGachaLotInfo, World.I(r, 2), 0));
			return Roc.Make(ServerClassCode.RocBoxGachaInfo, BoxVersion(w), lots, BoxStock(BoxItems(w)), Math.Max(0, resets - w.Events.BoxReplenish));
		}

		/// <summary>RocGetBoxGachaInfo: [code, [RocBoxGachaInfo: [code, Version, [lots], [stock], RemainReplenishCount]]].</summary>
		static void get_box_gacha_info(Call c) => c.Add(ServerClassCode.RocGetBoxGachaInfo, Roc.One(BoxInfo(c.W)));

		/// <summary>Draws from the box (Tm_box_gacha_get_card_control: [version, gacha_type, gacha_template_id, use_value]):
		/// types 0 and 2 one card, 1 and 3 ten, paid in EP; each drawn unit leaves the box (a rarity's unit gives a card of that rarity).
		/// Answers RocBoxGachaDrawLots, RocGachaLotItemList [code, [[code, ItemType, ItemTemplateId, ItemCount, ItemDstType, ItemDstIndex,
		/// IsRareFlag (S and up)]]], RocGachaGainItemList.</summary>
		static void box_gacha_draw_lots(Call c)
		{
			var w = c.W;
			int id = c.Int("gacha_id");
			if (c.Int("version", BoxVersion(w)) != BoxVersion(w)) c.Fail("old box version");
			var ctl = w.Rows("Tm_box_gacha_get_card_control").FirstOrDefault(r => World.I(r, 2) == id) ?? throw new ApiRefused("no box gacha " + id, StandInServer.FAILED);
			int count = World.I(ctl, 1) % 2 == 1 ? 10 : 1, cost = World.I(ctl, 3);
			var items = BoxItems(w);
			if (items.Sum(x => x.stock) == 0) c.Fail("the box is empty");
			var old = PayGacha(w, 3, cost);
			var drawn = DrawFromStock(w, "box", items, count);
			var gain = GainCards(w, drawn, "ボックススカウト");
			c.Add(ServerClassCode.RocBoxGachaDrawLots, BoxVersion(w), id, World.I(ctl, 1), 3, 0, cost, old[1], old[0], 0, w.NowNumCard, BoxStock(BoxItems(w)));
			c.Add(ServerClassCode.RocGachaLotItemList, Roc.List(drawn, x => Roc.Make(ServerClassCode.RocGachaLotItem, 1, x, 1, 0, 0,
				World.I(w.PlayerTemplate(x) ?? new JsonArray(), 10) >= 3 ? 1 : 0)));
			c.Add(gain);
		}

		/// <summary>Fills the box again, at most reset_count times. RocBoxGachaReplenish: [code, Version, RemainReplenishCount].</summary>
		static void box_gacha_replenish(Call c)
		{
			var w = c.W;
			var mgmt = BoxManagement(w);
			int max = mgmt == null ? 0 : World.I(mgmt, 3);
			if (w.Events.BoxReplenish >= max) c.Fail("no more replenishing");
			ClearBox(w);
			w.Events.BoxReplenish++;
			c.Add(ServerClassCode.RocBoxGachaReplenish, BoxVersion(w), max - w.Events.BoxReplenish);
		}

		static void ClearBox(World w)
		{
			foreach (var key in w.Events.GachaDraws.Keys.Where(k => k.StartsWith("box", StringComparison.Ordinal)).ToList()) w.Events.GachaDraws.Remove(key);
		}

		/// <summary>Exchanges points for the box's item (Tm_box_gacha_management: 25 item_template_id, 26 exchange_get_card_count,
		/// 27 exchange_use_value_type, 28 exchange_use_value): exchange_count times the price is paid, and the item, as many times,
		/// goes to the present box; the box's stock stays. RocBoxGachaExchange: [code, Version], then the player's points.</summary>
		static void box_gacha_exchange(Call c)
		{
			var w = c.W;
			var mgmt = BoxManagement(w) ?? throw new ApiRefused("no box gacha", StandInServer.FAILED);
			if (c.Int("version", BoxVersion(w)) != BoxVersion(w)) c.Fail("old box version");
			int count = c.Int("exchange_count", 1);
			if (count < 1) c.Fail("nothing to exchange");
			PayGacha(w, World.I(mgmt, 27), World.I(mgmt, 28) * count);
			NewPresent(w, 1, World.U(mgmt, 25), Math.Max(1, World.I(mgmt, 26)) * count, "ボックススカウト交換");
			c.Add(ServerClassCode.RocBoxGachaExchange, BoxVersion(w));
			c.Add(PlayerSync(w));
		}
		#endregion

		#region step-up gacha
		// Tm_stepup_gacha_management: 0 id, 3 gacha_type (0 plain, 1 box, 2 retry), 4 stepup_count, 12.. stock_players_n..le,
		// 24 limited_gacha_count, and the server's 28: how many times the box may be replenished.
		// Tm_stepup_gacha_get_card_control: 0 id, 1 step, 2 table, 4 get_card_count, 5 retry_count, 6 retry_value, 9 use_value,
		// 10 first_value, 11 first_value_count, 12 sp_case_value (the box holds fewer than a step draws), 14.. rarity rates.
		static JsonArray StepManagement(World w, int id) => w.Rows("Tm_stepup_gacha_management").FirstOrDefault(r => World.I(r, 0) == id)
			?? throw new ApiRefused("no step-up gacha " + id, StandInServer.FAILED);

		static int StepOf(World w, int id) => w.Events.StepUpSteps.TryGetValue(id, out int step) ? step : 1;

		static JsonArray StepControl(World w, int id, int step) =>
			w.Rows("Tm_stepup_gacha_get_card_control").FirstOrDefault(r => World.I(r, 0) == id && World.I(r, 1) == step)
			?? throw new ApiRefused("no step " + step + " of " + id, StandInServer.FAILED);

		static int StepRemainLimited(World w, JsonArray mgmt) => Math.Max(0, World.I(mgmt, 24) - Draws(w, "step" + World.I(mgmt, 0)));

		/// <summary>The step's first price holds for its first first_value_count draws.</summary>
		static int StepRemainFirst(World w, JsonArray ctl) => World.I(ctl, 10) <= 0 ? 0
			: Math.Max(0, Math.Max(1, World.I(ctl, 11)) - Draws(w, "step" + World.I(ctl, 0) + "s" + World.I(ctl, 1)));

		static List<(ulong id, int stock, int rarity)> StepStock(World w, JsonArray mgmt)
		{
			int id = World.I(mgmt, 0);
			return StockLeft(w, "stepbox" + id + "_", w.Rows("Tm_stepup_gacha_get_special_card_list_0").Where(r => World.I(r, 0) == id)
				.Select(r => (World.U(r, 1), World.I(r, 2), World.I(r, 3))), mgmt, 12);
		}

		/// <summary>The cards of a retry step drawn and not yet kept: RocStepGachaRedrawInfo [code, DrawPlayersIndex, State (1 redraw,
		/// 2 hold), PlayersTemplateId, IsRareFlag (S and up), SpecialEffectId].</summary>
		static List<object> StepRedrawList(World w, int id) => w.Events.StepUpRedraws.TryGetValue(id, out var cards)
			? Roc.List(cards, x => Roc.Make(ServerClassCode.RocStepGachaRedrawInfo, (int)x[0], (int)x[1], x[2],
				World.I(w.PlayerTemplate(x[2]) ?? new JsonArray(), 10) >= 3 ? 1 : 0, 0))
			: Roc.Empty;

		/// <summary>A step's draw paid in YC (the first price while it holds); the step's draws are counted.</summary>
		static int[] PayStep(World w, JsonArray ctl, int cost)
		{
			var old = PayGacha(w, 1, cost);
			string key = "step" + World.I(ctl, 0) + "s" + World.I(ctl, 1);
			w.Events.GachaDraws[key] = Draws(w, key) + 1;
			return old;
		}

		/// <summary>A step done: the gacha's draws counted, on to the next step (back to 1 after the last).</summary>
		static void NextStep(World w, JsonArray mgmt)
		{
			int id = World.I(mgmt, 0);
			w.Events.GachaDraws["step" + id] = Draws(w, "step" + id) + 1;
			w.Events.StepUpSteps[id] = StepOf(w, id) % Math.Max(1, World.I(mgmt, 4)) + 1;
		}

		static IEnumerable<(ulong, int)> StepPool(World w, JsonArray ctl) =>
			w.Rows("Tm_stepup_gacha_get_card_list_0").Where(r => World.I(r, 0) == World.I(ctl, 2)).Select(r => (World.U(r, 1), World.I(r, 2)));

		static List<ulong> DrawStep(World w, JsonArray ctl, int count) => Draw(w, StepPool(w, ctl), ctl, 14, count);

		/// <summary>The step-up gacha's cards kept: those of its top rarity (a box's: the highest its stock holds when full) join its winners.</summary>
		static void StepWon(World w, JsonArray mgmt, JsonArray ctl, IEnumerable<ulong> ids) => Won(w, "step" + World.I(mgmt, 0), ids, World.I(mgmt, 3) != 1
			? TopRarity(StepPool(w, ctl), ctl, 14) : BoxRarities.Where((r, i) => World.I(mgmt, 12 + i) > 0).DefaultIfEmpty(-1).Last());

		/// <summary>RocStepGachaGetInfo: [code, [RocStepGachaInfo: [code, GachaTemplateId, Step, RemainFirstValueCount,
		/// RemainLimitedGachaCount, RemainRedrawCount, [redraw], [winners], [box stock], RemainReplenishCount]]].</summary>
		static void step_gacha_get_info(Call c)
		{
			var w = c.W;
			c.Add(ServerClassCode.RocStepGachaGetInfo, Roc.List(w.Rows("Tm_stepup_gacha_management").Where(r => World.I(r, 1) == 0), r =>
			{
				int id = World.I(r, 0);
				var ctl = StepControl(w, id, StepOf(w, id));
				return Roc.Make(ServerClassCode.RocStepGachaInfo, id, StepOf(w, id), StepRemainFirst(w, ctl), StepRemainLimited(w, r),
					Draws(w, "stepretry" + id), StepRedrawList(w, id), Winners(w, "step" + id), World.I(r, 3) == 1 ? BoxStock(StepStock(w, r)) : Roc.Empty,
					Math.Max(0, World.I(r, 28) - Draws(w, "stepreplenish" + id)));
			}));
		}

		/// <summary>Draws the step (Tm_stepup_gacha_get_card_control of the gacha's step: the count, the YC). A plain step's cards join
		/// the team and the step goes on; a retry step's cards wait, with retry_count retries, until confirmed.
		/// RocStepGachaRedrawDraw (14 fields), then RocGachaGainItemList.</summary>
		static void step_gacha_redraw_draw(Call c)
		{
			var w = c.W;
			int id = c.Int("gacha_id");
			var mgmt = StepManagement(w, id);
			if (World.I(mgmt, 3) == 1) c.Fail("a box step-up gacha draws from its box");
			if (World.I(mgmt, 24) > 0 && StepRemainLimited(w, mgmt) == 0) c.Fail("no draws left");
			if (w.Events.StepUpRedraws.ContainsKey(id)) c.Fail("the drawn cards are not kept yet");
			int step = StepOf(w, id);
			var ctl = StepControl(w, id, step);
			int cost = StepRemainFirst(w, ctl) > 0 ? World.I(ctl, 10) : World.I(ctl, 9);
			var old = PayStep(w, ctl, cost);
			var ids = DrawStep(w, ctl, Math.Max(1, World.I(ctl, 4)));
			if (World.I(ctl, 5) > 0)
			{
				int i = 0;
				w.Events.StepUpRedraws[id] = ids.Select(x => new[] { (ulong)i++, 1UL, x }).ToList();
				w.Events.GachaDraws["stepretry" + id] = World.I(ctl, 5);
				StepDrawAnswer(c, mgmt, cost, old);
				c.Add(ServerClassCode.RocGachaGainItemList, Roc.Empty, Roc.Empty, Roc.Empty);
				return;
			}
			StepWon(w, mgmt, ctl, ids);
			var gain = GainCards(w, ids, "ステップアップスカウト");
			NextStep(w, mgmt);
			StepDrawAnswer(c, mgmt, cost, old);
			c.Add(gain);
		}

		static void StepDrawAnswer(Call c, JsonArray mgmt, int cost, int[] old)
		{
			var w = c.W;
			int id = World.I(mgmt, 0);
			c.Add(ServerClassCode.RocStepGachaRedrawDraw, id, World.I(mgmt, 3), 1, 0, cost, old[1], old[0], StepRemainFirst(w, StepControl(w, id, StepOf(w, id))),
				w.NowNumCard, StepRemainLimited(w, mgmt), StepOf(w, id), Draws(w, "stepretry" + id), StepRedrawList(w, id));
		}

		/// <summary>Draws again the waiting cards not held (players_redraw_state_csv: 2 holds a card; without it every card is drawn
		/// again), for the step's retry_value YC, while retries are left.</summary>
		static void step_gacha_redraw_retry(Call c)
		{
			var w = c.W;
			int id = c.Int("gacha_id");
			var mgmt = StepManagement(w, id);
			if (!w.Events.StepUpRedraws.TryGetValue(id, out var cards)) c.Fail("nothing to draw again");
			if (Draws(w, "stepretry" + id) <= 0) c.Fail("no retries left");
			var ctl = StepControl(w, id, StepOf(w, id));
			int[] states = c.Ints("players_redraw_state_csv");
			int cost = World.I(ctl, 6);
			var old = PayGacha(w, 1, cost);
			foreach (var card in cards)
			{
				int state = (int)card[0] < states.Length ? states[(int)card[0]] : 1;
				card[1] = state == 2 ? 2UL : 1UL;
				if (state != 2) card[2] = DrawStep(w, ctl, 1).First();
			}
			w.Events.GachaDraws["stepretry" + id] = Draws(w, "stepretry" + id) - 1;
			StepDrawAnswer(c, mgmt, cost, old);
		}

		/// <summary>Keeps the waiting cards: they join the team (past the limit the present box) and the step goes on.</summary>
		static void step_gacha_redraw_confirm(Call c)
		{
			var w = c.W;
			int id = c.Int("gacha_id");
			var mgmt = StepManagement(w, id);
			if (!w.Events.StepUpRedraws.TryGetValue(id, out var cards)) c.Fail("nothing to keep");
			w.Events.StepUpRedraws.Remove(id);
			w.Events.GachaDraws.Remove("stepretry" + id);
			StepWon(w, mgmt, StepControl(w, id, StepOf(w, id)), cards.Select(x => x[2]));
			var gain = GainCards(w, cards.Select(x => x[2]), "ステップアップスカウト");
			NextStep(w, mgmt);
			StepDrawAnswer(c, mgmt, 0, new[] { w.Player.Yc, w.Player.Yc });
			c.Add(gain);
		}

		/// <summary>Draws the step's count from the step-up box (fewer when the box holds fewer, for sp_case_value YC).
		/// RocStepGachaBoxDraw: [code, GachaTemplateId, GachaType, UseValueType, UseTicketType, UseValue, NowValue, OldValue,
		/// RemainFirstValueCount, NowNumCard, RemainLimitedGachaCount, Step, [stock]], then RocGachaGainItemList.</summary>
		static void step_gacha_box_draw(Call c)
		{
			var w = c.W;
			int id = c.Int("gacha_id");
			var mgmt = StepManagement(w, id);
			if (World.I(mgmt, 3) != 1) c.Fail("not a box step-up gacha");
			if (World.I(mgmt, 24) > 0 && StepRemainLimited(w, mgmt) == 0) c.Fail("no draws left");
			var items = StepStock(w, mgmt);
			int left = items.Sum(x => x.stock);
			if (left == 0) c.Fail("the box is empty");
			var ctl = StepControl(w, id, StepOf(w, id));
			int count = Math.Max(1, World.I(ctl, 4));
			int cost = left < count ? World.I(ctl, 12) : StepRemainFirst(w, ctl) > 0 ? World.I(ctl, 10) : World.I(ctl, 9);
			var old = PayStep(w, ctl, cost);
			var ids = DrawFromStock(w, "stepbox" + id + "_", items, count);
			StepWon(w, mgmt, ctl, ids);
			var gain = GainCards(w, ids, "ステップアップスカウト");
			NextStep(w, mgmt);
			c.Add(ServerClassCode.RocStepGachaBoxDraw, id, World.I(mgmt, 3), 1, 0, cost, old[1], old[0], StepRemainFirst(w, StepControl(w, id, StepOf(w, id))),
				w.NowNumCard, StepRemainLimited(w, mgmt), StepOf(w, id), BoxStock(StepStock(w, mgmt)));
			c.Add(gain);
		}

		/// <summary>Fills the step-up box again, as many times as the management row allows (28).
		/// RocStepGachaBoxReplenish: [code, GachaTemplateId, RemainReplenishCount].</summary>
		static void step_gacha_box_replenish(Call c)
		{
			var w = c.W;
			int id = c.Int("gacha_id");
			var mgmt = StepManagement(w, id);
			if (World.I(mgmt, 3) != 1) c.Fail("not a box step-up gacha");
			int done = Draws(w, "stepreplenish" + id);
			if (done >= World.I(mgmt, 28)) c.Fail("no more replenishing");
			foreach (var key in w.Events.GachaDraws.Keys.Where(k => k.StartsWith("stepbox" + id + "_", StringComparison.Ordinal)).ToList()) w.Events.GachaDraws.Remove(key);
			w.Events.GachaDraws["stepreplenish" + id] = done + 1;
			c.Add(ServerClassCode.RocStepGachaBoxReplenish, id, World.I(mgmt, 28) - done - 1);
		}

		/// <summary>An item gacha (Tm_item_gacha_control: [item_gacha_id, item_gacha_type, category]): one item of its
		/// Tm_item_gacha_item_list [item_gacha_id, item_list_id, item_id, item_count, probability, view_priority, start_position, special]
		/// drawn by probability, to the present box. RocItemGachaExecDrawLots: [code, ItemGachaId, [RocItemGachaListItem], [RocItemGachaGainItem]].</summary>
		static object[] ItemGacha(World w, int itemGachaId, string title = "アイテムガチャ")
		{
			var list = w.Rows("Tm_item_gacha_item_list").Where(r => World.I(r, 0) == itemGachaId).ToList();
			if (list.Count == 0) throw new ApiRefused("item gacha " + itemGachaId + " holds nothing", StandInServer.FAILED);
			int roll = w.Rand.Next(Math.Max(1, list.Sum(r => Math.Max(0, World.I(r, 4)))));
			var pick = list.FirstOrDefault(r => (roll -= Math.Max(0, World.I(r, 4))) < 0) ?? list[0];
			int item = World.I(pick, 2);
			var present = NewPresent(w, World.IsPoint(item) ? 2 : 1, (ulong)item, World.I(pick, 3), title);
			if (World.IsPoint(item)) present.Value00 = item;
			return Roc.Make(ServerClassCode.RocItemGachaExecDrawLots, itemGachaId,
				Roc.List(list, r => Roc.Make(ServerClassCode.RocItemGachaListItem, World.I(r, 1), World.I(r, 2), World.I(r, 3), World.I(r, 4), World.I(r, 5), World.I(r, 6), World.I(r, 7))),
				Roc.One(Roc.Make(ServerClassCode.RocItemGachaGainItem, World.I(pick, 1))));
		}

		/// <summary>The item gacha of a category (ItemGachaData.GachaCategory: 0 a level-up's, 5 a step-up gacha's).</summary>
		static int ItemGachaOf(World w, int category) =>
			w.Rows("Tm_item_gacha_control").Where(r => World.I(r, 2) == category).Select(r => World.I(r, 0)).FirstOrDefault();

		static void itemgacha_exec(Call c) => c.Add(ItemGacha(c.W, ItemGachaOf(c.W, 5)));
		static void itemgacha_exec_step_up(Call c) => c.Add(ItemGacha(c.W, ItemGachaOf(c.W, 5)));
		static void mission_levelup_itemgacha(Call c) => c.Add(ItemGacha(c.W, ItemGachaOf(c.W, 0), "レベルアップボーナス"));
		static void mission_levelup_itemgacha_fortutor(Call c) => mission_levelup_itemgacha(c);
		#endregion

		#region secret scout
		/// <summary>A secret scout (Tm_secret_scout_get_card_control): the scout presents of present_index (exec_type 1) or the
		/// mission's scout_id (exec_type 0), each tried once. type 0, the normal scout: free, a success while the player's fresh
		/// scouts are under Tm_secret_scout_extra's success_count, then at the row's probability (3); type 1, the veteran: paid
		/// use_value (8) of use_value_type (7) per scout, a success at the sum of the expert rates (9..14). A success draws a card by
		/// the rarity rates get_rarity_n.. (33..37), to the team or, past the card limit, the present box.
		/// RocExecSpecialScout: [code, [PresentIndex], Yc, [RocCard], NowNumCard, [RocGachaPresent], [ResultType: 0 fail, 1 card,
		/// 2 present box], FreshScoutCount], and the friend list (RocFriendInfoList).</summary>
		static void exec_special_scout(Call c)
		{
			var w = c.W;
			bool veteran = c.Int("type") == 1;
			var presents = new List<Present>();
			var scoutIds = new List<int>();
			if (c.Int("exec_type") == 1)
			{
				foreach (int index in c.Ints("present_index"))
				{
					var p = w.Presents.FirstOrDefault(x => x.Index == index && x.Kind == 1) ?? throw new ApiRefused("no scout present " + index, StandInServer.FAILED);
					presents.Add(p);
					scoutIds.Add((int)p.TemplateId);
				}
			}
			else scoutIds.Add(c.Int("scout_id"));
			if (scoutIds.Count == 0) c.Fail("no scout");
			var ctls = scoutIds.Select(id => w.Rows("Tm_secret_scout_get_card_control").FirstOrDefault(r => World.I(r, 0) == id)
				?? throw new ApiRefused("no secret scout " + id, StandInServer.FAILED)).ToList();
			if (veteran) foreach (var ctl in ctls) PayGacha(w, World.I(ctl, 7), World.I(ctl, 8));
			var extra = w.Rows("Tm_secret_scout_extra").FirstOrDefault();
			int freshSuccesses = extra == null ? 0 : World.I(extra, 0);
			var cards = new List<Card>();
			var boxed = Roc.Empty;
			var results = new List<int>();
			foreach (var ctl in ctls)
			{
				bool success;
				if (veteran) success = w.Rand.Next(100) < Enumerable.Range(9, 6).Sum(i => World.I(ctl, i));
				else
				{
					success = w.Player.FreshScoutCount < freshSuccesses || w.Rand.Next(100) < World.I(ctl, 3);
					w.Player.FreshScoutCount++;
				}
				if (!success) { results.Add(0); continue; }
				ulong id = Draw(w, w.Rows("Tm_players").Select(r => (World.U(r, 0), Math.Min(4, World.I(r, 10)))), ctl, 33, 1).First();
				if (w.NowNumCard < w.Player.MaxNumCard) { cards.Add(w.NewCard(id)); results.Add(1); continue; }
				NewPresent(w, 0, id, 1, "シークレットスカウト");
				boxed.Add(GachaPresent(w, id));
				results.Add(2);
			}
			foreach (var p in presents) w.Presents.Remove(p);
			c.Add(ServerClassCode.RocExecSpecialScout, presents.Select(p => p.Index).ToArray(), w.Player.Yc, RocCards(w, cards), w.NowNumCard, boxed,
				results.ToArray(), w.Player.FreshScoutCount);
			get_friend_list(c);	// the friends the scout can be shared with (SecretScoutSController.SuccessEnd)
		}

		/// <summary>Adds a secret scout to the present box (a friend's help). Answers the friends.</summary>
		static void add_special_scout(Call c)
		{
			NewPresent(c.W, 1, (ulong)c.Int("scout_id", 1), 1, "シークレットスカウト");
			get_friend_list(c);
		}

		/// <summary>Shares a scout with friends: answers the friend list (RocFriendInfoList), each shared friend marked.</summary>
		static void share_special_scout(Call c)
		{
			foreach (int id in c.Ints("player_id_csv"))
			{
				var f = c.W.Friends.FirstOrDefault(x => x.PlayerId == id);
				if (f != null) f.RecvScoutSpecially = 1;
			}
			get_friend_list(c);
		}
		#endregion
	}
}
