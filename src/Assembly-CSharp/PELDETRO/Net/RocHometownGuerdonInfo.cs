/*
 * Parses one reward entry from 4 positional slots: a class code, an item index, an area id and a
 * rank.
 */
using System;

namespace PELDETRO.Net
{
    public class RocHometownGuerdonInfo : IMsgPack
    {
        public int ClassCode { get; protected set; }

        public int ItemIndex { get; protected set; }

        public int AreaId { get; protected set; }

        public int Rank { get; protected set; }

        /// <summary>
        /// Null slots become 0 through Convert.ToInt32, and an array with fewer than four elements
        /// throws IndexOutOfRangeException.
        /// </summary>
        public void Parse(object[] obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException();
            }
            int index = 0;
            ClassCode = Convert.ToInt32(obj[index]);
            ++index;
            ItemIndex = Convert.ToInt32(obj[index]);
            ++index;
            AreaId = Convert.ToInt32(obj[index]);
            ++index;
            Rank = Convert.ToInt32(obj[index]);
        }
    }
}
