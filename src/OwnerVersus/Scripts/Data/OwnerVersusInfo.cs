/*
 * Presents one owner's versus status from a server record. Most properties read the stored record
 * on each access. The ranking summary and the class derived from the rank point are built once, in
 * the constructor. Time checks compare end times with the network manager's server time at the
 * moment of the call, so their results change as time passes.
 */
namespace PELDETRO.OwnerVersus
{
    public class OwnerVersusInfo
    {
        private Net.RocOwnerVsInfo m_ro;

        public OwnerVersusInfo(Net.RocOwnerVsInfo ro)
        {
            m_ro = ro;

            RankData = new OwnerVersusSimpleRankingData(ro);
            // The class is chosen from the rank point, so its RankPoint and RankPointPercent are
            // filled in.
            OwnerClass = OwnerVersusClassData.CreateByRankPoint(m_ro.RankPoint);
        }

        /// <summary> 勝利数 </summary>
        public int      WinCount            { get { return m_ro.WinCount; } }
        /// <summary> 敗北数 </summary>
        public int      LoseCount           { get { return m_ro.LoseCount; } }
        /// <summary> 引き分け数 </summary>
        public int      DrawCount           { get { return m_ro.DrawCount; } }
        /// <summary> シンプルなランクデータ（変動 etc..） </summary>
        public OwnerVersusSimpleRankingData RankData    { get; private set; }
        /// <summary> オーナーのクラス情報 </summary>
        public OwnerVersusClassData OwnerClass  { get; private set; }
        /// <summary> 一言コメント </summary>
        public string   Comment         { get { return m_ro.Comment; } }
        /// <summary> ファンブースト補正アイテムID </summary>
        public int      FanBoostID          { get { return m_ro.OwnerVsFanId; } }
        /// <summary> ファンブースト補正率 </summary>
        public int      FanBoostRate        { get { return m_ro.OwnerVsFanRate; } }
        /// <summary> ファンブースト補正終了時間 </summary>
        public ulong    FanBoostEndTime     { get { return m_ro.OwnerVsFanTime; } }
        /// <summary> ファンブースト補正が存在するか </summary>
        public bool     IsExistFanBoost     
        {
            get
            {
                var nowTime = YTSNetManager.SharedInstance.ServerTime;
                
                return FanBoostEndTime > nowTime;
            }
        }
        /// <summary> ファンブースト効果時間：残り時間(sec) </summary>
        public long     FanBoostRemainingTime 
        { 
            get 
            {
                var nowTime = YTSNetManager.SharedInstance.ServerTime;

                // Returns 0 once the boost has expired or when no boost item ID is set. Because
                // this check comes first, the unsigned subtraction is only done when the end time
                // is later than now.
                if (! IsExistFanBoost || FanBoostID == 0)
                    return 0;

                return (long)(FanBoostEndTime - nowTime);
            } 
        }
        /// <summary> 連勝ボーナス補正率 </summary>
        public int      WinsBonusRate       { get { return m_ro.EventBonus; } }
        /// <summary> 連勝ボーナス補正終了時間 </summary>
        public ulong    WinsBonusEndTime    { get { return m_ro.EventBonusEndTime; } }
        /// <summary> 連勝ボーナス補正が存在するか </summary>
        public bool     IsExistWinsBonus    
        {
            get
            {
                // A rate of 0 means no bonus, whatever the end time says.
                if (! IsValidWinsBonus)
                    return false;

                var nowTime = YTSNetManager.SharedInstance.ServerTime;
                
                return WinsBonusEndTime > nowTime;
            }
        }
        /// <summary> 連勝ボーナス補正は有効か </summary>
        public bool     IsValidWinsBonus    { get { return WinsBonusRate != 0; } }
        /// <summary> 連勝ボーナス効果時間：残り時間(sec) </summary>
        public long     WinsBonusRemainingTime 
        { 
            get 
            {
                var nowTime = YTSNetManager.SharedInstance.ServerTime;

                // Also returns 0 for rates of 100 or less, even while IsExistWinsBonus is true.
                if (! IsExistWinsBonus || WinsBonusRate <= 100)
                    return 0;

                return (long)(WinsBonusEndTime - nowTime);
            } 
        }
        /// <summary> 連勝ボーナス補正率スプライト名 </summary>
        public string   WinsIconSpriteName
        {
            get
            {
                if (! IsExistWinsBonus) return null;

                // The rate is appended as a number; for example, a rate of 150 gives WinsBns150.
                var baseIconName = "WinsBns";
                return baseIconName + WinsBonusRate;
            }
        }
        /// <summary> ファン数（表示時に上限超過時は補正して利用する事）</summary>
        public int      TotalFanNum { get { return m_ro.TotalFanNum; } }
        /// <summary> ファン数（フォーマット文字列排出済み）</summary>
        public string   TotalFanNumStr
        {
            get
            {
                // The count is clamped to MaxFanNum before it is formatted with group separators.
                // For example, 1234567 shows as 1,234,567 in a culture that uses commas.
                return (TotalFanNum > OwnerVersusDefine.MaxFanNum ? OwnerVersusDefine.MaxFanNum : TotalFanNum).ToString("#,0");
            }
        }
        /// <summary> 次のワークアウトに必要なファン数 </summary>
        public int      NextFanNum
        {
            get
            {
                // Looks up the workout stage for the current fan total, then the fan count that
                // stage requires. IsExistNextWorkout treats a result of 0 or less as meaning there
                // is no next workout.
                var nextStage   = Net.YTSParams.GetWorkoutStage(TotalFanNum);
                var nextFanNum  = Net.YTSParams.GetRequiredFanNum(nextStage);

                return nextFanNum;
            }
        }
        /// <summary> 次のワークアウトに必要なファン数（Max時に補正して利用する事） </summary>
        public string   NextNeedFanNumStr
        {
            get
            {
                // The remainder is clamped to MaxFanNum and shows as a dash when it is 0 or
                // negative. For example, 5000 needed with 3200 held gives 1,800.
                var nextNeedFanNum = NextFanNum - TotalFanNum;

                nextNeedFanNum = nextNeedFanNum > OwnerVersusDefine.MaxFanNum ? OwnerVersusDefine.MaxFanNum : nextNeedFanNum;

                return nextNeedFanNum > 0 ? nextNeedFanNum.ToString("#,0") : "-";
            }
        }
        /// <summary> 次のワークアウトが存在するか </summary>
        public bool     IsExistNextWorkout  { get { return NextFanNum > 0; } }
        /// <summary> 再ワークアウト可能フラグ </summary>
        public bool     IsRemainingWorkoutCount { get { return m_ro.RestTrainingNum > 0; } }
        /// <summary> 残りワークアウト回数 </summary>
        public int      RemainingWorkoutCount   { get { return m_ro.RestTrainingNum; } }
        /// <summary> ランクアップ演出フラグ </summary>
        public bool     IsRankUp     { get { var f = 1; return (m_ro.RankFlag & f) != 0; } }
        /// <summary> ランクダウン演出フラグ </summary>
        public bool     IsRankDown   { get { var f = 2; return (m_ro.RankFlag & f) != 0; } }
        /// <summary> メジャー引き留め演出フラグ </summary>
        public bool     IsMajorStay  { get { var f = 16; return (m_ro.RankFlag & f) != 0; } }
        /// <summary> メジャー陥落演出フラグ </summary>
        public bool     IsMajorDown  { get { var f = 32; return (m_ro.RankFlag & f) != 0; } }
        /// <summary> 演出フラグ類全般の判定 </summary>
        public bool     IsDispEffect { get { return IsRankUp || IsRankDown || IsMajorStay || IsMajorDown; } }
    }
}
