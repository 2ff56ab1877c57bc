/*
 * Static helpers for the raid screens: they build raid network requests, send them, and turn each
 * reply into a success flag or pass the raw response on. They also map game points to colors, test
 * template IDs for the event range, reorder raid lists and build the ranking URL. Each of the
 * three list requests stores itself in LastInfoListRequestToServer before sending, so a caller can
 * later repeat whichever list kind was fetched last. Fetching raid details chains into the
 * daily-reset cache update, so its callback fires only after that second step finishes or is
 * skipped.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PELDETRO.Net;

namespace PELDETRO.Raid
{
	public static class RaidHelper
	{
		/// <summary>
		/// Holds the last public list-request method called and is replaced on each call to one of
		/// the three list methods; it is null until one of them runs.
		/// </summary>
		public static Action<Action<bool>> LastInfoListRequestToServer;

		/// <summary>
		/// Raid情報のリストを取得
		/// </summary>
		/// <param name="didEnd">Did end.</param>
		public static void InfoListRequestAllToServer(Action<bool> didEnd)
		{
			LastInfoListRequestToServer = InfoListRequestAllToServer;
			InfoListRequestToServer(0, didEnd);
		}
		public static void InfoListRequestActiveToServer(Action<bool> didEnd)
		{
			LastInfoListRequestToServer = InfoListRequestActiveToServer;
			InfoListRequestToServer(1, didEnd);
		}
		public static void InfoListRequestResultToServer(Action<bool> didEnd)
		{
			LastInfoListRequestToServer = InfoListRequestResultToServer;
			InfoListRequestToServer(2, didEnd);
		}

		/// <summary>
		/// Shared sender for the three list kinds; listType is copied as-is into the request's type
		/// field (0, 1 or 2 from the callers above), and didEnd gets true when the reply carries no
		/// error.
		/// </summary>
		static void InfoListRequestToServer(int listType, Action<bool> didEnd)
		{
			var req = NetCommand.REQ_API_GET_RAID_LIST_INFO.ToRequest() as ReqApiGetRaidListInfo;
			req.type = listType;

			req.ConnectToServer( delegate(NetResponse res) {
				didEnd( !res.IsError );
			});
		}

		/// <summary>
		/// Raidの詳細情報を取得
		/// </summary>
		/// <param name="raidId">Raid identifier.</param>
		/// <param name="didEnd">Did end.</param>
		public static void RequestDetailToServer(int raidId, int raidTemplateID, Action<bool> didEnd)
		{
			var req = NetCommand.REQ_API_GET_RAID_DETAILS_INFO.ToRequest() as ReqApiGetRaidDetailsInfo;
			req.raid_id = raidId;
			req.raid_template_id = raidTemplateID;
			req.ConnectToServer( delegate(NetResponse res) {
				if(res.IsError) {
					didEnd(false);
				} else {
					// On success the daily-reset cache step runs next and receives didEnd, so the
					// caller's callback fires once, from that step.
					RequestUpdateCacheDailyReset(didEnd);
				}
			});

		}

		public static void RequestGameResultToServer(int raidId, int raidTemplateID, Action<NetResponse> didEnd)
		{
			var req = NetCommand.REQ_API_GAIN_RAID_RESULT.ToRequest() as ReqApiGainRaidResult;
			req.raid_id = raidId;
			req.raid_template_id = raidTemplateID;
			req.ConnectToServer( delegate(NetResponse res) {
				didEnd(res);
			});
		}

		/// <summary>
		/// ワンデーバトル情報をMyUserにセットする
		/// </summary>
		/// <param name="didEnd">Did end.</param>
		public static void RequestUpdateCacheDailyReset(Action<bool> didEnd)
		{
			var req = NetCommand.REQ_API_CACHE_UPDATE_PLAYER_ITEM.ToRequest() as ReqApiCacheUpdatePlayerItem;
			// The cache update is sent only when both daily-reset flags on the request are set;
			// otherwise the callback reports success at once with no server call.
			if(req.IsDailyReset && req.IsDailyResetCheerPoint)
			{
				req.ConnectToServer( delegate(NetResponse res) {
					didEnd(!res.IsError);
				});
			}
			else
			{
				didEnd(true);
			}
		}

		public static Color GetGamePointDispColor(int gamePoint) {
			// Points 1 and 2 share the middle color; for example, 2 returns GamePointColors[1],
			// which is yellow, and any value outside 0..3 gives white.
			switch(gamePoint) {
			case 0:  return GamePointColors[0];
			case 1:  return GamePointColors[1];
			case 2:  return GamePointColors[1];
			case 3:  return GamePointColors[2];
			default: return Color.white;
			}
		}
		
		private static Color[] GamePointColors = {
			Color.blue,
			Color.yellow,
			Color.red,
		};
		
		/// <summary>
		/// RaidのIDよりイベントかどうかを判定する
		/// </summary>
		/// <returns><c>true</c>, if event raid, <c>false</c> otherwise.</returns>
		/// <param name="templateId">Raid template identifier.</param>
		public static bool CheckIsEventRaid(uint templateId)
		{
			uint base_id    = 0x61000000;
			uint base_mask = 0xFF000000;
			// Only the top byte is compared; for example, 0x61000123 & 0xFF000000 gives
			// 0x61000000, so it counts as an event raid, while 0x62000123 does not.
			return ((templateId & base_mask) == base_id);
		}
		
		/// <summary>
		/// ソートとフィルターを適用して返す
		/// </summary>
		/// <returns>The sorted raid info list.</returns>
		/// <param name="srcArray">Source array.</param>
		/// <param name="filter">Filter.</param>
		public static RaidInfo[] GetSortedRaidInfoList(RocRaidInfo[] srcArray, RaidFilter filter)
		{
			var raidInfoList = new List<RaidInfo>();

			foreach(var src in srcArray)
			{
				raidInfoList.Add( new RaidInfo(src) );
			}

			var top = filter.Apply(raidInfoList.ToArray());
			raidInfoList = new List<RaidInfo>(top);

			// After filtering, the player's own raid, if found, is moved to the front; Find
			// returns only the first match, so at most one raid is moved.
			var myRaid = raidInfoList.Find(i => i.OwnerID == YTSApp.SharedInstance.MyUser.Info.Static.PlayerId);
			if(myRaid != null) 
			{
				raidInfoList.Remove(myRaid);
				raidInfoList.Insert(0, myRaid);
			}

			return raidInfoList.ToArray();
		}


		#region -
		/// <summary>
		/// 順位表ページのURLを取得
		/// </summary>
		/// <returns>The ranking web page URL.</returns>
		public static string GetRankingWebPageURL()
		{
			var searchId = PELDETRO.Net.RocPlayerSync.PlayerIDToSearchID( YTSApp.SharedInstance.MyUser.Info.Static.PlayerId );

			string url = string.Format("{0}?id={1}", 
			                           Localization.instance["RAID_RANING_BONUS_URL_EVENT"], 
			                           searchId);

			return url;
		}

		#endregion

	}
}
