/*
 * Parses a class code followed by a nested array, each element of which is parsed as a
 * RocGachaLotItem.
 */
using System;

namespace PELDETRO.Net
{
    public class RocGachaLotItemList : IMsgPack
    {
        public int ClassCode { get; protected set; }

        public RocGachaLotItem[] GachaLotItemList { get; protected set; }

        public void Parse(object[] obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException();
            }
            int index = 0;
            ClassCode = Convert.ToInt32(obj[index]);
            ++index;
            GachaLotItemList = MsgPackHelper.ParseArrayList<RocGachaLotItem>(
                obj[index] as object[]);
        }
    }
}
