/*
 * Builds the recieve_campaign_present request, whose two strings, cid and serial, follow the base
 * fields in the post string and in the packed array. Both must pass IsValid_string with true
 * before the request counts as valid.
 */
using System.Collections.Generic;
using System.Text;

namespace PELDETRO.Net
{
    public class ReqApiRecieveCampaignPresent : ReqApiBase
    {
        public ReqApiRecieveCampaignPresent()
            : base()
        {

        }

        public override string ApiName
        {
            get { return "recieve_campaign_present"; }
        }

        public override bool IsSync
        {
            get { return false; }
        }

        public override bool IsSecure
        {
            get { return false; }
        }

        public string cid { get; set; }
        public string serial { get; set; }

        public override bool IsValid()
        {
            if (!base.IsValid()) return false;
            if (!IsValid_string(cid, true)) return false;
            if (!IsValid_string(serial, true)) return false;
            return true;
        }

        public override string ToPostData()
        {
            var sb = new StringBuilder();
            sb.Append(base.ToPostData());
            if (sb.Length > 0) sb.Append("&");
            sb.Append("cid=" + cid);
            // For cid "a" and serial "b", the tail is "cid=a&serial=b"; a null value leaves its
            // key with nothing after the equals sign.
            sb.Append("&serial=" + serial);
            return sb.ToString();
        }

        public override object[] Pack()
        {
            var list = new List<object>();
            list.AddRange(base.Pack());
            list.Add(cid);
            list.Add(serial);
            return list.ToArray();
        }

        public override void Unpack(object[] obj, ref int count)
        {
            base.Unpack(obj, ref count);
            // cid is read before serial, matching the order Pack adds them; changing one side's
            // order without the other would mix the two values up.
            cid = System.Text.Encoding.UTF8.GetString(obj[count++] as byte[]);
            serial = System.Text.Encoding.UTF8.GetString(obj[count++] as byte[]);
        }
    }
}
