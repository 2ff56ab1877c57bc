/*
 * Builds the update_protect request, which carries a card index and a protection value. IsValid
 * limits is_protected to 0 or 1. Both ints are added after the base content, with card_index first
 * and is_protected second, in the post data, the packed array and the unpack order.
 */
namespace PELDETRO.Net
{
	/// <summary>
	/// カード保護送信。
	/// </summary>
	public class ReqApiUpdateProtect : ReqApiBase
	{

		public ReqApiUpdateProtect() : base()
		{
		}

		// ◆◇◆ プロパティ ◆◇◆
		public override string ApiName { get { return "update_protect"; } }
		public override bool IsSync { get { return false; } }
		public override bool IsSecure { get { return false; } }

		// ◆◇◆ メンバー ◆◇◆
		// ・variables
		#region Variables
		public int card_index { get; set; }
		public int is_protected { get; set; }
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
			// Only 0 and 1 pass this range. For example, is_protected = 2 fails validation even
			// when card_index passes.
			if( IsValid_int( is_protected, true, 0, 1 ) == false) { return false; }
			return true;
		}

		public override string ToPostData()
		{
			System.Text.StringBuilder result = new System.Text.StringBuilder();
			result.Append(base.ToPostData());
			if( result.Length > 0){ result.Append("&"); }
			result.Append("card_index=" + card_index);
			// With card_index 5 and is_protected 1 after base output "a=1", the body becomes
			// "a=1&card_index=5&is_protected=1".
			result.Append("&is_protected=" + is_protected);
			return result.ToString();
		}


		public override object[] Pack()
		{
			System.Collections.Generic.List<object> list = new System.Collections.Generic.List<object>();
			list.AddRange( base.Pack() );
			list.Add(card_index);
			list.Add(is_protected);
			return list.ToArray();
		}

		public override void Unpack(object[] obj, ref int count)
		{
			base.Unpack(obj, ref count);
			this.card_index = System.Convert.ToInt32( obj[count++] );
			// Two consecutive slots are read, and count ends two past where the base left it.
			this.is_protected = System.Convert.ToInt32( obj[count++] );
		}
		#endregion
	}
}
