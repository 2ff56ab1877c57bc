/*
 * Request for gain_raid_result carrying raid_id and raid_template_id; validation, form text,
 * packing and unpacking all handle the base part first, then raid_id, then raid_template_id.
 */
namespace PELDETRO.Net
{
	public class ReqApiGainRaidResult : ReqApiBase
	{
		public ReqApiGainRaidResult()
		{
		}
		
		/// <summary> API名を返します。 </summary>
		public override string ApiName { get { return "gain_raid_result"; } }
		
		/// <summary> SYNCならtrueを返します。 </summary>
		public override bool IsSync { get { return false; } }
		
		/// <summary> SECUREならtrueを返します。 </summary>
		public override bool IsSecure { get { return false; } }

		public int raid_id{ get; set;	}
		public int raid_template_id{ get; set;	}
		
		/// <summary> リクエストパラメータのチェックを行います。 </summary>
		public override bool IsValid()
		{
			if (!base.IsValid()) { return false; }
			// Both ids get the whole int range as bounds, and validation stops at the first
			// failure.
			if (!IsValid_int(this.raid_id, true, int.MinValue, int.MaxValue)) { return false; }
			if (!IsValid_int(this.raid_template_id, true, int.MinValue, int.MaxValue)) { return false; }
			return true;
		}

		/// <summary> メッセージ書式に変換します </summary>
		public override string ToPostData()
		{
			System.Text.StringBuilder strBuild = new System.Text.StringBuilder();
			strBuild.Append(base.ToPostData());
			if (strBuild.Length > 0) { strBuild.Append("&"); }
			// With empty base text, raid_id 10 and raid_template_id 2 give
			// raid_id=10&raid_template_id=2.
			strBuild.Append("raid_id=" + this.raid_id);
			strBuild.Append("&raid_template_id=" + this.raid_template_id);
			return strBuild.ToString();
		}

		/// <summary> メンバ変数を未定型の配列にまとめます。MessagePack ライブラリメソッドのため使用可。 </summary>
		public override object[] Pack()
		{
			System.Collections.Generic.List<object> lst = new System.Collections.Generic.List<object>();
			lst.AddRange(base.Pack());
			// Unpack reads the two ids in this same order, so a new field has to be appended here
			// and read at the same position in Unpack.
			lst.Add(this.raid_id);
			lst.Add(this.raid_template_id);
			return lst.ToArray();
		}

		/// <summary> 未定型の配列からメンバ変数に展開します。MessagePack ライブラリメソッドのため使用可。 </summary>
		public override void Unpack(object[] obj, ref int count)
		{
			base.Unpack(obj, ref count);
			this.raid_id = System.Convert.ToInt32(obj[count++]);
			this.raid_template_id = System.Convert.ToInt32(obj[count++]);
		}
	}
}
