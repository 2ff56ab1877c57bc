/*
 * Parses a list of gacha states and routes a draw result to the one entry whose template id
 * matches the draw's gacha id.
 */
using System;

namespace PELDETRO.Net
{
    public class RocGachaInfoList : IMsgPack
    {
        public int ClassCode { get; protected set; }

        public RocGachaInfo[] GachaInfoList { get; protected set; }

        public void Parse(object[] obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException();
            }
            int index = 0;
            ClassCode = Convert.ToInt32(obj[index]);
            ++index;
            GachaInfoList = MsgPackHelper.ParseArrayList<RocGachaInfo>(
                obj[index] as object[]);
        }

        public void UpdateFrom(RocDrawGachaLots ro)
        {
            // Array.Find returns the first match, so if two entries share an id, only the first is
            // updated. When nothing matches, the draw result is ignored and no event is raised.
            RocGachaInfo roGachaInfo = Array.Find(GachaInfoList, i=>i.GachaTemplateId == ro.GachaId);
            if (roGachaInfo == null)
            {
                return;
            }
            roGachaInfo.UpdateFrom(ro);
        }
    }
}
