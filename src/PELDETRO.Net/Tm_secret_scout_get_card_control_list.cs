/*
 * Decodes a table of secret-scout configuration rows, one per template id. Each row is read
 * strictly by position from a 49-entry array. Positions 0 to 8 hold the header: id, disable flag,
 * table type, probability, the three team-level bracket values, and the cost type and amount.
 * Positions 9 to 20 hold the expert skill-rank and duplication values, and 21 to 32 hold the same
 * layout for the normal set. Positions 33 to 42 hold the rarity and rarity-duplication values, 43
 * and 44 two flags, 45 to 47 three URLs, and 48 a display count. The container only hands the raw
 * array to MsgPackHelper.ParseArrayList.
 */
using System;
using System.Text;

namespace PELDETRO.Net
{
	/// <summary>
	/// Wraps the whole table. Parse replaces items each time it is called.
	/// </summary>
	public class Tm_secret_scout_get_card_control : IMsgPack
	{
		public Tm_secret_scout_get_card_control_list[] items;
	
		public Tm_secret_scout_get_card_control()
		{
		}
		
		public void Parse(object[] obj)
		{
			items=MsgPackHelper.ParseArrayList<Tm_secret_scout_get_card_control_list>(obj);
		}
	}
	
	public class Tm_secret_scout_get_card_control_list : IMsgPack
	{
		//  秘密調査テンプレートID
		public int secret_scout_template_id;
		//  使用しない機能かどうか
		public int is_impossible;
		//  テーブルタイプ
		public int table_type;
		//  プレイヤー獲得確率
		public int probability;
		//  プレイヤー獲得時、チームレベルが50以下の場合で使用
		public int team_lv_max_50;
		//  プレイヤー獲得時、チームレベルが100以下の場合で使用
		public int team_lv_max_100;
		//  プレイヤー獲得時、チームレベルが9999以下の場合で使用
		public int team_lv_max_9999;
		/// <summary>
		/// Read from position 7, directly before use_value at position 8.
		/// </summary>
		public int use_value_type;
		
		//  ガチャ秘密調査コイン数
		public int use_value;
		//  Dスキル持ちプレイヤー獲得確率
		public int expert_get_skill_rank_d;
		//  Cスキル持ちプレイヤー獲得確率
		public int expert_get_skill_rank_c;
		//  Bスキル持ちプレイヤー獲得確率
		public int expert_get_skill_rank_b;
		//  Aスキル持ちプレイヤー獲得確率
		public int expert_get_skill_rank_a;
		//  Sスキル持ちプレイヤー獲得確率
		public int expert_get_skill_rank_s;
		//  SSスキル持ちプレイヤー獲得確率
		public int expert_get_skill_rank_ss;
		//  Dスキル獲得済み場合のプレイヤー獲得確率
		public int expert_duplication_skill_d;
		//  Cスキル獲得済み場合のプレイヤー獲得確率
		public int expert_duplication_skill_c;
		//  Bスキル獲得済み場合のプレイヤー獲得確率
		public int expert_duplication_skill_b;
		//  Aスキル獲得済み場合のプレイヤー獲得確率
		public int expert_duplication_skill_a;
		//  Sスキル獲得済み場合のプレイヤー獲得確率
		public int expert_duplication_skill_s;
		//  SSスキル獲得済み場合のプレイヤー獲得確率
		public int expert_duplication_skill_ss;
		//  Dスキル持ちプレイヤー獲得確率
		public int get_skill_rank_d;
		//  Cスキル持ちプレイヤー獲得確率
		public int get_skill_rank_c;
		//  Bスキル持ちプレイヤー獲得確率
		public int get_skill_rank_b;
		//  Aスキル持ちプレイヤー獲得確率
		public int get_skill_rank_a;
		//  Sスキル持ちプレイヤー獲得確率
		public int get_skill_rank_s;
		//  SSスキル持ちプレイヤー獲得確率
		public int get_skill_rank_ss;
		//  Dスキル獲得済み場合のプレイヤー獲得確率
		public int duplication_skill_d;
		//  Cスキル獲得済み場合のプレイヤー獲得確率
		public int duplication_skill_c;
		//  Bスキル獲得済み場合のプレイヤー獲得確率
		public int duplication_skill_b;
		//  Aスキル獲得済み場合のプレイヤー獲得確率
		public int duplication_skill_a;
		//  Sスキル獲得済み場合のプレイヤー獲得確率
		public int duplication_skill_s;
		//  SSスキル獲得済み場合のプレイヤー獲得確率
		public int duplication_skill_ss;
		//  Nレアリティ持ちプレイヤー獲得確率
		public int get_rarity_n;
		//  Rレアリティ持ちプレイヤー獲得確率
		public int get_rarity_r;
		//  Gレアリティ持ちプレイヤー獲得確率
		public int get_rarity_g;
		//  Sレアリティ持ちプレイヤー獲得確率
		public int get_rarity_s;
		//  SSレアリティ持ちプレイヤー獲得確率
		public int get_rarity_ss;
		//  Nレアリティ獲得済み場合のプレイヤー獲得確率
		public int duplication_n;
		//  Rレアリティ獲得済み場合のプレイヤー獲得確率
		public int duplication_r;
		//  Gレアリティ獲得済み場合のプレイヤー獲得確率
		public int duplication_g;
		//  Sレアリティ獲得済み場合のプレイヤー獲得確率
		public int duplication_s;
		//  SSレアリティ獲得済み場合のプレイヤー獲得確率
		public int duplication_ss;
		//  拡散フラグ
		public int diffsion_flag;
		//  秘密調査タイプ
		public int scout_type;
		//  上位報酬URL
		public string top_file_url;
		//  SSスキルアイコンURL
		public string top_skill_icon_url;
		//  アイコンURL
		public string icon_url;
		//  SSカード表示回数
		public int rarity_display;
		
