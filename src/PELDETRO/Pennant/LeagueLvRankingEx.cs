/*
 * Maps each ranking filter type to its localized display name; the ranking screen shows it on the
 * filter label. Filter values not listed in the switch return null.
 */
namespace PELDETRO.Pennant {
	public static class LeagueLvRankingEx{
		public static string ToName(this PennantFilterType filterType) {
			switch (filterType) {
				case PennantFilterType.All: return Localization.instance["LEAGUE_LV_FILTER_ALL"];
				case PennantFilterType.Friend: return Localization.instance["LEAGUE_LV_FILTER_FRIEND"];
				case PennantFilterType.NormalLeague: return Localization.instance["LEAGUE_LV_FILTER_NORMAL_LEAGUE"];
				case PennantFilterType.PlemiumLeague: return Localization.instance["LEAGUE_LV_FILTER_PREMIUM_LEAGUE"];
			}

			return null;
		}

	}
}
