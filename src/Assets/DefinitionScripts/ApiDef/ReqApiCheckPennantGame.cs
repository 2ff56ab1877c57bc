using System;
using System.Collections.Generic;
using System.Text;

namespace PELDETRO.Net
{
	/// <summary>
	/// Request sent as check_pennant_game; it has the same shape as ReqApiCheckPennantEvent but
	/// carries game_num instead of event_num.
	/// </summary>
	public class ReqApiCheckPennantGame : ReqApiBase
	{
		#region Static Fields
		#endregion

		#region Constructor
		public ReqApiCheckPennantGame() : base()
		{
		}
		#endregion


		#region Essential Members of Base Class
		public override string ApiName
		{
			get
			{
				return	"check_pennant_game";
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
		/// Gets or sets the pennant_id.
		/// </summary>
		public Int32 pennant_id
		{
			get;
			set;
		}
		/// <summary>
		/// Gets or sets the game_num.
		/// </summary>
		public Int32 game_num
		{
			get;
			set;
		}
		/// <summary>
		/// Gets or sets the pennant_num.
		/// </summary>
		public Int32 pennant_num
		{
			get;
			set;
		}
		/// <summary>
		/// Gets or sets the skip_flag.
		/// </summary>
		public Int32 skip_flag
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
			if (!IsValid_int(pennant_id, true, Int32.MinValue, Int32.MaxValue)) {
				return	false;
			}
			if (!IsValid_int(game_num, true, Int32.MinValue, Int32.MaxValue)) {
				return	false;
			}
			if (!IsValid_int(pennant_num, true, Int32.MinValue, Int32.MaxValue)) {
				return	false;
			}
			// skip_flag is given the full Int32 bounds like the other fields, not a 0-to-1 range.
			if (!IsValid_int(skip_flag, true, Int32.MinValue, Int32.MaxValue)) {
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
			// Key order matches Pack order: pennant_id, game_num, pennant_num, skip_flag.
			sbPostData.Append("pennant_id=" + pennant_id);
			sbPostData.Append("&game_num=" + game_num);
			sbPostData.Append("&pennant_num=" + pennant_num);
			sbPostData.Append("&skip_flag=" + skip_flag);
			return	sbPostData.ToString();
		}
		public override object[] Pack()
		{
			// Pack
			List<object>	lisPack	= new List<object>();
			lisPack.AddRange(base.Pack());
			lisPack.Add(pennant_id);
			lisPack.Add(game_num);
			lisPack.Add(pennant_num);
			lisPack.Add(skip_flag);
			return	lisPack.ToArray();
		}
		public override void Unpack( object[] obj, ref int count )
		{
			// Four slots are read by position after the base ones; reordering Pack without this
			// method would hand game_num the wrong value.
			base.Unpack( obj, ref count );
			pennant_id	= Convert.ToInt32(obj[count++]);
			game_num	= Convert.ToInt32(obj[count++]);
			pennant_num	= Convert.ToInt32(obj[count++]);
			skip_flag	= Convert.ToInt32(obj[count++]);
		}
		#endregion
	}
}
