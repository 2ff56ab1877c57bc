/*
 * Builds the raid_game_play request from three ints for the raid, its template and the attack,
 * plus a use_item string. IsValid checks the three ints, and ToPostData and Pack append all four
 * fields after the base fields. Unpack reads them back in the same order from the shared count
 * index.
 */
using System.Collections.Generic;
using System.Text;

namespace PELDETRO.Net
{
    public class ReqApiRaidGamePlay : ReqApiBase
    {
        public ReqApiRaidGamePlay()
            : base()
        {

        }

        public override string ApiName
        {
            get { return "raid_game_play"; }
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
        public int raid_template_id { get; set; }
        public int raid_attack { get; set; }
        public string use_item { get; set; }

        public override bool IsValid()
        {
            if (!base.IsValid()) return false;
            if (!IsValid_int(raid_id, true, int.MinValue, int.MaxValue)) return false;
            if (!IsValid_int(raid_template_id, true, int.MinValue, int.MaxValue)) return false;
            // use_item gets no check here.
            if (!IsValid_int(raid_attack, true, int.MinValue, int.MaxValue)) return false;
            return true;
        }

        public override string ToPostData()
        {
            var sb = new StringBuilder();
            sb.Append(base.ToPostData());
            if (sb.Length > 0) sb.Append("&");
            sb.Append("raid_id=" + raid_id);
            sb.Append("&raid_template_id=" + raid_template_id);
            sb.Append("&raid_attack=" + raid_attack);
            // A null use_item gives "&use_item=" with an empty value; for raid 4, template 9,
            // attack 1 and item "x", the tail is
            // "raid_id=4&raid_template_id=9&raid_attack=1&use_item=x".
            sb.Append("&use_item=" + use_item);
            return sb.ToString();
        }

        public override object[] Pack()
        {
            var list = new List<object>();
            list.AddRange(base.Pack());
            list.Add(raid_id);
            list.Add(raid_template_id);
            list.Add(raid_attack);
            list.Add(use_item);
            return list.ToArray();
        }

        public override void Unpack(object[] obj, ref int count)
        {
            base.Unpack(obj, ref count);
            raid_id = System.Convert.ToInt32(obj[count++]);
            raid_template_id = System.Convert.ToInt32(obj[count++]);
            raid_attack = System.Convert.ToInt32(obj[count++]);
            // The item slot must hold a UTF-8 byte array; anything else turns into null through
            // the as cast, and GetString then throws.
            use_item = System.Text.Encoding.UTF8.GetString(obj[count++] as byte[]);
        }
    }
}
