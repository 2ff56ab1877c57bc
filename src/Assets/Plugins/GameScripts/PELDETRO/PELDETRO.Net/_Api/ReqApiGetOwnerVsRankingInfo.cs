/*
 * Describes one request of the get_owner_vs_ranking_info call: callers set page, type, date and
 * own_page, check them with IsValid, then turn them into a form body with ToPostData or into an
 * object array with Pack. Unpack rebuilds the four fields from such an array. It lets the base
 * class consume its own entries first, then reads the fields in the order Pack wrote them, so the
 * two methods must change together.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Linq;

namespace PELDETRO.Net
{
	public class ReqApiGetOwnerVsRankingInfo : ReqApiBase
	{
		//================================================================
		//
		//		初期化情報
		//
		//================================================================
		public ReqApiGetOwnerVsRankingInfo()
		{
		}

		//================================================================
		//
		//		基本パラメータ
		//
		//================================================================
		public override string ApiName {
			get {
				return "get_owner_vs_ranking_info";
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
		public int type { get; set; }
		// for POST
		public int date { get; set; }
		// for POST
		public int own_page { get; set; }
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
			if (!IsValid_int(type, true, Int32.MinValue, Int32.MaxValue)) {
				return false;
			}
			if (!IsValid_int(date, true, Int32.MinValue, Int32.MaxValue)) {
				return false;
			}
			// own_page is the one field given a narrow range, bounds 0 and 1; the other three pass
			// the full Int32 bounds, which limit nothing.
			if (!IsValid_int(own_page, true, 0,1)) {
				return false;
			}
			return true;
		}

		public override string ToPostData()
		{
			var post = new StringBuilder();

			post.Append (base.ToPostData ());

			// The separator is added only when the base produced text, so no '&' goes in front of
			// page when the base part is empty; then the result reads like
			// page=2&type=1&date=0&own_page=1.
			if (post.Length > 0) {
				post.Append ("&");
			}

			post.Append ("page=" + page);
			post.Append ("&type=" + type);
			post.Append ("&date=" + date);
			post.Append ("&own_page=" + own_page);
			return post.ToString ();
		}

		public override object[] Pack()
		{
			var resp = new List<object> ();

			resp.AddRange (base.Pack ());

			resp.Add (page);
			resp.Add (type);
			resp.Add (date);
			resp.Add (own_page);
			return resp.ToArray ();
		}

		public override void Unpack(object[] obj, ref int count)
		{
			base.Unpack(obj, ref count);

			// count arrives already advanced past the base entries; if base left it at 5, page
			// comes from obj[5] and count ends at 9.
			page = Convert.ToInt32 (obj [count++]);
			type = Convert.ToInt32 (obj [count++]);
			date = Convert.ToInt32 (obj [count++]);
			own_page = Convert.ToInt32 (obj [count++]);
		}
	} // class ReqApiGetOwnerVsRankingInfo
} // namespace PELDETRO.Net
