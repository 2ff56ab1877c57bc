using System;
using System.Collections.Generic;
using System.Text;

namespace PELDETRO.Net
{
	/// <summary>
	/// Request sent as draw_gacha_lots, with the same gacha_id and use_type as
	/// ReqApiBoxGachaDrawLots but no version.
	/// </summary>
	public class ReqApiDrawGachaLots : ReqApiBase
	{
		#region Static Fields
		#endregion

		#region Constructor
		public ReqApiDrawGachaLots() : base()
		{
		}
		#endregion


		#region Essential Members of Base Class
		public override string ApiName
		{
			get
			{
				return	"draw_gacha_lots";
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
		/// Gets or sets the gacha_id.
		/// </summary>
		public Int32 gacha_id
		{
			get;
			set;
		}
		/// <summary>
		/// Gets or sets the use_type.
		/// </summary>
		public Int32 use_type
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
			if (!IsValid_int(gacha_id, true, Int32.MinValue, Int32.MaxValue)) {
				return	false;
			}
			if (!IsValid_int(use_type, true, Int32.MinValue, Int32.MaxValue)) {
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
			// With an empty base, gacha_id 3 and use_type 1 give "gacha_id=3&use_type=1" with no
			// leading "&".
			if (sbPostData.Length > 0) {
				sbPostData.Append("&");
			}
			sbPostData.Append("gacha_id=" + gacha_id);
			sbPostData.Append("&use_type=" + use_type);
			return	sbPostData.ToString();
		}
		public override object[] Pack()
		{
			// Pack
			List<object>	lisPack	= new List<object>();
			lisPack.AddRange(base.Pack());
			lisPack.Add(gacha_id);
			lisPack.Add(use_type);
			return	lisPack.ToArray();
		}
		public override void Unpack( object[] obj, ref int count )
		{
			// Reads gacha_id then use_type, matching Pack; count ends two past the base's slots.
			base.Unpack( obj, ref count );
			gacha_id	= Convert.ToInt32(obj[count++]);
			use_type	= Convert.ToInt32(obj[count++]);
		}
		#endregion
	}
}
