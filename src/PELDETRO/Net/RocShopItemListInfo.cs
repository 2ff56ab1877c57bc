/*
 * Describes one shop item parsed from a nineteen-element array: integer ids and counts, four int
 * arrays of gained and bonus items, purchase counters with their limits, a start and end time,
 * display flags, and three UTF-8 texts. Parse fills every property by fixed position, so the
 * element order sent by the server is the contract. After a purchase, UpdateFrom copies only the
 * two purchase counters from the result and leaves the limits and everything else as first parsed.
 */
namespace PELDETRO.Net
{
	public class RocShopItemListInfo : IMsgPack
	{
		public int ClassCode { get; protected set; }  // 10030	SHOP_ITEM_LIST_INFO_RETURN	報酬用のガチャ等	アイテム
		public int ItemTemplateId { get; protected set; }
		public int[] GainItemTemplateIdList { get; protected set; }
		public int[] GainItemCountList { get; protected set; }

		// パワーアップアイテム用. ボーナスアイテム.
		public int[] AddedBonusItemTemplayteIdList { get; protected set; }
		public int[] AddedBonusItemCountList { get; protected set; }

		public int YcCount { get; protected set; }
		public int Count1day { get; protected set; }  // 1日に購入件数
		public int MaxCount1day { get; protected set; }  // 1日の購入制限数
		public int CountPeriod { get; protected set; }  // 期間に購入件数
		public int MaxCountPeriod { get; protected set; }  //  期間の購入制限数
		public ulong StartTime { get; protected set; }  //  期間（開始）
		public ulong EndTime { get; protected set; }  //  期間（終了）
		public int NewArrived { get; protected set; }  // New入荷フラグ
		public int SaleFlag { get; protected set; }  // 販売中フラグ
		public int ViewPriority { get; protected set; }  // 表示優先度
		public string Title { get; protected set; }  //  見出し
		public string Message00 { get; protected set; }  // 詳細説明文
		public string Message01 { get; protected set; }  // 備考

		public void Parse(object[] obj)
		{
			if (obj == null)
				throw new System.ArgumentNullException();

			ClassCode = System.Convert.ToInt32(obj[0]);
			ItemTemplateId = System.Convert.ToInt32(obj[1]);
			// The four list elements must be object[]; any other type becomes null through the as
			// cast.
			GainItemTemplateIdList = MsgPackHelper.ParseToPrimitiveArray<int>(obj[2] as object[]);
			GainItemCountList = MsgPackHelper.ParseToPrimitiveArray<int>(obj[3] as object[]);
			AddedBonusItemTemplayteIdList = MsgPackHelper.ParseToPrimitiveArray<int>(obj[4] as object[]);
			AddedBonusItemCountList = MsgPackHelper.ParseToPrimitiveArray<int>(obj[5] as object[]);
			YcCount = System.Convert.ToInt32(obj[6]);
			Count1day = System.Convert.ToInt32(obj[7]);
			MaxCount1day = System.Convert.ToInt32(obj[8]);
			CountPeriod = System.Convert.ToInt32(obj[9]);
			MaxCountPeriod = System.Convert.ToInt32(obj[10]);
			StartTime = System.Convert.ToUInt64(obj[11]);
			EndTime = System.Convert.ToUInt64(obj[12]);
			NewArrived = System.Convert.ToInt32(obj[13]);
			SaleFlag = System.Convert.ToInt32(obj[14]);
			ViewPriority = System.Convert.ToInt32(obj[15]);
			// The text elements arrive as byte arrays and are decoded as UTF-8; an element that is
			// not a byte[] becomes null, and GetString then throws ArgumentNullException.
			Title = System.Text.Encoding.UTF8.GetString(obj[16] as byte[]);
			Message00 = System.Text.Encoding.UTF8.GetString(obj[17] as byte[]);
			Message01 = System.Text.Encoding.UTF8.GetString(obj[18] as byte[]);
		}

		public void UpdateFrom(RocBuyShop ro)
		{
			// Only the daily and period counts change, while MaxCount1day and MaxCountPeriod keep
			// their parsed values, so a caller comparing count with limit sees the new count, for
			// example Count1day 3 against MaxCount1day 5.
			CountPeriod = ro.CountPeriod;
			Count1day = ro.Count1day;
		}
	}
}
