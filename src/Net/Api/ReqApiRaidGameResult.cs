/*
 * Builds the raid_game_result request, which sends only a raid_id after the base fields, checked
 * with the full int range as bounds.
 */
using System.Collections.Generic;
using System.Text;

namespace PELDETRO.Net
{
    public class ReqApiRaidGameResult : ReqApiBase
    {
        public ReqApiRaidGameResult()
            : base()
        {

        }

        public override string ApiName
        {
            get { return "raid_game_result"; }
        }

        public override bool IsSync
        {
            get { return false; }
        }

        public override bool IsSecure
        {
            get { return false; }
        }

        public int raid_id { get; set; }

        public override bool IsValid()
        {
            if (!base.IsValid()) return false;
            if (!IsValid_int(raid_id, true, int.MinValue, int.MaxValue)) return false;
            return true;
        }

        public override string ToPostData()
        {
            var sb = new StringBuilder();
            sb.Append(base.ToPostData());
            // The & is added only when the base produced text, so an empty base result gives just
            // "raid_id=" followed by the number.
            if (sb.Length > 0) sb.Append("&");
            sb.Append("raid_id=" + raid_id);
            return sb.ToString();
        }

        public override object[] Pack()
        {
            var list = new List<object>();
            list.AddRange(base.Pack());
            list.Add(raid_id);
            return list.ToArray();
        }

        public override void Unpack(object[] obj, ref int count)
        {
            base.Unpack(obj, ref count);
            // Base slots are consumed first, so raid_id is read from the slot right after them,
            // matching the order in Pack.
            raid_id = System.Convert.ToInt32(obj[count++]);
        }
    }
}
