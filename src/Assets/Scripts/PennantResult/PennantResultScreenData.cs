/*
 * Loads a season's result data and keeps the view state that the result screens read. ChangeSeason
 * and InitConnect both go through RequestSeasonData, which queues six requests. RequestNext sends
 * them one after another and replaces each response in LocalPennantRoc under a key of class code,
 * user ID, season number and a game number. A season is remembered as loaded only when the whole
 * chain succeeds. Scoreboard and digest requests check the local store first and cache what they
 * fetch, and all Current* values are read through currentSeason, so they change together when a
 * season switch completes.
 */
using System;
using System.Collections.Generic;
using PELDETRO.Net;
using PELDETRO.Pennant;

namespace PELDETRO.PennantResult
{
	/// <summary>
	/// ペナントリザルト・データ開示画面のデータ.
	/// 表示中の年度・期間・詳細モードを持ち、切り替えをイベントで知らせる.
	/// 成績データはサーバーから取得してローカル(LocalPennantRoc)に保存し、各画面はローカルから読む.
	/// </summary>
	public class PennantResultScreenData : PennantScreenBase
	{
		/// <summary>試合一覧の取得数(ポストシーズン最終の160試合目まで)</summary>
		const int GAME_LIST_COUNT = 160;
		/// <summary>MVP の種別数(MatchListEventResultWork の MVP 種別 0～7)</summary>
		const int MVP_TYPE_COUNT = 8;
		/// <summary>ポストシーズンの最初の試合番号</summary>
		const int POST_SEASON_GAME_NUM = 145;

		#region イベント
		/// <summary>期間の切り替え</summary>
		public event Action<TermType> DidChangeTermEvent;
		/// <summary>年度の切り替え</summary>
		public event Action<PennantSeason> DidChangeSeasonEvent;
		/// <summary>詳細データのモードの切り替え</summary>
		public event Action<ViewDetailMode> DidChangeDetailModeEvent;

		/// <summary>試合詳細(スコアボード/ダイジェスト)を開く : (試合番号, リーグ)</summary>
		public Action<int, PennantLeague> DispGameDetailDelegate;
		#endregion

		/// <summary>
		/// Only Now and Before take part in the season checks below; the screen starts on the
		/// current season.
		/// </summary>
		PennantSeason currentSeason = PennantSeason.Now;
		/// <summary>
		/// Seasons whose full data set was saved during this object's life; RequestSeasonData skips
		/// them, and nothing here removes entries.
		/// </summary>
		List<PennantSeason> loadedSeasons = new List<PennantSeason>();

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="requiredData">取得した必須データ</param>
		/// <param name="teamData">取得したチームデータ</param>
		public PennantResultScreenData(PennantRequiredData requiredData, PennantTeamData teamData)
			: base(requiredData, teamData)
		{
			CurrentTerm = TermType.Normal;
			CurrentDetailMode = ViewDetailMode.None;
			RankingPageInfo = new LeagueLvRankingPageInfo(CurrentSeasonNum);
			// A static flag shared with other code; it has to be set again whenever the season
			// changes, as ChangeSeason does.
			PennantResultSpriteSwitcher.IsPremiere = CurrentPennantClass == PennantClass.Premiere;
		}

		#region 現在の表示状態
		/// <summary>表示中の期間</summary>
		public TermType CurrentTerm { get; private set; }

		/// <summary>表示中の詳細データのモード</summary>
		public ViewDetailMode CurrentDetailMode { get; private set; }

		/// <summary>表示中の年度</summary>
		public PennantSeason CurrentSeason { get { return currentSeason; } }

		/// <summary>リーグレベルランキングのページ情報</summary>
		public LeagueLvRankingPageInfo RankingPageInfo { get; private set; }

		/// <summary>
		/// Looked up anew on each access, so every property built on it follows currentSeason
		/// without extra bookkeeping.
		/// </summary>
		SeasonBaseInfo CurrentSeasonInfo { get { return GetSeasonInfo(currentSeason); } }

		public int CurrentPennantID { get { return CurrentSeasonInfo.PennantID; } }

