/*
 * Parses a reward result that holds a class code followed by four nested lists: added cards, added
 * items, added point values and point totals. Each list is parsed by its own element type.
 */
using System;

namespace PELDETRO.Net
{
    public class RocGainHtGuerdonInfo : IMsgPack
    {
        public int ClassCode { get; protected set; }

        public RocCard[] AddCardList { get; protected set; }

        public RocItem[] AddItemList { get; protected set; }

        public RocValueInfo[] AddPointList { get; protected set; }

        public RocPointInfo[] TotalPointList { get; protected set; }

        public void Parse(object[] obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException();
            }
            int index = 0;
            ClassCode = Convert.ToInt32(obj[index]);
            ++index;
            // The four lists are read in a fixed order, slots 1 to 4. A missing slot throws
            // IndexOutOfRangeException after the earlier lists are already set.
            AddCardList = MsgPackHelper.ParseArrayList<RocCard>(
                obj[index] as object[]);
            ++index;
            AddItemList = MsgPackHelper.ParseArrayList<RocItem>(
                obj[index] as object[]);
            ++index;
            AddPointList = MsgPackHelper.ParseArrayList<RocValueInfo>(
                obj[index] as object[]);
            ++index;
            TotalPointList = MsgPackHelper.ParseArrayList<RocPointInfo>(
                obj[index] as object[]);
        }
    }
}
