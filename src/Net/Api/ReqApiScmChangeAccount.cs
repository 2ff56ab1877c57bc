/*
 * Builds the scm_change_account request, for which IsSecure returns true. It carries five strings
 * and an is_update int. IsValid checks every one of them, and ToPostData and Pack write them after
 * the base fields. Unpack reads them back in the same order, the five strings as UTF-8 byte arrays
 * and the int last.
 */
using System.Collections.Generic;
using System.Text;

namespace PELDETRO.Net
{
    public class ReqApiScmChangeAccount : ReqApiBase
    {
        public ReqApiScmChangeAccount()
            : base()
        {

        }

        public override string ApiName
        {
            get { return "scm_change_account"; }
        }

        public override bool IsSync
        {
            get { return false; }
        }

        public override bool IsSecure
        {
            get { return true; }
        }

        public string new_acc_id { get; set; }
        public string now_acc_id { get; set; }
        public string now_acc_pw { get; set; }
        public string new_acc_pw { get; set; }
        public string birthday { get; set; }
        public int is_update { get; set; }

        public override bool IsValid()
        {
            if (!base.IsValid()) return false;
            if (!IsValid_string(new_acc_id, true)) return false;
            if (!IsValid_string(now_acc_id, true)) return false;
            if (!IsValid_string(now_acc_pw, true)) return false;
            if (!IsValid_string(new_acc_pw, true)) return false;
            if (!IsValid_string(birthday, true)) return false;
            // is_update must fall within bounds 0 and 1 and uses the flag false, while every
            // string above uses true.
            if (!IsValid_int(is_update, false, 0, 1)) return false;
            return true;
        }

        public override string ToPostData()
        {
            var sb = new StringBuilder();
            sb.Append(base.ToPostData());
            if (sb.Length > 0) sb.Append("&");
            // Fields go out in declaration order, new_acc_id before now_acc_id, which is also the
            // order Pack and Unpack use.
            sb.Append("new_acc_id=" + new_acc_id);
            sb.Append("&now_acc_id=" + now_acc_id);
            sb.Append("&now_acc_pw=" + now_acc_pw);
            sb.Append("&new_acc_pw=" + new_acc_pw);
            sb.Append("&birthday=" + birthday);
            sb.Append("&is_update=" + is_update);
            return sb.ToString();
        }

        public override object[] Pack()
        {
            var list = new List<object>();
            list.AddRange(base.Pack());
            list.Add(new_acc_id);
            list.Add(now_acc_id);
            list.Add(now_acc_pw);
            list.Add(new_acc_pw);
            list.Add(birthday);
            list.Add(is_update);
            return list.ToArray();
        }

        public override void Unpack(object[] obj, ref int count)
        {
            base.Unpack(obj, ref count);
            // Each string slot is read as a byte array; a slot holding anything else becomes null
            // through the as cast, and GetString then throws, so the five strings must precede
            // is_update exactly as Pack put them.
            new_acc_id = System.Text.Encoding.UTF8.GetString(obj[count++] as byte[]);
            now_acc_id = System.Text.Encoding.UTF8.GetString(obj[count++] as byte[]);
            now_acc_pw = System.Text.Encoding.UTF8.GetString(obj[count++] as byte[]);
            new_acc_pw = System.Text.Encoding.UTF8.GetString(obj[count++] as byte[]);
            birthday = System.Text.Encoding.UTF8.GetString(obj[count++] as byte[]);
            is_update = System.Convert.ToInt32(obj[count++]);
        }
    }
}
