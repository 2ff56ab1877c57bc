/*
 * Turns a server advice record into the secretary's advice text for one match. The constructor
 * picks the key player and the two team entries by whether the own team bats first, and stores
 * them as analysis data indexed by TeamSide. GetAdvice loads the advice rows for a type and hands
 * them to a per-type method. That method computes a value from the analysis data, filters rows by
 * category, picks the row whose range holds the value through GetAdviceText, and fills
 * placeholders through ToFormedStr. The battery evaluation method skips ToFormedStr.
 */
using System;
using UnityEngine;
using PELDETRO.Net;

namespace PELDETRO.SecretaryAdvice {
	/// <summary>
	/// 秘書の知恵の情報をまとめて格納するクラス
	/// </summary>
	public class SecretaryAdviceData {
		// 解析用のチームデータ
		private AnalysisTeamData[] teamData;

		/// <summary>
		/// With myTeamFast true, index 0 of both KeyPlayer and TeamList belongs to the own side;
		/// otherwise index 1 does. Both arrays therefore need at least two entries.
		/// </summary>
		public SecretaryAdviceData(RocAdviceData ro, bool myTeamFast) {
			// KeyPlayerの取得
			RocCard outPlayer = myTeamFast ? ro.KeyPlayer[0] : ro.KeyPlayer[1];
			this.KeyPlayer = new OwnPlayerCard(outPlayer);

			// 解析データの作成
			this.CreateAnalysisData(ro.TeamList, myTeamFast);
		}

		// キープレイヤー
		public OwnPlayerCard KeyPlayer { get; private set; }

		// 各チームの解析データ
		public AnalysisTeamData this[TeamSide team] {
			get {
				// Valid only after CreateAnalysisData has run, and only for the slots it filled.
				return this.teamData[(int)team];
			}
		}

		// 解析用のデータ作成
		private void CreateAnalysisData(RocAdviceTeam[] teamList, bool myTeamFast) {
			// チーム用のデータ作成(通常0は攻撃側、1は守備側のチーム情報が格納されている)
			int teamCount = teamList.Length;
			// The array takes the length of the team list, but only the Self and Other slots are
			// assigned; any further slots stay null.
			this.teamData = new AnalysisTeamData[teamCount];

			// 自チームのデータ
			RocAdviceTeam myTeam = myTeamFast ? teamList[0] : teamList[1];
			this.teamData[(int)TeamSide.Self] = new AnalysisTeamData(myTeam);
			// 相手チームのデータ
			RocAdviceTeam otherTeam = myTeamFast ? teamList[1] : teamList[0];
			this.teamData[(int)TeamSide.Other] = new AnalysisTeamData(otherTeam);
		}

		// アドバイスを取得
		public String GetAdvice(AdviceType type) {
			Tm_advice_list_list[] infoArr = YTSParams.GetSecretaryAdviceInfo((int)type);
			// With no advice rows for the type, no per-type method runs and the caller gets an
			// empty string.
			if (infoArr == null) {
				return String.Empty;
			}

			switch (type) {
			case AdviceType.Default:
				return this.GetDefaultMessage(infoArr);
			case AdviceType.FielderStrength:
				return this.GetAdviceForFielderStrength(infoArr);
			case AdviceType.Condition:
				return this.GetAdviceForCondition(infoArr);
			case AdviceType.TeamColor:
				return this.GetAdviceForTeamColor(infoArr);
			case AdviceType.Cooperation:
				return this.GetAdviceForCooperation(infoArr);
			case AdviceType.Skill:
				return this.GetAdviceForSkill(infoArr);
			case AdviceType.ProperBattingOrder:
				return this.GetAdviceForBattingOrderProper(infoArr);
			case AdviceType.PitcherStrength:
				return this.GetAdviceForPitcherStrength(infoArr);
			case AdviceType.KeyPlayer:
				return this.GetCommentForKeyPlayer(infoArr);
			case AdviceType.BatteryEvaluation:
				return this.GetAdviceForBatteryEvaluation(infoArr);
			default:
				return String.Empty;
			}
		}

