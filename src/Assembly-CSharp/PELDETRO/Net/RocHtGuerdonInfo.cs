/*
 * Parses one reward definition from 7 positional slots. Five are scalar ints: class code, area id,
 * message id, rank and state. Two int arrays follow, for item template ids and item counts.
 */
using System;

namespace PELDETRO.Net
{
    public class RocHtGuerdonInfo : IMsgPack
    {
        public int ClassCode { get; protected set; }

        public int AreaId { get; protected set; }

        public int MessageId { get; protected set; }

        public int Rank { get; protected set; }

        public int State { get; protected set; }

        public int[] ItemTemplateId { get; protected set; }

        public int[] ItemCount { get; protected set; }

        public void Parse(object[] obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException();
            }
            int index = 0;
            ClassCode = Convert.ToInt32(obj[index]);
            ++index;
            AreaId = Convert.ToInt32(obj[index]);
            ++index;
            MessageId = Convert.ToInt32(obj[index]);
            ++index;
            Rank = Convert.ToInt32(obj[index]);
            ++index;
            State = Convert.ToInt32(obj[index]);
            ++index;
            // The two int arrays are parsed separately by ParseToPrimitiveArray, and nothing here
            // checks that their lengths match. Callers pairing them by position must handle
            // different lengths themselves.
            ItemTemplateId = MsgPackHelper.ParseToPrimitiveArray<int>(
            obj[index] as object[]);
            ++index;
            ItemCount = MsgPackHelper.ParseToPrimitiveArray<int>(
            obj[index] as object[]);
        }
    }
}
