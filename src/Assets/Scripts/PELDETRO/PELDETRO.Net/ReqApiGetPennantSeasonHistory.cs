/*
 * Describes a request that carries target_player_id on top of the base request's values. IsValid
 * runs the base check before its own. ToPostData appends a form-style key=value pair to the base
 * text, and Pack and Unpack move the same values through a flat object array. Pack and Unpack must
 * keep the same order, base values first, or fields land in the wrong slots.
 */
using System.Collections.Generic;
using System.Text;

namespace PELDETRO.Net
{
    /// <summary>
    /// ペナント勝敗記録取得
    /// </summary>
    public class ReqApiGetPennantSeasonHistory : ReqApiBase
    {
        /// <summary>
        /// API名を返す
        /// </summary>
        public override string ApiName
        {
            get { return "get_pennant_season_history"; }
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
        /// 対象プレイヤーID
        /// </summary>
        public int target_player_id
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
            if (!IsValid_int(target_player_id, true, int.MinValue, int.MaxValue))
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
            // The ampersand is added only when the base wrote something. With an empty base and
            // target_player_id 42, the result is target_player_id=42 with no leading separator.
            if (s.Length > 0)
                s.Append("&");
            s.Append("target_player_id=" + target_player_id);
            return s.ToString();
        }

        /// <summary>
        /// リクエストペイロードをデータ構造に変換
        /// </summary>
        public override object[] Pack()
        {
            var objects = new List<object>();

            objects.AddRange(base.Pack());
            objects.Add(target_player_id);

            return objects.ToArray();
        }

        /// <summary>
        /// データ構造をペイロードに解凍
        /// </summary>
        public override void Unpack(object[] obj, ref int count)
        {
            base.Unpack(obj, ref count);

            // count is a shared cursor that base.Unpack advances past the inherited slots. If the
            // base stops at 3, the id is read from obj[3] and count leaves at 4.
            target_player_id = System.Convert.ToInt32(obj[count++]);
        }
    }
}
