/*
 * Holds the settings for one page of the league-level ranking: page number, player to look up,
 * filter and season. ToNetRequest sends them to the server and reports through a two-flag
 * callback: whether the load worked, and whether the response says the pennant has ended. The
 * ranking rows are not handed back. Callers read them from the shared net cache under
 * RocPennantRankingInfoList. Clone lets callers change a copy before requesting, so the page they
 * show now is left as it is if the request fails.
 */
using System;
using PELDETRO.Net;

namespace PELDETRO.Pennant {
	public class LeagueLvRankingPageInfo {
		/// <summary>
		/// The response's CalcRanking is compared with this value; when they match, the ranking
		/// screen shows a "now starting" notice instead of rows.
		/// </summary>
		public const int RANKING_CULC = 1;

		public int Index;
		public int TargetID;
		public PennantFilterType FilterMode;
		public int SeasonID;

		public LeagueLvRankingPageInfo(int seasonID) {
			SeasonID = seasonID;
			// Pages are one-based here; the ranking screen turns its zero-based skipper index into
			// this by adding 1.
			Index = 1;
			// Zero is the value used when no particular player is being looked up; search and "my
			// ranking" put a player id here instead.
			TargetID = 0;
			FilterMode = PennantFilterType.All;
		}

		public void ToNetRequest(Action<bool, bool> didLoad) {
			PELDETRO.Net.ReqApiGetPennantRankingInfo param = NetCommand.REQ_API_GET_PENNANT_RANKING_INFO.ToRequest() as PELDETRO.Net.ReqApiGetPennantRankingInfo;
			param.page = Index;
			// The season id travels in the request's date field.
			param.date = SeasonID;
			param.filter = (int)FilterMode;
			param.target_player_id = TargetID;

			// プロトコルを送信
			param.ConnectToServer((PELDETRO.Net.NetResponse res) => {
				if( res.IsError ) {
					// (false, false): error responses report failure without checking the cache or
					// the pennant state.
					didLoad(false, false);
					return;
				}

				// The rows are checked in the shared net cache, the same place both ranking
				// screens read them from after this callback.
				PELDETRO.Net.RocPennantRankingInfoList ro = YTSNetManager.SharedInstance.NetCaches[PELDETRO.Net.ServerClassCode.RocPennantRankingInfoList] as PELDETRO.Net.RocPennantRankingInfoList;
				if( ro == null ) {
					YTSNetManager.DispInvalidROErrorDialog(delegate{ didLoad(false, false); });
					return;
				}

				//Pennantを終了しました
				PELDETRO.Net.RocPennantUpdate update = res.ResultObjects.Find(i => i.Key == PELDETRO.Net.ServerClassCode.RocPennantUpdate).Value as PELDETRO.Net.RocPennantUpdate;
				// (true, true) tells callers the pennant has ended, so they drop what they are
				// doing instead of showing the rows.
				if( PennantHelper.IsPennantUpdate(update) ) {
					didLoad(true, true);
					return;
				}

				didLoad(true, false);
			});
		}

		public LeagueLvRankingPageInfo Clone() {
			LeagueLvRankingPageInfo info = new LeagueLvRankingPageInfo(SeasonID);
			info.Index = Index;
			info.TargetID = TargetID;
			info.FilterMode = FilterMode;
			return info;
		}

		public void Copy(LeagueLvRankingPageInfo pageInfo) {
			SeasonID = pageInfo.SeasonID;
			Index = pageInfo.Index;
			TargetID = pageInfo.TargetID;
			FilterMode = pageInfo.FilterMode;
		}
	}
}
