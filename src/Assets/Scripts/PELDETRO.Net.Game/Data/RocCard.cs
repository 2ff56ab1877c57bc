/*
 * Holds one player card. Parse fills it from a positional object array, and the UpdateFrom
 * overloads later patch a few fields from other responses without parsing again. Position, batting
 * order and lock state are arrays with one entry per set source, and PositionId, NumBattingOrder
 * and IsLocked read and write only the entry at SetSourceIndex. The tutorial methods build a card
 * locally from a Tm_players master row. InitCommon resets identity, state and progress and
 * allocates the arrays, then pitcher or fielder helpers fill Values and ReactionSpeeds from the
 * current or the _max master columns.
 */
using System;
using System.Linq;
using System.Collections.Generic;
namespace PELDETRO.Net
{
    /// <summary>
    /// クラスコード 20 - 選手情報.
    /// </summary>
    public class RocCard : IMsgPack, IRocCard
    {
        /// <summary>
        /// Leaves every property at its default, so the array properties stay null until Parse or a
        /// tutorial builder runs, and the index-based properties need those arrays first.
        /// </summary>
        public RocCard()
        {
        } // コンストラクタ.
        /// <summary>服クラスコード . クラスコードはレスポンスごとに一定のものなので識別用として使われる.</summary>
        public int ClassCode { get; protected set; } // クラスコード
        /// <summary>選手カード識別コード.</summary>
        public ulong CardId { get; protected set; }
        /// <summary>選手カードのインデックス .</summary>
        public int CardIndex { get; protected set; }
        /// <summary>作成日時 .</summary>
        public ulong CreatedDatetime { get; protected set; }
        /// <summary>リーダーかそうでないか .</summary>
        public int IsLeader { get; protected set; }
        /// <summary>事故保護中かどうか .</summary>
        public int IsProtected { get; protected set; }
        /// <summary>倉庫に預けられているかどうか .</summary>
        public int IsPut { get; protected set; }
        /// <summary>レベル .</summary>
        public int Level { get; protected set; }
        /// <summary>最大レベル .</summary>
        public int MaxLevel { get; protected set; }
        /// <summary>現在の経験値 .</summary>
        public int NowExp { get; protected set; }
        /// <summary>次の必要経験値 .</summary>
        public int NextExp { get; protected set; }
        /// <summary>コンディション .</summary>
        public int Condition { get; protected set; }
        /// <summary>各パラメータ.</summary>
        public int[] Values { get; protected set; }
        /// <summary>連携 .</summary>
        public int Cooperation { get; protected set; }
        /// <summary>反射神経 .</summary>
        public int[] ReactionSpeeds { get; protected set; }
        /// <summary>持っているスキル .</summary>
        public RocSkill[] Skills { get; protected set; }
        /// <summary>スキル解放回数 .</summary>
        public int SkillReleaseCount { get; protected set; }
        /// <summary>限界突破回数 .</summary>
        public int AbilityExplosionCount { get; protected set; }
        /// <summary>限界突破による各パラメータ.</summary>
        public int[] AbilityExplosionValues { get; protected set; }
        /// <summary>限界突破による反射神経.</summary>
        public int[] AbilityExplosionReactionSpeeds { get; protected set; }
        /// <summary>特殊演出の番号 .</summary>
        public int SpecialEffectId { get; protected set; }
        /// <summary>ポジションID.</summary>
        public int[] NewPosisionId { get; protected set; }
        /// <summary>打順.</summary>
        public int[] NewNumBattingOrder { get; protected set; }
        /// <summary>ロック状態.</summary>
        public int[] NewIsLocked { get; protected set; }
        /// <summary>
        /// 渡された配列を自分に設定
        /// </summary>
        /// <param name="obj">渡されたローカル配列データ.</param>
        public void Parse(object[] obj)
        {
            // 引数が空なら
            if (obj == null)
            {
                // A null array is rejected at once; a non-null array shorter than 27 slots fails
                // with IndexOutOfRangeException at the first missing index, after the earlier
                // properties are already set.
                throw new System.ArgumentNullException();
            }
            // Slots are read by fixed position, so the sender's field order must match; slots 4, 5
            // and 7 are not read. Convert.ToInt32 turns a null slot into 0 and throws
            // OverflowException for values outside int range.
            this.ClassCode = System.Convert.ToInt32(obj[0]);
            // Convert.ToUInt64 throws OverflowException on a negative value, so the id and the
            // creation time must arrive non-negative.
            this.CardId = System.Convert.ToUInt64(obj[1]);
            this.CardIndex = System.Convert.ToInt32(obj[2]);
            this.CreatedDatetime = System.Convert.ToUInt64(obj[3]);
            this.IsLeader = System.Convert.ToInt32(obj[6]);
            this.IsProtected = System.Convert.ToInt32(obj[8]);
            this.IsPut = System.Convert.ToInt32(obj[9]);
            this.Level = System.Convert.ToInt32(obj[10]);
            this.MaxLevel = System.Convert.ToInt32(obj[11]);
            this.NowExp = System.Convert.ToInt32(obj[12]);
            this.NextExp = System.Convert.ToInt32(obj[13]);
            this.Condition = System.Convert.ToInt32(obj[14]);
            // A nested slot that is not an object[] becomes null through the as cast before it
            // reaches MsgPackHelper.
            this.Values = MsgPackHelper.ParseToPrimitiveArray<int>(obj[15] as object[]);
            this.Cooperation = System.Convert.ToInt32(obj[16]);
            this.ReactionSpeeds = MsgPackHelper.ParseToPrimitiveArray<int>(obj[17] as object[]);
            // Skills are built as RocSkill objects by ParseArrayList, unlike the neighbouring
            // plain int arrays.
            this.Skills = MsgPackHelper.ParseArrayList<RocSkill>(obj[18] as object[]);
            this.SkillReleaseCount = System.Convert.ToInt32(obj[19]);
            this.AbilityExplosionCount = System.Convert.ToInt32(obj[20]);
            this.AbilityExplosionValues = MsgPackHelper.ParseToPrimitiveArray<int>(obj[21] as object[]);
            this.AbilityExplosionReactionSpeeds = MsgPackHelper.ParseToPrimitiveArray<int>(obj[22] as object[]);
            this.SpecialEffectId = System.Convert.ToInt32(obj[23]);
            // These three arrays are indexed by SetSourceIndex through PositionId, NumBattingOrder
            // and IsLocked, so their lengths set the valid range of that index.
            this.NewPosisionId = MsgPackHelper.ParseToPrimitiveArray<int>(obj[24] as object[]);
            this.NewNumBattingOrder = MsgPackHelper.ParseToPrimitiveArray<int>(obj[25] as object[]);
            this.NewIsLocked = MsgPackHelper.ParseToPrimitiveArray<int>(obj[26] as object[]);
        }

