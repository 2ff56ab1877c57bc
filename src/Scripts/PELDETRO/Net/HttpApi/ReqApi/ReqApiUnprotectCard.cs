/*
 * Builds the unprotect_card request, which carries one card index. IsValid runs the base checks
 * before the index check. ToPostData appends card_index after the base form fields. Pack and
 * Unpack write and read the index directly after the base values.
 */
namespace PELDETRO.Net
{
	/// <summary>
	/// カード保護解除。
	/// </summary>
	public class ReqApiUnprotectCard : ReqApiBase
	{

		public ReqApiUnprotectCard() : base()
		{
		}

		// ◆◇◆ プロパティ ◆◇◆
		public override string ApiName { get { return "unprotect_card"; } }
		public override bool IsSync { get { return false; } }
		public override bool IsSecure { get { return false; } }

		// ◆◇◆ メンバー ◆◇◆
		// ・variables
		#region Variables
		public int card_index { get; set; }
		#endregion

		// ・Builder
		#region Builder
		#endregion

		// ・functions

		#region Functions


		public override bool IsValid()
		{
			if( base.IsValid() == false) { return false; }
			if( IsValid_int( card_index, true, int.MinValue, int.MaxValue ) == false) { return false; }
			return true;
		}

		public override string ToPostData()
		{
			System.Text.StringBuilder result = new System.Text.StringBuilder();
			result.Append(base.ToPostData());
			// The separator is added only when the base produced fields. With base output "a=1"
			// and card_index 7 the result is "a=1&card_index=7", and with empty base output it is
			// just "card_index=7".
			if( result.Length > 0){ result.Append("&"); }
			result.Append("card_index=" + card_index);
			return result.ToString();
		}


		public override object[] Pack()
		{
			System.Collections.Generic.List<object> list = new System.Collections.Generic.List<object>();
			list.AddRange( base.Pack() );
			list.Add(card_index);
			return list.ToArray();
		}

		public override void Unpack(object[] obj, ref int count)
		{
			base.Unpack(obj, ref count);
			// The index is read at the slot that follows the base fields, and count moves past it.
			// Convert.ToInt32 takes any boxed numeric value and throws OverflowException when the
			// value does not fit in an int.
			this.card_index = System.Convert.ToInt32( obj[count++] );
		}
		#endregion
	}
}
