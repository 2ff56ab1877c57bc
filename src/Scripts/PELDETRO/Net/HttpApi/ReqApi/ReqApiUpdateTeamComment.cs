/*
 * Builds the update_team_comment request, which carries one comment string. IsValid checks the
 * string after the base checks. ToPostData sends it as the comment field. Pack keeps the string
 * after the base values, and Unpack rebuilds it from UTF-8 bytes.
 */
namespace PELDETRO.Net
{
	/// <summary>
	/// チームコメント送信。
	/// </summary>
	public class ReqApiUpdateTeamComment : ReqApiBase
	{

		public ReqApiUpdateTeamComment() : base()
		{
		}

		// ◆◇◆ プロパティ ◆◇◆
		public override string ApiName { get { return "update_team_comment"; } }
		public override bool IsSync { get { return false; } }
		public override bool IsSecure { get { return false; } }

		// ◆◇◆ メンバー ◆◇◆
		// ・variables
		#region Variables
		public string comment { get; set; }
		#endregion

		// ・Builder
		#region Builder
		#endregion

		// ・functions

		#region Functions


		public override bool IsValid()
		{
			if( base.IsValid() == false) { return false; }
			if( IsValid_string( comment, true ) == false) { return false; }
			return true;
		}

		public override string ToPostData()
		{
			System.Text.StringBuilder result = new System.Text.StringBuilder();
			result.Append(base.ToPostData());
			if( result.Length > 0){ result.Append("&"); }
			// The comment text is placed after "comment=" unchanged. A null comment gives
			// "comment=".
			result.Append("comment=" + comment);
			return result.ToString();
		}


		public override object[] Pack()
		{
			System.Collections.Generic.List<object> list = new System.Collections.Generic.List<object>();
			list.AddRange( base.Pack() );

			// byte型は配列になるので、文字表記にする
			list.Add(comment);
			return list.ToArray();
		}

		public override void Unpack(object[] obj, ref int count)
		{
			base.Unpack(obj, ref count);
	
			// This slot must contain a byte array. Otherwise the as cast gives null and GetString
			// throws ArgumentNullException before the property is set.
			this.comment = System.Text.Encoding.UTF8.GetString( obj[count++] as byte[] );
		}
		#endregion
	}
}
