/*
 * Describes a paged request with offset, count and invite_id after the base request's values. The
 * window fields come first and invite_id last. Validation, form text, Pack and Unpack all use the
 * order offset, count, invite_id after the base.
 */
using System.Collections.Generic;
using System.Text;

namespace PELDETRO.Net
{
    /// <summary>
    /// 被招待者情報取得
    /// </summary>
    public class ReqApiInviteInviteeList : ReqApiBase
    {
        /// <summary>
        /// API名を返す
        /// </summary>
        public override string ApiName
        {
            get { return "invite_invitee_list"; }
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
        /// 取得招待番号
        /// </summary>
        public int invite_id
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
            // Base validation runs first, and any failure skips the remaining checks.
            if (!IsValid_int(offset, true, int.MinValue, int.MaxValue))
                return false;
            if (!IsValid_int(count, true, int.MinValue, int.MaxValue))
                return false;
            // invite_id is checked last, with the same full-int bounds as offset and count.
            if (!IsValid_int(invite_id, true, int.MinValue, int.MaxValue))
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
            s.Append("offset=" + offset);
            s.Append("&count=" + count);
            // offset 0, count 20 and invite_id 3 on an empty base give
            // offset=0&count=20&invite_id=3.
            s.Append("&invite_id=" + invite_id);
            return s.ToString();
        }

        /// <summary>
        /// リクエストペイロードをデータ構造に変換
        /// </summary>
        public override object[] Pack()
        {
            var objects = new List<object>();

            objects.AddRange(base.Pack());
            objects.Add(offset);
            objects.Add(count);
            // invite_id sits after offset and count in the array, matching the order Unpack reads
            // them.
            objects.Add(invite_id);

            return objects.ToArray();
        }

        /// <summary>
        /// データ構造をペイロードに解凍
        /// </summary>
        public override void Unpack(object[] obj, ref int count)
        {
            base.Unpack(obj, ref count);

            offset = System.Convert.ToInt32(obj[count++]);
            // Writing to this.count stores the property. The parameter also named count is the
            // cursor and keeps advancing, ending three slots past the base.
            this.count = System.Convert.ToInt32(obj[count++]);
            // This is read after count, so if base.Unpack stops at 1, invite_id comes from obj[3].
            invite_id = System.Convert.ToInt32(obj[count++]);
        }
    }
}
