/*
 * Holds the batting and pitching analysis master tables decoded from MessagePack. Each container
 * passes the outer array to MsgPackHelper.ParseArrayList to build items, and each row reads
 * integer columns at fixed positions with Convert.ToInt32. The numbered tables differ only in
 * width: the _0 tables have four columns, batting _1 and _2 have ten, pitching _1 has thirteen,
 * the condition tables have six, batting _4 has four and pitching _3 has two.
 */
namespace PELDETRO.Net
{
	/// <summary>打撃分析</summary>
	public class Tm_batting_analyze_0 : IMsgPack
	{
		public Tm_batting_analyze_0_list[] items;

		public void Parse(object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_batting_analyze_0_list>(obj);
		}
	}

	public class Tm_batting_analyze_0_list : IMsgPack
	{
		/// <summary>
		/// players_year and season_id come first, then now and old; the pitching _0 table uses the
		/// same four-column order.
		/// </summary>
		public int players_year;
		public int season_id;
		public int now;
		public int old;

		public void Parse(object[] obj)
		{
			// Convert.ToInt32 turns a null element into 0 rather than throwing.
			players_year = System.Convert.ToInt32(obj[0]);
			season_id = System.Convert.ToInt32(obj[1]);
			now = System.Convert.ToInt32(obj[2]);
			old = System.Convert.ToInt32(obj[3]);
		}
	}

	public class Tm_batting_analyze_1 : IMsgPack
	{
		public Tm_batting_analyze_1_list[] items;

		public void Parse(object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_batting_analyze_1_list>(obj);
		}
	}

	public class Tm_batting_analyze_1_list : IMsgPack
	{
		/// <summary>
		/// proper sits at column 0, so batting_k is read from column k for k from 1 to 9.
		/// </summary>
		public int proper;
		public int batting_1;
		public int batting_2;
		public int batting_3;
		public int batting_4;
		public int batting_5;
		public int batting_6;
		public int batting_7;
		public int batting_8;
		public int batting_9;

		public void Parse(object[] obj)
		{
			proper = System.Convert.ToInt32(obj[0]);
			batting_1 = System.Convert.ToInt32(obj[1]);
			batting_2 = System.Convert.ToInt32(obj[2]);
			batting_3 = System.Convert.ToInt32(obj[3]);
			batting_4 = System.Convert.ToInt32(obj[4]);
			batting_5 = System.Convert.ToInt32(obj[5]);
			batting_6 = System.Convert.ToInt32(obj[6]);
			batting_7 = System.Convert.ToInt32(obj[7]);
			batting_8 = System.Convert.ToInt32(obj[8]);
			batting_9 = System.Convert.ToInt32(obj[9]);
		}
	}

	public class Tm_batting_analyze_2 : IMsgPack
	{
		public Tm_batting_analyze_2_list[] items;

		public void Parse(object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_batting_analyze_2_list>(obj);
		}
	}

	public class Tm_batting_analyze_2_list : IMsgPack
	{
		/// <summary>
		/// Has the same ten-column shape as Tm_batting_analyze_1_list, but with parameter_id at
		/// column 0 instead of proper.
		/// </summary>
		public int parameter_id;
		public int batting_1;
		public int batting_2;
		public int batting_3;
		public int batting_4;
		public int batting_5;
		public int batting_6;
		public int batting_7;
		public int batting_8;
		public int batting_9;

		public void Parse(object[] obj)
		{
			// For a row [3, 10, 20, ...], parameter_id is 3, batting_1 is 10 and batting_2 is 20.
			parameter_id = System.Convert.ToInt32(obj[0]);
			batting_1 = System.Convert.ToInt32(obj[1]);
			batting_2 = System.Convert.ToInt32(obj[2]);
			batting_3 = System.Convert.ToInt32(obj[3]);
			batting_4 = System.Convert.ToInt32(obj[4]);
			batting_5 = System.Convert.ToInt32(obj[5]);
			batting_6 = System.Convert.ToInt32(obj[6]);
			batting_7 = System.Convert.ToInt32(obj[7]);
			batting_8 = System.Convert.ToInt32(obj[8]);
			batting_9 = System.Convert.ToInt32(obj[9]);
		}
	}

	public class Tm_batting_analyze_3 : IMsgPack
	{
		public Tm_batting_analyze_3_list[] items;

		public void Parse(object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_batting_analyze_3_list>(obj);
		}
	}

	public class Tm_batting_analyze_3_list : IMsgPack
	{
		/// <summary>
		/// condition_k is column k, six columns from 0 to 5; Tm_pitching_analyze_2_list reads the
		/// identical layout.
		/// </summary>
		public int condition_0;
		public int condition_1;
		public int condition_2;
		public int condition_3;
		public int condition_4;
		public int condition_5;

		public void Parse(object[] obj)
		{
			condition_0 = System.Convert.ToInt32(obj[0]);
			condition_1 = System.Convert.ToInt32(obj[1]);
			condition_2 = System.Convert.ToInt32(obj[2]);
			condition_3 = System.Convert.ToInt32(obj[3]);
			condition_4 = System.Convert.ToInt32(obj[4]);
			condition_5 = System.Convert.ToInt32(obj[5]);
		}
	}

