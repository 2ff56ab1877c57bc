/*
 * Wraps a list of shop entries: a class code, then slot 1 parsed by MsgPackHelper into
 * RocAppleShopInfo items; the property shares its element type's name.
 */
using System;

namespace PELDETRO.Net
{
    public class RocAppleShopList : IMsgPack
    {
        public int ClassCode { get; protected set; }
        public RocAppleShopInfo[] RocAppleShopInfo { get; protected set; }

        public void Parse(object[] obj)
        {
            if (obj == null)
            {
                throw new System.ArgumentNullException();
            }
            ClassCode = Convert.ToInt32(obj[0]);
            RocAppleShopInfo = MsgPackHelper.ParseArrayList<RocAppleShopInfo>(obj[1] as object[]);
        }
    }
}
