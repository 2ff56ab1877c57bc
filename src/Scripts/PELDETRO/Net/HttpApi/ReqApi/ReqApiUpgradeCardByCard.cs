/*
 * Builds the upgrade_card_by_card request. It carries the index of the card being upgraded and a
 * text list of target card indexes. Validation covers both fields after the base checks. In the
 * post data, the packed array and the unpack order, the int always comes before the string.
 */
namespace PELDETRO.Net
{
	/// <summary>
	/// 人物 覚醒送信。
	/// </summary>
	public class ReqApiUpgradeCardByCard : ReqApiBase
	{

		public ReqApiUpgradeCardByCard() : base()
		{
		}

		// ◆◇◆ プロパティ ◆◇◆
		public override string ApiName { get { return "upgrade_card_by_card"; } }
		public override bool IsSync { get { return false; } }
		public override bool IsSecure { get { return false; } }

		// ◆◇◆ メンバー ◆◇◆
		// ・variables
		#region Variables
		public int card_index { get; set; }
		public string target_card_index_csv { get; set; }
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
			// The target list is checked only as a string. Its individual indexes are not parsed
			// or range-checked here.
			if( IsValid_string( target_card_index_csv, true ) == false) { return false; }
			return true;
		}

		public override string ToPostData()
		{
			System.Text.StringBuilder result = new System.Text.StringBuilder();
			result.Append(base.ToPostData());
			if( result.Length > 0){ result.Append("&"); }
			result.Append("card_index=" + card_index);
			// With card_index 3 and target_card_index_csv "7,8", the added part reads
			// "card_index=3&target_card_index_csv=7,8".
			result.Append("&target_card_index_csv=" + target_card_index_csv);
			return result.ToString();
		}


		public override object[] Pack()
		{
			System.Collections.Generic.List<object> list = new System.Collections.Generic.List<object>();
			list.AddRange( base.Pack() );
			// Here the int is packed before the string, unlike the all-string classes. Unpack
			// below reads them in this same int-then-bytes order.
			list.Add(card_index);

			// byte型は配列になるので、文字表記にする
			list.Add(target_card_index_csv);
			return list.ToArray();
		}

		public override void Unpack(object[] obj, ref int count)
		{
			base.Unpack(obj, ref count);
			this.card_index = System.Convert.ToInt32( obj[count++] );
	
			// The list is decoded from a byte array as UTF-8. A slot of any other type turns into
			// null through the as cast, and GetString then throws ArgumentNullException.
			this.target_card_index_csv = System.Text.Encoding.UTF8.GetString( obj[count++] as byte[] );
		}
		#endregion
	}
}
