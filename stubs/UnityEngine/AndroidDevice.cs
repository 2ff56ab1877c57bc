// Stand-in for the device's Java side that the game's Android plug-ins reach through AndroidJavaObject/AndroidJavaClass:
// the GCM plug-in (com.dorbetor.yts.gcmplugin.GCMPlugin), Unity's activity (com.unity3d.player.UnityPlayer.currentActivity,
// which takes the Pnote registration) and the local notification plug-in (yts.localnotificationplugin.LocalNotificationPlugin).
// Written from the calls in src/ (YTSNotification, YTSLocalNotification); not the plug-ins' code. Other Java classes answer
// the default value.
using System;
using System.IO;

namespace UnityEngine
{
	static class AndroidDevice
	{
		const string GcmPlugin = "com.dorbetor.yts.gcmplugin.GCMPlugin";
		const string UnityPlayer = "com.unity3d.player.UnityPlayer";
		const string LocalNotificationPlugin = "yts.localnotificationplugin.LocalNotificationPlugin";

		/// <summary>The GCM registration id that this device got (kept with the app's data, as GCM keeps it on the device).</summary>
		static string RegistrationIdFile => Path.Combine(Application.persistentDataPath, "gcm_registration_id.txt");

		/// <summary>What a Java method answers (null for the default value).</summary>
		internal static object Call(string className, string method, object[] args)
		{
			switch (className + "." + method)
			{
			case GcmPlugin + ".Register":
				// the device registers with GCM once; the id stays until the app's data is removed
				if (!File.Exists(RegistrationIdFile)) File.WriteAllText(RegistrationIdFile, "APA91b" + Guid.NewGuid().ToString("N"));
				return null;
			case GcmPlugin + ".GetRegistrationId":
				// none until registered
				return File.Exists(RegistrationIdFile) ? File.ReadAllText(RegistrationIdFile) : null;
			case LocalNotificationPlugin + ".ScheduleNotification":
				// (id, title, message, time in UNIX seconds when the reminder shows)
				var at = DateTimeOffset.FromUnixTimeSeconds(Convert.ToInt64(args[3])).UtcDateTime;
				Console.WriteLine("[LocalNotification] scheduled " + args[0] + " at " + at.ToString("yyyy-MM-dd HH:mm:ss") + " UTC: " + args[1]);
				return null;
			case LocalNotificationPlugin + ".ClearNotification":
				Console.WriteLine("[LocalNotification] cleared");
				return null;
			default:
				return null;
			}
		}

		/// <summary>What a static Java field holds (null for the default value).</summary>
		internal static object GetStatic(string className, string field)
		{
			if (className == UnityPlayer && field == "currentActivity") return new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity");
			return null;
		}
	}
}