		public int CurrentSeasonNum { get { return CurrentSeasonInfo.SeasonNum; } }

		public PennantClass CurrentPennantClass { get { return CurrentSeasonInfo.Class; } }

		public bool IsCurrentSeasonRookie { get { return CurrentSeasonInfo.IsRookie; } }

		/// <summary>チーム毎のシーズン総試合数</summary>
		public int CurrentSeasonTotalGameNum { get { return CurrentSeasonInfo.TotalGameNum; } }

		/// <summary>表示中の年度のチーム一覧</summary>
		public TeamInfoList CurrentTeamList { get { return GetTeamList(currentSeason); } }

		/// <summary>表示中の年度の経過日数</summary>
		public int CurrentDayOffset { get { return CurrentTeamList.DayOffset; } }

		/// <summary>自チームのリーグ</summary>
		public PennantLeague CurrentPennantLeague
		{
			get
			{
				TeamBaseInfo myTeam = CurrentTeamList.MyTeamInfo;
				// Falls back to league A when the team list holds no own team.
				return (myTeam != null) ? myTeam.League : PennantLeague.A;
			}
		}

		/// <summary>前の年度に切り替えられるか</summary>
		public bool IsExistBeforeSeason
		{
			// Season moves are only between Now and Before: going back is possible only from Now,
			// and only if the user entered the previous season.
			get { return currentSeason == PennantSeason.Now && GetSeasonInfo(PennantSeason.Before).IsEntry; }
		}

		/// <summary>次の年度に切り替えられるか</summary>
		public bool IsExistNextSeason
		{
			get { return currentSeason == PennantSeason.Before && GetSeasonInfo(PennantSeason.Now).IsEntry; }
		}
		#endregion

		#region 試合詳細データ
		public RocPennantGameScoreboard ScoreboardData { get; private set; }
		public RocAdviceData AdviceData { get; private set; }
		public RocPennantGameDigest DigestData { get; private set; }

		/// <summary>
		/// 試合詳細データを破棄する
		/// </summary>
		public void ResetDetailData()
		{
			// Cached detail data belongs to one season's game; a season switch clears it so a
			// stale scoreboard or digest is not shown.
			ScoreboardData = null;
			AdviceData = null;
			DigestData = null;
		}
		#endregion

		#region 切り替え
		/// <summary>
		/// 現在の期間で最初から表示し直す(詳細モードを解除する)
		/// </summary>
		public void ChangeTerm()
		{
			// Raises the term event again with the same term, which also drops the detail mode
			// back to None.
			ChangeTerm(CurrentTerm);
		}

		/// <summary>
		/// 期間を切り替える
		/// </summary>
		public void ChangeTerm(TermType term)
		{
			CurrentTerm = term;
			// Reset before the event is raised, so handlers already see no detail mode.
			CurrentDetailMode = ViewDetailMode.None;

			if (DidChangeTermEvent != null)
			{
				DidChangeTermEvent(term);
			}
		}

		/// <summary>
		/// 詳細データのモードを切り替える
		/// </summary>
		public void ChangeDetailMode(ViewDetailMode mode)
		{
			CurrentDetailMode = mode;

			if (DidChangeDetailModeEvent != null)
			{
				DidChangeDetailModeEvent(mode);
			}
		}

		/// <summary>
		/// 年度を切り替える(未取得の年度ならデータを取得してから)
		/// </summary>
		public void ChangeSeason(PennantSeason season)
		{
			// Switching to the shown season, or to one the user did not enter, is ignored with no
			// event and no request.
			if (season == currentSeason || !GetSeasonInfo(season).IsEntry)
			{
				return;
			}

			// Keeps the loading view up during the fetch; it is released before the success check,
			// so a failure also unlocks it.
			View_NowLoading.SharedInstance.IsVisibleLock = true;
			RequestSeasonData(season, (bSuccess) =>
			{
				View_NowLoading.SharedInstance.IsVisibleLock = false;
				if (!bSuccess)
				{
					return;
				}

				// The season is switched only after a successful fetch; on failure the screen
				// stays on the old season.
				currentSeason = season;
				ResetDetailData();
				// Rebuilt after currentSeason changes, because CurrentSeasonNum now reads the new
				// season.
				RankingPageInfo = new LeagueLvRankingPageInfo(CurrentSeasonNum);
				PennantResultSpriteSwitcher.IsPremiere = CurrentPennantClass == PennantClass.Premiere;

				if (DidChangeSeasonEvent != null)
				{
					DidChangeSeasonEvent(season);
				}
				// Season event first, then a term reset to Normal, which clears the detail mode
				// and raises the term event.
				ChangeTerm(TermType.Normal);
			});
		}
		#endregion

