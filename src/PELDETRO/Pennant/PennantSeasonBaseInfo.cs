/*
 * Turns a server RocPennantId response into per-season summaries. PennantSeasonBaseInfo builds one
 * SeasonBaseInfo for the current season and one for the previous season. PennantRequiredData
 * bundles them with the logged-in player's ID and whether the current season is entered.
 * SeasonBaseInfo derives entry, rookie status and the per-team game count from the raw ID and
 * class. A season the player did not join still gets an entry built with zeros, so a lookup by
 * season always finds something.
 */
using System;
using System.Collections.Generic;
using PELDETRO.Net;

namespace PELDETRO.Pennant
{
    public class PennantRequiredData
    {
        public PennantRequiredData(RocPennantId ro)
        {
            this.MyID = YTSApp.SharedInstance.MyUser.Info.Static.PlayerId;
            this.SeasonInfo = new PennantSeasonBaseInfo(ro);

            // Entry in the pennant is judged by the current season alone; an entry in the previous
            // season does not count.
            var info = this.SeasonInfo[PennantSeason.Now];
            this.IsEntryPennant = info.IsEntry;
        }

        public int MyID { get; private set; }

        /// <summary>
        /// ペナント参加中かどうか
        /// </summary>        
        public bool IsEntryPennant { get; private set; }

        /// <summary>
        /// 年度情報
        /// </summary>
        public PennantSeasonBaseInfo SeasonInfo { get; private set; }
    }

    public class PennantSeasonBaseInfo
    {
        public SeasonBaseInfo this[PennantSeason season]
        {
            get
            {
                // This is a positional lookup: the constructor adds Now first and Before second,
                // so it finds the right entry only while Now casts to 0 and Before casts to 1.
                return this.seasonInfoList[(int) season];
            }
        }

        /// <summary>
        /// 引数 : PennantSeasonInfoIdにないものを設定
        /// </summary>
        public SeasonBaseInfo GetSeasonInfo(int pennantID)
        {
            // Returns the first season whose PennantID matches, checking Now before Before, or
            // null when neither matches.
            return this.seasonInfoList.Find(i => i.PennantID == pennantID);
        }

        public PennantSeasonBaseInfo(RocPennantId ro)
        {
            // This is only the list's starting capacity; exactly two entries are added below,
            // whatever the enum holds.
            int seasonCount = Enum.GetValues(typeof (PennantSeason)).Length;
            this.seasonInfoList = new List<SeasonBaseInfo>(seasonCount);

            // 今期
            if (ro.PennantIdNow > 0)
            {
                this.seasonInfoList.Add(new SeasonBaseInfo(ro.PennantIdNow, ro.PennantNum, ro.PennantClassNow, PennantSeason.Now));
            }
            else
            {
                this.seasonInfoList.Add(new SeasonBaseInfo(PennantSeason.Now));
            }
            // 前期（セットするseasonをインクリメントしてはいけない）
            if (ro.PennantIdBefore > 0)
            {
                // The previous season's number is one less than the current one, e.g. PennantNum
                // 10 gives Now 10 and Before 9.
                this.seasonInfoList.Add(new SeasonBaseInfo(ro.PennantIdBefore, ro.PennantNum - 1, ro.PennantClassBefore, PennantSeason.Before));
            }
            else
            {
                this.seasonInfoList.Add(new SeasonBaseInfo(PennantSeason.Before));
            }
        }

        private List<SeasonBaseInfo> seasonInfoList;
    }

    public class SeasonBaseInfo
    {
        /// <summary>
        /// Used for a season the player did not take part in: ID 0 makes IsEntry false and
        /// SeasonNum 0.
        /// </summary>
        public SeasonBaseInfo(PennantSeason season)
            : this(0, 0, 0, season)
        {
        }

        public SeasonBaseInfo( int pntID, int seasonNum, int pntClass, PennantSeason season)
        {
            this.PennantID = pntID;
            this.Class = (PennantClass)pntClass;
            this.SeasonNum = seasonNum;

            // Entry is decided only by a positive ID; a class or season number alone does not
            // count.
            this.IsEntry = PennantID > 0;
            this.IsRookie = this.Class == PennantClass.Rookie;

            // This must run after IsRookie is set, because the count depends on it.
            this.TotalGameNum = GetTotalGameNum();

            this.Season = season;
        }

        /// <summary>
        /// ペナント ID (PK)
        /// </summary>
        public int PennantID { get; private set; }

        /// <summary>
        /// ペナントクラス
        /// </summary>
        public PennantClass Class { get; private set; }

        /// <summary>
        /// 段目
        /// </summary>
        public int SeasonNum { get; private set; }

        /// <summary>
        /// ペナント参加有無
        /// </summary>
        public bool IsEntry { get; private set; }

        /// <summary>
        /// ルーキーペナント参加有無
        /// </summary>
        public bool IsRookie { get; private set; }

        /// <summary>
        /// ペナントシーズンのチーム毎の総試合数（ルーキーと他で異なる）
        /// </summary>
        public int TotalGameNum { get; private set; }

        /// <summary>
        /// ペナントシーズン
        /// </summary>
        public PennantSeason Season { get; private set; }

        private int GetTotalGameNum()
        {
            // Rookie seasons give 145 games per team, and every other class gives 144.
            if (this.IsRookie)
            {
                return 145;
            }
            else
            {
                return 144;
            }
        }
    }
}
