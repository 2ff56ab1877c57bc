/*
 * Specifies the "special_upgrade" request, not secure and not sync, carrying card_index and
 * target_item_index. Both ints are checked against the full int range. Every form writes
 * card_index before target_item_index, after the base fields.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;

namespace PELDETRO.Net
{
	public class ReqApiSpecialUpgrade : ReqApiBase
	{
		public ReqApiSpecialUpgrade() : base()
		{
		}
		public override string ApiName
		{
			get
			{
				return "special_upgrade";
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
		public int card_index { get; set; }
		public int target_item_index { get; set; }
		public override bool IsValid()
		{
			if (!base.IsValid())
				return false;
			if (!IsValid_int(this.card_index, true, int.MinValue, int.MaxValue))
				return false;
			if (!IsValid_int(this.target_item_index, true, int.MinValue, int.MaxValue))
				return false;
			return true;
		}
		public override string ToPostData()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(base.ToPostData());
			if (sb.Length > 0) sb.Append("&");
			// For example, the values 5 and 9 with empty base output give
			// "card_index=5&target_item_index=9".
			sb.Append("card_index=" + this.card_index);
			sb.Append("&target_item_index=" + this.target_item_index);
			return sb.ToString();
		}
		public override object[] Pack()
		{
			List<object> ret = new List<object>(base.Pack());
			ret.Add(this.card_index);
			ret.Add(this.target_item_index);
			return ret.ToArray();
		}
		public override void Unpack(object[] obj, ref int count)
		{
			base.Unpack(obj, ref count);
			// These reads must match Pack's order. Both fields are ints, so swapping the reads
			// would exchange the values without any error.
			this.card_index = Convert.ToInt32(obj[count++]);
			this.target_item_index = Convert.ToInt32(obj[count++]);
		}
	}
}
