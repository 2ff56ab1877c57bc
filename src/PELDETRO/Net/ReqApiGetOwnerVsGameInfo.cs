/*
 * Request for get_owner_vs_game_info carrying one integer, game_num, handled after the base part
 * in validation, form text, packing and unpacking.
 */
namespace PELDETRO.Net
{
	public class ReqApiGetOwnerVsGameInfo : ReqApiBase
	{
		public ReqApiGetOwnerVsGameInfo()
		{
		}
		
		/// <summary> API名を返します。 </summary>
		public override string ApiName { get { return "get_owner_vs_game_info"; } }
		
		/// <summary> SYNCならtrueを返します。 </summary>
		public override bool IsSync { get { return false; } }
		
		/// <summary> SECUREならtrueを返します。 </summary>
		public override bool IsSecure { get { return false; } }

		public int game_num{ get; set;	}
		
		/// <summary> リクエストパラメータのチェックを行います。 </summary>
		public override bool IsValid()
		{
			if (!base.IsValid()) { return false; }
			// game_num is checked against bounds 0 and 4 rather than the whole int range.
			if (!IsValid_int(this.game_num, true, 0, 4)) { return false; }
			return true;
		}

		/// <summary> メッセージ書式に変換します </summary>
		public override string ToPostData()
		{
			System.Text.StringBuilder strBuild = new System.Text.StringBuilder();
			strBuild.Append(base.ToPostData());
			if (strBuild.Length > 0) { strBuild.Append("&"); }
			// With empty base text and game_num 2, the result is game_num=2.
			strBuild.Append("game_num=" + this.game_num);
			return strBuild.ToString();
		}

		/// <summary> メンバ変数を未定型の配列にまとめます。MessagePack ライブラリメソッドのため使用可。 </summary>
		public override object[] Pack()
		{
			System.Collections.Generic.List<object> lst = new System.Collections.Generic.List<object>();
			lst.AddRange(base.Pack());
			lst.Add(this.game_num);
			return lst.ToArray();
		}

		/// <summary> 未定型の配列からメンバ変数に展開します。MessagePack ライブラリメソッドのため使用可。 </summary>
		public override void Unpack(object[] obj, ref int count)
		{
			base.Unpack(obj, ref count);
			// Unpack applies no bounds, so a value outside 0 to 4 stays in game_num until IsValid
			// is run.
			this.game_num = System.Convert.ToInt32(obj[count++]);
		}
	}
}
