/*
 * Describes ranking rewards in two tables: control rows per event, and rank-band rows listing the
 * prizes for each band. Both share template_id, bonus_mode and is_event as the key that links a
 * band to its control row. Control rows also serve IRankBonusListControl through read-only
 * properties over their fields. Band rows end in a variable-length tail of prize pairs.
 */
namespace PELDETRO.Net
{
	/// <summary>ランキング報酬一覧の制御(イベントごとの期間・案内URL・上位報酬ガチャ)</summary>
	public class Tm_rank_bonus_list_control : IMsgPack
	{
		public Tm_rank_bonus_list_control_list[] items;

		public void Parse(object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_rank_bonus_list_control_list>(obj);
		}
	}

	public class Tm_rank_bonus_list_control_list : IMsgPack, IRankBonusListControl
	{
		public int template_id;		// イベントID (raid_template_id / owner_vs_id / ab_explosion_id、常設は0)
		public int bonus_mode;		// PELDETRO.RankBonus.Mode
		public int is_event;		// 1:イベントランキング 0:通常ランキング
		public int gacha_lineup_0;
		public int gacha_lineup_1;
		public int gacha_lineup_2;
		public int gacha_lineup_3;
		public int gacha_lineup_4;
		public ulong start_day;
		public ulong end_day;
		public ulong delay_day;
		public string url;
		public string url_img;
		public string bonus_url;
		public string bonus_url_img;

		public void Parse(object[] obj)
		{
			// A control row has fifteen fixed cells: 0 to 10 are numeric and 11 to 14 are UTF-8
			// texts. A shorter row throws IndexOutOfRangeException, and a text cell that is not a
			// byte array makes GetString throw ArgumentNullException.
			template_id = System.Convert.ToInt32(obj[0]);
			bonus_mode = System.Convert.ToInt32(obj[1]);
			is_event = System.Convert.ToInt32(obj[2]);
			gacha_lineup_0 = System.Convert.ToInt32(obj[3]);
			gacha_lineup_1 = System.Convert.ToInt32(obj[4]);
			gacha_lineup_2 = System.Convert.ToInt32(obj[5]);
			gacha_lineup_3 = System.Convert.ToInt32(obj[6]);
			gacha_lineup_4 = System.Convert.ToInt32(obj[7]);
			start_day = System.Convert.ToUInt64(obj[8]);
			end_day = System.Convert.ToUInt64(obj[9]);
			delay_day = System.Convert.ToUInt64(obj[10]);
			url = System.Text.Encoding.UTF8.GetString(obj[11] as byte[]);
			url_img = System.Text.Encoding.UTF8.GetString(obj[12] as byte[]);
			bonus_url = System.Text.Encoding.UTF8.GetString(obj[13] as byte[]);
			bonus_url_img = System.Text.Encoding.UTF8.GetString(obj[14] as byte[]);
		}

		/// <summary>
		/// These properties only return fields; bonus_mode and is_event are not exposed through
		/// them.
		/// </summary>
		public int TemplateID { get { return template_id; } }
		public int GachaLineup_0 { get { return gacha_lineup_0; } }
		public int GachaLineup_1 { get { return gacha_lineup_1; } }
		public int GachaLineup_2 { get { return gacha_lineup_2; } }
		public int GachaLineup_3 { get { return gacha_lineup_3; } }
		public int GachaLineup_4 { get { return gacha_lineup_4; } }
		public ulong StartDay { get { return start_day; } }
		public ulong EndDay { get { return end_day; } }
		public ulong DelayDay { get { return delay_day; } }
		public string URL { get { return url; } }
		public string URLImg { get { return url_img; } }
		public string BonusURL { get { return bonus_url; } }
		public string BonusURLImg { get { return bonus_url_img; } }
	}

	/// <summary>ランキング報酬(順位帯ごとの報酬)</summary>
	public class Tm_ranking_bonus : IMsgPack
	{
		public Tm_ranking_bonus_list[] items;

		public void Parse(object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_ranking_bonus_list>(obj);
		}
	}

	public class Tm_ranking_bonus_list : IMsgPack
	{
		public int template_id;		// Tm_rank_bonus_list_control_list.template_id
		public int bonus_mode;		// PELDETRO.RankBonus.Mode
		public int is_event;		// 1:イベントランキング 0:通常ランキング
		public int start_rank;
		public int end_rank;
		public ulong[] prize_id;	// 報酬のテンプレートID(列の残りは [prize_id, prize_count] の並び)
		public int[] prize_count;

		public void Parse(object[] obj)
		{
			template_id = System.Convert.ToInt32(obj[0]);
			bonus_mode = System.Convert.ToInt32(obj[1]);
			is_event = System.Convert.ToInt32(obj[2]);
			start_rank = System.Convert.ToInt32(obj[3]);
			end_rank = System.Convert.ToInt32(obj[4]);
			// The prize count comes from the tail. A 9-cell row gives (9 - 5) / 2 = 2 pairs, at
			// cells 5-6 and 7-8. A 10-cell row also gives 2, because integer division drops its
			// last cell. A 5-cell row gives 0 and empty arrays, not null. A row under 5 cells
			// throws at obj[4] before this line.
			int num = (obj.Length - 5) / 2;
			// prize_id and prize_count are parallel: index i of each comes from the same pair.
			prize_id = new ulong[num];
			prize_count = new int[num];
			for (int i = 0; i < num; i++) {
				prize_id[i] = System.Convert.ToUInt64(obj[5 + i * 2]);
				prize_count[i] = System.Convert.ToInt32(obj[6 + i * 2]);
			}
		}
	}
}
