/*
 * Parses a friend list message: a class code, a player id and a count, then a nested array whose
 * elements are each parsed as a RocFriendInfo.
 */
using System;

namespace PELDETRO.Net
{
    public class RocFriendInfoList : IMsgPack
    {
        public int ClassCode { get; protected set; }

        public int TargetPlayerId { get; protected set; }

        public int FriendCount { get; protected set; }

        public RocFriendInfo[] FriendInfoList { get; protected set; }

        public void Parse(object[] obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException();
            }
            int index = 0;
            ClassCode = Convert.ToInt32(obj[index]);
            ++index;
            TargetPlayerId = Convert.ToInt32(obj[index]);
            ++index;
            // FriendCount is read as its own slot and is never compared with the length of
            // FriendInfoList.
            FriendCount = Convert.ToInt32(obj[index]);
            ++index;
            FriendInfoList = MsgPackHelper.ParseArrayList<RocFriendInfo>(
                obj[index] as object[]);
        }
    }
}
