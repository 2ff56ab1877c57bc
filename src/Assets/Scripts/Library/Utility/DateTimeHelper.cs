/*
 * Parses compact date strings of 14, 12 or 8 digits using the invariant culture. An 8-digit string
 * gives midnight and a 12-digit string gives zero seconds. Null, empty or any other shape gives
 * DateTime.MinValue, which callers test for instead of catching an exception.
 */
using System;
using System.Globalization;

namespace PELDETRO
{
	/// <summary>
	/// 日時の文字列変換.
	/// </summary>
	public static class DateTimeHelper
	{
		/// <summary>
		/// "yyyyMMddHHmmss"(時刻部分は省略可)の文字列を日時にする. 読めない時は DateTime.MinValue.
		/// </summary>
		public static DateTime StrToDateTime(string str)
		{
			string[] formats = { "yyyyMMddHHmmss", "yyyyMMddHHmm", "yyyyMMdd" };
			DateTime result;
			if (DateTime.TryParseExact(str, formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out result))
			{
				return result;
			}
			return DateTime.MinValue;
		}
	}
}
