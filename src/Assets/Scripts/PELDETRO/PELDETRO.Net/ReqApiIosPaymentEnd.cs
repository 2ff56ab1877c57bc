/*
 * Describes a request carrying a string apple_receipt_id and an int item_template_id after the
 * base request's values. The receipt is the only string field in this request. IsValid checks it
 * with IsValid_string, ToPostData appends it, and Unpack expects it as a UTF-8 byte array.
 */
using System.Collections.Generic;
using System.Text;

namespace PELDETRO.Net
{
    /// <summary>
    /// iOS決済処理結果
    /// </summary>
    public class ReqApiIosPaymentEnd : ReqApiBase
    {
        /// <summary>
        /// API名を返す
        /// </summary>
        public override string ApiName
        {
            get { return "ios_payment_end"; }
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
        /// appleレシートID
        /// </summary>
        public string apple_receipt_id
        {
            get;
            set;
        }

        /// <summary>
        /// アイテムテンプレートID
        /// </summary>
        public int item_template_id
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
            if (!IsValid_string(apple_receipt_id, true))
                return false;
            // The template id is checked only after the receipt string passes.
            if (!IsValid_int(item_template_id, true, int.MinValue, int.MaxValue))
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
            // Receipt r1 with item_template_id 50 on an empty base gives
            // apple_receipt_id=r1&item_template_id=50.
            s.Append("apple_receipt_id=" + apple_receipt_id);
            s.Append("&item_template_id=" + item_template_id);
            return s.ToString();
        }

        /// <summary>
        /// リクエストペイロードをデータ構造に変換
        /// </summary>
        public override object[] Pack()
        {
            var objects = new List<object>();

            objects.AddRange(base.Pack());
            // The receipt precedes the template id, which is the order Unpack also uses.
            objects.Add(apple_receipt_id);
            objects.Add(item_template_id);

            return objects.ToArray();
        }

        /// <summary>
        /// データ構造をペイロードに解凍
        /// </summary>
        public override void Unpack(object[] obj, ref int count)
        {
            base.Unpack(obj, ref count);

            // The slot is cast with as byte[] and decoded as UTF-8, so the incoming array must
            // hold the receipt as bytes in this position.
            apple_receipt_id = System.Text.Encoding.UTF8.GetString(obj[count++] as byte[]);
            // This is read one slot after the receipt, and count ends two past where base.Unpack
            // left it.
            item_template_id = System.Convert.ToInt32(obj[count++]);
        }
    }
}
