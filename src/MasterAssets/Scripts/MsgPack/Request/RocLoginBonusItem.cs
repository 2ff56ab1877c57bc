/*
 * Holds one login bonus entry: an index, an item template id and a count, followed by three UTF-8
 * texts from slots 4 to 6. RocLoginBonusItemList parses two arrays of this type.
 */
using System;

namespace PELDETRO.Net
{
    /// <summary>
    /// ログインボーナス情報
    /// </summary>
    public class RocLoginBonusItem : IMsgPack
    {
        public RocLoginBonusItem()
        {
        }

        #region IMsgPack

        public int ClassCode { get; protected set; }

        public int LoginBonusIndex { get; protected set; }

        public int ItemTemplateId { get; protected set; }

        public int ItemCount { get; protected set; }

        public string LoginBonusTitle { get; protected set; }

        public string LoginBonusText0 { get; protected set; }

        public string LoginBonusText1 { get; protected set; }

        public void Parse(object[] obj)
        {
            if (obj == null) {
                throw new ArgumentNullException();
            }
                        
            this.ClassCode = Convert.ToInt32(obj[0]);
            this.LoginBonusIndex = Convert.ToInt32(obj[1]);
            this.ItemTemplateId = Convert.ToInt32(obj[2]);
            this.ItemCount = Convert.ToInt32(obj[3]);
            // Each text slot must be a byte array, because GetString throws ArgumentNullException
            // when the as cast gives null.
            this.LoginBonusTitle = System.Text.Encoding.UTF8.GetString(obj[4] as byte[]);
            this.LoginBonusText0 = System.Text.Encoding.UTF8.GetString(obj[5] as byte[]);
            this.LoginBonusText1 = System.Text.Encoding.UTF8.GetString(obj[6] as byte[]);
        }

        #endregion
    }
}
