/*
 * Unpacks an upgrade result with the card list first, in slot 1, followed by the target card
 * index, Yp and NowNumCard. RocInheritSkill places its cards last instead, so the two classes
 * cannot share a slot layout.
 */
using System;

namespace PELDETRO.Net
{
    /// <summary>
    /// 覚醒(カードで)
    /// </summary>
    public class RocLimitUpgradeByCard : IMsgPack
    {
        public RocLimitUpgradeByCard()
        {
        }

        #region IMsgPack

        public int ClassCode { get; protected set; }

        public RocCard[] CardList { get; protected set; }

        public int TargetCardIndex { get; protected set; }

		public int Yp { get; protected set; }

		public int NowNumCard { get; protected set; }

        public void Parse(object[] obj)
        {
            if (obj == null) {
                throw new ArgumentNullException();
            }
                        
            this.ClassCode = Convert.ToInt32(obj[0]);
            // Because slot 1 holds the list here, the integer reads start at slot 2.
            this.CardList = MsgPackHelper.ParseArrayList<RocCard>(obj[1] as object[]);
            this.TargetCardIndex = Convert.ToInt32(obj[2]);
			this.Yp = Convert.ToInt32(obj[3]);
			this.NowNumCard = Convert.ToInt32(obj[4]);

        }

        #endregion
    }
}
