using System;
using System.Collections.Generic;
using System.Text;

namespace PELDETRO.Net
{
	/// <summary>
	/// Request sent as exec_special_scout. present_index is declared as a String, while the other
	/// three fields are Int32.
	/// </summary>
	public class ReqApiExecSpecialScout : ReqApiBase
	{
		#region Static Fields
		#endregion

		#region Constructor
		public ReqApiExecSpecialScout() : base()
		{
		}
		#endregion


		#region Essential Members of Base Class
		public override string ApiName
		{
			get
			{
				return	"exec_special_scout";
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
		/// Gets or sets the present_index.
		/// </summary>
		public String present_index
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
		/// Gets or sets the scout_id.
		/// </summary>
		public Int32 scout_id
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
			// type and exec_type get bounds 0 and 1, and present_index goes through the string
			// check between them.
			if (!IsValid_int(type, true, 0, 1)) {
				return	false;
			}
			if (!IsValid_string(present_index, true)) {
				return	false;
			}
			if (!IsValid_int(exec_type, true, 0, 1)) {
				return	false;
			}
			if (!IsValid_int(scout_id, true, Int32.MinValue, Int32.MaxValue)) {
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
			sbPostData.Append("type=" + type);
			// present_index is appended as text; a null value gives "present_index=" with nothing
			// after it.
			sbPostData.Append("&present_index=" + present_index);
			sbPostData.Append("&exec_type=" + exec_type);
			sbPostData.Append("&scout_id=" + scout_id);
			return	sbPostData.ToString();
		}
		public override object[] Pack()
		{
			// Pack
			List<object>	lisPack	= new List<object>();
			lisPack.AddRange(base.Pack());
			lisPack.Add(type);
			lisPack.Add(present_index);
			lisPack.Add(exec_type);
			lisPack.Add(scout_id);
			return	lisPack.ToArray();
		}
		public override void Unpack( object[] obj, ref int count )
		{
			// Slots are type, present_index, exec_type, scout_id in Pack order; the present_index
			// slot must be a UTF-8 byte array or GetString throws.
			base.Unpack( obj, ref count );
			type	= Convert.ToInt32(obj[count++]);
			present_index	= Encoding.UTF8.GetString(obj[count++] as byte[]);
			exec_type	= Convert.ToInt32(obj[count++]);
			scout_id	= Convert.ToInt32(obj[count++]);
		}
		#endregion
	}
}
