/*
 * Parses the player-card master tables: core player data, names, season names, record ids, level
 * growth requirements, album entries and teams. Each wrapper passes its MessagePack object array
 * to MsgPackHelper.ParseArrayList and keeps the rows in items. Each row class copies columns by
 * fixed index, using System.Convert for numbers and UTF-8 decoding for byte-array strings. The
 * core player row is the widest, with 106 columns: 28 descriptive columns followed by three
 * parallel blocks of 26 stat values.
 */
namespace PELDETRO.Net
{
	/// <summary>選手マスター</summary>
	public class Tm_players : IMsgPack
	{
		public Tm_players_list[] items;

		public void Parse(object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_players_list>(obj);
		}
	}

	public class Tm_players_list : IMsgPack
	{
		/// <summary>
		/// Template ids, including evolution_players_template_id, are unsigned 64-bit, the same
		/// type used for players_template_id in the gacha lineup and mission card rows.
		/// </summary>
		public ulong players_template_id;
		public int is_impossible;
		public int personal_id;
		public string img_id;
		public int players_year;
		public int season_id;
		public int season_ver;
		/// <summary>
		/// Flags such as is_impossible and is_retire stay raw ints; this class has no bool wrappers
		/// for them.
		/// </summary>
		public int is_retire;
		public int pb_team_id;
		public string players_number;
		public int rarity;
		public int max_rarity;
		public ulong evolution_players_template_id;
		public int main_position;
		public int proper;
		public int throw_hand;
		public int batter_box;
		public int hometown;
		public int birth_year;
		public int birth_month;
		public int birth_day;
		public int ball_speed;
		public int record_id;
		public int cost;
		public int growthth;
		public int cooperation;
		public int lv_max;
		public int lv_max_evolution;
		/// <summary>
		/// value_00 to value_25 form the base block; value_NN sits at column 28 + NN, so value_10
		/// is read from column 38.
		/// </summary>
		public int value_00;
		public int value_01;
		public int value_02;
		public int value_03;
		public int value_04;
		public int value_05;
		public int value_06;
		public int value_07;
		public int value_08;
		public int value_09;
		public int value_10;
		public int value_11;
		public int value_12;
		public int value_13;
		public int value_14;
		public int value_15;
		public int value_16;
		public int value_17;
		public int value_18;
		public int value_19;
		public int value_20;
		public int value_21;
		public int value_22;
		public int value_23;
		public int value_24;
		public int value_25;
		/// <summary>
		/// The _max block repeats the same 26 slots at column 54 + NN, so value_10_max is read from
		/// column 64.
		/// </summary>
		public int value_00_max;
		public int value_01_max;
		public int value_02_max;
		public int value_03_max;
		public int value_04_max;
		public int value_05_max;
		public int value_06_max;
		public int value_07_max;
		public int value_08_max;
		public int value_09_max;
		public int value_10_max;
		public int value_11_max;
		public int value_12_max;
		public int value_13_max;
		public int value_14_max;
		public int value_15_max;
		public int value_16_max;
		public int value_17_max;
		public int value_18_max;
		public int value_19_max;
		public int value_20_max;
		public int value_21_max;
		public int value_22_max;
		public int value_23_max;
		public int value_24_max;
		public int value_25_max;
		/// <summary>
		/// The _max_evolution block starts at column 80, so value_25_max_evolution, at 80 + 25 =
		/// 105, is the last column.
		/// </summary>
		public int value_00_max_evolution;
		public int value_01_max_evolution;
		public int value_02_max_evolution;
		public int value_03_max_evolution;
		public int value_04_max_evolution;
		public int value_05_max_evolution;
		public int value_06_max_evolution;
		public int value_07_max_evolution;
		public int value_08_max_evolution;
		public int value_09_max_evolution;
		public int value_10_max_evolution;
		public int value_11_max_evolution;
		public int value_12_max_evolution;
		public int value_13_max_evolution;
		public int value_14_max_evolution;
		public int value_15_max_evolution;
		public int value_16_max_evolution;
		public int value_17_max_evolution;
		public int value_18_max_evolution;
		public int value_19_max_evolution;
		public int value_20_max_evolution;
		public int value_21_max_evolution;
		public int value_22_max_evolution;
		public int value_23_max_evolution;
		public int value_24_max_evolution;
		public int value_25_max_evolution;

