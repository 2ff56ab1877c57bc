/*
 * Base model for an item offered in a shop: its price, display flags, purchase limits, sale period
 * and the items it gives. IsCanBuy combines the daily limit, the overall limit and the time
 * window, reading server time when called. The supervisor properties look at a single gained item.
 * When that item is a card of one of two use types with a team index in range, they expose its ID,
 * and SupervisorSpriteName formats that ID as hex.
 */
namespace PELDETRO
{
    /// <summary>
    /// ショップアイテム用ベースクラス
    /// </summary>
    public class ShopItemBase
    {
        /// <summary>
        /// ショップアイテムID
        /// </summary>
        public int ID { get; protected set; }

        /// <summary>
        /// アイテム名
        /// </summary>
        public virtual string Name { get; set; }

        /// <summary>
        /// アイテム説明
        /// </summary>
        public virtual string Description { get; set; }

        /// <summary>
        /// 価格
        /// </summary>
        public virtual int Price { get; set; }

        /// <summary>
        /// NEW表示フラグ
        /// </summary>
        public virtual bool IsNew { get; set; }

        /// <summary>
        /// SALE表示フラグ
        /// </summary>
        public virtual bool IsSale { get; set; }

        /// <summary>
        /// １日購入制限があるアイテムか
        /// </summary>
        public virtual bool IsCount1Day { get; set; }

        /// <summary>
        /// 残りの購入制限数
        /// </summary>
        public virtual int Count1DayNow { get; set; }

        /// <summary>
        /// 最大購入制限数
        /// </summary>
        public virtual int Count1DayMax { get; set; }

        /// <summary>
        /// 購入制限があるアイテムか
        /// </summary>
        public virtual bool IsCountLimit { get; set; }
        
        /// <summary>
        /// 残りの購入制限数
        /// </summary>
        public virtual int CountLimitNow { get; set; }

        /// <summary>
        /// 最大購入制限数
        /// </summary>
        public virtual int CountLimitMax { get; set; }

        /// <summary>
        /// 期間限定アイテムか
        /// </summary>
        public virtual bool IsLimitedTimeItem { get; set; }

        /// <summary>
        /// 開始時間
        /// </summary>
        public virtual ulong StartTime { get; set; }

        /// <summary>
        /// 終了時間
        /// </summary>
        public virtual ulong EndTime { get; set; }

        /// <summary>
        /// まとめ売りアイテムか
        /// </summary>
        public virtual bool IsVarietyItem { get; set; }

        /// <summary>
        /// 獲得アイテムリスト
        /// </summary>
        public Item[] GainItemList { get; protected set; }

        /// <summary>
        /// ボーナスアイテムリスト
        /// </summary>
        public Item[] BonusitemList { get; protected set; }

		/// <summary>
		/// 表示優先度
		/// </summary>
		public virtual int ViewPriority { get; set; }
        
        public virtual string IconUrl { get; set; }

        /// <summary>
        /// 購入可能か判定
        /// </summary>
        /// <returns></returns>
        public virtual bool IsCanBuy
        { 
            get
            {
                // All three conditions must hold, so either counter at 0 or a time outside the
                // window blocks the purchase.
                return !IsOver1Day && !IsOverLimit && IsEnableTimeLimit;
            }
        }

        /// <summary>
        /// 指定時間帯で購入可能か判定
        /// </summary>
        /// <returns></returns>
        public bool IsEnableTimeLimit
        {
            get
            {
                var now_time = YTSNetManager.SharedInstance.ServerTime;

                // && binds before ||, so items without a time limit always pass. Limited items
                // pass only from StartTime up to, but not including, EndTime.
                return !IsLimitedTimeItem || now_time >= StartTime && now_time < EndTime;
            }
        }
        
        /// <summary>
        /// 1日購入回数制限に達しているか判定
        /// </summary>
        /// <returns></returns>
        public bool IsOver1Day
        {
            get
            {
                // The limit counts as reached only at exactly 0, and only when the daily limit
                // applies.
                return IsCount1Day && 0 == Count1DayNow;
            }
        }

        /// <summary>
        /// 購入回数制限に達しているか判定
        /// </summary>
        /// <returns></returns>
        public bool IsOverLimit
        {
            get
            {
                // Likewise, the overall limit blocks only at exactly 0 and only when IsCountLimit
                // is set.
                return IsCountLimit && 0 == CountLimitNow;
            }
        }

		/// <summary>
		/// 配置出来る監督者ID（ノーマルカード）
		/// </summary>
		public int SupervisorIdN
		{
			get
			{
				// Bundles with more than one gained item give -1. Otherwise at least one gained
				// item is expected at index 0.
				if (GainItemList.Length > 1)
				{
					return -1;
				}

                Item item = GainItemList[0];

                return CheckSupervisorN(item);
            }
		}

        private int CheckSupervisorN(Item item)
        {
            // The loop stops one short of the TeamID value count, so Value1 must run from 0 up to
            // the count minus 2. For example, with 13 values, Value1 from 0 to 11 matches.
            TeamID[] teamIdList = (TeamID[])System.Enum.GetValues(typeof(TeamID));

            for (int index = 0; index < teamIdList.Length - 1; index++)
            {
                // Only use type CardNormalEve matches, and the value returned is the item ID, not
                // the team index.
                if (item.UseType == ItemUseType.CardNormalEve && item.Value1 == index)
                {
                    return item.ID;
                }
            }

            return -1;
        }

        /// <summary>
        /// 配置出来る監督者ID（レアカード）
        /// </summary>
        public int SupervisorIdR
        {
            get
            {
                // As in SupervisorIdN, more than one gained item gives -1.
                if (GainItemList.Length > 1)
                {
                    return -1;
                }
                
                Item item = GainItemList[0];

                return CheckSupervisorR(item);
            }
        }

        /// <summary>
        /// Applies the same range check as CheckSupervisorN, but for use type CardSpEvo.
        /// </summary>
        private int CheckSupervisorR(Item item)
        {
            TeamID[] teamIdList = (TeamID[])System.Enum.GetValues(typeof(TeamID));

            for (int index = 0; index < teamIdList.Length - 1; index++)
            {
                if (item.UseType == ItemUseType.CardSpEvo && item.Value1 == index)
                {
                    return item.ID;
                }
            }

            return -1;
        }

        /// <summary>
        /// 配置出来る監督者IDからスプライト名を生成取得
        /// </summary>
        public string SupervisorSpriteName
        {
            get
            {
                // The normal-card ID is tried first, then the rare-card ID. The ID is written in
                // uppercase hex with a 0x prefix, so 255 gives 0xFF. Null means neither matched.
                int id = SupervisorIdN;

                if (id != -1)
                {
                    return string.Format("0x{0:X}", id);
                }

                id = SupervisorIdR;

                if (id != -1)
                {
                    return string.Format("0x{0:X}", id);
                }

                return null;
            }
        }
    }
}
