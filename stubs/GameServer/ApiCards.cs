// Stand-in for the game server's APIs of cards, team, items and presents: plain rules on the
// world's cards and items (a level per 100 exp, costs in YP, a material card goes), answered in the Roc layouts of src/.
// Not the real server's rules.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using PELDETRO.Net;

namespace GameServer
{
	public static partial class Api
	{
		const int SkillFrameItemId = 23;

		static Card BaseCard(Call c, string key = "card_index") => c.W.Card(c.Int(key)) ?? throw new ApiRefused("no card " + c.Str(key), StandInServer.FAILED);

		/// <summary>Experience for a card by Tm_players_growth [rarity, level, total exp to reach it]: NowExp is the exp into the
		/// level, NextExp the level's span; every ability +1 a level, up to MaxLevel.</summary>
		static void GainExp(World w, Card card, int exp)
		{
			int rarity = Rarity(w, card.Id);
			var growth = w.Rows("Tm_players_growth").Where(r => World.I(r, 0) == rarity).ToDictionary(r => World.I(r, 1), r => World.I(r, 2));
			int Need(int level) => growth.TryGetValue(level, out var v) ? v : (level - 1) * 100;
			int total = Need(card.Level) + card.Exp + exp;
			while (card.Level < card.MaxLevel && total >= Need(card.Level + 1))
			{
				card.Level++;
				for (int i = 0; i < card.Values.Length; i++) card.Values[i]++;
			}
			card.NextExp = Need(card.Level + 1) - Need(card.Level);
			card.Exp = Math.Min(total - Need(card.Level), card.Level >= card.MaxLevel ? 0 : card.NextExp);
		}

		/// <summary>Tm_players' rarity of a card id (0-4, 10 ultra star, 15 legend).</summary>
		static int Rarity(World w, ulong cardId) { var row = w.PlayerTemplate(cardId); return row == null ? 0 : World.I(row, 10); }

		/// <summary>The rarity as an index of the master's per-rarity columns n, r, g, s, ss, us, le.</summary>
		static int RarityIndex(int rarity) => rarity == 15 ? 6 : rarity == 10 ? 5 : Math.Clamp(rarity, 0, 4);

		/// <summary>A column of Tm_compose_card_calc (the costs and exp of card mix, as the client reckons them).</summary>
		static int Compose(World w, int column) { var row = w.Rows("Tm_compose_card_calc").FirstOrDefault(); return row == null ? 0 : World.I(row, column); }

		/// <summary>A Tm_item_use column of an item (4 item_value_0, 5 item_value_1).</summary>
		static int ItemValue(World w, int itemId, int column) { var row = w.Rows("Tm_item_use").FirstOrDefault(r => World.I(r, 0) == itemId); return row == null ? 0 : World.I(row, column); }

		static void PayYp(Call c, int yp) => c.W.Pay(ref c.W.Player.Yp, yp, "YP");

		#region config
		static void get_card_protect_flg(Call c) => c.Add(ServerClassCode.RocCardProtectFlg, c.W.Player.CardProtectFlg);

		static void update_card_protect_flg(Call c)
		{
			c.W.Player.CardProtectFlg = c.Int("card_protect_flg");
			get_card_protect_flg(c);
		}

		static void update_abbreviated_team_name(Call c)
		{
			string name = c.Str("abbreviated_team_name");
			if (name.Length == 0) c.Fail("empty name");
			c.W.Player.AbbreviatedTeamName = name;
			c.Add(ServerClassCode.RocUpdateAbbreviatedTeamName, name);
		}

		/// <summary>Changes one of the player's home ground, fun team, owner name or team name (the field sent not empty), once
		/// each: the field's bit goes into PlayerInfoUpdateFlag as the config reads it (EditPlayerInfoType: Home 1, FunTeam 2,
		/// OwnerName 4, TeamName 8). RocUpdatePlayerInfo: [code, HomeGroundId, FunTeamId, OwnerName, TeamName, AbbreviatedTeamName,
		/// PlayerInfoUpdateFlag].</summary>
		static void update_player_info(Call c)
		{
			var p = c.W.Player;
			int bit = c.Str("home_ground_id").Length > 0 ? 1 : c.Str("fun_team_id").Length > 0 ? 2
				: c.Str("owner_name").Length > 0 ? 4 : c.Str("team_name").Length > 0 ? 8 : 0;
			if (bit == 0) c.Fail("nothing to change");
			if ((p.PlayerInfoUpdateFlag & bit) != 0) c.Fail("changed once already");
			switch (bit)
			{
				case 1: p.HomeGroundId = c.Int("home_ground_id"); break;
				case 2: p.FunTeamId = c.Int("fun_team_id"); break;
				case 4: p.OwnerName = c.Str("owner_name"); break;
				case 8: p.TeamName = c.Str("team_name"); break;
			}
			p.PlayerInfoUpdateFlag |= bit;
			c.Add(ServerClassCode.RocUpdatePlayerInfo, p.HomeGroundId, p.FunTeamId, p.OwnerName, p.TeamName, p.AbbreviatedTeamName, p.PlayerInfoUpdateFlag);
		}

