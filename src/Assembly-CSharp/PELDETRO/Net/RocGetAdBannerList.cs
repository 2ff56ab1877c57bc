/*
 * Parses a class code followed by a nested array, each element of which is parsed as a
 * RocAdBannerList.
 */
using System;

namespace PELDETRO.Net
{
    public class RocGetAdBannerList : IMsgPack
    {
        public int ClassCode { get; protected set; }

        public RocAdBannerList[] AdBannerList { get; protected set; }

        public void Parse(object[] obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException();
            }
            int index = 0;
            ClassCode = Convert.ToInt32(obj[index]);
            ++index;
            AdBannerList = MsgPackHelper.ParseArrayList<RocAdBannerList>(
                obj[index] as object[]);
        }
    }
}
