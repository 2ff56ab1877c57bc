/*
 * Wraps one ranking-info response for the current versus event and derives the figures shown on
 * the bonus list. The term days and links come from the event template, which the constructor
 * fetches once. Personal figures are keyed by CurrentStage and all-player figures by
 * AllTrainingNum. Prize lookups go through YTSParams by that count, and EscapeWebBehaivour turns
 * them into value and name pairs or name arrays. Outside the event term, as judged by
 * OwnerVersusScreen.IsEventTerm and not by the template dates, the prize-list and next-score
 * getters return null or 0, while the two name-array getters do not check the term. Each getter
 * recomputes on every read.
 */
namespace PELDETRO.RankBonus
{
    public class BonusAchievementData
    {
        // 対戦イベント基幹データ情報
        private PELDETRO.Net.Tm_owner_vs_control_list m_templateInfo;
        // 調教師情報
        private PELDETRO.Net.RocOwnerTrainingCardList m_ro;

        public BonusAchievementData(PELDETRO.Net.RocOwnerTrainingCardList ro)
        {
            m_ro = ro;
            // Taken only here, so it stays fixed for this object's life; when it is null the day
            // getters return 0 and the URL getters return "0".
            m_templateInfo = PELDETRO.Net.YTSParams.GetNowEventOwnerVsControl();
        }

        // チャレンジ開始日
        public ulong StartDay
        {
            get { return m_templateInfo != null ? m_templateInfo.StartDay : 0; }
        }

        // チャレンジ終了日
        public ulong EndDay
        {
            get { return m_templateInfo != null ? m_templateInfo.EndDay : 0; }
        }

        // チャレンジ遅延終了日
        public ulong DelayDay
        {
            get { return m_templateInfo != null ? m_templateInfo.DelayDay : 0; }
        }

        
        //------------------------------------------------------------
        // 特別実績について

        // 特別実績 詳細URL
        public string BonusAchievementURL
        {
            get
            {
                return m_templateInfo != null ? m_templateInfo.url_bonus2 : "0";
            }
        }
        // 特別実績 バナーURL
        public string BonusAchievementURLImg
        {
            get
            {
                return m_templateInfo != null ? m_templateInfo.banner_url_bonus2 : "0";
            }
        }
        public bool IsJoin
        {
            get
            {
                // False only when both counts are zero; e.g. CurrentStage 0 with AllTrainingNum 5
                // still counts as joined.
                return !((m_ro.CurrentStage == 0) && (m_ro.AllTrainingNum == 0));
            }
        }
        // 個人の実績対象か
        public bool IsPersonalAchievement
        {
            get
            {
                // The stage counts as targeted if either the rank prize lookup or the target prize
                // lookup finds an entry; this getter does not check the term.
                bool personalRank = (PELDETRO.Net.YTSParams.GetAchievementBonus(m_ro.CurrentStage) != null);
                bool personalTarget = (PELDETRO.Net.YTSParams.GetAchievementTargetBonus(m_ro.CurrentStage) != null);

                return (personalRank || personalTarget);
            }
        }
        // 万人で実績対象か
        public bool IsAllAchievement
        {
            get
            {
                // The same either-or test as the personal check, keyed by the all-player count
                // instead.
                bool allRank = (PELDETRO.Net.YTSParams.GetAchievementBonusForAll(m_ro.AllTrainingNum) != null);
                bool allTarget = (PELDETRO.Net.YTSParams.GetAchievementTargetBonusForAll(m_ro.AllTrainingNum) != null);

                return (allRank || allTarget);
            }
        }

        // 個人の実績達成数
        public int AchievementScore
        {
            // A raw count, returned even outside the event term.
            get { return m_ro.CurrentStage; }
        }
        // 万人で実績達成数
        public int AchievementScoreForAll
        {
            get { return m_ro.AllTrainingNum; }
        }

