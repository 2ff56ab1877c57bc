/*
 * Parses a class code, a count and a nested array, each element of which is parsed as a
 * RocHometownGuerdonInfo.
 */
using System;

namespace PELDETRO.Net
{
    public class RocHometownGuerdonList : IMsgPack
    {
        public int ClassCode { get; protected set; }

        public int Count { get; protected set; }

        /// <summary>
        /// The property has the same name as its element type, so inside this class the bare name
        /// refers to the property.
        /// </summary>
        public RocHometownGuerdonInfo[] RocHometownGuerdonInfo { get; protected set; }

        public void Parse(object[] obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException();
            }
            int index = 0;
            ClassCode = Convert.ToInt32(obj[index]);
            ++index;
            // Count is read from its own slot and is never checked against the array's length.
            Count = Convert.ToInt32(obj[index]);
            ++index;
            RocHometownGuerdonInfo = MsgPackHelper.ParseArrayList<RocHometownGuerdonInfo>(
                obj[index] as object[]);
        }
    }
}