		/// <summary>RocYcDetail: [code, YcPaid, YcFree]: the paid YC is what the purchases taken (ios/android_payment_end) added, as
		/// much of it as the player still holds (YC spent counts against the free part first); the rest is free.</summary>
		static void scm_get_yc_detail(Call c)
		{
			int paid = Math.Min(c.W.Player.PurchasedYc, c.W.Player.Yc);
			c.Add(ServerClassCode.RocYcDetail, paid, c.W.Player.Yc - paid);
		}

		static void update_team_comment(Call c)
		{
			// the comment is the player's self-introduction (player sync) and the team comment others see (get_team)
			c.W.Player.TeamComment = c.W.Player.SelfIntroduction = c.Str("comment");
			c.Add(ServerClassCode.RocTeamComment, c.W.Player.TeamComment);
		}

		static void update_beginner_guidance_flag(Call c)
		{
			c.W.Player.BeginnerGuidanceFlag = c.Int("beginner_guidance_flag");
			c.Add(ServerClassCode.RocUpdateBeginnerGuidanceFlag, c.W.Player.BeginnerGuidanceFlag);
		}

		/// <summary>The client sends the bit of the one explanation just read: it joins those read before (the player's RocPlayerAsync answers, which the client's cache takes).</summary>
		static void update_secretary_description_read_flg(Call c)
		{
			c.W.Player.SecretaryDescriptionReadFlg |= c.ULong("secretary_description_read_flg");
			c.Add(PlayerAsync(c.W));
		}

		static void set_auto_sell(Call c) => c.W.Player.AutoSell = c.Int("auto_sell_flag");
		#endregion

		#region tutorial
		static void tutorial_step(Call c)
		{
			c.W.Player.TutorialCount++;
			c.Add(ServerClassCode.RocTutorialStep, c.W.Player.TutorialCount);
		}
		#endregion

		#region team edit
		/// <summary>update_order: order = JSON [{"idx","pos","bo","lock"}, ...] for team set order_id.
		/// RocOrderedCardList: [code, [[CardIndex, PositionId, NumBattingOrder, IsLocked], ...], [RocTeamColor]].</summary>
		static void update_order(Call c)
		{
			int set = Math.Clamp(c.Int("order_id"), 0, 2);
			var changed = new List<Card>();
			string json = c.Str("order").Trim();
			if (json.Length > 2)
				foreach (var e in JsonDocument.Parse(json).RootElement.EnumerateArray())
				{
					var card = c.W.Card(e.GetProperty("idx").GetInt32()) ?? throw new ApiRefused("no card", StandInServer.FAILED);
					card.Positions[set] = e.GetProperty("pos").GetInt32();
					card.Orders[set] = e.GetProperty("bo").GetInt32();
					card.Locks[set] = e.GetProperty("lock").GetInt32();
					changed.Add(card);
				}
			var colors = TeamColorsOf(c.W, set);
			c.Add(ServerClassCode.RocOrderedCardList,
				Roc.List(c.W.Cards.Where(x => x.Positions[set] != 0), x => new object[] { x.Index, x.Positions[set], x.Orders[set], x.Locks[set] }),
				Roc.List(colors, x => Roc.Make(ServerClassCode.RocTeamColor, x[0], x[1])));
		}

		/// <summary>The team colours of a team set, [TeamColorId, InvocationRate], by Tm_team_color [id, is_impossible, rank, category]:
		/// a colour is on when at least rank + 1 members of its category (0 batting: the batting order, 1 battery: the catcher and the
		/// starting pitchers, 2 pitcher: the pitchers) come from one pro team (Tm_players pb_team_id); its rate is their share in %.</summary>
		public static List<int[]> TeamColorsOf(World w, int set)
		{
			bool Member(Card x, int category) =>
				category == 0 ? x.Orders[set] >= 1 && x.Orders[set] <= 9 :
				category == 1 ? x.Positions[set] == 1 || x.Positions[set] >= 14 && x.Positions[set] <= 18 :
				category == 2 && x.Positions[set] >= 14 && x.Positions[set] <= 25;
			var colors = new List<int[]>();
			foreach (var row in w.Rows("Tm_team_color").Where(r => World.I(r, 1) == 0))
			{
				var members = w.Cards.Where(x => x.Put == 0 && Member(x, World.I(row, 3))).ToList();
				int most = members.Count == 0 ? 0 : members.GroupBy(x => World.I(w.PlayerTemplate(x.Id), 8)).Max(g => g.Count());
				if (most >= World.I(row, 2) + 1) colors.Add(new[] { World.I(row, 0), most * 100 / members.Count });
			}
			return colors;
		}

