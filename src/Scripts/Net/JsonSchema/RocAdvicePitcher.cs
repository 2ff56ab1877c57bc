/*
 * Reads a suggested pitcher from a nine-slot array and exposes it as an IRocCard, like the fielder
 * advice type but with fewer stats. Card members the advice does not carry return constants, and
 * Values is six zeros rather than built from stats. Arrays and the skill helper are created on
 * first read and cached.
 */
using System;

namespace PELDETRO.Net
{
    public class RocAdvicePitcher : IMsgPack, IRocAdvicePlayer, IRocCard
    {
        /// <summary>
        /// Tests bit value 2 of SpecialEffect: 2 or 3 give true, while 1 gives 1 &amp; 2 = 0, so
        /// false.
        /// </summary>
        public bool IsSpecialEffectBattery { get { return (SpecialEffect & 2) > 0; } }

        public int ClassCode { get; protected set; }
        public ulong CardId { get; protected set; }						// カードID				
        public int Cooperation { get; protected set; }					// コンビ打／協調性		
        public int Condition { get; protected set; }						// コンディション		
        public int AbExpCount { get; protected set; }						// アビリティ爆発回数	
        public int SkillSlot { get; protected set; }						// スキル枠数			
        public RocSkill[] Skills { get; protected set; }					// スキルデータ			
        public int Posision { get; protected set; }						// ポジション			
        public int SpecialEffect { get; protected set; }					// 特種効果

        public void Parse(object[] obj)
        {
            if (obj == null)
            {
                throw new System.ArgumentNullException();
            }
            // Slots 0 to 8 map in order, with the nested skill array in slot 6.
            ClassCode = Convert.ToInt32(obj[0]);
            CardId = Convert.ToUInt64(obj[1]);
            Cooperation = Convert.ToInt32(obj[2]);
            Condition = Convert.ToInt32(obj[3]);
            AbExpCount = Convert.ToInt32(obj[4]);
            SkillSlot = Convert.ToInt32(obj[5]);
            Skills = MsgPackHelper.ParseArrayList<RocSkill>(obj[6] as object[]);
            Posision = Convert.ToInt32(obj[7]);
            SpecialEffect = Convert.ToInt32(obj[8]);
        }

        // IRocCard
        public int CardIndex { get { return -1; } }					// カードインデックス
        public ulong CreatedDatetime { get { return 0; } }			// カード生成日時（UnixTime）
        /// <summary>
        /// Only PositionId comes from parsed data; NumBattingOrder is 0 here, unlike the fielder,
        /// which reports its batting order.
        /// </summary>
        public int PositionId { get { return Posision; } }			// ポジション
        public int NumBattingOrder { get { return 0; } }				// ラウンド打順
        public int IsLeader { get { return 0; } }					// リーダーフラグ
        public int IsLocked { get { return 0; } }					// ロックフラグ
        public int IsProtected { get { return 0; } }					// 保護フラグ
        public int IsPut { get { return 0; } }						// PUTフラグ
        public int Level { get { return 1; } }						// レベル
        public int MaxLevel { get { return 100; } }					// 最大レベル
        public int NowExp { get { return 0; } }						// 現在の経験値
        public int NextExp { get { return 100; } }					// レベルアップまでに必要な経験値
        public int SkillReleaseCount { get { return 0; } }			// スキル解放数
        public int AbilityExplosionCount { get { return 0; } }		// アビリティ爆発回数
        public int SpecialEffectId { get { return 0; } }				// 特殊効果ID
        /// <summary>
        /// Six zeros, allocated on first read and then shared, so writes into it persist across
        /// reads.
        /// </summary>
        public int[] Values { get { return (values ?? (values = new int[6])); } }
        public int[] ReactionSpeeds { get { return reactionSpeeds ?? (reactionSpeeds = new int[6]); } }
        public int[] AbilityExplosionValues { get { return abilityExplosionValues ?? (abilityExplosionValues = new int[6]); } }              // アビリティ爆発により増減した値
        public int[] AbilityExplosionReactionSpeeds { get { return abilityExplosionReactionSpeeds ?? (abilityExplosionReactionSpeeds = new int[6]); } }   // アビリティ爆発により増減した速度
        /// <summary>
        /// Empty body: tutorial team edits do not alter this entry.
        /// </summary>
        public void UpdateFromTutorialTeamEdit(int _PositionId, int _NumBattingOrder, int _IsLocked) { }	// チュートリアルチーム編成時に使用．更新項目をUpdate
        private int[] values;
        private int[] reactionSpeeds;
        private int[] abilityExplosionValues;
        private int[] abilityExplosionReactionSpeeds;

        /// <summary>
        /// Cooperation plus the Combination ability from the cached PlayerSkill, which is built
        /// from Skills at the first call, so Parse must come first.
        /// </summary>
        public int Combination { get { return Cooperation + SkillList.GetSkillAbility(SkillAbility.Combination); } }
        private PlayerSkill SkillList { get { return skillList ?? (skillList = new PlayerSkill(Skills, 0)); } }
        private PlayerSkill skillList;
    }
}
