/*
 * Defines three quiz master tables. Each table has a container whose Parse passes the raw rows to
 * MsgPackHelper.ParseArrayList, and a row type whose Parse reads cells by fixed position. Category
 * rows join to a quiz by quiz_id, and question rows by quiz_id with category_id; this is how
 * YTSParams.GetQuizCategoryList and GetQuizQuestionList filter them. Integers go through
 * System.Convert, and texts are decoded from UTF-8 byte arrays.
 */
namespace PELDETRO.Net
{
	/// <summary>クイズ</summary>
	public class Tm_quiz_control : IMsgPack
	{
		public Tm_quiz_control_list[] items;

		public void Parse(object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_quiz_control_list>(obj);
		}
	}

	public class Tm_quiz_control_list : IMsgPack
	{
		public int quiz_id;
		public int quiz_type;
		public int is_impossible;
		public ulong start_day;
		public ulong end_day;
		public string quiz_text;

		public void Parse(object[] obj)
		{
			// Cell order is fixed. A row with fewer than six cells throws
			// IndexOutOfRangeException, and a number outside the int range makes Convert.ToInt32
			// throw OverflowException.
			quiz_id = System.Convert.ToInt32(obj[0]);
			quiz_type = System.Convert.ToInt32(obj[1]);
			is_impossible = System.Convert.ToInt32(obj[2]);
			start_day = System.Convert.ToUInt64(obj[3]);
			end_day = System.Convert.ToUInt64(obj[4]);
			// A cell that is not a byte array becomes null through the as cast, and
			// Encoding.GetString then throws ArgumentNullException, so every text cell must arrive
			// as raw bytes.
			quiz_text = System.Text.Encoding.UTF8.GetString(obj[5] as byte[]);
		}
	}

	/// <summary>クイズのカテゴリ</summary>
	public class Tm_quiz_category_list : IMsgPack
	{
		public Tm_quiz_category_list_list[] items;

		public void Parse(object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_quiz_category_list_list>(obj);
		}
	}

	public class Tm_quiz_category_list_list : IMsgPack
	{
		public int quiz_id;
		public int category_id;
		public int category_icon;
		public string category_text;

		public void Parse(object[] obj)
		{
			quiz_id = System.Convert.ToInt32(obj[0]);
			category_id = System.Convert.ToInt32(obj[1]);
			category_icon = System.Convert.ToInt32(obj[2]);
			category_text = System.Text.Encoding.UTF8.GetString(obj[3] as byte[]);
		}
	}

	/// <summary>クイズの問題</summary>
	public class Tm_quiz_question_list : IMsgPack
	{
		public Tm_quiz_question_list_list[] items;

		public void Parse(object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_quiz_question_list_list>(obj);
		}
	}

	public class Tm_quiz_question_list_list : IMsgPack
	{
		public int quiz_id;
		public int category_id;
		public int question_template_id;
		public int clear_item_id;
		public int clear_item_count;
		public int all_clear_item_id;
		public int all_clear_item_count;
		public string question_text;
		public string answer_true_text;
		public string answer_false_text;
		public string explain_text;

		public void Parse(object[] obj)
		{
			// A question row has eleven cells: positions 0 to 6 are integers and 7 to 10 are the
			// four texts.
			quiz_id = System.Convert.ToInt32(obj[0]);
			category_id = System.Convert.ToInt32(obj[1]);
			question_template_id = System.Convert.ToInt32(obj[2]);
			clear_item_id = System.Convert.ToInt32(obj[3]);
			clear_item_count = System.Convert.ToInt32(obj[4]);
			all_clear_item_id = System.Convert.ToInt32(obj[5]);
			all_clear_item_count = System.Convert.ToInt32(obj[6]);
			question_text = System.Text.Encoding.UTF8.GetString(obj[7] as byte[]);
			answer_true_text = System.Text.Encoding.UTF8.GetString(obj[8] as byte[]);
			answer_false_text = System.Text.Encoding.UTF8.GetString(obj[9] as byte[]);
			explain_text = System.Text.Encoding.UTF8.GetString(obj[10] as byte[]);
		}
	}
}
