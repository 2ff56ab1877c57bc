/*
 * Builds the quest_update_condition_count request, which sends a condition id and a count to add,
 * both as ints after the base fields. Pack lists them in the same order that Unpack reads them.
 * Each read advances count by one, so afterwards count sits two slots past where the base stopped.
 */
using System.Collections.Generic;
using System.Text;

namespace PELDETRO.Net
{
    public class ReqApiQuestUpdateConditionCount : ReqApiBase
    {
        public ReqApiQuestUpdateConditionCount()
            : base()
        {

        }

        public override string ApiName
        {
            get { return "quest_update_condition_count"; }
        }

        public override bool IsSync
        {
            get { return false; }
        }

        public override bool IsSecure
        {
            get { return false; }
        }

        public int condition_id { get; set; }
        public int add_count { get; set; }

        public override bool IsValid()
        {
            if (!base.IsValid()) return false;
            if (!IsValid_int(condition_id, true, int.MinValue, int.MaxValue)) return false;
            // add_count is bounded only by the int range, so zero and negative values are not
            // excluded by these bounds.
            if (!IsValid_int(add_count, true, int.MinValue, int.MaxValue)) return false;
            return true;
        }

        public override string ToPostData()
        {
            var sb = new StringBuilder();
            sb.Append(base.ToPostData());
            if (sb.Length > 0) sb.Append("&");
            sb.Append("condition_id=" + condition_id);
            // For condition 7 and count 2, the tail of the string is "condition_id=7&add_count=2".
            sb.Append("&add_count=" + add_count);
            return sb.ToString();
        }

        public override object[] Pack()
        {
            var list = new List<object>();
            list.AddRange(base.Pack());
            list.Add(condition_id);
            list.Add(add_count);
            return list.ToArray();
        }

        public override void Unpack(object[] obj, ref int count)
        {
            base.Unpack(obj, ref count);
            condition_id = System.Convert.ToInt32(obj[count++]);
            add_count = System.Convert.ToInt32(obj[count++]);
        }
    }
}
