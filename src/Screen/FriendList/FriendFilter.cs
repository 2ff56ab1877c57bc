/*
 * Sorts a friend list by the sort type in SortFilter and saves the local data afterwards; the
 * helper turns a sort type into its localized label.
 */
using System;
using System.Linq;

namespace PELDETRO
{
	/// <summary>
	/// 友人一覧の並べ替え.
	/// </summary>
	public class FriendFilter
	{
		/// <summary>
		/// Member names become localization keys through ToLocalizeString, and View_FriendFilter
		/// offers the members in this declaration order.
		/// </summary>
		public enum SortFilterType
		{
			LastLogin,
			HighLevel,
			HighTeamPower,
			HighLeagueLevel,
			Newer,
		}

		public FriendFilter()
		{
			SortFilter = SortFilterType.LastLogin;
		}

		public FriendFilter(SortFilterType sort)
		{
			SortFilter = sort;
		}

		public SortFilterType SortFilter { get; set; }

		public FriendUserInfo[] Apply(FriendUserInfo[] list)
		{
			var ret = ApplySort(list);
			YTSApp.SharedInstance.LocalData.WriteToFile();
			return ret;
		}

		private FriendUserInfo[] ApplySort(FriendUserInfo[] list)
		{
			// 同じ値ならログインの新しい順
			switch (SortFilter) {
			// OrderByDescending is a stable sort, so equal login dates keep their input order;
			// LastLogin and Newer have no secondary key.
			case SortFilterType.LastLogin:		return list.OrderByDescending(i => i.LastLoginDate).ToArray();
			case SortFilterType.HighLevel:		return list.OrderByDescending(i => i.Level).ThenByDescending(i => i.LastLoginDate).ToArray();
			case SortFilterType.HighTeamPower:	return list.OrderByDescending(i => i.TeamPower).ThenByDescending(i => i.LastLoginDate).ToArray();
			case SortFilterType.HighLeagueLevel:return list.OrderByDescending(i => i.LeagueLevel).ThenByDescending(i => i.LastLoginDate).ToArray();
			case SortFilterType.Newer:			return list.OrderByDescending(i => i.RegisterDate).ToArray();
			// A value outside the declared members yields an empty array instead of the input.
			default:							return new FriendUserInfo[0];
			}
		}
	}

	public static class FriendFilterHelper
	{
		public static string ToLocalizeString(this FriendFilter.SortFilterType type)
		{
			// The key is the prefix plus the member name, e.g. HighLevel gives
			// FRIENDLIST_SORT_HighLevel, so renaming a member changes the key.
			return Localization.instance["FRIENDLIST_SORT_" + type.ToString()];
		}
	}
}
