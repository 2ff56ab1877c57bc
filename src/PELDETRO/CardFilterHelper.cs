/*
 * Turns each CardFilter choice into display text. Each lookup in Localization.instance uses a
 * prefix plus the enum member's name, e.g. TeamSelectType.Giants looks up
 * "CARD_FILTER_TEAM_Giants".
 */
namespace PELDETRO
{
	/// <summary>
	/// カードフィルタの各選択値を表示用の文字列にする.
	/// </summary>
	public static class CardFilterHelper
	{
		public static string ToLocalizeString(this CardFilter.TeamSelectType type)
		{
			// Because the key includes the member name, renaming an enum member requires the
			// matching localization key to change as well.
			return Localization.instance["CARD_FILTER_TEAM_" + type.ToString()];
		}

		public static string ToLocalizeString(this CardFilter.PlayerSelectType type)
		{
			return Localization.instance["CARD_FILTER_PLAYER_" + type.ToString()];
		}

		public static string ToLocalizeString(this CardFilter.SortFilterType type)
		{
			return Localization.instance["CARD_SORT_" + type.ToString()];
		}

		public static string ToLocalizeString(this CardFilter.SkillLevelSelectType type)
		{
			return Localization.instance["CARD_FILTER_SKILL_LEVEL_" + type.ToString()];
		}

		public static string ToLocalizeString(this CardFilter.SkillRankCategorySelectType type)
		{
			return Localization.instance["CARD_FILTER_SKILL_RANK_" + type.ToString()];
		}

		public static string ToLocalizeString(this CardFilter.PlayerInfoViewMode type)
		{
			return Localization.instance["CARD_FILTER_VIEW_" + type.ToString()];
		}
	}
}
