/*
 * Holds the sort order for the owner-versus opponent list; the parameterless constructor starts at
 * HighClass, and the other accepts any SortFilterType.
 */
namespace PELDETRO
{
	/// <summary>
	/// オーナーバーサスの対戦相手一覧の並べ替えの設定(ローカルデータに保存される).
	/// </summary>
	public class OwnerVersusUserFilter
	{
		public enum SortFilterType
		{
			HighClass,
			LowClass,
			HighTeamPower,
			LowTeamPower,
		}

		public OwnerVersusUserFilter()
		{
			SortFilter = SortFilterType.HighClass;
		}

		public OwnerVersusUserFilter(SortFilterType sort)
		{
			SortFilter = sort;
		}

		public SortFilterType SortFilter { get; set; }
	}
}
