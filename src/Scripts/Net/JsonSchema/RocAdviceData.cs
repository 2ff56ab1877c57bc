/*
 * Reads advice data: a class code, then a list of suggested teams and a list of key player cards,
 * each nested list parsed by MsgPackHelper into its own IMsgPack type.
 */
using System;

namespace PELDETRO.Net
{
    public class RocAdviceData : IMsgPack
    {
        public int ClassCode { get; protected set; }
        public RocAdviceTeam[] TeamList { get; protected set; }	// おすすめチーム一覧データ
        public RocCard[] KeyPlayer { get; protected set; }			// キープレイヤーデータ

        public void Parse(object[] obj)
        {
            if (obj == null)
            {
                throw new System.ArgumentNullException();
            }
            ClassCode = Convert.ToInt32(obj[0]);
            TeamList = MsgPackHelper.ParseArrayList<RocAdviceTeam>(obj[1] as object[]);
            KeyPlayer = MsgPackHelper.ParseArrayList<RocCard>(obj[2] as object[]);
        }
    }
}
