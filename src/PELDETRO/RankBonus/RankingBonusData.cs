/*
 * The constructor keeps the player's entry and the next ranker's, then picks the reward control
 * row and the reward bands from master data by mode, event flag and the running event's template
 * ID. The properties derive ranks, the score still needed, links, gacha buttons and prize names
 * from those four fields without further requests.
 */
using System.Collections.Generic;
using System.Linq;
using PELDETRO.Net;

namespace PELDETRO.RankBonus
{
	/// <summary>
	/// ランキング報酬画面(自分の順位 / 報酬一覧)の基底データ.
	/// 自分(と一つ上の順位の人)の順位情報と、開催中イベントのランキング報酬マスターをまとめる.
	/// </summary>
	public class RankingBonusData
	{
		// 自分の順位情報
		private IRocRankBonusList m_ro;
		// 一つ上の順位の人の情報(いなければnull)
		private IRocRankBonusList m_nextRo;
		// ランキング報酬一覧の制御情報(なければnull)
		private Tm_rank_bonus_list_control_list m_control;
		// 順位帯ごとの報酬(開始順位の昇順)
		private Tm_ranking_bonus_list[] m_bonuses;

		public RankingBonusData(IRocRankBonusList ro, Mode mode, bool bEvent, IRocRankBonusList nextData = null)
		{
			m_ro = ro;
			m_nextRo = nextData;
			// NowMode and IsEventMode must be set before EventTemplateID is read below, because
			// its getter switches on them.
			NowMode = mode;
			IsEventMode = bEvent;

			var param = YTSApp.SharedInstance.ParamManager;
			int eventId = EventTemplateID;
			int isEvent = bEvent ? 1 : 0;
			// Array.Find gives the first matching row or null, and each control-based property
			// falls back when it is null.
			m_control = System.Array.Find(param.GetParam<Tm_rank_bonus_list_control>().items,
				i => i.bonus_mode == (int)mode && i.is_event == isEvent && i.template_id == eventId);
			// Sorted by start_rank, so when bands overlap GetBonusName takes the one with the
			// lowest start.
			m_bonuses = param.GetParam<Tm_ranking_bonus>().items
				.Where(i => i.bonus_mode == (int)mode && i.is_event == isEvent && i.template_id == eventId)
				.OrderBy(i => i.start_rank)
				.ToArray();
		}

		public Mode NowMode { get; private set; }

		// イベントランキングか(false:通常ランキング)
		public bool IsEventMode { get; private set; }

		public bool IsOwnerVS { get { return NowMode == Mode.OwnerVS; } }

		// 開催中イベントのID(オーナー対戦の通常ランキングは常設なので0)
		private int EventTemplateID
		{
			get
			{
				switch (NowMode) {
				case Mode.Raid:
					{
						var ctrl = YTSParams.GetNowRaidCantrolEvent();
						// With no running event this gives 0, so only master rows whose
						// template_id is 0 match.
						return ctrl != null ? ctrl.raid_template_id : 0;
					}
				case Mode.OwnerVS:
					{
						// The normal OwnerVS ranking never reads the event control and always uses
						// 0.
						var ctrl = IsEventMode ? YTSParams.GetNowEventOwnerVsControl() : null;
						return ctrl != null ? ctrl.owner_vs_id : 0;
					}
				case Mode.Burst:
					{
						var ctrl = YTSParams.GetNowAbExplosionControl();
						return ctrl != null ? ctrl.ab_explosion_id : 0;
					}
				default:
					return 0;
				}
			}
		}

		// イベント期間中(集計期間を含む)か
		public bool IsEventTerm
		{
			get
			{
				switch (NowMode) {
				case Mode.Raid:
					return PELDETRO.Raid.RaidScreen.IsRaidEventTime || PELDETRO.Raid.RaidScreen.IsRaidEventDelayTime;
				case Mode.OwnerVS:
					return PELDETRO.OwnerVersus.OwnerVersusScreen.IsEventTerm;
				case Mode.Burst:
					return PELDETRO.Burst.BurstMainScreen.IsEventTerm;
				default:
					return false;
				}
			}
		}

		//------------------------------------------------------------
		// 期間・案内

		public ulong StartDay { get { return m_control != null ? m_control.StartDay : 0; } }
		public ulong EndDay { get { return m_control != null ? m_control.EndDay : 0; } }
		public ulong DelayDay { get { return m_control != null ? m_control.DelayDay : 0; } }

		// 詳細URL("0"はなし)
		public string URL { get { return m_control != null ? m_control.URL : "0"; } }
		public string URLImg { get { return m_control != null ? m_control.URLImg : "0"; } }
		public string BonusURL { get { return m_control != null ? m_control.BonusURL : "0"; } }
		public string BonusURLImg { get { return m_control != null ? m_control.BonusURLImg : "0"; } }

