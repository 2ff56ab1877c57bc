/*
 * Sets out the "step_gacha_box_replenish" request, not secure and not sync, whose single field
 * gacha_id is checked across the whole int range. The id is handled after the base fields in post
 * data, Pack and Unpack.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;

namespace PELDETRO.Net
{
	public class ReqApiStepGachaBoxReplenish : ReqApiBase
	{
		public ReqApiStepGachaBoxReplenish() : base()
		{
		}
		public override string ApiName
		{
			get
			{
				return "step_gacha_box_replenish";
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
		public int gacha_id { get; set; }
		public override bool IsValid()
		{
			if (!base.IsValid())
				return false;
			if (!IsValid_int(this.gacha_id, true, int.MinValue, int.MaxValue))
				return false;
			return true;
		}
		public override string ToPostData()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(base.ToPostData());
			if (sb.Length > 0) sb.Append("&");
			// For example, empty base output with gacha_id 2 gives just "gacha_id=2".
			sb.Append("gacha_id=" + this.gacha_id);
			return sb.ToString();
		}
		public override object[] Pack()
		{
			List<object> ret = new List<object>(base.Pack());
			ret.Add(this.gacha_id);
			return ret.ToArray();
		}
		public override void Unpack(object[] obj, ref int count)
		{
			base.Unpack(obj, ref count);
			// The read must line up with Pack, which adds this one value after the base values.
			this.gacha_id = Convert.ToInt32(obj[count++]);
		}
	}
}
