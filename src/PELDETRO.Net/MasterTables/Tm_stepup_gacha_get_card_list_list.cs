// ステップアップガチャの排出テーブル Tm_stepup_gacha_get_card_list_N (N = Tm_stepup_gacha_get_card_control_list.gacha_table_type) の行。並びは Tm_gacha_get_card_list_list と同じ。
namespace PELDETRO.Net
{
	/// <summary>
	/// Each class adds no members, so its fields and Parse are those of
	/// Tm_gacha_get_card_list_list. The numbered classes give each table its own row type while all
	/// of them share one parser. Because they only inherit, any change to the base row layout
	/// applies to all 25 step-up tables at once.
	/// </summary>
	public class Tm_stepup_gacha_get_card_list_0_list : Tm_gacha_get_card_list_list { }
	public class Tm_stepup_gacha_get_card_list_1_list : Tm_gacha_get_card_list_list { }
	public class Tm_stepup_gacha_get_card_list_2_list : Tm_gacha_get_card_list_list { }
	public class Tm_stepup_gacha_get_card_list_3_list : Tm_gacha_get_card_list_list { }
	public class Tm_stepup_gacha_get_card_list_4_list : Tm_gacha_get_card_list_list { }
	public class Tm_stepup_gacha_get_card_list_5_list : Tm_gacha_get_card_list_list { }
	public class Tm_stepup_gacha_get_card_list_6_list : Tm_gacha_get_card_list_list { }
	public class Tm_stepup_gacha_get_card_list_7_list : Tm_gacha_get_card_list_list { }
	public class Tm_stepup_gacha_get_card_list_8_list : Tm_gacha_get_card_list_list { }
	public class Tm_stepup_gacha_get_card_list_9_list : Tm_gacha_get_card_list_list { }
	public class Tm_stepup_gacha_get_card_list_10_list : Tm_gacha_get_card_list_list { }
	public class Tm_stepup_gacha_get_card_list_11_list : Tm_gacha_get_card_list_list { }
	public class Tm_stepup_gacha_get_card_list_12_list : Tm_gacha_get_card_list_list { }
	public class Tm_stepup_gacha_get_card_list_13_list : Tm_gacha_get_card_list_list { }
	public class Tm_stepup_gacha_get_card_list_14_list : Tm_gacha_get_card_list_list { }
	public class Tm_stepup_gacha_get_card_list_15_list : Tm_gacha_get_card_list_list { }
	public class Tm_stepup_gacha_get_card_list_16_list : Tm_gacha_get_card_list_list { }
	public class Tm_stepup_gacha_get_card_list_17_list : Tm_gacha_get_card_list_list { }
	public class Tm_stepup_gacha_get_card_list_18_list : Tm_gacha_get_card_list_list { }
	public class Tm_stepup_gacha_get_card_list_19_list : Tm_gacha_get_card_list_list { }
	public class Tm_stepup_gacha_get_card_list_20_list : Tm_gacha_get_card_list_list { }
	public class Tm_stepup_gacha_get_card_list_21_list : Tm_gacha_get_card_list_list { }
	public class Tm_stepup_gacha_get_card_list_22_list : Tm_gacha_get_card_list_list { }
	public class Tm_stepup_gacha_get_card_list_23_list : Tm_gacha_get_card_list_list { }
	/// <summary>
	/// 24 is the highest number here, matching the cases of YTSParams.GetStepupGachaLineup, which
	/// returns null for any gacha_table_type outside 0 to 24. A new table number needs both a class
	/// here and a case there.
	/// </summary>
	public class Tm_stepup_gacha_get_card_list_24_list : Tm_gacha_get_card_list_list { }
}