		/// <summary>The team set used for each game kind: RocOrderSet [code, OrderUser].</summary>
		static void change_order_set(Call c)
		{
			c.W.Player.OrderUser = new[] { c.Int("set0"), c.Int("set1"), c.Int("set2") };
			c.Add(ServerClassCode.RocOrderSet, c.W.Player.OrderUser);
		}
		#endregion

		#region player list
		static void get_warehouse_list(Call c) => c.Add(ServerClassCode.RocWarehouseList, RocCards(c.W, c.W.Cards.Where(x => x.Put != 0)));

		/// <summary>Puts cards into the warehouse (state 1) or takes them out (0). RocWarehouseControl: [code, cards, State, NowNumCard, NowNumPutCard].</summary>
		static void update_warehouse_control(Call c)
		{
			int state = c.Int("warehouse_state");
			var indexes = c.Ints("card_index_csv");
			foreach (int i in indexes)
			{
				var card = c.W.Card(i) ?? throw new ApiRefused("no card " + i, StandInServer.FAILED);
				if (state != 0 && (card.Index == c.W.Player.LeaderCardIndex || card.Positions.Any(p => p != 0))) c.Fail("the leader or an ordered card stays");
				card.Put = state;
			}
			if (c.W.NowNumPutCard > c.W.Player.MaxNumPutCard) c.Fail("warehouse full");
			c.Add(ServerClassCode.RocWarehouseControl, indexes, state, c.W.NowNumCard, c.W.NowNumPutCard);
		}

		/// <summary>RocLeaderCard: [code, LeaderCardIndex, NotLeaderCardIndex, team colours].</summary>
		static void set_leader(Call c)
		{
			var card = BaseCard(c);
			int old = c.W.Player.LeaderCardIndex;
			c.W.Player.LeaderCardIndex = card.Index;
			c.Add(ServerClassCode.RocLeaderCard, card.Index, old, TeamColors(c.W));
		}

		/// <summary>RocProtectCard: [code, CardIndex, IsProtected].</summary>
		static void update_protect(Call c)
		{
			var card = BaseCard(c);
			card.Protected = c.Int("is_protected");
			c.Add(ServerClassCode.RocProtectCard, card.Index, card.Protected);
		}

		static void protect_card(Call c) { var card = BaseCard(c); card.Protected = 1; c.Add(ServerClassCode.RocProtectCard, card.Index, 1); }
		static void unprotect_card(Call c) { var card = BaseCard(c); card.Protected = 0; c.Add(ServerClassCode.RocProtectCard, card.Index, 0); }
		#endregion

		#region sell
		/// <summary>The YP a card sells for, by Tm_sale_card_calc [coefficient%, base x7, a skill x7, a level x7] of its rarity
		/// (0-4, 10 ultra star, 15 legend), as the client shows it.</summary>
		static int SalePrice(World w, ulong cardId, int level, int skills)
		{
			var calc = w.Rows("Tm_sale_card_calc").FirstOrDefault();
			if (calc == null) return 0;
			int r = RarityIndex(Rarity(w, cardId));
			return (int)(World.I(calc, 0) / 100.0f * (World.I(calc, 1 + r) + World.I(calc, 15 + r) * level + World.I(calc, 8 + r) * skills));
		}

		/// <summary>RocSellCard: [code, Yp, NowNumCard, CardIndexes].</summary>
		static void sell_card(Call c)
		{
			var indexes = c.Ints("card_index_csv");
			if (indexes.Length == 0) c.Fail("no card");
			int yp = indexes.Sum(i => { var card = c.W.Card(i); return card == null ? 0 : SalePrice(c.W, card.Id, card.Level, card.Skills.Count); });
			c.W.RemoveCards(indexes);
			c.W.Player.Yp += yp;
			c.Add(ServerClassCode.RocSellCard, c.W.Player.Yp, c.W.NowNumCard, indexes);
		}
		#endregion

		#region card mix
		/// <summary>Material cards give exp (exp_standard + a level + a skill of their rarity) x exp_players_coefficient%, for
		/// point_standard of their rarity x point_players_coefficient% YP each.
		/// RocUpgradeCardByCard: [code, [base], TargetCardIndexes, NowNumCard, Yp].</summary>
		static void upgrade_card_by_card(Call c)
		{
			var card = BaseCard(c);
			var targets = c.Ints("target_card_index_csv");
			if (targets.Length == 0 || targets.Contains(card.Index)) c.Fail("bad materials");
			if (card.Level >= card.MaxLevel) c.Fail("level max");
			var materials = targets.Select(i => c.W.Card(i) ?? throw new ApiRefused("no card " + i, StandInServer.FAILED)).ToList();
			int yp = 0, exp = 0;
			foreach (var m in materials)
			{
				int r = RarityIndex(Rarity(c.W, m.Id));
				yp += (int)(Compose(c.W, 26 + r) * (Compose(c.W, 36) / 100.0f));
				exp += (int)((Compose(c.W, r * 3) + Compose(c.W, r * 3 + 1) * m.Level + Compose(c.W, r * 3 + 2) * m.Skills.Count) * (Compose(c.W, 24) / 100.0f));
			}
			if (c.W.Player.Yp < yp) c.Fail("not enough YP");
			c.W.RemoveCards(targets);
			PayYp(c, yp);
			GainExp(c.W, card, exp);
			c.Add(ServerClassCode.RocUpgradeCardByCard, Roc.One(RocCard(c.W, card)), targets, c.W.NowNumCard, c.W.Player.Yp);
		}

