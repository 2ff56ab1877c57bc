/*
 * Holds the state of one gacha, parsed from a positional array, and tells listeners when its
 * remaining counts change. All instances share one static event. UpdateFrom copies the two counts
 * from a draw result and then raises the event.
 */
using System;

namespace PELDETRO.Net
{
    public class RocGachaInfo : IMsgPack
    {
        /// <summary>
        /// Static, so a subscriber hears changes from every RocGachaInfo instance and must tell
        /// them apart using the argument.
        /// </summary>
        public static event Action<RocGachaInfo> DidChangeEvent;

        public int ClassCode { get; protected set; }

        public int GachaTemplateId { get; protected set; }

        public int RemainFirstValueCount { get; protected set; }

        public RocGachaPrizeWinner[] GachaPrizeWinnerList { get; protected set; }

        public int RemainLimitedGachaCount { get; protected set; }

        public void Parse(object[] obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException();
            }
            int index = 0;
            ClassCode = Convert.ToInt32(obj[index]);
            ++index;
            GachaTemplateId = Convert.ToInt32(obj[index]);
            ++index;
            RemainFirstValueCount = Convert.ToInt32(obj[index]);
            ++index;
            GachaPrizeWinnerList = MsgPackHelper.ParseArrayList<RocGachaPrizeWinner>(
                obj[index] as object[]);
            ++index;
            RemainLimitedGachaCount = Convert.ToInt32(obj[index]);
        }

        /// <summary>
        /// Does nothing when there are no subscribers. Otherwise it invokes them synchronously on
        /// the calling thread.
        /// </summary>
        public void SendChangeEvent()
        {
            if (DidChangeEvent != null)
            {
                DidChangeEvent(this);
            }
        }

        /// <summary>
        /// Copies only the two remaining counts; GachaTemplateId and the winner list are left
        /// unchanged. The event fires after both copies, so listeners see consistent values.
        /// </summary>
        public void UpdateFrom(RocDrawGachaLots ro)
        {
            RemainFirstValueCount = ro.RemainFirstValueCount;
            RemainLimitedGachaCount = ro.RemainLimitedGachaCount;
            SendChangeEvent();
        }
    }
}