        /// <summary>
        /// Touches only the entry at SetSourceIndex; an index outside the array's length throws
        /// IndexOutOfRangeException, and a null array before Parse or InitCommon throws
        /// NullReferenceException.
        /// </summary>
        public int PositionId { get { return this.NewPosisionId[SetSourceIndex]; } set { this.NewPosisionId[SetSourceIndex] = value; } }


        /// <summary>
        /// Same per-set-source access as PositionId, on NewNumBattingOrder.
        /// </summary>
        public int NumBattingOrder { get { return this.NewNumBattingOrder[SetSourceIndex]; } set { this.NewNumBattingOrder[SetSourceIndex] = value; } }


        /// <summary>
        /// Same per-set-source access as PositionId, on NewIsLocked.
        /// </summary>
        public int IsLocked { get { return this.NewIsLocked[SetSourceIndex]; } set { this.NewIsLocked[SetSourceIndex] = value; } }


        /// <summary>
        /// 選手のセットソースの配列番号 .
        /// </summary>
        public int SetSourceIndex { get; set; }

        /// <summary> 選手情報のセットソースデータと同期して派閥編成データを保持する. </summary>
        /// <param name="ro">同期する選手情報のセットソースデータ.</param>
        public void UpdateFrom(RocOrderedCard ro)
        {
            // Copies the three values into the entry chosen by SetSourceIndex, so that index must
            // point at the intended set source before the call; other entries are left as they
            // were.
            PositionId = ro.PositionId;
            NumBattingOrder = ro.NumBattingOrder;
            IsLocked = ro.IsLocked;
        }

