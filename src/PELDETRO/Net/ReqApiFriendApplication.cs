/*
 * Request for friend_application sending place and target_playerid; each of the four methods runs
 * the base part first, and the two fields keep the same order in the form text, the packed array
 * and unpacking.
 */
namespace PELDETRO.Net
{
	public class ReqApiFriendApplication : ReqApiBase
	{
		public ReqApiFriendApplication()
		{
		}
		
		/// <summary> API名を返します。 </summary>
		public override string ApiName { get { return "friend_application"; } }
		
		/// <summary> SYNCならtrueを返します。 </summary>
		public override bool IsSync { get { return false; } }
		
		/// <summary> SECUREならtrueを返します。 </summary>
		public override bool IsSecure { get { return false; } }

		public int place{ get; set;	}
		public int target_playerid{ get; set;	}
		
		/// <summary> リクエストパラメータのチェックを行います。 </summary>
		public override bool IsValid()
		{
			if (!base.IsValid()) { return false; }
			// place gets the whole int range as bounds, the same as target_playerid.
			if (!IsValid_int(this.place, true, int.MinValue, int.MaxValue)) { return false; }
			if (!IsValid_int(this.target_playerid, true, int.MinValue, int.MaxValue)) { return false; }
			return true;
		}

		/// <summary> メッセージ書式に変換します </summary>
		public override string ToPostData()
		{
			System.Text.StringBuilder strBuild = new System.Text.StringBuilder();
			strBuild.Append(base.ToPostData());
			// The ampersand is added only after nonempty base text, so an empty base part leaves
			// no leading separator.
			if (strBuild.Length > 0) { strBuild.Append("&"); }
			strBuild.Append("place=" + this.place);
			strBuild.Append("&target_playerid=" + this.target_playerid);
			return strBuild.ToString();
		}

		/// <summary> メンバ変数を未定型の配列にまとめます。MessagePack ライブラリメソッドのため使用可。 </summary>
		public override object[] Pack()
		{
			// The list starts with the base items so these fields sit after them at known offsets,
			// which Unpack reaches by advancing count.
			System.Collections.Generic.List<object> lst = new System.Collections.Generic.List<object>();
			lst.AddRange(base.Pack());
			lst.Add(this.place);
			lst.Add(this.target_playerid);
			return lst.ToArray();
		}

		/// <summary> 未定型の配列からメンバ変数に展開します。MessagePack ライブラリメソッドのため使用可。 </summary>
		public override void Unpack(object[] obj, ref int count)
		{
			base.Unpack(obj, ref count);
			this.place = System.Convert.ToInt32(obj[count++]);
			this.target_playerid = System.Convert.ToInt32(obj[count++]);
		}
	}
}
