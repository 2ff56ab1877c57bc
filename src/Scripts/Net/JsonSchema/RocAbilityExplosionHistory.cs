/*
 * Reads an ability explosion history reply from a MessagePack-decoded object array. The outer type
 * takes a class code and a nested list, which MsgPackHelper turns into AbilityExplosionHistory
 * entries, each filling five fields by fixed position.
 */
using System;

namespace PELDETRO.Net
{
    public class RocAbilityExplosionHistory : IMsgPack
    {
        public int ClassCode { get; protected set; }
        public AbilityExplosionHistory[] History { get; protected set; }

        public void Parse(object[] obj)
        {
            if (obj == null)
            {
                throw new System.ArgumentNullException();
            }
            ClassCode = Convert.ToInt32(obj[0]);
            // obj[1] must hold an object[]; any other type becomes null through the as cast before
            // it reaches MsgPackHelper.
            History = MsgPackHelper.ParseArrayList<AbilityExplosionHistory>(obj[1] as object[]);
        }
    }

    public class AbilityExplosionHistory : IMsgPack
    {
        public int Result { get; protected set; }
        public ulong CharangeTime { get; protected set; }
        public int ExecType { get; protected set; }
        public ulong CardId { get; protected set; }
        public int IsAccounting { get; protected set; }

        public void Parse(object[] obj)
        {
            if (obj == null)
            {
                throw new System.ArgumentNullException();
            }
            // Slots 0 to 4 map in order; a shorter array throws IndexOutOfRangeException, and a
            // negative number in slot 1 or 3 makes Convert.ToUInt64 throw OverflowException.
            Result = Convert.ToInt32(obj[0]);
            CharangeTime = Convert.ToUInt64(obj[1]);
            ExecType = Convert.ToInt32(obj[2]);
            CardId = Convert.ToUInt64(obj[3]);
            IsAccounting = Convert.ToInt32(obj[4]);
        }
    }

}