		// デフォルト時のアドバイスを取得
		private string GetDefaultMessage(Tm_advice_list_list[] infoArr) {
			// A positive difference means the own team is stronger. For example, 120 - 100 = 20
			// picks, in each category, the row whose range holds 20, and the two texts are joined
			// before formatting.
			int teamDiff = this[TeamSide.Self].TeamStrength - this[TeamSide.Other].TeamStrength;
			Tm_advice_list_list[] defaultFast = Array.FindAll(infoArr, i => {
				return i.category_id == (int)AdviceCategory.Fast;
			});
			string messageFast = this.GetAdviceText(defaultFast, teamDiff);
			Tm_advice_list_list[] defaultSecond = Array.FindAll(infoArr, i => {
				return i.category_id == (int)AdviceCategory.Second;
			});
			string messageSecond = this.GetAdviceText(defaultSecond, teamDiff);

			return this.ToFormedStr(messageFast + messageSecond);
		}

		// 守備力のアドバイスを取得
		private string GetAdviceForFielderStrength(Tm_advice_list_list[] infoArr) {
			/* 先攻(時) */
			int fielderParamVal = this[TeamSide.Self][AnalysisParams.FielderStrength];
			Tm_advice_list_list[] fastInfo = Array.FindAll(infoArr, i => {
				return i.category_id == (int)AdviceCategory.Fast;
			});
			// The first-category value is the own fielding strength alone.
			string messageFast = this.GetAdviceText(fastInfo, fielderParamVal);

			/* 後攻(時) */
			int diffVal = this[TeamSide.Self][AnalysisParams.FielderStrength] - this[TeamSide.Other][AnalysisParams.PitcherStrength];
			Tm_advice_list_list[] secondInfo = Array.FindAll(infoArr, i => {
				return i.category_id == (int)AdviceCategory.Second;
			});
			// The second-category value sets own fielding against the opponent's pitching, e.g. 70
			// - 55 = 15.
			string messageSecond = this.GetAdviceText(secondInfo, diffVal);

			return this.ToFormedStr(messageFast + messageSecond);
		}

		// 投手力のためのアドバイスを取得
		private string GetAdviceForPitcherStrength(Tm_advice_list_list[] infoArr) {
			/* 先攻(時) */
			int pitcherVal = this[TeamSide.Self][AnalysisParams.PitcherStrength];
			Tm_advice_list_list[] fastInfo = Array.FindAll(infoArr, i => {
				return i.category_id == (int)AdviceCategory.Fast;
			});
			string messageFast = this.GetAdviceText(fastInfo, pitcherVal);

			/* 後攻(時) */
			int diffVal = this[TeamSide.Self][AnalysisParams.PitcherStrength] - this[TeamSide.Other][AnalysisParams.FielderStrength];
			Tm_advice_list_list[] secondInfo = Array.FindAll(infoArr, i => {
				return i.category_id == (int)AdviceCategory.Second;
			});
			// Mirrors the fielding advice: own pitching against the opponent's fielding.
			string messageSecond = this.GetAdviceText(secondInfo, diffVal);


			return this.ToFormedStr(messageFast + messageSecond);
		}

		// 適正打順部分のアドバイスを取得
		private string GetAdviceForBattingOrderProper(Tm_advice_list_list[] infoArr) {
			/* 先攻(時) */
			int proper = this[TeamSide.Self][AnalysisParams.ProperBattingOrder];
			Tm_advice_list_list[] fastInfo = Array.FindAll(infoArr, i => {
				return i.category_id == (int)AdviceCategory.Fast;
			});
			// Only first-category rows are used, so any second-category rows for this type are
			// ignored.
			string message = this.GetAdviceText(fastInfo, proper);
			return this.ToFormedStr(message);
		}

		// スキル部分のアドバイスを取得
		private string GetAdviceForSkill(Tm_advice_list_list[] infoArr) {
			/* 先攻(時) */
			int skill = this[TeamSide.Self][AnalysisParams.Skill];
			Tm_advice_list_list[] fastInfo = Array.FindAll(infoArr, i => {
				return i.category_id == (int)AdviceCategory.Fast;
			});
			string messageFast = this.GetAdviceText(fastInfo, skill);

			int best = this[TeamSide.Self].BestSkillLevel;
			Tm_advice_list_list[] secondInfo = Array.FindAll(infoArr, i => {
				return i.category_id == (int)AdviceCategory.Second;
			});
			// The second text is chosen by the team's best skill level rather than the skill
			// parameter.
			string messageSecond = this.GetAdviceText(secondInfo, best);

			return this.ToFormedStr(messageFast + messageSecond);
		}

