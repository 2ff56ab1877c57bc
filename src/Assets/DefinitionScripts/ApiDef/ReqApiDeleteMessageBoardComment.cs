using System;
using System.Collections.Generic;
using System.Text;

namespace PELDETRO.Net
{
	/// <summary>
	/// Request sent as delete_message_board_comment, naming the comment by target_player_id,
	/// message_index and register_date.
	/// </summary>
	public class ReqApiDeleteMessageBoardComment : ReqApiBase
	{
		#region Static Fields
		#endregion

		#region Constructor
		public ReqApiDeleteMessageBoardComment() : base()
		{
		}
		#endregion


		#region Essential Members of Base Class
		public override string ApiName
		{
			get
			{
				return	"delete_message_board_comment";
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
		/// Gets or sets the target_player_id.
		/// </summary>
		public Int32 target_player_id
		{
			get;
			set;
		}
		/// <summary>
		/// Gets or sets the message_index.
		/// </summary>
		public Int32 message_index
		{
			get;
			set;
		}
		/// <summary>
		/// Gets or sets the register_date.
		/// </summary>
		public Int32 register_date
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
			if (!IsValid_int(target_player_id, true, Int32.MinValue, Int32.MaxValue)) {
				return	false;
			}
			if (!IsValid_int(message_index, true, Int32.MinValue, Int32.MaxValue)) {
				return	false;
			}
			// register_date is an Int32 like the other two fields and is given the same full-range
			// bounds.
			if (!IsValid_int(register_date, true, Int32.MinValue, Int32.MaxValue)) {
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
			// With base "k=1" and values 7, 2 and 100, this builds
			// "k=1&target_player_id=7&message_index=2&register_date=100".
			sbPostData.Append("target_player_id=" + target_player_id);
			sbPostData.Append("&message_index=" + message_index);
			sbPostData.Append("&register_date=" + register_date);
			return	sbPostData.ToString();
		}
		public override object[] Pack()
		{
			// Pack
			List<object>	lisPack	= new List<object>();
			lisPack.AddRange(base.Pack());
			lisPack.Add(target_player_id);
			lisPack.Add(message_index);
			lisPack.Add(register_date);
			return	lisPack.ToArray();
		}
		public override void Unpack( object[] obj, ref int count )
		{
			// Three slots are read in Pack order after the base ones; swapping any two Pack lines
			// would exchange values here.
			base.Unpack( obj, ref count );
			target_player_id	= Convert.ToInt32(obj[count++]);
			message_index	= Convert.ToInt32(obj[count++]);
			register_date	= Convert.ToInt32(obj[count++]);
		}
		#endregion
	}
}
