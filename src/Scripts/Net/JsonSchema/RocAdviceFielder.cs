/*
 * Reads a suggested fielder from a fourteen-slot array and also presents it as an IRocCard, so an
 * advice entry can go where card views are expected. Card members the advice lacks return
 * constants, such as level 1 of 100 and index -1. The stat arrays and the skill helper are built
 * on first read and then cached, so Parse must run before any of them is touched.
 */
using System;

namespace PELDETRO.Net
{
    public class RocAdviceFielder : IMsgPack, IRocAdvicePlayer, IRocCard
    {
        /// <summary>
        /// Tests bit value 1 of SpecialEffect: 3 gives 3 &amp; 1 = 1, so true; 2 gives 2 &amp; 1 =
        /// 0, so false.
        /// </summary>
        public bool IsSpecialEffectProper { get { return (SpecialEffect & 1) > 0; } }

        public int ClassCode { get; protected set; }
        public ulong CardId { get; protected set; }						// カードID				
        public int BatOrder { get; protected set; }						// 打順					
        public int Tech { get; protected set; }							// 技術					
        public int Power { get; protected set; }							// パワー				
        public int Run { get; protected set; }							// 走力					
        public int Mentality { get; protected set; }						// メンタリティ			
        public int Cooperation { get; protected set; }					// コンビ打／協調性		
        public int Condition { get; protected set; }						// コンディション		
        public int AbExpCount { get; protected set; }						// アビリティ爆発回数	
        public int SkillSlot { get; protected set; }						// スキル枠数			
        public RocSkill[] Skills { get; protected set; }					// スキルデータ
        public int Position { get; protected set; }						// ポジション
        public int SpecialEffect { get; protected set; }					// 特種効果

        public void Parse(object[] obj)
        {
            if (obj == null)
            {
                throw new System.ArgumentNullException();
            }
            // Slots 0 to 13 map in order, with the nested skill array in slot 11; a shorter array
            // throws IndexOutOfRangeException.
            ClassCode = Convert.ToInt32(obj[0]);
            CardId = Convert.ToUInt64(obj[1]);
            BatOrder = Convert.ToInt32(obj[2]);
            Tech = Convert.ToInt32(obj[3]);
            Power = Convert.ToInt32(obj[4]);
            Run = Convert.ToInt32(obj[5]);
            Mentality = Convert.ToInt32(obj[6]);
            Cooperation = Convert.ToInt32(obj[7]);
            Condition = Convert.ToInt32(obj[8]);
            AbExpCount = Convert.ToInt32(obj[9]);
            SkillSlot = Convert.ToInt32(obj[10]);
            Skills = MsgPackHelper.ParseArrayList<RocSkill>(obj[11] as object[]);
            Position = Convert.ToInt32(obj[12]);
            SpecialEffect = Convert.ToInt32(obj[13]);
        }

        // IRocCard
        public int CardIndex { get { return -1; } }					// カードインデックス
        public ulong CreatedDatetime { get { return 0; } }			// カード生成日時（UnixTime）
        /// <summary>
        /// PositionId and NumBattingOrder forward the parsed Position and BatOrder; the flags,
        /// level and experience members around them are constants.
        /// </summary>
        public int PositionId { get { return Position; } }			// ポジション
        public int NumBattingOrder { get { return BatOrder; } }		// ラウンド打順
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
        /// Built once from Tech, Power and Run in slots 0 to 2 and Mentality in slot 5, with 0 in
        /// slots 3 and 4; e.g. Tech 50, Power 60, Run 40, Mentality 70 gives {50, 60, 40, 0, 0,
        /// 70}. The array is cached, so a later Parse does not reach it, and writes by a caller
        /// change the cached copy.
        /// </summary>
        public int[] Values { get { return (values ?? (values = new int[] { Tech, Power, Run, 0, 0, Mentality })); } }
        /// <summary>
        /// This and the two arrays below are six zeros, allocated on first read and shared by every
        /// later read.
        /// </summary>
        public int[] ReactionSpeeds { get { return reactionSpeeds ?? (reactionSpeeds = new int[6]); } }
        public int[] AbilityExplosionValues { get { return abilityExplosionValues ?? (abilityExplosionValues = new int[6]); } }              // アビリティ爆発により増減した値
        public int[] AbilityExplosionReactionSpeeds { get { return abilityExplosionReactionSpeeds ?? (abilityExplosionReactionSpeeds = new int[6]); } }   // アビリティ爆発により増減した速度
        /// <summary>
        /// Has no body, so tutorial team edits leave this advice entry unchanged.
        /// </summary>
        public void UpdateFromTutorialTeamEdit(int _PositionId, int _NumBattingOrder, int _IsLocked) { }	// チュートリアルチーム編成時に使用．更新項目をUpdate
        private int[] values;
        private int[] reactionSpeeds;
        private int[] abilityExplosionValues;
        private int[] abilityExplosionReactionSpeeds;

        /// <summary>
        /// Adds the Combination skill ability from PlayerSkill to Cooperation; e.g. Cooperation 30
        /// with GetSkillAbility returning 5 gives 35.
        /// </summary>
        public int Combination { get { return Cooperation + SkillList.GetSkillAbility(SkillAbility.Combination); } }
        /// <summary>
        /// Created from Skills on first use and kept; reading Combination before Parse builds it
        /// from a null Skills array and keeps that instance.
        /// </summary>
        private PlayerSkill SkillList { get { return skillList ?? (skillList = new PlayerSkill(Skills, 0)); } }
        private PlayerSkill skillList;
    }
}