        /// <summary> 選手情報のセットソースデータと同期して派閥編成データを保持する. </summary>
        /// <param name="ro">同期する選手情報のセットソースデータ.</param>
        public void UpdateFrom(RocTutorialOrderedCard ro)
        {
            // Same copy as the RocOrderedCard overload, with values taken from the tutorial
            // ordering data.
            PositionId = ro.PositionId;
            NumBattingOrder = ro.NumBattingOrder;
            IsLocked = ro.IsLocked;
        }

        /// <summary> Update is leader icon by leader setting data </summary>
        /// <param name="ro">Leader Setting data.</param>
        public void UpdateFrom(RocLeaderCard ro)
        {
            // Two independent checks: a matching LeaderCardIndex sets 1 and a matching
            // NotLeaderCardIndex sets 0. If both match, the second wins and 0 is left. A card that
            // matches neither keeps its value.
            if (CardIndex == ro.LeaderCardIndex)
            {
                IsLeader = 1;
            }
            if (CardIndex == ro.NotLeaderCardIndex)
            {
                IsLeader = 0;
            }
        }

        /// <summary>
        /// Update is burst protected.
        /// </summary>
        /// <param name="ro">Protect Setting data.</param>
        public void UpdateFrom(RocProtectCard ro)
        {
            if (CardIndex != ro.CardIndex) return; // 他のカードの保護は反映しない
            // The whole value is replaced, so a bit cleared earlier by ClearBurstProtect returns
            // if the incoming value carries it.
            IsProtected = ro.IsProtected;
        }

        /// <summary>
        /// Update is put card.
        /// </summary>
        /// <param name="ro">Warehouse control data.</param>
        public void UpdateFrom(RocWarehouseControl ro)
        {
            if (!ro.ControlCardList.Contains(CardIndex)) return; // 出し入れしたカードだけ
            // Any State other than 1 stores 0, so a value such as 2 counts as not put.
            IsPut = ro.State == 1 ? 1 : 0;
        }

        /// <summary>
        /// Clears the burst protect.
        /// </summary>
        public void ClearBurstProtect()
        {
            // Clears only bit 1 (value 2) and keeps the other bits: 3 becomes 1, 2 becomes 0 and 1
            // stays 1.
            IsProtected = IsProtected & ~0x2;
        } // あたり保護解除
        /// <summary> チュートリアル中の情報を更新：チームビルド時の派閥編成情報 </summary>
        /// <param name="_PositionId">Position Identifier.</param>
        /// <param name="_NumBattingOrder">Number batting order.</param>
        /// <param name="_IsLocked">If set to <c>true</c> is locked.</param>
        public void UpdateFromTutorialTeamEdit(int _PositionId, int _NumBattingOrder, int _IsLocked)
        {
            // Writes through the per-set-source properties, so only the SetSourceIndex entry
            // changes; after InitCommon those arrays have one entry, so the index must be 0 there.
            this.PositionId = _PositionId;
            this.NumBattingOrder = _NumBattingOrder;
            this.IsLocked = _IsLocked;
        }

        /// <summary> チュートリアル中の情報を更新：イベントポイントの獲得 </summary>
        /// <param name="id">ID.</param>
        public void UpdateFromTutorial5_2(ulong id)
        {
            // Does nothing outside the tutorial, so a card parsed from the server is not
            // overwritten with master data.
            if (!YTSApp.SharedInstance.IsTutorial)
            {
                return;
            }
            // Finds the first master row whose players_template_id equals id; Array.Find returns
            // null when none matches, and the card is then left unchanged.
            var param = Array.Find(YTSApp.SharedInstance.ParamManager.GetParam<Tm_players>().items,
                i => i.players_template_id == id);
            if (param == null)
            {
                return;
            }
            // InitCommon must run first, because it allocates the Values and ReactionSpeeds arrays
            // that the helpers below write into.
            this.InitCommon(id, param);

            // main_position 0 takes the pitcher path, which matches InitCommon's 15-entry Values;
            // any other value takes the fielder path with 6 entries. The two size rules must
            // change together or the writes go out of range.
            if (param.main_position == 0)
            {
                this.UpdateValuesPitcher(param);
                this.UpdateReactionSpeedsPitcher(param);
            }
            else
            {
                this.UpdateValuesFielder(param);
                this.UpdateReactionSpeedsFielder(param);
            }
        }

