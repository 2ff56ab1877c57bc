/*
 * Builds the update_card_protect_flg request, which carries one integer flag. IsValid checks the
 * flag after the base checks. ToPostData and Pack append the flag after the base content. Unpack
 * reads it back from the slot that count points at after the base has read its own values.
 */
namespace PELDETRO.Net
{
	/// <summary>
	/// カード保護機能での機能訴求フラグ。
	/// 現在はTOPの保護ボタンを赤表示するか否か
	/// </summary>
	public class ReqApiUpdateCardProtectFlg : ReqApiBase
	{

		public ReqApiUpdateCardProtectFlg() : base()
		{
		}

		// ◆◇◆ プロパティ ◆◇◆
		public override string ApiName { get { return "update_card_protect_flg"; } }
		public override bool IsSync { get { return false; } }
		public override bool IsSecure { get { return false; } }

		// ◆◇◆ メンバー ◆◇◆
		// ・variables
		#region Variables
		public int card_protect_flg { get; set; }
		#endregion

		// ・Builder
		#region Builder
		#endregion

		// ・functions

		#region Functions


		public override bool IsValid()
		{
			if( base.IsValid() == false) { return false; }
			// The bounds cover every int, so this call limits the flag only through the checks
			// inside IsValid_int itself.
			if( IsValid_int( card_protect_flg, true, int.MinValue, int.MaxValue ) == false) { return false; }
			return true;
		}

		public override string ToPostData()
		{
			System.Text.StringBuilder result = new System.Text.StringBuilder();
			result.Append(base.ToPostData());
			if( result.Length > 0){ result.Append("&"); }
			// With base output "a=1" and a flag of 0, the resulting post body is
			// "a=1&card_protect_flg=0".
			result.Append("card_protect_flg=" + card_protect_flg);
			return result.ToString();
		}


		public override object[] Pack()
		{
			System.Collections.Generic.List<object> list = new System.Collections.Generic.List<object>();
			list.AddRange( base.Pack() );
			list.Add(card_protect_flg);
			return list.ToArray();
		}

		public override void Unpack(object[] obj, ref int count)
		{
			base.Unpack(obj, ref count);
			// Convert.ToInt32 accepts any boxed numeric type that Pack or a deserializer might
			// produce, and count moves on by exactly one slot.
			this.card_protect_flg = System.Convert.ToInt32( obj[count++] );
		}
		#endregion
	}
}
