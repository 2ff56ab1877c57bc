/*
 * Parses one friend record from a positional object array of 24 slots. The slots hold ints, three
 * ulong values read with Convert.ToUInt64, and two names sent as UTF-8 byte arrays. The properties
 * can only be set from inside the class or a subclass, so after parsing the record is read-only to
 * other code.
 */
using System;
using System.Text;

namespace PELDETRO.Net
{
    public class RocFriendInfo : IMsgPack
    {
        public int ClassCode { get; protected set; }

        public int TargetPlayerId { get; protected set; }

        public int FriendIndex { get; protected set; }

        public int State { get; protected set; }

        public int Place { get; protected set; }

        public ulong RegisterDate { get; protected set; }

        public int RecvScoutSpecially { get; protected set; }

        public string OwnerName { get; protected set; }

        public string TeamName { get; protected set; }

        public ulong LeaderCardId { get; protected set; }

        public int AbExpCount { get; protected set; }

        public int Level { get; protected set; }

        public int FunTeamId { get; protected set; }

        public int PennantClass { get; protected set; }

        public int PennantRanking { get; protected set; }

        public int MaxNumFriend { get; protected set; }

        public ulong LastLoginDate { get; protected set; }

        public int NowTeamCost { get; protected set; }

        public int PennantLeagueLevel { get; protected set; }

        public int TeamPower { get; protected set; }

        public int RecvReidCount { get; protected set; }

        public ulong LastReidAttackTime { get; protected set; }

        public int OwnerClass { get; protected set; }

        public int RecvAbilityExplosion { get; protected set; }

        /// <summary>
        /// Reads slots strictly in order, so the sender's layout must match exactly. A short array
        /// throws IndexOutOfRangeException after the earlier fields are set. Null numeric slots
        /// become 0.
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
            TargetPlayerId = Convert.ToInt32(obj[index]);
            ++index;
            FriendIndex = Convert.ToInt32(obj[index]);
            ++index;
            State = Convert.ToInt32(obj[index]);
            ++index;
            Place = Convert.ToInt32(obj[index]);
            ++index;
            // Read as an unsigned 64-bit value; a negative number in this slot makes
            // Convert.ToUInt64 throw OverflowException.
            RegisterDate = Convert.ToUInt64(obj[index]);
            ++index;
            RecvScoutSpecially = Convert.ToInt32(obj[index]);
            ++index;
            // The name arrives as raw bytes and is decoded as UTF-8. If the slot is not a byte
            // array, the cast yields null and GetString throws ArgumentNullException. Invalid byte
            // sequences are replaced rather than rejected.
            OwnerName = Encoding.UTF8.GetString(obj[index] as byte[]);
            ++index;
            TeamName = Encoding.UTF8.GetString(obj[index] as byte[]);
            ++index;
            LeaderCardId = Convert.ToUInt64(obj[index]);
            ++index;
            AbExpCount = Convert.ToInt32(obj[index]);
            ++index;
            Level = Convert.ToInt32(obj[index]);
            ++index;
            FunTeamId = Convert.ToInt32(obj[index]);
            ++index;
            PennantClass = Convert.ToInt32(obj[index]);
            ++index;
            PennantRanking = Convert.ToInt32(obj[index]);
            ++index;
            MaxNumFriend = Convert.ToInt32(obj[index]);
            ++index;
            LastLoginDate = Convert.ToUInt64(obj[index]);
            ++index;
            NowTeamCost = Convert.ToInt32(obj[index]);
            ++index;
            PennantLeagueLevel = Convert.ToInt32(obj[index]);
            ++index;
            TeamPower = Convert.ToInt32(obj[index]);
            ++index;
            RecvReidCount = Convert.ToInt32(obj[index]);
            ++index;
            LastReidAttackTime = Convert.ToUInt64(obj[index]);
            ++index;
            OwnerClass = Convert.ToInt32(obj[index]);
            ++index;
            RecvAbilityExplosion = Convert.ToInt32(obj[index]);
        }
    }
}
