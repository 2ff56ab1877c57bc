/*
 * Describes one medal shop product unpacked from a nineteen-slot positional array. It holds
 * template ids, four int lists, a medal count, daily and period purchase counters with their
 * limits, a time window, display flags and two UTF-8 texts. UpdateFrom later copies only the two
 * counters from a RocBuyMedalShop result, and every other parsed field keeps the value first
 * received.
 */
using System;

namespace PELDETRO.Net
{
	/// <summary>
	/// メダルショップの商品情報
	/// </summary>
	public class RocMedalShopItemListInfo : IMsgPack
	{
		public RocMedalShopItemListInfo()
		{
		}

		#region IMsgPack

		public int ClassCode { get; protected set; }

		public int ItemTemplateId { get; protected set; }

		public int[] GainItemTemplateIdList { get; protected set; }

		public int[] GainItemCountList { get; protected set; }

		public int[] AddedBonusItemTemplayteIdList { get; protected set; }

		public int[] AddedBonusItemCountList { get; protected set; }

		public int MedalCount { get; protected set; }

		public int Count1day { get; protected set; }

		public int MaxCount1day { get; protected set; }

		public int CountPeriod { get; protected set; }

		public int MaxCountPeriod { get; protected set; }

		public ulong StartTime { get; protected set; }

		public ulong EndTime { get; protected set; }

		public int NewArrived { get; protected set; }

		public int SaleFlag { get; protected set; }

		public int ViewPriority { get; protected set; }

		public string Title { get; protected set; }

		public string Message00 { get; protected set; }

		public int DrawType { get; protected set; }

		public void Parse(object[] obj)
		{
			if (obj == null) {
				throw new ArgumentNullException();
			}
						
			this.ClassCode = Convert.ToInt32(obj[0]);
			this.ItemTemplateId = Convert.ToInt32(obj[1]);
			// The four int lists come through ParseToPrimitiveArray from slots 2 to 5, and their
			// lengths are not compared with one another.
			this.GainItemTemplateIdList = MsgPackHelper.ParseToPrimitiveArray<int>(obj[2] as object[]);
			this.GainItemCountList = MsgPackHelper.ParseToPrimitiveArray<int>(obj[3] as object[]);
			this.AddedBonusItemTemplayteIdList = MsgPackHelper.ParseToPrimitiveArray<int>(obj[4] as object[]);
			this.AddedBonusItemCountList = MsgPackHelper.ParseToPrimitiveArray<int>(obj[5] as object[]);
			this.MedalCount = Convert.ToInt32(obj[6]);
			this.Count1day = Convert.ToInt32(obj[7]);
			this.MaxCount1day = Convert.ToInt32(obj[8]);
			this.CountPeriod = Convert.ToInt32(obj[9]);
			this.MaxCountPeriod = Convert.ToInt32(obj[10]);
			// StartTime and EndTime are 64-bit unsigned values, and Parse does not check that
			// StartTime comes before EndTime.
			this.StartTime = Convert.ToUInt64(obj[11]);
			this.EndTime = Convert.ToUInt64(obj[12]);
			this.NewArrived = Convert.ToInt32(obj[13]);
			this.SaleFlag = Convert.ToInt32(obj[14]);
			this.ViewPriority = Convert.ToInt32(obj[15]);
			this.Title = System.Text.Encoding.UTF8.GetString(obj[16] as byte[]);
			this.Message00 = System.Text.Encoding.UTF8.GetString(obj[17] as byte[]);
			this.DrawType = Convert.ToInt32(obj[18]);
		}


		/// <summary>
		/// 再取得したデータを反映する
		/// </summary>
		/// <param name="ro">再取得したデータクラス</param>
		public void UpdateFrom(RocBuyMedalShop ro)
		{
			// Only CountPeriod and Count1day are copied, so the limits MaxCount1day and
			// MaxCountPeriod and all other fields keep their parsed values.
			this.CountPeriod = ro.CountPeriod;
			this.Count1day = ro.Count1day;
		}

		#endregion

	}
}
