/*
 * Holds the box gacha replies (draw, exchange, lot info, replenish and stock lists), each read by
 * slot from an object array. RocBoxGachaInfo keeps the current state; after a draw its UpdateFrom
 * copies the remaining first value count into matching lots, records the changed stock items in
 * m_changeStock, and then adopts the draw's stock array. Stock items also carry a display priority
 * set from a template row and a featured test on the players template id.
 */
using System;
using System.Collections.Generic;

namespace PELDETRO.Net
{
    /// <summary>
    /// Draw reply; slots 0 to 10 are numbers and slot 11 is the stock list after the draw, which
    /// RocBoxGachaInfo.UpdateFrom consumes.
    /// </summary>
    public class RocBoxGachaDrawLots : IMsgPack
    {
        public int ClassCode { get; protected set; }
        public int Version { get; protected set; }
        public int GachaTemplateId { get; protected set; }
        public int GachaType { get; protected set; }
        public int UseValueType { get; protected set; }
        public int UseTicketType { get; protected set; }
        public int UseValue { get; protected set; }
        public int NowValue { get; protected set; }
        public int OldValue { get; protected set; }
        public int RemainFirstValueCount { get; protected set; }
        public int NowNumCard { get; protected set; }
        public RocBoxGachaStockInfoItem[] BoxGachaStockInfo { get; protected set; }

        public void Parse(object[] obj)
        {
            if (obj == null)
            {
                throw new System.ArgumentNullException();
            }
            ClassCode = Convert.ToInt32(obj[0]);
            Version = Convert.ToInt32(obj[1]);
            GachaTemplateId = Convert.ToInt32(obj[2]);
            GachaType = Convert.ToInt32(obj[3]);
            UseValueType = Convert.ToInt32(obj[4]);
            UseTicketType = Convert.ToInt32(obj[5]);
            UseValue = Convert.ToInt32(obj[6]);
            NowValue = Convert.ToInt32(obj[7]);
            OldValue = Convert.ToInt32(obj[8]);
            RemainFirstValueCount = Convert.ToInt32(obj[9]);
            NowNumCard = Convert.ToInt32(obj[10]);
            BoxGachaStockInfo = MsgPackHelper.ParseArrayList<RocBoxGachaStockInfoItem>(obj[11] as object[]);
        }
    }

    /// <summary>
    /// Exchange reply carrying only a class code and version.
    /// </summary>
    public class RocBoxGachaExchange : IMsgPack
    {
        public int ClassCode { get; protected set; }
        public int Version { get; protected set; }

        public void Parse(object[] obj)
        {
            if (obj == null)
            {
                throw new System.ArgumentNullException();
            }
            ClassCode = Convert.ToInt32(obj[0]);
            Version = Convert.ToInt32(obj[1]);
        }
    }

    /// <summary>
    /// Current box state, updated in place from draw replies through UpdateFrom.
    /// </summary>
    public class RocBoxGachaInfo : IMsgPack
    {
        public int ClassCode { get; protected set; }
        public int Version { get; protected set; }
        public RocBoxGachaLotInfo[] BoxGachaLotInfoList { get; protected set; }
        public RocBoxGachaStockInfoItem[] BoxGachaStockInfo { get; protected set; }
        public int RemainReplenishCount { get; protected set; }

        public void Parse(object[] obj)
        {
            if (obj == null)
            {
                throw new System.ArgumentNullException();
            }
            ClassCode = Convert.ToInt32(obj[0]);
            Version = Convert.ToInt32(obj[1]);
            BoxGachaLotInfoList = MsgPackHelper.ParseArrayList<RocBoxGachaLotInfo>(obj[2] as object[]);
            BoxGachaStockInfo = MsgPackHelper.ParseArrayList<RocBoxGachaStockInfoItem>(obj[3] as object[]);
            RemainReplenishCount = Convert.ToInt32(obj[4]);
        }

        /// <summary>
        /// Touches only lots whose GachaTemplateId equals the draw's; with no match no lot changes,
        /// and several matches all get the same count. A null BoxGachaLotInfoList makes the foreach
        /// throw NullReferenceException.
        /// </summary>
        public void UpdateFrom(RocBoxGachaDrawLots ro)
        {
            foreach (RocBoxGachaLotInfo lotInfo in BoxGachaLotInfoList)
            {
                if (lotInfo.GachaTemplateId != ro.GachaTemplateId)
                {
                    continue;
                }
                lotInfo.UpdateFrom(ro);
            }

            // The diff must run before the assignment below; afterwards both arguments would be
            // the same array and no change could be found.
            SetStockChange(BoxGachaStockInfo, ro.BoxGachaStockInfo);
            BoxGachaStockInfo = ro.BoxGachaStockInfo;
        }

