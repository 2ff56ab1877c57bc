/*
 * Builds the receive_sns_entry_present request, for which IsSecure returns true. It carries an SNS
 * type and three token strings, writes them after the base fields as post data or as packed
 * objects, and reads them back in the same order.
 */
using System.Collections.Generic;
using System.Text;

namespace PELDETRO.Net
{
    public class ReqApiReceiveSnsEntryPresent : ReqApiBase
    {
        public ReqApiReceiveSnsEntryPresent()
            : base()
        {

        }

        public override string ApiName
        {
            get { return "receive_sns_entry_present"; }
        }

        public override bool IsSync
        {
            get { return false; }
        }

        public override bool IsSecure
        {
            get { return true; }
        }

        public int sns_type { get; set; }
        public string tw_oauth_token { get; set; }
        public string tw_oauth_token_secret { get; set; }
        public string fb_access_token { get; set; }

        public override bool IsValid()
        {
            if (!base.IsValid()) return false;
            // Only sns_type is checked, with bounds 0 and 1; the token strings get no check here,
            // unlike post_sns_message, which also checks its message.
            if (!IsValid_int(sns_type, true, 0, 1)) return false;
            return true;
        }

        public override string ToPostData()
        {
            var sb = new StringBuilder();
            sb.Append(base.ToPostData());
            if (sb.Length > 0) sb.Append("&");
            sb.Append("sns_type=" + sns_type);
            // Every token is sent whatever sns_type holds; a null one yields an empty value such
            // as "&tw_oauth_token=".
            sb.Append("&tw_oauth_token=" + tw_oauth_token);
            sb.Append("&tw_oauth_token_secret=" + tw_oauth_token_secret);
            sb.Append("&fb_access_token=" + fb_access_token);
            return sb.ToString();
        }

        public override object[] Pack()
        {
            var list = new List<object>();
            list.AddRange(base.Pack());
            list.Add(sns_type);
            list.Add(tw_oauth_token);
            list.Add(tw_oauth_token_secret);
            list.Add(fb_access_token);
            return list.ToArray();
        }

        public override void Unpack(object[] obj, ref int count)
        {
            base.Unpack(obj, ref count);
            sns_type = System.Convert.ToInt32(obj[count++]);
            // Each token slot is decoded from a UTF-8 byte array; a slot that is not one becomes
            // null through the as cast, and GetString then throws.
            tw_oauth_token = System.Text.Encoding.UTF8.GetString(obj[count++] as byte[]);
            tw_oauth_token_secret = System.Text.Encoding.UTF8.GetString(obj[count++] as byte[]);
            fb_access_token = System.Text.Encoding.UTF8.GetString(obj[count++] as byte[]);
        }
    }
}
