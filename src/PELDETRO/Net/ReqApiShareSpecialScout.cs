/*
 * Assembles the "share_special_scout" request, not secure and not sync, with player_id_csv,
 * scout_id and success_num. IsValid checks the two strings, then the int across its full range.
 * ToPostData, Pack and Unpack keep the order player_id_csv, scout_id, success_num after the base
 * fields, so changing the order in one of them means changing it in all three.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;

namespace PELDETRO.Net
{
	public class ReqApiShareSpecialScout : ReqApiBase
	{
		public ReqApiShareSpecialScout() : base()
		{
		}
		public override string ApiName
		{
			get
			{
				return "share_special_scout";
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
		public string player_id_csv { get; set; }
		public string scout_id { get; set; }
		public int success_num { get; set; }
		public override bool IsValid()
		{
			if (!base.IsValid())
				return false;
			if (!IsValid_string(this.player_id_csv, true))
				return false;
			if (!IsValid_string(this.scout_id, true))
				return false;
			if (!IsValid_int(this.success_num, true, int.MinValue, int.MaxValue))
				return false;
			return true;
		}
		public override string ToPostData()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(base.ToPostData());
			if (sb.Length > 0) sb.Append("&");
			sb.Append("player_id_csv=" + this.player_id_csv);
			sb.Append("&scout_id=" + this.scout_id);
			// For example, with empty base output, the values "1,2", "s" and 3 give
			// "player_id_csv=1,2&scout_id=s&success_num=3".
			sb.Append("&success_num=" + this.success_num);
			return sb.ToString();
		}
		public override object[] Pack()
		{
			List<object> ret = new List<object>(base.Pack());
			ret.Add(this.player_id_csv);
			ret.Add(this.scout_id);
			ret.Add(this.success_num);
			return ret.ToArray();
		}
		public override void Unpack(object[] obj, ref int count)
		{
			base.Unpack(obj, ref count);
			// Two byte[] slots are decoded as UTF-8, then one numeric slot is read through
			// Convert.ToInt32.
			this.player_id_csv = Encoding.UTF8.GetString(obj[count++] as byte[]);
			this.scout_id = Encoding.UTF8.GetString(obj[count++] as byte[]);
			this.success_num = Convert.ToInt32(obj[count++]);
		}
	}
}
