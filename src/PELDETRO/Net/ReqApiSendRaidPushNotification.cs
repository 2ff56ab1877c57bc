/*
 * Forms the "send_raid_push_notification" request, not secure and not sync, carrying raid_id and
 * raid_template_id. Both ints are checked against the whole int range. Post data, Pack and Unpack
 * put raid_id before raid_template_id, after the base fields.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;

namespace PELDETRO.Net
{
	public class ReqApiSendRaidPushNotification : ReqApiBase
	{
		public ReqApiSendRaidPushNotification() : base()
		{
		}
		public override string ApiName
		{
			get
			{
				return "send_raid_push_notification";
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
		public int raid_id { get; set; }
		public int raid_template_id { get; set; }
		public override bool IsValid()
		{
			if (!base.IsValid())
				return false;
			if (!IsValid_int(this.raid_id, true, int.MinValue, int.MaxValue))
				return false;
			if (!IsValid_int(this.raid_template_id, true, int.MinValue, int.MaxValue))
				return false;
			return true;
		}
		public override string ToPostData()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(base.ToPostData());
			if (sb.Length > 0) sb.Append("&");
			// The ints become text by string concatenation, so a raid_id of 42 gives "raid_id=42".
			sb.Append("raid_id=" + this.raid_id);
			sb.Append("&raid_template_id=" + this.raid_template_id);
			return sb.ToString();
		}
		public override object[] Pack()
		{
			List<object> ret = new List<object>(base.Pack());
			ret.Add(this.raid_id);
			ret.Add(this.raid_template_id);
			return ret.ToArray();
		}
		public override void Unpack(object[] obj, ref int count)
		{
			base.Unpack(obj, ref count);
			// Convert.ToInt32 returns 0 for a null slot and throws OverflowException when a larger
			// integer is outside int range.
			this.raid_id = Convert.ToInt32(obj[count++]);
			this.raid_template_id = Convert.ToInt32(obj[count++]);
		}
	}
}
