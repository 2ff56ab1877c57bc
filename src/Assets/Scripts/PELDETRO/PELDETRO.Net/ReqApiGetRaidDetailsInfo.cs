/*
 * Describes a request naming one raid by raid_id together with a raid_template_id, on top of the
 * base request's values. Both ids pass through the same chain (base first, then raid_id, then
 * raid_template_id) in validation, in the form text, and in the object array used by Pack and
 * Unpack.
 */
using System.Collections.Generic;
using System.Text;

namespace PELDETRO.Net
{
    /// <summary>
    /// レイド詳細取得
    /// </summary>
    public class ReqApiGetRaidDetailsInfo : ReqApiBase
    {
        /// <summary>
        /// API名を返す
        /// </summary>
        public override string ApiName
        {
            get { return "get_raid_details_info"; }
        }

        /// <summary>
        /// APIを同期で実行するか
        /// </summary>
        public override bool IsSync
        {
            get { return false; }
        }

        /// <summary>
        /// APIのセキュリティレベル
        /// </summary>
        public override bool IsSecure
        {
            get { return false; }
        }

        /// <summary>
        /// レイドID
        /// </summary>
        public int raid_id
        {
            get;
            set;
        }

        /// <summary>
        /// レイドテンプレートID
        /// </summary>
        public int raid_template_id
        {
            get;
            set;
        }

        /// <summary>
        /// POSTデータが有効化を判定
        /// </summary>
        public override bool IsValid()
        {
            if (!base.IsValid())
                return false;
            // Both ids get identical checks, with bounds spanning the whole int range. Neither id
            // is compared with the other here.
            if (!IsValid_int(raid_id, true, int.MinValue, int.MaxValue))
                return false;
            if (!IsValid_int(raid_template_id, true, int.MinValue, int.MaxValue))
                return false;
            return true;
        }

        /// <summary>
        /// リクエストのペイロードをPOSTデータに変換
        /// </summary>
        public override string ToPostData()
        {
            StringBuilder s = new StringBuilder();
            s.Append(base.ToPostData());
            if (s.Length > 0)
                s.Append("&");
            s.Append("raid_id=" + raid_id);
            // With raid_id 5 and raid_template_id 300 after an empty base, the text is
            // raid_id=5&raid_template_id=300.
            s.Append("&raid_template_id=" + raid_template_id);
            return s.ToString();
        }

        /// <summary>
        /// リクエストペイロードをデータ構造に変換
        /// </summary>
        public override object[] Pack()
        {
            var objects = new List<object>();

            // Base values go in first so that Unpack, which also calls base.Unpack first, finds
            // them at the front of the array.
            objects.AddRange(base.Pack());
            objects.Add(raid_id);
            objects.Add(raid_template_id);

            return objects.ToArray();
        }

        /// <summary>
        /// データ構造をペイロードに解凍
        /// </summary>
        public override void Unpack(object[] obj, ref int count)
        {
            base.Unpack(obj, ref count);

            raid_id = System.Convert.ToInt32(obj[count++]);
            // This reads index count and then count+1. An array shorter than the base slots plus
            // two throws IndexOutOfRangeException.
            raid_template_id = System.Convert.ToInt32(obj[count++]);
        }
    }
}
