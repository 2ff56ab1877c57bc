using System;
using System.Collections.Generic;
using System.Text;

namespace PELDETRO.Net
{
	/// <summary>
	/// Request sent as exec_owner_training_card; its only field is card_index.
	/// </summary>
	public class ReqApiExecOwnerTrainingCard : ReqApiBase
	{
		#region Static Fields
		#endregion

		#region Constructor
		public ReqApiExecOwnerTrainingCard() : base()
		{
		}
		#endregion


		#region Essential Members of Base Class
		public override string ApiName
		{
			get
			{
				return	"exec_owner_training_card";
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
		/// Gets or sets the card_index.
		/// </summary>
		public Int32 card_index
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
			// card_index passes false as the second argument, whereas ReqApiExecReleaseSkill
			// passes true for its card_index.
			if (!IsValid_int(card_index, false, Int32.MinValue, Int32.MaxValue)) {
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
			// With an empty base and card_index 4, the body is just "card_index=4".
			sbPostData.Append("card_index=" + card_index);
			return	sbPostData.ToString();
		}
		public override object[] Pack()
		{
			// Pack
			List<object>	lisPack	= new List<object>();
			lisPack.AddRange(base.Pack());
			lisPack.Add(card_index);
			return	lisPack.ToArray();
		}
		public override void Unpack( object[] obj, ref int count )
		{
			// One Int32 slot follows the base ones, matching Pack; count ends one past the base's
			// slots.
			base.Unpack( obj, ref count );
			card_index	= Convert.ToInt32(obj[count++]);
		}
		#endregion
	}
}
