/*
 * Builds the update_warehouse_control request from a text list of card indexes and an integer
 * state. IsValid checks the string and the int. ToPostData sends both fields. Pack and Unpack keep
 * the string first and the int second after the base values.
 */
namespace PELDETRO.Net
{
	/// <summary>
	/// カード倉庫送り、保護送信。
	/// </summary>
	public class ReqApiUpdateWarehouseControl : ReqApiBase
	{

		public ReqApiUpdateWarehouseControl() : base()
		{
		}

		// ◆◇◆ プロパティ ◆◇◆
		public override string ApiName { get { return "update_warehouse_control"; } }
		public override bool IsSync { get { return false; } }
		public override bool IsSecure { get { return false; } }

		// ◆◇◆ メンバー ◆◇◆
		// ・variables
		#region Variables
		public string card_index_csv { get; set; }
		public int warehouse_state { get; set; }
		#endregion

		// ・Builder
		#region Builder
		#endregion

		// ・functions

		#region Functions


		public override bool IsValid()
		{
			if( base.IsValid() == false) { return false; }
			// The list is handled as a single string. Its contents are not split or checked for
			// separators here.
			if( IsValid_string( card_index_csv, true ) == false) { return false; }
			if( IsValid_int( warehouse_state, true, int.MinValue, int.MaxValue ) == false) { return false; }
			return true;
		}

		public override string ToPostData()
		{
			System.Text.StringBuilder result = new System.Text.StringBuilder();
			result.Append(base.ToPostData());
			if( result.Length > 0){ result.Append("&"); }
			result.Append("card_index_csv=" + card_index_csv);
			// With card_index_csv "1,2,3" and warehouse_state 1 after base output "a=1", the body
			// is "a=1&card_index_csv=1,2,3&warehouse_state=1".
			result.Append("&warehouse_state=" + warehouse_state);
			return result.ToString();
		}


		public override object[] Pack()
		{
			System.Collections.Generic.List<object> list = new System.Collections.Generic.List<object>();
			list.AddRange( base.Pack() );

			// byte型は配列になるので、文字表記にする
			list.Add(card_index_csv);
			list.Add(warehouse_state);
			return list.ToArray();
		}

		public override void Unpack(object[] obj, ref int count)
		{
			base.Unpack(obj, ref count);
	
			// The string is decoded from UTF-8 bytes, and the int is read from the next slot. This
			// order has to match Pack, which stores the string before the state.
			this.card_index_csv = System.Text.Encoding.UTF8.GetString( obj[count++] as byte[] );
			this.warehouse_state = System.Convert.ToInt32( obj[count++] );
		}
		#endregion
	}
}
