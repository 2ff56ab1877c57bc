/*
 * Reads an album reply: a class code and, from slot 1, a list of players template ids that
 * MsgPackHelper converts to a ulong array.
 */
using System;

namespace PELDETRO.Net
{
    public class RocAlbum : IMsgPack
    {
        public int ClassCode { get; protected set; }
        public ulong[] PlayersTemplateIds { get; protected set; }

        public void Parse(object[] obj)
        {
            if (obj == null)
            {
                throw new System.ArgumentNullException();
            }
            ClassCode = Convert.ToInt32(obj[0]);
            PlayersTemplateIds = MsgPackHelper.ParseToPrimitiveArray<ulong>(obj[1] as object[]);
        }
    }
}
