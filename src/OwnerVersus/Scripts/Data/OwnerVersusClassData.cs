/*
 * Wraps one row of the owner-versus up/down control table and exposes its class, rank and progress
 * within the rank. The row is found by class-rank ID, by class and rank number, or by rank point.
 * Init copies the row into the public properties, so it must run after m_param is set.
 * Neighbouring ranks step the rank number between 1 and 10, carrying into the next or previous
 * class. Stepping stops at Major at the top and at class A rank 1 at the bottom.
 */
using PELDETRO.Net;

namespace PELDETRO.OwnerVersus
{
    public class OwnerVersusClassData
    {
        /// <summary> ランク数値： 最小値 </summary>
        private static int RANK_MIN = 1;
        /// <summary> ランク数値： 最大値 </summary>
        private static int RANK_MAX = 10;

        private Tm_owner_vs_up_down_control_list    m_param;

        /// <summary> ランクを特定出来るID </summary>
        public int              ClassRankId { get; private set; }
        /// <summary> ランクのクラス </summary>
        public OwnerClassType   Class       { get; private set; }
        /// <summary> ランクのランク番号 (1～10) </summary>
        public int              Rank        { get; private set; }
        /// <summary> ランクのポイント制定時に設定するポイント </summary>
        public int              RankPoint   { get; set; }
        
        /// <summary> 現在のクラス内の進捗率 </summary>
        public float            RankPointPercent
        {
            get
            {
                // Points at or below point_min give 0. There is no upper clamp, so points above
                // point_max give more than 1. For example, min 100, max 200 and RankPoint 150 give
                // 50/100 = 0.5.
                if (RankPoint <= m_param.point_min)
                    return 0f;

                float totalVal = m_param.point_max - m_param.point_min;
                float nowVal   = RankPoint - m_param.point_min;
                
                return nowVal / totalVal;
            }
        }

        /// <summary> Majorクラスか判定 </summary>
        public bool IsClassMajor     { get { return Class == OwnerClassType.MAJOR; } }
        /// <summary> 一つ上のランクが存在するか判定 </summary>
        public bool IsExistUpperRank { get { return IsClassMajor == false; } }
        /// <summary> 一つ下のランクが存在するか判定 </summary>
        public bool IsExistLowerRank { get { return IsClassMajor == false && ! (Class == OwnerClassType.A && Rank == RANK_MIN); } }
        
        public OwnerVersusClassData(int classRankId)
        {
            m_param = YTSParams.GetOwnerVsUpDownCtrlByClassRankId(classRankId);
            
            Init();
        }

        public OwnerVersusClassData(int classvalue, int rankValue)
        {
            m_param = YTSParams.GetOwnerVsUpDownCtrlByClassRankValue(classvalue, rankValue);
            
            Init();
        }

        /// <summary>
        /// The row found by point replaces the one the constructor loaded, and Init runs again so
        /// the properties come from it. RankPoint is set only on this path, so only instances made
        /// here have it filled in.
        /// </summary>
        public static OwnerVersusClassData CreateByRankPoint(int point)
        {
            var param = YTSParams.GetOwnerVsUpDownCtrlByRankPoint(point);
            var data = new OwnerVersusClassData(param.class_id);

            data.m_param = param;
            data.Init();
            data.RankPoint = point;

            return data;
        }

        private void Init()
        {
            ClassRankId = m_param.class_rank_id;
            Class       = (OwnerClassType)m_param.class_id;
            Rank        = m_param.rank_id;
        }

        public OwnerVersusClassData GetNextClassData()
        {
            // At Major, this same instance is returned rather than a new one. Otherwise rank 10
            // moves to rank 1 of the class value plus one, and any other rank moves up by one
            // within its class.
            if(IsExistUpperRank == false)
                return this;
            
            if(Rank == RANK_MAX)
                return new OwnerVersusClassData((int)Class + 1, RANK_MIN);
            else
                return new OwnerVersusClassData((int)Class, Rank + 1);
        }

        public OwnerVersusClassData GetPrevClassData()
        {
            // Returns this instance at Major or at class A rank 1. Rank 1 moves to rank 10 of the
            // class value minus one.
            if(IsExistLowerRank == false)
                return this;

            if(Rank == RANK_MIN)
                return new OwnerVersusClassData((int)Class - 1, RANK_MAX);
            else
                return new OwnerVersusClassData((int)Class, Rank - 1);
        }

        public View_OwnerVersusClass CreateClassIcon()
        {
            return View_OwnerVersusClass.Create(this);
        }

        public string ToClassRankString()
        {
            var baseName = YTSParams.GetClassName(m_param.class_id);

            // A Major class shows only its class name. Other classes append " - " and the rank
            // number.
            if(IsClassMajor)
                return baseName;
            else
                return baseName + " - " + Rank;
        }
        
        public string GetListItemBGSpriteName()
        {
            // The gold background is used only for Major.
            return IsClassMajor ? "ListItem_MainBG_Gold" : "ListItem_MainBG";
        }
    }
}
