/*
 * Builds the protect_card request, whose single card_index field follows the base fields in both
 * the post string and the packed array. IsValid passes the whole int range as bounds, so a
 * negative index is not rejected by those bounds.
 */
using System.Collections.Generic;
using System.Text;

namespace PELDETRO.Net
{
    public class ReqApiProtectCard : ReqApiBase
    {
        public ReqApiProtectCard()
            : base()
        {

        }

        public override string ApiName
        {
            get { return "protect_card"; }
        }

        public override bool IsSync
        {
            get { return false; }
        }

        public override bool IsSecure
        {
            get { return false; }
        }

        public int card_index { get; set; }

        public override bool IsValid()
        {
            if (!base.IsValid()) return false;
            if (!IsValid_int(card_index, true, int.MinValue, int.MaxValue)) return false;
            return true;
        }

        public override string ToPostData()
        {
            var sb = new StringBuilder();
            sb.Append(base.ToPostData());
            // With an empty base result no separator is added, so the string begins "card_index=";
            // otherwise, for index 3, it ends "&card_index=3".
            if (sb.Length > 0) sb.Append("&");
            sb.Append("card_index=" + card_index);
            return sb.ToString();
        }

        public override object[] Pack()
        {
            var list = new List<object>();
            list.AddRange(base.Pack());
            list.Add(card_index);
            return list.ToArray();
        }

        public override void Unpack(object[] obj, ref int count)
        {
            base.Unpack(obj, ref count);
            // Convert.ToInt32 returns 0 for a null slot and throws for a value outside the int
            // range.
            card_index = System.Convert.ToInt32(obj[count++]);
        }
    }
}
