/*
 * Holds the parameters of get_pennant_check_award: a pennant id, an award code, a param, a
 * category, a pennant number and a skip flag. IsValid runs the base checks and then the six fields
 * in declaration order, stopping at the first failure. ToPostData, Pack and Unpack all walk the
 * fields in that same order after the base part.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Linq;

namespace PELDETRO.Net
{
	public class ReqApiGetPennantCheckAward : ReqApiBase
	{
		//================================================================
		//
		//		初期化情報
		//
		//================================================================
		public ReqApiGetPennantCheckAward()
		{
		}

		//================================================================
		//
		//		基本パラメータ
		//
		//================================================================
		public override string ApiName {
			get {
				return "get_pennant_check_award";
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
		public int award { get; set; }
		// for POST
		public int param { get; set; }
		// for POST
		public int category { get; set; }
		// for POST
		public int pennant_num { get; set; }
		// for POST
		public int skip_flag { get; set; }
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
			// award is bounded to 0 through 11 and param to 0 through 5; param and category pass
			// false as the second argument where every other field here passes true.
			if (!IsValid_int(award, true, 0,11)) {
				return false;
			}
			if (!IsValid_int(param, false, 0,5)) {
				return false;
			}
			// category has no range limit of its own here; its bounds span every int.
			if (!IsValid_int(category, false, Int32.MinValue, Int32.MaxValue)) {
				return false;
			}
			if (!IsValid_int(pennant_num, true, Int32.MinValue, Int32.MaxValue)) {
				return false;
			}
			if (!IsValid_int(skip_flag, true, Int32.MinValue, Int32.MaxValue)) {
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

			// All six keys are written whatever the second argument passed in IsValid; with an
			// empty base part a body reads like
			// pennant_id=10&award=3&param=0&category=0&pennant_num=1&skip_flag=0.
			post.Append ("pennant_id=" + pennant_id);
			post.Append ("&award=" + award);
			post.Append ("&param=" + param);
			post.Append ("&category=" + category);
			post.Append ("&pennant_num=" + pennant_num);
			post.Append ("&skip_flag=" + skip_flag);
			return post.ToString ();
		}

		public override object[] Pack()
		{
			var resp = new List<object> ();

			resp.AddRange (base.Pack ());

			resp.Add (pennant_id);
			resp.Add (award);
			resp.Add (param);
			resp.Add (category);
			resp.Add (pennant_num);
			resp.Add (skip_flag);
			return resp.ToArray ();
		}

		public override void Unpack(object[] obj, ref int count)
		{
			base.Unpack(obj, ref count);

			// Six entries are read after the base entries, so the array must hold at least the
			// base entries plus six items, or indexing throws IndexOutOfRangeException.
			pennant_id = Convert.ToInt32 (obj [count++]);
			award = Convert.ToInt32 (obj [count++]);
			param = Convert.ToInt32 (obj [count++]);
			category = Convert.ToInt32 (obj [count++]);
			pennant_num = Convert.ToInt32 (obj [count++]);
			skip_flag = Convert.ToInt32 (obj [count++]);
		}
	} // class ReqApiGetPennantCheckAward
} // namespace PELDETRO.Net
