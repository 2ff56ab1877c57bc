/*
 * Builds the "step_gacha_redraw_retry" request, not secure and not sync, carrying gacha_id and
 * players_redraw_state_csv. ToPostData, Pack and Unpack handle gacha_id first and the csv string
 * second, after the base fields. IsValid runs the base checks and the full-range int check on
 * gacha_id.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;

namespace PELDETRO.Net
{
	public class ReqApiStepGachaRedrawRetry : ReqApiBase
	{
		public ReqApiStepGachaRedrawRetry() : base()
		{
		}
		public override string ApiName
		{
			get
			{
				return "step_gacha_redraw_retry";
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
		public string players_redraw_state_csv { get; set; }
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
			sb.Append("gacha_id=" + this.gacha_id);
			// For example, gacha_id 7 and "1,0" with empty base output give
			// "gacha_id=7&players_redraw_state_csv=1,0".
			sb.Append("&players_redraw_state_csv=" + this.players_redraw_state_csv);
			return sb.ToString();
		}
		public override object[] Pack()
		{
			List<object> ret = new List<object>(base.Pack());
			ret.Add(this.gacha_id);
			ret.Add(this.players_redraw_state_csv);
			return ret.ToArray();
		}
		public override void Unpack(object[] obj, ref int count)
		{
			base.Unpack(obj, ref count);
			// The two slots have different types: the first is read as a number through
			// Convert.ToInt32, and the second as UTF-8 bytes.
			this.gacha_id = Convert.ToInt32(obj[count++]);
			this.players_redraw_state_csv = Encoding.UTF8.GetString(obj[count++] as byte[]);
		}
	}
}
