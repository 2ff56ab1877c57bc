/*
 * Request for get_album with target_player_id and year; each method runs the base part first, and
 * the two fields keep one order across the form text, the packed array and unpacking.
 */
namespace PELDETRO.Net
{
	public class ReqApiGetAlbum : ReqApiBase
	{
		public ReqApiGetAlbum()
		{
		}
		
		/// <summary> API名を返します。 </summary>
		public override string ApiName { get { return "get_album"; } }
		
		/// <summary> SYNCならtrueを返します。 </summary>
		public override bool IsSync { get { return false; } }
		
		/// <summary> SECUREならtrueを返します。 </summary>
		public override bool IsSecure { get { return false; } }

		public int target_player_id{ get; set;	}
		public int year{ get; set;	}
		
		/// <summary> リクエストパラメータのチェックを行います。 </summary>
		public override bool IsValid()
		{
			if (!base.IsValid()) { return false; }
			if (!IsValid_int(this.target_player_id, true, int.MinValue, int.MaxValue)) { return false; }
			// year is passed false as the second argument where target_player_id passes true; both
			// get the whole int range as bounds.
			if (!IsValid_int(this.year, false, int.MinValue, int.MaxValue)) { return false; }
			return true;
		}

		/// <summary> メッセージ書式に変換します </summary>
		public override string ToPostData()
		{
			System.Text.StringBuilder strBuild = new System.Text.StringBuilder();
			strBuild.Append(base.ToPostData());
			if (strBuild.Length > 0) { strBuild.Append("&"); }
			strBuild.Append("target_player_id=" + this.target_player_id);
			// year is always appended, even when it still holds its default 0. With empty base
			// text and player 9, the result is target_player_id=9&year=0.
			strBuild.Append("&year=" + this.year);
			return strBuild.ToString();
		}

		/// <summary> メンバ変数を未定型の配列にまとめます。MessagePack ライブラリメソッドのため使用可。 </summary>
		public override object[] Pack()
		{
			System.Collections.Generic.List<object> lst = new System.Collections.Generic.List<object>();
			lst.AddRange(base.Pack());
			lst.Add(this.target_player_id);
			lst.Add(this.year);
			return lst.ToArray();
		}

		/// <summary> 未定型の配列からメンバ変数に展開します。MessagePack ライブラリメソッドのため使用可。 </summary>
		public override void Unpack(object[] obj, ref int count)
		{
			base.Unpack(obj, ref count);
			// Each read advances count by one, so year comes from the slot right after
			// target_player_id.
			this.target_player_id = System.Convert.ToInt32(obj[count++]);
			this.year = System.Convert.ToInt32(obj[count++]);
		}
	}
}
