/*
 * Builds the display data for one item-gacha draw from a server draw result. It looks up the
 * gacha's control record to get the type and category, and wraps every drawn candidate as an Item
 * in view order. It then picks out the item actually won and rotates the list so the display
 * starts at a chosen item.
 */
using System;
using System.Collections.Generic;
using PELDETRO.Net;

namespace PELDETRO
{
    public class ItemGachaData
    {
        public enum GachaType
        {
            Normal,
            Special
        }

        public enum GachaCategory
        {
            LevelUp,
            ClearDay,
            ClearOpen,
            ClearStage,
            /// <summary>
            /// The explicit 5 leaves the value 4 unused, so LoginBonus is 6. The enum is cast
            /// straight from the control record's number.
            /// </summary>
            StepUpGacha = 5,
            LoginBonus,
        }

        public ItemGachaData(Net.RocItemGachaExecDrawLots ro)
        {
            m_param = YTSParams.GetItemGachaControl(ro.ItemGachaId);
            // Without a control record the constructor stops here. Type and Category keep their
            // defaults, and PrizeItemList and GainItem stay null.
            if (m_param == null)
            {
                return;
            }

            this.Type = (GachaType)m_param.item_gacha_type;
            this.Category = (GachaCategory)m_param.category;

            // 抽選アイテムがある、ガチャのプレイがある場合は、ローテーション
            var roItems = ro.ItemGachaList;
            // ItemGachaListが並び順通り取れて来ない事があるので、念のためソートかける
            Array.Sort(roItems, (x, y) => { return x.ViewPriority - y.ViewPriority; });

            var itemList = new List<Item>(roItems.Length);
            var isRotation = true;
            var rotationIndex = 0;
            for (int i = 0; i < roItems.Length; i++)
            {
                itemList.Add(new Item(roItems[i]));
                // The won item is matched by ItemListId against the first gain entry, so
                // ItemGachaGainItemList needs at least one element whenever candidates exist. If
                // several candidates share that id, the last one wins.
                if (roItems[i].ItemListId == ro.ItemGachaGainItemList[0].ItemListId)
                {
                    GainItem = itemList[i];
                    IsGainTopicItem = roItems[i].Special == 1;
                }
                // An item flagged with StartPosition 1 fixes where the display starts. If several
                // are flagged, the last one counts.
                if (roItems[i].StartPosition == 1)
                {
                    isRotation = false;
                    rotationIndex = i;
                }
            }
            if (isRotation)
            {
                // With int bounds the upper bound is excluded, so the start is any index from 0 to
                // Count - 1.
                rotationIndex = UnityEngine.Random.Range(0, itemList.Count);
            }
            // Rotates left by rotationIndex: with five items and index 2 the order becomes 2, 3,
            // 4, 0, 1.
            var itemListRange = itemList.GetRange(0, rotationIndex);
            itemList.RemoveRange(0, rotationIndex);
            itemList.AddRange(itemListRange);
            PrizeItemList = itemList.ToArray();
        }

        // Property

        public GachaType Type { get; private set; }
        public GachaCategory Category { get; private set; }

        public bool IsSpecial
        {
            get
            {
                return Type == GachaType.Special;
            }
        }

        public Item[] PrizeItemList { get; private set; }
        public Item GainItem { get; private set; }
        public bool IsGainTopicItem { get; private set; }

        // Data

        private Net.Tm_item_gacha_control_list m_param;
    }
}
