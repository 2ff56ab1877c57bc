/*
 * Reads one shop item entry from a ten-slot array: numeric ids, times, flags and priority through
 * Convert, and the AppleId text by UTF-8 decoding of a byte array.
 */
using System;
using System.Text;

namespace PELDETRO.Net
{
    public class RocAppleShopInfo : IMsgPack
    {
        public int ClassCode { get; protected set; }
        public ulong ItemTemplateId { get; protected set; }
        public String AppleId { get; protected set; }
        public int Yc { get; protected set; }
        public ulong StartTime { get; protected set; }
        public ulong EndTime { get; protected set; }
        public int DrawFlag { get; protected set; }
        public int NewArrived { get; protected set; }
        public int SaleFlag { get; protected set; }
        public int ViewPriority { get; protected set; }

        public void Parse(object[] obj)
        {
            if (obj == null)
            {
                throw new System.ArgumentNullException();
            }
            ClassCode = Convert.ToInt32(obj[0]);
            ItemTemplateId = Convert.ToUInt64(obj[1]);
            // Slot 2 must be a byte[]; any other value becomes null and GetString throws
            // ArgumentNullException.
            AppleId = Encoding.UTF8.GetString(obj[2] as byte[]);
            Yc = Convert.ToInt32(obj[3]);
            // Times are unsigned, so a negative number in slot 4 or 5 makes Convert.ToUInt64 throw
            // OverflowException.
            StartTime = Convert.ToUInt64(obj[4]);
            EndTime = Convert.ToUInt64(obj[5]);
            DrawFlag = Convert.ToInt32(obj[6]);
            NewArrived = Convert.ToInt32(obj[7]);
            SaleFlag = Convert.ToInt32(obj[8]);
            ViewPriority = Convert.ToInt32(obj[9]);
        }
    }
}
