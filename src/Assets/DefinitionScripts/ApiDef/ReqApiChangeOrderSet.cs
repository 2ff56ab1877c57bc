using System;
using System.Collections.Generic;
using System.Text;

namespace PELDETRO.Net
{
	/// <summary>
	/// Request sent as change_order_set, carrying set0, set1 and set2 as three separate integers
	/// after the base fields.
	/// </summary>
	public class ReqApiChangeOrderSet : ReqApiBase
	{
		#region Static Fields
		#endregion

		#region Constructor
		public ReqApiChangeOrderSet() : base()
		{
		}
		#endregion


		#region Essential Members of Base Class
		public override string ApiName
		{
			get
			{
				return	"change_order_set";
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
		/// Gets or sets the set0.
		/// </summary>
		public Int32 set0
		{
			get;
			set;
		}
		/// <summary>
		/// Gets or sets the set1.
		/// </summary>
		public Int32 set1
		{
			get;
			set;
		}
		/// <summary>
		/// Gets or sets the set2.
		/// </summary>
		public Int32 set2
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
			// The three checks run in field order, and the first failure returns false.
			if (!IsValid_int(set0, true, Int32.MinValue, Int32.MaxValue)) {
				return	false;
			}
			if (!IsValid_int(set1, true, Int32.MinValue, Int32.MaxValue)) {
				return	false;
			}
			if (!IsValid_int(set2, true, Int32.MinValue, Int32.MaxValue)) {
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
			// With an empty base and sets 4, 0 and 2, this builds "set0=4&set1=0&set2=2".
			sbPostData.Append("set0=" + set0);
			sbPostData.Append("&set1=" + set1);
			sbPostData.Append("&set2=" + set2);
			return	sbPostData.ToString();
		}
		public override object[] Pack()
		{
			// Pack
			List<object>	lisPack	= new List<object>();
			lisPack.AddRange(base.Pack());
			lisPack.Add(set0);
			lisPack.Add(set1);
			lisPack.Add(set2);
			return	lisPack.ToArray();
		}
		public override void Unpack( object[] obj, ref int count )
		{
			// set0, set1 and set2 are read by position, so Pack and Unpack must keep the same
			// order or values land in the wrong set.
			base.Unpack( obj, ref count );
			set0	= Convert.ToInt32(obj[count++]);
			set1	= Convert.ToInt32(obj[count++]);
			set2	= Convert.ToInt32(obj[count++]);
		}
		#endregion
	}
}
