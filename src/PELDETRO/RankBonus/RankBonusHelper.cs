/*
 * Each public method calls RequestPage, which builds a mode-specific request in ToRequest, sends
 * it, and turns the response into a RankingPage in ToPage. A null page at any step means failure
 * and reaches the caller as false. RequestNextRankerInfo may chain a second request for the
 * previous page when nobody above the player is on the first one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PELDETRO.Net;

namespace PELDETRO.RankBonus
{
	/// <summary>
	/// ランキング報酬画面(自分の順位・報酬一覧)のための通信.
	/// 各イベントのランキングAPIを「自分のいるページ」で引き、自分と一つ上の順位のプレイヤーを取り出す.
	/// </summary>
	public static class RankBonusHelper
	{
		/// <summary>ランキング圏外(ランキングに自分がいない)の情報</summary>
		class OutOfRanking : IRocRankBonusList
		{
			public int Rank { get { return 0; } }
			public int Score { get { return 0; } }
		}

		/// <summary>ランキング1ページ分(プレイヤーID → 順位情報)</summary>
		class RankingPage
		{
			/// <summary>
			/// Set from the response's NumPage; RequestNextRankerInfo treats it as this page's
			/// number and asks for NumPage - 1 to get the page before.
			/// </summary>
			public int NumPage;
			public List<KeyValuePair<int, IRocRankBonusList>> Entries = new List<KeyValuePair<int, IRocRankBonusList>>();

			public void Add(int playerId, IRocRankBonusList info)
			{
				Entries.Add(new KeyValuePair<int, IRocRankBonusList>(playerId, info));
			}
		}

		/// <summary>
		/// 自分の順位情報を取得します. 圏外なら順位0の情報が返ります.
		/// </summary>
		/// <param name="didEnd">(成功したか, 自分の順位情報)</param>
		/// <param name="mode">イベント種別</param>
		/// <param name="bEvent">イベントランキングか(false:通常ランキング)</param>
		public static void RequestToOwnRankingInfo(Action<bool, IRocRankBonusList> didEnd, Mode mode, bool bEvent)
		{
			RequestPage(mode, bEvent, 1, true, (page) =>
			{
				if (page == null) {
					didEnd(false, null);
					return;
				}
				int myId = YTSApp.SharedInstance.MyUser.Info.Static.PlayerId;
				// A missing ID makes FirstOrDefault yield a default pair whose Value is null,
				// which becomes an OutOfRanking, so success never passes null.
				IRocRankBonusList own = page.Entries.FirstOrDefault(i => i.Key == myId).Value;
				didEnd(true, own ?? new OutOfRanking());
			});
		}

		/// <summary>
		/// 一つ上の順位のプレイヤーの情報を取得します(イベントランキング). 1位・圏外なら null.
		/// </summary>
		/// <param name="ro">自分の順位情報</param>
		/// <param name="didEnd">(成功したか, 一つ上の順位の情報)</param>
		/// <param name="mode">イベント種別</param>
		public static void RequestNextRankerInfo(IRocRankBonusList ro, Action<bool, IRocRankBonusList> didEnd, Mode mode)
		{
			// Rank 0 (out of ranking) and rank 1 both report success with null without sending a
			// request.
			if (ro == null || ro.Rank <= 1) {
				didEnd(true, null);
				return;
			}

			// Always asks for the event ranking, whichever ranking ro came from.
			RequestPage(mode, true, 1, true, (page) =>
			{
				if (page == null) {
					didEnd(false, null);
					return;
				}
				IRocRankBonusList next = FindNextRanker(page, ro.Rank);
				// Example: own rank 51 at the top of its page finds nobody above, so the previous
				// page is fetched unless this is page 1.
				if (next != null || page.NumPage <= 1) {
					didEnd(true, next);
					return;
				}
				// 自分がページの先頭なら、前のページの末尾
				RequestPage(mode, true, page.NumPage - 1, false, (prev) =>
				{
					if (prev == null) {
						didEnd(false, null);
						return;
					}
					didEnd(true, FindNextRanker(prev, ro.Rank));
				});
			});
		}

		/// <summary>順位 rank より上で一番近い順位の人</summary>
		static IRocRankBonusList FindNextRanker(RankingPage page, int rank)
		{
			// Keeps ranks above 0 and below rank and takes the largest: for rank 7 and page ranks
			// 3, 5, 6, 8 it returns the 6; ties keep page order because OrderByDescending is
			// stable.
			return page.Entries.Select(i => i.Value)
				.Where(i => i.Rank > 0 && i.Rank < rank)
				.OrderByDescending(i => i.Rank)
				.FirstOrDefault();
		}

		static void RequestPage(Mode mode, bool bEvent, int pageIndex, bool bOwnPage, Action<RankingPage> didEnd)
		{
			ReqApiBase req = ToRequest(mode, bEvent, pageIndex, bOwnPage);
			// Modes with no request in ToRequest fail at once without contacting the server.
			if (req == null) {
				didEnd(null);
				return;
			}
			req.ConnectToServer((res) =>
			{
				// ToPage also returns null when the expected result object is missing.
				didEnd(res.IsError ? null : ToPage(mode, res));
			});
		}

		static ReqApiBase ToRequest(Mode mode, bool bEvent, int pageIndex, bool bOwnPage)
		{
			switch (mode) {
			case Mode.Raid:
				{
					var req = NetCommand.REQ_API_GET_RAID_RANKING_LIST.ToRequest() as ReqApiGetRaidRankingList;
					req.page = pageIndex;
					req.type = (int)(bEvent ? PELDETRO.Raid.RaidRankingPageInfo.FilterType.EP : PELDETRO.Raid.RaidRankingPageInfo.FilterType.Contribution);
					req.date = 1;	// 累計
					req.own_page = bOwnPage ? 1 : 0;
					return req;
				}
			case Mode.OwnerVS:
				{
					var req = NetCommand.REQ_API_GET_OWNER_VS_RANKING_INFO.ToRequest() as ReqApiGetOwnerVsRankingInfo;
					req.page = pageIndex;
					// OwnerVS ignores bEvent and always uses the Normal filter; Burst below sends
					// neither type nor date.
					req.type = (int)PELDETRO.OwnerVersus.OwnerVSRankingPageInfo.FilterType.Normal;
					req.date = 1;	// 累計
					req.own_page = bOwnPage ? 1 : 0;
					return req;
				}
			case Mode.Burst:
				{
					var req = NetCommand.REQ_API_GET_AB_EXP_RANKING_INFO.ToRequest() as ReqApiGetAbExpRankingInfo;
					req.page = pageIndex;
					req.own_page = bOwnPage ? 1 : 0;
					return req;
				}
			default:
				return null;
			}
		}

		static RankingPage ToPage(Mode mode, NetResponse res)
		{
			var page = new RankingPage();
			switch (mode) {
			case Mode.Raid:
				{
					var ro = Find<RocRaidRankingInfoList>(res, ServerClassCode.RocRaidRankingInfoList);
					if (ro == null) return null;
					page.NumPage = ro.NumPage;
					// A missing list gives an empty page, which still counts as success.
					foreach (var i in ro.RaidRankingInfoList ?? new RocRaidRankingInfo[0]) page.Add(i.PlayerId, i);
					break;
				}
			case Mode.OwnerVS:
				{
					var ro = Find<RocOwnerVsRankingInfoList>(res, ServerClassCode.RocOwnerVsRankingInfoList);
					if (ro == null) return null;
					page.NumPage = ro.NumPage;
					foreach (var i in ro.OwnerRankingInfoList ?? new RocOwnerVsRankingInfo[0]) page.Add(i.PlayerId, i);
					break;
				}
			case Mode.Burst:
				{
					var ro = Find<RocAbExpRankingInfoList>(res, ServerClassCode.RocAbExpRankingInfoList);
					if (ro == null) return null;
					page.NumPage = ro.NumPage;
					foreach (var i in ro.AbExpRankingInfoList ?? new RocAbExpRankingInfo[0]) page.Add(i.PlayerId, i);
					break;
				}
			default:
				return null;
			}
			return page;
		}

		static T Find<T>(NetResponse res, ServerClassCode code) where T : class, IMsgPack
		{
			// A missing code gives a default pair with a null Value, and a wrong type fails the as
			// cast, so either way the caller gets null.
			return res.ResultObjects.Find(i => i.Key == code).Value as T;
		}
	}
}
