/*
 * Builds and answers queries about the workout screen's state from a RocOwnerTrainingCardList
 * response. The constructor pairs each card in the response with management info for the current
 * owner-vs event. The count and fan strings and Situation are worked out again on every read from
 * RO, YTSParams stage tables and OwnerVersusScreen flags. After a workout the caller updates RO,
 * and UpdateFrom refreshes the one matching player entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PELDETRO;
using PELDETRO.Net;

namespace PELDETRO.OwnerVersus.Workout
{
	/// <summary>
	/// ワークアウト画面のデータ(調教対象の選手・ファン数・残り挑戦回数)を管理するクラス
	/// </summary>
	public class WorkoutData
	{
		/// <summary>
		/// イベントの状況
		/// </summary>
		public enum EventSituation
		{
			WorkoutPossible,	// ワークアウトできる
			Complete,			// 全員ワークアウト済み
			Entry,				// 参加済み(残り回数なし・期間外)
			NotEntry,			// 未参加(残り回数なし・期間外)
		}

		public WorkoutData(RocOwnerTrainingCardList ro)
		{
			RO = ro;
			PlayerDataList = new List<WorkoutPlayerData>();

			var control = YTSParams.GetNowEventOwnerVsControl();
			var infoList = (control != null) ? YTSParams.GetTrainingPlayersManagementInfoList(control.owner_vs_id) : null;
			// With no current event, no info list or no card list, PlayerDataList stays empty
			// rather than null.
			if (infoList == null || ro.CardList == null) {
				return;
			}

			for (int i = 0; i < ro.CardList.Length; i++) {
				int index = i;
				// Uses the info whose index equals the card's index, or else the info at the same
				// position, or else skips the card. For example, with info indexes {0, 2} and
				// three cards, card 1 has no match and takes position 1, which is the info for
				// index 2.
				var info = Array.Find(infoList, x => x.index == index) ?? ((index < infoList.Length) ? infoList[index] : null);
				if (info != null) {
					PlayerDataList.Add(new WorkoutPlayerData(ro, index, info));
				}
			}
		}

		/// <summary>調教対象カードの一覧(サーバ応答)</summary>
		public RocOwnerTrainingCardList RO { get; private set; }

		/// <summary>調教対象の選手</summary>
		public List<WorkoutPlayerData> PlayerDataList { get; private set; }

		/// <summary>残り挑戦回数</summary>
		public int RemainingWorkoutNum { get { return RO.RestTrainingNum; } }

		public string RemainingWorkoutNumStr { get { return RemainingWorkoutNum.ToString(); } }

		/// <summary>ファン総数</summary>
		public string TotalFanNumStr
		{
			// Capped at MaxFanNum and written with group separators from the current culture, for
			// example 1234567 as "1,234,567".
			get { return Math.Min(RO.TotalFanNum, OwnerVersusDefine.MaxFanNum).ToString("#,0"); }
		}

		/// <summary>次の挑戦回数獲得までに必要なファン数</summary>
		public string NextRequiredFanNumStr
		{
			get { return ToRequiredFanNumStr(YTSParams.GetWorkoutStage(RO.TotalFanNum)); }
		}

		/// <summary>その次の挑戦回数獲得までに必要なファン数</summary>
		public string FurthermoreNextRequiredFanNumStr
		{
			get
			{
				// Finds the stage after next: the stage for the current fans, that stage's
				// required count, then the stage that count falls in.
				int nextStage = YTSParams.GetWorkoutStage(YTSParams.GetRequiredFanNum(YTSParams.GetWorkoutStage(RO.TotalFanNum)));
				return ToRequiredFanNumStr(nextStage);
			}
		}

		private string ToRequiredFanNumStr(int stage)
		{
			int required = YTSParams.GetRequiredFanNum(stage);
			// For example, a requirement of 5000 with 3200 fans gives "1,800". With 5200 fans the
			// need is -200, so "-" is returned, as it is when the requirement is 0 or less.
			int need = Math.Min(required - RO.TotalFanNum, OwnerVersusDefine.MaxFanNum);
			return (required > 0 && need > 0) ? need.ToString("#,0") : "-";
		}

		/// <summary>イベントの状況</summary>
		public EventSituation Situation
		{
			get
			{
				// Complete is checked first, so it wins even when tries remain; an empty list is
				// never Complete.
				if (PlayerDataList.Count > 0 && PlayerDataList.All(i => i.IsComplete)) {
					return EventSituation.Complete;
				}
				// A workout needs both tries left and the event running.
				if (RemainingWorkoutNum > 0 && OwnerVersusScreen.IsEventNow) {
					return EventSituation.WorkoutPossible;
				}
				// Any other case counts as entered when CurrentStage is above 0.
				return (RO.CurrentStage > 0) ? EventSituation.Entry : EventSituation.NotEntry;
			}
		}

		/// <summary>ワークアウトを実行できるか</summary>
		public bool IsExecWorkout { get { return Situation == EventSituation.WorkoutPossible; } }

		/// <summary>
		/// ワークアウト後、RO の内容で対象選手の表示データを更新する
		/// </summary>
		public void UpdateFrom(int index)
		{
			// The entry is found by its Index, not by list position; an unknown index changes
			// nothing.
			var target = PlayerDataList.Find(i => i.Index == index);
			if (target != null) {
				target.UpdateFrom(RO);
			}
		}
	}
}
