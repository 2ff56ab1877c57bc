/*
 * Static helpers for secretary wish quests: two server requests that report success as a bool,
 * plus read-only checks over the logged-in user's quest step and notification flags. Each reward
 * or alert check masks the same GeneralNotification value with a different IconNoticeKind bit.
 * This means several of the checks can be true at once.
 */
using UnityEngine;
using PELDETRO.Net;

namespace PELDETRO.SecretaryWish
{
	public static class SecretaryWishHelper
	{
        public enum ConditionID
        {
            PennantResult = 32,
            PennantPlayerResult = 33,
            PennantIndivRankDetail = 36,
            PennantIndivRankMyTeam = 37,
            HometownGrowth = 46,
        }

        /// <summary>
        /// Sends a single increment for the given condition. didEnd gets true when the response is
        /// not an error.
        /// </summary>
        public static void RequestUpdateConditionCount(ConditionID id, System.Action<bool> didEnd)
        {
            var request = PELDETRO.Net.NetCommand.REQ_API_QUEST_UPDATE_CONDITION_COUNT.ToRequest() as PELDETRO.Net.ReqApiQuestUpdateConditionCount;
            request.condition_id = (int)id;
            request.add_count = 1;

            request.ConnectToServer((res) =>
            {
                didEnd(!res.IsError);
            });
        }

        /// <summary>
        /// The stored dialog step is cast straight to QuestProgress, so IsPrimary depends on the
        /// enum's numeric order: every step at or before PrimaryStart counts as primary.
        /// </summary>
        public static QuestProgress CurrentQuestProgress { get { return (QuestProgress)YTSApp.SharedInstance.MyUser.Info.Static.QuestDialogStep; } }
        public static bool IsPrimary { get { return CurrentQuestProgress <= QuestProgress.PrimaryStart; } }

		/// <summary>
		/// Asks the server to advance the quest step. Nothing is set on the request here, and
		/// didEnd gets true when the response is not an error.
		/// </summary>
		public static void RequestUpdateProgress(System.Action<bool> didEnd)
		{
			var request = (PELDETRO.Net.NetCommand.REQ_API_QUEST_UPDATE_STEP.ToRequest() as PELDETRO.Net.ReqApiQuestUpdateStep);
			
			request.ConnectToServer ((res) => {
				didEnd(!res.IsError);
			});
		}

        
        /// <summary>
        /// True when the Daily bit is set in the notification flags, whatever the other bits hold.
        /// </summary>
        public static bool IsExistRewardNormal
        {
            get {
                int target = (int)IconNoticeKind.Daily;
                int flag = YTSApp.SharedInstance.MyUser.Info.Dynamic.GeneralNotification;
                return (flag & target) != 0;
            }
        }
        public static bool IsExistRewardEvent
        {
            get
            {
                int target = (int)IconNoticeKind.Event;
                int flag = YTSApp.SharedInstance.MyUser.Info.Dynamic.GeneralNotification;
                return (flag & target) != 0;
            }
        }
        /// <summary>
        /// True if either the daily or the event reward bit is set.
        /// </summary>
        public static bool IsExistReward {
            get {
                return IsExistRewardNormal || IsExistRewardEvent;
            }
        }

        public static bool IsExistNotAchievedQuest
        {
            get
            {
                int target = (int)IconNoticeKind.QuestClear;
                int flag = YTSApp.SharedInstance.MyUser.Info.Dynamic.GeneralNotification;
                return (flag & target) != 0;
            }
        }

        public static bool IsForciblyMovedToMission
        {
            get
            {
                int target = (int)IconNoticeKind.QuestAlert;
                int flag = YTSApp.SharedInstance.MyUser.Info.Dynamic.GeneralNotification;
                return (flag & target) != 0;
            }
        }

        /// <summary>
        /// True whenever a current event quest info exists, whatever the state of its quests.
        /// </summary>
        public static bool IsExistEventQuest
        {
            get { return YTSParams.GetCurrentEventQuestInfo() != null; }
        }
	}
}
