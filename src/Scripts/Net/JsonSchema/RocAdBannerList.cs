/*
 * Reads one ad banner entry from a twelve-slot object array, converting the numbers with Convert
 * and three byte arrays to UTF-8 strings.
 */
using System;
using System.Text;

namespace PELDETRO.Net
{
    public class RocAdBannerList : IMsgPack
    {
        public int ClassCode { get; protected set; }
        public int AdBannerId { get; protected set; }
        public int IsImpossible { get; protected set; }
        public int ViewPriority { get; protected set; }
        public int Category { get; protected set; }
        public ulong StartTime { get; protected set; }
        public ulong EndTime { get; protected set; }
        public int ActionId { get; protected set; }
        public String Url { get; protected set; }
        public String BannerUrl { get; protected set; }
        public String TickerText { get; protected set; }
        public int GachaDestinationId { get; protected set; }

        public void Parse(object[] obj)
        {
            if (obj == null)
            {
                throw new System.ArgumentNullException();
            }
            // Slot order is fixed: 0 to 7 are numbers, 8 to 10 are the strings and 11 is the gacha
            // destination; shifting one slot mislabels every later field.
            ClassCode = Convert.ToInt32(obj[0]);
            AdBannerId = Convert.ToInt32(obj[1]);
            IsImpossible = Convert.ToInt32(obj[2]);
            ViewPriority = Convert.ToInt32(obj[3]);
            Category = Convert.ToInt32(obj[4]);
            // StartTime and EndTime are read as ulong, so a negative number in slot 5 or 6 makes
            // Convert.ToUInt64 throw OverflowException.
            StartTime = Convert.ToUInt64(obj[5]);
            EndTime = Convert.ToUInt64(obj[6]);
            ActionId = Convert.ToInt32(obj[7]);
            // Each string slot must be a byte[]; otherwise the as cast gives null and GetString
            // throws ArgumentNullException.
            Url = Encoding.UTF8.GetString(obj[8] as byte[]);
            BannerUrl = Encoding.UTF8.GetString(obj[9] as byte[]);
            TickerText = Encoding.UTF8.GetString(obj[10] as byte[]);
            GachaDestinationId = Convert.ToInt32(obj[11]);
        }
    }
}
