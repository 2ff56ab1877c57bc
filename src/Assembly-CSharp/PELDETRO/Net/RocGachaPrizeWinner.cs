/*
 * Parses one prize winner entry from 6 positional slots. The slots are a class code, an unsigned
 * template id, a player id, two UTF-8 names and an int gain date.
 */
using System;
using System.Text;

namespace PELDETRO.Net
{
    public class RocGachaPrizeWinner : IMsgPack
    {
        public int ClassCode { get; protected set; }

        public ulong PlayersTemplateId { get; protected set; }

        public int PlayerId { get; protected set; }

        public string OwnerName { get; protected set; }

        public string TeamName { get; protected set; }

        public int GainDate { get; protected set; }

        public void Parse(object[] obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException();
            }
            int index = 0;
            ClassCode = Convert.ToInt32(obj[index]);
            ++index;
            PlayersTemplateId = Convert.ToUInt64(obj[index]);
            ++index;
            PlayerId = Convert.ToInt32(obj[index]);
            ++index;
            // Both names arrive as byte arrays and are decoded as UTF-8. A slot that is not a byte
            // array gives null, and GetString then throws ArgumentNullException.
            OwnerName = Encoding.UTF8.GetString(obj[index] as byte[]);
            ++index;
            TeamName = Encoding.UTF8.GetString(obj[index] as byte[]);
            ++index;
            GainDate = Convert.ToInt32(obj[index]);
        }
    }
}