	public class Tm_batting_analyze_4 : IMsgPack
	{
		public Tm_batting_analyze_4_list[] items;

		public void Parse(object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_batting_analyze_4_list>(obj);
		}
	}

	public class Tm_batting_analyze_4_list : IMsgPack
	{
		/// <summary>
		/// front and back come first, then le_front and le_back: four columns in that order.
		/// </summary>
		public int front;
		public int back;
		public int le_front;
		public int le_back;

		public void Parse(object[] obj)
		{
			// Values pass through Convert.ToInt32, so a column above int.MaxValue throws
			// OverflowException.
			front = System.Convert.ToInt32(obj[0]);
			back = System.Convert.ToInt32(obj[1]);
			le_front = System.Convert.ToInt32(obj[2]);
			le_back = System.Convert.ToInt32(obj[3]);
		}
	}

	/// <summary>投手分析</summary>
	public class Tm_pitching_analyze_0 : IMsgPack
	{
		public Tm_pitching_analyze_0_list[] items;

		public void Parse(object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_pitching_analyze_0_list>(obj);
		}
	}

	public class Tm_pitching_analyze_0_list : IMsgPack
	{
		/// <summary>
		/// Uses the same column order as Tm_batting_analyze_0_list; a row shorter than four
		/// elements throws IndexOutOfRangeException.
		/// </summary>
		public int players_year;
		public int season_id;
		public int now;
		public int old;

		public void Parse(object[] obj)
		{
			players_year = System.Convert.ToInt32(obj[0]);
			season_id = System.Convert.ToInt32(obj[1]);
			now = System.Convert.ToInt32(obj[2]);
			old = System.Convert.ToInt32(obj[3]);
		}
	}

	public class Tm_pitching_analyze_1 : IMsgPack
	{
		public Tm_pitching_analyze_1_list[] items;

		public void Parse(object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_pitching_analyze_1_list>(obj);
		}
	}

	public class Tm_pitching_analyze_1_list : IMsgPack
	{
		/// <summary>
		/// Thirteen columns: proper at 0 and pitching_1..pitching_12 at columns 1..12, three more
		/// than the batting counterpart.
		/// </summary>
		public int proper;
		public int pitching_1;
		public int pitching_2;
		public int pitching_3;
		public int pitching_4;
		public int pitching_5;
		public int pitching_6;
		public int pitching_7;
		public int pitching_8;
		public int pitching_9;
		public int pitching_10;
		public int pitching_11;
		public int pitching_12;

		public void Parse(object[] obj)
		{
			// For a row [1, 5, ...], proper is 1 and pitching_1 is 5; pitching_12 comes from the
			// last of the thirteen elements.
			proper = System.Convert.ToInt32(obj[0]);
			pitching_1 = System.Convert.ToInt32(obj[1]);
			pitching_2 = System.Convert.ToInt32(obj[2]);
			pitching_3 = System.Convert.ToInt32(obj[3]);
			pitching_4 = System.Convert.ToInt32(obj[4]);
			pitching_5 = System.Convert.ToInt32(obj[5]);
			pitching_6 = System.Convert.ToInt32(obj[6]);
			pitching_7 = System.Convert.ToInt32(obj[7]);
			pitching_8 = System.Convert.ToInt32(obj[8]);
			pitching_9 = System.Convert.ToInt32(obj[9]);
			pitching_10 = System.Convert.ToInt32(obj[10]);
			pitching_11 = System.Convert.ToInt32(obj[11]);
			pitching_12 = System.Convert.ToInt32(obj[12]);
		}
	}

	public class Tm_pitching_analyze_2 : IMsgPack
	{
		public Tm_pitching_analyze_2_list[] items;

		public void Parse(object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_pitching_analyze_2_list>(obj);
		}
	}

	public class Tm_pitching_analyze_2_list : IMsgPack
	{
		public int condition_0;
		public int condition_1;
		public int condition_2;
		public int condition_3;
		public int condition_4;
		public int condition_5;

		public void Parse(object[] obj)
		{
			// A row with only five elements throws IndexOutOfRangeException when condition_5 is
			// read, after the first five fields have already been set.
			condition_0 = System.Convert.ToInt32(obj[0]);
			condition_1 = System.Convert.ToInt32(obj[1]);
			condition_2 = System.Convert.ToInt32(obj[2]);
			condition_3 = System.Convert.ToInt32(obj[3]);
			condition_4 = System.Convert.ToInt32(obj[4]);
			condition_5 = System.Convert.ToInt32(obj[5]);
		}
	}

	public class Tm_pitching_analyze_3 : IMsgPack
	{
		public Tm_pitching_analyze_3_list[] items;

		public void Parse(object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_pitching_analyze_3_list>(obj);
		}
	}

	public class Tm_pitching_analyze_3_list : IMsgPack
	{
		/// <summary>
		/// Only two columns: usually at 0 and le at 1.
		/// </summary>
		public int usually;
		public int le;

		public void Parse(object[] obj)
		{
			usually = System.Convert.ToInt32(obj[0]);
			le = System.Convert.ToInt32(obj[1]);
		}
	}
}
