/*
 * Describes a request with the same two fields as the starting-member request, target_player_id
 * and player_type, but under the API name get_team. IsValid passes player_type bounds 0 and 1,
 * while the id gets the full int range. The remaining steps write and read base values first, then
 * the id, then the type.
 */
using System.Collections.Generic;
using System.Text;

namespace PELDETRO.Net
{
    /// <summary>
    /// スターティングメンバー取得
    /// </summary>
    public class ReqApiGetTeam : ReqApiBase
    {
        /// <summary>
        /// API名を返す
        /// </summary>
        public override string ApiName
        {
            get { return "get_team"; }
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
        /// 選手種別
        /// </summary>
        public int player_type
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
            // Passes 0 and 1 as bounds, the only narrowed range in this request.
            if (!IsValid_int(player_type, true, 0, 1))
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
            // Guarding the separator on length means that, with an empty base, the output starts
            // at target_player_id= rather than with an ampersand.
            if (s.Length > 0)
                s.Append("&");
            s.Append("target_player_id=" + target_player_id);
            s.Append("&player_type=" + player_type);
            return s.ToString();
        }

        /// <summary>
        /// リクエストペイロードをデータ構造に変換
        /// </summary>
        public override object[] Pack()
        {
            var objects = new List<object>();

            // The base slots occupy the front of the array. A base with three values puts
            // target_player_id at index 3 and player_type at index 4.
            objects.AddRange(base.Pack());
            objects.Add(target_player_id);
            objects.Add(player_type);

            return objects.ToArray();
        }

        /// <summary>
        /// データ構造をペイロードに解凍
        /// </summary>
        public override void Unpack(object[] obj, ref int count)
        {
            base.Unpack(obj, ref count);

            target_player_id = System.Convert.ToInt32(obj[count++]);
            // Each read post-increments the shared cursor, so the caller sees count moved by the
            // base's slots plus two.
            player_type = System.Convert.ToInt32(obj[count++]);
        }
    }
}
