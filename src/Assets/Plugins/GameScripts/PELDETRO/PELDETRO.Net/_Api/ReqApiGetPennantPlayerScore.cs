/*
 * Wraps the get_pennant_player_score request, whose own parameters are pennant_id and pennant_num.
 * IsValid, ToPostData, Pack and Unpack each defer to the base class first and then deal with these
 * two fields in the same order.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Linq;

namespace PELDETRO.Net
{
	public class ReqApiGetPennantPlayerScore : ReqApiBase
	{
		//================================================================
		//
		//		初期化情報
		//
		//================================================================
		public ReqApiGetPennantPlayerScore()
		{
		}

		//================================================================
		//
		//		基本パラメータ
		//
		//================================================================
		public override string ApiName {
			get {
				return "get_pennant_player_score";
			}
		}
		
		public override bool IsSync {
			get { return false; }
		}

		// このリクエストを実行する際に、署名付を必須にするか？をサーバルータで指定する
		public override bool IsSecure {
			get { return false; }
		}
		// for POST
		public int pennant_id { get; set; }
		// for POST
		public int pennant_num { get; set; }
		//================================================================
		//
		//		初期化＆検証
		//
		//================================================================
		public override bool IsValid()
		{
			if (!base.IsValid ()) {
				return false;
			}

			//================================================================
			//
			//		POSTパラメータの検証
			//
			//================================================================
			if (!IsValid_int(pennant_id, true, Int32.MinValue, Int32.MaxValue)) {
				return false;
			}
			if (!IsValid_int(pennant_num, true, Int32.MinValue, Int32.MaxValue)) {
				return false;
			}
			return true;
		}

		public override string ToPostData()
		{
			var post = new StringBuilder();

			post.Append (base.ToPostData ());

			// An empty base part gets no separator, so the body then starts directly with the
			// first key, for example pennant_id=5&pennant_num=1.
			if (post.Length > 0) {
				post.Append ("&");
			}

			post.Append ("pennant_id=" + pennant_id);
			post.Append ("&pennant_num=" + pennant_num);
			return post.ToString ();
		}

		public override object[] Pack()
		{
			var resp = new List<object> ();

			resp.AddRange (base.Pack ());

			resp.Add (pennant_id);
			resp.Add (pennant_num);
			return resp.ToArray ();
		}

		public override void Unpack(object[] obj, ref int count)
		{
			base.Unpack(obj, ref count);

			// Each read advances count by one; after base.Unpack leaves it at n, these use obj[n]
			// and obj[n+1] and leave count at n+2.
			pennant_id = Convert.ToInt32 (obj [count++]);
			pennant_num = Convert.ToInt32 (obj [count++]);
		}
	} // class ReqApiGetPennantPlayerScore
} // namespace PELDETRO.Net