		/// <summary>
		/// Reads columns 0 to 105 in order, so obj needs at least 106 entries. A shorter array
		/// throws IndexOutOfRangeException partway through, leaving the fields before the failing
		/// index already set.
		/// </summary>
		public void Parse(object[] obj)
		{
			players_template_id = System.Convert.ToUInt64(obj[0]);
			is_impossible = System.Convert.ToInt32(obj[1]);
			personal_id = System.Convert.ToInt32(obj[2]);
			// img_id and players_number are strings decoded from UTF-8 bytes, not numbers, so text
			// such as a leading zero in the uniform number is kept as stored.
			img_id = System.Text.Encoding.UTF8.GetString(obj[3] as byte[]);
			players_year = System.Convert.ToInt32(obj[4]);
			season_id = System.Convert.ToInt32(obj[5]);
			season_ver = System.Convert.ToInt32(obj[6]);
			is_retire = System.Convert.ToInt32(obj[7]);
			pb_team_id = System.Convert.ToInt32(obj[8]);
			players_number = System.Text.Encoding.UTF8.GetString(obj[9] as byte[]);
			// rarity and max_rarity are read as plain ints; nothing here ties them to the
			// CardRarityRaw values used by the gacha rate lookup.
			rarity = System.Convert.ToInt32(obj[10]);
			max_rarity = System.Convert.ToInt32(obj[11]);
			// Read as unsigned, so a negative cell here makes Convert.ToUInt64 throw
			// OverflowException.
			evolution_players_template_id = System.Convert.ToUInt64(obj[12]);
			main_position = System.Convert.ToInt32(obj[13]);
			proper = System.Convert.ToInt32(obj[14]);
			throw_hand = System.Convert.ToInt32(obj[15]);
			batter_box = System.Convert.ToInt32(obj[16]);
			hometown = System.Convert.ToInt32(obj[17]);
			// Birth year, month and day are three separate ints; no date is built or checked here.
			birth_year = System.Convert.ToInt32(obj[18]);
			birth_month = System.Convert.ToInt32(obj[19]);
			birth_day = System.Convert.ToInt32(obj[20]);
			ball_speed = System.Convert.ToInt32(obj[21]);
			record_id = System.Convert.ToInt32(obj[22]);
			cost = System.Convert.ToInt32(obj[23]);
			growthth = System.Convert.ToInt32(obj[24]);
			cooperation = System.Convert.ToInt32(obj[25]);
			// Two level caps are read, lv_max and then lv_max_evolution, each a plain int with no
			// check that the second is not below the first.
			lv_max = System.Convert.ToInt32(obj[26]);
			lv_max_evolution = System.Convert.ToInt32(obj[27]);
			// Adding a slot to any stat block would shift every later column index, so the field
			// list and all three assignment blocks must change together.
			value_00 = System.Convert.ToInt32(obj[28]);
			value_01 = System.Convert.ToInt32(obj[29]);
			value_02 = System.Convert.ToInt32(obj[30]);
			value_03 = System.Convert.ToInt32(obj[31]);
			value_04 = System.Convert.ToInt32(obj[32]);
			value_05 = System.Convert.ToInt32(obj[33]);
			value_06 = System.Convert.ToInt32(obj[34]);
			value_07 = System.Convert.ToInt32(obj[35]);
			value_08 = System.Convert.ToInt32(obj[36]);
			value_09 = System.Convert.ToInt32(obj[37]);
			value_10 = System.Convert.ToInt32(obj[38]);
			value_11 = System.Convert.ToInt32(obj[39]);
			value_12 = System.Convert.ToInt32(obj[40]);
			value_13 = System.Convert.ToInt32(obj[41]);
			value_14 = System.Convert.ToInt32(obj[42]);
			value_15 = System.Convert.ToInt32(obj[43]);
			value_16 = System.Convert.ToInt32(obj[44]);
			value_17 = System.Convert.ToInt32(obj[45]);
			value_18 = System.Convert.ToInt32(obj[46]);
			value_19 = System.Convert.ToInt32(obj[47]);
			value_20 = System.Convert.ToInt32(obj[48]);
			value_21 = System.Convert.ToInt32(obj[49]);
			value_22 = System.Convert.ToInt32(obj[50]);
			value_23 = System.Convert.ToInt32(obj[51]);
			value_24 = System.Convert.ToInt32(obj[52]);
			value_25 = System.Convert.ToInt32(obj[53]);
			// First _max column: 54 = 28 + 26, right after value_25 at column 53.
			value_00_max = System.Convert.ToInt32(obj[54]);
			value_01_max = System.Convert.ToInt32(obj[55]);
			value_02_max = System.Convert.ToInt32(obj[56]);
			value_03_max = System.Convert.ToInt32(obj[57]);
			value_04_max = System.Convert.ToInt32(obj[58]);
			value_05_max = System.Convert.ToInt32(obj[59]);
			value_06_max = System.Convert.ToInt32(obj[60]);
			value_07_max = System.Convert.ToInt32(obj[61]);
			value_08_max = System.Convert.ToInt32(obj[62]);
			value_09_max = System.Convert.ToInt32(obj[63]);
			value_10_max = System.Convert.ToInt32(obj[64]);
			value_11_max = System.Convert.ToInt32(obj[65]);
			value_12_max = System.Convert.ToInt32(obj[66]);
			value_13_max = System.Convert.ToInt32(obj[67]);
			value_14_max = System.Convert.ToInt32(obj[68]);
			value_15_max = System.Convert.ToInt32(obj[69]);
			value_16_max = System.Convert.ToInt32(obj[70]);
			value_17_max = System.Convert.ToInt32(obj[71]);
			value_18_max = System.Convert.ToInt32(obj[72]);
			value_19_max = System.Convert.ToInt32(obj[73]);
			value_20_max = System.Convert.ToInt32(obj[74]);
			value_21_max = System.Convert.ToInt32(obj[75]);
			value_22_max = System.Convert.ToInt32(obj[76]);
			value_23_max = System.Convert.ToInt32(obj[77]);
			value_24_max = System.Convert.ToInt32(obj[78]);
			value_25_max = System.Convert.ToInt32(obj[79]);
			// First _max_evolution column: 80 = 54 + 26.
			value_00_max_evolution = System.Convert.ToInt32(obj[80]);
			value_01_max_evolution = System.Convert.ToInt32(obj[81]);
			value_02_max_evolution = System.Convert.ToInt32(obj[82]);
			value_03_max_evolution = System.Convert.ToInt32(obj[83]);
			value_04_max_evolution = System.Convert.ToInt32(obj[84]);
			value_05_max_evolution = System.Convert.ToInt32(obj[85]);
			value_06_max_evolution = System.Convert.ToInt32(obj[86]);
			value_07_max_evolution = System.Convert.ToInt32(obj[87]);
			value_08_max_evolution = System.Convert.ToInt32(obj[88]);
			value_09_max_evolution = System.Convert.ToInt32(obj[89]);
			value_10_max_evolution = System.Convert.ToInt32(obj[90]);
			value_11_max_evolution = System.Convert.ToInt32(obj[91]);
			value_12_max_evolution = System.Convert.ToInt32(obj[92]);
			value_13_max_evolution = System.Convert.ToInt32(obj[93]);
			value_14_max_evolution = System.Convert.ToInt32(obj[94]);
			value_15_max_evolution = System.Convert.ToInt32(obj[95]);
			value_16_max_evolution = System.Convert.ToInt32(obj[96]);
			value_17_max_evolution = System.Convert.ToInt32(obj[97]);
			value_18_max_evolution = System.Convert.ToInt32(obj[98]);
			value_19_max_evolution = System.Convert.ToInt32(obj[99]);
			value_20_max_evolution = System.Convert.ToInt32(obj[100]);
			value_21_max_evolution = System.Convert.ToInt32(obj[101]);
			value_22_max_evolution = System.Convert.ToInt32(obj[102]);
			value_23_max_evolution = System.Convert.ToInt32(obj[103]);
			value_24_max_evolution = System.Convert.ToInt32(obj[104]);
			value_25_max_evolution = System.Convert.ToInt32(obj[105]);
		}
	}

