// Stand-in for the device's clock setting: written for the host (examples/Boot) and the tests; not Unity's code. The game
// reads the device's local time with System.DateTime.Now (YTSApp's resume timeout), which is the machine's UTC time in the
// process's time zone; moving the device's clock gives the process a time zone that many hours further on, as a device
// whose clock was set forward (or that lay untouched for hours) shows it. UTC times (the servers', MCSystem's) do not move.
using System;

namespace UnityEngine
{
	public static class DeviceClock
	{
		static readonly string s_MachineZone = Environment.GetEnvironmentVariable("TZ");

		/// <summary>Sets the device's local clock forward by whole hours (back for a negative number).</summary>
		public static void MoveAhead(int hours) => SetUtcOffset((int)Math.Round(TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow).TotalHours) + hours);

		/// <summary>Sets the device's local clock to UTC plus hours (from -12 to +14).</summary>
		public static void SetUtcOffset(int hours)
		{
			if (hours < -12 || hours > 14) throw new ArgumentOutOfRangeException(nameof(hours), "the device's clock goes from UTC-12 to UTC+14");
			// the tz database's Etc/GMT zones count west of Greenwich as positive: Etc/GMT-7 is UTC+7
			SetZone(hours == 0 ? "Etc/UTC" : "Etc/GMT" + (hours > 0 ? "-" : "+") + Math.Abs(hours));
		}

		/// <summary>The machine's own clock again (EngineLoop.Reset).</summary>
		internal static void Reset()
		{
			if (Environment.GetEnvironmentVariable("TZ") != s_MachineZone) SetZone(s_MachineZone);
		}

		static void SetZone(string zone)
		{
			Environment.SetEnvironmentVariable("TZ", zone);
			TimeZoneInfo.ClearCachedData();
		}
	}
}