        /// <summary>野手のパラメータ値を更新</summary>
        /// <param name="param">Parameter.</param>
        private void UpdateValuesFielder(Tm_players_list param)
        {
            // Paired columns are averaged with integer division, which drops the fraction:
            // value_00 = 70 and value_01 = 61 give 131 / 2 = 65.
            this.Values[0] = (param.value_00 + param.value_01) / 2;
            this.Values[1] = param.value_02;
            this.Values[2] = (param.value_03 + param.value_04) / 2;
            this.Values[3] = (param.value_05 + param.value_06) / 2;
            this.Values[4] = this.CalcDefVal(param);
            this.Values[5] = param.value_24;
        }

        /// <summary>ポジション毎の守備力を計算して取得</summary>
        /// <returns>The def value.</returns>
        /// <param name="param">Parameter.</param>
        private int CalcDefVal(Tm_players_list param)
        {
            // Each listed position averages value_07 with one position-specific column, and
            // Catcher averages three columns: 60, 50 and 71 give 181 / 3 = 60. A main_position not
            // named in the cases returns 0.
            switch ((CardMainPosition)param.main_position)
            {
                case CardMainPosition.Catcher:
                    return (param.value_07 + param.value_08 + param.value_14) / 3;
                case CardMainPosition.FirstBase:
                    return (param.value_07 + param.value_09) / 2;
                case CardMainPosition.SecondBase:
                    return (param.value_07 + param.value_10) / 2;
                case CardMainPosition.ThirdBase:
                    return (param.value_07 + param.value_11) / 2;
                case CardMainPosition.Shortstop:
                    return (param.value_07 + param.value_12) / 2;
                case CardMainPosition.OutFielder:
                    return (param.value_07 + param.value_13) / 2;
                default:
                    return 0;
            }
        }

        /// <summary>投手のパラメータ値を更新</summary>
        /// <param name="param">Parameter.</param>
        private void UpdateValuesPitcher(Tm_players_list param)
        {
            // Pitchers copy columns directly; from slot 4 on, Values takes the even columns
            // value_06 to value_22, then value_23 and value_24, so value_03 and the odd columns
            // value_05 to value_21 are not read.
            this.Values[0] = param.value_00;
            this.Values[1] = param.value_01;
            this.Values[2] = param.value_02;
            // Slot 3 is the largest of the even columns value_04 to value_22. If value_10 is 80
            // and the rest are lower, Values[3] and Values[6] are both 80.
            this.Values[3] = this.GetBreakingBallVal(param);
            this.Values[4] = param.value_06;
            this.Values[5] = param.value_08;
            this.Values[6] = param.value_10;
            this.Values[7] = param.value_12;
            this.Values[8] = param.value_14;
            this.Values[9] = param.value_16;
            this.Values[10] = param.value_18;
            this.Values[11] = param.value_20;
            this.Values[12] = param.value_22;
            this.Values[13] = param.value_23;
            this.Values[14] = param.value_24;
        }

        /// <summary>変化球の中で一番高い変化球値を算出</summary>
        /// <returns>The breaking ball value.</returns>
        /// <param name="param">Parameter.</param>
        private int GetBreakingBallVal(Tm_players_list param)
        {
            // The list always holds ten entries, so Max never sees an empty sequence.
            List<int> bl = new List<int>();
            bl.Add(param.value_04);
            bl.Add(param.value_06);
            bl.Add(param.value_08);
            bl.Add(param.value_10);
            bl.Add(param.value_12);
            bl.Add(param.value_14);
            bl.Add(param.value_16);
            bl.Add(param.value_18);
            bl.Add(param.value_20);
            bl.Add(param.value_22);
            return bl.Max();
        }

        /// <summary>野手の反射神経を更新</summary>
        /// <param name="param">Parameter.</param>
        private void UpdateReactionSpeedsFielder(Tm_players_list param)
        {
            // Fielders take value_08 to value_13 in order, the same columns CalcDefVal pairs with
            // value_07.
            this.SetReactionSpeeds(param.value_08, param.value_09, param.value_10, param.value_11, param.value_12, param.value_13);
        }

