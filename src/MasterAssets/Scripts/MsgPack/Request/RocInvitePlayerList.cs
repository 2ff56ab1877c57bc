/*
 * Wraps invite flags, counts and two separate arrays of RocInvitePlayerInfo taken from an
 * eight-slot positional array. The two arrays share an element type, but each is parsed from its
 * own slot and the two are never merged.
 */
using System;

namespace PELDETRO.Net
{
    /// <summary>
    /// 招待プレイヤー一覧情報
    /// </summary>
    public class RocInvitePlayerList : IMsgPack
    {
        public RocInvitePlayerList()
        {
        }

        #region IMsgPack

        public int ClassCode { get; protected set; }

        public int IsInvite { get; protected set; }

        public int IsInvitePlayer { get; protected set; }

        public int InviteId { get; protected set; }

        public int InviteCountMax { get; protected set; }

        public int InviteCountNow { get; protected set; }

        /// <summary>
        /// Filled from slot 6.
        /// </summary>
        public RocInvitePlayerInfo[] InvitePlayerInfoList { get; protected set; }

        /// <summary>
        /// Filled from slot 7, independently of InvitePlayerInfoList, even though it has the same
        /// element type.
        /// </summary>
        public RocInvitePlayerInfo[] InvitePlayerInfo { get; protected set; }

        public void Parse(object[] obj)
        {
            if (obj == null) {
                throw new ArgumentNullException();
            }
                        
            this.ClassCode = Convert.ToInt32(obj[0]);
            // Flag values are kept as raw ints, and Convert.ToInt32 turns a null slot into 0
            // rather than failing.
            this.IsInvite = Convert.ToInt32(obj[1]);
            this.IsInvitePlayer = Convert.ToInt32(obj[2]);
            this.InviteId = Convert.ToInt32(obj[3]);
            this.InviteCountMax = Convert.ToInt32(obj[4]);
            this.InviteCountNow = Convert.ToInt32(obj[5]);
            this.InvitePlayerInfoList = MsgPackHelper.ParseArrayList<RocInvitePlayerInfo>(obj[6] as object[]);
            this.InvitePlayerInfo = MsgPackHelper.ParseArrayList<RocInvitePlayerInfo>(obj[7] as object[]);

        }

        #endregion
    }
}
