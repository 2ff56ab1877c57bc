/*
 * Parses one gacha lot entry from a positional array of 7 slots: the class code, the item type, a
 * 64-bit template id, a count, two destination values and a rarity flag. The rarity flag is an
 * int, not a bool.
 */
using System;

namespace PELDETRO.Net
{
    public class RocGachaLotItem : IMsgPack
    {
        public int ClassCode { get; protected set; }

        public int ItemType { get; protected set; }

        public ulong ItemTemplateId { get; protected set; }

        public int ItemCount { get; protected set; }

        public int ItemDstType { get; protected set; }

        public int ItemDstIndex { get; protected set; }

        public int IsRareFlag { get; protected set; }

        public void Parse(object[] obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException();
            }
            int index = 0;
            ClassCode = Convert.ToInt32(obj[index]);
            ++index;
            ItemType = Convert.ToInt32(obj[index]);
            ++index;
            // Read as unsigned 64-bit; a negative value makes Convert.ToUInt64 throw
            // OverflowException.
            ItemTemplateId = Convert.ToUInt64(obj[index]);
            ++index;
            ItemCount = Convert.ToInt32(obj[index]);
            ++index;
            ItemDstType = Convert.ToInt32(obj[index]);
            ++index;
            ItemDstIndex = Convert.ToInt32(obj[index]);
            ++index;
            IsRareFlag = Convert.ToInt32(obj[index]);
        }
    }
}
