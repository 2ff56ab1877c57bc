/*
 * Gathers the current bonus items, the bonus news entries and the upcoming bonus items from slots
 * 1 to 3, then an icon flag from slot 4. The current and upcoming lists share the
 * RocLoginBonusItem type and are told apart only by their slot.
 */
using System;

namespace PELDETRO.Net
{
    /// <summary>
    /// ログインボーナス情報
    /// </summary>
    public class RocLoginBonusItemList : IMsgPack
    {
        public RocLoginBonusItemList()
        {
        }

        #region IMsgPack

        public int ClassCode { get; protected set; }

        public RocLoginBonusItem[] RocLoginBonusItem { get; protected set; }

        public RocLoginBonusNews[] RocLoginBonusNews { get; protected set; }

        public RocLoginBonusItem[] RocNextLoginBonusItem { get; protected set; }

        public int IsLoginBonusIcon { get; protected set; }


        public void Parse(object[] obj)
        {
            if (obj == null) {
                throw new ArgumentNullException();
            }
                        
            this.ClassCode = Convert.ToInt32(obj[0]);
            this.RocLoginBonusItem = MsgPackHelper.ParseArrayList<RocLoginBonusItem>(obj[1] as object[]);
            this.RocLoginBonusNews = MsgPackHelper.ParseArrayList<RocLoginBonusNews>(obj[2] as object[]);
            this.RocNextLoginBonusItem = MsgPackHelper.ParseArrayList<RocLoginBonusItem>(obj[3] as object[]);
            // The icon flag is kept as an int, and a null slot converts to 0.
            this.IsLoginBonusIcon = Convert.ToInt32(obj[4]);

        }

        #endregion
    }
}
