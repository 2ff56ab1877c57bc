/*
 * Decodes the reward rows for SNS linking from a 19-entry positional array. The link id at
 * position 0 is a UTF-8 string, unlike the integer ids elsewhere in the row, and every other field
 * is an integer. Three item reward slots follow the same id, count and probability pattern. The
 * container passes the raw array to MsgPackHelper.ParseArrayList to fill items.
 */
using System.Text;

namespace PELDETRO.Net
{
	public class Tm_sns_cooperation_prize_list : IMsgPack
	{
		public Tm_sns_cooperation_prize_list_list[] items;
		
		public Tm_sns_cooperation_prize_list()
		{
		}

		public void Parse (object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_sns_cooperation_prize_list_list> (obj);
		}
	}

	public class Tm_sns_cooperation_prize_list_list : IMsgPack
	{
		//	SNS連携ID
		public string sns_cooperation_id;
		//	SNS連携ポイント付与ID
		public int point_prize_id;
		//	SNS連携ポイント付与数
		public int point_prize_count;
		//	SNS連携監督獲得選手プレゼントテーブルが当選する確率
		public int manager_coach_prize_lot;
		//	SNS連携監督獲得選手プレゼントテーブルで当選すると付与できる選手ID
		public int manager_coach_prize_id;
		//	SNS連携監督獲得選手プレゼントテーブルで当選すると付与できる選手枚数
		public int manager_coach_prize_count;
		//	SNS連携監督獲得選手プレゼントテーブルで付与した選手を所持している場合に獲得できるポイント
		public int duplication;
		//	SNS連携アイテムプレゼントテーブルが当選する確率
		public int item_prize_lot;
		//	SNS連携アイテムプレゼントテーブルで当選すると付与できるアイテムID
		public int item_prize_id_0;
		//	SNS連携アイテムプレゼントテーブルで当選すると付与できるアイテムの数
		public int item_prize_count_0;		
		//	SNS連携アイテムプレゼントテーブルで各アイテムが付与される確率
		public int item_prize_probability_0;
		/// <summary>
		/// Slots 1 and 2 repeat slot 0's meaning: item id, item count and the chance of that item
		/// being granted.
		/// </summary>
		public int item_prize_id_1;
		public int item_prize_count_1;
		public int item_prize_probability_1;
		public int item_prize_id_2;
		public int item_prize_count_2;
		public int item_prize_probability_2;
		//	SNS連携報酬付与文言
		public int message_id;
		//	報酬受け取り期限
		public int term_receipt;
		
		public Tm_sns_cooperation_prize_list_list()
		{
		}

		/// <summary>
		/// Positions 1 to 7 hold the point and player rewards. The item triplets sit at 8 to 10, 11
		/// to 13 and 14 to 16, always in id, count, probability order. Message id and receipt term
		/// take the last two positions, 17 and 18, so inserting a triplet field shifts both.
		/// </summary>
		public void Parse(object[] obj)
		{
			sns_cooperation_id = Encoding.UTF8.GetString (obj [0] as byte[]);
			point_prize_id = System.Convert.ToInt32 (obj [1]);
			point_prize_count = System.Convert.ToInt32 (obj [2]);
			manager_coach_prize_lot = System.Convert.ToInt32 (obj [3]);
			manager_coach_prize_id = System.Convert.ToInt32 (obj [4]);
			manager_coach_prize_count = System.Convert.ToInt32 (obj [5]);
			duplication = System.Convert.ToInt32 (obj [6]);
			item_prize_lot = System.Convert.ToInt32 (obj [7]);
			item_prize_id_0 = System.Convert.ToInt32 (obj [8]);
			item_prize_count_0 = System.Convert.ToInt32 (obj [9]);
			item_prize_probability_0 = System.Convert.ToInt32 (obj [10]);
			item_prize_id_1 = System.Convert.ToInt32 (obj [11]);	
			item_prize_count_1 = System.Convert.ToInt32 (obj [12]);	
			item_prize_probability_1 = System.Convert.ToInt32 (obj [13]);	
			item_prize_id_2 = System.Convert.ToInt32 (obj [14]);	
			item_prize_count_2 = System.Convert.ToInt32 (obj [15]);
			item_prize_probability_2 = System.Convert.ToInt32 (obj [16]);
			message_id = System.Convert.ToInt32 (obj [17]);
			term_receipt = System.Convert.ToInt32 (obj [18]);
		}
	}
}
