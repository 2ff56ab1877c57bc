/*
 * Sorts present items for the secret scout list by one of three orderings and supplies their
 * localized labels. Callers cast a label index back to SelectType, so the array order must match
 * the enum order New, Old, Type.
 */
using System.Linq;

namespace PELDETRO
{
	public class SecretScoutFilter
	{
		public enum SelectType
		{
			New,
			Old,
			Type
		}

		public SecretScoutFilter.SelectType Selecter { get; set; }

		public static string[] GetSelectTypeList()
		{
			return new string[3]
			{
				Localization.instance["SECRETSCOUT_FILTER_TYPE_0"],
				Localization.instance["SECRETSCOUT_FILTER_TYPE_1"],
				Localization.instance["SECRETSCOUT_FILTER_TYPE_2"]
			};
		}

		/// <summary>
		/// Returns a new sorted array: New puts the latest RegisterDateOfUnixTime first, Old puts
		/// the earliest first, and Type orders by descending ID. Any value outside the enum returns
		/// the input array itself, unsorted.
		/// </summary>
		public PresentItem[] Apply(PresentItem[] list)
		{
			switch (Selecter)
			{
				case SecretScoutFilter.SelectType.New:
					return (from i in list
						orderby i.RegisterDateOfUnixTime descending
						select i).ToArray();
				case SecretScoutFilter.SelectType.Old:
					return (from i in list
						orderby i.RegisterDateOfUnixTime
						select i).ToArray();
				case SecretScoutFilter.SelectType.Type:
					return (from i in list
						orderby i.ID descending
						select i).ToArray();
				default:
					return list;
			}
		}
	}
}
