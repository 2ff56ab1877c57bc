/*
 * Models the "scm_regular_login" request, flagged secure and not sync, with acc_id, acc_pw and
 * device. IsValid checks each string after the base checks. ToPostData, Pack and Unpack keep one
 * field order after the base data, so a packed array round-trips through Unpack.
 */
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;

namespace PELDETRO.Net
{
	public class ReqApiScmRegularLogin : ReqApiBase
	{
		public ReqApiScmRegularLogin() : base()
		{
		}
		public override string ApiName
		{
			get
			{
				return "scm_regular_login";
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
		public string acc_pw { get; set; }
		public string device { get; set; }
		public override bool IsValid()
		{
			if (!base.IsValid())
				return false;
			if (!IsValid_string(this.acc_id, true))
				return false;
			if (!IsValid_string(this.acc_pw, true))
				return false;
			if (!IsValid_string(this.device, true))
				return false;
			return true;
		}
		public override string ToPostData()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(base.ToPostData());
			// If the base yields "a=1", the result is "a=1&acc_id=...&acc_pw=...&device=...". If
			// the base yields nothing, the result begins at "acc_id=".
			if (sb.Length > 0) sb.Append("&");
			sb.Append("acc_id=" + this.acc_id);
			sb.Append("&acc_pw=" + this.acc_pw);
			sb.Append("&device=" + this.device);
			return sb.ToString();
		}
		public override object[] Pack()
		{
			List<object> ret = new List<object>(base.Pack());
			ret.Add(this.acc_id);
			ret.Add(this.acc_pw);
			ret.Add(this.device);
			return ret.ToArray();
		}
		public override void Unpack(object[] obj, ref int count)
		{
			base.Unpack(obj, ref count);
			// count starts where the base stopped and ends three slots further on.
			this.acc_id = Encoding.UTF8.GetString(obj[count++] as byte[]);
			this.acc_pw = Encoding.UTF8.GetString(obj[count++] as byte[]);
			this.device = Encoding.UTF8.GetString(obj[count++] as byte[]);
		}
	}
}
