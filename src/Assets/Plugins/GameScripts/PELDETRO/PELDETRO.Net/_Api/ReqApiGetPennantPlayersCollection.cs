/*
 * Describes get_pennant_players_collection, filtered by target_player_id, league, award and title.
 * The four fields are checked after the base validation and written after the base part of the
 * form body. Pack and Unpack place them after the base entries in one fixed order, which the two
 * methods must keep in step.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Linq;

namespace PELDETRO.Net
{
	public class ReqApiGetPennantPlayersCollection : ReqApiBase
	{
		//================================================================
		//
		//		初期化情報
		//
		//================================================================
		public ReqApiGetPennantPlayersCollection()
		{
		}

		//================================================================
		//
		//		基本パラメータ
		//
		//================================================================
		public override string ApiName {
			get {
				return "get_pennant_players_collection";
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
		public int target_player_id { get; set; }
		// for POST
		public int league { get; set; }
		// for POST
		public int award { get; set; }
		// for POST
		public int title { get; set; }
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
			if (!IsValid_int(target_player_id, true, Int32.MinValue, Int32.MaxValue)) {
				return false;
			}
			if (!IsValid_int(league, true, Int32.MinValue, Int32.MaxValue)) {
				return false;
			}
			// award gets the full Int32 bounds here, unlike the get_pennant_check_award request,
			// which limits its award to 0 through 11.
			if (!IsValid_int(award, true, Int32.MinValue, Int32.MaxValue)) {
				return false;
			}
			if (!IsValid_int(title, true, Int32.MinValue, Int32.MaxValue)) {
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

			// Example with an empty base part: target_player_id=9&league=1&award=0&title=2.
			post.Append ("target_player_id=" + target_player_id);
			post.Append ("&league=" + league);
			post.Append ("&award=" + award);
			post.Append ("&title=" + title);
			return post.ToString ();
		}

		public override object[] Pack()
		{
			var resp = new List<object> ();

			resp.AddRange (base.Pack ());

			// The order of these Adds fixes the positions Unpack reads: target_player_id, league,
			// award, title.
			resp.Add (target_player_id);
			resp.Add (league);
			resp.Add (award);
			resp.Add (title);
			return resp.ToArray ();
		}

		public override void Unpack(object[] obj, ref int count)
		{
			base.Unpack(obj, ref count);

			// Four ints are read after the base entries; Convert.ToInt32 throws FormatException
			// for a non-numeric string entry and InvalidCastException for a type it cannot
			// convert.
			target_player_id = Convert.ToInt32 (obj [count++]);
			league = Convert.ToInt32 (obj [count++]);
			award = Convert.ToInt32 (obj [count++]);
			title = Convert.ToInt32 (obj [count++]);
		}
	} // class ReqApiGetPennantPlayersCollection
} // namespace PELDETRO.Net
