/*
 * Builds the "write_message_board_comment_multi" request, which sends one message to several
 * players. The targets travel as a single string, target_player_id_list, and this class does not
 * parse that string. Each override extends ReqApiBase's result: validation checks the base first,
 * then both strings and the type; the post data appends three pairs; Pack and Unpack share one
 * field order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace PELDETRO.Net
{
	/// <summary>
	/// コメント一言メール送信 複数ユーザー送信
	/// </summary>
	public class ReqApiWriteMessageBoardCommentMulti : ReqApiBase
	{
		public override string ApiName		{ get { return "write_message_board_comment_multi"; } }
		public override bool IsSync			{ get { return false; } }
		public override bool IsSecure		{ get { return false; } }
		
		/// <summary>
		/// 送信先の プレイヤーIDリスト
		/// </summary>
		public string target_player_id_list { get; set; }
		
		/// <summary>
		/// メッセージ
		/// </summary>
		public string message { get; set; }
		
		/// <summary>
		///  1:一言メール 2:コメント
		/// </summary>
		public int message_type { get; set; }

		
		// -------------------------------------------------------------
		// implements ReqApiBase

		public override bool IsValid()
		{
			if (!base.IsValid()) {
				return false;
			}
			// The id list is validated only as a string. Its contents and separators are not
			// checked here.
			if (!IsValid_string (target_player_id_list, true)) {
				return false;
			}
			if (!IsValid_string (message, true)) {
				return false;
			}
			if (!IsValid_int (message_type, true, int.MinValue, int.MaxValue)) {
				return false;
			}
			
			return true;
		}
		
		public override string ToPostData()
		{
			StringBuilder builder = new StringBuilder();
			builder.Append(base.ToPostData());
			if (builder.Length > 0) {
				builder.Append("&");
			}

			// The list string is appended as it stands, so the caller must already have joined the
			// ids in the form the server expects.
			builder.Append("target_player_id_list=" + target_player_id_list);
			builder.Append("&message=" + message);
			builder.Append("&message_type=" + message_type);
			return builder.ToString();
		}

		public override object[] Pack() {
			List<object> l = new List<object>();
			l.AddRange (base.Pack ());
			// Pack order is list, message, type. Unpack reads them back in this order after the
			// base fields.
			l.Add (target_player_id_list);
			l.Add (message);
			l.Add (message_type);
			return l.ToArray ();
		}

		public override void Unpack (object[] obj, ref int count) {
			base.Unpack (obj, ref count);
			// Both string fields are expected as UTF-8 byte arrays. Each read moves count on by
			// one.
			target_player_id_list = Encoding.UTF8.GetString (obj[count++] as byte[]);
			message = Encoding.UTF8.GetString (obj[count++] as byte[]);
			message_type = Convert.ToInt32(obj[count++]);
		}
	}
}