		#region ユーザーページ
		/// <summary>
		/// 対象チームのユーザーページへ移動する(NPC は移動できない). 戻り先はペナント.
		/// </summary>
		public void GoUserPage(int playerID, UserType playerType, Action<bool> didLoad)
		{
			// Only player teams with a positive ID open a user page; NPC teams and the -1
			// placeholder report false at once.
			if (playerType != UserType.PC || playerID <= 0)
			{
				if (didLoad != null) didLoad(false);
				return;
			}

			// The return callback sends the user back to the pennant scene.
			YTSScreenNavigator.SharedInstance.GoToSceneUserPage(playerID, playerType, UserPageData.Mode.Profile,
				(willReturn) =>
				{
					YTSScreenNavigator.SharedInstance.GoToScenePennant(willReturn);
				},
				didLoad);
		}
		#endregion

		#region 通信
		/// <summary>
		/// 表示中の年度の成績データを取得する
		/// </summary>
		public void InitConnect(Action<bool> didEnd)
		{
			RequestSeasonData(currentSeason, didEnd);
		}

		/// <summary>
		/// 年度の成績データ(順位表 通常/交流戦・試合一覧・個人ランキング・選手成績・MVP)を取得してローカルに保存する
		/// </summary>
		void RequestSeasonData(PennantSeason season, Action<bool> didEnd)
		{
			// A season already loaded completes at once with true, without touching the network.
			if (loadedSeasons.Contains(season))
			{
				didEnd(true);
				return;
			}

			SeasonBaseInfo info = GetSeasonInfo(season);

			var reqInfoNormal = NetCommand.REQ_API_GET_PENNANT_INFO.ToRequest() as ReqApiGetPennantInfo;
			reqInfoNormal.pennant_id = info.PennantID;
			// The standings value doubles as the save key's game number further down, so normal
			// and interleague standings are stored apart.
			reqInfoNormal.league = PennantResultDefine.NORMAL_IN_REGULAR_SEASON;
			reqInfoNormal.pennant_num = info.SeasonNum;

			var reqInfoInterleague = NetCommand.REQ_API_GET_PENNANT_INFO.ToRequest() as ReqApiGetPennantInfo;
			reqInfoInterleague.pennant_id = info.PennantID;
			reqInfoInterleague.league = PennantResultDefine.INTERLEAGUE_IN_REGULAR_SEASON;
			reqInfoInterleague.pennant_num = info.SeasonNum;

			var reqGameList = NetCommand.REQ_API_GET_PENNANT_GAME_LIST.ToRequest() as ReqApiGetPennantGameList;
			reqGameList.pennant_id = info.PennantID;
			reqGameList.start = 1;
			// Games 1 to 160 in one request.
			reqGameList.count = GAME_LIST_COUNT;
			reqGameList.pennant_num = info.SeasonNum;

			var reqIndivRank = NetCommand.REQ_API_GET_PENNANT_INDIVISUAL_RANKING.ToRequest() as ReqApiGetPennantIndivisualRanking;
			reqIndivRank.pennant_id = info.PennantID;
			reqIndivRank.pennant_num = info.SeasonNum;

			var reqPlayerScore = NetCommand.REQ_API_GET_PENNANT_PLAYER_SCORE.ToRequest() as ReqApiGetPennantPlayerScore;
			reqPlayerScore.pennant_id = info.PennantID;
			reqPlayerScore.pennant_num = info.SeasonNum;

			var reqMvp = NetCommand.REQ_API_GET_PENNANT_MVP.ToRequest() as ReqApiGetPennantMvp;
			reqMvp.pennant_id = info.PennantID;
			// MVP types 0 to 7.
			reqMvp.start = 0;
			reqMvp.count = MVP_TYPE_COUNT;
			reqMvp.pennant_num = info.SeasonNum;

			// Send order is the enqueue order; each request travels with the key its response is
			// saved under.
			var queue = new Queue<KeyValuePair<ReqApiBase, SaveKey>>();
			queue.Enqueue(Pair(reqInfoNormal, ServerClassCode.RocPennantInfo, PennantResultDefine.NORMAL_IN_REGULAR_SEASON));
			queue.Enqueue(Pair(reqInfoInterleague, ServerClassCode.RocPennantInfo, PennantResultDefine.INTERLEAGUE_IN_REGULAR_SEASON));
			// -1 marks data that is not tied to one game.
			queue.Enqueue(Pair(reqGameList, ServerClassCode.RocPennantGameList, -1));
			queue.Enqueue(Pair(reqIndivRank, ServerClassCode.RocPennantIndividualRanking, -1));
			queue.Enqueue(Pair(reqPlayerScore, ServerClassCode.RocPennantPlayerRecord, -1));
			queue.Enqueue(Pair(reqMvp, ServerClassCode.RocPennantMvp, -1));

			// If any request fails, responses saved before it stay in local storage but the season
			// is not marked, so the next attempt sends all six again.
			RequestNext(queue, info.SeasonNum, (bSuccess) =>
			{
				if (bSuccess)
				{
					loadedSeasons.Add(season);
				}
				didEnd(bSuccess);
			});
		}