		/// <summary>Coach items (their item_value_0: 0 n, 1 r, 2 sr) give exp_standard_coach x exp_coach_coefficient% each, for
		/// point_standard_coach x count x point_coach_coefficient% YP. RocUpgradeCardByCoach: [code, [base], TargetItemIndex, TargetItemCount(left), Yp].</summary>
		static void upgrade_card_by_coach(Call c)
		{
			var card = BaseCard(c);
			var item = c.W.ItemByIndex(c.Int("target_item_index")) ?? throw new ApiRefused("no item", StandInServer.FAILED);
			int count = Math.Max(1, c.Int("target_item_count", 1));
			int grade = Math.Clamp(ItemValue(c.W, item.Id, 4), 0, 2);
			if (card.Level >= card.MaxLevel) c.Fail("level max");
			if (item.Count < count) c.Fail("not enough coaches");
			PayYp(c, (int)(Compose(c.W, 33 + grade) * count * (Compose(c.W, 37) / 100.0f)));
			c.W.UseItem(item.Id, count);
			GainExp(c.W, card, (int)(Compose(c.W, 21 + grade) * (Compose(c.W, 25) / 100.0f)) * count);
			c.Add(ServerClassCode.RocUpgradeCardByCoach, Roc.One(RocCard(c.W, card)), item.Index, item.Count, c.W.Player.Yp);
		}

		/// <summary>The client's CardRarity of a card id (PlayerCard.Rarity): the rarity 0-4; an ultra star (10) by its season_ver
		/// (2 anim 8, 3 sign 7, 5 and 6 event 6, 7 growth 9, else 5); a legend (15) 10, or 11 (s-legend) for season_ver 9.</summary>
		static int CardRarity(World w, ulong id)
		{
			var row = w.PlayerTemplate(id);
			int rarity = row == null ? 0 : World.I(row, 10), ver = row == null ? 0 : World.I(row, 6);
			if (rarity == 10) return ver == 2 ? 8 : ver == 3 ? 7 : ver == 5 || ver == 6 ? 6 : ver == 7 ? 9 : 5;
			if (rarity == 15) return ver == 9 ? 11 : 10;
			return Math.Clamp(rarity, 0, 4);
		}

		/// <summary>Tm_compose_card_calc's max_point_standard_players_* and max_count_manager_players_* of each CardRarity, as
		/// CardMixHelper lists them (n, r, g, s, ss, us, us, us3, us2, us, le, le2).</summary>
		static readonly int[] s_maxUpPrice = { 38, 39, 40, 41, 42, 43, 43, 46, 45, 43, 44, 47 }, s_maxUpItemCount = { 53, 54, 55, 56, 57, 58, 58, 61, 60, 58, 59, 62 };

		/// <summary>The max level after one limit break: +1, up to the card's Tm_players lv_max_evolution (refused there).</summary>
		static int LimitUp(Call c, Card card)
		{
			var row = c.W.PlayerTemplate(card.Id);
			int evoMax = row == null ? card.MaxLevel : World.I(row, 27);
			if (card.MaxLevel >= evoMax) c.Fail("limit broken to the end");
			return card.MaxLevel + 1;
		}

		/// <summary>A card of the same person and rarity breaks the limit, for max_point_standard_players_* x
		/// max_point_players_coefficient% YP (CardMixHelper.GetPriceMaxUpCard).
		/// RocLimitUpgradeByCard: [code, [base], TargetCardIndex, Yp, NowNumCard].</summary>
		static void limit_upgrade_by_card(Call c)
		{
			var card = BaseCard(c);
			var target = BaseCard(c, "target_card_index");
			var a = c.W.PlayerTemplate(card.Id);
			var b = c.W.PlayerTemplate(target.Id);
			if (target.Index == card.Index || a == null || b == null || World.I(a, 2) != World.I(b, 2) || World.I(a, 10) != World.I(b, 10)) c.Fail("not the same player");
			int yp = (int)(Compose(c.W, s_maxUpPrice[CardRarity(c.W, card.Id)]) * (Compose(c.W, 51) / 100.0f));
			if (c.W.Player.Yp < yp) c.Fail("not enough YP");
			int maxLevel = LimitUp(c, card);
			c.W.RemoveCards(new[] { target.Index });
			PayYp(c, yp);
			card.MaxLevel = maxLevel;
			c.Add(ServerClassCode.RocLimitUpgradeByCard, Roc.One(RocCard(c.W, card)), target.Index, c.W.Player.Yp, c.W.NowNumCard);
		}

