/*
 * Converts between UNIX seconds and DateTime values whose fields hold JST wall-clock time. It uses
 * a fixed nine-hour offset instead of the device time zone. It also formats these values for
 * display. The ulong extension methods convert to JST first and then format, while the DateTime
 * overloads format a value that is already JST.
 */
using System;

namespace PELDETRO
{
	/// <summary>
	/// UNIX時間(秒)と日本時間(JST)の日時・表示文字列の変換.
	/// サーバーの時刻はUNIX時間、表示は端末の地域によらず日本時間.
	/// </summary>
	public static class UnixTimeHelper
	{
		/// <summary>
		/// Unspecified kind, so results carry no time zone and all arithmetic is plain wall-clock
		/// time.
		/// </summary>
		static readonly DateTime UNIX_EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Unspecified);

		/// <summary>日本時間の時差(秒)</summary>
		const int JST_OFFSET_SEC = 9 * 60 * 60;

		public const string DATE_TIME_FORMAT = "yyyy/MM/dd HH:mm";
		public const string DATE_FORMAT = "yyyy/MM/dd";
		public const string TIME_FORMAT = "HH:mm";
		public const string TIME_WITH_SEC_FORMAT = "HH:mm:ss";

		/// <summary>
		/// UNIX時間を日本時間の日時にする.
		/// </summary>
		public static DateTime GetDateTimeJST(ulong unixTime)
		{
			// Example: 0 gives the epoch day at 09:00.
			return UNIX_EPOCH.AddSeconds((double)unixTime + JST_OFFSET_SEC);
		}

		/// <summary>
		/// 日本時間の日時をUNIX時間にする.
		/// </summary>
		public static ulong GetUnixTime(DateTime dateTimeJST)
		{
			double sec = (dateTimeJST - UNIX_EPOCH).TotalSeconds - JST_OFFSET_SEC;
			// Inverse of GetDateTimeJST. Fractional seconds are dropped, and times at or before
			// the epoch become 0.
			return sec <= 0 ? 0ul : (ulong)sec;
		}

		/// <summary>日本時間での曜日</summary>
		public static DayOfWeek GetDayOfWeek(ulong unixTime)
		{
			return GetDateTimeJST(unixTime).DayOfWeek;
		}

		/// <summary>"yyyy/MM/dd HH:mm"</summary>
		public static string UnixTimeToDateTimeString(this ulong unixTime)
		{
			return GetDateTimeJST(unixTime).ToString(DATE_TIME_FORMAT);
		}

		/// <summary>"yyyy/MM/dd"</summary>
		public static string UnixTimeToDateString(this ulong unixTime)
		{
			return UnixTimeToDateString(GetDateTimeJST(unixTime));
		}

		/// <summary>"HH:mm"</summary>
		public static string UnixTimeToTimeString(this ulong unixTime)
		{
			return UnixTimeToTimeString(GetDateTimeJST(unixTime));
		}

		/// <summary>"HH:mm:ss"</summary>
		public static string UnixTimeToTimeStringWithSec(this ulong unixTime)
		{
			return GetDateTimeJST(unixTime).ToString(TIME_WITH_SEC_FORMAT);
		}

		/// <summary>日本時間の日時を "yyyy/MM/dd" に</summary>
		public static string UnixTimeToDateString(DateTime dateTimeJST)
		{
			return dateTimeJST.ToString(DATE_FORMAT);
		}

		/// <summary>日本時間の日時を "HH:mm" に</summary>
		public static string UnixTimeToTimeString(DateTime dateTimeJST)
		{
			return dateTimeJST.ToString(TIME_FORMAT);
		}
	}
}
