/*
 * Holds one award entry decoded from a MessagePack array: Parse reads the item ID from element 0
 * and the item count from element 1, converting each with Convert.ToInt32.
 */
using System;

namespace PELDETRO.Net
{
    /// <summary>
    /// 表彰アイテム情報のリザルト型
    /// </summary>
    public class AwardItems : IMsgPack
    {
        public AwardItems()
        {
        }

        /// <summary>
        /// アイテムID
        /// </summary>
        public int ItemId { get; protected set; }

        /// <summary>
        /// アイテム数
        /// </summary>
        public int ItemCount { get; protected set; }

        public void Parse(object[] obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException();
            }

            ItemId = Convert.ToInt32(obj[0]);
            ItemCount = Convert.ToInt32(obj[1]);
        }
    }
}