		/// <summary>ローカル保存のキー</summary>
		struct SaveKey
		{
			public ServerClassCode Code;
			public int GameNum;
		}

		static KeyValuePair<ReqApiBase, SaveKey> Pair(ReqApiBase req, ServerClassCode code, int gameNum)
		{
			return new KeyValuePair<ReqApiBase, SaveKey>(req, new SaveKey { Code = code, GameNum = gameNum });
		}

		/// <summary>
		/// 要求を順に送り、応答をローカルに保存する
		/// </summary>
		void RequestNext(Queue<KeyValuePair<ReqApiBase, SaveKey>> queue, int seasonNum, Action<bool> didEnd)
		{
			// Ends the chain with success once every request has been answered.
			if (queue.Count <= 0)
			{
				didEnd(true);
				return;
			}

			// Removed before sending, and the next request starts only from this callback, so
			// requests never run in parallel.
			var item = queue.Dequeue();
			item.Key.ConnectToServer((res) =>
			{
				// An error stops the chain; the remaining requests are never sent.
				if (res.IsError)
				{
					didEnd(false);
					return;
				}

				// ペナントが更新されていたら再読込のダイアログ
				var update = res.ResultObjects.Find(i => i.Key == ServerClassCode.RocPennantUpdate).Value as RocPennantUpdate;
				// An updated pennant also ends the chain as a failure, and nothing from this
				// response is saved.
				if (PennantHelper.IsPennantUpdate(update))
				{
					didEnd(false);
					return;
				}

				var localRO = new LocalPennantRoc();
				// Deleting first replaces any stale copy stored under the same key.
				localRO.Delete(item.Value.Code, MyID, seasonNum, item.Value.GameNum);
				localRO.SaveLocal(res.ResultObjectBytes, item.Value.Code, MyID, seasonNum, item.Value.GameNum);

				// Recurses from the callback, one level per queued request.
				RequestNext(queue, seasonNum, didEnd);
			});
		}

