/*
 * Sets up the "set_owner_vs_comment" request, not secure and not sync, sending one comment string.
 * The comment is checked, posted, packed and unpacked after the base fields, and it uses a single
 * slot.
 */
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;

namespace PELDETRO.Net
{
	public class ReqApiSetOwnerVsComment : ReqApiBase
	{
		public ReqApiSetOwnerVsComment() : base()
		{
		}
		public override string ApiName
		{
			get
			{
				return "set_owner_vs_comment";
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
				return false;
			}
		}
		public string comment { get; set; }
		public override bool IsValid()
		{
			if (!base.IsValid())
				return false;
			if (!IsValid_string(this.comment, true))
				return false;
			return true;
		}
		public override string ToPostData()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(base.ToPostData());
			if (sb.Length > 0) sb.Append("&");
			// The comment follows the base pairs. The "&" between them appears only when the base
			// output is nonempty.
			sb.Append("comment=" + this.comment);
			return sb.ToString();
		}
		public override object[] Pack()
		{
			List<object> ret = new List<object>(base.Pack());
			ret.Add(this.comment);
			return ret.ToArray();
		}
		public override void Unpack(object[] obj, ref int count)
		{
			base.Unpack(obj, ref count);
			// The slot is expected as UTF-8 bytes.
			this.comment = Encoding.UTF8.GetString(obj[count++] as byte[]);
		}
	}
}
