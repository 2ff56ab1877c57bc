/*
 * Computes a recommended lineup from a card list and reports the outcome through Info, Error and
 * IsEnd; IsEnd reads a volatile flag so another thread can poll it. Run wraps Calc, which clears
 * each unlocked player's position and fills positions greedily in FILL_ORDER. While team cost is
 * over the limit, Calc makes the single cheaper swap with the smallest power drop, then assigns
 * batting orders. ApplyToCardList writes the result back and needs a successful Run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PELDETRO
{
	/// <summary>
	/// おすすめ編成の算出.
	/// 守備位置を固定していない選手を外し、評価値の高い順に各守備位置へ当てはめ、
	/// チームコストを超えたら戦力の下がり方(コスト当たり)が最も小さい入れ替えを繰り返す.
	/// 別スレッドから呼ばれる(IsEnd で終了を見る).
	/// </summary>
	public class RunRecommendTeamEdit
	{
		public enum ErrorState
		{
			None,
			/// <summary>守備位置に就ける選手が足りない</summary>
			LackOfPlayer,
			/// <summary>チームコストに収まらない</summary>
			CostOver,
			/// <summary>編成が成立しない</summary>
			Invalid,
		}

		/// <summary>埋める順(就ける選手の少ない位置から)</summary>
		static readonly TeamSet.Position[] FILL_ORDER = {
			TeamSet.Position.Catcher, TeamSet.Position.Shortstop, TeamSet.Position.SecondBase, TeamSet.Position.ThirdBase,
			TeamSet.Position.FirstBase, TeamSet.Position.CenterFielder, TeamSet.Position.LeftFielder, TeamSet.Position.RightFielder,
			TeamSet.Position.Closer, TeamSet.Position.SetupPitcher,
			TeamSet.Position.StartingPitcher1, TeamSet.Position.StartingPitcher2, TeamSet.Position.StartingPitcher3,
			TeamSet.Position.StartingPitcher4, TeamSet.Position.StartingPitcher5,
			TeamSet.Position.ReliefPitcher1, TeamSet.Position.ReliefPitcher2, TeamSet.Position.ReliefPitcher3,
			TeamSet.Position.ReliefPitcher4, TeamSet.Position.ReliefPitcher5,
			TeamSet.Position.DH,
			TeamSet.Position.FielderReserve1, TeamSet.Position.FielderReserve2, TeamSet.Position.FielderReserve3, TeamSet.Position.FielderReserve4,
		};

		volatile bool m_isEnd;

		/// <summary>算出した編成(失敗時は null)</summary>
		public RecommendTeamEdit Info { get; private set; }

		public RecommendTeamEditMode LastRunMode { get; private set; }

		public ErrorState Error { get; private set; }

		public bool IsError { get { return Error != ErrorState.None; } }

		public bool IsEnd { get { return m_isEnd; } }

		public void ForceLastRunModeToPower()
		{
			LastRunMode = RecommendTeamEditMode.ForPower;
		}

		public void Run(RecommendTeamEditMode mode, CardList cardList, TeamID funTeam, int maxTeamCost)
		{
			m_isEnd = false;
			LastRunMode = mode;
			Info = null;
			try {
				var info = new RecommendTeamEdit(mode, cardList);
				Error = Calc(info, mode, funTeam, maxTeamCost);
				if (Error == ErrorState.None) {
					Info = info;
				}
			}
			catch (Exception e) {
				UnityEngine.Debug.LogException(e);
				Error = ErrorState.Invalid;
			}
			finally {
				// This is set in finally, so IsEnd turns true even when Calc throws, and only
				// after Error and Info are written.
				m_isEnd = true;
			}
		}

		public void ApplyToCardList(CardList cardList)
		{
			Info.ApplyToCardList(cardList);
		}

		static ErrorState Calc(RecommendTeamEdit info, RecommendTeamEditMode mode, TeamID funTeam, int maxTeamCost)
		{
			// 守備位置固定の選手以外を外す
			foreach (var p in info.PlayerList) {
				if (!p.Own.IsPosLock) {
					p.Position = TeamSet.Position.None;
					p.BattingOrder = 0;
				}
			}
			// In ForFunTeam mode, players whose OfficialTeam equals funTeam sort ahead of all
			// others whatever their Value. In other modes everyone ties at 0, so Value alone
			// decides.
			Func<RecommendTeamEditPlayer, int> priority = p => (mode == RecommendTeamEditMode.ForFunTeam && p.Own.OfficialTeam == funTeam) ? 1 : 0;

			foreach (var pos in FILL_ORDER) {
				// After the clearing above, only locked players still hold a position, so their
				// positions are skipped.
				if (info.PlayerList.Any(p => p.Position == pos)) {
					continue;
				}
				var best = Candidates(info, pos, null).OrderByDescending(priority).ThenByDescending(p => p.Value).FirstOrDefault();
				if (best == null) {
					return ErrorState.LackOfPlayer;
				}
				best.Position = pos;
			}

			// コストに収まるまで入れ替え
			while (info.TeamCost > maxTeamCost) {
				RecommendTeamEditPlayer from = null, to = null;
				float min = float.MaxValue;
				foreach (var r in info.PlayerList.Where(p => p.IsRegular && !p.Own.IsPosLock)) {
					foreach (var c in Candidates(info, r.Position, r).Where(c => c.Own.Cost < r.Own.Cost)) {
						// The drop value is reset for each candidate, so min compares the cost of
						// this single replacement.
						r.ResetDecreasePowerValue();
						if (r.CalcDecreasePowerValue(c) && r.DecreasePowerValue < min) {
							min = r.DecreasePowerValue;
							from = r;
							to = c;
						}
					}
				}
				if (from == null) {
					return ErrorState.CostOver;
				}
				to.Position = from.Position;
				from.Position = TeamSet.Position.None;
			}

			// 打順: 固定選手の打順を残し、残りを打撃の高い順に
			var starters = info.PlayerList.Where(p => p.Position.IsStartingFielder()).ToList();
			var used = new HashSet<int>();
			foreach (var p in starters) {
				// A locked starter keeps his batting order only if it is positive and not already
				// taken by an earlier locked starter. Duplicates and unlocked starters are reset
				// to 0.
				if (!p.Own.IsPosLock || p.BattingOrder <= 0 || !used.Add(p.BattingOrder)) {
					p.BattingOrder = 0;
				}
			}
			int order = 1;
			foreach (var p in starters.Where(p => p.BattingOrder == 0)
				.OrderByDescending(p => p.Own.GetAbility(PlayerAbility.FielderBatSkill) + p.Own.GetAbility(PlayerAbility.FielderBatPower))) {
				// Free slots are given out from 1 upward, skipping kept numbers: if a locked
				// player holds 2, the two best remaining batters get 1 and 3.
				while (used.Contains(order)) {
					order++;
				}
				p.BattingOrder = order;
				used.Add(order);
			}
			foreach (var p in info.PlayerList.Where(p => !p.Position.IsStartingFielder())) {
				p.BattingOrder = 0;
			}

			return info.IsValid(maxTeamCost) ? ErrorState.None : ErrorState.Invalid;
		}

		/// <summary>pos に就ける控えの選手(except の代わりとして)</summary>
		static IEnumerable<RecommendTeamEditPlayer> Candidates(RecommendTeamEdit info, TeamSet.Position pos, RecommendTeamEditPlayer except)
		{
			// The regular players other than except form the lineup that GetEnableChangePositions
			// checks a bench player against for pos.
			var regular = info.PlayerList.Where(p => p.IsRegular && p != except).ToArray();
			return info.PlayerList.Where(p => !p.IsRegular && !p.Own.IsInWareHouse && !p.Own.IsPosLock
				&& info.GetEnableChangePositions(regular, p).Contains(pos));
		}
	}
}
