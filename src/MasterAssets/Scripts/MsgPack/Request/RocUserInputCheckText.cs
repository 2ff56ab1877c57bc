/*
 * Parses the server's text-check result: the class code and the text as returned after the check.
 */
using System;
using System.Text;

namespace PELDETRO.Net
{
	/// <summary>
	/// 入力文字列チェック
	/// </summary>
	public class RocUserInputCheckText : IMsgPack
	{
		public int ClassCode { get; protected set; }
		/// <summary>チェック後の文字列</summary>
		public string AfterCheckText { get; protected set; }

		#region IMsgPack

		public void Parse(object[] obj)
		{
			if (obj == null) {
				throw new ArgumentNullException();
			}

			this.ClassCode = Convert.ToInt32(obj[0]);
			// The text arrives as UTF-8 bytes. A non-byte[] element makes GetString throw
			// ArgumentNullException.
			this.AfterCheckText = Encoding.UTF8.GetString(obj[1] as byte[]);
		}

		#endregion
	}
}
