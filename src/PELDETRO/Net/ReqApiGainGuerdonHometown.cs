/*
 * Request for gain_guerdon_hometown with one integer, item_index; each method handles the base
 * part first and then item_index, so the packed array holds the base items followed by this single
 * slot.
 */
namespace PELDETRO.Net
{
	public class ReqApiGainGuerdonHometown : ReqApiBase
	{
		public ReqApiGainGuerdonHometown()
		{
		}
		
		/// <summary> API名を返します。 </summary>
		public override string ApiName { get { return "gain_guerdon_hometown"; } }
		
		/// <summary> SYNCならtrueを返します。 </summary>
		public override bool IsSync { get { return false; } }
		
		/// <summary> SECUREならtrueを返します。 </summary>
		public override bool IsSecure { get { return false; } }

		public int item_index{ get; set;	}
		
		/// <summary> リクエストパラメータのチェックを行います。 </summary>
		public override bool IsValid()
		{
			if (!base.IsValid()) { return false; }
			// The bounds passed cover the whole int range.
			if (!IsValid_int(this.item_index, true, int.MinValue, int.MaxValue)) { return false; }
			return true;
		}

		/// <summary> メッセージ書式に変換します </summary>
		public override string ToPostData()
		{
			System.Text.StringBuilder strBuild = new System.Text.StringBuilder();
			strBuild.Append(base.ToPostData());
			if (strBuild.Length > 0) { strBuild.Append("&"); }
			// With empty base text and item_index 3, the result is item_index=3; otherwise it
			// follows the base text after an ampersand.
			strBuild.Append("item_index=" + this.item_index);
			return strBuild.ToString();
		}

		/// <summary> メンバ変数を未定型の配列にまとめます。MessagePack ライブラリメソッドのため使用可。 </summary>
		public override object[] Pack()
		{
			System.Collections.Generic.List<object> lst = new System.Collections.Generic.List<object>();
			lst.AddRange(base.Pack());
			lst.Add(this.item_index);
			return lst.ToArray();
		}

		/// <summary> 未定型の配列からメンバ変数に展開します。MessagePack ライブラリメソッドのため使用可。 </summary>
		public override void Unpack(object[] obj, ref int count)
		{
			base.Unpack(obj, ref count);
			// Reads one slot after the base slots and advances count by one, leaving the cursor
			// just past this request's data.
			this.item_index = System.Convert.ToInt32(obj[count++]);
		}
	}
}
