/*
 * Describes a request carrying one int, is_limited_day, after the base request's values. IsValid
 * passes false as the second argument of IsValid_int for this field, where the other requests here
 * pass true, while the bounds still span the full int range. The form text and packing follow the
 * same base-first pattern.
 */
using System.Collections.Generic;
using System.Text;

namespace PELDETRO.Net
{
    /// <summary>
    /// ログインボーナス情報取得
    /// </summary>
    public class ReqApiLoginBonusGetInfo : ReqApiBase
    {
        /// <summary>
        /// API名を返す
        /// </summary>
        public override string ApiName
        {
            get { return "login_bonus_get_info"; }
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
        /// 期間限定ログインボーナス
        /// </summary>
        public int is_limited_day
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
            if (!IsValid_int(is_limited_day, false, int.MinValue, int.MaxValue))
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
            // The field is written whatever its value, so 0 on an empty base gives
            // is_limited_day=0.
            s.Append("is_limited_day=" + is_limited_day);
            return s.ToString();
        }

        /// <summary>
        /// リクエストペイロードをデータ構造に変換
        /// </summary>
        public override object[] Pack()
        {
            var objects = new List<object>();

            objects.AddRange(base.Pack());
            // A single int follows the base slots, and Unpack reads it from the same position.
            objects.Add(is_limited_day);

            return objects.ToArray();
        }

        /// <summary>
        /// データ構造をペイロードに解凍
        /// </summary>
        public override void Unpack(object[] obj, ref int count)
        {
            base.Unpack(obj, ref count);

            // This advances the cursor one past the base slots, and a missing slot throws
            // IndexOutOfRangeException.
            is_limited_day = System.Convert.ToInt32(obj[count++]);
        }
    }
}