		/// <summary>
		/// スコアボードを取得する(ローカルにあればローカルから)
		/// </summary>
		/// <param name="gameNum">試合番号</param>
		/// <param name="league">リーグ(ポストシーズンはその山のリーグ)</param>
		public void RequestScoreboard(int gameNum, PennantLeague league, Action<bool> didEnd)
		{
			SeasonBaseInfo info = CurrentSeasonInfo;
			int localLeague = GetLocalLeague(gameNum, league);

			var localRO = new LocalPennantRoc();
			// Local copies are keyed by the league from GetLocalLeague, so regular-season games
			// share one key per game while each postseason league gets its own.
			var localScoreboard = localRO.GetLocal<RocPennantGameScoreboard>(MyID, info.SeasonNum, gameNum, localLeague);
			if (localScoreboard != null)
			{
				ScoreboardData = localScoreboard;
				// Advice data is read from the same local key as the scoreboard.
				AdviceData = localRO.GetLocal<RocAdviceData>(MyID, info.SeasonNum, gameNum, localLeague);
				didEnd(true);
				return;
			}

			var req = NetCommand.REQ_API_GET_PENNANT_GAME_SCORE.ToRequest() as ReqApiGetPennantGameScore;
			req.pennant_id = info.PennantID;
			req.game_num = gameNum;
			// The league is sent only for postseason games; regular-season requests leave it
			// unset.
			if (IsPostSeasonGame(info, gameNum))
			{
				req.league = (int)league;
			}
			req.pennant_num = info.SeasonNum;

			req.ConnectToServer((res) =>
			{
				if (res.IsError)
				{
					didEnd(false);
					return;
				}
				// The whole response is saved under the scoreboard code, then the scoreboard and
				// advice objects are picked out of it.
				localRO.SaveLocal(res.ResultObjectBytes, ServerClassCode.RocPennantGameScoreboard, MyID, info.SeasonNum, gameNum, localLeague);
				ScoreboardData = res.ResultObjects.Find(i => i.Key == ServerClassCode.RocPennantGameScoreboard).Value as RocPennantGameScoreboard;
				AdviceData = res.ResultObjects.Find(i => i.Key == ServerClassCode.RocAdviceData).Value as RocAdviceData;
				didEnd(true);
			});
		}

		/// <summary>
		/// ダイジェストを取得する(ローカルにあればローカルから)
		/// </summary>
		public void RequestDigest(int gameNum, PennantLeague league, Action<bool> didEnd)
		{
			SeasonBaseInfo info = CurrentSeasonInfo;
			int localLeague = GetLocalLeague(gameNum, league);

			var localRO = new LocalPennantRoc();
			var localDigest = localRO.GetLocal<RocPennantGameDigest>(MyID, info.SeasonNum, gameNum, localLeague);
			if (localDigest != null)
			{
				DigestData = localDigest;
				didEnd(true);
				return;
			}

			var req = NetCommand.REQ_API_GET_PENNANT_GAME_DIGEST.ToRequest() as ReqApiGetPennantGameDigest;
			req.pennant_id = info.PennantID;
			req.game_num = gameNum;
			if (IsPostSeasonGame(info, gameNum))
			{
				req.league = (int)league;
			}
			req.pennant_num = info.SeasonNum;

			req.ConnectToServer((res) =>
			{
				if (res.IsError)
				{
					didEnd(false);
					return;
				}
				localRO.SaveLocal(res.ResultObjectBytes, ServerClassCode.RocPennantGameDigest, MyID, info.SeasonNum, gameNum, localLeague);
				DigestData = res.ResultObjects.Find(i => i.Key == ServerClassCode.RocPennantGameDigest).Value as RocPennantGameDigest;
				didEnd(true);
			});
		}

		static bool IsPostSeasonGame(SeasonBaseInfo info, int gameNum)
		{
			// Rookie seasons never count as postseason; otherwise game 145 onward does, e.g. game
			// 150 is postseason and game 144 is regular.
			return !info.IsRookie && gameNum >= POST_SEASON_GAME_NUM;
		}

		/// <summary>
		/// ローカル保存のリーグ : 公式戦は自チームのリーグ(試合一覧と共通)、ポストシーズンは指定のリーグ
		/// </summary>
		int GetLocalLeague(int gameNum, PennantLeague league)
		{
			// E.g. a regular-season game always uses the own team's league whatever league is
			// passed, while postseason game 146 for league B uses B.
			return IsPostSeasonGame(CurrentSeasonInfo, gameNum) ? (int)league : (int)CurrentPennantLeague;
		}
		#endregion
	}
}
