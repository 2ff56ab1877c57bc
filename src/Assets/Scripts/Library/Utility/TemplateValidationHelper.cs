/*
 * Decides whether a master-data entry's validity settings allow it at a given UNIX time for the
 * current user, and finds when its current window ends. IsValid applies the checks in order: the
 * disabled flag, the day range, the time of day, the weekday and then the team level. It returns
 * false at the first check that fails. Times of day are HHmmss numbers read against JST through
 * UnixTimeHelper.
 */
using System;
using PELDETRO;
using PELDETRO.Net;

/// <summary>
/// マスターデータの有効期間設定(IValiditySettings)の判定.
/// </summary>
/// <remarks>
/// IsImpossible : 1 なら無効.
/// StartDay / EndDay : 有効期間(UNIX時間). 0 は制限なし.
/// StartTime / EndTime : 1日の中の有効時間(日本時間の HHmmss の数値. 例 220000 は 22:00:00). 両方 0 は終日.
///   EndTime が StartTime より小さい時は日をまたぐ. 235959 を超える値は UNIX時間として扱う.
/// OfTheWeek : 有効曜日のビット(日曜 = bit0 … 土曜 = bit6). 0 は毎日.
/// MinLevel / MaxLevel : 有効なチームレベル. 0 は制限なし.
/// </remarks>
public static class TemplateValidationHelper
{
	/// <summary>
	/// The largest HHmmss value. Anything above it is taken as a UNIX time.
	/// </summary>
	const ulong MAX_TIME_OF_DAY = 235959;

	/// <summary>
	/// 現在(サーバー時刻)有効かどうか.
	/// </summary>
	public static bool IsValid(IValiditySettings settings)
	{
		return IsValid(settings, YTSNetManager.SharedInstance.ServerTime);
	}

	/// <summary>
	/// 指定時刻に有効かどうか.
	/// </summary>
	public static bool IsValid(IValiditySettings settings, ulong unixTime)
	{
		if (settings == null || settings.IsImpossible == 1)
		{
			return false;
		}

		// Both bounds are inclusive, and 0 leaves that side open.
		if (settings.StartDay != 0 && unixTime < settings.StartDay)
		{
			return false;
		}
		if (settings.EndDay != 0 && unixTime > settings.EndDay)
		{
			return false;
		}

		if (!IsValidTime(settings, unixTime))
		{
			return false;
		}

		DateTime jst = UnixTimeHelper.GetDateTimeJST(unixTime);
		// Bit n matches the JST DayOfWeek value n. Example: 0x41 allows Sunday (bit 0) and
		// Saturday (bit 6).
		if (settings.OfTheWeek != 0 && (settings.OfTheWeek & (1 << (int)jst.DayOfWeek)) == 0)
		{
			return false;
		}

		return IsValidLevel(settings);
	}

	/// <summary>
	/// 現在(サーバー時刻)から見た期限(UNIX時間). 期限が無い時は 0.
	/// </summary>
	public static ulong GetTimeLimit(IValiditySettings settings)
	{
		return GetTimeLimit(settings, YTSNetManager.SharedInstance.ServerTime);
	}

	/// <summary>
	/// 指定時刻から見た期限(UNIX時間). 1日の有効時間があればその日の終了時刻、無ければ有効期間の終わり. 期限が無い時は 0.
	/// </summary>
	public static ulong GetTimeLimit(IValiditySettings settings, ulong baseTime)
	{
		// Starts from the end of the day range. StartTime plays no part here.
		ulong limit = settings.EndDay;

		if (settings.EndTime != 0)
		{
			ulong end;
			if (settings.EndTime > MAX_TIME_OF_DAY)
			{
				end = settings.EndTime;
			}
			else
			{
				DateTime jst = UnixTimeHelper.GetDateTimeJST(baseTime);
				end = UnixTimeHelper.GetUnixTime(jst.Date.Add(ToTimeOfDay(settings.EndTime)));
				// Example: at 23:00 JST with EndTime 20000 (02:00), today's 02:00 has already
				// passed, so the next day's 02:00 is used.
				if (end < baseTime)
				{
					// 日をまたぐ時間帯は翌日の終了時刻
					end += 24ul * 60 * 60;
				}
			}

			// The earlier of the time-of-day end and EndDay wins. An EndDay of 0 means there is no
			// day limit.
			if (limit == 0 || end < limit)
			{
				limit = end;
			}
		}

		return limit;
	}

	static bool IsValidTime(IValiditySettings settings, ulong unixTime)
	{
		ulong start = settings.StartTime;
		ulong end = settings.EndTime;
		if (start == 0 && end == 0)
		{
			return true;
		}

		// If either value is above 235959, both are compared as UNIX times, with 0 as an open
		// side.
		if (start > MAX_TIME_OF_DAY || end > MAX_TIME_OF_DAY)
		{
			return (start == 0 || start <= unixTime) && (end == 0 || unixTime <= end);
		}

		TimeSpan now = UnixTimeHelper.GetDateTimeJST(unixTime).TimeOfDay;
		TimeSpan from = ToTimeOfDay(start);
		// EndTime 0 with a StartTime set runs to the end of the day.
		TimeSpan to = (end == 0) ? new TimeSpan(23, 59, 59) : ToTimeOfDay(end);

		// When from is later than to, the window wraps past midnight. Example: 220000 to 20000
		// passes at 23:00 and at 01:00 but not at 12:00.
		if (from <= to)
		{
			return from <= now && now <= to;
		}
		// 日をまたぐ
		return from <= now || now <= to;
	}

	static bool IsValidLevel(IValiditySettings settings)
	{
		if (settings.MinLevel == 0 && settings.MaxLevel == 0)
		{
			return true;
		}

		// Uses the signed-in user's level, so MyUser must already be loaded.
		int level = YTSApp.SharedInstance.MyUser.Info.Static.Level;
		if (settings.MinLevel != 0 && level < settings.MinLevel)
		{
			return false;
		}
		return settings.MaxLevel == 0 || level <= settings.MaxLevel;
	}

	/// <summary>HHmmss の数値を時刻に</summary>
	static TimeSpan ToTimeOfDay(ulong hhmmss)
	{
		// Example: 223045 gives 22 hours, 30 minutes and 45 seconds.
		int h = (int)(hhmmss / 10000);
		int m = (int)(hhmmss / 100 % 100);
		int s = (int)(hhmmss % 100);
		return new TimeSpan(h, m, s);
	}
}