	/// <summary>選手名</summary>
	public class Tm_players_name : IMsgPack
	{
		public Tm_players_name_list[] items;

		public void Parse(object[] obj)
		{
			// items holds exactly what ParseArrayList returns; no sorting or keying by template id
			// happens here.
			items = MsgPackHelper.ParseArrayList<Tm_players_name_list>(obj);
		}
	}

	public class Tm_players_name_list : IMsgPack
	{
		/// <summary>
		/// Keyed by an unsigned template id of the same type as
		/// Tm_players_list.players_template_id; this class holds no reference to player rows.
		/// </summary>
		public ulong players_template_id;
		public string first_name;
		public string second_name;
		public string furigana;
		public string alphabet_name;

		/// <summary>
		/// Four UTF-8 strings follow the id: first name, second name, reading and alphabet form.
		/// Each one needs a byte-array cell.
		/// </summary>
		public void Parse(object[] obj)
		{
			players_template_id = System.Convert.ToUInt64(obj[0]);
			first_name = System.Text.Encoding.UTF8.GetString(obj[1] as byte[]);
			second_name = System.Text.Encoding.UTF8.GetString(obj[2] as byte[]);
			furigana = System.Text.Encoding.UTF8.GetString(obj[3] as byte[]);
			alphabet_name = System.Text.Encoding.UTF8.GetString(obj[4] as byte[]);
		}
	}

