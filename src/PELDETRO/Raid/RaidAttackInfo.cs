/*
 * Builds a read-only result of one raid attack from the server's attack record and the raid's
 * info. The maximum rival points come from the RaidInfo, and everything else comes from the
 * record. Defeat and reward flags are derived from those values when read.
 */
using System;

using PELDETRO.Net;

namespace PELDETRO.Raid
{
    public class RaidAttackInfo
    {
        public RaidAttackInfo(RocRaidAttackInfo ro, RaidInfo info)
        {
            AttackDamage = ro.AttackDamage;
            RivalPointMax = info.RivalPointMax;
            RivalPointNow = ro.RivalPointNow;
            ContributionPoint = ro.ContributionPoint;
            NowEpSp = ro.NowEpSp;
            EpSp = ro.EpSp;
            BonusEpSp = ro.BonusEpSp;
            // Any positive IsBonus value from the record counts as a bonus.
            IsBonus = ro.IsBonus > 0;
            // The template ID is cast to UInt32 for the event check, so a negative value wraps to
            // a large unsigned number.
            IsEvent = RaidHelper.CheckIsEventRaid((UInt32)info.RaidTemplateID);
            PointBonusItemID = (int)ro.RaidSpId;
            ContributionBonusItemID = (int)ro.RaidContributionId;
        }

        // 今回の攻撃で与えたダメージ
        public int AttackDamage { get; private set; }

        // レイドの討伐ポイント最大値
        public int RivalPointMax { get; private set; }

        // レイドの討伐ポイント現在値
        public int RivalPointNow { get; private set; }

        // 貢献度ポイントの合計
        public int ContributionPoint { get; private set; }

        // プレイヤーの現在のEP/SP
        public int NowEpSp { get; private set; }

        // 獲得したEP/SP
        public int EpSp { get; private set; }

        // ボーナスで獲得したEP/SP
        public int BonusEpSp { get; private set; }

        // ボーナスが付いたか
        public bool IsBonus { get; private set; }

        public bool IsEvent { get; private set; }


        /// <summary>
        /// レイド討伐済みチェック
        /// </summary>
        public bool IsEliminate
        {
            get
            {
                // Rival points at zero or below mean the raid is defeated.
                return RivalPointNow <= 0;
            }
        }


        /// <summary>
        /// 討伐ポイント報酬 アイテムID
        /// </summary>
        public int PointBonusItemID { get; private set; }

        /// <summary>
        /// 討伐ポイント報酬 報酬フラグ
        /// </summary>
        public bool IsPointBonus
        {
            // An item ID of 0 or below means no point reward.
            get { return 0 < PointBonusItemID; }
        }

        /// <summary>
        /// 貢献度報酬 アイテムID
        /// </summary>
        public int ContributionBonusItemID { get; private set; }

        /// <summary>
        /// 貢献度報酬 報酬フラグ
        /// </summary>
        public bool IsContributionBonus
        {
            // Follows the same rule as IsPointBonus: only a positive item ID means a contribution
            // reward.
            get { return 0 < ContributionBonusItemID; }
        }
    }
}
