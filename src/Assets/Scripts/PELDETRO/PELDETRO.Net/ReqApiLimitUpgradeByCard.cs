/*
 * Describes a request naming two cards by card_index and target_card_index after the base
 * request's values. Both ints take the same full-range validation. All four steps handle them in
 * the order card_index then target_card_index, which Pack and Unpack must keep in step.
 */
using System.Collections.Generic;
using System.Text;

namespace PELDETRO.Net
{
    /// <summary>
    /// カード強化合成
    /// </summary>
    public class ReqApiLimitUpgradeByCard : ReqApiBase
    {
        /// <summary>
        /// API名を返す
        /// </summary>
        public override string ApiName
        {
            get { return "limit_upgrade_by_card"; }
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
        /// 強化される選手のカードID
        /// </summary>
        public int card_index
        {
            get;
            set;
        }

        /// <summary>
        /// 強化母体となる選手のカードID
        /// </summary>
        public int target_card_index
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
            if (!IsValid_int(card_index, true, int.MinValue, int.MaxValue))
                return false;
            // Nothing here compares the two indexes, so equal values are checked the same way as
            // different ones.
            if (!IsValid_int(target_card_index, true, int.MinValue, int.MaxValue))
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
            // An empty base means no leading ampersand.
            if (s.Length > 0)
                s.Append("&");
            s.Append("card_index=" + card_index);
            // card_index 4 and target_card_index 9 on an empty base give
            // card_index=4&target_card_index=9.
            s.Append("&target_card_index=" + target_card_index);
            return s.ToString();
        }

        /// <summary>
        /// リクエストペイロードをデータ構造に変換
        /// </summary>
        public override object[] Pack()
        {
            var objects = new List<object>();

            // Putting base values first matches base.Unpack being called first on the reading
            // side.
            objects.AddRange(base.Pack());
            objects.Add(card_index);
            objects.Add(target_card_index);

            return objects.ToArray();
        }

        /// <summary>
        /// データ構造をペイロードに解凍
        /// </summary>
        public override void Unpack(object[] obj, ref int count)
        {
            base.Unpack(obj, ref count);

            card_index = System.Convert.ToInt32(obj[count++]);
            // Swapping this line with the one above, without the same change in Pack, would
            // exchange the two cards.
            target_card_index = System.Convert.ToInt32(obj[count++]);
        }
    }
}
