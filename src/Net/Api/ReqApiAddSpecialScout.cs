/*
 * Request for the add_special_scout API, carrying one scout_id. Each override first runs the
 * ReqApiBase version and then adds its own field. Post data, Pack and Unpack therefore keep the
 * base fields first and scout_id last.
 */
using System.Collections.Generic;
using System.Text;

namespace PELDETRO.Net
{
    /// <summary>
    /// シークレットスカウトの追加(提案)
    /// </summary>
    public class ReqApiAddSpecialScout : ReqApiBase
    {
        public override string ApiName { get { return "add_special_scout"; } }
        public override bool IsSync { get { return false; } }
        public override bool IsSecure { get { return false; } }

        public int scout_id { get; set; }

        public override bool IsValid()
        {
            if (!base.IsValid()) return false;
            // The bounds are int.MinValue and int.MaxValue, so no int value falls outside the
            // range.
            if (!IsValid_int(scout_id, true, int.MinValue, int.MaxValue)) return false;
            return true;
        }

        public override string ToPostData()
        {
            var sb = new StringBuilder();
            sb.Append(base.ToPostData());
            // The & is added only when the base wrote fields, so the string never starts with a
            // separator.
            if (sb.Length > 0) sb.Append("&");
            sb.Append("scout_id=" + scout_id);
            return sb.ToString();
        }

        public override object[] Pack()
        {
            var list = new List<object>();
            list.AddRange(base.Pack());
            list.Add(scout_id);
            return list.ToArray();
        }

        public override void Unpack(object[] obj, ref int count)
        {
            base.Unpack(obj, ref count);
            // Unpack must read in the same order Pack wrote. count is left one past scout_id for
            // whoever reads next.
            scout_id = System.Convert.ToInt32(obj[count++]);
        }
    }
}