        /// <summary>投手の反射神経を更新</summary>
        /// <param name="param">Parameter.</param>
        private void UpdateReactionSpeedsPitcher(Tm_players_list param)
        {
            // Pitchers fill all six ReactionSpeeds slots with the same value_25.
            this.SetReactionSpeeds(param.value_25, param.value_25, param.value_25, param.value_25, param.value_25, param.value_25);
        }

        /// <summary> チュートリアル中の情報を更新：選手能力育成（２人目に渡される選手カードのみ） </summary>
        /// <param name="id">ID.</param>
        public void UpdateFromTutorial5_4(ulong id)
        {
            // Same guard and lookup as UpdateFromTutorial5_2, but the card is then filled from the
            // _max master columns.
            if (!YTSApp.SharedInstance.IsTutorial)
            {
                return;
            }
            var param = Array.Find(YTSApp.SharedInstance.ParamManager.GetParam<Tm_players>().items,
                i => i.players_template_id == id);
            if (param == null)
            {
                return;
            }
            this.InitCommon(id, param);
            // These overwrite InitCommon's Level 1, NowExp 0 and NextExp 100, so they must stay
            // after it; Level ends equal to MaxLevel, since both come from lv_max.
            this.Level = param.lv_max;
            this.NowExp = 100;
            this.NextExp = 100;

            if (param.main_position == 0)
            {
                this.UpdateToMaxValuesPitcher(param);
                this.UpdateToMaxInitReactionSpeedsPitcher(param);
            }
            else
            {
                this.UpdateToMaxValuesFielder(param);
                this.UpdateToMaxReactionSpeedsFielder(param);
            }
        }

        /// <summary>野手のパラメータ値を更新</summary>
        /// <param name="param">Parameter.</param>
        private void UpdateToMaxValuesFielder(Tm_players_list param)
        {
            // Mirrors UpdateValuesFielder on the _max columns with the same halving: 99 and 98
            // give 197 / 2 = 98.
            this.Values[0] = (param.value_00_max + param.value_01_max) / 2;
            this.Values[1] = param.value_02_max;
            this.Values[2] = (param.value_03_max + param.value_04_max) / 2;
            this.Values[3] = (param.value_05_max + param.value_06_max) / 2;
            this.Values[4] = this.CalcMaxDefVal(param);
            this.Values[5] = param.value_24_max;
        }

        /// <summary>ポジション毎の守備力を計算して取得</summary>
        /// <param name="param">Parameter.</param>
        private int CalcMaxDefVal(Tm_players_list param)
        {
            // Same position table as CalcDefVal on the _max columns; the two switches need to
            // change in step.
            switch ((CardMainPosition)param.main_position)
            {
                case CardMainPosition.Catcher:
                    return (param.value_07_max + param.value_08_max + param.value_14_max) / 3;
                case CardMainPosition.FirstBase:
                    return (param.value_07_max + param.value_09_max) / 2;
                case CardMainPosition.SecondBase:
                    return (param.value_07_max + param.value_10_max) / 2;
                case CardMainPosition.ThirdBase:
                    return (param.value_07_max + param.value_11_max) / 2;
                case CardMainPosition.Shortstop:
                    return (param.value_07_max + param.value_12_max) / 2;
                case CardMainPosition.OutFielder:
                    return (param.value_07_max + param.value_13_max) / 2;
                default:
                    return 0;
            }
        }

        /// <summary>投手のパラメータ値を更新</summary>
        /// <param name="param">Parameter.</param>
        private void UpdateToMaxValuesPitcher(Tm_players_list param)
        {
            this.Values[0] = param.value_00_max;
            this.Values[1] = param.value_01_max;
            this.Values[2] = param.value_02_max;
            // Slot 3 is the largest even _max column from value_04_max to value_22_max, as in the
            // current-value path.
            this.Values[3] = this.GetMaxBreakingBallVal(param);
            this.Values[4] = param.value_06_max;
            this.Values[5] = param.value_08_max;
            this.Values[6] = param.value_10_max;
            this.Values[7] = param.value_12_max;
            this.Values[8] = param.value_14_max;
            this.Values[9] = param.value_16_max;
            this.Values[10] = param.value_18_max;
            this.Values[11] = param.value_20_max;
            this.Values[12] = param.value_22_max;
            this.Values[13] = param.value_23_max;
            this.Values[14] = param.value_24_max;
        }