		/// <summary>Supervisor items of the card's team (Tm_item_use item_value_0 0, item_value_1 the team, 13 for an s-legend) break
		/// the limit: max_count_manager_players_* of them, for max_point_standard_manager_n (le, le2) x that count x
		/// max_point_manager_coefficient% YP (CardMixHelper.GetPriceMaxUpSuperVisor).
		/// RocLimitUpgradeBySv: [code, [base], TargetItemIndex, TargetItemCount, Yp, NowNumItem].</summary>
		static void limit_upgrade_by_sv(Call c)
		{
			var card = BaseCard(c);
			var item = c.W.ItemByIndex(c.Int("target_item_index")) ?? throw new ApiRefused("no item", StandInServer.FAILED);
			int rarity = CardRarity(c.W, card.Id), count = Compose(c.W, s_maxUpItemCount[rarity]);
			int team = rarity == 11 ? 13 : World.I(c.W.PlayerTemplate(card.Id), 8);
			if (ItemValue(c.W, item.Id, 4) != 0 || ItemValue(c.W, item.Id, 5) != team) c.Fail("not a supervisor of the card's team");
			int yp = (int)(Compose(c.W, rarity == 10 ? 49 : rarity == 11 ? 50 : 48) * count * (Compose(c.W, 52) / 100.0f));
			if (c.W.Player.Yp < yp) c.Fail("not enough YP");
			int maxLevel = LimitUp(c, card);
			c.W.UseItem(item.Id, count);
			PayYp(c, yp);
			card.MaxLevel = maxLevel;
			c.Add(ServerClassCode.RocLimitUpgradeBySv, Roc.One(RocCard(c.W, card)), item.Index, item.Count, c.W.Player.Yp, c.W.Items.Count(i => i.Count > 0));
		}

		/// <summary>Special items of the card's team (item_value_0 1) evolve it into its Tm_players evolution_players_template_id:
		/// evolution_count_manager_players_* of them, for evolution_point_standard_players_* x that count x
		/// evolution_point_players_coefficient% YP (CardMixHelper.GetPriceSpecialSuperVisor). The evolved card keeps its level;
		/// its abilities and max level are the new template's (a level adds 1 to each ability).
		/// RocSpecialUpgrade: [code, [evolved], TargetItemIndex, TargetItemCount, Yp, NowNumItem, RemovedCardIndex (the base, which the
		/// evolved card replaces in the client's list; it keeps the index)].</summary>
		static void special_upgrade(Call c)
		{
			var card = BaseCard(c);
			var item = c.W.ItemByIndex(c.Int("target_item_index")) ?? throw new ApiRefused("no item", StandInServer.FAILED);
			var row = c.W.PlayerTemplate(card.Id);
			var evolved = row == null ? null : c.W.PlayerTemplate(World.U(row, 12));
			if (evolved == null) c.Fail("no evolution");
			int r = RarityIndex(Rarity(c.W, card.Id)), count = Compose(c.W, 70 + r);
			if (ItemValue(c.W, item.Id, 4) != 1 || ItemValue(c.W, item.Id, 5) != World.I(row, 8)) c.Fail("not a special item of the card's team");
			int yp = (int)(Compose(c.W, 63 + r) * count * (Compose(c.W, 69) / 100.0f));
			if (c.W.Player.Yp < yp) c.Fail("not enough YP");
			c.W.UseItem(item.Id, count);
			PayYp(c, yp);
			card.Id = World.U(evolved, 0);
			card.MaxLevel = Math.Max(card.Level, World.I(evolved, 26));
			for (int i = 0; i < card.Values.Length; i++) card.Values[i] = World.I(evolved, 28 + i) + card.Level - 1;
			c.Add(ServerClassCode.RocSpecialUpgrade, Roc.One(RocCard(c.W, card)), item.Index, item.Count, c.W.Player.Yp, c.W.Items.Count(i => i.Count > 0), card.Index);
		}
		#endregion

		#region skill mix
		/// <summary>A column of Tm_compose_skill_calc (the costs of skill mix, as SkillMixHelper reckons them).</summary>
		static int SkillCalc(World w, int column) { var row = w.Rows("Tm_compose_skill_calc").FirstOrDefault(); return row == null ? 0 : World.I(row, column); }

		/// <summary>Tm_skill's rank (0 d .. 5 ss) and lv_max of a skill.</summary>
		static int SkillRank(World w, int skillId) { var row = w.Rows("Tm_skill").FirstOrDefault(r => World.I(r, 0) == skillId); return row == null ? 0 : Math.Clamp(World.I(row, 3), 0, 5); }
		static int SkillLevelMax(World w, int skillId) { var row = w.Rows("Tm_skill").FirstOrDefault(r => World.I(r, 0) == skillId); return row == null ? 1 : World.I(row, 7); }

