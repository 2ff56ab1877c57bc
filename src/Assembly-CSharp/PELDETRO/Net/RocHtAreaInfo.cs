/*
 * Parses one area's state from 4 positional slots: a class code, a rank, an exp value and a rate,
 * all read as int.
 */
using System;

namespace PELDETRO.Net
{
    public class RocHtAreaInfo : IMsgPack
    {
        public int ClassCode { get; protected set; }

        public int Rank { get; protected set; }

        public int Exp { get; protected set; }

        public int Rate { get; protected set; }

        /// <summary>
        /// Reads the slots in fixed order. A null slot becomes 0, and a value outside the int range
        /// throws OverflowException.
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
            Rank = Convert.ToInt32(obj[index]);
            ++index;
            Exp = Convert.ToInt32(obj[index]);
            ++index;
            Rate = Convert.ToInt32(obj[index]);
        }
    }
}
