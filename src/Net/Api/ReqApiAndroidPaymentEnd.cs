/*
 * Request for android_payment_end, carrying an item id and two receipt strings. As with other
 * ReqApiBase requests, the base fields come first in post data, Pack and Unpack, followed by
 * item_template_id, signed_data and signature in that order.
 */
using System.Collections.Generic;
using System.Text;

namespace PELDETRO.Net
{
    /// <summary>
    /// Android課金 購入完了(レシート: 署名付きデータと署名)
    /// </summary>
    public class ReqApiAndroidPaymentEnd : ReqApiBase
    {
        public override string ApiName { get { return "android_payment_end"; } }
        public override bool IsSync { get { return false; } }
        public override bool IsSecure { get { return false; } }

        public int item_template_id { get; set; }
        public string signed_data { get; set; }
        public string signature { get; set; }

        public override bool IsValid()
        {
            if (!base.IsValid()) return false;
            // Unlike the scout request, the lower bound here is 0 rather than int.MinValue.
            if (!IsValid_int(item_template_id, true, 0, int.MaxValue)) return false;
            if (!IsValid_string(signed_data, true)) return false;
            if (!IsValid_string(signature, true)) return false;
            return true;
        }

        public override string ToPostData()
        {
            var sb = new StringBuilder();
            sb.Append(base.ToPostData());
            if (sb.Length > 0) sb.Append("&");
            sb.Append("item_template_id=" + item_template_id);
            // The receipt strings are escaped with Uri.EscapeDataString so characters such as +, /
            // and = survive form encoding. EscapeDataString throws ArgumentNullException on null,
            // so both strings must be set before this runs.
            sb.Append("&signed_data=" + System.Uri.EscapeDataString(signed_data));
            sb.Append("&signature=" + System.Uri.EscapeDataString(signature));
            return sb.ToString();
        }

        public override object[] Pack()
        {
            var list = new List<object>();
            list.AddRange(base.Pack());
            list.Add(item_template_id);
            list.Add(signed_data);
            list.Add(signature);
            return list.ToArray();
        }

        public override void Unpack(object[] obj, ref int count)
        {
            base.Unpack(obj, ref count);
            item_template_id = System.Convert.ToInt32(obj[count++]);
            // Each string slot is read as a UTF-8 byte array. If the slot holds anything else, the
            // as cast yields null and GetString throws.
            signed_data = Encoding.UTF8.GetString(obj[count++] as byte[]);
            signature = Encoding.UTF8.GetString(obj[count++] as byte[]);
        }
    }
}
