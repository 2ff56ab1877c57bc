/*
 * Wraps the "set_auto_sell" request, not secure and not sync, with a single int, auto_sell_flag.
 * IsValid passes the full int range as the bounds. The flag is written and read after the base
 * fields in every form.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;

namespace PELDETRO.Net
{
	public class ReqApiSetAutoSell : ReqApiBase
	{
		public ReqApiSetAutoSell() : base()
		{
		}
		public override string ApiName
		{
			get
			{
				return "set_auto_sell";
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
		public int auto_sell_flag { get; set; }
		public override bool IsValid()
		{
			if (!base.IsValid())
				return false;
			if (!IsValid_int(this.auto_sell_flag, true, int.MinValue, int.MaxValue))
				return false;
			return true;
		}
		public override string ToPostData()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(base.ToPostData());
			if (sb.Length > 0) sb.Append("&");
			// For example, a flag of 1 with empty base output gives "auto_sell_flag=1".
			sb.Append("auto_sell_flag=" + this.auto_sell_flag);
			return sb.ToString();
		}
		public override object[] Pack()
		{
			List<object> ret = new List<object>(base.Pack());
			ret.Add(this.auto_sell_flag);
			return ret.ToArray();
		}
		public override void Unpack(object[] obj, ref int count)
		{
			base.Unpack(obj, ref count);
			// A null slot gives 0 here through Convert.ToInt32.
			this.auto_sell_flag = Convert.ToInt32(obj[count++]);
		}
	}
}
