/*
 * Decodes special-effect rows from an 18-entry positional array. Each row holds an id, a disable
 * flag, a start and an end value, thirteen integer effect values and a URL. The container passes
 * the raw array to MsgPackHelper.ParseArrayList to fill items.
 */
using System;
using System.Text;

namespace PELDETRO.Net
{
	public class Tm_special_effect_control : IMsgPack
	{
		public Tm_special_effect_control_list[] items;
		
		public Tm_special_effect_control()
		{
		}
		
		public void Parse(object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_special_effect_control_list>(obj);
		}
	}
	
	public class Tm_special_effect_control_list : IMsgPack
	{
		//  特殊演出ID
		public int special_effect_id;
		//  使用しない機能かどうか
		public int is_impossible;
		//  開始日時
		public ulong start_day;
		//  終了日時
		public ulong end_day;
		//  エフェクト指定値1
		public int effect_value_1;
		//  エフェクト指定値2
		public int effect_value_2;
		//  エフェクト指定値3
		public int effect_value_3;
		//  エフェクト指定値4
		public int effect_value_4;
		//  エフェクト指定値5
		public int effect_value_5;
		//  エフェクト指定値6
		public int effect_value_6;
		//  エフェクト指定値7
		public int effect_value_7;
		//  エフェクト指定値8
		public int effect_value_8;
		//  エフェクト指定値9
		public int effect_value_9;
		//  エフェクト指定値10
		public int effect_value_10;
		//  エフェクト指定値11
		public int effect_value_11;
		//  エフェクト指定値12
		public int effect_value_12;
		//  エフェクト指定値13
		public int effect_value_13;
		//  URL
		public string url;
		
		public Tm_special_effect_control_list()
		{
		}
		
		public void Parse(object[] obj)
		{
			special_effect_id = System.Convert.ToInt32 (obj [0]);
			is_impossible = System.Convert.ToInt32 (obj [1]);
			// The start and end values are converted with Convert.ToUInt64, unlike the int fields.
			// A negative source value throws OverflowException instead of being stored.
			start_day = System.Convert.ToUInt64 (obj [2]);
			end_day = System.Convert.ToUInt64 (obj [3]);
			// Effect value N is read from position N+3, so effect_value_1 comes from 4 and
			// effect_value_13 from 16.
			effect_value_1 = System.Convert.ToInt32 (obj [4]);
			effect_value_2 = System.Convert.ToInt32 (obj [5]);
			effect_value_3 = System.Convert.ToInt32 (obj [6]);
			effect_value_4 = System.Convert.ToInt32 (obj [7]);
			effect_value_5 = System.Convert.ToInt32 (obj [8]);
			effect_value_6 = System.Convert.ToInt32 (obj [9]);
			effect_value_7 = System.Convert.ToInt32 (obj [10]);
			effect_value_8 = System.Convert.ToInt32 (obj [11]);
			effect_value_9 = System.Convert.ToInt32 (obj [12]);
			effect_value_10 = System.Convert.ToInt32 (obj [13]);
			effect_value_11 = System.Convert.ToInt32 (obj [14]);
			effect_value_12 = System.Convert.ToInt32 (obj [15]);
			effect_value_13 = System.Convert.ToInt32 (obj [16]);
			// The URL is the only string field and the last position read, 17, decoded from UTF-8
			// bytes.
			url = Encoding.UTF8.GetString (obj [17] as byte[]);
		}
	}
}