		/// <summary>The YP of a rank's price plus a level's price x levels, each x its coefficient% (SkillMixHelper.GetPriceSkillGrant
		/// from column 0, GetPriceSkillUp from column 14: 6 ranks, the rank coefficient, 6 ranks by level, the level coefficient).</summary>
		static int SkillPrice(World w, int column, int rank, int levels) =>
			(int)(SkillCalc(w, column + rank) * (SkillCalc(w, column + 6) / 100f)) + (int)(SkillCalc(w, column + 7 + rank) * levels * (SkillCalc(w, column + 13) / 100f));

		/// <summary>The material's skill goes to the base card (into skill_index), for the grant price of its rank and level.
		/// RocInheritSkill: [code, NowNumCard, Yp, TargetCardIndex, [base]].</summary>
		static void inherit_skill(Call c)
		{
			var card = BaseCard(c);
			var target = BaseCard(c, "target_card_index");
			var skill = CardSkill(target, c.Int("skill_id"));
			int slot = c.Int("skill_index");
			if (target.Index == card.Index) c.Fail("same card");
			if (slot > card.SkillReleaseCount + 2) c.Fail("skill slot not released");
			int yp = SkillPrice(c.W, 0, SkillRank(c.W, skill.Id), skill.Level - 1);
			if (c.W.Player.Yp < yp) c.Fail("not enough YP");
			c.W.RemoveCards(new[] { target.Index });
			PayYp(c, yp);
			card.Skills.RemoveAll(s => s.Index == slot);
			card.Skills.Add(new Skill { Id = skill.Id, Level = skill.Level, Index = slot });
			c.Add(ServerClassCode.RocInheritSkill, c.W.NowNumCard, c.W.Player.Yp, target.Index, Roc.One(RocCard(c.W, card)));
		}

		static Skill CardSkill(Card card, int skillId) => card.Skills.FirstOrDefault(s => s.Id == skillId) ?? throw new ApiRefused("no skill " + skillId, StandInServer.FAILED);

		/// <summary>A material card with the same skill raises it by that skill's level (up to the skill's lv_max), for the skill-up
		/// price of its rank and the levels. RocUpgradeSkill: [code, [base], TargetCardIndex, NowNumCard, Yp].</summary>
		static void upgrade_skill(Call c)
		{
			var card = BaseCard(c);
			var target = BaseCard(c, "target_card_index");
			var skill = CardSkill(card, c.Int("skill_id"));
			var same = CardSkill(target, skill.Id);
			if (target.Index == card.Index) c.Fail("same card");
			int levels = Math.Min(same.Level, SkillLevelMax(c.W, skill.Id) - skill.Level);
			if (levels <= 0) c.Fail("skill level max");
			int yp = SkillPrice(c.W, 14, SkillRank(c.W, skill.Id), levels - 1);
			if (c.W.Player.Yp < yp) c.Fail("not enough YP");
			c.W.RemoveCards(new[] { target.Index });
			PayYp(c, yp);
			skill.Level += levels;
			c.Add(ServerClassCode.RocUpgradeSkill, Roc.One(RocCard(c.W, card)), target.Index, c.W.NowNumCard, c.W.Player.Yp);
		}

		/// <summary>Skill coach items (Tm_item_use item_value_0: the rank they teach) raise a skill of that rank a level each, for
		/// strength_point_skill_rank_coach_* x strength_point_skill_rank_coach_coefficient% YP each (SkillMixHelper.GetPriceSkillUpByCoach).
		/// RocUpgradeSkillByCoach: [code, [base], TargetItemIndex, NowNumItem, Yp].</summary>
		static void upgrade_skill_by_coach(Call c)
		{
			var card = BaseCard(c);
			var item = c.W.ItemByIndex(c.Int("target_item_index")) ?? throw new ApiRefused("no item", StandInServer.FAILED);
			int count = Math.Max(1, c.Int("item_count", 1));
			var skill = CardSkill(card, c.Int("skill_id"));
			int rank = Math.Clamp(ItemValue(c.W, item.Id, 4), 0, 5);
			if (rank != SkillRank(c.W, skill.Id)) c.Fail("a coach of another rank");
			if (skill.Level + count > SkillLevelMax(c.W, skill.Id)) c.Fail("over the skill's level max");
			int yp = (int)(SkillCalc(c.W, 28 + rank) * (SkillCalc(c.W, 34) / 100f)) * count;
			if (c.W.Player.Yp < yp) c.Fail("not enough YP");
			c.W.UseItem(item.Id, count);
			PayYp(c, yp);
			skill.Level += count;
			c.Add(ServerClassCode.RocUpgradeSkillByCoach, Roc.One(RocCard(c.W, card)), item.Index, item.Count, c.W.Player.Yp);
		}

