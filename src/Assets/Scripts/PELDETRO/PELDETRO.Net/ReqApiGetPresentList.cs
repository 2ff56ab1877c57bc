/*
 * Describes a paged list request with a present_type filter, an offset and a count, following the
 * base request's values. IsValid, ToPostData, Pack and Unpack each walk the base first, then
 * present_type, offset and count in that fixed order. Pack and Unpack must stay mirror images for
 * the array round trip to work.
 */
using System.Collections.Generic;
using System.Text;

namespace PELDETRO.Net
{
    /// <summary>
    /// プレゼント一覧取得
    /// </summary>
    public class ReqApiGetPresentList : ReqApiBase
    {
        /// <summary>
        /// API名を返す
        /// </summary>
        public override string ApiName
        {
            get { return "get_present_list"; }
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
        /// 取得プレゼントタイプ
        /// </summary>
        public int present_type
        {
            get;
            set;
        }

        /// <summary>
        /// 取得オフセット
        /// </summary>
        public int offset
        {
            get;
            set;
        }

        /// <summary>
        /// 取得件数
        /// </summary>
        public int count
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
            // All three fields are checked with the same arguments: bounds int.MinValue to
            // int.MaxValue, the full span an int can hold.
            if (!IsValid_int(present_type, true, int.MinValue, int.MaxValue))
                return false;
            if (!IsValid_int(offset, true, int.MinValue, int.MaxValue))
                return false;
            if (!IsValid_int(count, true, int.MinValue, int.MaxValue))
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
            s.Append("present_type=" + present_type);
            s.Append("&offset=" + offset);
            // For example, present_type 1, offset 20 and count 10 on an empty base give
            // present_type=1&offset=20&count=10.
            s.Append("&count=" + count);
            return s.ToString();
        }

        /// <summary>
        /// リクエストペイロードをデータ構造に変換
        /// </summary>
        public override object[] Pack()
        {
            var objects = new List<object>();

            objects.AddRange(base.Pack());
            objects.Add(present_type);
            objects.Add(offset);
            objects.Add(count);

            return objects.ToArray();
        }

        /// <summary>
        /// データ構造をペイロードに解凍
        /// </summary>
        public override void Unpack(object[] obj, ref int count)
        {
            base.Unpack(obj, ref count);

            present_type = System.Convert.ToInt32(obj[count++]);
            offset = System.Convert.ToInt32(obj[count++]);
            // The parameter named count is the array cursor and hides the property of the same
            // name, so the property must be reached through this.count. Writing count here would
            // move the cursor instead of storing the value.
            this.count = System.Convert.ToInt32(obj[count++]);
        }
    }
}
