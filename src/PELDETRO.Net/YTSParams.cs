/*
 * Answers game lookups against the master tables held by the app's ParamManager. Each lookup reads
 * its table through GetParam<T> and scans the items with Array.Find, Array.FindAll or LINQ, with
 * no indexes or caching, so results follow whatever tables are loaded at call time. IsInTerm tests
 * time-limited rows against server time, and NullIfEmpty turns some empty arrays into null.
 * Several lookups chain, such as gacha lineups through their control row and achievement bonuses
 * through the current owner-vs event.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PELDETRO.Net
{
	/// <summary>
	/// マスターデータ(ParamManagerが読み込んだTm_*テーブル)の参照ヘルパー
	/// 
	/// IDに該当する行がなければnull(数値はデフォルト値)を返す。
	/// 「Now」の付く参照はサーバ時刻(YTSNetManager.ServerTime)で期間を判定する。
	/// </summary>
	public static class YTSParams
	{
		#region 共通

		/// <summary>
		/// Read through YTSApp.SharedInstance on each access; nothing is cached in this class.
		/// </summary>
		static ParamManager Param { get { return YTSApp.SharedInstance.ParamManager; } }

		/// <summary>現在のサーバ時刻(UnixTime)</summary>
		static ulong Now { get { return YTSNetManager.SharedInstance.ServerTime; } }

		/// <summary>期間内かどうか(start &lt;= now &lt; end、end が 0 なら終わりなし)</summary>
		static bool IsInTerm(ulong start, ulong end)
		{
			// Server time is read once so both bounds are checked against the same instant. With
			// start 100 and end 200, now 100 and 199 are in term, but 200 is out because end is
			// exclusive. With end 0, every now from 100 on is in term.
			ulong now = Now;
			return start <= now && (end == 0 || now < end);
		}

		static T[] NullIfEmpty<T>(T[] array)
		{
			// Null and zero-length both become null, so callers check only one case. Only some
			// lookups use this: GetQuizCategoryList, GetQuizQuestionList, GetGachaLineup and
			// whole-table getters such as GetSnsPresentList can return empty arrays.
			return (array == null || array.Length <= 0) ? null : array;
		}

		#endregion

		#region チーム・選手

		/// <summary>チームレベル情報</summary>
		public static Tm_team_list GetTeamInfo(int level)
		{
			// Array.Find scans in table order and returns the first match, so with duplicate keys
			// the earlier row wins. The other single-row lookups below behave the same way, and a
			// null items array makes Array.Find throw ArgumentNullException.
			return Array.Find(Param.GetParam<Tm_team>().items, i => i.lv == level);
		}

		/// <summary>球団名</summary>
		public static Tm_pb_team_list GetTeamName(int pbTeamId)
		{
			return Array.Find(Param.GetParam<Tm_pb_team>().items, i => i.pb_team_id == pbTeamId);
		}

		/// <summary>表示優先度(1から)の球団</summary>
		public static Tm_pb_team_list GetTeamViewPriority(int viewPriority)
		{
			return Array.Find(Param.GetParam<Tm_pb_team>().items, i => i.view_priority == viewPriority);
		}

		public static Tm_pb_team_list GetTeamViewPriorityByTeamId(int pbTeamId)
		{
			// Returns the same row as GetTeamName; the team's view_priority is a field of that
			// row.
			return GetTeamName(pbTeamId);
		}

		public static Tm_players_list GetPlayerData(ulong playersTemplateId)
		{
			return Array.Find(Param.GetParam<Tm_players>().items, i => i.players_template_id == playersTemplateId);
		}

		public static Tm_players_name_list GetPlayerName(ulong playersTemplateId)
		{
			return Array.Find(Param.GetParam<Tm_players_name>().items, i => i.players_template_id == playersTemplateId);
		}

		public static Tm_players_season_list GetPlayerSeasonName(int seasonId)
		{
			return Array.Find(Param.GetParam<Tm_players_season>().items, i => i.season_id == seasonId);
		}

		public static Tm_players_record_list GetPlayerRecord(int recordId)
		{
			return Array.Find(Param.GetParam<Tm_players_record>().items, i => i.record_id == recordId);
		}

		/// <summary>レアリティとレベルごとの成長情報</summary>
		public static Tm_players_growth_list GetPlayerGrowthInfo(CardRarityRaw rarity, int level)
		{
			// The enum is cast to int to match the stored rarity column, and both rarity and lv
			// must match.
			return Array.Find(Param.GetParam<Tm_players_growth>().items, i => i.rarity == (int)rarity && i.lv == level);
		}

		public static Tm_skill_list GetSkillInfo(int skillId)
		{
			return Array.Find(Param.GetParam<Tm_skill>().items, i => i.skill_id == skillId);
		}

		public static Tm_skill_name_list GetSkillName(int skillId)
		{
			return Array.Find(Param.GetParam<Tm_skill_name>().items, i => i.skill_id == skillId);
		}

		public static Tm_team_color_list GetTeamColorData(int teamColorId)
		{
			return Array.Find(Param.GetParam<Tm_team_color>().items, i => i.team_color_id == teamColorId);
		}

		public static Tm_team_color_name_list GetTeamColorText(int teamColorId)
		{
			return Array.Find(Param.GetParam<Tm_team_color_name>().items, i => i.team_color_id == teamColorId);
		}

		public static Tm_special_effect_control_list GetSpecialEffectCtrl(int specialEffectId)
		{
			return Array.Find(Param.GetParam<Tm_special_effect_control>().items, i => i.special_effect_id == specialEffectId);
		}

		public static Tm_hometown_name_list GetHometownName(int hometownId)
		{
			return Array.Find(Param.GetParam<Tm_hometown_name>().items, i => i.hometown_id == hometownId);
		}

		public static Tm_hometown_lvup_info_list GetHometownLvupInfo(int areaId, int rank)
		{
			// Both area and rank must match; a row matching only one of them is never returned.
			return Array.Find(Param.GetParam<Tm_hometown_lvup_info>().items, i => i.area_id == areaId && i.rank == rank);
		}

		public static string GetClassName(int classId)
		{
			var data = Array.Find(Param.GetParam<Tm_class_name>().items, i => i.class_id == classId);
			// A missing class gives string.Empty, not null.
			return (data != null) ? data.class_name : string.Empty;
		}

		/// <summary>合成不可理由の表示優先度 (evolutionType 0:限界突破 1:特殊)</summary>
		public static Tm_compose_error_condition_list[] GetCardMixImpossiblePriorityData(int evolutionType)
		{
			// All rows of the evolution type are kept in table order; no match gives null through
			// NullIfEmpty.
			return NullIfEmpty(Array.FindAll(Param.GetParam<Tm_compose_error_condition>().items, i => i.evolution_type == evolutionType));
		}

		#endregion

		#region アイテム・ショップ

		public static Tm_item_use_list GetItemInfo(int itemTemplateId)
		{
			return Array.Find(Param.GetParam<Tm_item_use>().items, i => i.item_template_id == itemTemplateId);
		}

		/// <summary>使用種別の最初のアイテム</summary>
		public static Tm_item_use_list GetItemInfo(ItemUseType type)
		{
			// Several items can share a use type; only the first in table order is returned.
			return Array.Find(Param.GetParam<Tm_item_use>().items, i => i.item_use_type == (int)type);
		}

		public static Tm_item_use_name_list GetItemName(int itemTemplateId)
		{
			return Array.Find(Param.GetParam<Tm_item_use_name>().items, i => i.item_template_id == itemTemplateId);
		}

		public static Tm_item_use_name_list GetItemName(ItemUseType type)
		{
			var info = GetItemInfo(type);
			// Two lookups: first the first item of the type, then its name. The result is null
			// when either step finds nothing.
			return (info != null) ? GetItemName(info.item_template_id) : null;
		}

		/// <summary>応援ポイントで使えるアイテムのうち、使用種別が一致するもの</summary>
		public static Tm_cheer_point_use_item_list_list GetCheerPointItem(ItemUseType type)
		{
			return Array.Find(Param.GetParam<Tm_cheer_point_use_item_list>().items, i =>
			{
				// Each candidate cheer-point row triggers a full scan of Tm_item_use. Rows whose
				// item has no Tm_item_use entry are skipped, and the first matching row in
				// cheer-point table order wins.
				var info = GetItemInfo(i.item_template_id);
				return info != null && info.item_use_type == (int)type;
			});
		}

		public static Tm_yc_shop_list_list GetShopItemInfo(int itemTemplateId)
		{
			return Array.Find(Param.GetParam<Tm_yc_shop_list>().items, i => i.item_template_id == itemTemplateId);
		}

		public static Tm_medal_shop_list_list GetMedalShopItemInfo(int itemTemplateId)
		{
			return Array.Find(Param.GetParam<Tm_medal_shop_list>().items, i => i.item_template_id == itemTemplateId);
		}

		public static Tm_item_gacha_control_list GetItemGachaControl(int itemGachaId)
		{
			return Array.Find(Param.GetParam<Tm_item_gacha_control>().items, i => i.item_gacha_id == itemGachaId);
		}

		public static Tm_sns_cooperation_prize_list_list[] GetSnsPresentList()
		{
			// Returns the whole table, unfiltered and without NullIfEmpty, so the result may be an
			// empty array.
			return Param.GetParam<Tm_sns_cooperation_prize_list>().items;
		}

		#endregion

		#region 全体設定

		public static Tm_parameter_control_list GetParamControl()
		{
			var items = Param.GetParam<Tm_parameter_control>().items;
			// Used as a one-row settings table: only the first row counts, and an empty table
			// gives null.
			return items.Length > 0 ? items[0] : null;
		}

		public static Tm_ab_explosion_parameter_control_list GetBurstParamControl()
		{
			var items = Param.GetParam<Tm_ab_explosion_parameter_control>().items;
			// Same single-row rule as GetParamControl, applied to the ab_explosion settings.
			return items.Length > 0 ? items[0] : null;
		}

		/// <summary>能力開花チャレンジのチケットを送れる人数</summary>
		public static int GetBurstChallnegeShareNum()
		{
			var data = GetBurstParamControl();
			// Returns 0 when no settings row exists.
			return (data != null) ? data.share_num : 0;
		}

		public static Tm_icon_control GetMypageIconData()
		{
			// Returns the whole table object, not a row.
			return Param.GetParam<Tm_icon_control>();
		}

		public static Tm_secretary_explain_list GetSecretaryExplainData()
		{
			return Param.GetParam<Tm_secretary_explain_list>();
		}

		public static string GetLocalNotificationMessage(int messageId)
		{
			var data = Array.Find(Param.GetParam<Tm_local_notification>().items, i => i.message_id == messageId);
			// An unknown message id gives string.Empty.
			return (data != null) ? data.message : string.Empty;
		}

		/// <summary>初期設定で推薦するチーム名・オーナー名 ("0"は推薦なし)</summary>
		public static Tm_start_edit_name_list[] GetStartEditNameList()
		{
			// The same rows supply ng_word to IsNgWordStartEdit.
			return Param.GetParam<Tm_start_edit_name>().items;
		}

		/// <summary>初期設定で使えない語を含むかどうか</summary>
		public static bool IsNgWordStartEdit(string text)
		{
			// Null or empty text never contains a word, and returning here keeps IndexOf off a
			// null string.
			if (string.IsNullOrEmpty(text)) {
				return false;
			}
			// Rows whose ng_word is "0" or empty are skipped. For example, with ng_word values
			// "0", "" and "XYZ", the text "abcXYZ" gives true and "abcxyz" gives false, because
			// the ordinal match is case-sensitive and ignores culture.
			return Array.Exists(Param.GetParam<Tm_start_edit_name>().items,
				i => i.ng_word != "0" && i.ng_word.Length > 0 && text.IndexOf(i.ng_word, StringComparison.Ordinal) >= 0);
		}

		public static Tm_digest_list_list GetDigestInfo(int pbpId)
		{
			return Array.Find(Param.GetParam<Tm_digest_list>().items, i => i.pbp_id == pbpId);
		}

		#endregion

		#region ミッション・ペナント

		public static Tm_mission_schedule_list GetMissionInfo(int missionId)
		{
			return Array.Find(Param.GetParam<Tm_mission_schedule>().items, i => i.mission_id == missionId);
		}

		/// <summary>チュートリアルで遊ぶミッション(スケジュールの最初のミッション)</summary>
		public static Tm_mission_schedule_list GetTutorialMissionValue()
		{
			var items = Param.GetParam<Tm_mission_schedule>().items;
			// Picks the smallest mission_id regardless of table order. OrderBy is stable, so equal
			// ids keep table order, and an empty table gives null.
			return items.OrderBy(i => i.mission_id).FirstOrDefault();
		}

		public static Tm_npc_team_control_list GetNpcTeamInfo(int rivalTemplateId)
		{
			return Array.Find(Param.GetParam<Tm_npc_team_control>().items, i => i.npc_team_id == rivalTemplateId);
		}

		public static Tm_npc_team_name_list GetNpcTeamName(int rivalTemplateId)
		{
			return Array.Find(Param.GetParam<Tm_npc_team_name>().items, i => i.npc_team_id == rivalTemplateId);
		}

		public static Tm_team_combination_list GetTeamCombination(int gameNum)
		{
			return Array.Find(Param.GetParam<Tm_team_combination>().items, i => i.game == gameNum);
		}

		public static Tm_team_combination_list[] GetTeamCombinationList()
		{
			return NullIfEmpty(Param.GetParam<Tm_team_combination>().items);
		}

		public static Tm_team_combination_rookie_list GetTeamCombinationRookie(int gameNum)
		{
			return Array.Find(Param.GetParam<Tm_team_combination_rookie>().items, i => i.game == gameNum);
		}

		public static Tm_team_combination_rookie_list[] GetTeamCombinationRookieList()
		{
			return NullIfEmpty(Param.GetParam<Tm_team_combination_rookie>().items);
		}

		/// <summary>順位変動についての秘書のコメント(前回順位なし / 変動幅)</summary>
		public static Tm_league_level_ranking_fluctuation_text_list_list GetLeagueLvRankingDiffSecretaryText(bool isExistOldRank, int diff)
		{
			var items = Param.GetParam<Tm_league_level_ranking_fluctuation_text_list>().items;
			// Without an earlier rank, only rows with nonzero is_first are candidates. Otherwise
			// those rows are excluded, and diff must fall inside an inclusive band.
			if (!isExistOldRank) {
				return Array.Find(items, i => i.is_first != 0);
			}
			// Example: diff -3 matches a row with fluctuation_min -5 and fluctuation_max -1. With
			// overlapping bands, the first row in table order wins, and a diff outside all bands
			// gives null.
			return Array.Find(items, i => i.is_first == 0 && i.fluctuation_min <= diff && diff <= i.fluctuation_max);
		}

		public static Tm_league_level_ranking_text_list_list GetLeagueLvRankingSecretaryText(int rank)
		{
			// Bands are inclusive at both ends. Rank 3 matches both rank_min 1 / rank_max 3 and
			// rank_min 3 / rank_max 10, and the earlier row wins.
			return Array.Find(Param.GetParam<Tm_league_level_ranking_text_list>().items, i => i.rank_min <= rank && rank <= i.rank_max);
		}

		public static Tm_new_login_bonus_control_list GetNewLoginBonusControl(int loginBonusId, int step)
		{
			// Keyed by the pair login_bonus_id and step.
			return Array.Find(Param.GetParam<Tm_new_login_bonus_control>().items, i => i.login_bonus_id == loginBonusId && i.step == step);
		}

		#endregion

		#region 秘書

		public static Tm_advice_list_list[] GetSecretaryAdviceInfo(int adviceType)
		{
			// Returns all advice rows of the type in table order, or null when there are none.
			return NullIfEmpty(Array.FindAll(Param.GetParam<Tm_advice_list>().items, i => i.advice_type == adviceType));
		}

		public static Tm_advice_analyze_list_list[] GetAnalysisAdviceInfo(int adviceType)
		{
			return NullIfEmpty(Array.FindAll(Param.GetParam<Tm_advice_analyze_list>().items, i => i.advice_type == adviceType));
		}

		public static Tm_advice_analyze_value_list GetAnalysisManagementInfo()
		{
			// Single-row settings table: returns the first row, or null.
			var items = Param.GetParam<Tm_advice_analyze_value>().items;
			return items.Length > 0 ? items[0] : null;
		}

		public static Tm_quest_list_list GetSecretaryQuestData(int questTemplateId)
		{
			return Array.Find(Param.GetParam<Tm_quest_list>().items, i => i.quest_template_id == questTemplateId);
		}

		public static Tm_quest_control_list GetSecretaryQuestControl(int secretaryQuestId)
		{
			return Array.Find(Param.GetParam<Tm_quest_control>().items, i => i.secretary_quest_id == secretaryQuestId);
		}

		/// <summary>開催中のイベントお願い</summary>
		public static Tm_quest_control_list GetCurrentEventQuestInfo()
		{
			// Ends at end_day, not at delay_day as the raid, ab_explosion and owner-vs lookups do.
			// Rows also need is_impossible 0 and a nonzero is_event, and the first such row in
			// table order is returned.
			return Array.Find(Param.GetParam<Tm_quest_control>().items,
				i => i.is_impossible == 0 && i.is_event != 0 && IsInTerm(i.start_day, i.end_day));
		}

		#endregion

		#region クイズ

		public static Tm_quiz_control_list GetQuizTitleInfo(int quizId)
		{
			return Array.Find(Param.GetParam<Tm_quiz_control>().items, i => i.quiz_id == quizId);
		}

		public static Tm_quiz_category_list_list[] GetQuizCategoryList(int quizId)
		{
			// Returns an empty array, not null, when the quiz has no categories.
			return Array.FindAll(Param.GetParam<Tm_quiz_category_list>().items, i => i.quiz_id == quizId);
		}

		public static Tm_quiz_question_list_list[] GetQuizQuestionList(int quizId, int categoryId)
		{
			// Both quiz and category must match; no match gives an empty array.
			return Array.FindAll(Param.GetParam<Tm_quiz_question_list>().items, i => i.quiz_id == quizId && i.category_id == categoryId);
		}

		#endregion

		#region ガチャ

		public static Tm_gacha_get_card_control_list GetGachaInfo(int gachaTemplateId)
		{
			return Array.Find(Param.GetParam<Tm_gacha_get_card_control>().items, i => i.gacha_template_id == gachaTemplateId);
		}

		/// <summary>通常ガチャのラインナップ(ガチャの排出テーブル種別の行)</summary>
		public static IGachaLineup[] GetGachaLineup(int gachaTemplateId)
		{
			// Works in two steps: the gacha's control row gives gacha_table_type, then every
			// lineup row of that type is collected. An unknown gacha gives null, but a known gacha
			// whose type has no rows gives an empty array.
			var info = GetGachaInfo(gachaTemplateId);
			if (info == null) {
				return null;
			}
			return Array.FindAll(Param.GetParam<Tm_gacha_get_card_list>().items, i => i.gacha_table_type == info.gacha_table_type);
		}

		public static Tm_secret_scout_get_card_control_list GetSecretScoutData(int secretScoutTemplateId)
		{
			return Array.Find(Param.GetParam<Tm_secret_scout_get_card_control>().items, i => i.secret_scout_template_id == secretScoutTemplateId);
		}

		public static Tm_stepup_gacha_management_list GetStepUpGachaManagement(int gachaTemplateId)
		{
			return Array.Find(Param.GetParam<Tm_stepup_gacha_management>().items, i => i.gacha_template_id == gachaTemplateId);
		}

		public static Tm_stepup_gacha_get_card_control_list GetStepUpGachaControl(int gachaTemplateId, int stepId)
		{
			return Array.Find(Param.GetParam<Tm_stepup_gacha_get_card_control>().items, i => i.gacha_template_id == gachaTemplateId && i.step_id == stepId);
		}

		public static Tm_stepup_gacha_effect_control_list GetStepUpGachaEffectControl(int effectId)
		{
			return Array.Find(Param.GetParam<Tm_stepup_gacha_effect_control>().items, i => i.effect_id == effectId);
		}

		/// <summary>ステップアップガチャのラインナップ(ステップの排出テーブル Tm_stepup_gacha_get_card_list_N)</summary>
		public static IGachaLineup[] GetStepupGachaLineup(int gachaTemplateId, int stepId)
		{
			// The step row selects which numbered table holds the lineup; an unknown gacha or step
			// gives null.
			var control = GetStepUpGachaControl(gachaTemplateId, stepId);
			if (control == null) {
				return null;
			}
			// Each gacha_table_type maps to its own table, and that table is returned whole, not
			// filtered by gacha or step.
			switch (control.gacha_table_type) {
				case 0: return Param.GetParam<Tm_stepup_gacha_get_card_list_0>().items;
				case 1: return Param.GetParam<Tm_stepup_gacha_get_card_list_1>().items;
				case 2: return Param.GetParam<Tm_stepup_gacha_get_card_list_2>().items;
				case 3: return Param.GetParam<Tm_stepup_gacha_get_card_list_3>().items;
				case 4: return Param.GetParam<Tm_stepup_gacha_get_card_list_4>().items;
				case 5: return Param.GetParam<Tm_stepup_gacha_get_card_list_5>().items;
				case 6: return Param.GetParam<Tm_stepup_gacha_get_card_list_6>().items;
				case 7: return Param.GetParam<Tm_stepup_gacha_get_card_list_7>().items;
				case 8: return Param.GetParam<Tm_stepup_gacha_get_card_list_8>().items;
				case 9: return Param.GetParam<Tm_stepup_gacha_get_card_list_9>().items;
				case 10: return Param.GetParam<Tm_stepup_gacha_get_card_list_10>().items;
				case 11: return Param.GetParam<Tm_stepup_gacha_get_card_list_11>().items;
				case 12: return Param.GetParam<Tm_stepup_gacha_get_card_list_12>().items;
				case 13: return Param.GetParam<Tm_stepup_gacha_get_card_list_13>().items;
				case 14: return Param.GetParam<Tm_stepup_gacha_get_card_list_14>().items;
				case 15: return Param.GetParam<Tm_stepup_gacha_get_card_list_15>().items;
				case 16: return Param.GetParam<Tm_stepup_gacha_get_card_list_16>().items;
				case 17: return Param.GetParam<Tm_stepup_gacha_get_card_list_17>().items;
				case 18: return Param.GetParam<Tm_stepup_gacha_get_card_list_18>().items;
				case 19: return Param.GetParam<Tm_stepup_gacha_get_card_list_19>().items;
				case 20: return Param.GetParam<Tm_stepup_gacha_get_card_list_20>().items;
				case 21: return Param.GetParam<Tm_stepup_gacha_get_card_list_21>().items;
				case 22: return Param.GetParam<Tm_stepup_gacha_get_card_list_22>().items;
				case 23: return Param.GetParam<Tm_stepup_gacha_get_card_list_23>().items;
				case 24: return Param.GetParam<Tm_stepup_gacha_get_card_list_24>().items;
				// A table type outside 0 to 24 gives null, the same as a missing step.
				default: return null;
			}
		}

		/// <summary>開催中のボックスガチャ管理</summary>
		public static Tm_box_gacha_management_list GetNowBoxGachaManagement(int version)
		{
			// Matches version and is_impossible only; no server-time check is made here.
			return Array.Find(Param.GetParam<Tm_box_gacha_management>().items, i => i.version == version && i.is_impossible == 0);
		}

		public static Tm_box_gacha_get_card_control_list GetBoxGachaCardControl(int version, int gachaType)
		{
			return Array.Find(Param.GetParam<Tm_box_gacha_get_card_control>().items, i => i.version == version && i.gacha_type == gachaType);
		}

		public static Tm_box_gacha_get_special_card_list_0_list GetBoxGachaSpecialCardInfo(ulong cardId)
		{
			// Only special-card table _0 is searched.
			return Array.Find(Param.GetParam<Tm_box_gacha_get_special_card_list_0>().items, i => i.card_id == cardId);
		}

		#endregion

		#region イベント

		/// <summary>開催中(終了後の猶予期間を含む)のレイドイベント</summary>
		public static Tm_raid_control_list GetNowRaidCantrolEvent()
		{
			// delay_day is the end bound, so the event stays current after end_day. Example: with
			// start 100, end_day 200 and delay_day 250, now 220 still returns the row but now 250
			// does not, and delay_day 0 never ends. The first row with is_impossible 0 in table
			// order wins.
			return Array.Find(Param.GetParam<Tm_raid_control>().items, i => i.is_impossible == 0 && IsInTerm(i.start_day, i.delay_day));
		}

		public static Tm_raid_team_control_list GetRaidTeamInfo(int raidTemplateId, int rivalTemplateId)
		{
			// Keyed by the pair raid_template_id and npc_team_id.
			return Array.Find(Param.GetParam<Tm_raid_team_control>().items, i => i.raid_template_id == raidTemplateId && i.npc_team_id == rivalTemplateId);
		}

		/// <summary>開催中(終了後の猶予期間を含む)の能力開花イベント</summary>
		public static Tm_ab_explosion_control_list GetNowAbExplosionControl()
		{
			// Same term rule as GetNowRaidCantrolEvent, ending at delay_day.
			return Array.Find(Param.GetParam<Tm_ab_explosion_control>().items, i => i.is_impossible == 0 && IsInTerm(i.start_day, i.delay_day));
		}

		public static Tm_challenge_cost_control_list GetChallnegeCostControl(int abExplosionId, int challengeNumber)
		{
			// Keyed by event id and attempt number; both must match.
			return Array.Find(Param.GetParam<Tm_challenge_cost_control>().items, i => i.ab_explosion_id == abExplosionId && i.challenge_number == challengeNumber);
		}

		/// <summary>レアリティと挑戦回数ごとのチケット消費数(有効なものから実行優先度の高いもの)</summary>
		public static Tm_challenge_use_item_control_list GetChallengeUseItemControl(CardRarityRaw rarity, int challengeNumber)
		{
			// Filters by rarity, attempt number and TemplateValidationHelper.IsValid, then takes
			// the highest execution_priority. OrderByDescending is stable, so ties go to the
			// earliest row in table order, and no candidate gives null.
			return Param.GetParam<Tm_challenge_use_item_control>().items
				.Where(i => i.rarity == (int)rarity && i.challenge_number == challengeNumber && TemplateValidationHelper.IsValid(i))
				.OrderByDescending(i => i.execution_priority)
				.FirstOrDefault();
		}

		/// <summary>開催中(終了後の猶予期間を含む)のオーナー対抗戦</summary>
		public static Tm_owner_vs_control_list GetNowEventOwnerVsControl()
		{
			// Same term rule as the raid lookup; the achievement bonus lookups below all depend on
			// this result.
			return Array.Find(Param.GetParam<Tm_owner_vs_control>().items, i => i.is_impossible == 0 && IsInTerm(i.start_day, i.delay_day));
		}

		public static Tm_owner_vs_up_down_control_list GetOwnerVsUpDownCtrlByClassRankId(int classRankId)
		{
			// Matches the combined class_rank_id, while GetOwnerVsUpDownCtrlByClassRankValue
			// matches class_id and rank_id separately.
			return Array.Find(Param.GetParam<Tm_owner_vs_up_down_control>().items, i => i.class_rank_id == classRankId);
		}

		public static Tm_owner_vs_up_down_control_list GetOwnerVsUpDownCtrlByClassRankValue(int classId, int rankId)
		{
			return Array.Find(Param.GetParam<Tm_owner_vs_up_down_control>().items, i => i.class_id == classId && i.rank_id == rankId);
		}

		/// <summary>ランクポイントが属するクラスランク</summary>
		public static Tm_owner_vs_up_down_control_list GetOwnerVsUpDownCtrlByRankPoint(int rankPoint)
		{
			var items = Param.GetParam<Tm_owner_vs_up_down_control>().items;
			// Point ranges are inclusive: 150 falls in a row with point_min 100 and point_max 199.
			// Overlapping ranges give the earlier row, and a point outside every range gives null.
			return Array.Find(items, i => i.point_min <= rankPoint && rankPoint <= i.point_max);
		}

		public static Tm_training_players_management_list[] GetTrainingPlayersManagementInfoList(int ownerVsId)
		{
			// Returns all rows of the owner-vs event, or null when none exist.
			return NullIfEmpty(Array.FindAll(Param.GetParam<Tm_training_players_management>().items, i => i.owner_vs_id == ownerVsId));
		}

		/// <summary>ファン総数で到達している調教回数(段階)</summary>
		public static int GetWorkoutStage(int totalFanNum)
		{
			// Takes the highest training_count whose fan_total_point is reached, independent of
			// table order. Example: rows (fan 0, count 1), (100, 2) and (300, 3) with 250 fans
			// give 2; if no row is reached, the result stays 0.
			int stage = 0;
			foreach (var i in Param.GetParam<Tm_training_count_management>().items) {
				if (i.fan_total_point <= totalFanNum && i.training_count > stage) {
					stage = i.training_count;
				}
			}
			return stage;
		}

		/// <summary>段階(調教回数)の次の段階に必要なファン総数</summary>
		public static int GetRequiredFanNum(int stage)
		{
			// The next stage is the smallest training_count above the given one. With the rows
			// above, stage 2 picks (300, 3) and returns 300, while stage 3 has no higher row and
			// returns 0.
			var next = Param.GetParam<Tm_training_count_management>().items
				.Where(i => i.training_count > stage)
				.OrderBy(i => i.training_count)
				.FirstOrDefault();
			return (next != null) ? next.fan_total_point : 0;
		}

		/// <summary>開催中の招待キャンペーン</summary>
		public static Tm_invite_management_list GetNowInviteManagement()
		{
			// Ends at end_day, with no delay period; the first row in term with is_impossible 0
			// wins.
			return Array.Find(Param.GetParam<Tm_invite_management>().items, i => i.is_impossible == 0 && IsInTerm(i.start_day, i.end_day));
		}

		public static Tm_invite_management_list GetInviteManagement(int inviteId)
		{
			return Array.Find(Param.GetParam<Tm_invite_management>().items, i => i.invite_id == inviteId);
		}

		#endregion

		#region 実績ボーナス(オーナー対抗戦)

		// bonus_type : 0=個人の達成賞 1=万人の達成賞 2=個人の目標達成賞 3=万人の目標達成賞
		const int BONUS_PERSONAL = 0;
		const int BONUS_ALL = 1;
		const int BONUS_TARGET_PERSONAL = 2;
		const int BONUS_TARGET_ALL = 3;

		static IEnumerable<Tm_owner_vs_achievement_bonus_list> NowEventBonuses(int bonusType)
		{
			// The current owner-vs event is fetched once per call. If there is none, the empty
			// sequence makes GetAchieved and GetNext return null.
			var control = GetNowEventOwnerVsControl();
			if (control == null) {
				return Enumerable.Empty<Tm_owner_vs_achievement_bonus_list>();
			}
			// The Where filter is deferred and runs when the caller enumerates, against the items
			// array fetched here.
			return Param.GetParam<Tm_owner_vs_achievement_bonus>().items
				.Where(i => i.owner_vs_id == control.owner_vs_id && i.bonus_type == bonusType);
		}

		/// <summary>実績数までに達成した報酬(ranking_value昇順)</summary>
		static Tm_owner_vs_achievement_bonus_list[] GetAchieved(int bonusType, int value)
		{
			// Example: ranking_value rows 10, 20 and 30 with value 25 give [10, 20] in ascending
			// order, and value 5 gives null.
			return NullIfEmpty(NowEventBonuses(bonusType).Where(i => i.ranking_value <= value).OrderBy(i => i.ranking_value).ToArray());
		}

		/// <summary>実績数の次に達成できる報酬(同じranking_valueの行)</summary>
		static Tm_owner_vs_achievement_bonus_list[] GetNext(int bonusType, int value)
		{
			// The test is strictly greater, so a value equal to a row's ranking_value counts as
			// achieved, not next.
			var rest = NowEventBonuses(bonusType).Where(i => i.ranking_value > value).ToArray();
			if (rest.Length <= 0) {
				return null;
			}
			int next = rest.Min(i => i.ranking_value);
			// All rows at the lowest remaining ranking_value are returned together. Example: rows
			// 10, 30, 30 and 50 with value 25 give both 30 rows, and value 50 leaves nothing and
			// gives null.
			return rest.Where(i => i.ranking_value == next).ToArray();
		}

		/// <summary>
		/// These public wrappers fix bonus_type to one of the constants above; next-bonus variants
		/// exist only for the personal and all-users types.
		/// </summary>
		public static Tm_owner_vs_achievement_bonus_list[] GetAchievementBonus(int value) { return GetAchieved(BONUS_PERSONAL, value); }
		public static Tm_owner_vs_achievement_bonus_list[] GetAchievementBonusForAll(int value) { return GetAchieved(BONUS_ALL, value); }
		public static Tm_owner_vs_achievement_bonus_list[] GetAchievementTargetBonus(int value) { return GetAchieved(BONUS_TARGET_PERSONAL, value); }
		public static Tm_owner_vs_achievement_bonus_list[] GetAchievementTargetBonusForAll(int value) { return GetAchieved(BONUS_TARGET_ALL, value); }
		public static Tm_owner_vs_achievement_bonus_list[] GetNextAchievementBonus(int value) { return GetNext(BONUS_PERSONAL, value); }
		public static Tm_owner_vs_achievement_bonus_list[] GetNextAchievementBonusForAll(int value) { return GetNext(BONUS_ALL, value); }

		#endregion
	}
}
