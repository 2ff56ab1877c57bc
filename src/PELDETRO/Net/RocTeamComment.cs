/*
 * Parses a two-element array into a class code and UpdatedComment, decoded from a UTF-8 byte array
 * at position 1.
 */
using System;

namespace PELDETRO.Net
{
	public class RocTeamComment : IMsgPack
	{
		public int ClassCode { get; protected set; }
		public string UpdatedComment { get; protected set; }

		public void Parse(object[] obj)
		{
			if (obj == null)
				throw new ArgumentNullException();

			ClassCode = Convert.ToInt32(obj[0]);
			UpdatedComment = System.Text.Encoding.UTF8.GetString(obj[1] as byte[]);
		}
	}
}
