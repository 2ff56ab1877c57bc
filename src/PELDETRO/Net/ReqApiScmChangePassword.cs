/*
 * Builds the "scm_change_password" request, which is flagged secure and not sync, and carries
 * acc_id, now_acc_pw, new_acc_pw and is_update. IsValid runs the base checks first and then checks
 * each field in turn, returning false at the first failure. ToPostData, Pack and Unpack all put
 * the base fields first and then these four in the same order, so Unpack can rebuild exactly what
 * Pack produced.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;

namespace PELDETRO.Net
{
	public class ReqApiScmChangePassword : ReqApiBase
	{
		public ReqApiScmChangePassword() : base()
		{
		}
		public override string ApiName
		{
			get
			{
				return "scm_change_password";
			}
		}
		public override bool IsSync
		{
			get
			{
				return false;
			}
		}
		public override bool IsSecure
		{
			get
			{
				return true;
			}
		}
		public string acc_id { get; set; }
		public string now_acc_pw { get; set; }
		public string new_acc_pw { get; set; }
		public int is_update { get; set; }
		public override bool IsValid()
		{
			if (!base.IsValid())
				return false;
			if (!IsValid_string(this.acc_id, true))
				return false;
			if (!IsValid_string(this.now_acc_pw, true))
				return false;
			if (!IsValid_string(this.new_acc_pw, true))
				return false;
			// is_update is the only field here given a narrow range: 0 through 1.
			if (!IsValid_int(this.is_update, false, 0, 1))
				return false;
			return true;
		}
		public override string ToPostData()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(base.ToPostData());
			// The "&" goes in only when the base wrote something. With empty base output the
			// result starts directly at "acc_id=".
			if (sb.Length > 0) sb.Append("&");
			sb.Append("acc_id=" + this.acc_id);
			sb.Append("&now_acc_pw=" + this.now_acc_pw);
			sb.Append("&new_acc_pw=" + this.new_acc_pw);
			sb.Append("&is_update=" + this.is_update.ToString());
			return sb.ToString();
		}
		public override object[] Pack()
		{
			List<object> ret = new List<object>(base.Pack());
			ret.Add(this.acc_id);
			ret.Add(this.now_acc_pw);
			ret.Add(this.new_acc_pw);
			ret.Add(this.is_update);
			return ret.ToArray();
		}
		public override void Unpack(object[] obj, ref int count)
		{
			base.Unpack(obj, ref count);
			// count is shared with the base reads and moves one slot per field. Each string slot
			// must hold a byte[] that is decoded as UTF-8. Any other type becomes null through
			// "as", and GetString then throws.
			this.acc_id = Encoding.UTF8.GetString(obj[count++] as byte[]);
			this.now_acc_pw = Encoding.UTF8.GetString(obj[count++] as byte[]);
			this.new_acc_pw = Encoding.UTF8.GetString(obj[count++] as byte[]);
			this.is_update = Convert.ToInt32(obj[count++]);
		}
	}
}
