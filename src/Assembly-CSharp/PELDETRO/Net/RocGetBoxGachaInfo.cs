/*
 * Parses a class code followed by a nested array, each element of which is parsed as a
 * RocBoxGachaInfo.
 */
using System;

namespace PELDETRO.Net
{
    public class RocGetBoxGachaInfo : IMsgPack
    {
        public int ClassCode { get; protected set; }

        public RocBoxGachaInfo[] BoxGachaInfoList { get; protected set; }

        public void Parse(object[] obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException();
            }
            int index = 0;
            ClassCode = Convert.ToInt32(obj[index]);
            ++index;
            BoxGachaInfoList = MsgPackHelper.ParseArrayList<RocBoxGachaInfo>(
                obj[index] as object[]);
        }
    }
}
