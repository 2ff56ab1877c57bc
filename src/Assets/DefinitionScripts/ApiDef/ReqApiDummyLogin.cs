using System;
using System.Collections.Generic;
using System.Text;

namespace PELDETRO.Net
{
	/// <summary>
	/// Request sent as dummy_login; its only field is the dummy_id string.
	/// </summary>
	public class ReqApiDummyLogin : ReqApiBase
	{
		#region Static Fields
		#endregion

		#region Constructor
		public ReqApiDummyLogin() : base()
		{
		}
		#endregion


		#region Essential Members of Base Class
		public override string ApiName
		{
			get
			{
				return	"dummy_login";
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
		/// Gets or sets the dummy_id.
		/// </summary>
		public String dummy_id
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
			// The only field check here is a string check, made after the base checks.
			if (!IsValid_string(dummy_id, true)) {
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
			sbPostData.Append("dummy_id=" + dummy_id);
			return	sbPostData.ToString();
		}
		public override object[] Pack()
		{
			// Pack
			List<object>	lisPack	= new List<object>();
			lisPack.AddRange(base.Pack());
			lisPack.Add(dummy_id);
			return	lisPack.ToArray();
		}
		public override void Unpack( object[] obj, ref int count )
		{
			base.Unpack( obj, ref count );
			// The dummy_id slot must hold UTF-8 bytes; a string or null there makes the as-cast
			// give null and GetString throw.
			dummy_id	= Encoding.UTF8.GetString(obj[count++] as byte[]);
		}
		#endregion
	}
}