		// 上位報酬のガチャ [ガチャID, ボタンに出すチケットのスプライト名]
		public List<KeyValuePair<int, string>> MoreGachaSpriteName
		{
			get
			{
				var list = new List<KeyValuePair<int, string>>();
				if (m_control == null) {
					return list;
				}
				// Five fixed lineup slots; 0 and IDs with no gacha info are skipped, so the list
				// may be shorter or empty.
				int[] ids = { m_control.GachaLineup_0, m_control.GachaLineup_1, m_control.GachaLineup_2, m_control.GachaLineup_3, m_control.GachaLineup_4 };
				foreach (int id in ids) {
					var gacha = (id != 0) ? YTSParams.GetGachaInfo(id) : null;
					if (gacha != null) {
						list.Add(new KeyValuePair<int, string>(id, ((GachaTicketType)gacha.use_ticket_type).GetSpriteName()));
					}
				}
				return list;
			}
		}

		//------------------------------------------------------------
		// 順位

		public int Rank { get { return m_ro != null ? m_ro.Rank : 0; } }
		public int Score { get { return m_ro != null ? m_ro.Score : 0; } }

		// ランキングに入っているか
		public bool IsJoin { get { return Rank > 0; } }

		// 一つ上の順位(なければ0)
		public int NextRank { get { return m_nextRo != null ? m_nextRo.Rank : 0; } }
		/// <summary>
		/// TargetScore builds on this: next score 1200 and own 1000 give 1200 - 1000 + 1 = 201,
		/// floored at 0, and 0 with no next rank.
		/// </summary>
		public int NextRankScore { get { return m_nextRo != null ? m_nextRo.Score : 0; } }

		// 一つ上の順位に上がるのに必要なスコア
		public int TargetScore { get { return NextRank > 0 ? System.Math.Max(NextRankScore - Score + 1, 0) : 0; } }

		// スコアの単位
		public string ScoreSuffixStr
		{
			get
			{
				// Joins the upper-cased mode name and an event suffix, e.g. Mode.Raid in event
				// mode reads MY_RANK_SCORE_SUFFIX_RAID_EVENT.
				return Localization.instance[string.Format("MY_RANK_SCORE_SUFFIX_{0}{1}", NowMode.ToString().ToUpper(), IsEventMode ? "_EVENT" : string.Empty)];
			}
		}

		//------------------------------------------------------------
		// 報酬

		// 順位帯 [開始順位, 終了順位] (報酬がなければnull)
		public List<KeyValuePair<int, int>> AllRank
		{
			get
			{
				// Returns null rather than an empty list when no band matched.
				if (m_bonuses.Length <= 0) {
					return null;
				}
				return m_bonuses.Select(i => new KeyValuePair<int, int>(i.start_rank, i.end_rank)).ToList();
			}
		}

		// 順位帯ごとの報酬名 [開始順位, 報酬名] (AllRankと同じ並び)
		public List<KeyValuePair<int, string[]>> AllBonus
		{
			get
			{
				if (m_bonuses.Length <= 0) {
					return null;
				}
				return m_bonuses.Select(i => new KeyValuePair<int, string[]>(i.start_rank, ToPrizeNames(i))).ToList();
			}
		}

		// 今の順位の報酬名(圏外・対象外はnull)
		public string[] NowMoreBonusName { get { return GetBonusName(Rank); } }

		// 一つ上の順位の報酬名(いなければnull)
		public string[] NextMoreBonusName { get { return GetBonusName(NextRank); } }

		private string[] GetBonusName(int rank)
		{
			// Rank 0 or below, or a rank outside every band, gives null; with bands 1-1, 2-10 and
			// 11-100, rank 7 picks 2-10.
			if (rank <= 0) {
				return null;
			}
			var bonus = m_bonuses.FirstOrDefault(i => i.start_rank <= rank && rank <= i.end_rank);
			return bonus != null ? ToPrizeNames(bonus) : null;
		}

		private static string[] ToPrizeNames(Tm_ranking_bonus_list bonus)
		{
			var names = new List<string>();
			// prize_id and prize_count are read in parallel by index; slots whose ID is 0 are
			// skipped.
			for (int i = 0; i < bonus.prize_id.Length; i++) {
				if (bonus.prize_id[i] != 0) {
					names.Add(ToPrizeName(bonus.prize_id[i], bonus.prize_count[i]));
				}
			}
			return names.ToArray();
		}

		// 報酬名(個数付き)
		private static string ToPrizeName(ulong id, int count)
		{
			// A count of 3 adds " x 3"; a count of 1 or less adds nothing.
			string countStr = count > 1 ? " x " + count : string.Empty;
			switch (ResultObjectHelper.ToTemplateIDType(id)) {
			case TemplateIDType.Item:
				// Items build their own counted name, so countStr is not appended here.
				return new Item((int)id, count).NameWithCount;
			case TemplateIDType.PlayerCard:
				// Card IDs without player master data fall through to the PRIZE_NAME_ key, as do
				// all other ID types.
				if (YTSParams.GetPlayerData(id) != null) {
					return new PlayerCard(id).FullName + countStr;
				}
				break;
			}
			return Localization.instance[string.Format("PRIZE_NAME_{0}", id)] + countStr;
		}
	}
}
