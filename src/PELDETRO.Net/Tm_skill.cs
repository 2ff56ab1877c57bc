/*
 * Decodes the skill table, in which each row carries header settings and 26 numeric parameters,
 * each with its own upper limit. Rows are read by position from a 62-entry array. The container
 * only passes the raw array to MsgPackHelper.ParseArrayList to fill items, and every field is
 * converted with Convert.ToInt32.
 */
using UnityEngine;

namespace PELDETRO.Net
{
	public class Tm_skill : IMsgPack
	{
		/// <summary>
		/// Holds one entry per decoded skill row, in the order the rows arrive.
		/// </summary>
		public Tm_skill_list[] items;

		public Tm_skill()
		{
		}

		public void Parse(object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_skill_list>(obj);
		}
	}
	
	public class Tm_skill_list : IMsgPack
	{
		//	技テンプレートID
		public int skill_id;
		//	使用しない機能かどうか
		public int is_impossible;
		//	一覧画面での一番上に持ってくる優先度（高い方が上になる）
		public int view_priority;
		//	ランクの指定
		public int rank;
		//	技の発動タイプ
		public int category;
		//	技の種類
		public int type;
		//	開始時の技のスキルレベル
		public int lv;
		//	技の成長上限
		public int lv_max;
		//	開始時の技の努力ポイント
		public int cooperation;
		//	技の努力ポイント上限
		public int cooperation_max;
		//	技のパラメーター
		public int value_00;
		/// <summary>
		/// value_01 to value_25 continue the parameter series begun by value_00, and each pairs
		/// with the limit field carrying the same number.
		/// </summary>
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
		//	技の上限
		public int value_00_max;
		/// <summary>
		/// value_01_max to value_25_max are the limits for the parameters with the same number.
		/// </summary>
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

		public Tm_skill_list()
		{
		}

		/// <summary>
		/// Positions 0 to 9 fill the header, 10 to 35 fill value_00 to value_25, and 36 to 61 fill
		/// the matching limits. Parameter NN is therefore read from position 10+NN and its limit
		/// from position 36+NN; for example, value_07 comes from 17 and value_07_max from 43. An
		/// array shorter than 62 entries throws IndexOutOfRangeException.
		/// </summary>
		public void Parse(object[] obj)
		{
			skill_id = System.Convert.ToInt32 (obj [0]);
			is_impossible = System.Convert.ToInt32 (obj [1]);
			view_priority = System.Convert.ToInt32 (obj [2]);
			rank = System.Convert.ToInt32 (obj [3]);
			category = System.Convert.ToInt32 (obj [4]);
			type = System.Convert.ToInt32 (obj [5]);
			lv = System.Convert.ToInt32 (obj [6]);
			lv_max = System.Convert.ToInt32 (obj [7]);
			cooperation = System.Convert.ToInt32 (obj [8]);
			cooperation_max = System.Convert.ToInt32 (obj [9]);
			// The first parameter sits directly after cooperation_max, so adding a header field
			// shifts all 52 parameter and limit positions.
			value_00 = System.Convert.ToInt32 (obj [10]);
			value_01 = System.Convert.ToInt32 (obj [11]);
			value_02 = System.Convert.ToInt32 (obj [12]);
			value_03 = System.Convert.ToInt32 (obj [13]);
			value_04 = System.Convert.ToInt32 (obj [14]);
			value_05 = System.Convert.ToInt32 (obj [15]);
			value_06 = System.Convert.ToInt32 (obj [16]);
			value_07 = System.Convert.ToInt32 (obj [17]);
			value_08 = System.Convert.ToInt32 (obj [18]);
			value_09 = System.Convert.ToInt32 (obj [19]);
			value_10 = System.Convert.ToInt32 (obj [20]);
			value_11 = System.Convert.ToInt32 (obj [21]);
			value_12 = System.Convert.ToInt32 (obj [22]);
			value_13 = System.Convert.ToInt32 (obj [23]);
			value_14 = System.Convert.ToInt32 (obj [24]);
			value_15 = System.Convert.ToInt32 (obj [25]);
			value_16 = System.Convert.ToInt32 (obj [26]);
			value_17 = System.Convert.ToInt32 (obj [27]);
			value_18 = System.Convert.ToInt32 (obj [28]);
			value_19 = System.Convert.ToInt32 (obj [29]);
			value_20 = System.Convert.ToInt32 (obj [30]);
			value_21 = System.Convert.ToInt32 (obj [31]);
			value_22 = System.Convert.ToInt32 (obj [32]);
			value_23 = System.Convert.ToInt32 (obj [33]);
			value_24 = System.Convert.ToInt32 (obj [34]);
			value_25 = System.Convert.ToInt32 (obj [35]);
			// The limits start at 36, which is 10 plus the 26 parameters before them, keeping each
			// limit exactly 26 positions after its parameter.
			value_00_max = System.Convert.ToInt32 (obj [36]);
			value_01_max = System.Convert.ToInt32 (obj [37]);
			value_02_max = System.Convert.ToInt32 (obj [38]);
			value_03_max = System.Convert.ToInt32 (obj [39]);
			value_04_max = System.Convert.ToInt32 (obj [40]);
			value_05_max = System.Convert.ToInt32 (obj [41]);
			value_06_max = System.Convert.ToInt32 (obj [42]);
			value_07_max = System.Convert.ToInt32 (obj [43]);
			value_08_max = System.Convert.ToInt32 (obj [44]);
			value_09_max = System.Convert.ToInt32 (obj [45]);
			value_10_max = System.Convert.ToInt32 (obj [46]);
			value_11_max = System.Convert.ToInt32 (obj [47]);
			value_12_max = System.Convert.ToInt32 (obj [48]);
			value_13_max = System.Convert.ToInt32 (obj [49]);
			value_14_max = System.Convert.ToInt32 (obj [50]);
			value_15_max = System.Convert.ToInt32 (obj [51]);
			value_16_max = System.Convert.ToInt32 (obj [52]);
			value_17_max = System.Convert.ToInt32 (obj [53]);
			value_18_max = System.Convert.ToInt32 (obj [54]);
			value_19_max = System.Convert.ToInt32 (obj [55]);
			value_20_max = System.Convert.ToInt32 (obj [56]);
			value_21_max = System.Convert.ToInt32 (obj [57]);
			value_22_max = System.Convert.ToInt32 (obj [58]);
			value_23_max = System.Convert.ToInt32 (obj [59]);
			value_24_max = System.Convert.ToInt32 (obj [60]);
			value_25_max = System.Convert.ToInt32 (obj [61]);
		}
	}
}
