using System;
using System.Collections.Generic;
using System.Text;

namespace PELDETRO.Net
{
	/// <summary>
	/// Request sent as exec_ability_explosion with type, exec_type, card_index and
	/// need_ticket_count.
	/// </summary>
	public class ReqApiExecAbilityExplosion : ReqApiBase
	{
		#region Static Fields
		#endregion

		#region Constructor
		public ReqApiExecAbilityExplosion() : base()
		{
		}
		#endregion


		#region Essential Members of Base Class
		public override string ApiName
		{
			get
			{
				return	"exec_ability_explosion";
			}
		}
		public override bool IsSync
		{
			get
			{
				return	false;
			}
		}
		public override bool IsSecure
		{
			get
			{
				return	false;
			}
		}
		#endregion




		#region Public Properties
		/// <summary>
		/// Gets or sets the type.
		/// </summary>
		public Int32 type
		{
			get;
			set;
		}
		/// <summary>
		/// Gets or sets the exec_type.
		/// </summary>
		public Int32 exec_type
		{
			get;
			set;
		}
		/// <summary>
		/// Gets or sets the card_index.
		/// </summary>
		public Int32 card_index
		{
			get;
			set;
		}
		/// <summary>
		/// Gets or sets the need_ticket_count.
		/// </summary>
		public Int32 need_ticket_count
		{
			get;
			set;
		}
		#endregion


		#region Public Methods
		/// <summary>
		/// Determines whether this instance is valid.
		/// </summary>
		/// <returns>
		/// <c>true</c> if this instance is valid; otherwise, <c>false</c>.
		/// </returns>
		public override bool IsValid()
		{
			if (!base.IsValid()) {
				return	false;
			}
			// type and exec_type get bounds 0 and 1, card_index the whole Int32 range, and
			// need_ticket_count a lower bound of 0. Changing a bound changes which requests pass.
			if (!IsValid_int(type, true, 0, 1)) {
				return	false;
			}
			if (!IsValid_int(exec_type, true, 0, 1)) {
				return	false;
			}
			if (!IsValid_int(card_index, true, Int32.MinValue, Int32.MaxValue)) {
				return	false;
			}
			if (!IsValid_int(need_ticket_count, true, 0, Int32.MaxValue)) {
				return	false;
			}
			return	true;
		}
		/// <summary>
		/// Converts to post data.
		/// </summary>
		/// <returns>
		/// The post data.
		/// </returns>
		public override string ToPostData()
		{
			// Build String
			StringBuilder	sbPostData	= new StringBuilder();
			sbPostData.Append(base.ToPostData());
			if (sbPostData.Length > 0) {
				sbPostData.Append("&");
			}
			// Keys follow Pack order, e.g. "type=1&exec_type=0&card_index=5&need_ticket_count=2".
			sbPostData.Append("type=" + type);
			sbPostData.Append("&exec_type=" + exec_type);
			sbPostData.Append("&card_index=" + card_index);
			sbPostData.Append("&need_ticket_count=" + need_ticket_count);
			return	sbPostData.ToString();
		}
		public override object[] Pack()
		{
			// Pack
			List<object>	lisPack	= new List<object>();
			lisPack.AddRange(base.Pack());
			lisPack.Add(type);
			lisPack.Add(exec_type);
			lisPack.Add(card_index);
			lisPack.Add(need_ticket_count);
			return	lisPack.ToArray();
		}
		public override void Unpack( object[] obj, ref int count )
		{
			// Values read here are not run through IsValid's bounds, and their order must match
			// Pack.
			base.Unpack( obj, ref count );
			type	= Convert.ToInt32(obj[count++]);
			exec_type	= Convert.ToInt32(obj[count++]);
			card_index	= Convert.ToInt32(obj[count++]);
			need_ticket_count	= Convert.ToInt32(obj[count++]);
		}
		#endregion
	}
}
