using System;
using System.Collections.Generic;
using System.Text;

namespace PELDETRO.Net
{
	/// <summary>
	/// Request sent as buy_medal_item. Fields, validation and encoding match ReqApiBuyItem, so only
	/// ApiName differs between the two classes.
	/// </summary>
	public class ReqApiBuyMedalItem : ReqApiBase
	{
		#region Static Fields
		#endregion

		#region Constructor
		public ReqApiBuyMedalItem() : base()
		{
		}
		#endregion


		#region Essential Members of Base Class
		public override string ApiName
		{
			get
			{
				return	"buy_medal_item";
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
		/// Gets or sets the item_template_id.
		/// </summary>
		public Int32 item_template_id
		{
			get;
			set;
		}
		/// <summary>
		/// Gets or sets the item_count.
		/// </summary>
		public Int32 item_count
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
			// Checks stop at the first failure; the base is checked before item_template_id and
			// item_count.
			if (!base.IsValid()) {
				return	false;
			}
			if (!IsValid_int(item_template_id, true, Int32.MinValue, Int32.MaxValue)) {
				return	false;
			}
			if (!IsValid_int(item_count, true, Int32.MinValue, Int32.MaxValue)) {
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
			// With an empty base, template 10 and count 3 give "item_template_id=10&item_count=3".
			sbPostData.Append("item_template_id=" + item_template_id);
			sbPostData.Append("&item_count=" + item_count);
			return	sbPostData.ToString();
		}
		public override object[] Pack()
		{
			// Pack
			List<object>	lisPack	= new List<object>();
			lisPack.AddRange(base.Pack());
			lisPack.Add(item_template_id);
			lisPack.Add(item_count);
			return	lisPack.ToArray();
		}
		public override void Unpack( object[] obj, ref int count )
		{
			// Reading must follow Pack order; count ends two slots past where the base left it.
			base.Unpack( obj, ref count );
			item_template_id	= Convert.ToInt32(obj[count++]);
			item_count	= Convert.ToInt32(obj[count++]);
		}
		#endregion
	}
}
