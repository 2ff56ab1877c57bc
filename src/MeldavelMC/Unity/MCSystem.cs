using System;
using System.IO;
using UnityEngine;

namespace MeldavelMC.Unity
{
	/// <summary>
	/// 時刻・保存先・UUID.
	/// </summary>
	public static class MCSystem
	{
		static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		/// <summary>
		/// 現在の UNIX 時刻(秒).
		/// </summary>
		public static ulong GetUnixTimeNow()
		{
			return GetUnixTimeFrom(DateTime.UtcNow);
		}

		/// <summary>
		/// 日時の UNIX 時刻(秒). Local/Unspecified はローカル時刻として UTC に直す.
		/// </summary>
		public static ulong GetUnixTimeFrom(DateTime time)
		{
			DateTime utc = time.Kind == DateTimeKind.Utc ? time : time.ToUniversalTime();
			double seconds = (utc - UnixEpoch).TotalSeconds;
			return seconds <= 0 ? 0UL : (ulong)seconds;
		}

		/// <summary>
		/// アプリを消すまで残すデータの置き場(persistentDataPath の下). 無ければ作る.
		/// </summary>
		public static string PermanentDirectoryPath
		{
			get
			{
				string path = Path.Combine(Application.persistentDataPath, "Permanent");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static string GenerateUUID()
		{
			return Guid.NewGuid().ToString();
		}
	}
}