	/// <summary>選手の年度(シーズン)名</summary>
	public class Tm_players_season : IMsgPack
	{
		public Tm_players_season_list[] items;

		public void Parse(object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_players_season_list>(obj);
		}
	}

	public class Tm_players_season_list : IMsgPack
	{
		public int season_id;
		public string season_name;
		public string season_katakana;

		/// <summary>
		/// The season id is an int, like season_id in the player and album rows, and its two names
		/// come from UTF-8 string columns.
		/// </summary>
		public void Parse(object[] obj)
		{
			season_id = System.Convert.ToInt32(obj[0]);
			season_name = System.Text.Encoding.UTF8.GetString(obj[1] as byte[]);
			season_katakana = System.Text.Encoding.UTF8.GetString(obj[2] as byte[]);
		}
	}

	/// <summary>選手の成績</summary>
	public class Tm_players_record : IMsgPack
	{
		public Tm_players_record_list[] items;

		public void Parse(object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_players_record_list>(obj);
		}
	}

	public class Tm_players_record_list : IMsgPack
	{
		/// <summary>
		/// Only the record id at index 0 is read; any further columns in the row are ignored.
		/// </summary>
		public int record_id;

		public void Parse(object[] obj)
		{
			record_id = System.Convert.ToInt32(obj[0]);
		}
	}

	/// <summary>レアリティ・レベルごとの選手の成長</summary>
	public class Tm_players_growth : IMsgPack
	{
		public Tm_players_growth_list[] items;

		public void Parse(object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_players_growth_list>(obj);
		}
	}

	public class Tm_players_growth_list : IMsgPack
	{
		/// <summary>
		/// Each row pairs a rarity and a level with required_exp. Lookups by both keys are left to
		/// callers, since no index is built here.
		/// </summary>
		public int rarity;
		public int lv;
		public int required_exp;

		public void Parse(object[] obj)
		{
			rarity = System.Convert.ToInt32(obj[0]);
			lv = System.Convert.ToInt32(obj[1]);
			required_exp = System.Convert.ToInt32(obj[2]);
		}
	}

	/// <summary>アルバムのカード</summary>
	public class Tm_players_album_card_list : IMsgPack
	{
		public Tm_players_album_card_list_list[] items;

		public void Parse(object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_players_album_card_list_list>(obj);
		}
	}

	public class Tm_players_album_card_list_list : IMsgPack
	{
		public ulong players_template_id;
		public int players_year;
		public int season_id;
		public int pb_team_id;

		/// <summary>
		/// Reads the template id as unsigned plus three int columns; a row with extra columns is
		/// accepted and the extras are ignored.
		/// </summary>
		public void Parse(object[] obj)
		{
			players_template_id = System.Convert.ToUInt64(obj[0]);
			players_year = System.Convert.ToInt32(obj[1]);
			season_id = System.Convert.ToInt32(obj[2]);
			pb_team_id = System.Convert.ToInt32(obj[3]);
		}
	}

	/// <summary>球団</summary>
	public class Tm_pb_team : IMsgPack
	{
		public Tm_pb_team_list[] items;

		public void Parse(object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_pb_team_list>(obj);
		}
	}

	public class Tm_pb_team_list : IMsgPack
	{
		/// <summary>
		/// pb_team_id is an int, like pb_team_id in the player, album and NPC team rows.
		/// </summary>
		public int pb_team_id;
		public int view_priority;
		public string pb_team_name;
		public string pb_team_short_name;

		/// <summary>
		/// view_priority is read between the id and the names at index 1, so the two names sit at
		/// indices 2 and 3.
		/// </summary>
		public void Parse(object[] obj)
		{
			pb_team_id = System.Convert.ToInt32(obj[0]);
			view_priority = System.Convert.ToInt32(obj[1]);
			pb_team_name = System.Text.Encoding.UTF8.GetString(obj[2] as byte[]);
			pb_team_short_name = System.Text.Encoding.UTF8.GetString(obj[3] as byte[]);
		}
	}
}
