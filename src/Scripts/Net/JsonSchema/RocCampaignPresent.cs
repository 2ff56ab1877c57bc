/*
 * Reads a campaign present reply: a class code and, from slot 1, a list of present entries that
 * MsgPackHelper parses into RocPresentInfo items.
 */
using System;

namespace PELDETRO.Net
{
    public class RocCampaignPresent : IMsgPack
    {
        public int ClassCode { get; protected set; }
        public RocPresentInfo[] PresentInfoList { get; protected set; }

        public void Parse(object[] obj)
        {
            if (obj == null)
            {
                throw new System.ArgumentNullException();
            }
            ClassCode = Convert.ToInt32(obj[0]);
            PresentInfoList = MsgPackHelper.ParseArrayList<RocPresentInfo>(obj[1] as object[]);
        }
    }
}