        /// <summary>
        /// Rebuilds m_changeStock on each call, dropping earlier results. An af item is added when
        /// a bf item has the same ItemType, Rarity and PlayersTemplateId but a different Stock;
        /// e.g. bf (type 1, rarity 3, id 0, stock 5) against af (1, 3, 0, stock 4) adds the af
        /// item, while stock 5 against 5 adds nothing. Af items with no bf match are not added, and
        /// an af item is added once per differing match. A null array makes foreach throw.
        /// </summary>
        public void SetStockChange(RocBoxGachaStockInfoItem[] bf, RocBoxGachaStockInfoItem[] af)
        {
            this.m_changeStock = new List<RocBoxGachaStockInfoItem>();
            foreach (RocBoxGachaStockInfoItem afItem in af)
            {
                foreach (RocBoxGachaStockInfoItem bfItem in bf)
                {
                    if (afItem.ItemType != bfItem.ItemType)
                    {
                        continue;
                    }
                    else
                    {
                        if (afItem.Rarity != bfItem.Rarity)
                        {
                            continue;
                        }
                        else
                        {
                            if (afItem.PlayersTemplateId != bfItem.PlayersTemplateId)
                            {
                                continue;
                            }
                            else
                            {
                                if (afItem.Stock == bfItem.Stock)
                                {
                                    continue;
                                }
                                this.m_changeStock.Add(afItem);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Items whose stock differed in the last SetStockChange call; null until that method first
        /// runs.
        /// </summary>
        public List<RocBoxGachaStockInfoItem> m_changeStock;
    }

    /// <summary>
    /// Per-gacha lot state; RemainFirstValueCount is the only field UpdateFrom changes.
    /// </summary>
    public class RocBoxGachaLotInfo : IMsgPack
    {
        public int ClassCode { get; protected set; }
        public int GachaTemplateId { get; protected set; }
        public int RemainFirstValueCount { get; protected set; }

        public void Parse(object[] obj)
        {
            if (obj == null)
            {
                throw new System.ArgumentNullException();
            }
            ClassCode = Convert.ToInt32(obj[0]);
            GachaTemplateId = Convert.ToInt32(obj[1]);
            RemainFirstValueCount = Convert.ToInt32(obj[2]);
        }

        public void UpdateFrom(RocBoxGachaDrawLots ro)
        {
            RemainFirstValueCount = ro.RemainFirstValueCount;
        }
    }

    /// <summary>
    /// Replenish reply with the remaining replenish count in slot 2.
    /// </summary>
    public class RocBoxGachaReplenish : IMsgPack
    {
        public int ClassCode { get; protected set; }
        public int Version { get; protected set; }
        public int RemainReplenishCount { get; protected set; }

        public void Parse(object[] obj)
        {
            if (obj == null)
            {
                throw new System.ArgumentNullException();
            }
            ClassCode = Convert.ToInt32(obj[0]);
            Version = Convert.ToInt32(obj[1]);
            RemainReplenishCount = Convert.ToInt32(obj[2]);
        }
    }

    /// <summary>
    /// Standalone stock reply with the same item list layout, in slot 2.
    /// </summary>
    public class RocBoxGachaStockInfo : IMsgPack
    {
        public int ClassCode { get; protected set; }
        public int Version { get; protected set; }
        public RocBoxGachaStockInfoItem[] BoxGachaStockInfo { get; protected set; }

        public void Parse(object[] obj)
        {
            if (obj == null)
            {
                throw new System.ArgumentNullException();
            }
            ClassCode = Convert.ToInt32(obj[0]);
            Version = Convert.ToInt32(obj[1]);
            BoxGachaStockInfo = MsgPackHelper.ParseArrayList<RocBoxGachaStockInfoItem>(obj[2] as object[]);
        }
    }

    /// <summary>
    /// One stock entry, matched across replies by ItemType, Rarity and PlayersTemplateId.
    /// </summary>
    public class RocBoxGachaStockInfoItem : IMsgPack
    {
        public int ClassCode { get; protected set; }
        public int ItemType { get; protected set; }
        public int Rarity { get; protected set; }
        public ulong PlayersTemplateId { get; protected set; }
        public int Stock { get; protected set; }

        public void Parse(object[] obj)
        {
            if (obj == null)
            {
                throw new System.ArgumentNullException();
            }
            ClassCode = Convert.ToInt32(obj[0]);
            ItemType = Convert.ToInt32(obj[1]);
            Rarity = Convert.ToInt32(obj[2]);
            PlayersTemplateId = Convert.ToUInt64(obj[3]);
            Stock = Convert.ToInt32(obj[4]);
        }

        /// <summary>
        /// Starts at int.MaxValue until UpdateFromTemplate sets it, so in an ascending comparison
        /// an unset item comes after any set value.
        /// </summary>
        private int viewPrio = int.MaxValue;

        public int ViewPriority
        {
            get { return viewPrio; }
        }

        public bool IsFeatured
        {
            // Any nonzero players template id counts as featured; 0 does not.
            get { return PlayersTemplateId != 0; }
        }

        /// <summary>
        /// Copies only view_priority from the template row; featured must not be null.
        /// </summary>
        public void UpdateFromTemplate(Tm_stepup_gacha_get_special_card_list_0_list featured)
        {
            viewPrio = featured.view_priority;
        }

        /// <summary>
        /// Overwrites Stock directly, outside any SetStockChange diff, so m_changeStock does not
        /// record this change.
        /// </summary>
        public void UpdateStockFromValue(int stock)
        {
            Stock = stock;
        }
    }
}
