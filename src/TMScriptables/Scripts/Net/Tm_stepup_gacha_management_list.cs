/*
 * Decodes one step-up gacha management row from a 28-element positional array. Read-only
 * properties expose its availability fields for IValiditySettings. Parse must run before the
 * properties are read, since they return the fields exactly as stored.
 */
using System;

namespace PELDETRO.Net{
	/// <summary>
	/// Only getters carry the interface, so writing the public fields directly changes what the
	/// properties report.
	/// </summary>
	public class Tm_stepup_gacha_management_list : IMsgPack, IValiditySettings {
		public int gacha_template_id;
		public int is_impossible;
		public int gacha_special_table_type;
		public int gacha_type;
		public int stepup_count;
		/// <summary>
		/// group_players_* and stock_players_* each hold seven per-rarity values in the order n, r,
		/// g, s, ss, us, le, at indexes 5 to 11 and 12 to 18.
		/// </summary>
		public int group_players_n;
		public int group_players_r;
		public int group_players_g;
		public int group_players_s;
		public int group_players_ss;
		public int group_players_us;
		public int group_players_le;
		public int stock_players_n;
		public int stock_players_r;
		public int stock_players_g;
		public int stock_players_s;
		public int stock_players_ss;
		public int stock_players_us;
		public int stock_players_le;
		/// <summary>
		/// The day and time bounds go through Convert.ToUInt64, which throws OverflowException on a
		/// negative value.
		/// </summary>
		public ulong start_day;
		public ulong end_day;
		public ulong start_time;
		public ulong end_time;
		public int view_priority;
		public int limited_gacha_count;
		public int of_the_week;
		public int level_min;
		public int level_max;
		
		/// <summary>
		/// Positions are fixed: obj must hold at least 28 elements in this order, or an
		/// IndexOutOfRangeException is thrown after the earlier fields are set.
		/// </summary>
		public void Parse(object[] obj){
			this.gacha_template_id = System.Convert.ToInt32(obj[0]);
			this.is_impossible = System.Convert.ToInt32(obj[1]);
			this.gacha_special_table_type = System.Convert.ToInt32(obj[2]);
			this.gacha_type = System.Convert.ToInt32(obj[3]);
			this.stepup_count = System.Convert.ToInt32(obj[4]);
			this.group_players_n = System.Convert.ToInt32(obj[5]);
			this.group_players_r = System.Convert.ToInt32(obj[6]);
			this.group_players_g = System.Convert.ToInt32(obj[7]);
			this.group_players_s = System.Convert.ToInt32(obj[8]);
			this.group_players_ss = System.Convert.ToInt32(obj[9]);
			this.group_players_us = System.Convert.ToInt32(obj[10]);
			this.group_players_le = System.Convert.ToInt32(obj[11]);
			this.stock_players_n = System.Convert.ToInt32(obj[12]);
			this.stock_players_r = System.Convert.ToInt32(obj[13]);
			this.stock_players_g = System.Convert.ToInt32(obj[14]);
			this.stock_players_s = System.Convert.ToInt32(obj[15]);
			this.stock_players_ss = System.Convert.ToInt32(obj[16]);
			this.stock_players_us = System.Convert.ToInt32(obj[17]);
			this.stock_players_le = System.Convert.ToInt32(obj[18]);
			this.start_day = System.Convert.ToUInt64(obj[19]);
			this.end_day = System.Convert.ToUInt64(obj[20]);
			this.start_time = System.Convert.ToUInt64(obj[21]);
			this.end_time = System.Convert.ToUInt64(obj[22]);
			this.view_priority = System.Convert.ToInt32(obj[23]);
			this.limited_gacha_count = System.Convert.ToInt32(obj[24]);
			this.of_the_week = System.Convert.ToInt32(obj[25]);
			this.level_min = System.Convert.ToInt32(obj[26]);
			this.level_max = System.Convert.ToInt32(obj[27]);
		}

	    public int IsImpossible
	    {
	        get { return is_impossible; }
	    }

	    public ulong StartDay
	    {
	        get { return start_day; }
	    }

	    public ulong EndDay
	    {
	        get { return end_day; }
	    }

	    public ulong StartTime
	    {
	        get { return start_time; }
	    }

	    public ulong EndTime
	    {
	        get { return end_time; }
	    }

	    public int OfTheWeek {
			get { return of_the_week; }
		}

		/// <summary>
		/// MinLevel and MaxLevel expose level_min and level_max under the interface's names, with
		/// the values unchanged.
		/// </summary>
		public int MinLevel
		{
		    get { return level_min; }
		}

		public int MaxLevel
		{
		    get { return level_max; }
		}
	}
}
