/*
 * Parses a draw result into three lists, for cards, items and presents, and offers lazily built,
 * combined views of them. TotalCardList merges direct cards with those presents whose template id
 * maps to a player card. TotalItemList wraps the item entries. The two flags ask whether the
 * presents contain cards or anything else.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PELDETRO.Net;

namespace PELDETRO.Net
{
    public class RocGachaGainItemList : IMsgPack
    {
        public int ClassCode { get; protected set; }

        public RocCard[] GainCardList { get; protected set; }

        public RocItem[] GainItemList { get; protected set; }

        public RocGachaPresent[] GainPresentList { get; protected set; }

        public void Parse(object[] obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException();
            }
            int index = 0;
            ClassCode = Convert.ToInt32(obj[index]);
            ++index;
            GainCardList = MsgPackHelper.ParseArrayList<RocCard>(
                obj[index] as object[]);
            ++index;
            GainItemList = MsgPackHelper.ParseArrayList<RocItem>(
                obj[index] as object[]);
            ++index;
            GainPresentList = MsgPackHelper.ParseArrayList<RocGachaPresent>(
                obj[index] as object[]);
        }

        /// <summary>
        /// Cache for TotalCardList; it stays null until the first read, and is filled only once.
        /// </summary>
        private OwnPlayerCard[] m_totalCardList;

        /// <summary>
        /// Built on first access and then reused, so any later change to the source lists is not
        /// reflected. Example: 2 gained cards and 3 presents, one of which maps to PlayerCard, give
        /// 3 OwnPlayerCard entries. The direct cards come first, then the card presents, each in
        /// source order.
        /// </summary>
        public OwnPlayerCard[] TotalCardList
        {
            get
            {
                if (m_totalCardList == null)
                {
                    List<OwnPlayerCard> list = new List<OwnPlayerCard>();
                    if (GainCardList.Length > 0)
                    {
                        list.AddRange(GainCardList.Select(i => new OwnPlayerCard(i)));
                    }
                    if (GainPresentList.Length > 0)
                    {
                        // Only presents whose template id maps to TemplateIDType.PlayerCard are
                        // kept; each is wrapped through its IRocCard view, so RocGachaPresent
                        // supplies the card data.
                        list.AddRange(GainPresentList.Where(i => ResultObjectHelper.ToTemplateIDType(
                            i.ItemTemplateId) == TemplateIDType.PlayerCard).Select(i => new OwnPlayerCard((IRocCard)i)));
                    }
                    m_totalCardList = list.ToArray();
                }
                return m_totalCardList;
            }
        }

        /// <summary>
        /// Cache for TotalItemList, filled on first read like the card cache.
        /// </summary>
        private Item[] m_totalItemList;

        /// <summary>
        /// Each RocItem is turned into an Item using only its id and count. With an empty
        /// GainItemList the result is an empty array, not null.
        /// </summary>
        public Item[] TotalItemList
        {
            get
            {
                if (m_totalItemList == null)
                {
                    List<Item> list = new List<Item>();
                    if (GainItemList.Length > 0)
                    {
                        list.AddRange(
                            GainItemList.Select(
                                i => new Item(i.ItemId, i.ItemCount)));
                    }
                    m_totalItemList = list.ToArray();
                }
                return m_totalItemList;
            }
        }

        /// <summary>
        /// True when at least one present maps to a player card; false for an empty present list.
        /// </summary>
        public bool IsCardToPresent
        {
            get
            {
                return GainPresentList.Any(
                    i => ResultObjectHelper.ToTemplateIDType(i.ItemTemplateId) == TemplateIDType.PlayerCard);
            }
        }

        /// <summary>
        /// True when at least one present maps to anything other than a player card. Both flags can
        /// be true for the same result.
        /// </summary>
        public bool IsHaveBonus
        {
            get
            {
                return GainPresentList.Any(
                    i => ResultObjectHelper.ToTemplateIDType(i.ItemTemplateId) != TemplateIDType.PlayerCard);
            }
        }
    }
}