		/// <summary>Skill frame items open a skill slot of a burst card: Tm_release_skill_frame_calc's release_item_n of them and
		/// release_point_n YP for the n-th (SkillMixHelper.GetSkillExpandUseItemNum, GetPriceSkillExpand).
		/// RocReleaseSkill: [code, TargetCardIndex, Yp, NowNumItem, ReleaseSkillCount].</summary>
		static void exec_release_skill(Call c)
		{
			var card = BaseCard(c);
			var row = c.W.Rows("Tm_release_skill_frame_calc").FirstOrDefault();
			int n = card.SkillReleaseCount;
			if (card.AbExpCount <= 0 || n >= 3 || row == null) c.Fail("no slot to open");
			int yp = World.I(row, 3 + n);
			if (c.W.Player.Yp < yp) c.Fail("not enough YP");
			var item = c.W.UseItem(SkillFrameItemId, World.I(row, n));
			PayYp(c, yp);
			card.SkillReleaseCount++;
			c.Add(ServerClassCode.RocReleaseSkill, card.Index, c.W.Player.Yp, item.Count, card.SkillReleaseCount);
		}
		#endregion

		#region items
		/// <summary>Uses an item for the effect its Tm_item_use row names [id, item_use_type, category, count_max, item_value_0, ...]:
		/// action points +item_value_0 % of the maximum (10, and the mission drink 30), game or owner-versus points +item_value_0
		/// (in hundredths, 11 and 15), the card or warehouse capacity +item_value_0 (12, 13); within count_1day uses a day.
		/// RocUseItem: [code, ItemIndex, ItemCount(left), UseCount(left today)], with RocValueInfo of the value changed.</summary>
		static void use_item(Call c)
		{
			var w = c.W;
			var p = w.Player;
			var item = w.ItemByIndex(c.Int("item_index")) ?? throw new ApiRefused("no item", StandInServer.FAILED);
			var row = w.Rows("Tm_item_use").FirstOrDefault(r => World.I(r, 0) == item.Id);
			int count = Math.Max(1, c.Int("item_count", 1)), value = row == null ? 0 : World.I(row, 4) * count;
			int useType = row == null ? 0 : World.I(row, 1), type, old, now;
			// another kind (a scout ticket, drawn in its scout; a skill slot item, in the skill mix): CMD_ITEM_CHECK
			if (!new[] { 10, 30, 11, 15, 12, 13 }.Contains(useType)) c.Fail("item " + item.Id + " has no effect to use", 0x8091);
			w.UseItem(item.Id, count);
			switch (useType)
			{
				case 10: case 30: type = 5; old = p.ActionPoint; now = p.ActionPoint = Math.Min(p.MaxActionPoint, old + p.MaxActionPoint * value / 100); break;
				case 11: type = 6; old = p.GamePoint; now = p.GamePoint = Math.Min(p.MaxGamePoint, old + value); break;
				case 15: type = 7; old = p.OwnerVsPoint; now = p.OwnerVsPoint = Math.Min(p.MaxOwnerVsPoint, old + value); break;
				case 12: type = 8; old = p.MaxNumCard; now = p.MaxNumCard = Math.Min(300, old + value); break;
				default: type = 9; old = p.MaxNumPutCard; now = p.MaxNumPutCard = old + value; break;	// 13
			}
			c.Add(ServerClassCode.RocValueInfo, type, old, now);
			c.Add(ServerClassCode.RocUseItem, item.Index, item.Count, item.UsesLeft);
		}

		/// <summary>Spends cheer points (Tm_cheer_point_use_item_list: [itemId, use_cheer_point]) for that item's effect: the action
		/// (or game) points filled by its Tm_item_use item_value_0 % of the maximum; CheerPointCount1day uses a day.
		/// RocUseCheerPoint: [code, NowCheerPoint, NowCheerPointUseCount], with RocValueInfo of the point filled.</summary>
		static void use_cheer_point(Call c)
		{
			var w = c.W;
			var p = w.Player;
			int itemId = c.Int("use_item_id");
			var row = w.Rows("Tm_cheer_point_use_item_list").FirstOrDefault(r => World.I(r, 0) == itemId);
			var item = w.Rows("Tm_item_use").FirstOrDefault(r => World.I(r, 0) == itemId);
			if (row == null || item == null) c.Fail("not a cheer item");
			if (p.LastCheerPointUseDay < DayStart(World.Now)) p.NowCheerPointUseCount = 0;
			if (p.NowCheerPointUseCount >= p.CheerPointCount1day) c.Fail("used up today");
			if (p.CheerPoint < World.I(row, 1)) c.Fail("not enough cheer points");
			p.CheerPoint -= World.I(row, 1);
			p.NowCheerPointUseCount++;
			p.LastCheerPointUseDay = World.Now;
			bool game = World.I(item, 1) == 11;
			int old = game ? p.GamePoint : p.ActionPoint, max = game ? p.MaxGamePoint : p.MaxActionPoint;
			int now = Math.Min(max, old + max * World.I(item, 4) / 100);
			if (game) p.GamePoint = now; else p.ActionPoint = now;
			c.Add(ServerClassCode.RocValueInfo, game ? 6 : 5, old, now);
			c.Add(ServerClassCode.RocUseCheerPoint, p.CheerPoint, p.NowCheerPointUseCount);
		}

