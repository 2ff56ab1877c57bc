/*
 * Builds the get_pennant_ranking_info request from page, date, filter and target_player_id.
 * Validation runs the base checks first, then the four fields in order, returning false at the
 * first failure. The form body, Pack and Unpack all place the base part first and these fields
 * after it in the same order.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Linq;

namespace PELDETRO.Net
{
	public class ReqApiGetPennantRankingInfo : ReqApiBase
	{
		//================================================================
		//
		//		初期化情報
		//
		//================================================================
		public ReqApiGetPennantRankingInfo()
		{
		}

		//================================================================
		//
		//		基本パラメータ
		//
		//================================================================
		public override string ApiName {
			get {
				return "get_pennant_ranking_info";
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
		public int page { get; set; }
		// for POST
		public int date { get; set; }
		// for POST
		public int filter { get; set; }
		// for POST
		public int target_player_id { get; set; }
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
			if (!IsValid_int(page, true, Int32.MinValue, Int32.MaxValue)) {
				return false;
			}
			if (!IsValid_int(date, true, Int32.MinValue, Int32.MaxValue)) {
				return false;
			}
			// filter, like the other three, gets bounds that span every int, so this class sets no
			// range for it.
			if (!IsValid_int(filter, true, Int32.MinValue, Int32.MaxValue)) {
				return false;
			}
			if (!IsValid_int(target_player_id, true, Int32.MinValue, Int32.MaxValue)) {
				return false;
			}
			return true;
		}

		public override string ToPostData()
		{
			var post = new StringBuilder();

			post.Append (base.ToPostData ());

			if (post.Length > 0) {
				post.Append ("&");
			}

			// The key order differs from the owner ranking request, which has type between page
			// and date; with an empty base this body reads
			// page=1&date=0&filter=2&target_player_id=9.
			post.Append ("page=" + page);
			post.Append ("&date=" + date);
			post.Append ("&filter=" + filter);
			post.Append ("&target_player_id=" + target_player_id);
			return post.ToString ();
		}

		public override object[] Pack()
		{
			var resp = new List<object> ();

			resp.AddRange (base.Pack ());

			resp.Add (page);
			resp.Add (date);
			resp.Add (filter);
			resp.Add (target_player_id);
			return resp.ToArray ();
		}

		public override void Unpack(object[] obj, ref int count)
		{
			base.Unpack(obj, ref count);

			// page is read from the first entry after the base entries, and count ends four past
			// where base.Unpack left it.
			page = Convert.ToInt32 (obj [count++]);
			date = Convert.ToInt32 (obj [count++]);
			filter = Convert.ToInt32 (obj [count++]);
			target_player_id = Convert.ToInt32 (obj [count++]);
		}
	} // class ReqApiGetPennantRankingInfo
} // namespace PELDETRO.Net