		public Tm_secret_scout_get_card_control_list()
		{
		}
		
		/// <summary>
		/// The mapping is purely positional. Inserting or moving a field shifts every later index,
		/// and an array shorter than 49 entries throws IndexOutOfRangeException. Numeric values
		/// outside the int range make Convert.ToInt32 throw OverflowException.
		/// </summary>
		public void Parse(object[] obj)
		{
			secret_scout_template_id = System.Convert.ToInt32 (obj [0]);
			is_impossible = System.Convert.ToInt32 (obj [1]);
			table_type = System.Convert.ToInt32 (obj [2]);
			probability = System.Convert.ToInt32 (obj [3]);
			team_lv_max_50 = System.Convert.ToInt32 (obj [4]);
			team_lv_max_100 = System.Convert.ToInt32 (obj [5]);
			team_lv_max_9999 = System.Convert.ToInt32 (obj [6]);
			use_value_type = System.Convert.ToInt32 (obj [7]);
			use_value = System.Convert.ToInt32 (obj [8]);
			// The expert block takes positions 9 to 20: six skill-rank values in D, C, B, A, S, SS
			// order, then six duplication values in the same order.
			expert_get_skill_rank_d = System.Convert.ToInt32 (obj [9]);
			expert_get_skill_rank_c = System.Convert.ToInt32 (obj [10]);
			expert_get_skill_rank_b = System.Convert.ToInt32 (obj [11]);
			expert_get_skill_rank_a = System.Convert.ToInt32 (obj [12]);
			expert_get_skill_rank_s = System.Convert.ToInt32 (obj [13]);
			expert_get_skill_rank_ss = System.Convert.ToInt32 (obj [14]);
			expert_duplication_skill_d = System.Convert.ToInt32 (obj [15]);
			expert_duplication_skill_c = System.Convert.ToInt32 (obj [16]);
			expert_duplication_skill_b = System.Convert.ToInt32 (obj [17]);
			expert_duplication_skill_a = System.Convert.ToInt32 (obj [18]);
			expert_duplication_skill_s = System.Convert.ToInt32 (obj [19]);
			expert_duplication_skill_ss = System.Convert.ToInt32 (obj [20]);
			// The normal block takes positions 21 to 32 and keeps the expert block's order, so
			// columns added to one block must be mirrored in the other.
			get_skill_rank_d = System.Convert.ToInt32 (obj [21]);
			get_skill_rank_c = System.Convert.ToInt32 (obj [22]);
			get_skill_rank_b = System.Convert.ToInt32 (obj [23]);
			get_skill_rank_a = System.Convert.ToInt32 (obj [24]);
			get_skill_rank_s = System.Convert.ToInt32 (obj [25]);
			get_skill_rank_ss = System.Convert.ToInt32 (obj [26]);
			duplication_skill_d = System.Convert.ToInt32 (obj [27]);
			duplication_skill_c = System.Convert.ToInt32 (obj [28]);
			duplication_skill_b = System.Convert.ToInt32 (obj [29]);
			duplication_skill_a = System.Convert.ToInt32 (obj [30]);
			duplication_skill_s = System.Convert.ToInt32 (obj [31]);
			duplication_skill_ss = System.Convert.ToInt32 (obj [32]);
			// Positions 33 to 37 hold the rarity values in N, R, G, S, SS order, and 38 to 42 the
			// duplication values in the same order.
			get_rarity_n = System.Convert.ToInt32 (obj [33]);
			get_rarity_r = System.Convert.ToInt32 (obj [34]);
			get_rarity_g = System.Convert.ToInt32 (obj [35]);
			get_rarity_s = System.Convert.ToInt32 (obj [36]);
			get_rarity_ss = System.Convert.ToInt32 (obj [37]);
			duplication_n = System.Convert.ToInt32 (obj [38]);
			duplication_r = System.Convert.ToInt32 (obj [39]);
			duplication_g = System.Convert.ToInt32 (obj [40]);
			duplication_s = System.Convert.ToInt32 (obj [41]);
			duplication_ss = System.Convert.ToInt32 (obj [42]);
			diffsion_flag = System.Convert.ToInt32 (obj [43]);
			scout_type = System.Convert.ToInt32 (obj [44]);
			// The three URLs are the only string fields. They arrive as raw UTF-8 byte arrays
			// rather than strings.
			top_file_url = Encoding.UTF8.GetString (obj [45] as byte[]);
			top_skill_icon_url = Encoding.UTF8.GetString (obj [46] as byte[]);
			icon_url = Encoding.UTF8.GetString (obj [47] as byte[]);
			// Position 48 is the last one read and sets the minimum row length of 49.
			rarity_display = System.Convert.ToInt32 (obj [48]);
		}
	}
}
