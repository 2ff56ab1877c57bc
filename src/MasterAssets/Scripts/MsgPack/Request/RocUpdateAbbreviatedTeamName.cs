/*
 * Parses the result of changing the team abbreviation: the class code and the new abbreviation.
 */
using System;
using System.Text;

namespace PELDETRO.Net
{
	/// <summary>
	/// チーム略称変更
	/// </summary>
	public class RocUpdateAbbreviatedTeamName : IMsgPack
	{
		public int ClassCode { get; protected set; }
		/// <summary>チーム略称</summary>
		public string AbbreviatedTeamName { get; protected set; }

		#region IMsgPack

		public void Parse(object[] obj)
		{
			if (obj == null) {
				throw new ArgumentNullException();
			}

			this.ClassCode = Convert.ToInt32(obj[0]);
			// The name arrives as UTF-8 bytes. A non-byte[] element becomes null here, and
			// GetString then throws ArgumentNullException.
			this.AbbreviatedTeamName = Encoding.UTF8.GetString(obj[1] as byte[]);
		}

		#endregion
	}
}
