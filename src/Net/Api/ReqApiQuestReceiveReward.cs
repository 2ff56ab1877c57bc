/*
 * Builds the quest_receive_reward request from a quest template id and a ulong server time, which
 * come after the base fields in post data and in the packed array. Unpack reads them back in the
 * same order, the id with Convert.ToInt32 and the time with Convert.ToUInt64.
 */
using System.Collections.Generic;
using System.Text;

namespace PELDETRO.Net
{
    public class ReqApiQuestReceiveReward : ReqApiBase
    {
        public ReqApiQuestReceiveReward()
            : base()
        {

        }

        public override string ApiName
        {
            get { return "quest_receive_reward"; }
        }

        public override bool IsSync
        {
            get { return false; }
        }

        public override bool IsSecure
        {
            get { return false; }
        }

        public int quest_template_id { get; set; }
        public ulong server_time_get_quest_list { get; set; }

        public override bool IsValid()
        {
            if (!base.IsValid()) return false;
            if (!IsValid_int(quest_template_id, true, int.MinValue, int.MaxValue)) return false;
            // The time uses the ulong check with bounds 0 and ulong.MaxValue, which is the whole
            // ulong range.
            if (!IsValid_ulong(server_time_get_quest_list, true, 0ul, ulong.MaxValue)) return false;
            return true;
        }

        public override string ToPostData()
        {
            var sb = new StringBuilder();
            sb.Append(base.ToPostData());
            if (sb.Length > 0) sb.Append("&");
            sb.Append("quest_template_id=" + quest_template_id);
            sb.Append("&server_time_get_quest_list=" + server_time_get_quest_list);
            return sb.ToString();
        }

        public override object[] Pack()
        {
            var list = new List<object>();
            list.AddRange(base.Pack());
            list.Add(quest_template_id);
            list.Add(server_time_get_quest_list);
            return list.ToArray();
        }

        public override void Unpack(object[] obj, ref int count)
        {
            base.Unpack(obj, ref count);
            quest_template_id = System.Convert.ToInt32(obj[count++]);
            // Convert.ToUInt64 throws OverflowException for a negative number in the slot and
            // returns 0 for a null slot.
            server_time_get_quest_list = System.Convert.ToUInt64(obj[count++]);
        }
    }
}
