/*
 * Models one team lineup as a set of owned player cards, each tagged with a slot in the Position
 * enum. Either UpdateFrom overload builds the set, keeping only cards that have a slot, sorting
 * them by slot number and raising the shared change event. Power, cost and rank are summed on
 * demand from that member array, so they reflect the latest update. Two scoring routines rate a
 * batter's fit in the batting order and a pitcher's fit with the catcher, adding points from
 * master parameter tables and capping the sum at the maximum. TeamExtension classifies Position
 * values by numeric range, and the sorting and several table lookups depend on that numbering.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using PELDETRO.Net;

namespace PELDETRO
{
    public class TeamSet
    {
        /// <summary>
        /// Which source a set was built from; ToSourceIndex turns it into its integer value (0, 1
        /// or 2), and cards loaded into the set are stamped with that index.
        /// </summary>
        public enum SetSourceType
        {
            Type1 = 0,
            Type2 = 1,
            Type3 = 2,
        }

        /// <summary>
        /// Slot numbers are relied on elsewhere: TeamExtension tests ranges (1–9 starting fielders,
        /// 10–13 reserves, 14–25 pitchers), members are sorted by this value, and the battery score
        /// subtracts 14 to pick a pitcher table column, so inserting or reordering values changes
        /// all of these.
        /// </summary>
        public enum Position
        {
            /// <summary>守備位置　[未設定]</summary>
            None = 0,
            /// <summary>捕手</summary>
            Catcher = 1,
            /// <summary>一塁手</summary>
            FirstBase = 2,
            /// <summary>二塁手</summary>
            SecondBase = 3,
            /// <summary>三塁手</summary>
            ThirdBase = 4,
            /// <summary>遊撃手</summary>
            Shortstop = 5,
            /// <summary>左翼手</summary>
            LeftFielder = 6,
            /// <summary>中堅手</summary>
            CenterFielder = 7,
            /// <summary>右翼手</summary>
            RightFielder = 8,
            /// <summary>指名打者</summary>
            DH = 9,
            /// <summary>野手控え１</summary>
            FielderReserve1 = 10,
            /// <summary>野手控え２</summary>
            FielderReserve2 = 11,
            /// <summary>野手控え３</summary>
            FielderReserve3 = 12,
            /// <summary>野手控え４</summary>
            FielderReserve4 = 13,
            /// <summary>先発投手１</summary>
            StartingPitcher1 = 14,
            /// <summary>先発投手２</summary>
            StartingPitcher2 = 15,
            /// <summary>先発投手３</summary>
            StartingPitcher3 = 16,
            /// <summary>先発投手４</summary>
            StartingPitcher4 = 17,
            /// <summary>先発投手５</summary>
            StartingPitcher5 = 18,
            /// <summary>中継ぎ投手１</summary>
            ReliefPitcher1 = 19,
            /// <summary>中継ぎ投手２</summary>
            ReliefPitcher2 = 20,
            /// <summary>中継ぎ投手３</summary>
            ReliefPitcher3 = 21,
            /// <summary>中継ぎ投手４</summary>
            ReliefPitcher4 = 22,
            /// <summary>中継ぎ投手５</summary>
            ReliefPitcher5 = 23,
            /// <summary>抑え投手</summary>
            SetupPitcher = 24,
            /// <summary>クローザー</summary>
            Closer = 25,
        }

        /// <summary>
        /// Slot counts excluding None: 25 in all, 13 fielder slots (Catcher through
        /// FielderReserve4) and 9 batting slots (Catcher through DH).
        /// </summary>
        public const int POSITION_LENGTH = 25;
        public const int POSITION_FIELDER_LENGTH = 13;
        public const int BATTING_ORDER_LENGTH = 9;

        /// <summary>
        /// Bounds for the two analyze scores; the scoring methods cap their sums at these maximums.
        /// </summary>
        public const int BATTING_ORDER_ANALYZE_VALUE_MAX = 100;
        public const int BATTING_ORDER_ANALYZE_VALUE_MIN = 0;
        public const int BATTERY_ANALYZE_VALUE_MAX = 100;
        public const int BATTERY_ANALYZE_VALUE_MIN = 0;

        /// <summary>
        /// Fixed at construction, before the first UpdateFrom, because UpdateFrom reads it to stamp
        /// cards and to pick the team color.
        /// </summary>
        public readonly SetSourceType NowSetSourceType;

        /// <summary>
        /// Static, so subscribers hear about changes from every TeamSet and must use the argument
        /// to tell which set changed.
        /// </summary>
        public static event Action<TeamSet> DidChangeEvent;

        /// <summary>
        /// Holds only cards whose Position is not None, sorted by Position number; each UpdateFrom
        /// replaces the whole array rather than editing it.
        /// </summary>
        private OwnPlayerCard[] m_memberList;
        public OwnPlayerCard[] MemberList
        {
            get { return m_memberList; }
        }

        /// <summary>
        /// The nine starting fielder slots (Catcher to DH) ordered by each card's BattingOrder, so
        /// index 0 is the leadoff batter; a fresh array is built on every read, and the batting
        /// order score indexes into it.
        /// </summary>
        public OwnPlayerCard[] BattingOrderList
        {
            get
            {
                return MemberList.Where(i => i.Position.IsStartingFielder()).OrderBy(i => i.BattingOrder).ToArray();
            }
        }

        /// <summary>
        /// Recomputed from the member array on each read; fielder slots 1–13 and pitcher slots
        /// 14–25 do not overlap, so each member counts once.
        /// </summary>
        public int TotalPower
        {
            get { return FielderPower + PitcherPower; }
        }

        /// <summary>
        /// Includes reserves as well as starters, since IsFielder covers slots 1 to 13.
        /// </summary>
        public int FielderPower
        {
            get
            {
                int powerTotal = 0;
                foreach (var c in Array.FindAll(MemberList, i => i.Position.IsFielder()))
                {
                    powerTotal += c.TotalPower;
                }
                return powerTotal;
            }
        }

        public int PitcherPower
        {
            get
            {
                int powerTotal = 0;
                foreach (var c in Array.FindAll(MemberList, i => i.Position.IsPitcher()))
                {
                    powerTotal += c.TotalPower;
                }
                return powerTotal;
            }
        }

        /// <summary>
        /// Compared against the user's limit in IsValidCost.
        /// </summary>
        public int TotalCost
        {
            get { return FielderCost + PitcherCost; } 
        }

        public int FielderCost
        {
            get
            {
                int costTotal = 0;
                foreach (var c in Array.FindAll(MemberList, i => i.Position.IsFielder()))
                {
                    costTotal += c.Cost;
                }
                return costTotal;
            }
        }

        public int PitcherCost
        {
            get
            {
                int costTotal = 0;
                foreach (var c in Array.FindAll(MemberList, i => i.Position.IsPitcher()))
                {
                    costTotal += c.Cost;
                }
                return costTotal;
            }
        }

        /// <summary>
        /// Only the CardList update assigns this; building from RocCard cards leaves it unchanged.
        /// </summary>
        public TeamColor Color { get; private set; }

        /// <summary>
        /// While true, both UpdateFrom overloads return at once: members, color and source stamps
        /// stay as they are and no change event fires. The getter is private, so only this class
        /// reads the flag.
        /// </summary>
        public bool IsIgnoreUpdate { private get; set; }

        /// <summary>
        /// Chains to the private constructor first so IsIgnoreUpdate is false and the initial
        /// UpdateFrom is not skipped.
        /// </summary>
        public TeamSet(CardList cardList, SetSourceType sourceType):this()
        {
            // set setSourceType
            NowSetSourceType = sourceType;
            // card list
            UpdateFrom(cardList);
        }

        public TeamSet(RocCard[] cardArray, SetSourceType sourceType):this()
        {
            // set setSourceType
            NowSetSourceType = sourceType;
            // card list
            UpdateFrom(cardArray);
        }

        private TeamSet()
        {
            IsIgnoreUpdate = false;
        }

        /// <summary>
        /// Sums one ability over members chosen by card type, not by slot, so a pitcher-type card
        /// placed in a fielder slot is counted only when isTypePitcher is true.
        /// </summary>
        public int GetAbilityPower(PlayerAbility a, bool isTypePitcher)
        {
            int point = 0;
            OwnPlayerCard[] cardList;
            if (isTypePitcher)
            {
                cardList = Array.FindAll(MemberList, i => i.IsTypePitcher);
            }
            else 
            {
                cardList = Array.FindAll(MemberList, i => i.IsTypeFielder);
            }
            foreach (var card in cardList)
            {
                point += card.GetAbility(a);
            }
            return point;
        }

        public PlayerAbilityRank GetRankTotal()
        {
            return GetRankTotal(TotalPower);
        }

        /// <summary>
        /// Walks the team rank table in stored order and returns the rank of the first row whose
        /// maximum_value exceeds the power, so rows must be ascending. Example: with maximums 100
        /// and 200, a power of 150 fails the first row and returns the second row's rank; a power
        /// at or above every maximum falls through to S9.
        /// </summary>
        public static PlayerAbilityRank GetRankTotal(int totalPower)
        {
            var power = totalPower;
            var list = YTSApp.SharedInstance.ParamManager.GetParam<Tm_rank_table_team_common>().items;
            for (int i = 0; i < list.Length; i++)
            {
                if (power < list[i].maximum_value)
                {
                    return (PlayerAbilityRank)list[i].rank_table_id;
                }
            }

            return PlayerAbilityRank.S9;
        }

        /// <summary>
        /// A cost exactly equal to the user's MaxTeamCost still passes.
        /// </summary>
        public bool IsValidCost()
        {
            return TotalCost <= YTSApp.SharedInstance.MyUser.Info.Static.MaxTeamCost;
        }

        /// <summary>
        /// Adds to the static check a rule that every member carries this set's source index, which
        /// UpdateFrom stamps; a card later restamped by another set's update makes this set fail.
        /// </summary>
        public bool IsValidRegular()
        {
            if (!IsValidRegular(MemberList))
            {
                return false;
            }

            var srcIndex = NowSetSourceType.ToSourceIndex();
            var array = MemberList.Where(i => i.SetSourceIndex != srcIndex);
            if (array.Count() > 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Fails if two members share a PersonalID or if any member is in the warehouse; an empty
        /// array passes.
        /// </summary>
        public static bool IsValidRegular(OwnPlayerCard[] memberList)
        {
            // 同じ選手が重複していないか確認
            var duplicateIdList = GetSamePersonalIDPlayerList(memberList);
            if (duplicateIdList.Length > 0)
            {
                return false;
            }

            // 倉庫にいる選手を除外
            if (memberList.Any(i => i.IsInWareHouse))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Cross-joins the array with itself and keeps each card that shares a PersonalID with a
        /// card of another Index. A card is listed once per matching partner, so three cards with
        /// one ID yield six entries; callers only test for a non-empty result.
        /// </summary>
        public static OwnPlayerCard[] GetSamePersonalIDPlayerList(OwnPlayerCard[] memberList)
        {
            var result = from i in memberList
                from j in memberList
                where i.Index != j.Index && i.PersonalID == j.PersonalID
                select i;
            return result.ToArray();
        }

        public int GetBattingOrderAnalyzeValue(int orderNum)
        {
            return GetBattingOrderAnalyzeValue(BattingOrderList, orderNum);
        }

        /// <summary>
        /// orderNum is a zero-based batting position 0–8 and playerList must hold nine batters in
        /// order, since the per-order columns and the neighbor wrap both assume nine. Five parts
        /// are added (season, proper, strongest ability, condition, neighboring batters); a
        /// batting-order boost in the player's special effect then overrides the sum with the
        /// maximum, and the result is capped at 100.
        /// </summary>
        public static int GetBattingOrderAnalyzeValue(OwnPlayerCard[] playerList, int orderNum)
        {
            var player = playerList[orderNum];

            int point = 0;
            int result = 0;
            var param = YTSApp.SharedInstance.ParamManager.GetParam<Tm_batting_analyze_0>();

            //----------------------------------------
            // 出場年による得点
            {
                var table = param.items[0];
                // Only a card whose year and season both match the table's current values earns
                // the now points; any other card earns old.
                point = (player.CardYear == table.players_year && player.SeasonID == table.season_id) ? table.now : table.old;
                result += point;
            }

            //----------------------------------------
            // カードプロパーによる得点
            {
                // Finds the row for the player's proper and takes the column for this order, e.g.
                // orderNum 3 reads batting_4.
                var table = Array.Find(YTSApp.SharedInstance.ParamManager.GetParam<Tm_batting_analyze_1>().items, (i) =>
                {
                    return i.proper == player.Proper;
                });
                point = new int[] { table.batting_1, table.batting_2, table.batting_3, table.batting_4, table.batting_5, table.batting_6, table.batting_7, table.batting_8, table.batting_9 }[orderNum];
                result += point;
            }

            //----------------------------------------
            // 選手能力による得点
            {
                int[] powerArray = {
                    (int)PlayerAbility.FielderBatSkill,
                    (int)PlayerAbility.FielderBatPower,
                    (int)PlayerAbility.FielderRun,
                    (int)PlayerAbility.FielderThrow
                };
                // Takes the highest of batting skill, power, running and throwing.
                int powerMax = powerArray.Max(a =>
                {
                    return player.GetAbility((PlayerAbility)a);
                });
                // FindIndex returns the first match, so on a tie the earlier ability in this array
                // wins; its position 0–3 is the parameter_id looked up next.
                int id = Array.FindIndex(powerArray, a =>
                {
                    return player.GetAbility((PlayerAbility)a) == powerMax;
                });
                var table = Array.Find(YTSApp.SharedInstance.ParamManager.GetParam<Tm_batting_analyze_2>().items, (i) =>
                {
                    return i.parameter_id == id;
                });
                point = new int[] { table.batting_1, table.batting_2, table.batting_3, table.batting_4, table.batting_5, table.batting_6, table.batting_7, table.batting_8, table.batting_9 }[orderNum];
                result += point;
            }

            //----------------------------------------
            // 選手調子による得点
            {
                var table = YTSApp.SharedInstance.ParamManager.GetParam<Tm_batting_analyze_3>().items[0];
                // Condition is used directly as an index into the six columns condition_0 to
                // condition_5.
                point = new int[] { table.condition_0, table.condition_1, table.condition_2, table.condition_3, table.condition_4, table.condition_5 }[(int)player.Condition];
                result += point;
            }

            //----------------------------------------
            // 前後の打者による得点
            {
                var items = YTSApp.SharedInstance.ParamManager.GetParam<Tm_batting_analyze_4>().items;

                // 前の打者
                int prevIndex = orderNum == 0 ? 8 : orderNum - 1;
                // The previous batter wraps, so the leadoff's previous is the ninth batter (index
                // 8). Legend-rarity players read the le_ columns; each column is taken across all
                // rows, giving one weight per criterion in row order.
                result += GetBattingOrderAnalyzeValueFromForwardBack(player, playerList[prevIndex], player.RarityRaw == CardRarityRaw.Legend ? items.Select(i => i.le_front).ToArray() : items.Select(i => i.front).ToArray());

                // 後の打者
                int nextIndex = orderNum == 8 ? 0 : orderNum + 1;
                // Likewise the ninth batter's next is the leadoff (index 0).
                result += GetBattingOrderAnalyzeValueFromForwardBack(player, playerList[nextIndex], player.RarityRaw == CardRarityRaw.Legend ? items.Select(i => i.le_back).ToArray() : items.Select(i => i.back).ToArray());
            }

            //----------------------------------------
            // スペシャルエフェクトによる得点
            if (player.IsEnableSpecialEffect && player.SpecialEffect.IsBoost(SpecialEffect.EffectType.BattingOrder))
            {
                // A boost replaces the whole sum rather than adding to it.
                result = BATTING_ORDER_ANALYZE_VALUE_MAX;
            }

            // 調整
            result = Math.Min(result, BATTING_ORDER_ANALYZE_VALUE_MAX);

            return result;
        }

        /// <summary>
        /// data holds five weights in fixed order: home town, official team, birth year, growth,
        /// birth month. Each attribute equal between the two players adds its weight, e.g. same
        /// home town and birth month gives data[0] + data[4].
        /// </summary>
        static int GetBattingOrderAnalyzeValueFromForwardBack(OwnPlayerCard player1, OwnPlayerCard player2, int[] data)
        {
            int result = 0;

            if (player1.HomeTownID == player2.HomeTownID)
            {
                result += data[0];
            }
            if (player1.OfficialTeam == player2.OfficialTeam)
            {
                result += data[1];
            }
            if (player1.BirthYear == player2.BirthYear)
            {
                result += data[2];
            }
            if (player1.Growth == player2.Growth)
            {
                result += data[3];
            }
            if (player1.BirthMonth == player2.BirthMonth)
            {
                result += data[4];
            }

            return result;
        }

        /// <summary>
        /// Pairs the pitcher with the member in the Catcher slot; Array.Find gives null when no
        /// member holds that slot.
        /// </summary>
        public int GetBatteryAnalyzeValue(OwnPlayerCard pitcher)
        {
            var catcher = Array.Find(MemberList, i => i.Position == Position.Catcher);
            return GetBatteryAnalyzeValue(pitcher, catcher);
        }

        /// <summary>
        /// pos lets a caller score the pitcher for a slot other than the one it currently holds.
        /// </summary>
        public int GetBatteryAnalyzeValue(OwnPlayerCard pitcher, Position pos)
        {
            var catcher = Array.Find(MemberList, i => i.Position == Position.Catcher);
            return GetBatteryAnalyzeValue(pitcher, catcher, pos);
        }

        /// <summary>
        /// Scores the pitcher for the slot it currently holds.
        /// </summary>
        public static int GetBatteryAnalyzeValue(OwnPlayerCard pitcher, OwnPlayerCard catcher)
        {
            return GetBatteryAnalyzeValue(pitcher, catcher, pitcher.Position);
        }

        /// <summary>
        /// Adds season, proper for the pitching slot, condition and catcher affinity points; a
        /// battery boost in the pitcher's special effect replaces the sum with the maximum, and the
        /// result is capped at 100.
        /// </summary>
        public static int GetBatteryAnalyzeValue(OwnPlayerCard pitcher, OwnPlayerCard catcher, Position pos)
        {
            int point = 0;
            int result = 0;
            var param = YTSApp.SharedInstance.ParamManager.GetParam<Tm_pitching_analyze_0>();

            //----------------------------------------
            // 出場年による得点
            {
                var table = param.items[0];
                point = (pitcher.CardYear == table.players_year && pitcher.SeasonID == table.season_id) ? table.now : table.old;
                result += point;
            }

            //----------------------------------------
            // カードプロパーによる得点
            {
                // Pitcher slots 14–25 map to columns 0–11 by subtracting 14, e.g. StartingPitcher3
                // (16) reads pitching_3 and Closer (25) reads pitching_12; None is sent to column
                // 0.
                int day = (int)pos - 14;
                if ((int)pos == 0)
                {
                    day = 0;
                }

                var table = Array.Find(YTSApp.SharedInstance.ParamManager.GetParam<Tm_pitching_analyze_1>().items, (i) =>
                {
                    return i.proper == pitcher.Proper;
                });

                point = new int[] { table.pitching_1, table.pitching_2, table.pitching_3, table.pitching_4, table.pitching_5, table.pitching_6, table.pitching_7, table.pitching_8, table.pitching_9, table.pitching_10, table.pitching_11, table.pitching_12 }[day];
                result += point;
            }

            //----------------------------------------
            // 選手調子による得点
            {
                var table = YTSApp.SharedInstance.ParamManager.GetParam<Tm_pitching_analyze_2>().items[0];
                point = new int[] { table.condition_0, table.condition_1, table.condition_2, table.condition_3, table.condition_4, table.condition_5 }[(int)pitcher.Condition];
                result += point;
            }

            //----------------------------------------
            // 捕手による得点
            {
                var items = YTSApp.SharedInstance.ParamManager.GetParam<Tm_pitching_analyze_3>().items;
                // Legend-rarity pitchers read the le column and others the usually column, one
                // weight per row in row order as in the batting score.
                result += GetBatteryAnalizeValueFromCatcher(pitcher, catcher, pitcher.RarityRaw == CardRarityRaw.Legend ? items.Select(i => i.le).ToArray() : items.Select(i => i.usually).ToArray());
            }

            //----------------------------------------
            // スペシャルエフェクトによる得点
            if (pitcher.IsEnableSpecialEffect && pitcher.SpecialEffect.IsBoost(SpecialEffect.EffectType.Battery))
            {
                result = BATTERY_ANALYZE_VALUE_MAX;
            }

            // 調整
            result = Math.Min(result, BATTERY_ANALYZE_VALUE_MAX);

            return result;
        }

        /// <summary>
        /// Same five criteria and weight order as the batting neighbor check, applied between
        /// pitcher and catcher.
        /// </summary>
        static int GetBatteryAnalizeValueFromCatcher(OwnPlayerCard pitcher, OwnPlayerCard catcher, int[] data)
        {
            int result = 0;

            if (pitcher.HomeTownID == catcher.HomeTownID)
            {
                result += data[0];
            }
            if (pitcher.OfficialTeam == catcher.OfficialTeam)
            {
                result += data[1];
            }
            if (pitcher.BirthYear == catcher.BirthYear)
            {
                result += data[2];
            }
            if (pitcher.Growth == catcher.Growth)
            {
                result += data[3];
            }
            if (pitcher.BirthMonth == catcher.BirthMonth)
            {
                result += data[4];
            }

            return result;
        }

        /// <summary>
        /// Stamps every card in the list with this set's source index, including cards without a
        /// slot, so the caller's card objects are changed; then rebuilds members, takes the color
        /// for this source type and fires the change event.
        /// </summary>
        public void UpdateFrom(CardList cardList)
        {
            if (IsIgnoreUpdate)
            {
                return;
            }

            // source index setting
            int sourceIndex = NowSetSourceType.ToSourceIndex();
            foreach (var card in cardList.List)
            {
                card.SetSourceIndex = sourceIndex;
            }

            // update
            m_memberList = cardList.List
                .Where(c => c.Position.IsRegular())
                .OrderBy(c => (int)c.Position).ToArray();

            Color = cardList.GetTeamColor(NowSetSourceType);

            SendChangeEvent();
        }

        /// <summary>
        /// Wraps each raw card in a new OwnPlayerCard, so no outside card object is stamped; unlike
        /// the CardList path, the color is not updated.
        /// </summary>
        public void UpdateFrom(RocCard[] cardArray)
        {
            if (IsIgnoreUpdate)
            {
                return;
            }

            var list = new List<OwnPlayerCard>();
            foreach (var card in cardArray)
            {
                list.Add(new OwnPlayerCard(card));
            }

            // source index setting
            int sourceIndex = NowSetSourceType.ToSourceIndex();
            foreach (var card in list)
            {
                card.SetSourceIndex = sourceIndex;
            }

            // update
            m_memberList = list
                .Where(c => c.Position.IsRegular())
                .OrderBy(c => (int)c.Position).ToArray();

            SendChangeEvent();
        }

        /// <summary>
        /// Skips raising when no handler is subscribed.
        /// </summary>
        private void SendChangeEvent()
        {
            if (DidChangeEvent != null)
            {
                DidChangeEvent(this);
            }
        }
    }

    /// <summary>
    /// Classifies slots by numeric ranges of Position, so each test depends on the enum's order.
    /// </summary>
    public static class TeamExtension
    {
        /// <summary>
        /// 守備位置の正規性(未設定かを判定)
        /// </summary>
        public static bool IsRegular(this TeamSet.Position pos)
        {
            return TeamSet.Position.None != pos;
        }

        /// <summary>
        /// 野手スタメン
        /// </summary>
        public static bool IsStartingFielder(this TeamSet.Position pos)
        {
            return TeamSet.Position.Catcher <= pos && pos <= TeamSet.Position.DH;
        }

        /// <summary>
        /// 投手
        /// </summary>
        public static bool IsPitcher(this TeamSet.Position pos)
        {
            return TeamSet.Position.StartingPitcher1 <= pos && pos <= TeamSet.Position.Closer;
        }

        /// <summary>
        /// 野手(スタメン＋控え)
        /// </summary>
        public static bool IsFielder(this TeamSet.Position pos)
        {
            return IsStartingFielder(pos) || IsFielderReserve(pos);
        }

        /// <summary>
        /// 野手の予備選手
        /// </summary>
        public static bool IsFielderReserve(this TeamSet.Position pos)
        {
            return TeamSet.Position.FielderReserve1 <= pos && pos <= TeamSet.Position.FielderReserve4;
        }

        /// <summary>
        /// 外野手
        /// </summary>
        public static bool IsOutFielder(this TeamSet.Position pos)
        {
            return TeamSet.Position.LeftFielder <= pos && pos <= TeamSet.Position.RightFielder;
        }

        /// <summary>
        /// 先発投手
        /// </summary>
        public static bool IsStartingPitcher(this TeamSet.Position pos)
        {
            return TeamSet.Position.StartingPitcher1 <= pos && pos <= TeamSet.Position.StartingPitcher5;
        }

        /// <summary>
        /// 中継ぎ投手
        /// </summary>
        public static bool IsReliefPitcher(this TeamSet.Position pos)
        {
            return TeamSet.Position.ReliefPitcher1 <= pos && pos <= TeamSet.Position.ReliefPitcher5;
        }

        /// <summary>
        /// セットアッパー投手
        /// </summary>
        public static bool IsSetupPitcher(this TeamSet.Position pos)
        {
            return TeamSet.Position.SetupPitcher == pos;
        }

        /// <summary>
        ///  クローザー
        /// </summary>
        public static bool IsCloser(this TeamSet.Position pos)
        {
            return TeamSet.Position.Closer == pos;
        }

        /// <summary>
        /// 未設定
        /// </summary>
        public static bool IsNone(this TeamSet.Position pos)
        {
            return TeamSet.Position.None == pos;
        }

        /// <summary>
        /// 守備位置選手が変更可能なら true
        /// </summary>
        public static bool IsValidChange(this TeamSet.Position pos, OwnPlayerCard card)
        {
            // None can always be assigned, which lets a slot be cleared.
            if (pos.IsNone())
            {
                return true;
            }

            // Pitcher slots need a pitcher-type card whose proper, read as a ProperPitcher,
            // accepts the slot.
            if (pos.IsPitcher())
            {
                return card.IsTypePitcher && ((ProperPitcher)card.Proper).IsValidChange(pos);
            }

            // Infield slots need a reaction velocity of at least 200 at that position; all three
            // outfield slots share the OutFielder rating.
            if (pos == TeamSet.Position.Catcher)
            {
                return 200 <= card.GetReactionVelocity(CardMainPosition.Catcher);
            }
            else if (pos == TeamSet.Position.FirstBase)
            {
                return 200 <= card.GetReactionVelocity(CardMainPosition.FirstBase);
            }
            else if (pos == TeamSet.Position.SecondBase)
            {
                return 200 <= card.GetReactionVelocity(CardMainPosition.SecondBase);
            }
            else if (pos == TeamSet.Position.ThirdBase)
            {
                return 200 <= card.GetReactionVelocity(CardMainPosition.ThirdBase);
            }
            else if (pos == TeamSet.Position.Shortstop)
            {
                return 200 <= card.GetReactionVelocity(CardMainPosition.Shortstop);
            }
            else if (pos.IsOutFielder())
            {
                return 200 <= card.GetReactionVelocity(CardMainPosition.OutFielder);
            }
            else
            {
                // DH and the reserve slots accept any card whose main position is not pitcher.
                return card.MainPosition != CardMainPosition.Pitcher;
            }
        }

        /// <summary>
        /// ソースインデックスへ変換
        /// </summary>
        public static int ToSourceIndex(this TeamSet.SetSourceType type)
        {
            // Returns the enum's underlying value, the number cards carry in SetSourceIndex.
            return (int)type;
        }

        /// <summary>
        /// 文字列に変換
        /// </summary>
        public static string ToShortStr(this TeamSet.Position pos)
        {
            // None gives an empty string and the four reserve slots share one key; every pitcher
            // slot matches one of the four roles, so only Catcher through DH reach the last line.
            if (pos.IsNone())
            {
                return string.Empty;
            }
            else if (pos.IsFielderReserve())
            {
                return Localization.instance["PLAYER_POS_F_RESERVE"];
            }
            else if (pos.IsPitcher())
            {
                if (pos.IsStartingPitcher())
                {
                    return Localization.instance["PLAYER_POS_P_0"];
                }
                else if (pos.IsReliefPitcher())
                {
                    return Localization.instance["PLAYER_POS_P_1"];
                }
                else if (pos.IsSetupPitcher())
                {
                    return Localization.instance["PLAYER_POS_P_2"];
                }
                else if (pos.IsCloser())
                {
                    return Localization.instance["PLAYER_POS_P_3"];
                }
            }
            // Builds the key from the slot number, e.g. Shortstop becomes PLAYER_POS_5.
            return Localization.instance["PLAYER_POS_" + (int)pos];
        }
    }
}
