/*
 * Schedules and clears Android local notifications that remind the player when points reach full
 * recovery or when the next login bonus is due. The component clears every registered notification
 * when it wakes and when the app resumes. On pause or quit it re-registers each notification type
 * that is switched on and whose target is not yet reached. A single Java plugin object is created
 * on first use and shared through a static field. The extension class turns each notification type
 * into its firing time, its reached-state check, its on/off setting and its message.
 */
using System;
using UnityEngine;
using PELDETRO.Net;

namespace PELDETRO.Notification
{
    /// <summary>
    /// ローカル通知(Android)
    /// </summary>
    public class YTSLocalNotification : MonoBehaviour
    {
        /// <summary>
        /// Shared by every instance of the component; stays null until AndroidObj is first read.
        /// </summary>
        private static AndroidJavaObject _androidObject = null;
        private static AndroidJavaObject AndroidObj
        {
            get
            {
                // Lazy creation: the plugin object is built and its Init is called only on the
                // first access, so every later call reuses the same initialised object.
                if ( _androidObject == null ) {
                    _androidObject = new AndroidJavaObject( "yts.localnotificationplugin.LocalNotificationPlugin" );
                    _androidObject.Call( "Init" );
                }
                return _androidObject;
			}
		}

		void Awake()
		{
			// Starts from an empty set so that notifications registered in an earlier session do
			// not fire while the app is open.
			CancelAllLocalNotification();
		}

		void OnApplicationPause( bool bPause )
		{
			// A pause registers the reminders; a resume removes them, so they can only fire while
			// the app is in the background.
			if ( bPause ) {
				ScheduleLocalNotifications();
			}
			else {
				CancelAllLocalNotification();
			}
		}

		void OnApplicationQuit()
		{
			// Quitting registers the same set as pausing, so reminders still fire after the app is
			// closed.
			ScheduleLocalNotifications();
		}

		bool IsExistPlayerData
		{
			get
			{
				// Each link of the user chain is checked because every extension method below
				// reads MyUser.Info.Static without null checks.
				return ( YTSApp.SharedInstance.MyUser != null && YTSApp.SharedInstance.MyUser.Info != null && YTSApp.SharedInstance.MyUser.Info.Static != null );
			}
		}

		/// <summary>
		/// 全タイプのローカル通知を登録
		/// </summary>
		private void ScheduleLocalNotifications()
		{
			// Without a loaded player there is nothing to compute a time from, so nothing is
			// scheduled and existing registrations are left as they are.
			if ( !IsExistPlayerData ) {
				return;
			}

			// Clears earlier registrations before the loop registers the current set.
			CancelAllLocalNotification();
			
			// Walks every value of LocalNotificationType, including any value with no case in the
			// extension switches.
			foreach ( LocalNotificationType type in System.Enum.GetValues(typeof(LocalNotificationType)) ) {

				if ( type.IsOff() ) {
					continue;
				}
				
				Schedule( type );
			}
		}

		/// <summary>
		/// 指定タイプのローカル通知
		/// </summary>
		private void Schedule(LocalNotificationType notifType)
        {
			// A target that is already reached needs no reminder.
			if ( notifType.IsFullRecovery())
			{
				return;
			}

			// Absolute firing time: current Unix time plus the remaining time plus a fixed 60.
			var calcMilliseconds = notifType.ToFullRecoveryTime();
			// Offsetting the enum value gives each type its own notification id, for example an
			// enum value of 2 gives key 4098.
			var key = (int)notifType + 4096;
			
            var message  = notifType.ToMessage();
            // The same localised string is passed as both the message and the contents argument.
            var contents = message;

            // The time is cast from ulong to long to match the plugin's parameter type.
            AndroidObj.Call( "ScheduleNotification", key, message, contents, (long) calcMilliseconds );
        }


        /// <summary>
        /// ローカル通知を解除
        /// </summary>
        private void CancelAllLocalNotification()
        {
			AndroidObj.Call( "ClearNotification" );
        }
    }

	/// <summary>
	/// Extension methods that the scheduler calls for each notification type; each one switches on
	/// the four known types.
	/// </summary>
	public static class YTSLocalNotification_ex
	{
		/// <summary>
		/// Ids used to look up the localised notification text; ToMessageID maps each type to one
		/// of them.
		/// </summary>
		const int NOTIFICATION_AP_ID = 1;
		const int NOTIFICATION_GP_ID = 2;
		const int NOTIFICATION_VP_ID = 3;
		const int NOTIFICATION_LOGINBONUS_ID = 11;

