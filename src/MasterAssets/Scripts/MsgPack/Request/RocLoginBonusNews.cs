/*
 * Reads a class code and the Url and LoginBonusText strings from a three-slot array. Both string
 * slots must hold UTF-8 byte arrays, or GetString throws.
 */
using System;

namespace PELDETRO.Net
{
	/// <summary>
	/// ログインボーナスニュース
	/// </summary>
	public class RocLoginBonusNews : IMsgPack
	{
		public RocLoginBonusNews()
		{
		}

		#region IMsgPack

		public int ClassCode { get; protected set; }

		public string Url { get; protected set; }

		public string LoginBonusText { get; protected set; }

		public void Parse(object[] obj)
		{
			if (obj == null) {
				throw new ArgumentNullException();
			}
						
			this.ClassCode = Convert.ToInt32(obj[0]);
			this.Url = System.Text.Encoding.UTF8.GetString(obj[1] as byte[]);
			this.LoginBonusText = System.Text.Encoding.UTF8.GetString(obj[2] as byte[]);
		}

		#endregion
	}
}
