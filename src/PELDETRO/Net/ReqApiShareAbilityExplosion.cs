/*
 * Packages the "share_ability_explosion" request, not secure and not sync, whose only field is the
 * target_id_csv string. Validation and the three conversions all treat the base fields first and
 * this string last.
 */
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;

namespace PELDETRO.Net
{
	public class ReqApiShareAbilityExplosion : ReqApiBase
	{
		public ReqApiShareAbilityExplosion() : base()
		{
		}
		public override string ApiName
		{
			get
			{
				return "share_ability_explosion";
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
		public string target_id_csv { get; set; }
		public override bool IsValid()
		{
			if (!base.IsValid())
				return false;
			if (!IsValid_string(this.target_id_csv, true))
				return false;
			return true;
		}
		public override string ToPostData()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(base.ToPostData());
			if (sb.Length > 0) sb.Append("&");
			// For example, "3,5" with empty base output gives "target_id_csv=3,5".
			sb.Append("target_id_csv=" + this.target_id_csv);
			return sb.ToString();
		}
		public override object[] Pack()
		{
			List<object> ret = new List<object>(base.Pack());
			ret.Add(this.target_id_csv);
			return ret.ToArray();
		}
		public override void Unpack(object[] obj, ref int count)
		{
			base.Unpack(obj, ref count);
			// The slot must be a byte[]. It is decoded as UTF-8, and count then points past it.
			this.target_id_csv = Encoding.UTF8.GetString(obj[count++] as byte[]);
		}
	}
}
