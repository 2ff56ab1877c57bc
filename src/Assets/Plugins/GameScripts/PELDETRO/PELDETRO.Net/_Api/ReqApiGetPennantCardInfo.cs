/*
 * Builds the get_pennant_card_info request, which carries a target player id and three CSV text
 * fields. IsValid checks the base first and then each field. ToPostData and Pack emit the base
 * part followed by the four fields in one fixed order, and Unpack reads them back in that same
 * order.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Linq;

namespace PELDETRO.Net
{
	public class ReqApiGetPennantCardInfo : ReqApiBase
	{
		//================================================================
		//
		//		初期化情報
		//
		//================================================================
		public ReqApiGetPennantCardInfo()
		{
		}

		//================================================================
		//
		//		基本パラメータ
		//
		//================================================================
		public override string ApiName {
			get {
				return "get_pennant_card_info";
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
		public string card_id_csv { get; set; }
		// for POST
		public string card_index_csv { get; set; }
		// for POST
		public string created_datetime_csv { get; set; }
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
			// The three CSV strings go through IsValid_string with the same second argument as the
			// id; no length or format limit is passed here.
			if (!IsValid_string(card_id_csv, true)) {
				return false;
			}
			if (!IsValid_string(card_index_csv, true)) {
				return false;
			}
			if (!IsValid_string(created_datetime_csv, true)) {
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

			post.Append ("target_player_id=" + target_player_id);
			// Strings are appended as they stand, with no encoding step in this method; a null
			// string adds nothing after the '=' because string concatenation treats null as empty.
			post.Append ("&card_id_csv=" + card_id_csv);
			post.Append ("&card_index_csv=" + card_index_csv);
			post.Append ("&created_datetime_csv=" + created_datetime_csv);
			return post.ToString ();
		}

		public override object[] Pack()
		{
			var resp = new List<object> ();

			resp.AddRange (base.Pack ());

			resp.Add (target_player_id);
			resp.Add (card_id_csv);
			resp.Add (card_index_csv);
			resp.Add (created_datetime_csv);
			return resp.ToArray ();
		}

		public override void Unpack(object[] obj, ref int count)
		{
			base.Unpack(obj, ref count);

			target_player_id = Convert.ToInt32 (obj [count++]);
			// Unlike Pack, which stores the strings themselves, Unpack expects each text entry as
			// a byte array and decodes it as UTF-8; if the entry is not a byte[] the 'as' cast
			// gives null and GetString throws ArgumentNullException.
			card_id_csv = Encoding.UTF8.GetString(obj[count++] as byte[]);
			card_index_csv = Encoding.UTF8.GetString(obj[count++] as byte[]);
			created_datetime_csv = Encoding.UTF8.GetString(obj[count++] as byte[]);
		}
	} // class ReqApiGetPennantCardInfo
} // namespace PELDETRO.Net