		// コンビネーションのアドバイス取得
		private string GetAdviceForCooperation(Tm_advice_list_list[] infoArr) {
			/* 先攻(時) */
			int cooperationVal = this[TeamSide.Self][AnalysisParams.Cooperation];
			Tm_advice_list_list[] fastInfo = Array.FindAll(infoArr, i => {
				return i.category_id == (int)AdviceCategory.Fast;
			});
			string messageFast = this.GetAdviceText(fastInfo, cooperationVal);

			/* 後攻(時) */
			int bestVal = this[TeamSide.Self].BestCooperationValue;
			Tm_advice_list_list[] secondInfo = Array.FindAll(infoArr, i => {
				return i.category_id == (int)AdviceCategory.Second;
			});
			// The second text is chosen by the best cooperation value, which ToFormedStr can also
			// insert as placeholder {4}.
			string messageSecond = this.GetAdviceText(secondInfo, bestVal);

			return this.ToFormedStr(messageFast + messageSecond);
		}

		// チームカラーのアドバイスを取得
		private string GetAdviceForTeamColor(Tm_advice_list_list[] infoArr) {
			int colorNum = this[TeamSide.Self].TeamColorNum;
			Tm_advice_list_list[] teamColorInfo = Array.FindAll(infoArr, i => {
				return i.category_id == (int)AdviceCategory.Fast;
			});
			string message = this.GetAdviceText(teamColorInfo, colorNum);
			return this.ToFormedStr(message);
		}

		// 調子のアドバイスを取得
		private string GetAdviceForCondition(Tm_advice_list_list[] infoArr) {
			int conditionVal = this[TeamSide.Self][AnalysisParams.Condition];
			Tm_advice_list_list[] conditionInfo = Array.FindAll(infoArr, i => {
				return i.category_id == (int)AdviceCategory.Fast;
			});
			string message = this.GetAdviceText(conditionInfo, conditionVal);
			return this.ToFormedStr(message);
		}

		// キープレイヤーのコメントを取得
		private string GetCommentForKeyPlayer(Tm_advice_list_list[] infoArr) {
			// Uses the first row's text with no range check, so the table must hold at least one
			// row.
			return this.ToFormedStr(infoArr[0].advice_text);
		}

		// バッテリー相性のアドバイス取得
		private string GetAdviceForBatteryEvaluation(Tm_advice_list_list[] infoArr) {
			int val = this[TeamSide.Self][AnalysisParams.BatteryEvaluation];
			// Unlike the other types, the text is returned without ToFormedStr, so its
			// placeholders are not filled.
			return this.GetAdviceText(infoArr, val);
		}

		// アドバイスの取得
		private String GetAdviceText(Tm_advice_list_list[] infoArr, int criteriaVal) {
			String value = String.Empty;
			// Null or empty input gives an empty string, which the callers concatenate without a
			// check.
			if (infoArr == null || infoArr.Length == 0) {
				return value;
			}

			// 複数ある場合
			if (infoArr.Length > 1) {
				Tm_advice_list_list info = Array.Find(infoArr, i => {
					// Both bounds are inclusive. With rows 0–9 and 10–19, a value of 10 picks the
					// second row. A value of 25 matches neither row and yields an empty string.
					// When ranges overlap, the first matching row wins.
					return i.value_min <= criteriaVal && !(criteriaVal > i.value_max);
				});
				if (info != null) {
					value = info.advice_text;
				}
			// 単一の場合
			} else {
				// A single row is returned whatever the value, so its range is never consulted.
				value = infoArr[0].advice_text;
			}
			return value;
		}

		// テキストの置換を行い、フォーマットされた文字列を取得
		private String ToFormedStr(String formatedStr) {
			AnalysisTeamData myTeam = this[TeamSide.Self];
			AnalysisTeamData otherTeam = this[TeamSide.Other];
			// Placeholders {0} to {5} map, in order, to the arguments below. A text that uses a
			// higher index or has stray braces makes string.Format throw a FormatException.
			return string.Format(formatedStr,
				myTeam.TeamStrength,	// 自チーム力
				otherTeam.TeamStrength,	// 他チーム力
				myTeam.BestSkillLevel,	// スキル
				myTeam.BestCooperationPlayerName,	// コンビネーション
				myTeam.BestCooperationValue,		// コンビネーションレベル
				myTeam.TeamColorNum);				// チームカラー数
		}
	}
}
