/*
 * Describes a request carrying pennant_id and pennant_num after the base request's values.
 * Validation, form text and array packing each handle the base first, then these two fields,
 * always pennant_id before pennant_num. Unpack reads back exactly what Pack wrote, so adding a
 * field means changing both in step.
 */
using System.Collections.Generic;
using System.Text;

namespace PELDETRO.Net
{
    /// <summary>
    /// ペナントチームリスト取得
    /// </summary>
    public class ReqApiGetPennantTeamList : ReqApiBase
    {
        /// <summary>
        /// API名を返す
        /// </summary>
        public override string ApiName
        {
            get { return "get_pennant_team_list"; }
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
        /// ペナントID
        /// </summary>
        public int pennant_id
        {
            get;
            set;
        }

        /// <summary>
        /// マッチ
        /// </summary>
        public int pennant_num
        {
            get;
            set;
        }

        /// <summary>
        /// POSTデータが有効化を判定
        /// </summary>
        public override bool IsValid()
        {
            // Returns false at the first failing check, so later fields are not examined once the
            // base or pennant_id fails.
            if (!base.IsValid())
                return false;
            if (!IsValid_int(pennant_id, true, int.MinValue, int.MaxValue))
                return false;
            if (!IsValid_int(pennant_num, true, int.MinValue, int.MaxValue))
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
            s.Append("pennant_id=" + pennant_id);
            // This key carries its own leading ampersand because pennant_id is always written just
            // before it. pennant_id 7 and pennant_num 2 on an empty base give
            // pennant_id=7&pennant_num=2.
            s.Append("&pennant_num=" + pennant_num);
            return s.ToString();
        }

        /// <summary>
        /// リクエストペイロードをデータ構造に変換
        /// </summary>
        public override object[] Pack()
        {
            var objects = new List<object>();

            objects.AddRange(base.Pack());
            objects.Add(pennant_id);
            objects.Add(pennant_num);

            return objects.ToArray();
        }

        /// <summary>
        /// データ構造をペイロードに解凍
        /// </summary>
        public override void Unpack(object[] obj, ref int count)
        {
            base.Unpack(obj, ref count);

            pennant_id = System.Convert.ToInt32(obj[count++]);
            // Convert.ToInt32 accepts any IConvertible, so a slot decoded as a long or a numeric
            // string still converts. A value outside the int range throws OverflowException.
            pennant_num = System.Convert.ToInt32(obj[count++]);
        }
    }
}
