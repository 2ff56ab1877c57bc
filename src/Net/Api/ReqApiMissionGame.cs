/*
 * Builds the request for the mission_game call from three int fields. IsValid checks them,
 * ToPostData writes them as key=value pairs after the base fields, and Pack appends them to the
 * base object array. Unpack reads the same slots back in the same order, so Pack and Unpack must
 * change together. The base part is handled first on both sides because the shared count index
 * starts at the base's slots.
 */
using System.Collections.Generic;
using System.Text;

namespace PELDETRO.Net
{
    public class ReqApiMissionGame : ReqApiBase
    {
        public ReqApiMissionGame()
            : base()
        {

        }

        public override string ApiName
        {
            get { return "mission_game"; }
        }

        public override bool IsSync
        {
            get { return false; }
        }

        public override bool IsSecure
        {
            get { return false; }
        }

        public int mission_id { get; set; }
        public int num_paragraph { get; set; }
        public int num_game { get; set; }

        public override bool IsValid()
        {
            if (!base.IsValid()) return false;
            // All three fields pass the full int range as bounds, so the bounds themselves exclude
            // no int.
            if (!IsValid_int(mission_id, true, int.MinValue, int.MaxValue)) return false;
            if (!IsValid_int(num_paragraph, true, int.MinValue, int.MaxValue)) return false;
            if (!IsValid_int(num_game, true, int.MinValue, int.MaxValue)) return false;
            return true;
        }

        public override string ToPostData()
        {
            var sb = new StringBuilder();
            sb.Append(base.ToPostData());
            // The separator is added only when the base wrote something, so an empty base result
            // starts directly with "mission_id=".
            if (sb.Length > 0) sb.Append("&");
            sb.Append("mission_id=" + mission_id);
            sb.Append("&num_paragraph=" + num_paragraph);
            sb.Append("&num_game=" + num_game);
            return sb.ToString();
        }

        public override object[] Pack()
        {
            var list = new List<object>();
            list.AddRange(base.Pack());
            list.Add(mission_id);
            list.Add(num_paragraph);
            list.Add(num_game);
            return list.ToArray();
        }

        public override void Unpack(object[] obj, ref int count)
        {
            base.Unpack(obj, ref count);
            // Each read advances count by one, so after this method count sits three slots past
            // where the base stopped.
            mission_id = System.Convert.ToInt32(obj[count++]);
            num_paragraph = System.Convert.ToInt32(obj[count++]);
            num_game = System.Convert.ToInt32(obj[count++]);
        }
    }
}
