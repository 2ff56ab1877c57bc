/*
 * Builds the play_owner_vs_game request from a target player, an attack type and an item string,
 * serialized after the base fields as post data or as an object array. Pack and Unpack use the
 * same field order, and the shared count index moves one slot per field.
 */
using System.Collections.Generic;
using System.Text;

namespace PELDETRO.Net
{
    public class ReqApiPlayOwnerVsGame : ReqApiBase
    {
        public ReqApiPlayOwnerVsGame()
            : base()
        {

        }

        public override string ApiName
        {
            get { return "play_owner_vs_game"; }
        }

        public override bool IsSync
        {
            get { return false; }
        }

        public override bool IsSecure
        {
            get { return false; }
        }

        public int target_player_id { get; set; }
        public int attack_type { get; set; }
        public string use_item { get; set; }

        public override bool IsValid()
        {
            if (!base.IsValid()) return false;
            if (!IsValid_int(target_player_id, true, int.MinValue, int.MaxValue)) return false;
            // attack_type is checked with the flag set to false, unlike target_player_id, and
            // use_item is not passed to any check here.
            if (!IsValid_int(attack_type, false, int.MinValue, int.MaxValue)) return false;
            return true;
        }

        public override string ToPostData()
        {
            var sb = new StringBuilder();
            sb.Append(base.ToPostData());
            if (sb.Length > 0) sb.Append("&");
            sb.Append("target_player_id=" + target_player_id);
            sb.Append("&attack_type=" + attack_type);
            // A null use_item appends nothing after the equals sign, giving "&use_item=".
            sb.Append("&use_item=" + use_item);
            return sb.ToString();
        }

        public override object[] Pack()
        {
            var list = new List<object>();
            list.AddRange(base.Pack());
            list.Add(target_player_id);
            list.Add(attack_type);
            list.Add(use_item);
            return list.ToArray();
        }

        public override void Unpack(object[] obj, ref int count)
        {
            base.Unpack(obj, ref count);
            target_player_id = System.Convert.ToInt32(obj[count++]);
            attack_type = System.Convert.ToInt32(obj[count++]);
            // The item slot is read as a byte array and decoded as UTF-8; any other object type
            // becomes null through the as cast, and GetString then throws ArgumentNullException.
            use_item = System.Text.Encoding.UTF8.GetString(obj[count++] as byte[]);
        }
    }
}
