/*
 * Sorts a present box's items by the chosen SelectType. It can sort by registration time, newest
 * or oldest first, or by the card's raw rarity value, high or low, with newer items first among
 * equal rarities. GetSelectTypeList gives the four choices' localized names in the enum's order.
 */
using System.Linq;

namespace PELDETRO
{
	/// <summary>
	/// プレゼントボックスの選手カード一覧の並べ替え.
	/// </summary>
	public class PresentBoxCardFilter
	{
		public enum SelectType
		{
			New,
			Old,
			HighRarity,
			LowRarity
		}

		public PresentBoxCardFilter.SelectType Selecter { get; set; }

		public static string[] GetSelectTypeList()
		{
			return new string[4]
			{
				Localization.instance["PRESENTBOX_FILTER_TYPE_0"],
				Localization.instance["PRESENTBOX_FILTER_TYPE_1"],
				Localization.instance["PRESENTBOX_FILTER_TYPE_2"],
				Localization.instance["PRESENTBOX_FILTER_TYPE_3"]
			};
		}

		public PresentItem[] Apply(PresentItem[] list)
		{
			switch (Selecter)
			{
				case PresentBoxCardFilter.SelectType.New:
					return (from i in list
						orderby i.RegisterDateOfUnixTime descending
						select i).ToArray();
				case PresentBoxCardFilter.SelectType.Old:
					return (from i in list
						orderby i.RegisterDateOfUnixTime
						select i).ToArray();
				case PresentBoxCardFilter.SelectType.HighRarity:
					// For example, rarities 5, 3 and 5 registered at times 10, 20 and 30 come out
					// as the 5 from 30, the 5 from 10, then the 3.
					return (from i in list
						orderby (int)i.GetCardInfo().RarityRaw descending, i.RegisterDateOfUnixTime descending
						select i).ToArray();
				case PresentBoxCardFilter.SelectType.LowRarity:
					return (from i in list
						orderby (int)i.GetCardInfo().RarityRaw, i.RegisterDateOfUnixTime descending
						select i).ToArray();
				default:
					// Any other value returns the given array itself, unsorted.
					return list;
			}
		}
	}
}
