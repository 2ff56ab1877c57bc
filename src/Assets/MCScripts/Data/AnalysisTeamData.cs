/*
 * Builds the analysis figures for one team's lineup as received from the server. Fielders and
 * pitchers are wrapped as cards, and headline values such as total strength, best skill level and
 * the top combination player are computed from them. Each chart parameter is then stored through
 * Set, which clamps it to the master table's range. SecretaryAdviceHelper supplies those ranges
 * and the percentage at which an opponent's lead is highlighted.
 */
using System;
using System.Linq;
using UnityEngine;
using PELDETRO.Net;

namespace PELDETRO.SecretaryAdvice {
	/// <summary>アドバイス文言の区分(先攻時・後攻時)</summary>
	public enum AdviceCategory {
		Fast,	// 先攻(攻撃側)
		Second,	// 後攻(守備側)
	}

	/// <summary>
	/// 秘書の知恵の解析用チームデータ(サーバーから受け取った編成から各値を算出する)
	/// </summary>
	public class AnalysisTeamData {
		private readonly int[] paramArray;

		public AnalysisTeamData(RocAdviceTeam ro) {
			// Pitchers are wrapped separately, because the battery value uses only them while the
			// totals use all members.
			OwnPlayerCard[] fielders = ro.FielderList.Select(i => new OwnPlayerCard(i)).ToArray();
			OwnPlayerCard[] pitchers = ro.PitcherList.Select(i => new OwnPlayerCard(i)).ToArray();
			OwnPlayerCard[] members = fielders.Concat(pitchers).ToArray();

			this.TeamStrength = ro.FielderPower + ro.PitcherPower;
			// Counts the entries of both colour arrays that are above zero. For example, {3,0} and
			// {5} give 2.
			this.TeamColorNum = ro.TeamColor1.Concat(ro.TeamColor2).Count(i => i > 0);

			Skill[] skills = members.SelectMany(i => i.SkillList.List).Where(i => i != null).ToArray();
			// If there are no skills at all, the level defaults to 0 instead of calling Max on an
			// empty array.
			this.BestSkillLevel = skills.Length > 0 ? skills.Max(i => i.Level) : 0;
			// Ties on combination go to the card with the higher ID. With no members, the value is
			// 0 and the name is empty.
			OwnPlayerCard bestCooperation = members.OrderByDescending(i => i.Combination).ThenByDescending(i => i.ID).FirstOrDefault();
			this.BestCooperationValue = bestCooperation != null ? bestCooperation.Combination : 0;
			this.BestCooperationPlayerName = bestCooperation != null ? bestCooperation.FullName : string.Empty;

			// Only fielders with a batting order above 0 count as batters, listed in batting
			// order. Each one is scored with its zero-based order.
			OwnPlayerCard[] batters = fielders.Where(i => i.BattingOrder > 0).OrderBy(i => i.BattingOrder).ToArray();
			OwnPlayerCard catcher = Array.Find(fielders, i => i.Position == TeamSet.Position.Catcher);

			// The array is sized to the number of AnalysisParams values. Any parameter not set
			// below stays 0.
			this.paramArray = new int[Enum.GetValues(typeof(AnalysisParams)).Length];
			Set(AnalysisParams.FielderStrength, ro.FielderPower);
			Set(AnalysisParams.PitcherStrength, ro.PitcherPower);
			Set(AnalysisParams.ProperBattingOrder, batters.Sum(i => TeamSet.GetBattingOrderAnalyzeValue(batters, i.BattingOrder - 1)));
			Set(AnalysisParams.Skill, skills.Sum(i => i.Level));
			Set(AnalysisParams.Cooperation, members.Sum(i => i.Combination));
			Set(AnalysisParams.TeamColor, this.TeamColorNum);
			Set(AnalysisParams.Condition, members.Sum(i => (int)i.Condition));
			// Without a catcher in the fielders, the battery value is 0.
			Set(AnalysisParams.BatteryEvaluation, catcher == null ? 0 : pitchers.Sum(i => TeamSet.GetBatteryAnalyzeValue(i, catcher)));
		}

