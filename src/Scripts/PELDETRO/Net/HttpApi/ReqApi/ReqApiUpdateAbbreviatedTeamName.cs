/*
 * Builds the update_abbreviated_team_name request, which carries one string. IsValid checks it
 * with IsValid_string after the base checks. ToPostData adds it as a form field. Pack places it
 * after the base values, and Unpack rebuilds it from UTF-8 bytes in the same slot.
 */
namespace PELDETRO.Net
{
	/// <summary>
	/// チーム名(略称)送信。
	/// </summary>
	public class ReqApiUpdateAbbreviatedTeamName : ReqApiBase
	{

		public ReqApiUpdateAbbreviatedTeamName() : base()
		{
		}

		// ◆◇◆ プロパティ ◆◇◆
		public override string ApiName { get { return "update_abbreviated_team_name"; } }
		public override bool IsSync { get { return false; } }
		public override bool IsSecure { get { return false; } }

		// ◆◇◆ メンバー ◆◇◆
		// ・variables
		#region Variables
		public string abbreviated_team_name { get; set; }
		#endregion

		// ・Builder
		#region Builder
		#endregion

		// ・functions

		#region Functions


		public override bool IsValid()
		{
			if( base.IsValid() == false) { return false; }
			if( IsValid_string( abbreviated_team_name, true ) == false) { return false; }
			return true;
		}

		public override string ToPostData()
		{
			System.Text.StringBuilder result = new System.Text.StringBuilder();
			result.Append(base.ToPostData());
			if( result.Length > 0){ result.Append("&"); }
			// The name is concatenated unchanged. A null name gives "abbreviated_team_name=" with
			// nothing after it.
			result.Append("abbreviated_team_name=" + abbreviated_team_name);
			return result.ToString();
		}


		public override object[] Pack()
		{
			System.Collections.Generic.List<object> list = new System.Collections.Generic.List<object>();
			list.AddRange( base.Pack() );

			// byte型は配列になるので、文字表記にする
			list.Add(abbreviated_team_name);
			return list.ToArray();
		}

		public override void Unpack(object[] obj, ref int count)
		{
			base.Unpack(obj, ref count);
	
			// Pack stores the string itself, but Unpack expects the slot to hold a byte array,
			// which it decodes as UTF-8. If the slot holds anything else, the as cast yields null
			// and GetString throws ArgumentNullException.
			this.abbreviated_team_name = System.Text.Encoding.UTF8.GetString( obj[count++] as byte[] );
		}
		#endregion
	}
}
