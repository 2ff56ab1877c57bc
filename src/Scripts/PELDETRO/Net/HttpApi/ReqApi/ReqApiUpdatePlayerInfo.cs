/*
 * Builds the update_player_info request, which carries four string fields. IsValid runs only the
 * base checks. ToPostData writes the four fields in a fixed order. Pack and Unpack store and read
 * them in that same order after the base values.
 */
namespace PELDETRO.Net
{
	/// <summary>
	/// プレイヤ情報送信。
	/// </summary>
	public class ReqApiUpdatePlayerInfo : ReqApiBase
	{

		public ReqApiUpdatePlayerInfo() : base()
		{
		}

		// ◆◇◆ プロパティ ◆◇◆
		public override string ApiName { get { return "update_player_info"; } }
		public override bool IsSync { get { return false; } }
		public override bool IsSecure { get { return false; } }

		// ◆◇◆ メンバー ◆◇◆
		// ・variables
		#region Variables
		public string home_ground_id { get; set; }
		public string fun_team_id { get; set; }
		public string owner_name { get; set; }
		public string team_name { get; set; }
		#endregion

		// ・Builder
		#region Builder
		#endregion

		// ・functions

		#region Functions


		public override bool IsValid()
		{
			// None of the four strings is checked here, so empty or null values still pass as long
			// as the base checks succeed.
			if( base.IsValid() == false) { return false; }
			return true;
		}

		public override string ToPostData()
		{
			System.Text.StringBuilder result = new System.Text.StringBuilder();
			result.Append(base.ToPostData());
			if( result.Length > 0){ result.Append("&"); }
			// The first field follows the optional separator, and each later field adds its own
			// "&". Null strings come out as empty values, for example "owner_name=".
			result.Append("home_ground_id=" + home_ground_id);
			result.Append("&fun_team_id=" + fun_team_id);
			result.Append("&owner_name=" + owner_name);
			result.Append("&team_name=" + team_name);
			return result.ToString();
		}


		public override object[] Pack()
		{
			System.Collections.Generic.List<object> list = new System.Collections.Generic.List<object>();
			list.AddRange( base.Pack() );

			// byte型は配列になるので、文字表記にする
			list.Add(home_ground_id);
			list.Add(fun_team_id);
			list.Add(owner_name);
			list.Add(team_name);
			return list.ToArray();
		}

		public override void Unpack(object[] obj, ref int count)
		{
			base.Unpack(obj, ref count);
	
			// Each slot is expected to be a byte array that holds UTF-8 text. A slot of any other
			// type turns into null through the as cast, and GetString then throws
			// ArgumentNullException.
			this.home_ground_id = System.Text.Encoding.UTF8.GetString( obj[count++] as byte[] );
			this.fun_team_id = System.Text.Encoding.UTF8.GetString( obj[count++] as byte[] );
			this.owner_name = System.Text.Encoding.UTF8.GetString( obj[count++] as byte[] );
			this.team_name = System.Text.Encoding.UTF8.GetString( obj[count++] as byte[] );
		}
		#endregion
	}
}
