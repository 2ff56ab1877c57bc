/*
 * Describes a ranking page request with page, type, date and own_page after the base request's
 * values. Validation, form text and the object array all follow that same field order, which Pack
 * and Unpack must share. own_page is the only field here validated with a 0 to 1 range rather than
 * the full int range.
 */
using System.Collections.Generic;
using System.Text;

namespace PELDETRO.Net
{
    /// <summary>
    /// レイドランキング情報
    /// </summary>
    public class ReqApiGetRaidRankingList : ReqApiBase
    {
        /// <summary>
        /// API名を返す
        /// </summary>
        public override string ApiName
        {
            get { return "get_raid_ranking_list"; }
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
        /// レイドのページ
        /// </summary>
        public int page
        {
            get;
            set;
        }

        /// <summary>
        /// レイドタイプ
        /// </summary>
        public int type
        {
            get;
            set;
        }

        /// <summary>
        /// 開始日
        /// </summary>
        public int date
        {
            get;
            set;
        }

        /// <summary>
        /// Unlike page, type and date, this field is checked by IsValid with bounds 0 and 1 instead
        /// of int.MinValue and int.MaxValue.
        /// </summary>
        public int own_page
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
            if (!IsValid_int(page, true, int.MinValue, int.MaxValue))
                return false;
            if (!IsValid_int(type, true, int.MinValue, int.MaxValue))
                return false;
            if (!IsValid_int(date, true, int.MinValue, int.MaxValue))
                return false;
            if (!IsValid_int(own_page, true, 0, 1))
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
            s.Append("page=" + page);
            s.Append("&type=" + type);
            s.Append("&date=" + date);
            // For example, page 1, type 2, date 20 and own_page 0 on an empty base give
            // page=1&type=2&date=20&own_page=0.
            s.Append("&own_page=" + own_page);
            return s.ToString();
        }

        /// <summary>
        /// リクエストペイロードをデータ構造に変換
        /// </summary>
        public override object[] Pack()
        {
            var objects = new List<object>();

            objects.AddRange(base.Pack());
            objects.Add(page);
            objects.Add(type);
            objects.Add(date);
            // The order is page, type, date, own_page, and Unpack reads the values back in exactly
            // this sequence.
            objects.Add(own_page);

            return objects.ToArray();
        }

        /// <summary>
        /// データ構造をペイロードに解凍
        /// </summary>
        public override void Unpack(object[] obj, ref int count)
        {
            base.Unpack(obj, ref count);

            page = System.Convert.ToInt32(obj[count++]);
            type = System.Convert.ToInt32(obj[count++]);
            date = System.Convert.ToInt32(obj[count++]);
            // If base.Unpack leaves count at n, the four fields come from obj[n] through obj[n+3]
            // and count ends at n+4.
            own_page = System.Convert.ToInt32(obj[count++]);
        }
    }
}