		/// <summary>チーム力(野手力＋投手力)</summary>
		public int TeamStrength { get; private set; }

		/// <summary>最も高い特殊能力レベル</summary>
		public int BestSkillLevel { get; private set; }

		/// <summary>最も高いコンビネーション</summary>
		public int BestCooperationValue { get; private set; }

		/// <summary>コンビネーションが最も高い選手の名前</summary>
		public string BestCooperationPlayerName { get; private set; }

		/// <summary>チームカラーの数</summary>
		public int TeamColorNum { get; private set; }

		/// <summary>解析値(図の上限・下限に丸めた値)</summary>
		public int this[AnalysisParams param] {
			get { return this.paramArray[(int)param]; }
		}

		private void Set(AnalysisParams param, int value) {
			// For example, a raw value of 130 with range 0–100 is stored as 100. When the master
			// info is missing, both limits are 0, so every value becomes 0.
			this.paramArray[(int)param] = Mathf.Clamp(value, SecretaryAdviceHelper.LowerLimit(param), SecretaryAdviceHelper.UpperLimit(param));
		}
	}

	/// <summary>
	/// 秘書の知恵の解析値の範囲(マスタ advice_analyze_value)と強調の閾値
	/// </summary>
	public static class SecretaryAdviceHelper {
		/// <summary>相手が自チームをこの割合(%)以上上回る値を強調する</summary>
		private const float EMPHASIS_PERCENTAGE_POWER = 10f;
		private const float EMPHASIS_PERCENTAGE_OTHER = 20f;

		public static float ToEmphasisPercentage(AnalysisParams param) {
			// Fielder and pitcher strength are highlighted at a 10% lead; every other parameter
			// needs 20%.
			return (param == AnalysisParams.FielderStrength || param == AnalysisParams.PitcherStrength) ?
				EMPHASIS_PERCENTAGE_POWER : EMPHASIS_PERCENTAGE_OTHER;
		}

		public static int UpperLimit(AnalysisParams param) {
			// The master row is read again on every call. A missing row gives 0 for both limits.
			Tm_advice_analyze_value_list info = YTSParams.GetAnalysisManagementInfo();
			if (info == null) {
				return 0;
			}
			switch (param) {
			case AnalysisParams.FielderStrength:	return info.chart_max_1;
			case AnalysisParams.PitcherStrength:	return info.chart_max_2;
			case AnalysisParams.ProperBattingOrder:	return info.chart_max_3;
			case AnalysisParams.Skill:				return info.chart_max_4;
			case AnalysisParams.Cooperation:		return info.chart_max_5;
			case AnalysisParams.TeamColor:			return info.chart_max_6;
			case AnalysisParams.Condition:			return info.chart_max_7;
			case AnalysisParams.BatteryEvaluation:	return info.chart_max_9;
			default:								return 0;
			}
		}

		public static int LowerLimit(AnalysisParams param) {
			Tm_advice_analyze_value_list info = YTSParams.GetAnalysisManagementInfo();
			if (info == null) {
				return 0;
			}
			switch (param) {
			case AnalysisParams.FielderStrength:	return info.chart_min_1;
			case AnalysisParams.PitcherStrength:	return info.chart_min_2;
			case AnalysisParams.ProperBattingOrder:	return info.chart_min_3;
			case AnalysisParams.Skill:				return info.chart_min_4;
			case AnalysisParams.Cooperation:		return info.chart_min_5;
			case AnalysisParams.TeamColor:			return info.chart_min_6;
			case AnalysisParams.Condition:			return info.chart_min_7;
			case AnalysisParams.BatteryEvaluation:	return info.chart_min_9;
			default:								return 0;
			}
		}
	}
}