        // 個人の達成賞
        public System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<int, string[]>> AchievementBonus
        {
            get
            {
                // Outside the term, no lookup is made and callers get null, not an empty list.
                if (!PELDETRO.OwnerVersus.OwnerVersusScreen.IsEventTerm)
                {
                    return null;
                }
                var prizeList = PELDETRO.Net.YTSParams.GetAchievementBonus(m_ro.CurrentStage);
                var bonuses = PELDETRO.EscapeWeb.EscapeWebBehaivour.GetPrizeValueAndNamePairList(prizeList);
                return bonuses;
            }
        }
        // 万人で達成賞
        public System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<int, string[]>> AchievementBonusForAll
        {
            get
            {
                if (!PELDETRO.OwnerVersus.OwnerVersusScreen.IsEventTerm)
                {
                    return null;
                }
                var prizeList = PELDETRO.Net.YTSParams.GetAchievementBonusForAll(m_ro.AllTrainingNum);
                var bonuses = PELDETRO.EscapeWeb.EscapeWebBehaivour.GetPrizeValueAndNamePairList(prizeList);
                return bonuses;
            }
        }
        // 個人の目標達成賞
        public System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<int, string[]>> TargetAchievementBonus
        {
            get
            {
                if (!PELDETRO.OwnerVersus.OwnerVersusScreen.IsEventTerm)
                {
                    return null;
                }
                var prizeList = PELDETRO.Net.YTSParams.GetAchievementTargetBonus(m_ro.CurrentStage);
                var bonuses = PELDETRO.EscapeWeb.EscapeWebBehaivour.GetPrizeValueAndNamePairList(prizeList);
                return bonuses;
            }
        }
        // 万人の目標達成賞
        public System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<int, string[]>> TargetAchievementBonusForAll
        {
            get
            {
                if (!PELDETRO.OwnerVersus.OwnerVersusScreen.IsEventTerm)
                {
                    return null;
                }
                var prizeList = PELDETRO.Net.YTSParams.GetAchievementTargetBonusForAll(m_ro.AllTrainingNum);
                var bonuses = PELDETRO.EscapeWeb.EscapeWebBehaivour.GetPrizeValueAndNamePairList(prizeList);
                return bonuses;
            }
        }

        // 次の個人実績数
        public int NextAchievementScore
        {
            get
            {
                if (!PELDETRO.OwnerVersus.OwnerVersusScreen.IsEventTerm)
                {
                    return 0;
                }
                var bonuses = PELDETRO.Net.YTSParams.GetNextAchievementBonus(m_ro.CurrentStage);
                // Only the first entry's ranking_value is used as the next threshold, and a null
                // lookup gives 0.
                int result = (bonuses != null) ? bonuses[0].ranking_value : 0;
                return result;
            }
        }
        // 次の万人実績数
        public int NextAchievementScoreForAll
        {
            get
            {
                if (!PELDETRO.OwnerVersus.OwnerVersusScreen.IsEventTerm)
                {
                    return 0;
                }
                var bonuses = PELDETRO.Net.YTSParams.GetNextAchievementBonusForAll(m_ro.AllTrainingNum);
                // Like the personal version, this reads only the first entry of the next-bonus
                // lookup.
                int result = (bonuses != null) ? bonuses[0].ranking_value : 0;
                return result;
            }
        }

        // 次の目標達成数
        public int TargetAchievementScore
        {
            get
            {
                if (!PELDETRO.OwnerVersus.OwnerVersusScreen.IsEventTerm)
                {
                    return 0;
                }
                var bonuses = PELDETRO.Net.YTSParams.GetNextAchievementBonus(m_ro.CurrentStage);
                // Gives the distance still to go; e.g. CurrentStage 7 with a next ranking_value of
                // 10 returns 3.
                int result = (bonuses != null) ? bonuses[0].ranking_value - m_ro.CurrentStage : 0;
                return result;
            }
        }
        // 次の万人目標達成数
        public int TargetAchievementScoreForAll
        {
            get
            {
                if (!PELDETRO.OwnerVersus.OwnerVersusScreen.IsEventTerm)
                {
                    return 0;
                }
                var bonuses = PELDETRO.Net.YTSParams.GetNextAchievementBonusForAll(m_ro.AllTrainingNum);
                // E.g. AllTrainingNum 40 with a next ranking_value of 50 returns 10; with no next
                // entry the result is 0.
                int result = (bonuses != null) ? bonuses[0].ranking_value - m_ro.AllTrainingNum : 0;
                return result;
            }
        }

        // 次のより良い報酬名称リスト
        public string[] NextMoreAchievementBonusName
        {
            get
            {
                // There is no term check here, so names can still come back after the event ends;
                // with no next entry the result is null.
                var bonuses = PELDETRO.Net.YTSParams.GetNextAchievementBonus(m_ro.CurrentStage);
                var bonusPrizes = (bonuses != null) ? PELDETRO.EscapeWeb.EscapeWebBehaivour.GetPrizeNameList(bonuses).ToArray() : null;
                return bonusPrizes;
            }
        }
        // 次のよりよい報酬名称リスト
        public string[] NextMoreAchievementBonusNameForAll
        {
            get
            {
                // Keyed by AllTrainingNum, with the same null result and the same lack of a term
                // check as the personal version.
                var bonuses = PELDETRO.Net.YTSParams.GetNextAchievementBonusForAll(m_ro.AllTrainingNum);
                var bonusPrizes = (bonuses != null) ? PELDETRO.EscapeWeb.EscapeWebBehaivour.GetPrizeNameList(bonuses).ToArray() : null;
                return bonusPrizes;
            }
        }
    }
}
