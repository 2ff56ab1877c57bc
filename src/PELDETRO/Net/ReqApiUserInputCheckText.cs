/*
 * Builds the "user_input_check_text" request, which carries one string, input_text. Its
 * validation, post-data string and packed array each run ReqApiBase's version first and then add
 * this field after it. Unpack must read fields in the same order that Pack writes them.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace PELDETRO.Net
{
	/// <summary>
	/// テキストの不正チェック
	/// </summary>
	public class ReqApiUserInputCheckText : ReqApiBase
	{
		public override string ApiName		{ get { return "user_input_check_text"; } }
		public override bool IsSync			{ get { return false; } }
		public override bool IsSecure		{ get { return false; } }
		
		/// <summary>
		/// 入力文字列
		/// </summary>
		public string input_text { get; set; }
		
		// -------------------------------------------------------------
		// implements ReqApiBase

		public override bool IsValid()
		{
			if (!base.IsValid()) {
				return false;
			}
			// This is checked only after the base checks pass, so the first failure ends
			// validation with false.
			if (!IsValid_string (input_text, true)) {
				return false;
			}
			
			return true;
		}
		
		public override string ToPostData()
		{
			StringBuilder builder = new StringBuilder();
			builder.Append(base.ToPostData());
			// The '&' goes in only when the base wrote fields. With an empty base the result
			// starts "input_text=..." with no leading separator.
			if (builder.Length > 0) {
				builder.Append("&");
			}

			builder.Append("input_text=" + input_text);
			return builder.ToString();
		}

		public override object[] Pack() {
			List<object> l = new List<object>();
			l.AddRange (base.Pack ());
			l.Add (input_text);
			return l.ToArray ();
		}

		public override void Unpack (object[] obj, ref int count) {
			base.Unpack (obj, ref count);
			// base.Unpack has already moved count past the base fields. This reads the next
			// element as UTF-8 bytes and moves count on by one.
			input_text = Encoding.UTF8.GetString (obj[count++] as byte[]);
		}
	}
}
