/*
 * Builds the Android purchase-start request. It adds one required item_template_id to the shared
 * ReqApiBase fields in validation, form post data and the packed array, and calls the base first
 * each time so the shared fields lead.
 */
using System.Collections.Generic;
using System.Text;

namespace PELDETRO.Net
{
    /// <summary>
    /// Android課金 購入開始
    /// </summary>
    public class ReqApiAndroidPaymentStart : ReqApiBase
    {
        public override string ApiName { get { return "android_payment_start"; } }
        public override bool IsSync { get { return false; } }
        public override bool IsSecure { get { return false; } }

        public int item_template_id { get; set; }

        public override bool IsValid()
        {
            if (!base.IsValid()) return false;
            // Required and bounded to 0..int.MaxValue, so any non-negative id passes and a
            // negative one fails.
            if (!IsValid_int(item_template_id, true, 0, int.MaxValue)) return false;
            return true;
        }

        public override string ToPostData()
        {
            var sb = new StringBuilder();
            sb.Append(base.ToPostData());
            if (sb.Length > 0) sb.Append("&");
            sb.Append("item_template_id=" + item_template_id);
            return sb.ToString();
        }

        public override object[] Pack()
        {
            var list = new List<object>();
            list.AddRange(base.Pack());
            // Appended after the base entries, so Unpack must read it back at the same position.
            list.Add(item_template_id);
            return list.ToArray();
        }

        public override void Unpack(object[] obj, ref int count)
        {
            base.Unpack(obj, ref count);
            item_template_id = System.Convert.ToInt32(obj[count++]);
        }
    }
}
