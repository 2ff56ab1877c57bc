/*
 * Reads login flags, a tutorial count and the server time from a five-slot array.
 */
using System;

namespace PELDETRO.Net
{
    /// <summary>
    /// ログイン結果のクラス
    /// </summary>
    public class RocLogin : IMsgPack
    {
        public RocLogin()
        {
        }
		#region IMsgPack

		public int ClassCode { get; protected set; }

        public int IsCreatePlayer { get; protected set; }

        public int TutorialCount { get; protected set; }

        public int IsInterim { get; protected set; }

        /// <summary>
        /// ServerTime is a 64-bit unsigned value, so Convert.ToUInt64 throws OverflowException if
        /// the slot holds a negative number.
        /// </summary>
        public ulong ServerTime { get; protected set; }

        public void Parse(object[] obj)
        {
            if (obj == null) {
                throw new ArgumentNullException();
            }
                        
            this.ClassCode = Convert.ToInt32(obj[0]);
            // Flags stay ints, and a null slot converts to 0 rather than failing.
            this.IsCreatePlayer = Convert.ToInt32(obj[1]);
            this.TutorialCount = Convert.ToInt32(obj[2]);
			this.IsInterim = Convert.ToInt32(obj[3]);
			this.ServerTime = Convert.ToUInt64(obj[4]);
        }

        #endregion
    }
}
