/*
 * Wraps one secret-scout master record, looked up by id, and builds the exec-special-scout request
 * for a batch of them. An instance comes either from a mission, where ScoutID is set to the id, or
 * from a present-box item, where setting PresentItem also copies the item's ID into ScoutID.
 * ToExecRequest reads only the first element of the batch to choose which kind of request to
 * build.
 */
using System;
using System.Linq;
using PELDETRO.Net;

namespace PELDETRO
{
    public class SecretScoutData
    {
        private PresentItem m_presentItem = null;
        private readonly Tm_secret_scout_get_card_control_list m_data;

        /// <summary>
        /// The master record is fetched once here. PointType and ButtonType are cast from its raw
        /// integer fields, and every other accessor reads straight through m_data.
        /// </summary>
        private SecretScoutData(int id)
        {
            m_data = YTSParams.GetSecretScoutData(id);
            PointType = (GachaPointType)m_data.use_value_type;
            ButtonType = (ButtonStateType) m_data.scout_type;
        }

        //--アクセサ
        public ButtonStateType ButtonType { get; private set; }

        public GachaPointType PointType { get; private set; }

        public int UsePoint { get { return m_data.use_value; } }

        public int ScoutID { get; set; }

        public PresentItem PresentItem
        {
            get { return m_presentItem; }
            // Setting the item also overwrites ScoutID with the item's ID, so a ScoutID assigned
            // before this setter runs is replaced.
            set
            {
                m_presentItem = value;
                ScoutID = (int) m_presentItem.ID;
            }
        }

        public bool IsFromPresentBox { get { return this.PresentItem != null; } }
        /// <summary>
        /// True when the flag is zero, not when it is set.
        /// </summary>
        public bool IsDistribute { get { return m_data.diffsion_flag == 0; } }

        public string TopFileUrl { get { return m_data.top_file_url; } }
        public string TopSkillUrl { get { return m_data.top_skill_icon_url; } }
        public string IconUrl { get { return m_data.icon_url; } }
        public bool IsDispRarity { get { return m_data.rarity_display > 0; } }

        /// <summary>
        /// Six entries, ordered from rank D up to rank SS.
        /// </summary>
        public int[] RarityListOfSpecial
        {
            get
            {
                return new [] 
                {
                    m_data.expert_get_skill_rank_d,
                    m_data.expert_get_skill_rank_c,
                    m_data.expert_get_skill_rank_b,
                    m_data.expert_get_skill_rank_a,
                    m_data.expert_get_skill_rank_s,
                    m_data.expert_get_skill_rank_ss,
                };
            }
        }

        /// <summary> ミッションから生成 </summary>
        public static SecretScoutData CreateFromMission(int id)
        {
            return new SecretScoutData(id) {ScoutID = id};
        }

        /// <summary> プレゼントボックスから生成 </summary>
        public static SecretScoutData CreateFromPresent(PresentItem item)
        {
            return new SecretScoutData( (int) item.ID ) { PresentItem = item };
        }

        /// <summary>
        /// Expects a non-empty dataList whose entries are all of one kind, because only dataList[0]
        /// decides exec_type and, for a mission scout, scout_id. For present-box entries every
        /// item's present index is joined with commas; for example, indexes 3, 7 and 12 give
        /// "3,7,12". Otherwise present_index is the literal "none".
        /// </summary>
        public static ReqApiExecSpecialScout ToExecRequest(ExecType type, SecretScoutData[] dataList)
        {
            var re = (NetCommand.REQ_API_EXEC_SPECIAL_SCOUT.ToRequest() as ReqApiExecSpecialScout);
            re.type = (int) type;
            re.exec_type = dataList[0].IsFromPresentBox ? 1 : 0;
            if ( dataList[0].IsFromPresentBox )
            {
                var arrangeStringify = dataList.Select(i => i.PresentItem.Index.ToString());
                re.present_index = String.Join(",", arrangeStringify.ToArray());
            }
            else
            {
                re.present_index = "none";
                re.scout_id = dataList[0].ScoutID;
            }
            return re;
        }

        public enum ButtonStateType
        {
            Normal = 0,
            Special = 1,
        }

        public enum ExecType
        {
            Normal = 0,
            Veteran = 1,
        }
    }
}