        /// <summary>変化球の中で一番高い変化球値を算出</summary>
        /// <returns>The breaking ball value.</returns>
        /// <param name="param">Parameter.</param>
        private int GetMaxBreakingBallVal(Tm_players_list param)
        {
            List<int> bl = new List<int>();
            bl.Add(param.value_04_max);
            bl.Add(param.value_06_max);
            bl.Add(param.value_08_max);
            bl.Add(param.value_10_max);
            bl.Add(param.value_12_max);
            bl.Add(param.value_14_max);
            bl.Add(param.value_16_max);
            bl.Add(param.value_18_max);
            bl.Add(param.value_20_max);
            bl.Add(param.value_22_max);
            return bl.Max();
        }

        /// <summary>野手の反射神経を更新</summary>
        /// <param name="param">Parameter.</param>
        private void UpdateToMaxReactionSpeedsFielder(Tm_players_list param)
        {
            // Same column order as the current-value fielder path, value_08_max to value_13_max.
            this.SetReactionSpeeds(param.value_08_max, param.value_09_max, param.value_10_max, param.value_11_max, param.value_12_max, param.value_13_max);
        }

        /// <summary>投手の反射神経を最大値入力</summary>
        /// <param name="param">Parameter.</param>
        private void UpdateToMaxInitReactionSpeedsPitcher(Tm_players_list param)
        {
            // All six slots get value_25_max, as the current-value pitcher path does with
            // value_25.
            this.SetReactionSpeeds(param.value_25_max, param.value_25_max, param.value_25_max, param.value_25_max, param.value_25_max, param.value_25_max);
        }

        /// <summary>反射神経を値毎にセット</summary>
        /// <param name="val_1">1球種目のスピード値.</param>
        /// <param name="val_2">2球種目のスピード値.</param>
        /// <param name="val_3">3球種目のスピード値.</param>
        /// <param name="val_4">4球種目のスピード値.</param>
        /// <param name="val_5">5球種目のスピード値.</param>
        /// <param name="val_6">6球種目のスピード値.</param>
        private void SetReactionSpeeds(int val_1, int val_2, int val_3, int val_4, int val_5, int val_6)
        {
            // Writes six fixed slots, so ReactionSpeeds needs at least six entries. InitCommon
            // allocates exactly six; a shorter array from Parse throws IndexOutOfRangeException.
            this.ReactionSpeeds[0] = val_1;
            this.ReactionSpeeds[1] = val_2;
            this.ReactionSpeeds[2] = val_3;
            this.ReactionSpeeds[3] = val_4;
            this.ReactionSpeeds[4] = val_5;
            this.ReactionSpeeds[5] = val_6;
        }

        /// <summary>カード情報を入力</summary>
        /// <param name="param">Parameter.</param>
        private void InitCommon(ulong id, Tm_players_list param)
        {
            // Replaces the per-set-source arrays with one-entry arrays before the property writes
            // below index them by SetSourceIndex. SpecialEffectId, CreatedDatetime,
            // SkillReleaseCount, the AbilityExplosion fields and SetSourceIndex are not touched.
            this.NewPosisionId = new int[1];
            this.NewNumBattingOrder = new int[1];
            this.NewIsLocked = new int[1];
            this.ClassCode = 0x14; // 20
            this.CardId = id;
            this.CardIndex = -1;
            this.PositionId = 0;
            this.NumBattingOrder = 0;
            this.IsLeader = 0;
            this.IsLocked = 0;
            this.IsProtected = 0;
            this.IsPut = 0;
            this.Level = 1;
            this.MaxLevel = param.lv_max;
            this.NowExp = 0;
            this.NextExp = 100;
            this.Condition = 0;
            this.Cooperation = param.cooperation;
            // Skills becomes an empty array rather than null, so a loop over it runs zero times.
            this.Skills = new RocSkill[0];
            // 15 entries for main_position 0 and 6 otherwise, matching the writes in the pitcher
            // and fielder helpers.
            var _valueSize = (param.main_position == 0) ? 15 : 6;
            this.Values = new int[_valueSize];
            this.ReactionSpeeds = new int[6];
        }
    } // クラス：RocCard [終了]
} // 名前空間：YTS.Net [終了]