		/// <summary>
		/// Example: now 1000, remaining 300 gives 1000 + 300 + 60 = 1360.
		/// </summary>
		public static ulong ToFullRecoveryTime( this LocalNotificationType type )
		{
			ulong notification_date = 60;
            return MeldavelMC.Unity.MCSystem.GetUnixTimeNow() + type.ToTimeFullRecovery() + notification_date;
		}
		
		/// <summary>
		/// Remaining time is the stored full-recovery or next-step time minus the current server
		/// time; a type with no case gives 0.
		/// </summary>
		private static ulong ToTimeFullRecovery( this LocalNotificationType type )
		{
			var user  = YTSApp.SharedInstance.MyUser.Info.Static;
			var nowTime = YTSNetManager.SharedInstance.ServerTime;
			
			// This is only reached for types where IsFullRecovery returned false.
			switch( type ) {
			case LocalNotificationType.RecoveryActionPoint:
                return user.FullRecoveryTimeOfActionPoint - nowTime;
			case LocalNotificationType.RecoveryGamePoint:
                return user.FullRecoveryTimeOfGamePoint - nowTime;
            case LocalNotificationType.RecoveryOwnerVsPoint:
                return user.FullRecoveryTimeOfOwnerVsPoint - nowTime;
            case LocalNotificationType.NextLoginBonus:
                return LoginBonusSController.NextStepTime - nowTime;
			default:
				return 0;
			}
		}


        public static bool IsFullRecovery( this LocalNotificationType type )
        {
			var user = YTSApp.SharedInstance.MyUser.Info.Static;

			switch ( type )
			{
			case LocalNotificationType.RecoveryActionPoint:
                return user.IsFullRecoveryOfActionPoint;
			case LocalNotificationType.RecoveryGamePoint:
                return user.IsFullRecoveryOfGamePoint;
            case LocalNotificationType.RecoveryOwnerVsPoint:
                return user.IsFullRecoveryOfOwnerVsPoint;
            case LocalNotificationType.NextLoginBonus:
                // For the login bonus, "full recovery" means the next step time has already come.
                return LoginBonusSController.IsAlreadyNextStepTime;
			default:
				// A type with no case counts as not reached, so Schedule goes on to register it.
				return false;
			}
        }


		public static bool IsOff( this LocalNotificationType type )
		{
			// Point types read the user's notification settings; the login bonus reads its
			// controller's flag instead.
			switch( type ) {
			case LocalNotificationType.RecoveryActionPoint:
				return Config.Notification.NotificationSettingHelper.IsOff( Config.Notification.NotificationSettingType.ActionPoint );
			case LocalNotificationType.RecoveryGamePoint:
				return Config.Notification.NotificationSettingHelper.IsOff( Config.Notification.NotificationSettingType.GamePoint );
            case LocalNotificationType.RecoveryOwnerVsPoint:
                return Config.Notification.NotificationSettingHelper.IsOff( Config.Notification.NotificationSettingType.OwnerVsPoint );
            case LocalNotificationType.NextLoginBonus:
                // Negated because the controller exposes an enabled flag while this method answers
                // "is off".
                return ! LoginBonusSController.IsEnableNotification;
			default:
				return false;
			}
		}

        public static string ToMessage( this LocalNotificationType type )
		{
            // Looks up the text by the id from ToMessageID.
            return YTSParams.GetLocalNotificationMessage( type.ToMessageID() );
		}

        private static int ToMessageID( this LocalNotificationType type )
        {
            switch( type ) {
                case LocalNotificationType.RecoveryActionPoint:
                    return NOTIFICATION_AP_ID;
                case LocalNotificationType.RecoveryGamePoint:
                    return NOTIFICATION_GP_ID;
                case LocalNotificationType.RecoveryOwnerVsPoint:
                    return NOTIFICATION_VP_ID;
                case LocalNotificationType.NextLoginBonus:
                    return NOTIFICATION_LOGINBONUS_ID;
                default:
                    // Types with no case get -1, which is then passed to the message lookup.
                    return -1;
            }
        }
	}
}
