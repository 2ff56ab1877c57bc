/*
 * Decodes step-up gacha effect rows from a 14-entry positional array. Each row holds an effect id,
 * an effect count and twelve per-step values.
 */
namespace PELDETRO.Net
{
	public class Tm_stepup_gacha_effect_control : IMsgPack
	{
		public Tm_stepup_gacha_effect_control_list[] items;

		public Tm_stepup_gacha_effect_control()
		{
		}

		public void Parse(object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_stepup_gacha_effect_control_list>(obj);
		}
	}
	
	public class Tm_stepup_gacha_effect_control_list : IMsgPack
	{
		//  エフェクトID
		public int effect_id;
		//  エフェクト回数
		public int effect_max_count;
		//  エフェクト0回目
		public int value_0;
		//  エフェクト1回目
		public int value_1;
		//  エフェクト2回目
		public int value_2;
		//  エフェクト3回目
		public int value_3;
		//  エフェクト4回目
		public int value_4;
		//  エフェクト5回目
		public int value_5;
		//  エフェクト6回目
		public int value_6;
		//  エフェクト7回目
		public int value_7;
		//  エフェクト8回目
		public int value_8;
		//  エフェクト9回目
		public int value_9;
		//  エフェクト10回目
		public int value_10;
		//  エフェクト11回目
		public int value_11;
		
		public Tm_stepup_gacha_effect_control_list()
		{
		}

		/// <summary>
		/// value_N is read from position N+2, so value_0 comes from 2 and value_11 from 13.
		/// effect_max_count is stored as given, and nothing here ties it to the twelve slots.
		/// </summary>
		public void Parse(object[] obj)
		{
			effect_id = System.Convert.ToInt32 (obj [0]);
			effect_max_count = System.Convert.ToInt32 (obj [1]);
			value_0 = System.Convert.ToInt32 (obj [2]);
			value_1 = System.Convert.ToInt32 (obj [3]);
			value_2 = System.Convert.ToInt32 (obj [4]);
			value_3 = System.Convert.ToInt32 (obj [5]);
			value_4 = System.Convert.ToInt32 (obj [6]);
			value_5 = System.Convert.ToInt32 (obj [7]);
			value_6 = System.Convert.ToInt32 (obj [8]);
			value_7 = System.Convert.ToInt32 (obj [9]);
			value_8 = System.Convert.ToInt32 (obj [10]);
			value_9 = System.Convert.ToInt32 (obj [11]);
			value_10 = System.Convert.ToInt32 (obj [12]);
			value_11 = System.Convert.ToInt32 (obj [13]);
		}
	}
}
