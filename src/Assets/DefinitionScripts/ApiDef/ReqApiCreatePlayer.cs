using System;
using System.Collections.Generic;
using System.Text;

namespace PELDETRO.Net
{
	/// <summary>
	/// Request sent as create_player, mixing two integers with the team_name and owner_name
	/// strings.
	/// </summary>
	public class ReqApiCreatePlayer : ReqApiBase
	{
		#region Static Fields
		#endregion

		#region Constructor
		public ReqApiCreatePlayer() : base()
		{
		}
		#endregion


		#region Essential Members of Base Class
		public override string ApiName
		{
			get
			{
				return	"create_player";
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
		/// Gets or sets the home_ground_id.
		/// </summary>
		public Int32 home_ground_id
		{
			get;
			set;
		}
		/// <summary>
		/// Gets or sets the team_name.
		/// </summary>
		public String team_name
		{
			get;
			set;
		}
		/// <summary>
		/// Gets or sets the owner_name.
		/// </summary>
		public String owner_name
		{
			get;
			set;
		}
		/// <summary>
		/// Gets or sets the fun_team_id.
		/// </summary>
		public Int32 fun_team_id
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
			if (!IsValid_int(home_ground_id, true, Int32.MinValue, Int32.MaxValue)) {
				return	false;
			}
			// Strings go through IsValid_string rather than IsValid_int; both names are checked
			// with the same true argument.
			if (!IsValid_string(team_name, true)) {
				return	false;
			}
			if (!IsValid_string(owner_name, true)) {
				return	false;
			}
			if (!IsValid_int(fun_team_id, true, Int32.MinValue, Int32.MaxValue)) {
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
			sbPostData.Append("home_ground_id=" + home_ground_id);
			// A null team_name or owner_name concatenates as nothing, giving "team_name=" with no
			// value.
			sbPostData.Append("&team_name=" + team_name);
			sbPostData.Append("&owner_name=" + owner_name);
			sbPostData.Append("&fun_team_id=" + fun_team_id);
			return	sbPostData.ToString();
		}
		public override object[] Pack()
		{
			// Pack
			List<object>	lisPack	= new List<object>();
			lisPack.AddRange(base.Pack());
			lisPack.Add(home_ground_id);
			lisPack.Add(team_name);
			lisPack.Add(owner_name);
			lisPack.Add(fun_team_id);
			return	lisPack.ToArray();
		}
		public override void Unpack( object[] obj, ref int count )
		{
			// Order is home_ground_id, team_name, owner_name, fun_team_id, matching Pack.
			base.Unpack( obj, ref count );
			home_ground_id	= Convert.ToInt32(obj[count++]);
			// String slots must hold UTF-8 byte arrays; any other type makes the as-cast yield
			// null and GetString throw ArgumentNullException.
			team_name	= Encoding.UTF8.GetString(obj[count++] as byte[]);
			owner_name	= Encoding.UTF8.GetString(obj[count++] as byte[]);
			fun_team_id	= Convert.ToInt32(obj[count++]);
		}
		#endregion
	}
}