		/// <summary>The items after a raid or mission (the client asks to refresh its item cache).</summary>
		static void cache_update_player_item(Call c) => AddItemList(c);
		#endregion

		#region present box
		/// <summary>The present_type (PresentBoxData.Mode) that lists a present, by its template id's band as the client's
		/// ResultObjectHelper.ToTemplateIDType reckons it: 1 player card (1000000-), 2 secret scout (200000-), 3 item (1-99999).</summary>
		static int PresentType(ulong templateId) => templateId >= 1000000 ? 1 : templateId >= 200000 ? 2 : templateId >= 100000 ? -1 : 3;

		/// <summary>The presents of a present_type (0: all). RocPresentList: [code, Type, PresentTotalCount, presents].</summary>
		static void get_present_list(Call c)
		{
			int type = c.Int("present_type");
			var list = c.W.Presents.Where(p => type == 0 || PresentType(p.TemplateId) == type).OrderByDescending(p => p.Index).ToList();
			int offset = c.Int("offset"), count = c.Int("count", list.Count);
			c.Add(ServerClassCode.RocPresentList, type, list.Count,
				Roc.List(list.Skip(offset).Take(count <= 0 ? list.Count : count), RocPresentInfo));
		}

		/// <summary>Receives presents: cards join the team, items the item list (what passes the item's count_max is sold for its
		/// sale_value in YP, as the client lets it be received), points the wallet.
		/// RocGainPresentInfo: [code, [RocIndexInfo], [RocCard], [RocItem], [RocValueInfo], [RocPointInfo (YP first)]].</summary>
		static void gain_present_info(Call c)
		{
			var w = c.W;
			var deleted = Roc.Empty;
			var cards = new List<Card>();
			var items = new List<Item>();
			var values = Roc.Empty;
			var pointTypes = new[] { 2, 1, 3, 4 };	// Dialog_PresentBoxAutoSell reads the first as YP
			var before = pointTypes.Select(w.GetPoint).ToArray();
			int sells = 0;	// the sold entries first: Dialog_PresentBoxAutoSell reads the first as the sold item
			foreach (int index in c.Ints("item_index_csv"))
			{
				var p = w.Presents.FirstOrDefault(x => x.Index == index);
				if (p == null) continue;
				int sold = 0;
				if (p.Kind == 0)
				{
					if (w.NowNumCard + p.Count > w.Player.MaxNumCard) continue;
					for (int n = 0; n < p.Count; n++) cards.Add(w.NewCard(p.TemplateId));
				}
				else if (World.IsPoint((int)p.TemplateId))
				{
					int type = (int)p.TemplateId, old = w.GetPoint(type);
					values.Add(Roc.Make(ServerClassCode.RocValueInfo, type, old, w.AddPoint(type, p.Count)));
				}
				else
				{
					int id = (int)p.TemplateId, max = ItemValue(w, id, 3), sale = ItemValue(w, id, 6);
					sold = sale > 0 && max > 0 ? Math.Max(0, (w.Item(id)?.Count ?? 0) + p.Count - max) : 0;
					w.Player.Yp += sold * sale;
					items.Add(w.AddItem(id, p.Count - sold));
				}
				w.Presents.Remove(p);
				// Type 0: received; 2: sold (in part) because the item is at its maximum
				deleted.Insert(sold > 0 ? sells++ : deleted.Count, Roc.Make(ServerClassCode.RocIndexInfo, sold > 0 ? 2 : 0, p.TemplateId, p.Index));
			}
			var totals = Roc.List(Enumerable.Range(0, 4), i => Roc.Make(ServerClassCode.RocPointInfo, pointTypes[i], w.GetPoint(pointTypes[i]), before[i]));
			c.Add(ServerClassCode.RocGainPresentInfo, deleted, RocCards(w, cards), Roc.List(items.Distinct(), RocItem), values, totals);
		}

		/// <summary>Sells card presents for YP. RocSelPresentCard: [code, Yp, SellYp].</summary>
		static void sell_present_card(Call c)
		{
			var w = c.W;
			int yp = 0;
			foreach (int index in c.Ints("present_index_csv"))
			{
				var p = w.Presents.FirstOrDefault(x => x.Index == index && x.Kind == 0);
				if (p == null) c.Fail("not a card present " + index);
				yp += SalePrice(w, p.TemplateId, 1, 0) * p.Count;
				w.Presents.Remove(p);
			}
			w.Player.Yp += yp;
			c.Add(ServerClassCode.RocSelPresentCard, w.Player.Yp, yp);
		}
		#endregion
	}
}
