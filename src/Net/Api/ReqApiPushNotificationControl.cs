/*
 * Builds the push_notification_control request, which carries one int, reception_bit_flg. The
 * value is placed after the base fields in post data and in the packed array, and Unpack reads it
 * back from the slot right after the base slots.
 */
using System.Collections.Generic;
using System.Text;

namespace PELDETRO.Net
{
    public class ReqApiPushNotificationControl : ReqApiBase
    {
        public ReqApiPushNotificationControl()
            : base()
        {

        }

        public override string ApiName
        {
            get { return "push_notification_control"; }
        }

        public override bool IsSync
        {
            get { return false; }
        }

        public override bool IsSecure
        {
            get { return false; }
        }

        public int reception_bit_flg { get; set; }

        public override bool IsValid()
        {
            if (!base.IsValid()) return false;
            // The value is checked with the second argument false and with the full int range as
            // bounds, so the bounds themselves exclude no int.
            if (!IsValid_int(reception_bit_flg, false, int.MinValue, int.MaxValue)) return false;
            return true;
        }

        public override string ToPostData()
        {
            var sb = new StringBuilder();
            sb.Append(base.ToPostData());
            if (sb.Length > 0) sb.Append("&");
            // The int is written in decimal; for example, 5 becomes "reception_bit_flg=5".
            sb.Append("reception_bit_flg=" + reception_bit_flg);
            return sb.ToString();
        }

        public override object[] Pack()
        {
            var list = new List<object>();
            list.AddRange(base.Pack());
            list.Add(reception_bit_flg);
            return list.ToArray();
        }

        public override void Unpack(object[] obj, ref int count)
        {
            base.Unpack(obj, ref count);
            reception_bit_flg = System.Convert.ToInt32(obj[count++]);
        }
    }
}
